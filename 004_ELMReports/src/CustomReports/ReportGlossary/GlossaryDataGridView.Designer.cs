namespace ELM.Reports.CustomReports.ReportGlossary
{
    partial class GlossaryDataGridView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvGlossaryEntries = new System.Windows.Forms.DataGridView();
            this.keywordColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGlossaryEntries)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvGlossaryEntries
            // 
            this.dgvGlossaryEntries.AllowDrop = true;
            this.dgvGlossaryEntries.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dgvGlossaryEntries.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvGlossaryEntries.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.keywordColumn,
            this.descriptionColumn});
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvGlossaryEntries.DefaultCellStyle = cellStyle;
            this.dgvGlossaryEntries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvGlossaryEntries.Location = new System.Drawing.Point(0, 0);
            this.dgvGlossaryEntries.Name = "dgvGlossaryEntries";
            this.dgvGlossaryEntries.RowTemplate.Height = 21;
            this.dgvGlossaryEntries.Size = new System.Drawing.Size(811, 620);
            this.dgvGlossaryEntries.TabIndex = 0;
            this.dgvGlossaryEntries.VirtualMode = true;
            this.dgvGlossaryEntries.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvGlossaryEntries_KeyDown);
            this.dgvGlossaryEntries.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvGlossaryEntries_CellValueNeeded);
            this.dgvGlossaryEntries.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvGlossaryEntries_RowsAdded);
            this.dgvGlossaryEntries.Validated += new System.EventHandler(this.dgvGlossaryEntries_Validated);
            this.dgvGlossaryEntries.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvGlossaryEntries_CellValuePushed);
            this.dgvGlossaryEntries.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvGlossaryEntries_RowsRemoved);
            this.dgvGlossaryEntries.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dgvGlossaryEntries_KeyPress);
            // 
            // keywordColumn
            // 
            this.keywordColumn.HeaderText = "Key Word";
            this.keywordColumn.Name = "keywordColumn";
            this.keywordColumn.Width = 200;
            // 
            // descriptionColumn
            // 
            this.descriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionColumn.HeaderText = "Description";
            this.descriptionColumn.Name = "descriptionColumn";
            // 
            // GlossaryDataGridView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvGlossaryEntries);
            this.Name = "ReportSectionDialogGlossary";
            this.Size = new System.Drawing.Size(811, 620);
            ((System.ComponentModel.ISupportInitialize)(this.dgvGlossaryEntries)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgvGlossaryEntries;
        private System.Windows.Forms.DataGridViewTextBoxColumn keywordColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionColumn;
    }
}
