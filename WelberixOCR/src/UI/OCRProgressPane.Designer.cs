namespace Welberix.OCR.UI
{
    partial class OCRProgressPane
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.Windows.Forms.DataGridView gridProgress;
        private System.Windows.Forms.DataGridViewTextBoxColumn progressDataGridViewTextBoxColumn;
        private System.Windows.Forms.BindingSource OCRThreadBindingSource;
        private DSOCRProgress dsOCRProgress;
        private System.Windows.Forms.ToolStrip toolStripProgress;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.DataGridViewTextBoxColumn fileDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn pathDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProgressDs;
        private System.Windows.Forms.ToolStripLabel labelProgress;
        private System.Windows.Forms.ToolStripButton buttonShowHide;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gridProgress = new System.Windows.Forms.DataGridView();
            this.fileDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pathDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProgressDs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OCRThreadBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dsOCRProgress = new Welberix.OCR.UI.DSOCRProgress();
            this.toolStripProgress = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.labelProgress = new System.Windows.Forms.ToolStripLabel();
            this.buttonShowHide = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.gridProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OCRThreadBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsOCRProgress)).BeginInit();
            this.toolStripProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridProgress
            // 
            this.gridProgress.AllowUserToAddRows = false;
            this.gridProgress.AllowUserToDeleteRows = false;
            this.gridProgress.AutoGenerateColumns = false;
            this.gridProgress.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridProgress.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridProgress.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridProgress.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.fileDataGridViewTextBoxColumn,
            this.pathDataGridViewTextBoxColumn,
            this.ProgressDs});
            this.gridProgress.DataSource = this.OCRThreadBindingSource;
            this.gridProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridProgress.Location = new System.Drawing.Point(0, 25);
            this.gridProgress.Name = "gridProgress";
            this.gridProgress.ReadOnly = true;
            this.gridProgress.RowHeadersVisible = false;
            this.gridProgress.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridProgress.ShowEditingIcon = false;
            this.gridProgress.ShowRowErrors = false;
            this.gridProgress.Size = new System.Drawing.Size(314, 125);
            this.gridProgress.TabIndex = 1;
            // 
            // fileDataGridViewTextBoxColumn
            // 
            this.fileDataGridViewTextBoxColumn.DataPropertyName = "File";
            this.fileDataGridViewTextBoxColumn.HeaderText = "File";
            this.fileDataGridViewTextBoxColumn.Name = "fileDataGridViewTextBoxColumn";
            this.fileDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // pathDataGridViewTextBoxColumn
            // 
            this.pathDataGridViewTextBoxColumn.DataPropertyName = "Path";
            this.pathDataGridViewTextBoxColumn.HeaderText = "Path";
            this.pathDataGridViewTextBoxColumn.Name = "pathDataGridViewTextBoxColumn";
            this.pathDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // ProgressDs
            // 
            this.ProgressDs.DataPropertyName = "ProgressDs";
            this.ProgressDs.HeaderText = "Progress";
            this.ProgressDs.Name = "ProgressDs";
            this.ProgressDs.ReadOnly = true;
            // 
            // OCRThreadBindingSource
            // 
            this.OCRThreadBindingSource.DataMember = "OCRThread";
            this.OCRThreadBindingSource.DataSource = this.dsOCRProgress;
            // 
            // dsOCRProgress
            // 
            this.dsOCRProgress.DataSetName = "DSOCRProgress";
            this.dsOCRProgress.Prefix = "Welberix.OCR.UI";
            this.dsOCRProgress.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // toolStripProgress
            // 
            this.toolStripProgress.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.buttonShowHide,
            this.toolStripSeparator1,
            this.labelProgress});
            this.toolStripProgress.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripProgress.Location = new System.Drawing.Point(0, 0);
            this.toolStripProgress.Name = "toolStripProgress";
            this.toolStripProgress.Size = new System.Drawing.Size(314, 25);
            this.toolStripProgress.TabIndex = 2;
            this.toolStripProgress.Text = "OCR Progress";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(79, 22);
            this.toolStripLabel1.Text = "OCR Progress";
            // 
            // labelProgress
            // 
            this.labelProgress.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(68, 22);
            this.labelProgress.Text = "<progress>";
            // 
            // buttonShowHide
            // 
            this.buttonShowHide.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.buttonShowHide.Image = Welberix.OCR.Properties.Resources.show;
            this.buttonShowHide.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.buttonShowHide.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonShowHide.Name = "buttonShowHide";
            this.buttonShowHide.Size = new System.Drawing.Size(88, 22);
            this.buttonShowHide.Text = "Show details";
            this.buttonShowHide.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonShowHide.Click += new System.EventHandler(this.buttonShowHide_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // OCRProgressPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridProgress);
            this.Controls.Add(this.toolStripProgress);
            this.Name = "OCRProgressPane";
            this.Size = new System.Drawing.Size(314, 150);
            this.Load += new System.EventHandler(this.OCRProgressPane_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OCRThreadBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsOCRProgress)).EndInit();
            this.toolStripProgress.ResumeLayout(false);
            this.toolStripProgress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
