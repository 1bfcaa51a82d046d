namespace Welberix.OCR.UI
{
	partial class Main
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panelCriteria = new System.Windows.Forms.Panel();
			this.labelFileName = new System.Windows.Forms.Label();
			this.textFileName = new System.Windows.Forms.TextBox();
			this.labelWords = new System.Windows.Forms.Label();
			this.textWords = new System.Windows.Forms.TextBox();
			this.labelFolder = new System.Windows.Forms.Label();
			this.textFolder = new System.Windows.Forms.TextBox();
			this.buttonStart = new System.Windows.Forms.Button();
			this.buttonStop = new System.Windows.Forms.Button();
			this.buttonClearCache = new System.Windows.Forms.Button();
			this.splitResults = new System.Windows.Forms.SplitContainer();
			this.gridResults = new System.Windows.Forms.DataGridView();
			this.columnIcon = new System.Windows.Forms.DataGridViewImageColumn();
			this.columnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contentPane = new Welberix.OCR.UI.ContentPane();
			this.ocrProgressPane = new Welberix.OCR.UI.OCRProgressPane();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.statusSearch = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusOCR = new System.Windows.Forms.ToolStripStatusLabel();
			this.panelCriteria.SuspendLayout();
			this.splitResults.Panel1.SuspendLayout();
			this.splitResults.Panel2.SuspendLayout();
			this.splitResults.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridResults)).BeginInit();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			//
			// panelCriteria
			//
			this.panelCriteria.Controls.Add( this.labelFileName );
			this.panelCriteria.Controls.Add( this.textFileName );
			this.panelCriteria.Controls.Add( this.labelWords );
			this.panelCriteria.Controls.Add( this.textWords );
			this.panelCriteria.Controls.Add( this.labelFolder );
			this.panelCriteria.Controls.Add( this.textFolder );
			this.panelCriteria.Controls.Add( this.buttonStart );
			this.panelCriteria.Controls.Add( this.buttonStop );
			this.panelCriteria.Controls.Add( this.buttonClearCache );
			this.panelCriteria.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelCriteria.Location = new System.Drawing.Point( 0, 0 );
			this.panelCriteria.Name = "panelCriteria";
			this.panelCriteria.Size = new System.Drawing.Size( 784, 90 );
			this.panelCriteria.TabIndex = 0;
			//
			// labelFileName
			//
			this.labelFileName.AutoSize = true;
			this.labelFileName.Location = new System.Drawing.Point( 8, 11 );
			this.labelFileName.Name = "labelFileName";
			this.labelFileName.Text = "File name:";
			//
			// textFileName
			//
			this.textFileName.Location = new System.Drawing.Point( 110, 8 );
			this.textFileName.Name = "textFileName";
			this.textFileName.Size = new System.Drawing.Size( 200, 20 );
			this.textFileName.TabIndex = 1;
			this.textFileName.Text = "*.png;*.tif;*.jpg";
			//
			// labelWords
			//
			this.labelWords.AutoSize = true;
			this.labelWords.Location = new System.Drawing.Point( 8, 37 );
			this.labelWords.Name = "labelWords";
			this.labelWords.Text = "Containing text:";
			//
			// textWords
			//
			this.textWords.Location = new System.Drawing.Point( 110, 34 );
			this.textWords.Name = "textWords";
			this.textWords.Size = new System.Drawing.Size( 200, 20 );
			this.textWords.TabIndex = 2;
			//
			// labelFolder
			//
			this.labelFolder.AutoSize = true;
			this.labelFolder.Location = new System.Drawing.Point( 8, 63 );
			this.labelFolder.Name = "labelFolder";
			this.labelFolder.Text = "Look in:";
			//
			// textFolder
			//
			this.textFolder.Location = new System.Drawing.Point( 110, 60 );
			this.textFolder.Name = "textFolder";
			this.textFolder.Size = new System.Drawing.Size( 400, 20 );
			this.textFolder.TabIndex = 3;
			//
			// buttonStart
			//
			this.buttonStart.Location = new System.Drawing.Point( 530, 6 );
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new System.Drawing.Size( 75, 23 );
			this.buttonStart.TabIndex = 4;
			this.buttonStart.Text = "Start";
			this.buttonStart.Click += new System.EventHandler( this.buttonStart_Click );
			//
			// buttonStop
			//
			this.buttonStop.Enabled = false;
			this.buttonStop.Location = new System.Drawing.Point( 530, 32 );
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new System.Drawing.Size( 75, 23 );
			this.buttonStop.TabIndex = 5;
			this.buttonStop.Text = "Stop";
			this.buttonStop.Click += new System.EventHandler( this.buttonStop_Click );
			//
			// buttonClearCache
			//
			this.buttonClearCache.Location = new System.Drawing.Point( 620, 6 );
			this.buttonClearCache.Name = "buttonClearCache";
			this.buttonClearCache.Size = new System.Drawing.Size( 120, 23 );
			this.buttonClearCache.TabIndex = 6;
			this.buttonClearCache.Text = "Clear OCR cache";
			this.buttonClearCache.Click += new System.EventHandler( this.buttonClearCache_Click );
			//
			// splitResults
			//
			this.splitResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitResults.Location = new System.Drawing.Point( 0, 90 );
			this.splitResults.Name = "splitResults";
			this.splitResults.Panel1.Controls.Add( this.gridResults );
			this.splitResults.Panel2.Controls.Add( this.contentPane );
			this.splitResults.Size = new System.Drawing.Size( 784, 300 );
			this.splitResults.SplitterDistance = 420;
			this.splitResults.TabIndex = 1;
			//
			// gridResults
			//
			this.gridResults.AllowUserToAddRows = false;
			this.gridResults.AllowUserToDeleteRows = false;
			this.gridResults.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.gridResults.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridResults.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
				this.columnIcon,
				this.columnName,
				this.columnFolder } );
			this.gridResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridResults.Name = "gridResults";
			this.gridResults.ReadOnly = true;
			this.gridResults.RowHeadersVisible = false;
			this.gridResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridResults.TabIndex = 0;
			this.gridResults.SelectionChanged += new System.EventHandler( this.gridResults_SelectionChanged );
			//
			// columnIcon
			//
			this.columnIcon.FillWeight = 10F;
			this.columnIcon.HeaderText = "";
			this.columnIcon.Name = "columnIcon";
			//
			// columnName
			//
			this.columnName.FillWeight = 40F;
			this.columnName.HeaderText = "Name";
			this.columnName.Name = "columnName";
			//
			// columnFolder
			//
			this.columnFolder.FillWeight = 50F;
			this.columnFolder.HeaderText = "Folder";
			this.columnFolder.Name = "columnFolder";
			//
			// contentPane
			//
			this.contentPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPane.Name = "contentPane";
			this.contentPane.TabIndex = 0;
			//
			// ocrProgressPane
			//
			this.ocrProgressPane.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ocrProgressPane.Name = "ocrProgressPane";
			this.ocrProgressPane.Size = new System.Drawing.Size( 784, 150 );
			this.ocrProgressPane.TabIndex = 2;
			this.ocrProgressPane.ShowHideClicked += new Welberix.OCR.UI.OCRProgressPane.ShowHideEventHandler( this.ocrProgressPane_ShowHideClicked );
			//
			// statusStrip
			//
			this.statusStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
				this.statusSearch,
				this.statusOCR } );
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.TabIndex = 3;
			//
			// statusSearch
			//
			this.statusSearch.Name = "statusSearch";
			this.statusSearch.Spring = true;
			this.statusSearch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// statusOCR
			//
			this.statusOCR.Name = "statusOCR";
			//
			// Main
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 784, 562 );
			this.Controls.Add( this.splitResults );
			this.Controls.Add( this.ocrProgressPane );
			this.Controls.Add( this.panelCriteria );
			this.Controls.Add( this.statusStrip );
			this.Name = "Main";
			this.Text = "Welberix OCR search";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.Main_FormClosing );
			this.panelCriteria.ResumeLayout( false );
			this.panelCriteria.PerformLayout();
			this.splitResults.Panel1.ResumeLayout( false );
			this.splitResults.Panel2.ResumeLayout( false );
			this.splitResults.ResumeLayout( false );
			((System.ComponentModel.ISupportInitialize)(this.gridResults)).EndInit();
			this.statusStrip.ResumeLayout( false );
			this.statusStrip.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.Panel panelCriteria;
		private System.Windows.Forms.Label labelFileName;
		private System.Windows.Forms.TextBox textFileName;
		private System.Windows.Forms.Label labelWords;
		private System.Windows.Forms.TextBox textWords;
		private System.Windows.Forms.Label labelFolder;
		private System.Windows.Forms.TextBox textFolder;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.Button buttonClearCache;
		private System.Windows.Forms.SplitContainer splitResults;
		private System.Windows.Forms.DataGridView gridResults;
		private System.Windows.Forms.DataGridViewImageColumn columnIcon;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnName;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnFolder;
		private ContentPane contentPane;
		private OCRProgressPane ocrProgressPane;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel statusSearch;
		private System.Windows.Forms.ToolStripStatusLabel statusOCR;
	}
}
