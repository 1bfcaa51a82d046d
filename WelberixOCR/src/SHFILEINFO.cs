/*
 * Mirrors the Windows shell file-info structure for platform invoke, with sequential layout so
 * fields keep their declared native order.
 */
using System.Runtime.InteropServices;  

namespace Welberix.OCR
{
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	public struct SHFILEINFO
	{
		public System.IntPtr hIcon;                      // out: icon
		public System.Int32 iIcon;                       // out: icon index
		public System.UInt32 dwAttributes;              // out: SFGAO_ flags
		/// <summary>
		/// Marshalled inline as fixed character buffers of 260 and 80, whose character width
		/// follows CharSet.Auto.
		/// </summary>
		[MarshalAs (System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)]
		public System.String szDisplayName;
		[MarshalAs (System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=80)]
		public string szTypeName;
	};
}
