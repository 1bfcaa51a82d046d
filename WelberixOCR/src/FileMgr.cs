using System.IO;
using System.Reflection;

namespace Welberix.OCR
{
	/// <summary>
	/// Paths of the files installed with the program.
	/// </summary>
	internal static class FileMgr
	{
		/// <summary>
		/// The path of a file beside the program.
		/// </summary>
		public static string getInstallPath( string strName )
		{
			return Path.Combine( Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ), strName );
		}
	}
}
