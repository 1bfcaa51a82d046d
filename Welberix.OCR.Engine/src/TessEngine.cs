using System;
using System.Runtime.InteropServices;

namespace Welberix.OCR
{
    /// <summary>
    /// Both the finalizer and Dispose reach dispose_pre, so the native engine and loader are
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
            dispose_pre();
        }

        private unsafe void dispose_pre()
        {
            if (m_pptrEngine != null)
            {
                boost_engine_ptr* pptr = m_pptrEngine;
                void* temporary1;
                if (pptr != null)
                {
                    temporary1 = Welberix.OCR.Module1.__Delete(pptr, 1u);
                }
                else
                {
                    temporary1 = null;
                }
                // Clearing the field makes a repeated Dispose or a later finalizer run skip this
                // pointer rather than pass it to __Delete twice.
                m_pptrEngine = null;
            }
            if (m_pptrLoader != null)
            {
                boost_loader_ptr* pptr = m_pptrLoader;
                void* temporary3;
                if (pptr != null)
                {
                    temporary3 = Welberix.OCR.Module1.__Delete(pptr, 1u);
                }
                else
                {
                    temporary3 = null;
                }
                m_pptrLoader = null;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                dispose();
            }
            else
            {
                dispose_pre();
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
            m_pptrEngine = Module1.New<boost_engine_ptr>();
            m_pptrEngine->api = Module1.TessBaseAPICreate();
            m_pptrEngine->monitor = Module1.TessMonitorCreate();
            Module1.TessMonitorSetCancelFunc(m_pptrEngine->monitor, m_cancel);
            Module1.TessBaseAPIInit3(m_pptrEngine->api, null, "eng");
        }

        /// <summary>
        /// Returns null when the file is no image or when Cancel stopped the scan.
        /// </summary>
        public unsafe ScanResult Scan(string path)
        {
            IntPtr pix = Module1.pixRead(path);
            if (pix == IntPtr.Zero)
                return null;

            if (m_pptrLoader != null)
                Module1.__Delete(m_pptrLoader, 1u);
            m_pptrLoader = Module1.New<boost_loader_ptr>();
            m_pptrLoader->pix = pix;

            Module1.TessBaseAPISetImage2(m_pptrEngine->api, pix);
            if (Module1.TessBaseAPIRecognize(m_pptrEngine->api, m_pptrEngine->monitor) != 0 || m_bCancel)
                return null;

            std_list* list = Module1.New<std_list>();
            list->text = Module1.TessBaseAPIGetUTF8Text(m_pptrEngine->api);
            return new ScanResult(list);
        }

        public unsafe int GetProgress()
        {
            return Module1.TessMonitorGetProgress(m_pptrEngine->monitor);
        }

        public void Cancel()
        {
            m_bCancel = true;
        }
    }

}
