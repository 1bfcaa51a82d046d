/*
 * Shows OCR work items in a read-only grid bound to the OCRThread table of a DSOCRProgress
 * dataset, with a row count in the tool strip. Monitor events and registration calls never touch
 * the table directly; they add entries to one of three pending lists under that list's lock and
 * post updateProgress with BeginInvoke. updateProgress then applies all pending adds, starts and
 * removals on the control's own thread. A 500 ms timer polls the scan progress of running rows.
 * The show/hide button raises ShowHideClicked so the host can react.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using Welberix.OCR.Process;

namespace Welberix.OCR.UI
{
    public partial class OCRProgressPane : UserControl
    {
        /// <summary>
        /// Values stored in the StatusCd column; the Running value is also built into the row
        /// filter of m_viewRunning.
        /// </summary>
        const int OCRStatus_Queued = 1;
        const int OCRStatus_Running = 2;

        /// <summary>
        /// Whether details are currently shown; set only by configShowHideButton.
        /// </summary>
        bool m_bShow = false;
        private System.Windows.Forms.Timer m_timer;
        DataView m_viewName;
        DataView m_viewRunning;

        /// <summary>
        /// The dataset, binding source and grid are created here; the views and timer wait for
        /// Load.
        /// </summary>
        public OCRProgressPane()
        {
            InitializeComponent();
        }
        private void OCRProgressPane_Load(object sender, EventArgs e)
        {
            labelProgress.Text = "";
            // Starts in the shown state, so the button reads "Hide details" and replaces the
            // designer's "Show details" text.
            configShowHideButton(true);
            // Sorting by File then Path is what lets findResult call Find with a two-value key.
            // Rows are matched by file name and path, not by object identity.
            m_viewName = new DataView(this.dsOCRProgress.OCRThread, null, "File, Path", DataViewRowState.CurrentRows);
            // Holds only rows whose StatusCd is Running, so the timer polls nothing else.
            m_viewRunning = new DataView(this.dsOCRProgress.OCRThread, "StatusCd=" + OCRStatus_Running, null, DataViewRowState.CurrentRows);
            // Putting the timer in components disposes it together with the control.
            this.m_timer = new System.Windows.Forms.Timer(this.components);
            this.m_timer.Interval = 500;
            this.m_timer.Start();
            // Attaching the handler after Start still catches every tick, because a Windows Forms
            // timer ticks only through the message loop, which cannot run during Load.
            this.m_timer.Tick += new EventHandler(m_timer_Tick);
        }

        // These are the SearchResults to be added (for OCRRequest) and removed (for OCRFinished)
        List<MonitorSearchResult> m_listAddResult = new List<MonitorSearchResult>();
        List<MonitorSearchResult> m_listRemoveResult = new List<MonitorSearchResult>();
        List<MonitorSearchResult> m_listStarted = new List<MonitorSearchResult>();

        /// <summary>
        /// Pairs a monitor with one of its items while the pair waits in a pending list.
        /// </summary>
        private class MonitorSearchResult
        {
            public OCRThreadMonitor m_monitor;
            public SearchResult m_result;
            public MonitorSearchResult(OCRThreadMonitor monitor, SearchResult result)
            {
                m_monitor = monitor;
                m_result = result;
            }
        }
        List<OCRThreadMonitor> m_listMonitors = new List<OCRThreadMonitor>();
        private delegate void InvokeDelegate();
        /// <summary>
        /// Queues the monitor's existing items as Queued rows and subscribes to its three events.
        /// BeginInvoke needs the control's window handle to exist.
        /// </summary>
        internal void registerOCRMonitor(OCRThreadMonitor monitorAdd, List<SearchResult> listInitial)
        {
            lock (m_listMonitors) m_listMonitors.Add(monitorAdd);
            lock (m_listAddResult)
            {
                foreach (SearchResult item in listInitial)
                {
                    m_listAddResult.Add(new MonitorSearchResult(monitorAdd, item));
                }
            }
            monitorAdd.OCRStarted += new OCRThreadMonitor.OCRItemEventHandler(monitorAdd_OCRStarted);
            monitorAdd.OCRRequest += new OCRThreadMonitor.OCRItemEventHandler(monitorAdd_OCRRequest);
            monitorAdd.OCRFinished += new OCRThreadMonitor.OCRItemEventHandler(monitorAdd_OCRFinished);
            this.BeginInvoke(new InvokeDelegate(this.updateProgress));
        }
        internal void deRegisterOCRMonitor(OCRThreadMonitor monitorRemove)
        {
            // Queues a removal for each row owned by this monitor. Those rows leave the table only
            // when updateProgress runs.
            lock (m_listMonitors)
            {
                m_listMonitors.Remove(monitorRemove);
                // Remove from Progress dataset
                foreach (DSOCRProgress.OCRThreadRow row in this.dsOCRProgress.OCRThread)
                {
                    if (monitorRemove == row.Monitor)
                    {
                        lock (m_listRemoveResult)
                        {
                            m_listRemoveResult.Add(new MonitorSearchResult(monitorRemove, row.SearchResult));
                        }
                    }
                }
                this.BeginInvoke(new InvokeDelegate(this.updateProgress));
            }
        }

        /// <summary>
        /// Takes the locks in the order add, started, remove. Each handler holds only one of these,
        /// so they cannot deadlock with this method. Adds are applied first, so a start or finish
        /// arriving in the same batch finds its new row. Removals are applied last.
        /// </summary>
        private void updateProgress()
        {
            lock (m_listAddResult)
            {
                lock (m_listStarted)
                {
                    lock (m_listRemoveResult)
                    {
                        foreach (MonitorSearchResult add in m_listAddResult)
                        {
                            DSOCRProgress.OCRThreadRow row = dsOCRProgress.OCRThread.NewOCRThreadRow();
                            row.SearchResult = add.m_result;
                            row.Monitor = add.m_monitor;
                            row.File = add.m_result.FileName;
                            row.Path = add.m_result.Path;
                            row.ProgressNr = 0;
                            row.ProgressDs = "Queued for OCR";
                            row.StatusCd = OCRStatus_Queued;
                            dsOCRProgress.OCRThread.AddOCRThreadRow(row);
                        }
                        m_listAddResult.Clear();
                        foreach (MonitorSearchResult started in m_listStarted)
                        {
                            // An item with no row, for example one already removed, is skipped.
                            DataRowView viewResult = findResult(started.m_result);
                            if (viewResult != null)
                            {
                                viewResult["StatusCd"] = OCRStatus_Running;
                                viewResult["ProgressDs"] = "Starting";
                            }
                        }
                        m_listStarted.Clear();
                        // Always just remove the first item found (because the list may contain duplicates)
                        List<DataRow> listRemoveRow = new List<DataRow>(); // to prevent exception
                        foreach (MonitorSearchResult remove in m_listRemoveResult)
                        {
                            DataRowView viewResult = findResult(remove.m_result);
                            if (viewResult != null)
                            {
                                listRemoveRow.Add(viewResult.Row);
                            }
                        }
                        foreach (DSOCRProgress.OCRThreadRow row in listRemoveRow)
                        {
                            row.Delete();
                        }
                        // Commits the deletions so the rows actually leave Rows. Without this the
                        // count below would still include them.
                        this.dsOCRProgress.AcceptChanges();
                        m_listRemoveResult.Clear();
                    }
                }
            }
            // and update text
            labelProgress.Text = this.dsOCRProgress.OCRThread.Rows.Count + " items";
        }
        /// <summary>
        /// Returns the sorted-view row with the same file and path, or null when Find gives -1.
        /// When several rows match, only one is returned.
        /// </summary>
        private DataRowView findResult(SearchResult itemFind)
        {
            int index = m_viewName.Find(new object[] { itemFind.FileName, itemFind.Path });
            if (index >= 0)
            {
                return m_viewName[index];
            }
            return null;
        }

        /// <summary>
        /// Each handler only enqueues and posts updateProgress. Several posts may run against an
        /// empty batch, which is harmless.
        /// </summary>
        void monitorAdd_OCRRequest(OCRThreadMonitor monitor, SearchResult itemOCRing)
        {
            lock (m_listAddResult)
            {
                m_listAddResult.Add(new MonitorSearchResult(monitor, itemOCRing));
            }
            this.BeginInvoke(new InvokeDelegate(this.updateProgress));
        }
        void monitorAdd_OCRStarted(OCRThreadMonitor monitor, SearchResult itemOCRing)
        {
            lock (m_listStarted)
            {
                m_listStarted.Add(new MonitorSearchResult(monitor, itemOCRing));
            }
            this.BeginInvoke(new InvokeDelegate(this.updateProgress));
        }
        void monitorAdd_OCRFinished(OCRThreadMonitor monitor, SearchResult itemOCRed)
        {
            lock (m_listRemoveResult)
            {
                m_listRemoveResult.Add(new MonitorSearchResult(monitor, itemOCRed));
            }
            this.BeginInvoke(new InvokeDelegate(this.updateProgress));
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            // A value is written only when the scan reports more than 0, so a new row keeps
            // "Starting" until then. For example, 42 sets ProgressNr to 42 and ProgressDs to "42".
            // Changing these columns leaves StatusCd alone, so the row stays in the view while it
            // is being iterated.
            foreach (DataRowView view in m_viewRunning)
            {
                SearchResult item = (SearchResult)view["SearchResult"];
                int iProgress = item.getScanProgress();
                if (iProgress > 0)
                {
                    view["ProgressNr"] = iProgress;
                    view["ProgressDs"] = iProgress.ToString();
                }
            }
        }
        public delegate void ShowHideEventHandler(ToolStrip strip, bool bShow);
        public event ShowHideEventHandler ShowHideClicked;
        private void configShowHideButton(bool bShow)
        {
            // Passing true gives the "Hide details" text and the "hide" image. The image is looked
            // up in the resources by that name.
            buttonShowHide.Text = (bShow? "Hide" : "Show") + " details";
            string imgName = bShow? "hide" : "show";
            buttonShowHide.Image = (System.Drawing.Image)Welberix.OCR.Properties.Resources.ResourceManager.GetObject(imgName);
            m_bShow = bShow;
        }

        private void buttonShowHide_Click(object sender, EventArgs e)
        {
            // Toggles the state first, so subscribers receive the new value. With no subscribers,
            // only the button changes.
            configShowHideButton(!m_bShow);
            if (ShowHideClicked != null)
            {
                ShowHideClicked(toolStripProgress, m_bShow);
            }
        }
    }
}
