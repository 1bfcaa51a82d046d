namespace Welberix.OCR.UI
{
	partial class RequestScan
	{
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label	label1;
		private System.Windows.Forms.Button	buttonReadNow;

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.buttonReadNow = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(221, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Image has not been read by the OCR engine.";
			//
			// buttonReadNow
			//
			this.buttonReadNow.Location = new System.Drawing.Point(7, 40);
			this.buttonReadNow.Name = "buttonReadNow";
			this.buttonReadNow.Size = new System.Drawing.Size(75, 23);
			this.buttonReadNow.TabIndex = 1;
			this.buttonReadNow.Text = "Read Now";
			this.buttonReadNow.UseVisualStyleBackColor = true;
			this.buttonReadNow.Click += new System.EventHandler(this.buttonReadNow_Click);
			//
			// RequestScan
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.buttonReadNow);
			this.Controls.Add(this.label1);
			this.Name = "RequestScan";
			this.Size = new System.Drawing.Size(272, 150);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
