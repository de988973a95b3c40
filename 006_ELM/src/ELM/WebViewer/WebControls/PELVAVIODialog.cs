/*
 * Base page for pop-up dialogs: it first makes sure it runs inside a frame of its own window, then
 * offers a button bar whose clicks post back to shared handlers. CreateChildControls answers a
 * "close" query with a window-closing script, and when the PELVAVIODialog marker is absent it
 * writes a frameset that reloads the same address with the marker. AddButton creates or reuses
 * buttons in the ButtonBar span, naming each by its ButtonType, so button_ServerClick can parse
 * the ID back and call the matching virtual OnOk, OnCancel, OnNext or similar method. OnOk and
 * OnApply hand DialogData to the opener through a script, and OnOk and OnCancel also close the
 * window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text ;
using ELM.Resources;

namespace ELM.WebViewer.WebControls 
{
	public class PELVAVIODialog : Reports.PELVAVIOWebPage
	{
		/// <summary>
		/// Span holding the dialog buttons; GetButton adds it to the page's controls on first use,
		/// so pages that never touch buttons render no bar.
		/// </summary>
		protected HtmlGenericControl ButtonBar = new HtmlGenericControl("span");
		/// <summary>
		/// Text for a confirm prompt on CANCEL and CLOSE buttons; it has to be set before AddButton
		/// creates those buttons, and it is placed as is into a single-quoted script string.
		/// </summary>
		public string VerifyCancelMessage;
		/// <summary>
		/// Starts empty so DoApply can call Replace on it.
		/// </summary>
		public	string	DialogData = "";		// to be returned to parent window

		public PELVAVIODialog() {}
		
		#region Properties
		/// <summary>
		/// Used as the TITLE of the wrapping frameset page; it is empty unless a subclass overrides
		/// it.
		/// </summary>
		public virtual string WindowTitle
		{
			get { return "";}
		}
		#endregion

		#region Overriden functions
		protected override void CreateChildControls() 
		{
			// "?close" yields a query string whose first value is "close", and the comparison
			// ignores case. The response becomes just a window.close script, and CompleteRequest
			// skips the remaining pipeline events.
			if(Request.QueryString.Count > 0 && Request.QueryString[0].ToLower() == "close") 	
			{
				Response.Clear();
				Response.Write("<HTML>\n");
				Response.Write("<HEAD>\n");
				Response.Write("</HEAD>");
				Response.Write("<body>");
				Response.Write("<SCRIPT language=javascript>\n");
				Response.Write("window.close();\n");
				Response.Write("</SCRIPT>\n");
				Response.Write("</body>\n");
				Response.Write("</HTML>");
				this.Context.ApplicationInstance.CompleteRequest();
				return;
			}

			if(Request.QueryString["PELVAVIODialog"] == null)					// if we are not in a window, create one
			{	Response.Clear();
				Response.Write("<HTML>\n");
				Response.Write("<HEAD>\n");
				Response.Write(string.Format("<TITLE>{0}</TITLE>", WindowTitle));
				Response.Write("<meta name=vs_targetSchema content='http://schemas.microsoft.com/intellisense/ie5'>");
				Response.Write("</HEAD>\n");

				// The frame reloads this page with the same query plus PELVAVIODialog=1, so the
				// inner request passes the check above and builds the real dialog. For example,
				// "ReportFile=a" becomes "ReportFile=a&PELVAVIODialog=1", and an empty query
				// becomes "PELVAVIODialog=1".
				string	strQuery = Request.QueryString.ToString();
				if(strQuery == string.Empty)
					strQuery = "PELVAVIODialog=1";
				else
					strQuery	+= "&PELVAVIODialog=1";

				Response.Write("<FRAMESET border=no frameSpacing=0 frameBorder=0 COLS='100%,*'>");
				// Path and query are HTML encoded, and single quotes are replaced by &#39; because
				// both sit inside a single-quoted SRC attribute.
				Response.Write(string.Format("<FRAME SRC='{0}?{1}'>", HttpUtility.HtmlEncode(Request.Path).Replace("'", "&#39;"), HttpUtility.HtmlEncode(strQuery).Replace("'", "&#39;")));
				Response.Write("</FRAMESET>");
				Response.Write("</HTML>");
				this.Context.ApplicationInstance.CompleteRequest();
			}
			
			// add the standard menu bar to the dialog box
			base.CreateChildControls();
		}

		
		#endregion

		#region	Buttons
		public HtmlInputButton	GetButton(ButtonType type)
		{
			if(ButtonBar.Parent == null)
				Controls.Add(ButtonBar);
			
			Control ctrl = ButtonBar.FindControl(type.ToString());
			
			// Buttons are found by an ID equal to the ButtonType name, and only an exact
			// HtmlInputButton is returned.
			if(ctrl != null && ctrl.GetType() == typeof(HtmlInputButton))
				return (HtmlInputButton)ctrl;
			else
				return null;
		}
		
		
		public HtmlInputButton AddButton(ButtonType type)
		{
			return AddButton(type, true);
		}

		public HtmlInputButton AddButton(ButtonType type, bool bEnabled)
		{
			// Resource IDs come from the type name; for example, OK uses IDS_OK for the caption
			// and IDS_OKTOOLTIP for the tooltip.
			return AddButton(	type, 
					"IDS_" + type.ToString(), 
					"IDS_" + type.ToString() + "TOOLTIP",
					bEnabled);
		}

		public HtmlInputButton AddButton(ButtonType type, string IDS_TEXT, string IDS_TOOLTIP, bool bEnabled)
		{
			bool				bNewButton = false;
			// An existing button of this type is reused and only its caption, tooltip, state and
			// wiring are set again; a new one is appended to the bar, followed by a space.
			HtmlInputButton		button = GetButton(type);
		
			if(button == null)
			{
				bNewButton		= true;
				button			= new HtmlInputButton("button");
				button.ID		= type.ToString();
			
				ButtonBar.Controls.Add(button);
				ButtonBar.Controls.Add(new LiteralControl(" "));
			}

			// style
			if(button.Attributes["class"] == null)
				button.Attributes.Add("class", "dialog");
			else
				button.Attributes["class"] = "dialog";
			button.Value	= LocalizedString.GetLocalizedStringByID(IDS_TEXT);
			button.Attributes["title"] = LocalizedString.GetLocalizedStringByID(IDS_TOOLTIP);
			button.Disabled = !bEnabled;
			
			// Short captions get a fixed width: "OK" (2 characters) or "Cancel" (6) become 60px,
			// while a caption of 7 or more characters sizes to its text.
			if(button.Value.Length < 7)
				button.Style["width"] = "60px";

			// HELP runs a client-side function instead of posting back; every other type posts
			// back to button_ServerClick.
			if(type == ButtonType.HELP)
				button.Attributes["onclick"] = "javascript:fnClickHelpButton()";
			else
				button.ServerClick += new System.EventHandler(this.button_ServerClick);

			// Types that commit input run page validation on click, while others such as CANCEL or
			// BACK skip it.
			switch(type)
			{	
				case	ButtonType.APPLY:
				case	ButtonType.OK:
				case	ButtonType.SAVE:
				case	ButtonType.NEXT:
				case	ButtonType.FINISH:
					button.CausesValidation = true;
					break ;
				default:
					button.CausesValidation = false;
					break ;
			}
			
			if(type == ButtonType.CANCEL || type == ButtonType.CLOSE)
			{
				if(VerifyCancelMessage != null)
				{	if(bNewButton)
					{	StringBuilder	sb = new StringBuilder();
						sb.Append("<SCRIPT>\n");
						sb.AppendFormat("function fn{0}() {{\n", type.ToString());
						sb.Append("  window.event.returnValue = confirm('" + VerifyCancelMessage + "'); \n");
						sb.Append("}\n");
						sb.Append("</SCRIPT>\n");

						ButtonBar.Controls.Add(new LiteralControl(sb.ToString()));
					}

					button.Attributes["onclick"] = string.Format("fn{0}();", type.ToString());
				}
			}
			
			return button;
		}


		public HtmlInputButton ChangeButtonType(ButtonType type, ButtonType newtype)
		{	
			HtmlInputButton			button = GetButton(type);
			
			if(button == null)
				return null;

			button.Value			= LocalizedString.GetLocalizedStringByID("IDS_" + newtype.ToString());
			button.Attributes["title"] = LocalizedString.GetLocalizedStringByID("IDS_" + newtype.ToString() + "TOOLTIP");
			// The button's ID is renamed to the new type, so later GetButton calls and
			// button_ServerClick treat it as that type.
			button.ID				= newtype.ToString();
			return button;
		}	

		public HtmlInputButton EnableButton(ButtonType type, bool bEnabled)
		{	
			HtmlInputButton			button = GetButton(type);
			
			if(button == null)
				return null;

			button.Disabled			= !bEnabled;
			return button;
		}

		protected virtual void OnHelp() {}
		protected virtual void OnNext() {}
		protected virtual void OnBack() {}
		/// <summary>
		/// FINISH and SAVE default to the OK behaviour, and CLOSE below defaults to CANCEL.
		/// </summary>
		protected virtual void OnFinish(){OnOk();}
		protected virtual void OnSave(){OnOk();}

		protected override void OnOk() 
		{
			// The response is cleared so only this small page reaches the window. Its script first
			// hands DialogData to the opener through DoApply and then closes the window, and
			// CompleteRequest is called last, after the base handler.
			Response.Clear();
			Response.Write("<HTML>");
			Response.Write("<HEAD></HEAD>\n");
			Response.Write("<BODY>\n");
			
			DoApply();

			Response.Write("<SCRIPT>\n");
			Response.Write("window.close();\n");
			Response.Write("</SCRIPT>\n");
			Response.Write("</BODY>");
			Response.Write("</HTML>");

			base.OnOk();

			this.Context.ApplicationInstance.CompleteRequest();
		}



		protected virtual void OnApply() 
		{
			// Sends DialogData without clearing the response or closing the window, so the dialog
			// stays open.
			DoApply();
		}
		
		private void DoApply()
		{
			
			// Single quotes are removed so the value fits the single-quoted script literal below;
			// for example, "it's" becomes "its".
			DialogData = DialogData.Replace("'","");
			Response.Write("<SCRIPT>\n");
			// dialogArguments is the object the opener passed to the modal dialog. Its value is
			// set and its first form submitted, and any script error is swallowed by the catch.
			Response.Write("var objData = window.dialogArguments;\n");
			Response.Write("if( objData != null ) {\n");
			Response.Write("  try {\n");
			Response.Write("\tobjData.value = '"+ DialogData +"';\n");
			Response.Write("\tobjData.document.forms(0).submit();\n");
			Response.Write("  } catch(e) {\n");
			Response.Write("\t//alert(e);\n");
			Response.Write("  } \n");
			Response.Write("}\n");
			Response.Write("</SCRIPT>\n");
		}
		
		protected virtual void OnClose() 
		{
			OnCancel();
		}

		/// <summary>
		/// close the window 
		/// </summary>
		protected override void OnCancel() 
		{
			Controls.Clear();					// need to clear because child controls will be called
			Response.Clear();
			Response.Write("<HTML>\n");
			Response.Write("<HEAD></HEAD>\n");
			Response.Write("<BODY>\n");
			Response.Write("<SCRIPT>\n");
			Response.Write("window.close();\n");
			Response.Write("</SCRIPT>\n");
			Response.Write("</BODY>");
			Response.Write("</HTML>");
			
			base.OnCancel();

			this.Context.ApplicationInstance.CompleteRequest();	// no more cals to handlers allowed
		}
		#endregion
		
		#region Event	
		private void button_ServerClick(object sender, System.EventArgs e)
		{	HtmlInputButton button = (HtmlInputButton)sender;
			// The ID is the ButtonType name set by AddButton or ChangeButtonType, so it parses
			// back to the enum; types without a case here do nothing.
			ButtonType	type = (ButtonType)System.Enum.Parse(typeof(ButtonType), button.ID);

			switch(type)
			{	case ButtonType.OK:	OnOk();	break;
				case ButtonType.SAVE:OnSave();	break;
				case ButtonType.FINISH:OnFinish();	break;
				case ButtonType.CANCEL: OnCancel();	break;
				case ButtonType.CLOSE: OnClose();	break;
				case ButtonType.APPLY:	OnApply();	break;
				case ButtonType.HELP:	OnHelp();	break;
				case ButtonType.NEXT:OnNext();break;
				case ButtonType.BACK:OnBack();break;
			}
		}
		#endregion	
	}
}
