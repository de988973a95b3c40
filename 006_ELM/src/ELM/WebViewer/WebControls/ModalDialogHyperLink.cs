/*
 * A user control that renders a hyperlink which opens a URL in a modal or modeless browser dialog.
 * The value in a hidden input is passed to the dialog as its arguments. CreateChildControls writes
 * the hidden input, names it from UniqueID and sets the anchor's onclick script. On postback,
 * DialogData reads the posted hidden field back unless a value was already set. The size, text,
 * tooltip and image settings are forwarded to the anchor or to the script.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace ELM.WebViewer.WebControls
{
	public class ModalDialogHyperLink : UserControl
	{
		/// <summary>
		/// Chooses between showModalDialog and showModelessDialog. It must be set before
		/// CreateChildControls runs.
		/// </summary>
		public bool Modal = true;
		private string sTargetUrl;
		private string sDialogWidth = "700px";
		private string sDialogHeight = "500px";

		private HyperLink anchor = new HyperLink();

		private string sDialogDataControl = "DialogData";
		private string m_sDialogData;
		
		private CssStyleCollection Style
		{
			get { return anchor.Style; }
		}



		public ModalDialogHyperLink(string sTargetUrl)
		{
			this.sTargetUrl = sTargetUrl;

			// The void URL keeps the link from navigating, so the click acts only through onclick.
			anchor.NavigateUrl = "javascript:void(0)";
			Style["cursor"] = "hand";
		}


		protected override void CreateChildControls()
		{
			// For example, a UniqueID of "ctl0:link1" gives "ctl0_link1DialogData". Until this
			// runs, the field holds the plain default, which is the name the DialogData getter
			// looks up on postback.
			sDialogDataControl = this.UniqueID.Replace(":", "_") + "DialogData";
			this.Controls.Add( new LiteralControl( "<input type=hidden name='" + sDialogDataControl + "' value='" + HttpUtility.HtmlAttributeEncode(DialogData) + "'>" ) );
			
			if (Modal)
			{
				// The format placeholders are filled in order: the target URL, then the height,
				// then the width.
				anchor.Attributes["onclick"] = 
					string.Format("window.showModalDialog('{0}'," + sDialogDataControl + ",'center:yes; dialogHeight:{1}; dialogWidth:{2}; resizable:yes; status:yes; scroll:yes;');",
						sTargetUrl, sDialogHeight, sDialogWidth);
			}
			else
			{
				anchor.Attributes["onclick"] = 
					string.Format("window.showModelessDialog('{0}'," + sDialogDataControl + ",'center:yes; dialogHeight:{1}; dialogWidth:{2}; resizable:yes; status:yes; scroll:yes;');",
						sTargetUrl, sDialogHeight, sDialogWidth);
			}
			this.Controls.Add(anchor);
		}


		#region Properties
		public string DialogWidth
		{
			get { return this.sDialogWidth; }
			set { this.sDialogWidth = value; }
		}

		public string DialogHeight
		{
			get { return this.sDialogHeight; }
			set { this.sDialogHeight = value; }
		}

		public string Text
		{
			get { return anchor.Text; }
			set { anchor.Text = value; }
		}

		public string ToolTip
		{
			get { return anchor.ToolTip; }
			set { anchor.ToolTip = value; }
		}

		public string ImageUrl
		{
			get { return anchor.ImageUrl; }
			set { anchor.ImageUrl = value; }
		}

		public string DialogData
		{
			get 
			{ 
				// The posted value is read once and cached. A value assigned through the setter
				// takes precedence over the posted one.
				if (Page.IsPostBack && m_sDialogData == null)
					m_sDialogData = Request.Form[sDialogDataControl];

				return m_sDialogData;
			}
			set { m_sDialogData = value; }
		}
		#endregion
	}
}
