namespace ELM.Reports.CustomReports.ReportSchedule
{
    partial class ScheduleType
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

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_Type = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_RunAt = new System.Windows.Forms.DateTimePicker();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.m_RunOn = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_Days = new System.Windows.Forms.GroupBox();
            this.m_Sun = new System.Windows.Forms.CheckBox();
            this.m_Sat = new System.Windows.Forms.CheckBox();
            this.m_Fri = new System.Windows.Forms.CheckBox();
            this.m_Thu = new System.Windows.Forms.CheckBox();
            this.m_Wed = new System.Windows.Forms.CheckBox();
            this.m_Tue = new System.Windows.Forms.CheckBox();
            this.m_Mon = new System.Windows.Forms.CheckBox();
            this._ComboBox_ReportDateRange = new System.Windows.Forms.ComboBox();
            this._Label_ReportDateRange = new System.Windows.Forms.Label();
            this.m_textBox_DateRangeDescription = new System.Windows.Forms.TextBox();
            this.m_checkListBox_AgentCategories = new System.Windows.Forms.CheckedListBox();
            this._label_AgentCategories = new System.Windows.Forms.Label();
            this.m_textBox_CategoryDescription = new System.Windows.Forms.TextBox();
            this._label_CategoryDescription = new System.Windows.Forms.Label();
            this._button_CheckAll = new System.Windows.Forms.Button();
            this._button_UnCheckAll = new System.Windows.Forms.Button();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_Days.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Type
            // 
            this.m_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_Type.FormatString = "Schedule to Run {0}";
            this.m_Type.FormattingEnabled = true;
            this.m_Type.Items.AddRange(new object[] {
            "Once",
            "Daily",
            "Weekly",
            "Monthly"});
            this.m_Type.Location = new System.Drawing.Point(6, 18);
            this.m_Type.Name = "m_Type";
            this.m_Type.Size = new System.Drawing.Size(211, 21);
            this.m_Type.TabIndex = 1;
            this.m_Type.SelectedIndexChanged += new System.EventHandler(this.propertyType_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Schedule &Frequency";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "&Run At";
            // 
            // m_RunAt
            // 
            this.m_RunAt.CustomFormat = "hh:mm tt";
            this.m_RunAt.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.m_RunAt.Location = new System.Drawing.Point(46, 45);
            this.m_RunAt.Name = "m_RunAt";
            this.m_RunAt.ShowUpDown = true;
            this.m_RunAt.Size = new System.Drawing.Size(171, 20);
            this.m_RunAt.TabIndex = 3;
            this.m_RunAt.Value = new System.DateTime(2006, 6, 13, 3, 0, 0, 0);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.m_RunOn);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(232, 25);
            this.panel2.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(103, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "of the month";
            // 
            // m_RunOn
            // 
            this.m_RunOn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_RunOn.FormattingEnabled = true;
            this.m_RunOn.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18",
            "19",
            "20",
            "21",
            "22",
            "23",
            "24",
            "25",
            "26",
            "27",
            "28",
            "29",
            "30",
            "31"});
            this.m_RunOn.Location = new System.Drawing.Point(37, 3);
            this.m_RunOn.Name = "m_RunOn";
            this.m_RunOn.Size = new System.Drawing.Size(52, 21);
            this.m_RunOn.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(26, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "&Day";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_Days, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(233, 12);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(238, 169);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // m_Days
            // 
            this.m_Days.Controls.Add(this.m_Sun);
            this.m_Days.Controls.Add(this.m_Sat);
            this.m_Days.Controls.Add(this.m_Fri);
            this.m_Days.Controls.Add(this.m_Thu);
            this.m_Days.Controls.Add(this.m_Wed);
            this.m_Days.Controls.Add(this.m_Tue);
            this.m_Days.Controls.Add(this.m_Mon);
            this.m_Days.Location = new System.Drawing.Point(3, 34);
            this.m_Days.Name = "m_Days";
            this.m_Days.Size = new System.Drawing.Size(231, 119);
            this.m_Days.TabIndex = 6;
            this.m_Days.TabStop = false;
            this.m_Days.Text = "&Days";
            // 
            // m_Sun
            // 
            this.m_Sun.AutoSize = true;
            this.m_Sun.Location = new System.Drawing.Point(140, 40);
            this.m_Sun.Name = "m_Sun";
            this.m_Sun.Size = new System.Drawing.Size(62, 17);
            this.m_Sun.TabIndex = 6;
            this.m_Sun.Text = "&Sunday";
            this.m_Sun.UseVisualStyleBackColor = true;
            // 
            // m_Sat
            // 
            this.m_Sat.AutoSize = true;
            this.m_Sat.Location = new System.Drawing.Point(140, 20);
            this.m_Sat.Name = "m_Sat";
            this.m_Sat.Size = new System.Drawing.Size(68, 17);
            this.m_Sat.TabIndex = 5;
            this.m_Sat.Text = "&Saturday";
            this.m_Sat.UseVisualStyleBackColor = true;
            // 
            // m_Fri
            // 
            this.m_Fri.AutoSize = true;
            this.m_Fri.Location = new System.Drawing.Point(19, 96);
            this.m_Fri.Name = "m_Fri";
            this.m_Fri.Size = new System.Drawing.Size(54, 17);
            this.m_Fri.TabIndex = 4;
            this.m_Fri.Text = "&Friday";
            this.m_Fri.UseVisualStyleBackColor = true;
            // 
            // m_Thu
            // 
            this.m_Thu.AutoSize = true;
            this.m_Thu.Location = new System.Drawing.Point(19, 77);
            this.m_Thu.Name = "m_Thu";
            this.m_Thu.Size = new System.Drawing.Size(70, 17);
            this.m_Thu.TabIndex = 3;
            this.m_Thu.Text = "&Thursday";
            this.m_Thu.UseVisualStyleBackColor = true;
            // 
            // m_Wed
            // 
            this.m_Wed.AutoSize = true;
            this.m_Wed.Location = new System.Drawing.Point(19, 59);
            this.m_Wed.Name = "m_Wed";
            this.m_Wed.Size = new System.Drawing.Size(83, 17);
            this.m_Wed.TabIndex = 2;
            this.m_Wed.Text = "&Wednesday";
            this.m_Wed.UseVisualStyleBackColor = true;
            // 
            // m_Tue
            // 
            this.m_Tue.AutoSize = true;
            this.m_Tue.Location = new System.Drawing.Point(19, 40);
            this.m_Tue.Name = "m_Tue";
            this.m_Tue.Size = new System.Drawing.Size(67, 17);
            this.m_Tue.TabIndex = 1;
            this.m_Tue.Text = "&Tuesday";
            this.m_Tue.UseVisualStyleBackColor = true;
            // 
            // m_Mon
            // 
            this.m_Mon.AutoSize = true;
            this.m_Mon.Location = new System.Drawing.Point(19, 20);
            this.m_Mon.Name = "m_Mon";
            this.m_Mon.Size = new System.Drawing.Size(64, 17);
            this.m_Mon.TabIndex = 0;
            this.m_Mon.Text = "&Monday";
            this.m_Mon.UseVisualStyleBackColor = true;
            // 
            // _ComboBox_ReportDateRange
            // 
            this._ComboBox_ReportDateRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ComboBox_ReportDateRange.FormattingEnabled = true;
            this._ComboBox_ReportDateRange.Location = new System.Drawing.Point(9, 94);
            this._ComboBox_ReportDateRange.Name = "_ComboBox_ReportDateRange";
            this._ComboBox_ReportDateRange.Size = new System.Drawing.Size(208, 21);
            this._ComboBox_ReportDateRange.TabIndex = 10;
            this._ComboBox_ReportDateRange.SelectedIndexChanged += new System.EventHandler(this.Event_SelectDateRange_Changed);
            // 
            // _Label_ReportDateRange
            // 
            this._Label_ReportDateRange.AutoSize = true;
            this._Label_ReportDateRange.Location = new System.Drawing.Point(6, 77);
            this._Label_ReportDateRange.Name = "_Label_ReportDateRange";
            this._Label_ReportDateRange.Size = new System.Drawing.Size(100, 13);
            this._Label_ReportDateRange.TabIndex = 9;
            this._Label_ReportDateRange.Text = "Report Date Range";
            // 
            // m_textBox_DateRangeDescription
            // 
            this.m_textBox_DateRangeDescription.Location = new System.Drawing.Point(9, 122);
            this.m_textBox_DateRangeDescription.Multiline = true;
            this.m_textBox_DateRangeDescription.Name = "m_textBox_DateRangeDescription";
            this.m_textBox_DateRangeDescription.ReadOnly = true;
            this.m_textBox_DateRangeDescription.Size = new System.Drawing.Size(208, 59);
            this.m_textBox_DateRangeDescription.TabIndex = 11;
            // 
            // m_checkListBox_AgentCategories
            // 
            this.m_checkListBox_AgentCategories.CheckOnClick = true;
            this.m_checkListBox_AgentCategories.FormattingEnabled = true;
            this.m_checkListBox_AgentCategories.Location = new System.Drawing.Point(9, 224);
            this.m_checkListBox_AgentCategories.Name = "m_checkListBox_AgentCategories";
            this.m_checkListBox_AgentCategories.Size = new System.Drawing.Size(208, 94);
            this.m_checkListBox_AgentCategories.TabIndex = 12;
            this.m_checkListBox_AgentCategories.SelectedIndexChanged += new System.EventHandler(this._AgentCheckBox_IndexChanged);
            // 
            // _label_AgentCategories
            // 
            this._label_AgentCategories.ForeColor = System.Drawing.Color.Black;
            this._label_AgentCategories.Location = new System.Drawing.Point(9, 194);
            this._label_AgentCategories.Name = "_label_AgentCategories";
            this._label_AgentCategories.Size = new System.Drawing.Size(208, 27);
            this._label_AgentCategories.TabIndex = 13;
            this._label_AgentCategories.Text = "Select Category ( if none selected, default will be \"All Categories\" )";
            // 
            // m_textBox_CategoryDescription
            // 
            this.m_textBox_CategoryDescription.Location = new System.Drawing.Point(288, 224);
            this.m_textBox_CategoryDescription.Multiline = true;
            this.m_textBox_CategoryDescription.Name = "m_textBox_CategoryDescription";
            this.m_textBox_CategoryDescription.ReadOnly = true;
            this.m_textBox_CategoryDescription.Size = new System.Drawing.Size(179, 94);
            this.m_textBox_CategoryDescription.TabIndex = 14;
            this.m_textBox_CategoryDescription.Text = "*No description for selected Category.";
            // 
            // _label_CategoryDescription
            // 
            this._label_CategoryDescription.AutoSize = true;
            this._label_CategoryDescription.ForeColor = System.Drawing.Color.Black;
            this._label_CategoryDescription.Location = new System.Drawing.Point(283, 208);
            this._label_CategoryDescription.Name = "_label_CategoryDescription";
            this._label_CategoryDescription.Size = new System.Drawing.Size(105, 13);
            this._label_CategoryDescription.TabIndex = 13;
            this._label_CategoryDescription.Text = "Category Description";
            // 
            // _button_CheckAll
            // 
            this._button_CheckAll.Location = new System.Drawing.Point(221, 233);
            this._button_CheckAll.Name = "_button_CheckAll";
            this._button_CheckAll.Size = new System.Drawing.Size(61, 36);
            this._button_CheckAll.TabIndex = 15;
            this._button_CheckAll.Text = "Check All";
            this._button_CheckAll.UseVisualStyleBackColor = true;
            this._button_CheckAll.Click += new System.EventHandler(this._button_CheckAll_Click);
            // 
            // _button_UnCheckAll
            // 
            this._button_UnCheckAll.Location = new System.Drawing.Point(221, 275);
            this._button_UnCheckAll.Name = "_button_UnCheckAll";
            this._button_UnCheckAll.Size = new System.Drawing.Size(61, 35);
            this._button_UnCheckAll.TabIndex = 16;
            this._button_UnCheckAll.Text = "UnCheck All";
            this._button_UnCheckAll.UseVisualStyleBackColor = true;
            this._button_UnCheckAll.Click += new System.EventHandler(this._button_UnCheckAll_Click);
            // 
            // ScheduleType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._button_UnCheckAll);
            this.Controls.Add(this._button_CheckAll);
            this.Controls.Add(this.m_textBox_CategoryDescription);
            this.Controls.Add(this._label_CategoryDescription);
            this.Controls.Add(this._label_AgentCategories);
            this.Controls.Add(this.m_checkListBox_AgentCategories);
            this.Controls.Add(this.m_textBox_DateRangeDescription);
            this.Controls.Add(this._ComboBox_ReportDateRange);
            this.Controls.Add(this._Label_ReportDateRange);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_RunAt);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_Type);
            this.Name = "ScheduleType";
            this.Size = new System.Drawing.Size(483, 332);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.m_Days.ResumeLayout(false);
            this.m_Days.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox m_Type;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.DateTimePicker m_RunAt;
        private System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.ComboBox m_RunOn;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.GroupBox m_Days;
        public System.Windows.Forms.CheckBox m_Sun;
        public System.Windows.Forms.CheckBox m_Sat;
        public System.Windows.Forms.CheckBox m_Fri;
        public System.Windows.Forms.CheckBox m_Thu;
        public System.Windows.Forms.CheckBox m_Wed;
        public System.Windows.Forms.CheckBox m_Tue;
        public System.Windows.Forms.CheckBox m_Mon;
        public System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox _ComboBox_ReportDateRange;
        public System.Windows.Forms.Label _Label_ReportDateRange;
        private System.Windows.Forms.TextBox m_textBox_DateRangeDescription;
        public System.Windows.Forms.CheckedListBox m_checkListBox_AgentCategories;
        private System.Windows.Forms.Label _label_AgentCategories;
        private System.Windows.Forms.TextBox m_textBox_CategoryDescription;
        private System.Windows.Forms.Label _label_CategoryDescription;
        private System.Windows.Forms.Button _button_CheckAll;
        private System.Windows.Forms.Button _button_UnCheckAll;
    }
}
