using System.IO;
using System.Threading;


using Welberix;

using Welberix.Search.UI;


namespace Welberix.OCR.Process
{
    /// <summary>
    /// Worker for one OCR item at a time: scanItem hands over a SearchResult, runOCR picks it up on
    /// its own thread, and quit stops both the loop and any scan in progress.
    /// </summary>
    class OCRThread
    {
		// Delegates / Events
		public delegate void OCRFinishedEventHandler(OCRThread thread, SearchResult itemOCRed, ScanResult result);
		public event OCRFinishedEventHandler OCRFinished;

		// Store

		private object m_lock	= new object();
		private string m_strId	= "";

		private SearchResult m_itemToOCR; // keep track of the item being processed
		private TessOCR		 m_engineScan;

		/// <summary>
		/// Manual reset so a signal set by scanItem or quit stays set until runScan clears it once
		/// the item is done.
		/// </summary>
		private EventWaitHandle m_waitStartScan = new EventWaitHandle(false, EventResetMode.ManualReset);
		private volatile bool m_bQuit;

		public OCRThread(string strId)
		{
			m_strId = strId;
		}

		public int getProgress()
		{
			lock(m_lock)
				return (m_engineScan == null ? 0 : m_engineScan.GetProgress());
		}

		public SearchResult OCRItem
		{
			get
			{
				SearchResult itemResult;
				lock(m_lock)
					itemResult	= m_itemToOCR;

				return itemResult;
			}
		}

		public void scanItem(SearchResult item)
		{
			lock(m_lock)
			{
				m_itemToOCR	= item;
				m_waitStartScan.Set();
			}
		}

		public void quit()
		{
			// Set before taking the lock so runOCR and runScan see it even while a scan holds the
			// engine.
			m_bQuit = true;

			lock(m_lock)
			{
				if(m_engineScan != null)
				{
					// Called under the lock so the engine cannot be disposed between the null
					// check and Quit.
					m_engineScan.Quit();
				}

				m_waitStartScan.Set();
			}
		}

		public void runOCR()
		{
			using(ServerMgr manager = new ServerMgr(m_strId))
			{
				while(!m_bQuit)
				{
					SearchResult	itemScan;
					lock(m_lock)
					{
						itemScan	= m_itemToOCR;
					}

					if(itemScan != null)
					{
						runScan(manager, itemScan);
					}
					else
					{
						// Timed wait, so the quit flag is re-checked at least once a second.
						m_waitStartScan.WaitOne(1000);
					}
				}
			}
		}

		private void runScan(ServerMgr proc, SearchResult itemScan)
		{
			ScanResult	result	= null;
			try
			{
				lock(m_lock)
				{
					// Skips creating an engine after quit, so quit never misses an engine it
					// should stop.
					if(!m_bQuit)
						m_engineScan = proc.createOCR();
				}

				if(m_engineScan != null)
				{
					itemScan.scanStarted(this);

					string strFile	= Path.Combine(itemScan.Path, itemScan.FileName);
					result = m_engineScan.ScanImage(strFile);

					// A scan cut short by quit is treated as no result, so partial text is never
					// stored.
					if(m_bQuit)
						result = null;

					// needs to be consistent to the scan
					if(result != null)
					{
						itemScan.SetScanResult(result.GetText(), result);
					}

					// scan done!
					itemScan.scanFinished(result != null);
				}

			}
			catch
			{
				// A scan that throws is reported as failed, not left started.
				if(itemScan.isBeingScanned())
					itemScan.scanFinished(false);
			}

			lock(m_lock)
			{
				if(m_engineScan != null)
				{
					try
					{
						m_engineScan.Dispose();
					}
					catch
					{}

					m_engineScan = null;
				}

				// Clearing the item and the signal together stops runOCR from scanning the
				// same item again, even when no engine could be created.
				m_itemToOCR = null;
				m_waitStartScan.Reset();
			}

			// send back to the ocr manager who will display the result
			if(OCRFinished != null)
				OCRFinished(this, itemScan, result);
		}
    }
}   
