/*
 * Wraps a search hit with its OCR text and scan result, and loads both from the OCR engine's cache
 * the first time any getter asks. SetScanResult stores fresh results and marks the entry cached. A
 * scanning OCRThread reports through scanStarted and scanFinished, which attach or detach it under
 * a lock and raise OCRStarted or OCRFinished. Other threads can read progress or stop the scan
 * through the same lock.
 */
using System;
using System.Runtime.Remoting;
using Welberix.OCR.Process;
using Welberix.Search.Core;
using System.IO;

namespace Welberix.OCR
{
    /// <summary>
    /// This is the item returned to the GUI class, and is actually filled in by the search plugin
    /// as well.
    /// </summary>
    public class SearchResult
    {
        private SearchResultItem m_item;
        /// <summary>
        /// Guards m_scanThread and m_nScanProgress, which the scan thread and callers share; the
        /// text and cache fields are not guarded by it.
        /// </summary>
        private readonly Object m_lockState = new Object();
        private string m_strText;
        private ScanResult m_scanResult;
        private OCRThread m_scanThread;
        private int m_nScanProgress;
        private bool m_bCached;
        private bool m_bCacheChecked;

        public delegate void OCREventHandler(SearchResult item);
        public event OCREventHandler OCRStarted;
        public event OCREventHandler OCRFinished;

        public SearchResult(SearchResultItem item)
        {
            m_item = item;
        }

        public bool isCached()
        {
            checkCache();
            return m_bCached; 
        }

        public string getText()
        {
            checkCache();
            return m_strText;
        }

        public ScanResult getScanResult()
        {
            checkCache();
            return m_scanResult;
        }

        /// <summary>
        /// Asks the engine at most once, because m_bCacheChecked stays true even when no cache was
        /// found. Once SetScanResult has set m_bCached, no engine is created at all.
        /// </summary>
        private void checkCache()
        {
            if (!m_bCached && !m_bCacheChecked)
            {
                Process.OCR engine = new Process.OCR();

                if (engine.isCacheAvailable(this))
                {
                    engine.loadResultCache(this);
                }
                m_bCacheChecked = true;
            }
        }

        public SearchResultItem getItem()
        {
            return m_item;
        }

        /// <summary>
        /// Sends the stored m_strText, so it should follow SetScanResult or a cache load; before
        /// either, the text is null.
        /// </summary>
        public void SetSearchResult(TextLineCollection list)
        {
            m_item.SetSearchResult(m_strText, list);
        }

        public void SetScanResult(String strText, ScanResult result)
        {
            m_scanResult = result;
            m_strText = strText;
            // The item gets the new text with an empty line collection, and SetSearchResult can
            // later supply lines for the same text.
            TextLineCollection list = new TextLineCollection();
            m_item.SetSearchResult(strText, list);
            m_bCached = true;
        }

        public string FullName
        {
            get { return System.IO.Path.Combine(m_item.Path, m_item.FileName); }
        }

        public string FileName
        {
            get { return m_item.FileName; }
        }

        public string Path
        {
            get { return m_item.Path; }
        }

        internal void scanStarted(OCRThread scanThread)
        {
            lock (m_lockState)
            {
                m_scanThread = scanThread;
                m_nScanProgress = 0;
            }
            // Handlers run after the lock is released, so their code never runs while m_lockState
            // is held.
            if (OCRStarted != null)
                OCRStarted(this);
        }

        internal bool isBeingScanned()
        {
            lock (m_lockState)
            {
                return m_scanThread != null;
            }
        }

        internal void scanFinished(bool bScanSuccessful)
        {
            lock (m_lockState)
            {
                m_scanThread = null;
                // A finished scan reads 100 in getScanProgress, and a failed one reads 0.
                m_nScanProgress = bScanSuccessful ? 100 : 0;
            }
            if (OCRFinished != null)
                OCRFinished(this);
        }

        internal void stopScan()
        {
            
            lock (m_lockState)
            {
                // quit runs inside the lock, so scanFinished cannot clear m_scanThread between the
                // null check and the call.
                if (m_scanThread != null)
                    m_scanThread.quit();
            }
        }

        public int getScanProgress()
        {
            lock (m_lockState)
            {
                // While a thread is attached, progress comes live from it; otherwise the last
                // stored value is returned.
                return m_scanThread == null ? m_nScanProgress : m_scanThread.getProgress();
            }
        }
    }
}
