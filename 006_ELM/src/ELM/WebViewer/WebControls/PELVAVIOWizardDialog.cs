using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ELM.WebViewer.WebControls
{
	/// <summary>
	/// Dialog that steps through a sequence of wizard pages
	/// </summary>
	public class PELVAVIOWizardDialog : PELVAVIODialog
	{
		//currently displayed wizard page
		private PELVAVIOWizardControl WizardControl;
		private PELVAVIOWizardControl m_placeholderPage;

		//number of the last page
		public int MaxPage;

		//container of the current page and the hidden active page number
		private Control CurrentPageControl = new HtmlGenericControl("span");
		private HtmlInputHidden ActivePageRef = new HtmlInputHidden();

		private bool m_bShowHelpButton = true;

		/// <summary>
		/// Initializes a new instance of the PELVAVIOWizardDialog class
		/// </summary>
		public PELVAVIOWizardDialog()
		{
			this.ID = "PELVAVIOWizardDialog";
			ActivePageRef.Name = "ActivePageRef";
			ActivePageRef.Value = "0";
		}

		/// <summary>
		/// Gets or sets the active page number
		/// </summary>
		public int ActivePage
		{
			get
			{
				return Convert.ToInt32(ActivePageRef.Value);
			}
			set
			{
				ActivePageRef.Value = value.ToString();
			}
		}

		/// <summary>
		/// Gets or sets whether the help button is displayed
		/// </summary>
		public bool ShowHelpButton
		{
			get
			{
				return m_bShowHelpButton;
			}
			set
			{
				m_bShowHelpButton = value;
			}
		}

		/// <summary>
		/// Returns the control for the specified page, to be overridden by derived wizards
		/// </summary>
		/// <param name="nPage">Requested page number</param>
		protected virtual PELVAVIOWizardControl GetPage(int nPage)
		{
			m_placeholderPage = new PELVAVIOWizardControl();
			m_placeholderPage.Controls.Add(new LiteralControl("<p>WizardDialog page " + nPage.ToString() + " override GetPage()"));
			return m_placeholderPage;
		}

		/// <summary>
		/// Displays the specified page
		/// </summary>
		/// <param name="nPage">Page number to display</param>
		protected virtual PELVAVIOWizardControl ShowPage(int nPage)
		{
			//already showing this page
			if (WizardControl != null && WizardControl.Attributes["wizardpage"] == nPage.ToString())
			{
				return WizardControl;
			}

			WizardControl = GetPage(nPage);
			WizardControl.Attributes["wizardpage"] = nPage.ToString();
			CurrentPageControl.Controls.Clear();
			CurrentPageControl.Controls.Add(WizardControl);
			return WizardControl;
		}

		/// <summary>
		/// Creates the page container, the navigation buttons and the active page
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			Controls.Add(CurrentPageControl);
			Controls.Add(ActivePageRef);

			//restore the active page number on postback
			if (IsPostBack)
			{
				ActivePageRef.Value = Request.Form[ActivePageRef.UniqueID];
			}

			AddButton(ButtonType.BACK);
			AddButton(ButtonType.NEXT);
			AddButton(ButtonType.CANCEL);
			if (ShowHelpButton)
			{
				AddButton(ButtonType.HELP);
			}

			ButtonBar.Style["POSITION"] = "absolute";
			ButtonBar.Style["LEFT"] = "235px";
			ButtonBar.Style["TOP"] = "370px";

			ShowPage(ActivePage);
		}

		/// <summary>
		/// Called when the last page is completed
		/// </summary>
		/// <returns>True if the wizard may close</returns>
		protected virtual bool Finish()
		{
			return true;
		}

		/// <summary>
		/// Moves to the previous page
		/// </summary>
		protected override void OnBack()
		{
			ActivePage = Math.Max(ActivePage - 1, 0);
			ShowPage(ActivePage);
		}

		/// <summary>
		/// Moves to the next page, or finishes the wizard on the last page
		/// </summary>
		protected override void OnNext()
		{
			if (!this.Page.IsValid)
			{
				return;
			}

			//let the current page accept or refuse the move
			if (this.ChildControlsCreated && WizardControl != null && !WizardControl.OnNext())
			{
				return;
			}

			if (ActivePage == MaxPage)
			{
				if (Finish())
				{
					OnOk();
				}
			}
			else
			{
				ActivePage = ActivePage + 1;
				ShowPage(ActivePage);
			}
		}
	}
}
