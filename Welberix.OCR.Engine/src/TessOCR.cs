using System;

namespace Welberix.OCR
{
    /// <summary>
    /// Activated by the program in OCRProcess; scans one image at a time with its own engine.
    /// </summary>
    public class TessOCR : MarshalByRefObject, IDisposable
    {
        public static event Action CreateNewObject;

        private TessEngine m_engine = new TessEngine();

        public TessOCR()
        {
            CreateNewObject?.Invoke();
        }

        public ScanResult ScanImage(string path)
        {
            return m_engine.Scan(path);
        }

        public int GetProgress()
        {
            return m_engine.GetProgress();
        }

        public void Quit()
        {
            m_engine.Cancel();
        }

        public void Dispose()
        {
            m_engine.Dispose();
        }
    }
}
