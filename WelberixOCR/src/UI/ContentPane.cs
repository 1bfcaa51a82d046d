/*
 * Shows the text of the selected search results in one panel, swapping between a hits view, a
 * full-file view, a message, and a RequestScan control for items not yet cached. setResultItemList
 * is the main entry: it resets the current item, chooses what "Full Text" should show, and reloads
 * the option combo box. Changes to the combo box then switch between the hits view and that chosen
 * view. A RequestScan's ReadFinished event is acted on only if its item is still the current one,
 * so answers arriving late for an earlier selection are dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Welberix.Search.Core;
using Welberix.Search.Data;
using Welberix.Search.UI;

namespace Welberix.OCR.UI
{
	public partial class ContentPane : UserControl
	{
		private const string HITS_ONLY = "Hits Only";
		private const string FULLTEXT = "Full Text";
		private const string NOFILE = "No file selected.";
		private const string MULTIPLESELECTION = "More than one file selected.";

		private FileViewerControl m_viewFile = new FileViewerControl();
		private ContentViewerControl m_viewHits = new ContentViewerControl();
		private Message m_message = new Message();
		private SearchResult m_itemCurrent = null;
        private RequestScan m_controlRequest = null;
        /// <summary>
        /// What the "Full Text" option shows: the file viewer, a message, or the request control.
        /// </summary>
        private Control m_viewDisplayFile = null;

		public ContentPane()
		{
			InitializeComponent();
			if ( components == null )
			{
				// Load adds the viewers to this container, so it must exist even when the designer
				// created none.
				components = new Container();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}

            if ( disposing )
            {
                // The request control is not in components, so it is disposed here on its own.
                cleanUpRequestControl();
            }

			base.Dispose( disposing );
		}

		private void ContentPane_Load( object sender, EventArgs e )
		{
			loadOptions( true );
			showHitsView();
			displayMessage( NOFILE );

			// Viewers swapped out of the panel are not disposed by it, so registering them here
			// disposes them with the pane.
			components.Add( m_viewFile );
			components.Add( m_viewHits );
			components.Add( m_message );
		}

        private void cleanUpRequestControl()
        {
            if ( m_controlRequest != null )
            {
                m_controlRequest.Dispose();
                m_controlRequest = null;
            }
        }

		private void setTextView( Control viewer )
		{
			// Clear detaches the old viewer without disposing it, so it can be shown again later.
			panelText.Controls.Clear();
			panelText.Controls.Add( viewer );
			viewer.Dock = DockStyle.Fill;
		}

		private void displayMessage( string strMessage )
		{
			m_message.Text = strMessage;
			setTextView( m_message );
			// Making the message the full-text view keeps "Full Text" showing the message instead
			// of a stale file.
			m_viewDisplayFile = m_message;
		}

		private Control getCurrentView()
		{
			// Relies on Load having placed a viewer in the panel.
			return panelText.Controls[0];
		}

		private void toolTextOption_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Only the two known options switch the view; any other value leaves it unchanged.
			switch ( toolTextOption.SelectedItem.ToString() )
			{
				case HITS_ONLY:
					setTextView( m_viewHits );
					break;

				case FULLTEXT:
					setTextView( m_viewDisplayFile );
					break;
			}
		}

		#region A Public Methods -----------------------------------------------

		///<summary>
		///  Show the full file view mode.
		///</summary>
		public void showFileView()
		{
			toolTextOption.Text = FULLTEXT;
			// Setting Text may raise SelectedIndexChanged; setting the view afterwards ensures the
			// file viewer is what stays shown.
			setTextView( m_viewFile );
		}

		///<summary>
		///  Show the hits only viewer mode.
		///</summary>
		public void showHitsView()
		{
			toolTextOption.Text = HITS_ONLY;
			setTextView( m_viewHits );
		}

		///<summary>
		///  Clear any results.
		///</summary>
		public void clear()
		{
			displayMessage( NOFILE );
		}
		#endregion A ------------------------------------------------------------

		#region P Private Methods ----------------------------------------------

		/// <summary>
		/// Rebuilds the options while keeping the previous choice; e.g. "Hits Only" selected with
		/// bContentsSearch false becomes "Full Text", since only that option is then offered.
		/// </summary>
		private void loadOptions( bool bContentsSearch )
		{
			string strCurrentSelection = HITS_ONLY;
			if ( toolTextOption.SelectedItem != null )
			{
				strCurrentSelection = toolTextOption.SelectedItem.ToString();
			}

			toolTextOption.Items.Clear();
			toolTextOption.DropDownStyle = ComboBoxStyle.DropDownList;
			toolTextOption.Items.Add( FULLTEXT );

			if ( bContentsSearch )
			{
				toolTextOption.Items.Add( HITS_ONLY );
			}
			else
			{
				strCurrentSelection = FULLTEXT;
			}

			// To get the correct text display, we have to
			// move the option AFTER the items changes
			toolTextOption.Text = strCurrentSelection;
		}

		private SearchResultItemCollection createList( List<SearchResult> listDisplay )
		{
			SearchResultItemCollection list = new SearchResultItemCollection();
			foreach ( SearchResult item in listDisplay )
			{
				list.Add( item.getItem() );
			}
			return list;
		}
		#endregion P ------------------------------------------------------------

		#region IC Interface Commands (SearchResultsViewer) --------------------
		///<summary>
		///  Call to show the selected document happlit so all results match.
		///</summary>
		public void setResultItemList( List<SearchResult> listDisplay, bool bContentsSearch )
		{
			// Clearing first means a late ReadFinished for the previous item no longer matches.
			m_itemCurrent = null;

			// The hits view is refreshed only for contents searches.
			if ( bContentsSearch )
			{
				SearchResultItemCollection list = createList( listDisplay );
				m_viewHits.SetResultItemList( list, bContentsSearch );
			}

			// Zero results show "No file selected.", exactly one shows its text, two or more show
			// the multiple-selection message.
			if ( listDisplay.Count > 0 )
			{
				if ( listDisplay.Count == 1 )
				{
                    m_itemCurrent = listDisplay[0];
                    if ( m_itemCurrent.isCached() )
                    {
                        m_viewFile.SetResultItem( m_itemCurrent.getItem() );
                        m_viewDisplayFile = m_viewFile;
                    }
                    else
                    {
                        createRequestControl( m_itemCurrent );
                        m_viewDisplayFile = m_controlRequest;
                    }

                    setTextView( m_viewDisplayFile );
				}
				else
				{
					displayMessage( MULTIPLESELECTION );
				}
			}
			else
			{
				displayMessage( NOFILE );
			}

			// Runs last so the combo box, and the view its change event picks, reflect the
			// m_viewDisplayFile chosen above.
			loadOptions( bContentsSearch );
		}

        private void createRequestControl( SearchResult item )
        {
            // Only one request control exists at a time; the previous one is disposed before
            // replacing it.
            cleanUpRequestControl();
            
            m_controlRequest = new RequestScan( item );
            m_controlRequest.ReadFinished += new RequestScan.ReadFinishedEventHandler( m_controlRequest_ReadFinished );
            m_controlRequest.Visible = true;
        }

		void m_controlRequest_ReadFinished( SearchResult item )
		{
            // Reference comparison; events for an item that is no longer current are ignored.
            if ( item == m_itemCurrent )
            {
                if (item.isCached())
                {
                    m_viewFile.SetResultItem(item.getItem());
                    m_viewDisplayFile = m_viewFile;
                    m_controlRequest.Visible = false;
                }
                else
                {
                    // Still not cached after the read, so a new request control replaces the
                    // current one.
                    createRequestControl(item);
                    m_viewDisplayFile = m_controlRequest;
                }
                
                setTextView( m_viewDisplayFile );
            }
		}
        #endregion
    }
}
