using System;
using System.Windows.Forms;

#pragma warning disable 0436 //(conflicts with imported type),


using Welberix;

using Welberix.OCR.Process;
using Welberix.Search.UI;


//
// Displayed in BrowsePanel when the results
// in View Mode is for an image type that has
// not been OCRed
//
namespace Welberix.OCR.UI
{
    public partial class RequestScan : UserControl
    {
		const string STOP_TEXT		= "Stop";
		const string READNOW_TEXT	= "Read Now";
		const string FINISHED_TEXT	= "Finished";
		const string STOPPING_TEXT	= "Stopping...";
		const string STARTING_TEXT	= "Starting...";

		delegate void InvokeDelegate(SearchResult itemOCRed);

		// Delegates / Events

		public delegate void ReadFinishedEventHandler(SearchResult item);
		public event ReadFinishedEventHandler ReadFinished;

		/// <summary>
		/// The SearchResult that this page is requesting an ocr scan on.
		/// </summary>
		SearchResult	m_item;

		//
		// 3 States
		//
		//   IN THIS ORDER
		//
		// Before OCR - suggest the scan and Read Now
		// During OCR - Stop Now
		// After OCR - Tell user the read has finished.
		//
		public RequestScan(SearchResult item)
		{
			m_item = item;
			InitializeComponent();

			// display initial state of the control
			buttonReadNow.Text	= READNOW_TEXT;
			
			// register with the SearchResult about its OCR progress
			item.OCRStarted		+= new SearchResult.OCREventHandler(item_OCRStarted);
			item.OCRFinished	+= new SearchResult.OCREventHandler(item_OCRFinished);

			// A scan may already be running on this item when the panel is built, so show Stop
			// straight away.
			if(m_item.isBeingScanned())
				updateBeforeOCR(m_item);
		}

		private void setButton(string strText, bool bEnabled)
		{
			buttonReadNow.Text		= strText;
			buttonReadNow.Enabled	= bEnabled;
		}

		void updateAfterOCR(SearchResult itemOCRed)
		{
			// Finished is shown only once the item holds cached text; a stopped or failed scan
			// falls back to Read Now.
			if(m_item.isCached())
			{
				setButton(FINISHED_TEXT, false);

				if(ReadFinished != null)
					ReadFinished(itemOCRed);
			}
			else
				setButton(READNOW_TEXT, true);
		}

		private void item_OCRFinished(SearchResult itemOCRed)
		{
			// These events come from the worker thread, so updates are marshalled to the UI
			// thread, and skipped while the control has no parent form.
			if(this.ParentForm != null)
				this.BeginInvoke(new InvokeDelegate(updateAfterOCR), new object[] {itemOCRed});
		}

		void updateBeforeOCR(SearchResult itemOCRed)
		{
			setButton(STOP_TEXT, true);
		}


		private void item_OCRStarted(SearchResult itemOCRed)
		{
			if(this.ParentForm != null)
				this.BeginInvoke(new InvokeDelegate(updateBeforeOCR), new object[] {itemOCRed});
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			// The item outlives the panel, so the panel stops listening to it.
			if(disposing)
			{
				m_item.OCRStarted	-= new SearchResult.OCREventHandler(item_OCRStarted);
				m_item.OCRFinished	-= new SearchResult.OCREventHandler(item_OCRFinished);
			}
			base.Dispose(disposing);
		}

		#region Window UI
		private void buttonReadNow_Click(object sender, EventArgs e)
		{
			// The button text is the state: Stop during a scan, Read Now before one; Starting,
			// Stopping and Finished leave it disabled, so clicks then do nothing.
			switch(buttonReadNow.Text)
			{
				case STOP_TEXT:
					m_item.stopScan();
					setButton(STOPPING_TEXT, false);
					break;

				case READNOW_TEXT:
					{
						// Text may have been cached since the panel opened, so go straight to the
						// finished state.
						if(m_item.isCached())
							updateAfterOCR(m_item);
						else
						{
							OCRThreadMonitor monitor = new OCRThreadMonitor(1);
							monitor.OCRSingleItem(m_item);
							setButton(STARTING_TEXT, false);
						}
					}
					break;
			}
		}
		#endregion UI
	}
}
