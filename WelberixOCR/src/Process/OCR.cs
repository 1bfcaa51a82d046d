using System.IO;
using Welberix.Search.Data;

namespace Welberix.OCR.Process
{
	/// <summary>
	/// Keeps what the OCR engine read in the cache, by the result's file name and folder; an entry
	/// holds for as long as the file keeps the modification date it had when it was cached.
	/// </summary>
	internal class OCR
	{
		private FileCache m_cache = new FileCache();

		public bool isCacheAvailable( SearchResult result )
		{
			return m_cache.isCacheAvailable( result.FileName, result.Path, File.GetLastWriteTime( result.FullName ) );
		}

		public void loadResultCache( SearchResult result )
		{
			byte[] data = m_cache.getCacheResultData( result.FileName, result.Path );
			result.SetScanResult( m_cache.getCacheText( result.FileName, result.Path ), data == null ? null : new ScanResult( data ) );
		}

		public void cacheResult( SearchResult result, ScanResult scanResult )
		{
			MemoryStream stream = new MemoryStream();
			scanResult.Save( stream );
			m_cache.cacheResult( result.FileName, result.Path, scanResult.GetText(), stream.ToArray(), File.GetLastWriteTime( result.FullName ) );
		}
	}
}
