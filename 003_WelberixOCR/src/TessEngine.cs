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
    }

}
