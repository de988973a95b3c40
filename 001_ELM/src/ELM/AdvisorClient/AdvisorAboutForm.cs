using System.Windows.Forms;

namespace ELM.AdvisorClient
{
	/// <summary>
	/// About box: the product, its version and the company.
	/// </summary>
	public class AdvisorAboutForm : System.Windows.Forms.Form
	{
		private Label lblProduct;
		private Button btnOK;

		public AdvisorAboutForm()
		{
			this.lblProduct = new Label();
			this.btnOK = new Button();
			this.SuspendLayout();
			this.lblProduct.Location = new System.Drawing.Point(12, 12);
			this.lblProduct.Size = new System.Drawing.Size(268, 56);
			this.lblProduct.Text = string.Format("{0}\nVersion {1}\n{2}", Application.ProductName, Application.ProductVersion, Application.CompanyName);
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(205, 76);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(292, 108);
			this.Controls.Add(this.lblProduct);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "About ELM Advisor";
			this.ResumeLayout(false);
		}
	}
}
