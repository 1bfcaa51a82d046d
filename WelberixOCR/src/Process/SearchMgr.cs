using System;
using System.Threading;
using System.Runtime.CompilerServices;
using Welberix.Search.Core;
using System.Collections.Generic;

namespace Welberix.OCR.Process
{
	/// <summary>
	/// Summary description for SearchMgr.
	/// </summary>
	internal class SearchMgr : IDisposable
	{
		#region events


		public delegate void FileFoundEventHandler(System.Collections.Generic.List<SearchResult> listFound);
		public event FileFoundEventHandler FileFound;
		public delegate void SearchFinishedEventHandler();
		public event SearchFinishedEventHandler SearchFinished;

		public delegate void OnProgressEventHandler(ProgressArgs args);
		public event OnProgressEventHandler OnProgress;

		public delegate void OnOCRProgressEventHandler(string strProgress);
		public event OnOCRProgressEventHandler OnOCRProgress;
		
		#endregion

		/// <summary>
		/// Each queue is locked on itself; checkLists nests the search-queue lock inside the
		/// to-OCR lock and the found-list lock inside the search-queue lock, so code taking two
		/// must keep that order.
		/// </summary>
		private Queue<SearchResult> m_listToOCR = new Queue<SearchResult>();//items waiting to be OCRed
		private Queue<SearchResult > m_listToSearch = new Queue<SearchResult>();// need to be searched
		private List<SearchResult> m_listFound = new List<SearchResult>();

		private SearchEngine m_engine = null;

		private SearchCriteria m_criteriaFiles = null;
		private SearchCriteria m_criteriaText = null;

		/// <summary>
		/// Auto-reset so one Set wakes the worker loop once; the 100 ms timeout still polls queues
		/// filled without a Set, such as recognition results.
		/// </summary>
		private System.Threading.EventWaitHandle m_handleWait = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset);


		private volatile bool m_bQuit = false;
		private volatile bool m_bSearchPhaseFinished = false;

		private OCRThreadMonitor m_monitorOCR = null;

		public SearchMgr(SearchCriteria criteriaFiles, SearchCriteria criteriaText)
		{
			this.m_criteriaFiles = criteriaFiles;
			this.m_criteriaText = criteriaText;
		}

		public void Dispose()
		{
			this.quit();
			
			if (m_engine != null)
			{
				m_engine.Dispose();
			}

			if (m_monitorOCR != null)
			{
				m_monitorOCR.Dispose();
			}
		}

		/// <summary>
		/// The monitor exists before the worker thread starts, so checkLists always has one.
		/// </summary>
		public void start()
		{
			Thread thrd = new Thread(new ThreadStart(this.runSearch));

			m_monitorOCR = new OCRThreadMonitor();
			m_monitorOCR.OCRFinished += new OCRThreadMonitor.OCRItemEventHandler(m_monitorOCR_OCRFinished);
			m_monitorOCR.OCRStarted += new OCRThreadMonitor.OCRItemEventHandler(m_monitorOCR_OCRStarted);
			m_monitorOCR.OCRRequest += new OCRThreadMonitor.OCRItemEventHandler(m_monitorOCR_OCRRequest);

			thrd.Start ();
		}

		private void m_monitorOCR_OCRRequest(OCRThreadMonitor monitor, SearchResult itemOCRing)
		{
			this.generateOCRProgressEvent();
		}


		private void m_monitorOCR_OCRStarted(OCRThreadMonitor monitor, SearchResult itemOCRing)
		{
			this.generateOCRProgressEvent();
		}

		private void generateOCRProgressEvent()
		{
			if (m_monitorOCR != null && this.OnOCRProgress != null)
			{
				this.OnOCRProgress(m_monitorOCR.getProgress());
			}
		}



		/// <summary>
		/// Runs on the monitor's side, so it only queues work; the worker thread raises FileFound
		/// later.
		/// </summary>
		private void m_monitorOCR_OCRFinished(OCRThreadMonitor monitor, SearchResult itemOCRed)
		{
			// With no text criteria every file counts as a match and goes straight to the found
			// list.
			if (m_criteriaText == null)
			{
				lock(m_listFound)
				{
					this.m_listFound.Add(itemOCRed);
				}
			}
			else
			{
				lock(m_listToSearch)
				{
					this.m_listToSearch.Enqueue(itemOCRed);
				}
			}
		}

		/// <summary>
		/// Does nothing until runSearch has created the engine.
		/// </summary>
		public void stop()
		{
			if (this.m_engine != null)
			{
				this.quit();

				this.m_engine.Stop();

				if (this.m_monitorOCR != null)
				{
					this.m_monitorOCR.stopMonitor();
				}
			}

		}





		public void runSearch()
		{
			

			m_engine = new SearchEngine();

			m_engine.Unlock("<configuration>" + 
				"	<section name=\"FileLocatorProRegistration\">" + 
				"	<item name=\"Email\">U2NhbkZheEBteXRoaWNzb2Z0LmNvbQ==</item>" + 
				"	<item name=\"FirstName\">TXl0aGljc29mdCBMdGQ=</item>" + 
				"	<item name=\"LastName\">U2NhbkZheCBTZWFyY2g=</item>" + 
				"	<item name=\"RegistrationKey\">REGISTRATION_KEY_PLACEHOLDER</item></section></configuration>"); 
			
			m_engine.OnFileFound += new Welberix.Search.Core.FileFoundEventHandler(engine_OnFileFound);
			m_engine.OnSearchFinished += new EventHandler(m_engine_OnSearchFinished);
			m_engine.OnSearchStarted += new EventHandler(m_engine_OnSearchStarted);
			m_engine.OnProgress += new Welberix.Search.Core.ProgressEventHandler(m_engine_OnProgress);
			m_engine.Start(this.m_criteriaFiles, true);

			//run the loop that checks everything
			while (keepRunning())
			{
				//check what needs to be OCRed

				//dispatch OCR objects to the threads
				checkLists();

				waitForEvent(100);

				//search whatever needs to be searched
			}

			//search has stopped; wait for OCR items to finish
			m_monitorOCR.stopMonitor();

			if (SearchFinished != null)
			{
				SearchFinished();
			}
		}

		private void m_engine_OnProgress(object source, ProgressArgs e)
		{
			if (OnProgress != null)
			{
				OnProgress(e);
			}
		}

		private void m_engine_OnSearchStarted(object sender, EventArgs e)
		{
		}

		private void quit()
		{
			m_bQuit = true;
			m_handleWait.Set();

			if (m_monitorOCR != null)
			{
				m_monitorOCR.quit();
			}
		}

		public bool hasSearchPhaseFinished()
		{
			return m_bSearchPhaseFinished;
		}

		/// <summary>
		/// Before the engine reports the end of the search, the loop always continues; afterwards
		/// it stops only once every queue is empty and the monitor reports finished.
		/// </summary>
		private bool keepRunning()
		{
			if (m_bQuit)
			{
				return false;
			}

			if (!m_bSearchPhaseFinished)
			{
				return true;
			}

			//if the search phase has finished, then see if there is any pending stuff
			lock(m_listFound)
			{
				if (m_listFound.Count > 0)
				{
					return true;
				}
			}

			lock(m_listToOCR)
			{
				if (m_listToOCR.Count > 0)
				{
					return true;
				}
			}

			lock(m_listToSearch)
			{
				if (m_listToSearch.Count > 0)
				{
					return true;
				}
			}

			if (m_monitorOCR != null)
			{
				if (!(m_monitorOCR.isFinished()))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns on Set or after nTimeOut milliseconds, whichever comes first; which one happened
		/// is not used.
		/// </summary>
		private void waitForEvent(int nTimeOut)
		{
			System.Threading.WaitHandle[] handlesWait = new System.Threading.WaitHandle[1];
			handlesWait[0] = this.m_handleWait;

			System.Threading.WaitHandle.WaitAny(handlesWait, nTimeOut);
		}

		private void checkLists()
		{
			lock(this.m_listFound)
			{
				if (m_listFound.Count > 0)
				{
					// The handler receives the live list and runs under its lock, so it must copy
					// what it keeps; the list is cleared right after.
					if (this.FileFound != null)
					{
						FileFound(m_listFound);
					}
					m_listFound.Clear();
				}
			}

			lock(this.m_listToOCR)
			{
				while (this.m_listToOCR.Count > 0)
				{
					SearchResult itemToOCR = this.m_listToOCR.Dequeue();

					// Cached items skip recognition and are searched within this same pass,
					// because the search queue is drained next.
					if (itemToOCR.isCached())
					{
						//no need to OCR cached items, simply send to search queue
						lock(this.m_listToSearch)
						{
							this.m_listToSearch.Enqueue(itemToOCR);
						}
					}
					else
					{
						//send this to the OCR monitor
						m_monitorOCR.addOCRRequest(itemToOCR);
					}
				}
			}

			lock(this.m_listToSearch)
			{
				while (this.m_listToSearch.Count > 0)
				{
					SearchResult itemToSearch = this.m_listToSearch.Dequeue();
					if (this.searchItem(itemToSearch))
					{
						lock (m_listFound)
						{
							this.m_listFound.Add(itemToSearch);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when the text exists and at least one line matches; a null text never
		/// matches.
		/// </summary>
		private bool searchItem(SearchResult result)
		{
			System.String strData = result.getText();
			if (strData != null)
			{
				TextLineCollection lines = this.m_engine.SearchText(m_criteriaText, strData);
				if (lines.Count > 0)
				{
					result.SetSearchResult(lines);
					return true;
				}
			}

			return false;
		}




		private void m_engine_OnSearchFinished(object sender, EventArgs e)
		{
			//this indicates that searching has finished
			//OCRless thread will stop once this is true and nothing else needs processing
			this.m_bSearchPhaseFinished = true;


			// Wakes the loop at once so keepRunning can see the finished flag without waiting out
			// the timeout.
			this.m_handleWait.Set();
		}


		private void setCurrentStatus(System.String strStatus)
		{
		}

		private void engine_OnFileFound(object source, FileFoundArgs e)
		{
			// Files are only queued for recognition when there are text criteria to search for.
			if (m_criteriaText != null) //if no search criteria, no need to OCR
			{
				//only add if text search is required
				lock(m_listToOCR)
				{				
					foreach (SearchResultItem  item in e.FoundItems)
					{
						SearchResult result = new SearchResult(item);

						m_listToOCR.Enqueue(result);
					}
				}
			}
			else
			{
				lock(m_listFound)
				{
					foreach (SearchResultItem  item in e.FoundItems)
					{
						SearchResult result = new SearchResult(item);

						this.m_listFound.Add(result);
					}
					
				}
			}

			// Wakes the worker so new items are dispatched without waiting for the timeout.
			m_handleWait.Set();
		}
	}
}
