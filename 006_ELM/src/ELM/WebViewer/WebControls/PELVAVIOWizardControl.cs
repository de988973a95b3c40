/*
 * Base user control for each wizard page. It lays out one title image and a content panel at
 * absolute positions, and draws a title and description header. The Controls override sends
 * whatever a subclass adds into ContentPanel, so the base reaches the user control's own
 * collection through base.Controls. Setting TitleImage or SideWatermark picks the layout and
 * styles both controls, and the setter called last wins. A subclass calls base.CreateChildControls
 * first so that the header comes before its own content.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;

namespace ELM.WebViewer.WebControls
{
	/// <summary>
	/// These ASP.NET attributes make nested markup set properties rather than add child controls.
	/// </summary>
	[PersistChildren(false)]
	[ParseChildren(true)]
	public class PELVAVIOWizardControl : System.Web.UI.UserControl
	{
		private string	m_sTitle;
		private string m_sTitleDescription;
		public string Title {
			get {return m_sTitle;}
			set {m_sTitle = value;}
		}
		public string TitleDescription {
			get {return m_sTitleDescription;}
			set {m_sTitleDescription = value;}
		}
		private WizardPageType m_WizardPageType = WizardPageType.TopImage;
		public WizardPageType WizardPageType {
			get {return m_WizardPageType;}
			set {m_WizardPageType = value;}
		}

		/// <summary>
		/// Created with the instance so that the image setters can style it before
		/// CreateChildControls runs.
		/// </summary>
		protected System.Web.UI.WebControls.Image TitleImageControl = new System.Web.UI.WebControls.Image();
		public string TitleImage {
			get {return TitleImageControl.ImageUrl;}
			set {
				m_WizardPageType = WizardPageType.TopImage;
				TitleImageControl.ImageUrl = value;
				TitleImageControl.Style["position"] = "absolute";
				TitleImageControl.Style["left"] = "475px";
				TitleImageControl.Style["width"] = "24px";
				TitleImageControl.Style["top"] = "0px";
				TitleImageControl.Style["height"] = "24px";

				ContentPanel.ID = "ContentPanel";
				ContentPanel.CssClass = "WizardPage";
				ContentPanel.Font.Name = "Microsoft Sans Serif";
				ContentPanel.Font.Size = FontUnit.XSmall;
				ContentPanel.Style["position"] = "absolute";
				ContentPanel.Style["left"] = "5px";
				ContentPanel.Style["width"] = "515px";
				ContentPanel.Style["top"] = "6px";
				ContentPanel.Style["height"] = "315px";
			}
		}
		public string SideWatermark {
			get {return TitleImageControl.ImageUrl;}
			set {
				m_WizardPageType = WizardPageType.SideImage;
				TitleImageControl.ImageUrl = value;
				TitleImageControl.Style["position"] = "absolute";
				TitleImageControl.Style["left"] = "0px";
				TitleImageControl.Style["width"] = "165px";
				TitleImageControl.Style["top"] = "0px";
				TitleImageControl.Style["height"] = "355px";

				ContentPanel.ID = "ContentPanel";
				ContentPanel.CssClass = "WizardPage";
				ContentPanel.Font.Name = "Microsoft Sans Serif";
				ContentPanel.Font.Size = FontUnit.XSmall;
				ContentPanel.Style["position"] = "absolute";
				ContentPanel.Style["left"] = "174px";
				ContentPanel.Style["width"] = "340px";
				ContentPanel.Style["top"] = "6px";
				ContentPanel.Style["height"] = "315px";
			}
		}
		/// <summary>
		/// Its position and size are set only by TitleImage or SideWatermark; if neither is called,
		/// it keeps default styling.
		/// </summary>
		protected System.Web.UI.WebControls.Panel ContentPanel = new System.Web.UI.WebControls.Panel();

		/// <summary>
		/// The default accepts moving on; a subclass can override it to return a different answer.
		/// </summary>
		public virtual bool OnNext() {
			return true;
		}

		public override ControlCollection Controls {
			get {return ContentPanel.Controls;}
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls ();

			TitleImageControl.AlternateText = "";
			// In the side-image layout the image is not added here, and only the content panel is
			// placed on the page.
			if(WizardPageType == WizardPageType.TopImage) {
				base.Controls.Add(TitleImageControl);
			}

			ContentPanel.Controls.Add(new LiteralControl(
				String.Format("<table width='100%' cellpadding=3><tr><td valign=top><b>{0}</b><br>{1}</td>", m_sTitle, m_sTitleDescription)
				));
			if(WizardPageType == WizardPageType.TopImage) {
				ContentPanel.Controls.Add(new LiteralControl(
					String.Format("<td align=right><img src={0} border=0></td>", TitleImage)
					));
			}
			ContentPanel.Controls.Add(new LiteralControl("</tr></table><hr>"));
			base.Controls.Add(ContentPanel);
		}
	}
}
