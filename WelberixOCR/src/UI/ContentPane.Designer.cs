namespace Welberix.OCR.UI
{
	partial class ContentPane
	{
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.panelText = new System.Windows.Forms.Panel();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			this.toolTextOption = new System.Windows.Forms.ToolStripComboBox();
			this.toolStrip2.SuspendLayout();
			this.SuspendLayout();
			//
			// panelText
			//
			this.panelText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelText.Location = new System.Drawing.Point( 0, 25 );
			this.panelText.Name = "panelText";
			this.panelText.Size = new System.Drawing.Size( 316, 150 );
			this.panelText.TabIndex = 3;
			//
			// toolStrip2
			//
			this.toolStrip2.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
				this.toolStripLabel2,
				this.toolTextOption } );
			this.toolStrip2.Location = new System.Drawing.Point( 0, 0 );
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Size = new System.Drawing.Size( 316, 25 );
			this.toolStrip2.TabIndex = 2;
			this.toolStrip2.Text = "toolStrip2";
			//
			// toolStripLabel2
			//
			this.toolStripLabel2.Name = "toolStripLabel2";
			this.toolStripLabel2.Size = new System.Drawing.Size( 29, 22 );
			this.toolStripLabel2.Text = "Text";
			//
			// toolTextOption
			//
			this.toolTextOption.Name = "toolTextOption";
			this.toolTextOption.Size = new System.Drawing.Size( 121, 25 );
			this.toolTextOption.SelectedIndexChanged += new System.EventHandler( this.toolTextOption_SelectedIndexChanged );
			//
			// ContentPane
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.panelText );
			this.Controls.Add( this.toolStrip2 );
			this.Name = "ContentPane";
			this.Size = new System.Drawing.Size( 316, 175 );
			this.Load += new System.EventHandler( this.ContentPane_Load );
			this.toolStrip2.ResumeLayout( false );
			this.toolStrip2.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		private System.Windows.Forms.Panel panelText;
		private System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.ToolStripComboBox toolTextOption;
	}
}
