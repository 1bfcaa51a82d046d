using System;

namespace Welberix.OCR
{
    /// <summary>
    /// Both the finalizer and Dispose reach releaseNative, so the native engine and loader are
    /// released even if Dispose is never called.
    /// </summary>
    public class TessEngine : IDisposable
    {
        private unsafe boost_engine_ptr* m_pptrEngine;

        private unsafe boost_loader_ptr* m_pptrLoader;

        ~TessEngine()
        {
            Dispose(false);
        }

        private void dispose()
        {
            releaseNative();
        }

        private unsafe void releaseNative()
        {
            if (m_pptrEngine != null)
            {
                NativeMethods.Delete(m_pptrEngine);
                // Clearing the field makes a repeated Dispose or a later finalizer run skip this
                // pointer rather than pass it to Delete twice.
                m_pptrEngine = null;
            }
            if (m_pptrLoader != null)
            {
                NativeMethods.Delete(m_pptrLoader);
                m_pptrLoader = null;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                dispose();
            }
            else
            {
                releaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After explicit disposal the finalizer is not needed, since both pointers are already
            // null.
            GC.SuppressFinalize(this);
        }

        private volatile bool m_bCancel;

        // Kept here so the collector leaves the callback the monitor calls.
        private TessCancelFunc m_cancel;

        public unsafe TessEngine()
        {
            m_cancel = (cancelThis, words) => m_bCancel;
            m_pptrEngine = NativeMethods.New<boost_engine_ptr>();
            m_pptrEngine->api = NativeMethods.TessBaseAPICreate();
            m_pptrEngine->monitor = NativeMethods.TessMonitorCreate();
            NativeMethods.TessMonitorSetCancelFunc(m_pptrEngine->monitor, m_cancel);
            NativeMethods.TessBaseAPIInit3(m_pptrEngine->api, null, "eng");
        }

        /// <summary>
        /// Returns null when the file is no image or when Cancel stopped the scan.
        /// </summary>
        public unsafe ScanResult Scan(string path)
        {
            IntPtr pix = NativeMethods.pixRead(path);
            if (pix == IntPtr.Zero)
                return null;

            if (m_pptrLoader != null)
                NativeMethods.Delete(m_pptrLoader);
            m_pptrLoader = NativeMethods.New<boost_loader_ptr>();
            m_pptrLoader->pix = pix;

            NativeMethods.TessBaseAPISetImage2(m_pptrEngine->api, pix);
            if (NativeMethods.TessBaseAPIRecognize(m_pptrEngine->api, m_pptrEngine->monitor) != 0 || m_bCancel)
                return null;

            std_list* list = NativeMethods.New<std_list>();
            list->text = NativeMethods.TessBaseAPIGetUTF8Text(m_pptrEngine->api);
            return new ScanResult(list);
        }

        public unsafe int GetProgress()
        {
            return NativeMethods.TessMonitorGetProgress(m_pptrEngine->monitor);
        }

        public void Cancel()
        {
            m_bCancel = true;
        }
    }

}
