/*
 * Declares the P/Invoke entry points of the tesseract and leptonica shared libraries, plus small
 * structs that hold their native pointers in unmanaged memory. New allocates such a struct with
 * AllocHGlobal. Each Delete overload releases the native objects the struct points to and then
 * frees the struct itself, so a struct from New must be released through its matching Delete.
 */
using System;
using System.Runtime.InteropServices;

namespace Welberix.OCR
{
    // The native parts: TessBaseAPI* with its ETEXT_DESC* monitor, the leptonica Pix* of the
    // loaded image, and the char* of the recognised UTF-8 text.
    internal struct boost_engine_ptr
    {
        public IntPtr api;
        public IntPtr monitor;
    }

    internal struct boost_loader_ptr
    {
        public IntPtr pix;
    }

    internal struct std_list
    {
        public IntPtr text;
    }

    /// <summary>
    /// Cdecl and a one-byte bool return match the C callback that tesseract's monitor calls to ask
    /// whether to cancel.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool TessCancelFunc(IntPtr cancelThis, int words);

    internal static unsafe class NativeMethods
    {
        const string Tess = "libtesseract.so.5";
        const string Lept = "liblept.so.5";

        [DllImport(Tess)] public static extern IntPtr TessBaseAPICreate();
        [DllImport(Tess)] public static extern int TessBaseAPIInit3(IntPtr api, string datapath, string language);
        [DllImport(Tess)] public static extern void TessBaseAPISetImage2(IntPtr api, IntPtr pix);
        [DllImport(Tess)] public static extern int TessBaseAPIRecognize(IntPtr api, IntPtr monitor);
        [DllImport(Tess)] public static extern IntPtr TessBaseAPIGetUTF8Text(IntPtr api);
        [DllImport(Tess)] public static extern void TessBaseAPIDelete(IntPtr api);
        [DllImport(Tess)] public static extern void TessDeleteText(IntPtr text);
        [DllImport(Tess)] public static extern IntPtr TessMonitorCreate();
        [DllImport(Tess)] public static extern void TessMonitorSetCancelFunc(IntPtr monitor, TessCancelFunc cancel);
        [DllImport(Tess)] public static extern int TessMonitorGetProgress(IntPtr monitor);
        [DllImport(Tess)] public static extern void TessMonitorDelete(IntPtr monitor);
        [DllImport(Lept)] public static extern IntPtr pixRead(string filename);
        [DllImport(Lept)] public static extern void pixDestroy(ref IntPtr pix);

        /// <summary>
        /// AllocHGlobal does not zero the memory, so every field must be set before a Delete reads
        /// it.
        /// </summary>
        public static T* New<T>() where T : unmanaged
        {
            return (T*)Marshal.AllocHGlobal(sizeof(T));
        }

        public static void Delete(boost_engine_ptr* p)
        {
            TessBaseAPIDelete(p->api);
            TessMonitorDelete(p->monitor);
            Marshal.FreeHGlobal((IntPtr)p);
        }

        public static void Delete(boost_loader_ptr* p)
        {
            // pixDestroy takes the field by reference and nulls it before the struct itself is
            // freed.
            pixDestroy(ref p->pix);
            Marshal.FreeHGlobal((IntPtr)p);
        }

        public static void Delete(std_list* p)
        {
            TessDeleteText(p->text);
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }
}
