/*
 * Server control that renders a hidden popup menu as an HTML table inside a div, and registers the
 * client script that shows, positions and hides such menus once per page. Callers fill MenuItems
 * through AddItem, AddHtml and AddSeparator before child controls are created. CreateChildControls
 * then turns each item into a link row, a plain HTML row or a separator row. In the browser,
 * fnShow caches the div's first markup as a template. On every show it replaces each mnuKEY in
 * that template with the supplied key, so one menu can serve many rows. fnLeave hides the div when
 * the mouse leaves it.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;

namespace ELM.WebViewer.WebControls
{
	public class PopupMenu : System.Web.UI.UserControl
	{
        /// <summary>
        /// Used as the div id and passed to fnLeave inside single quotes, so two menus with the
        /// same name on one page would share an id.
        /// </summary>
        public string Name = "PopupMenu";
        /// <summary>
        /// Holds MenuItem objects; GetItem and CreateChildControls cast every entry to MenuItem, so
        /// any other type added here fails with an InvalidCastException.
        /// </summary>
        public ArrayList MenuItems = new ArrayList();

        public PopupMenu()
        {
        }
        public PopupMenu(string sMenuName)
        {
            this.Name = sMenuName;
        }
        public class MenuItem
        {
            public string Name;
            public string HelpText;
            public string Href;
            public string ImageUrl;
            public string Key;
            public MenuItem()
            {
                HelpText = String.Empty;
                Name = String.Empty;
                Href = String.Empty;
                ImageUrl = String.Empty;
                Key = String.Empty;
            }
        }
		
        /// <summary>
        /// ArrayList.Clone copies only the list, so both menus share the same MenuItem objects:
        /// editing an item's fields shows in both, while adding or removing items affects only one.
        /// </summary>
        public PopupMenu Clone()
        {
            PopupMenu copy = new PopupMenu();
            copy.Name = this.Name;
            copy.MenuItems = (ArrayList)MenuItems.Clone();
            return copy;
        }
        // generates a DIV with style=none after all of the context menu item objects
        // the isClientScriptBlockRegistered condition ensures that the JavaScript for
        // the hideMenu and showMenu functions are written only once and that menu objects
        // are created once per page.
        protected override void CreateChildControls() 
        {
            base.CreateChildControls();

            // The type name is the registration key, so all PopupMenu instances on a page share
            // one key and the script block is emitted only once.
            string sPopupMenu = this.GetType().ToString();
            // If this code has not been registered on this page, go ahead and 
            // emit the client-side code.
            if (!this.Page.ClientScript.IsClientScriptBlockRegistered(sPopupMenu)) 
            {
                // Emit the script to define the pop-up functions in invisible DIVs.
                this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), sPopupMenu, PageScriptBlock);	
            }
            
            // The div starts hidden; only fnShow makes it visible, by setting display to inline.
            this.Controls.Add(new LiteralControl(String.Format(
                    "<div id={0} style='display:none;' onmouseleave=\"javascript:fnLeave('{0}')\"><table cellspacing=0 cellpadding=3 class=menu>",Name)));
            // output all of items within an HTML table (column based layout)

            foreach(MenuItem item in MenuItems) 
            {
                // Writes the fallback into the stored item itself, so later renders and clones see
                // HelpText filled with Name.
                if( item.HelpText == String.Empty )
                    item.HelpText = item.Name;

                if( item.Href != String.Empty ) 
                {
                    // Href is inserted raw inside the anchor tag, so it must be a whole attribute
                    // string such as href='page.aspx?id=mnuKEY', not a bare URL.
                    this.Controls.Add(new LiteralControl(String.Format("<tr><td><a {0} title='{1}'>",item.Href,item.HelpText)));
                    if( item.ImageUrl != String.Empty )
                        this.Controls.Add(new LiteralControl(String.Format("<img src='{0}' width=14 height=14>",item.ImageUrl)));
                    this.Controls.Add( new LiteralControl("</a></td>"));
                    // Repeats the same link in the second cell with Name as its text, so the icon
                    // and the label are both clickable.
                    this.Controls.Add(new LiteralControl(String.Format("<td><a {0} title='{2}'>{1}",item.Href,item.Name,item.HelpText)));
                    this.Controls.Add( new LiteralControl("</a></td></tr>\n"));
                }
                else if( item.Name != string.Empty ) 
                {
                    // Items with a Name but no Href, such as those added by AddHtml, are written
                    // as raw HTML across both columns.
                    this.Controls.Add(new LiteralControl(String.Format("<tr><td colspan=2>{0}</td></tr>\n",item.Name)));
                }
                else // separator (no value supplied for Name or HRef)
                    this.Controls.Add( new LiteralControl("<tr><td colspan=2 style='border-collapse:separate; border-top: solid 1 buttonshadow; padding:0 0 0 0; margin: 0 0 0 0; font-size:0pt;'>&nbsp;</td></tr>\n"));
            }

            this.Controls.Add( new LiteralControl("</table></div>"));
        }

        /// <summary>
        /// Searches from the end, so when names repeat, the most recently added match is returned;
        /// returns null when there is no match.
        /// </summary>
        public PopupMenu.MenuItem GetItem(string Name) 
        {
            for(int i = MenuItems.Count-1;i>=0;i--) 
            {
                if( ((PopupMenu.MenuItem)MenuItems[i]).Name == Name )
                    return ((PopupMenu.MenuItem)MenuItems[i]);
            }
            return null;

        }

        public void AddSeparator() 
        {
            // Empty Name and Href make CreateChildControls render this item as a separator row.
            AddItem(string.Empty,String.Empty,String.Empty,String.Empty);
        }

        public void AddHtml(string Html) 
        {
            AddItem(string.Empty, Html,String.Empty,String.Empty);
        }

        public void AddItem(string ImageUrl, string Name, string Href) 
        {
            // HelpText defaults to the item name.
            AddItem(ImageUrl, Name, Href, Name);
        }

        public void AddItem(string ImageUrl, string Name, string Href, string HelpText) 
        {
            PopupMenu.MenuItem item = new PopupMenu.MenuItem();
            item.Name = Name;
            item.Href = Href;
            item.ImageUrl = ImageUrl;
            item.HelpText = HelpText;
            MenuItems.Add (item);
        }

        public void RemoveItem(string Name) 
        {
            // Removes only the last item with that name and does nothing when the name is absent.
            MenuItem item = GetItem(Name);
            if( item != null )
                MenuItems.Remove(item);
        }

        /// <summary>
        /// PageScriptBlock property (read-only) 
        /// This method returns a string containing the client-side script to drive 
        /// the context menus.  The method is static and read-only because the code
        /// is the same for all pages that utilize context menus and because a single
        /// copy of the code reduces page size and download time.
        /// </summary>
        public static string PageScriptBlock 
        {
            get 
            {
                // fnShow places the menu 3 pixels above and to the left of the pointer, offset by
                // the page scroll, and flips it if it overflows. For example, with clientY 500,
                // scrollTop 0, a menu 100 high and a body 550 high, top becomes 497; because 597
                // exceeds 550, top is reset to 397 + 3 = 400. Setting window.event.returnValue to
                // false suppresses the browser's default action for the event. fnDialog removes
                // PELVAVIODialog=1 from the URL and opens it in a modal dialog. After the dialog
                // closes, it schedules fnRefresh 10 ms later, which reloads the page through
                // location.replace.
                return
                    "\r\n<script language=javascript><!--\r\n" +
                    "\tfunction fnObject(sID) \r\n" +
                    "\t{\r\n" +
                    "\t\tvar object;\r\n" +
                    "\t\tif (document.layers) object = document.layers[sID]; //NETSCAPE 4 or below\r\n" +
                    "\t\tif (object == null && document.getElementById) object = document.getElementById(sID);\r\n" +
                    "\t\treturn object;\r\n" +
                    "\t}\r\n" +
                    "\tfunction fnSetVisible(object,display) \r\n" +
                    "\t{\r\n" +
                    "\t\tif( object != null ) \r\n" +
                    "\t\t{\r\n" +
                    "\t\t\tif (document.layers) //NETSCAPE 4 or below\r\n" +
                    "\t\t\t\tobject.display = display;\r\n" +
                    "\t\t\telse \r\n" +
                    "\t\t\t\tobject.style.display = display;\r\n" +
                    "\t\t}\r\n" +
                    "\t}\r\n" +
                    "\r\n" +
                    "\tvar menuTemplates = document.createElement('div');\r\n" + // create a copy of original template
                    "    function fnShow(sID,sKey)\r\n" +
                    "\t{\r\n" +
                    "\t\tvar object = fnObject(sID);\r\n" +
                    "\t\tif( object != null ) \r\n" +
                    "\t\t{\r\n" +
                    "\t\t\tvar workingTemplate = null;\r\n" +
                    "            if (menuTemplates.childNodes.length > 0)\r\n" +
                    "                workingTemplate = menuTemplates.childNodes(sID);\r\n" +
                    "\t\t\tif( workingTemplate == null )\r\n" +
                    "\t\t\t{\r\n" +
                    "\t\t\t\tworkingTemplate = document.createElement('div');\r\n" +
                    "\t\t\t\tworkingTemplate.innerHTML = object.innerHTML;\r\n" +
                    "\t\t\t\tworkingTemplate.id = sID;\t\t\t\r\n" +
                    "\t\t\t\tmenuTemplates.appendChild(workingTemplate);\r\n" +
                    "\t\t\t}\r\n" +
                    "\r\n" +
                    "\t\t\tif( workingTemplate != null ) \r\n" +
                    "\t\t\t\tobject.innerHTML = workingTemplate.innerHTML.replace(/mnuKEY/g,sKey);\r\n" +
                    "\r\n" +
                    "\t\t\t// this won't work on netscape\r\n" +
                    "\t\t\tobject.style.position = 'absolute';\r\n" +
                    "\t\t\tobject.style.top = document.body.scrollTop + (window.event.clientY-3);\r\n" +
                    "\t\t\tobject.style.left = document.body.scrollLeft + (window.event.clientX-3);\r\n" +
                    "\r\n" +
                    "\t\t\tobject.style.display = 'inline';\r\n" +
                    "\t\t\tif( object.offsetTop + object.clientHeight > document.body.clientHeight )\r\n" +
                    "\t\t\t\tobject.style.top = (object.offsetTop-object.clientHeight) + 3;\r\n" +
                    "\t\t\tif( object.offsetLeft + object.clientWidth > document.body.clientWidth )\r\n" +
                    "\t\t\t\tobject.style.left = (object.offsetLeft-object.clientWidth) + 3;\r\n" +
                    "\r\n" +
                    "\t\t\twindow.event.returnValue = false;\r\n" +
                    "\t\t}\r\n" +
                    "\t}\r\n" +
                    "    function fnLeave(sID)\r\n" +
                    "\t{\r\n" +
                    "\t\tfnSetVisible(fnObject(sID),'none');\r\n" +
                    "\t}\r\n" +
                    "\tfunction fnRefresh()\r\n" +
                    "\t{\r\n" +
                    "\t\twindow.document.location.replace(window.document.location.href);\r\n" +
                    "\t}\r\n" +
                    "\tfunction fnDialog(sURL,sHeight,sWidth)\r\n" +
                    "\t{\r\n" +
                    "\t\tvar sSettings = \r\n" +
                    "\t\t\t'center:yes; dialogHeight:' + sHeight + '; dialogWidth:' + sWidth + '; resizable:yes; status:no; scroll:yes;';\r\n" +
                    "\t\twindow.showModalDialog(sURL.replace('PELVAVIODialog=1',''),'',sSettings);\r\n" +
                    "\t\twindow.setTimeout('fnRefresh()',10);\r\n" +
                    "\t\treturn true;\r\n" +
                    "\t}\r\n" +
                    "\t--></script>\r\n";
            }
        }
    }
}
