/*
 * Lets the user move agent categories between an unselected and a selected list box, and writes
 * the selected set straight into the report's assigned-agents XML. CreateChildControls loads every
 * category from the report's session and puts each one in a list according to whether the
 * assigned-agents node already holds it. Each of the four button handlers moves items, re-sorts
 * the affected lists by display text and calls SaveSelections. SaveSelections rebuilds the XML
 * node from the selected list and refreshes the cached report definition.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeNia.ELM;
using ELM.WebViewer.WebControls;
using ELM.WebViewer.Reports;
using ELM.WebViewer.Data;

namespace ELM.WebViewer.WebControls
{
	/// <summary>
	/// Summary description for SelectAgentsControl.
	/// </summary>
	public class SelectAgentsControl : System.Web.UI.UserControl
	{
		ListBox m_ListBoxUnselectedAgentsInCategory = new ListBox ();
		ListBox m_ListBoxAgentsSelected = new ListBox ();

		Button m_ButtonAddAll = new Button ();
		Button m_ButtonAdd = new Button ();
		Button m_ButtonRemove = new Button ();
		Button m_ButtonRemoveAll = new Button ();
		Label m_Label = new Label ();
		System.Xml.XmlNode m_Items;
		System.Xml.XmlNode m_SelectedItems;
		/// <summary>
		/// Supplies the session used to list the categories and the definition refreshed in the
		/// cache after each save.
		/// </summary>
		PELVAVIOReport m_Report = null;

		public SelectAgentsControl (PELVAVIOReport report)
		{
			m_Report = report;
			// SelectedItems refers to the report's own assigned-agents node, so SaveSelections
			// edits the report definition in place.
			SelectedItems = report.AssignedAgents;
		}

		public System.Xml.XmlNode Items
		{
			set {	m_Items = value; }
			get {	return m_Items; }
		}

		public System.Xml.XmlNode SelectedItems
		{
			set {	m_SelectedItems = value; }
			get {	return m_SelectedItems; }
		}

		/// <summary>
		/// Set this before child controls are created; CreateChildControls adds the label only when
		/// its text is non-empty.
		/// </summary>
		public string Label
		{
			set {	m_Label.Text = value; }
			get {	return m_Label.Text; }
		}

		protected override void CreateChildControls ()
		{
			m_ListBoxUnselectedAgentsInCategory.BackColor = Color.Transparent;
			// The lists are cleared before filling, so creating the controls again does not
			// duplicate entries.
			m_ListBoxUnselectedAgentsInCategory.Items.Clear ();
			m_ListBoxUnselectedAgentsInCategory.Width = Unit.Pixel (140);
			m_ListBoxUnselectedAgentsInCategory.Height = Unit.Pixel (160);
			m_ListBoxUnselectedAgentsInCategory.SelectionMode = ListSelectionMode.Multiple;

			m_ListBoxAgentsSelected.BackColor = Color.Transparent;
			m_ListBoxAgentsSelected.Items.Clear ();
			m_ListBoxAgentsSelected.Width = m_ListBoxUnselectedAgentsInCategory.Width;
			m_ListBoxAgentsSelected.Height = m_ListBoxUnselectedAgentsInCategory.Height;
			m_ListBoxAgentsSelected.SelectionMode = ListSelectionMode.Multiple;

			NameValueCollection agentCategories = ELM.WebViewer.Utilities.AgentUtilities.AgentCategoriesValueCollection (m_Report.ELMSession);
			foreach (string key in agentCategories.Keys)
			{
				ListItem li = new ListItem (agentCategories[key], key);
				// A category counts as selected when a Category child has the key as its text; the
				// key goes into the XPath literal between single quotes.
				System.Xml.XmlNode xmlNode = m_SelectedItems.SelectSingleNode ("Category[.='" + key + "']");
				if (xmlNode != null)
					m_ListBoxAgentsSelected.Items.Add (li);
				else
					m_ListBoxUnselectedAgentsInCategory.Items.Add (li);
			}

			m_ButtonAddAll.Text = "Add All";
			// Each button takes this control's class attribute; the other three copy margin, size
			// and font from this one.
			m_ButtonAddAll.Attributes["class"] = Attributes["class"];
			m_ButtonAddAll.Style["margin"] = "6px";
			m_ButtonAddAll.Height = Unit.Pixel (25);
			m_ButtonAddAll.Width = Unit.Pixel (80);
			m_ButtonAddAll.Font.Size = FontUnit.Point (10);
			m_ButtonAddAll.Click += new EventHandler ( ButtonAddAll_Click );

			m_ButtonAdd.Text = "Add";
			m_ButtonAdd.Attributes["class"] = Attributes["class"];
			m_ButtonAdd.Style["margin"] = m_ButtonAddAll.Style["margin"];
			m_ButtonAdd.Height = m_ButtonAddAll.Height;
			m_ButtonAdd.Width = m_ButtonAddAll.Width;
			m_ButtonAdd.Font.Size = m_ButtonAddAll.Font.Size;
			m_ButtonAdd.Click += new EventHandler ( ButtonAdd_Click );

			m_ButtonRemove.Text = "Remove";
			m_ButtonRemove.Attributes["class"] = Attributes["class"];
			m_ButtonRemove.Style["margin"] = m_ButtonAddAll.Style["margin"];
			m_ButtonRemove.Height = m_ButtonAddAll.Height;
			m_ButtonRemove.Width = m_ButtonAddAll.Width;
			m_ButtonRemove.Font.Size = m_ButtonAddAll.Font.Size;
			m_ButtonRemove.Click += new EventHandler ( ButtonRemove_Click );

			m_ButtonRemoveAll.Text = "Remove All";
			m_ButtonRemoveAll.Attributes["class"] = Attributes["class"];
			m_ButtonRemoveAll.Style["margin"] = m_ButtonAddAll.Style["margin"];
			m_ButtonRemoveAll.Height = m_ButtonAddAll.Height;
			m_ButtonRemoveAll.Width = m_ButtonAddAll.Width;
			m_ButtonRemoveAll.Font.Size = m_ButtonAddAll.Font.Size;
			m_ButtonRemoveAll.Click += new EventHandler ( ButtonRemoveAll_Click );

			if ( m_Label.Text != string.Empty )
			{
				m_Label.Attributes["class"] = Attributes["class"];
				Controls.Add (m_Label);
				Controls.Add (new LiteralControl("<br>"));
			}

			// The table row has five cells: the unselected list, two empty cells, the buttons and
			// the selected list.
			Controls.Add (new LiteralControl ("<table width='80%'><tr><td align=center>"));
			Controls.Add (new LiteralControl ("Unselected Categories:<br>"));
			Controls.Add (m_ListBoxUnselectedAgentsInCategory);
			Controls.Add (new LiteralControl ("</td><td></td><td align=center>"));

			Controls.Add (new LiteralControl ("</td><td align=center>"));
			Controls.Add (m_ButtonAddAll);
			Controls.Add (new LiteralControl("<br>"));
			Controls.Add (m_ButtonAdd);
			Controls.Add (new LiteralControl("<br>"));
			Controls.Add (m_ButtonRemove);
			Controls.Add (new LiteralControl("<br>"));
			Controls.Add (m_ButtonRemoveAll);

			Controls.Add (new LiteralControl ("</td><td align=center>"));
			Controls.Add (new LiteralControl ("Selected Categories:<br>"));
			Controls.Add (m_ListBoxAgentsSelected);

			Controls.Add (new LiteralControl ("</td></tr></table>"));

			base.CreateChildControls ();
		}

		public void SaveSelections ()
		{
			// Rebuilds from scratch by removing all children and attributes. It then adds one
			// Category element per selected item, with the key as its text, the display text as
			// name and DateTime.MinValue as modified.
			m_SelectedItems.RemoveAll ();
			foreach (ListItem li in m_ListBoxAgentsSelected.Items)
			{
				System.Xml.XmlNode xmlNode = XmlHelper.AddNodeValue (m_SelectedItems, "Category", li.Value);
				XmlHelper.SetAttributeValue(xmlNode, "name", li.Text);
				XmlHelper.SetAttributeValue(xmlNode, "modified", DateTime.MinValue.ToString());
			}
			XmlHelper.FormatXml (m_SelectedItems);

			// The cache is refreshed after each save, so later reads of the definition see the
			// change.
			ReportDefinitionManager.UpdateReportDefinitionInCache (m_Report.ReportDefinitionXml);
		}

		private void ButtonAddAll_Click (object sender, System.EventArgs e)
		{
			foreach (ListItem li in m_ListBoxUnselectedAgentsInCategory.Items)
			{
				m_ListBoxAgentsSelected.Items.Add (li);
				// The list is sorted after every added item; the final order is the same as one
				// sort after the loop.
				SortListItemCollection (m_ListBoxAgentsSelected.Items);
			}
			if (m_ListBoxUnselectedAgentsInCategory.Items.Count > 0)
				m_ListBoxUnselectedAgentsInCategory.Items.Clear();

			SaveSelections ();
		}

		private void ButtonAdd_Click (object sender, System.EventArgs e)
		{
			// Items to move are gathered first and removed in a second loop, because removing from
			// the list being enumerated would break the foreach.
			ListItemCollection licRemove = new ListItemCollection ();
			foreach (ListItem li in m_ListBoxUnselectedAgentsInCategory.Items)
			{
				if (li.Selected)
				{
					licRemove.Add (li);
					m_ListBoxAgentsSelected.Items.Add (li);
				}
			}
			foreach (ListItem li in licRemove)
			{
				m_ListBoxUnselectedAgentsInCategory.Items.Remove (li);
			}

			SortListItemCollection (m_ListBoxAgentsSelected.Items);
			SortListItemCollection (m_ListBoxUnselectedAgentsInCategory.Items);

			SaveSelections ();
		}

		private void ButtonRemove_Click (object sender, System.EventArgs e)
		{
			ListItemCollection licRemove = new ListItemCollection ();
			foreach (ListItem li in m_ListBoxAgentsSelected.Items)
			{
				if (li.Selected)
				{
					licRemove.Add (li);
					m_ListBoxUnselectedAgentsInCategory.Items.Add (li);
				}
			}
			foreach (ListItem li in licRemove)
			{
				m_ListBoxAgentsSelected.Items.Remove(li);
			}

			SortListItemCollection (m_ListBoxAgentsSelected.Items);
			SortListItemCollection (m_ListBoxUnselectedAgentsInCategory.Items);
			SaveSelections ();
		}

		private void ButtonRemoveAll_Click (object sender, System.EventArgs e)
		{
			// Items are copied across before the selected list is cleared, so the enumerated list
			// does not change during the loop.
			foreach (ListItem li in m_ListBoxAgentsSelected.Items)
			{
				m_ListBoxUnselectedAgentsInCategory.Items.Add (li);
			}
			m_ListBoxAgentsSelected.Items.Clear();

			SortListItemCollection (m_ListBoxUnselectedAgentsInCategory.Items);
			SaveSelections ();
		}

		/// <summary>
		/// Sorts by display text through a SortedList, then rebuilds the collection from new
		/// ListItem objects, so the Selected state is lost. For example, items with text Web and
		/// App come back as App, Web. Two items with the same text make SortedList.Add throw
		/// ArgumentException.
		/// </summary>
		private void SortListItemCollection (ListItemCollection listItemCollection)
		{
			SortedList sl = new SortedList();
			//Add the collection items into the SortedList
			foreach (ListItem item in listItemCollection)
			{
				sl.Add (item.Text, item.Value);
			}

			listItemCollection.Clear();
			for (int x = 0; x < sl.Count; x++)
			{
				object key = sl.GetKey(x);
				ListItem li = new ListItem (key.ToString(), sl[key].ToString());
				listItemCollection.Add (li);
			}
		}
	}
}
