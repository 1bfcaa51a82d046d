/*
 * Runs queued SearchResult items through a capped pool of OCRThread workers, each on its own
 * Thread. addOCRRequest queues an item and starts one monitor thread if none exists yet. The
 * monitor moves queued items onto free or newly created workers until the number running reaches
 * the cap. When a worker raises its finish event, its result is cached in m_ocr and the worker
 * goes back to the free queue for reuse. The monitor ends on quit, or once stop-on-finish is set
 * and nothing is waiting or running, and then stops and joins every worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;

namespace Welberix.OCR.Process
{
    internal class OCRThreadMonitor : IDisposable
    {
        /// <summary>
        /// Items not yet handed to a worker; this queue is also the lock taken first in the lock
        /// order.
        /// </summary>
        private Queue<SearchResult> m_listWaiting = new Queue<SearchResult>();

        /// <summary>
        /// Every worker Thread ever started, kept so the monitor can join them all on shutdown.
        /// </summary>
        private List<Thread> m_listAllThreads = new List<Thread>();

        /// <summary>
        /// Idle workers, which getFreeThread hands out before it creates new ones.
        /// </summary>
        private Queue<OCRThread> m_listFreeThreads = new Queue<OCRThread>();
        /// <summary>
        /// Workers with an item assigned; its count is compared to m_nMaxThreads to cap how many
        /// run at once.
        /// </summary>
        private LinkedList<OCRThread> m_listRunning = new LinkedList<OCRThread>();
        private int m_nMaxThreads = 1;
        public OCR m_ocr = new OCR();

        public delegate void OCRItemEventHandler(OCRThreadMonitor monitor, SearchResult itemOCRing);

        public event OCRItemEventHandler OCRFinished;
        public event OCRItemEventHandler OCRStarted;
        public event OCRItemEventHandler OCRRequest;

        public OCRThreadMonitor()
            : this(0)
        {
        }

        /// <summary>
        /// Zero or a negative count selects Environment.ProcessorCount, and the final check keeps
        /// the cap at least 1.
        /// </summary>
        public OCRThreadMonitor(int nMaxThreads)
        {
            if (nMaxThreads > 0)
                m_nMaxThreads = nMaxThreads;
            else
                m_nMaxThreads = Environment.ProcessorCount;
            if (m_nMaxThreads <= 0)
                m_nMaxThreads = 1;
        }

        ~OCRThreadMonitor()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only explicit Dispose acts, by calling quit. That tells the monitor to stop but does not
        /// wait for it, and the finalizer path does nothing.
        /// </summary>
        private void Dispose(bool bDisposing)
        {
            if (bDisposing)
                quit();
        }

        public void addOCRRequest(SearchResult itemOCR)
        {
            lock (m_listWaiting)
            {
                m_listWaiting.Enqueue(itemOCR);
                // The OCRRequest handlers run while the waiting lock is held, so they must not
                // wait on a thread that needs that lock.
                if (OCRRequest != null)
                    OCRRequest(this, itemOCR);
            }
            startMonitor();
        }

        public void OCRSingleItem(SearchResult itemOCR)
        {
            addOCRRequest(itemOCR);
            // Setting stop-on-finish lets the monitor exit once this item and any others are done,
            // instead of idling.
            stopOnFinish();
        }

        public void stopOnFinish()
        {
            m_bStopOnFinish = true;
        }

        /// <summary>
        /// Quit ends the loop at once; without stop-on-finish the monitor keeps polling even when
        /// idle, waiting for new requests.
        /// </summary>
        public bool isFinish()
        {
            if (m_bQuit == true)
                return true;
            if (m_bStopOnFinish == false)
                return false;
            return isFinished();
        }

        public void quit()
        {
            m_bQuit = true;
            lock(m_listWaiting)
            {
                // Clearing the queue drops requests that never started; items already running are
                // told to quit by the monitor after its loop ends.
                m_listWaiting.Clear();
            }
        }

        public bool isFinished()
        {
            // Reads the two counts under separate locks, so the answer is a snapshot rather than
            // an atomic check.
            return ((getWaitingCount() == 0) && (getRunningCount() == 0));
        }

        public int getWaitingCount()
        {
            int nCount;
            lock (m_listWaiting)
            {
                nCount = m_listWaiting.Count;
            }
            return nCount;
        }

        public string getProgress()
        {
            if (isFinished())
                return "OCR Finished";

            StringBuilder builder = new StringBuilder();
            lock (m_listRunning)
            {
                // Names only the items held by running workers; waiting items are not listed.
                foreach (OCRThread threadOCR in m_listRunning)
                {
                    SearchResult searchResult = threadOCR.OCRItem;
                    if (searchResult != null)
                    {
                        if (builder.Length > 0)
                            builder.Append(", ");
                        builder.Append(searchResult.FileName);
                    }
                }
            }
            return "OCR Read: " + builder.ToString();
        }

        private int getRunningCount()
        {
            int nCount;
            lock (m_listRunning)
            {
                nCount = m_listRunning.Count;
            }
            return nCount;
        }

        private Thread m_threadMonitor;
        private volatile bool m_bQuit = false;
        private volatile bool m_bStopOnFinish = false;
        public void startMonitor()
        {
            // Only the first request starts the monitor thread; later requests just add to the
            // queue it polls.
            if (m_threadMonitor == null)
            {
                m_threadMonitor = new System.Threading.Thread(new System.Threading.ThreadStart(this.monitorThread));
                m_threadMonitor.Start();
            }
        }

        public void stopMonitor()
        {
            if (m_threadMonitor != null)
            {
                quit();
                // Blocks until monitorThread returns, which includes joining every worker thread.
                m_threadMonitor.Join();
            }
        }

        public void monitorThread()
        {
            lock (m_listWaiting)
            {
                List<SearchResult> list = new List<SearchResult>();
                list.AddRange(m_listWaiting);

                // The main window receives a copy of the queue as it stands when the monitor
                // starts, taken under the lock so it cannot change mid-copy.
                Program.MainWindow.registerOCRMonitor(this, list);
            }

            while (isFinish() == false)
            {
                // Computed outside the locks, so it only gates the dispatch attempt; the inner
                // loop relies on getFreeThread returning null to stop at the cap.
                int nThreadsToAdd = m_nMaxThreads - getRunningCount();
                if ((nThreadsToAdd > 0) && (getWaitingCount() > 0))
                {
                    // Locks are always taken in this order: waiting, then running, then free, as
                    // addOCRRequest's handlers take running while it holds waiting. Keep the same
                    // order elsewhere to avoid deadlock.
                    lock (m_listWaiting)
                    {
                        lock (m_listRunning)
                        {
                            while ((m_listWaiting.Count > 0) && (m_bQuit == false))
                            {
                                OCRThread threadFree = getFreeThread();
                                if (threadFree == null)
                                    break;
                                SearchResult itemOCRing = m_listWaiting.Dequeue();
                                threadFree.scanItem(itemOCRing);
                                m_listRunning.AddLast(threadFree);
                                if (OCRStarted != null)
                                    OCRStarted(this, itemOCRing);
                            }
                        }
                    }
                }
                else
                {
                    // When there is nothing to dispatch or no free slot, the monitor polls again
                    // after 100 ms.
                    Thread.Sleep(100);
                }
            }// while (isFinish() == false)

            // Tells every worker, busy or idle, to end; taking the running lock and then the free
            // lock keeps the lock order.
            lock (m_listRunning)
            {
                foreach (OCRThread runningThread in m_listRunning)
                {
                    runningThread.quit();
                }
                lock (m_listFreeThreads)
                {
                    foreach (OCRThread freeThread in m_listFreeThreads)
                    {
                        freeThread.quit();
                    }
                }
            }

            // Waits for each worker Thread to exit before the monitor deregisters from the main
            // window.
            foreach (Thread thread in m_listAllThreads)
            {
                thread.Join();
            }

            Program.MainWindow.deRegisterOCRMonitor(this);
        }

        /// <summary>
        /// Reuses an idle worker first, and otherwise creates one only while fewer than
        /// m_nMaxThreads are running. Example: with a cap of 2, 2 running and none free, it returns
        /// null, which ends the dispatch loop.
        /// </summary>
        private OCRThread getFreeThread()
        {
            lock (m_listFreeThreads)
            {
                if (m_listFreeThreads.Count > 0)
                {
                    return m_listFreeThreads.Dequeue();
                }
            }

            // The dispatch loop already holds m_listRunning when it calls here; Monitor locks are
            // reentrant, so this does not block.
            lock (m_listRunning)
            {
                if (m_listRunning.Count < m_nMaxThreads)
                {
                    // Each new worker gets a fresh GUID string as its constructor argument and
                    // starts runOCR on its own Thread right away, before scanItem gives it work.
                    OCRThread threadOCR = new OCRThread(Guid.NewGuid().ToString());
                    threadOCR.OCRFinished +=new OCRThread.OCRFinishedEventHandler(threadOCR_OCRFinished);


                    Thread threadCreate = new Thread(new ThreadStart(threadOCR.runOCR));
                    threadCreate.Start();
                    m_listAllThreads.Add(threadCreate);
                    return threadOCR;
                }
            }
            return null;
        }

        /// <summary>
        /// A null result skips the cache, but the worker is still freed and OCRFinished still
        /// fires.
        /// </summary>
        private void threadOCR_OCRFinished(OCRThread thread, SearchResult itemOCRed, ScanResult result)
        {
            if (result != null)
            {
                m_ocr.cacheResult(itemOCRed, result);
            }
            lock (m_listRunning)
            {
                // Moving the worker from running to free opens a slot that the monitor's next poll
                // can fill.
                m_listRunning.Remove(thread);
            }
            lock (m_listFreeThreads)
            {
                m_listFreeThreads.Enqueue(thread);
            }
            if (OCRFinished != null)
                OCRFinished(this, itemOCRed);
        }
    }
}
