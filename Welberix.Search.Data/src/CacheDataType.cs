/*
 * Enumerates cached data kinds: zero means none, one means OCRResult.
 */
namespace Welberix.Search.Data
{
	public enum CacheDataType
	{
		None				=0,
        OCRResult			=1,
    }

}
