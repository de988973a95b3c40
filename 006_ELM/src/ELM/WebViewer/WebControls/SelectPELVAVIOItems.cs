using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using ELM.WebViewer.Data;
using ELM.WebViewer.Reports;
using TNTWZLib;


namespace ELM.WebViewer.WebControls
{
	/// <summary>
	/// Summary description for SelectPELVAVIOItems.
	/// </summary>
	public class SelectPELVAVIOItems : System.Web.UI.UserControl
	{
		private int m_nColumns=1;
		protected CheckBoxList m_CheckBoxList;
		
		// must be an an item node that conforms to the schema
		// either in a ItemCollection, or stand-alone
		protected XmlNode m_Items;

		protected XmlNode m_SelectedItems;
		protected ITNTItemCollection m_pITNTItemCollection;
		protected bool m_bOnlyShowSelectedItems=false;
		protected bool m_bHandlingCheckEvent=false;
		protected Session ELMSession;

		public SelectPELVAVIOItems(Session ELMSession)
		{
			this.ELMSession=ELMSession;
			m_CheckBoxList=new CheckBoxList();
			ID="PELVAVIOItems";
		}

		public SelectPELVAVIOItems(Session ELMSession, TNTWZLib.ITNTItemCollection pITNTItemCollection)
		{
			this.ELMSession=ELMSession;
			m_CheckBoxList=new CheckBoxList();
			ID="PELVAVIOItems";
			m_pITNTItemCollection=pITNTItemCollection;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if(m_pITNTItemCollection == null)
				m_pITNTItemCollection=ELMSession.PELVAVIOSession.AgentCollection;
		}

		public Unit Width
		{
			get
			{
				return m_CheckBoxList.Width;
			}
			set
			{
				m_CheckBoxList.Width=value;
			}
		}

		// shows only selected items, does not show any other items
		public bool FilterAvailableOptions
		{
			get
			{
				return m_bOnlyShowSelectedItems;
			}
			set
			{
				m_bOnlyShowSelectedItems=value;				
			}
		}

		public int Columns
		{
			get
			{
				return m_nColumns;
			}
			set
			{
				m_nColumns=value;
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		public XmlNode Items
		{
			get
			{
				return m_Items;
			}
			set
			{
				m_Items=value;
			}
		}

		public XmlNode SelectedItems
		{
			get
			{
				if(null==m_SelectedItems)
				{
					XmlDataDocument doc=new XmlDataDocument();
					doc.LoadXml("<i/>");
					m_SelectedItems=doc.CreateElement("SelectedItems");
				}
				return m_SelectedItems;
			}
			set
			{
				m_SelectedItems=value;
			}
		}
		
		public ITNTItemCollection PELVAVIOItemCollection
		{
			get
			{
				return m_pITNTItemCollection;
			}
			set
			{	m_pITNTItemCollection = value;
			}
		}
		 

		public void ReCreateChildControls()
		{
			Controls.Clear();
			CreateChildControls();
		}

		protected override void CreateChildControls()
		{
			m_CheckBoxList.Attributes["class"]=Attributes["class"];
			m_CheckBoxList.BackColor=Color.Transparent;
			m_CheckBoxList.Items.Clear();
			// This ensures that the width for the CheckBoxList is set, even if the containing table resets it...
			if(m_CheckBoxList.Width.IsEmpty)
				m_CheckBoxList.Width=System.Web.UI.WebControls.Unit.Pixel(400);
			m_CheckBoxList.AutoPostBack=false;
			m_CheckBoxList.SelectedIndexChanged+=new EventHandler(CheckBoxList_SelectedIndexChanged);

			m_CheckBoxList.Style["border-right"]="1 solid black";
			m_CheckBoxList.Style["border-left"]="1 solid black";
			m_CheckBoxList.Style["border-top"]="1 solid black";
			m_CheckBoxList.Style["border-bottom"]="1 solid black";

			Controls.Add(new LiteralControl("<table width=100%><tr><td valign=top width=100%>"));
			Controls.Add(m_CheckBoxList);
			Controls.Add(new LiteralControl("</td></tr></table>"));
		}

		private void CheckBoxList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

	}
}
