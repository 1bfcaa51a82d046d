/*
 * Gives each file name a 16×16 icon for the file lists, cached per lower-cased extension. A
 * bundled strip supplies the first images: folder at index 0, a generic file at index 1. Icons for
 * other extensions are fetched once from the Windows shell through the Win32 imports, appended to
 * the shared ImageList, and remembered in the map. An extension whose shell lookup fails is mapped
 * to the generic image, so it is never queried again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Welberix.OCR.Properties;

namespace Welberix.OCR
{
    /// <summary>
    /// Interop declarations for the shell call that fetches file-type icons and for releasing the
    /// icon handle it returns.
    /// </summary>
    class Win32
    {
        /// <summary>
        /// Flag bits for SHGetFileInfo, combined with OR; LargeIcon is zero, so a large icon is
        /// what you get when SmallIcon is absent.
        /// </summary>
        [Flags]
        public enum SHGFI : uint 
        { 
            /// <summary>get icon</summary> 
            Icon                  = 0x000000100,     
            /// <summary>get display name</summary> 
            DisplayName           = 0x000000200,     
            /// <summary>get type name</summary> 
            TypeName              = 0x000000400,     
            /// <summary>get attributes</summary> 
            Attributes            = 0x000000800,
            /// <summary>get icon location</summary> 
            IconLocation          = 0x000001000,  
            /// <summary>return exe type</summary> 
            ExeType               = 0x000002000,     
            /// <summary>get system icon index</summary> 
            SysIconIndex          = 0x000004000,     
            /// <summary>put a link overlay on icon</summary> 
            LinkOverlay           = 0x000008000,     
            /// <summary>show icon in selected state</summary> 
            Selected              = 0x000010000,     
            /// <summary>get only specified attributes</summary> 
            Attr_Specified        = 0x000020000,     
            /// <summary>get large icon</summary> 
            LargeIcon             = 0x000000000,        
            /// <summary>get small icon</summary> 
            SmallIcon             = 0x000000001,        
            /// <summary>get open icon</summary> 
            OpenIcon              = 0x000000002,        
            /// <summary>get shell size icon</summary> 
            ShellIconSize         = 0x000000004, 
            /// <summary>pszPath is a pidl</summary> 
            PIDL                  = 0x000000008,        
            /// <summary>use passed dwFileAttribute</summary> 
            UseFileAttributes     = 0x000000010,     
            /// <summary>apply the appropriate overlays</summary> 
            AddOverlays           = 0x000000020,     
            /// <summary>Get the index of the overlay</summary> 
            OverlayIndex          = 0x000000040,     
        }

        /// <summary>
        /// Passed as the file attributes together with UseFileAttributes, so the shell answers from
        /// the name alone and the file need not exist.
        /// </summary>
        public static uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
        
        /// <summary>
        /// A non-zero return means success; the icon handle is then written into the SHFILEINFO
        /// passed by ref.
        /// </summary>
        [DllImport( "shell32.dll", SetLastError = false )]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, SHGFI uFlags);
        [DllImport( "user32.dll", CharSet = CharSet.Auto )]
        public static extern bool DestroyIcon(IntPtr handle); 
    }

	/// <summary>
	/// Owns one ImageList and maps each extension to an index in it, so callers can share one list
	/// across controls.
	/// </summary>
	public class FileIconImageList
	{
        /// <summary>
        /// Maps lower-cased extension (or "*EMPTY*") to an image index; each key is added once, on
        /// first request.
        /// </summary>
        private Dictionary<string, int> m_mapIcons = new Dictionary<string, int>();
        private ImageList m_listFileIcons;

        public FileIconImageList()
        {
            m_listFileIcons = new ImageList();
            m_listFileIcons.ColorDepth = ColorDepth.Depth32Bit;
            m_listFileIcons.ImageSize = new Size( 16, 16 );
            // AddStrip cuts the resource bitmap into 16-pixel-wide images in order, which is what
            // fixes index 0 as the folder and index 1 as the generic file.
            m_listFileIcons.Images.AddStrip(Resources.FileListStrip);

            // Files without an extension go straight to the generic image and never reach the
            // shell lookup.
            m_mapIcons.Add("*EMPTY*", 1);
        }

        public ImageList getImageList()
        {
            return m_listFileIcons;
        }

        public Image getFolderIconImage()
        {
            return m_listFileIcons.Images[0];
        }

        public Image getFileIconImage(string strFileName)
        {
            // Lower-casing merges cases, so "A.PDF" and "b.pdf" share the key ".pdf" and one
            // image.
            string strExtension = Path.GetExtension(strFileName).ToLower();
            if (strExtension.Length == 0)
            {
                strExtension = "*EMPTY*";
            }

            if (!m_mapIcons.ContainsKey(strExtension))
            {
                Icon ico = getIcon( strExtension );
                // Default to the generic file image when the shell returns no icon.
                int iIndex = 1;
                if ( ico != null )
                {
                    m_listFileIcons.Images.Add(ico);
                    // The icon just added is last, so its index is Count - 1.
                    iIndex = m_listFileIcons.Images.Count - 1;
                }

                m_mapIcons.Add(strExtension, iIndex);
            }

            int iImageIndex = m_mapIcons[strExtension];
            return m_listFileIcons.Images[iImageIndex];
        }

        private Icon getIcon( string strExtension )
        {
            SHFILEINFO shfi = new SHFILEINFO();
            // SmallIcon with Icon asks for the 16-pixel icon; UseFileAttributes makes the lookup
            // depend only on the extension.
            IntPtr hSuccess = Win32.SHGetFileInfo(
                "test." + strExtension,
                Win32.FILE_ATTRIBUTE_NORMAL,
                ref shfi,
                (uint)Marshal.SizeOf(shfi),
                Win32.SHGFI.Icon | Win32.SHGFI.SmallIcon | Win32.SHGFI.UseFileAttributes);
            if (hSuccess != IntPtr.Zero)
            {
                Icon iconOrig = Icon.FromHandle( shfi.hIcon );
                // Icon.FromHandle does not own the handle, so the clone is kept and the shell's
                // handle is released right after with DestroyIcon.
                Icon iconCopy = (Icon)iconOrig.Clone();
                Win32.DestroyIcon( iconOrig.Handle );
                return iconCopy;
            }
            return null;
        }
    }
}
