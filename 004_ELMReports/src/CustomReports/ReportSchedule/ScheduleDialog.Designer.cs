namespace ELM.Reports.CustomReports.ReportSchedule
{
    partial class ScheduleDialog
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_tabPage2 = new System.Windows.Forms.TabPage();
            this.m_Delivery = new DeliveryTypeControl();
            this.m_ScheduleType = new ScheduleType();
            this.ButtonPanel.SuspendLayout();
            this.TabControl.SuspendLayout();
            this.m_tabPage1.SuspendLayout();
            this.m_tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(140, 9);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(216, 9);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(413, 9);
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Location = new System.Drawing.Point(0, 408);
            this.ButtonPanel.Size = new System.Drawing.Size(500, 39);
            // 
            // btnFinish
            // 
            this.btnFinish.Location = new System.Drawing.Point(334, 9);
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.m_tabPage1);
            this.TabControl.Controls.Add(this.m_tabPage2);
            this.TabControl.Size = new System.Drawing.Size(500, 357);
            this.TabControl.Controls.SetChildIndex(this.m_tabPage2, 0);
            this.TabControl.Controls.SetChildIndex(this.m_tabPage1, 0);
            // 
            // m_tabPage1
            // 
            this.m_tabPage1.Controls.Add(this.m_ScheduleType);
            this.m_tabPage1.Size = new System.Drawing.Size(492, 330);
            this.m_tabPage1.Text = "Schedule";
            // 
            // m_tabPage2
            // 
            this.m_tabPage2.BackColor = System.Drawing.Color.Transparent;
            this.m_tabPage2.Controls.Add(this.m_Delivery);
            this.m_tabPage2.Location = new System.Drawing.Point(4, 23);
            this.m_tabPage2.Name = "m_tabPage2";
            this.m_tabPage2.Size = new System.Drawing.Size(492, 289);
            this.m_tabPage2.TabIndex = 1;
            this.m_tabPage2.Text = "Delivery";
            // 
            // m_Delivery
            // 
            this.m_Delivery.AutoSize = true;
            this.m_Delivery.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_Delivery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Delivery.Location = new System.Drawing.Point(0, 0);
            this.m_Delivery.Name = "m_Delivery";
            this.m_Delivery.Size = new System.Drawing.Size(492, 289);
            this.m_Delivery.TabIndex = 0;
            // 
            // m_ScheduleType
            // 
            this.m_ScheduleType.HasAgentCategories = false;
            this.m_ScheduleType.HasDataRange = false;
            this.m_ScheduleType.Location = new System.Drawing.Point(3, 6);
            this.m_ScheduleType.Name = "m_ScheduleType";
            this.m_ScheduleType.Session = null;
            this.m_ScheduleType.Size = new System.Drawing.Size(483, 321);
            this.m_ScheduleType.TabIndex = 0;
            // 
            // ScheduleDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(500, 447);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ScheduleDialog";
            this.WizardDescription = "Define report delivery schedule, and if applicable, report date range and Monitoring Categories";
            this.WizardTitle = "Report Schedule and Scope";
            this.Text = "ELM Editor Report Schedule Properties";
            this.ButtonPanel.ResumeLayout(false);
            this.TabControl.ResumeLayout(false);
            this.m_tabPage1.ResumeLayout(false);
            this.m_tabPage2.ResumeLayout(false);
            this.m_tabPage2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
