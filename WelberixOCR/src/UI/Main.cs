using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Welberix.OCR.Process;
using Welberix.Search.Core;
using Welberix.Search.Data;

namespace Welberix.OCR.UI
{
	/// <summary>
	/// The main window: the search fields, the list of found results, the content pane showing the
	/// selected ones, the OCR progress pane and the status line. SearchMgr's events arrive on worker
	/// threads and are shown on the UI thread.
	/// </summary>
	public partial class Main : Form
	{
		private SearchMgr m_search = null;
		private bool m_bContentsSearch = false;
		private FileIconImageList m_icons = new FileIconImageList();
		private int m_nProgressHeight;
		private Queue<MethodInvoker> m_queueUI = new Queue<MethodInvoker>();

		public Main()
		{
			InitializeComponent();
			m_nProgressHeight = ocrProgressPane.Height;
		}

		internal void registerOCRMonitor( OCRThreadMonitor monitor, List<SearchResult> listInitial )
		{
			ocrProgressPane.registerOCRMonitor( monitor, listInitial );
		}

		internal void deRegisterOCRMonitor( OCRThreadMonitor monitor )
		{
			ocrProgressPane.deRegisterOCRMonitor( monitor );
		}

		/// <summary>
		/// Runs an event of the given search on the UI thread, unless a newer search has replaced it
		/// or the window is gone. Events run in the order they came: Mono's BeginInvoke does not
		/// always keep it, so each call only asks the UI thread to run what is queued.
		/// </summary>
		private void showOnUI( SearchMgr search, MethodInvoker action )
		{
			lock ( m_queueUI )
			{
				m_queueUI.Enqueue( delegate
				{
					if ( search == m_search )
						action();
				} );
			}
			if ( IsHandleCreated && !IsDisposed )
				BeginInvoke( new MethodInvoker( runQueued ) );
		}

		private void runQueued()
		{
			while ( true )
			{
				MethodInvoker action;
				lock ( m_queueUI )
				{
					if ( m_queueUI.Count == 0 )
						return;
					action = m_queueUI.Dequeue();
				}
				action();
			}
		}

		private void buttonStart_Click( object sender, EventArgs e )
		{
			stopSearch();
			gridResults.Rows.Clear();
			contentPane.clear();

			SearchCriteria criteriaFiles = new SearchCriteria();
			criteriaFiles.FileName = textFileName.Text;
			criteriaFiles.LookIn = textFolder.Text;

			// Without words the search is by name alone.
			SearchCriteria criteriaText = null;
			if ( textWords.Text.Trim().Length > 0 )
			{
				criteriaText = new SearchCriteria();
				criteriaText.ContainingText = textWords.Text;
			}
			m_bContentsSearch = criteriaText != null;

			SearchMgr search = new SearchMgr( criteriaFiles, criteriaText );
			m_search = search;
			search.FileFound += delegate( List<SearchResult> listFound )
			{
				// The list is live and cleared after this returns, so it is copied.
				SearchResult[] found = listFound.ToArray();
				showOnUI( search, delegate { addResults( found ); } );
			};
			// Progress comes for every folder: only the latest is shown, with one update pending at
			// a time, so the window keeps answering.
			string strProgress = null;
			search.OnProgress += delegate( ProgressArgs args )
			{
				if ( Interlocked.Exchange( ref strProgress, args.Folder ) == null )
					showOnUI( search, delegate { statusSearch.Text = "Searching: " + Interlocked.Exchange( ref strProgress, null ); } );
			};
			search.OnOCRProgress += delegate( string strOCRProgress )
			{
				showOnUI( search, delegate { statusOCR.Text = strOCRProgress; } );
			};
			search.SearchFinished += delegate
			{
				showOnUI( search, delegate
				{
					statusSearch.Text = "Search finished: " + gridResults.Rows.Count + " files found";
					stopSearch();
				} );
			};

			statusSearch.Text = "Searching";
			statusOCR.Text = "";
			buttonStart.Enabled = false;
			buttonStop.Enabled = true;
			search.start();
		}

		private void buttonStop_Click( object sender, EventArgs e )
		{
			if ( m_search != null )
				m_search.stop();
		}

		private void stopSearch()
		{
			if ( m_search != null )
			{
				m_search.stop();
				m_search.Dispose();
				m_search = null;
			}
			buttonStart.Enabled = true;
			buttonStop.Enabled = false;
		}

		private void addResults( SearchResult[] found )
		{
			DataGridViewRow[] rows = new DataGridViewRow[ found.Length ];
			for ( int i = 0; i < found.Length; i++ )
			{
				// The row carries its result before it is added, since adding it can select it.
				rows[ i ] = new DataGridViewRow();
				rows[ i ].Cells.Add( new DataGridViewImageCell() { Value = m_icons.getFileIconImage( found[ i ].FileName ) } );
				rows[ i ].Cells.Add( new DataGridViewTextBoxCell() { Value = found[ i ].FileName } );
				rows[ i ].Cells.Add( new DataGridViewTextBoxCell() { Value = found[ i ].Path } );
				rows[ i ].Tag = found[ i ];
			}
			gridResults.Rows.AddRange( rows );
		}

		private void gridResults_SelectionChanged( object sender, EventArgs e )
		{
			List<SearchResult> listSelected = new List<SearchResult>();
			foreach ( DataGridViewRow row in gridResults.SelectedRows )
			{
				listSelected.Add( (SearchResult) row.Tag );
			}
			contentPane.setResultItemList( listSelected, m_bContentsSearch );
		}

		private void buttonClearCache_Click( object sender, EventArgs e )
		{
			new FileCache().deleteCache();
			statusOCR.Text = "OCR cache emptied";
		}

		private void ocrProgressPane_ShowHideClicked( ToolStrip strip, bool bShow )
		{
			// Hidden, the pane keeps only its tool strip.
			ocrProgressPane.Height = bShow ? m_nProgressHeight : strip.Height;
		}

		private void Main_FormClosing( object sender, FormClosingEventArgs e )
		{
			stopSearch();
		}
	}
}
