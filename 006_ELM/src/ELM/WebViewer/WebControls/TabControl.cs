/*
 * Renders a set of tabs whose contents are all sent to the browser and switched on the client.
 * Callers add each tab's content with Add before child controls are created. CreateChildControls
 * then emits the label row, the hidden content divs and a hidden field, and a page-level script
 * shows one tab and records its index in that field. On postback the field's value is read back,
 * so the tab last shown is shown again and is available through CurrentTab.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;


namespace ELM.WebViewer.WebControls
{
	public class TabControl : UserControl
	{
		private int m_nCurrentTab = 0;
		private HtmlInputHidden m_CurrentTabControl;
		
		public TabControl() {
			ID = "TabControl";
		}
		 
		private System.Collections.ArrayList m_Tabs = new System.Collections.ArrayList();
		private System.Collections.ArrayList m_TabButtons = new System.Collections.ArrayList();
		/// <summary>
		/// Each content is wrapped in a div that is hidden by default and numbered TabContent_0,
		/// TabContent_1 in the order tabs are added; a null name uses that ID as the label. The div
		/// is returned so callers can set attributes such as title, which becomes the label's
		/// tooltip.
		/// </summary>
		public HtmlGenericControl Add(string sName, Control tabcontents) 
		{
			HtmlGenericControl div = new HtmlGenericControl("div");
			div.Attributes["class"]="TabControl";
			div.Style["background-color"] = "Transparent";
			div.Style.Add("display","none");
			div.ID = "TabContent_"+m_Tabs.Count.ToString();
			if( sName == null ) sName = div.ID;
			div.Attributes["tabname"] = sName;
			div.Controls.Add(tabcontents);
			m_Tabs.Add(div);
			return div;
		}

		/// <summary>
		/// Holds the posted tab index only after CreateChildControls has run; before that it is 0.
		/// </summary>
		public int CurrentTab 
		{
			get 
			{
				return m_nCurrentTab;
			}
		}

		public static string PageScriptBlock 
		{
			get 
			{
				// fnShowTab restyles the previous label as inactive and hides its content, then
				// styles and shows the requested tab and writes its index into the hidden field.
				// The element ids it looks up, TabControl_TabLabel_n, TabControl_TabContent_n and
				// TabControl_CurrentTab, match this control's children only when their client IDs
				// carry the TabControl prefix.
				return @"
<script language=javascript><!--
	var currentTab='0';
	function fnObject(sID) {
		var object;
		if (document.layers) object = document.layers[sID]; //NETSCAPE 4 or below
		if (object == null && document.getElementById) object = document.getElementById(sID);
		return object;
	}

	function fnSetVisible(object,display) {
		if( object != null ) {
			if (document.layers) //NETSCAPE 4 or below
				object.display = display;
			else 
				object.style.display = display;
		}
	}
    function fnShowTab(sID) {
		if( currentTab != null ) {
			var object = fnObject('TabControl_TabLabel_' + currentTab);
			if( object != null )
			try {
				object.style.cssText = 'border-bottom:menu thin groove;border-top:menu thin groove;border-left:menu thin groove;border-right:menu thin groove;background-color:DarkGray;cursor:hand;';
			} catch(e) {}
			object = fnObject('TabControl_TabContent_' + currentTab);
			if( object != null )
				fnSetVisible(object,'none');
		}
		currentTab = sID;

		var object = fnObject('TabControl_TabLabel_' + currentTab);
		if( object != null )
		try {
			object.style.cssText = 'border-bottom:none;border-top:menu thin groove;border-left:menu thin groove;border-right:menu thin groove;background-color:Transparent;cursor:hand;';
		} catch(e) {}
		object = fnObject('TabControl_TabContent_' + currentTab);
		if( object != null )
			fnSetVisible(object,'inline');

		object = fnObject('TabControl_CurrentTab');
		if( object != null )
			object.value = sID;

	}
	--></script>
";
			}
		} // PageScriptBlock
		
		protected override void CreateChildControls() 
		{
			base.CreateChildControls ();  //cleanup before we add new stuff
			
				// The block is registered once per page under the type name, so several instances
				// share one copy of the script.
				string sClassName = GetType().ToString();
				if( !Page.ClientScript.IsClientScriptBlockRegistered(sClassName) ) 
				{
					Page.ClientScript.RegisterClientScriptBlock(GetType(),sClassName,PageScriptBlock);
				}
				m_CurrentTabControl = new HtmlInputHidden();
				m_CurrentTabControl.Name = "CurrentTab";
				m_CurrentTabControl.ID = "CurrentTab";
				Controls.Add(m_CurrentTabControl);
			// A missing field gives Convert.ToInt32(null), which is 0, so the first tab shows on
			// the first request; a non-numeric value would throw.
			m_nCurrentTab = Convert.ToInt32(Page.Request.Form[m_CurrentTabControl.UniqueID]);
			// The onload handler shows the selected tab once the page has loaded, since all
			// content divs start hidden.
			Controls.Add(new LiteralControl(string.Format("\n<script for=window event=onload language=javascript><!--\n\tfnShowTab('{0}');\n--></SCRIPT>\n",m_nCurrentTab)));


			Controls.Add(new LiteralControl(@"<table border=0 width='100%' cellpadding=0 cellspacing=0> 
   <tr> 
       <td class=TabControl>
"));
			Controls.Add(new LiteralControl(@"<table border=0 BorderColor=black width='100%' cellpadding=3 cellspacing=0>
   <tr style='border-left:none;border-right:none;border-top:none;border-bottom:none'>
"));

			// Labels are numbered like the content divs, so label i and TabContent_i belong
			// together, and the click handler passes that shared index to fnShowTab.
			for( int i = 0; i < m_Tabs.Count; i++ ) 
			{
				HtmlAnchor anchor = new HtmlAnchor();
				anchor.HRef = "";
				anchor.InnerHtml = "<small>" + ((HtmlGenericControl)m_Tabs[i]).Attributes["tabname"] + "</small> \n";
				anchor.Attributes["title"] = ((HtmlGenericControl)m_Tabs[i]).Attributes["title"];
				HtmlTableCell cell = new HtmlTableCell("th");
				cell.ID = string.Format("TabLabel_{0}",i);
				cell.Attributes["class"]="TabControl";
				cell.Style["border-left"] = "menu thin groove";
			    cell.Style["border-right"] = "menu thin groove";
			    cell.Style["border-top"] = "menu thin groove";
			    cell.Style["border-bottom"] = "menu thin groove";
			    cell.Style["cursor"] = "hand";
			    cell.Style["background-color"] = "DarkGray";
				anchor.Attributes["onclick"] = string.Format("fnShowTab('{0}')",i);
				cell.Style["margin-left"] = "6px";
				cell.Controls.Add(anchor);
				Controls.Add(cell);
				Controls.Add(new LiteralControl("\n"));
				m_TabButtons.Add(cell);
			}

			// An empty header cell takes the remaining width and draws the bottom border under the
			// unused part of the label row.
			Controls.Add(new LiteralControl ("<th style='border-left:none;border-right:none;border-top:none;border-bottom:menu thin groove;background-color:transparent;'  width='100%'>&nbsp;</th>\n"));

			Controls.Add(new LiteralControl(@"               </tr> 
           </table> 
       </td> 
   </tr> 
   <tr> 
<td valign=top class=TabControl>
"));
			Controls.Add(new LiteralControl(@"<table border=0 style='border-left:menu thin groove;border-right:menu thin groove;border-top:none;border-bottom:menu thin groove; background-color:transparent' width='100%' cellspacing=0 cellpadding=3> 
<tr> 
<td valign=top class=TabControl>
"));
			for( int i = 0; i < m_Tabs.Count; i++ ) 
			{
				Controls.Add((HtmlGenericControl)m_Tabs[i]);
				Controls.Add(new LiteralControl ("\n"));
			}

			Controls.Add(new LiteralControl(@"                   </td> 
               </tr> 
           </table> 
      </td> 
   </tr> 
</table>
"));
			// Writing the index back keeps it in the field across postbacks until a click changes
			// it on the client.
			m_CurrentTabControl.Value = m_nCurrentTab.ToString();
		} // CreateChildControls
	}
}
