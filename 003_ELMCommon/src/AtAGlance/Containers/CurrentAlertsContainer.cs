using System;
using System.Data;
using System.Web;
using System.Windows.Forms;
using CalbeNia.ELM;
using mshtml;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using TNTAELib;
using ELM.Common.Utils;
using System.Data.Odbc;
using TNTCMNLib;
using ELM.Common.Database.PELVAVIOTables;
using System.Data.SqlClient;
using ELM.Common.Database;
using ELM.Common.HTML;

namespace ELM.Common.AtAGlance.Containers
{
  /// <summary>
  /// This class handles rendering the active and closed alerts at a glance
  /// </summary>
  public class CurrentAlertsContainer: RowsetTable
  {
    #region Data Members

    // The ID used to identify this object in its HTML.  Must be unique
    public const string sHTMLObjectID = "CurrentAlertsContainer";

    // this is the string used to store the show value passed along to xsl transform
    public const string CONST_STRING_SHOW_ALERT_TYPE_ATTRIBUTE    = "PELVAVIOShowAlertType";
    public const string CONST_STRING_SHOW_CLOSED_TITLE            = "Current Closed Alerts";
    public const string CONST_STRING_SHOW_OPEN_TITLE              = "Current Open Alerts";
    public const string CONST_STRING_SHOW_ALL_TITLE               = "Current Open and Closed Alerts";
    public const string CONST_STRING_SHOW_DEFAULT_TITLE           = "Current Alerts";
    public const string CONST_STRING_STATUS_OPEN                  = "Open";
    public const string CONST_STRING_STATUS_CLOSED                = "Closed";

    // Constants.
    public const int PELVAVIO_ERROR_TYPE_IMAGE                = 94;
    public const int PELVAVIO_WARNING_TYPE_IMAGE              = 95;
    public const int PELVAVIO_INFORMATION_TYPE_IMAGE          = 96;
    public const int PELVAVIO_AUDIT_SUCCESS_IMAGE             = 97;
    public const int PELVAVIO_AUDIT_FAILURE_IMAGE             = 98;

    
    #region table menu variables

    private TNTAELib.ITNTAgent4 m_pITNTAgent;
    private ToolStripMenuItem   m_pMenuProperties          = null;
    private ToolStripMenuItem   m_pMenuAgentProperties      = null;
    private ToolStripMenuItem   m_pMenuClose                = null;
    private ToolStripMenuItem   m_pMenuCloseAll             = null;
    
    private ToolStripMenuItem   m_pMenuViewClosed           = null;
    private ToolStripMenuItem   m_pMenuViewOpened           = null;
    private ToolStripMenuItem   m_pMenuViewAll              = null;
    private ToolsMenu           m_ToolsMenu;
    private DataTable           m_pdsIndAlerts               = null;
    private Query               m_qIndQuery                  = null;

    #endregion table menu variables

    // which alerts are currently shown
    public CurrentAlertsContainer.ShowAlertType m_ShowAlert;

    #endregion


    #region CurrentAlertsContainer Interface


    public enum ShowAlertType
    {
      Open
      , Closed    
      , All
    };


    #region Properties

    /// <summary>
    /// The data source used by this object to render the HTML.  This data source
    /// is created by object's cache.
    /// <remarks>
    /// Data source is created by object's cache.
    /// </remarks>
    /// </summary>
    public DataTable IndivualAlertsDataSource
    {
      get
      {
        return m_pdsIndAlerts;
      }

      set
      {
        m_pdsIndAlerts = value;
      }
    }

    #region query

    public override string Query 
    {
      get
      {
        string sRetval = string.Empty;

        string sSelect = @"SELECT PELVAVIOType as [{0}]
                    , Count(PELVAVIOType) AS Count
                    , MAX(PELVAVIOTimeGenerated) AS [{1}]
                    , PELVAVIOComputer as [{2}]
                    , PELVAVIOSource  as [{3}]
                    , PELVAVIOEventId as [{4}]
                    , (SELECT TOP 1 s.PELVAVIOMessage
                        FROM 
                           PELVAVIOAlertsView s WITH (NOLOCK)
                        WHERE
                            s.PELVAVIOType=e.PELVAVIOType 
                            AND s.PELVAVIOComputer=e.PELVAVIOComputer 
                            AND s.PELVAVIOSource=e.PELVAVIOSource 
                            AND s.PELVAVIOEventId=e.PELVAVIOEventId
                        ORDER BY s.PELVAVIOTimeGenerated DESC 
                      ) as [{5}]";

        sSelect = string.Format(sSelect
                                  , new object[]
                                    {  
                                      "Type"
                                      , "TimeGenerated"
                                      , "Computer"
                                      , "Source"
                                      , "EventId"
                                      , "Message"
                                    });

        // Status is a virtual key on the view so there is no need to query on it
        // as this is the view that will be called from here
        if (m_ShowAlert == ShowAlertType.All)
        {
          string sStatus = @", CASE PELVAVIOStatus
				                                WHEN 0 then '{0}' 
				                                WHEN 1 then '{1}' 
				                                ELSE 'None'
				                                END AS [{2}] ";

          sStatus = string.Format( sStatus
                                    , CONST_STRING_STATUS_OPEN
                                    , CONST_STRING_STATUS_CLOSED
                                    , "Status");

          sSelect += sStatus; 
        }

        sRetval += sSelect;

        string sFrom = " FROM PELVAVIOAlertsView e WITH (NOLOCK) ";
        
        sRetval += sFrom;

        string sWhere = " WHERE (";
 
        sWhere += @"
                                  PELVAVIOType<>'I' 
                                  AND PELVAVIOType<>'S'";

        sWhere += "\n AND DATEADD (d , 7, PELVAVIOTimeGenerated) > GETDATE() \n";

        string sClosed = @") GROUP BY 
                                          PELVAVIOType
                                        , PELVAVIOComputer
                                        , PELVAVIOSource
                                        , PELVAVIOEventId
                                        ";

        if (m_ShowAlert == ShowAlertType.Open)
        {
          sWhere += "\n AND PELVAVIOStatus=0 \n";
        }
        else if (m_ShowAlert == ShowAlertType.Closed)
        { 
          sWhere += "\n AND PELVAVIOStatus=1 \n";
        }
        else if (m_ShowAlert == ShowAlertType.All)
        {
          sClosed = @") GROUP BY
                                          PELVAVIOStatus 
                                        , PELVAVIOType
                                        , PELVAVIOComputer
                                        , PELVAVIOSource
                                        , PELVAVIOEventId
                                        ";
        }

        if (m_pITNTAgent != null)
        {
          // if we are configured for this agent, then filter to just this agent's logs
          sWhere += string.Format("\n AND PELVAVIOComputer='{0}' \n", EscapeSqlValue(m_pITNTAgent.ItemName));
        }      

        sRetval += sWhere;

        sRetval += sClosed;

        string sOrderBy = @" ORDER BY 
                                        MAX(PELVAVIOTimeGenerated) DESC;";
        
        sRetval += sOrderBy;

        return sRetval;
      }
    }

    #endregion query

    /// <summary>
    /// Override Nodata message 
    /// </summary>
    public override string NoDataMessage
    {
      get {return "No current alerts to report";}
    }

    /// <summary>
    /// Overriding base class's title property of the container
    /// to ensure that the ShowAlert is displayed right.
    /// </summary>
    public override string Title
    {
      get
      {
        string sRetval = string.Empty;

        switch (m_ShowAlert)
        {
          case ShowAlertType.All:
            sRetval = CONST_STRING_SHOW_ALL_TITLE;
            break;

          case ShowAlertType.Closed:
            sRetval = CONST_STRING_SHOW_CLOSED_TITLE;
            break;

          case ShowAlertType.Open:
            sRetval = CONST_STRING_SHOW_OPEN_TITLE;
            break;

          default:
            sRetval = CONST_STRING_SHOW_DEFAULT_TITLE;
            break;
        }

        sRetval = string.Format("<b>{0}</b>", sRetval);

        string sAppend = string.Format(@"<br>The following displays {0} Error, Warning and Failure Alerts that have occurred in the past seven days.", m_ShowAlert.ToString());

        sRetval += sAppend;

        return sRetval;
      }

      set {base.Title = value;}
    }


    /// <summary>
    /// Provides a count of how many open alerts that are being displayed.
    /// This is useful to determine the Close All menu that is shown and whether
    /// Close All should be greyed out.
    /// </summary>
    public int OpenAlertCount
    {
      get
      {
        int iRetval = 0;

        if (DataViewSource != null && DataViewSource.Count > 0)
        {
          DataView oView = new DataView();
          oView = new DataView(DataViewSource.Table, DataViewSource.RowFilter, DataViewSource.Sort, DataViewSource.RowStateFilter);
		  // if we are showing all, then the where clause will only bring back
		  // those records where open and we can get the count - otherwise,
		  // our query was a specific set to either open or closed only and the 
		  // count will be the actual equal to the open count
          if (m_ShowAlert == ShowAlertType.All)
		  {
            oView.RowFilter = string.Format("{0} = '{1}'", "Status", CONST_STRING_STATUS_OPEN);
            iRetval = oView.Count;
		  }
		  else if (m_ShowAlert == ShowAlertType.Open)
		  {
            iRetval = oView.Count;
		  }
        }
        return iRetval;
      }
    }
    #endregion Properties

    #region constructors
    public CurrentAlertsContainer(Session session, ITNTAgent4 pITNTAgent, System.Windows.Forms.WebBrowser browser) : this(session, browser)
    {
      this.m_pITNTAgent = pITNTAgent;
    }
    
    public CurrentAlertsContainer(Session session, System.Windows.Forms.WebBrowser browser): base(session, browser, sHTMLObjectID)
    {
      OnContextMenu += new HtmlObject.HtmlObjectEvent(OnContextMenu_CurrentAlertsContainer);
    }

    #endregion constructors


    #region Methods
    /// <summary>
    /// RenderTableContainer is responsible for rendering the container to the HTML
    /// window.
    /// </summary>
    public override void RenderTable()
    {
        base.RenderTable();

        if (Element != null)
        {
          Element.setAttribute(CONST_STRING_SHOW_ALERT_TYPE_ATTRIBUTE, m_ShowAlert.ToString(), 0);
        }
    }   

    /// <summary>
    /// This method is used to instantiate the context menu that is displayed
    /// whenever a user right clicks for it.  Intercept it and build the menu
    /// if it's a match.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected override void CreateRowsetTableMenu(object sender, System.EventArgs e)
    {
      #region Agent menu(s)
      
      #region agent properties
      m_pMenuAgentProperties = new ToolStripMenuItem("Agent Properties");
      if (m_pITNTAgent == null)
      {
        ContextMenuStrip.Items.Add(m_pMenuAgentProperties);
      }
      
      m_pMenuProperties = new ToolStripMenuItem("Properties...", null, new EventHandler(OnAgentProperties));
      m_pMenuAgentProperties.DropDownItems.Add(m_pMenuProperties);
      
      m_pMenuAgentProperties.DropDownItems.Add(new ToolStripSeparator());
      m_ToolsMenu = new ELM.Common.Utils.ToolsMenu();
      m_ToolsMenu.AddMenuItems(m_pMenuAgentProperties);
      #endregion agent properties
      #endregion Agent menu(s)
      
      #region other menu items
      // add the seperator
      if (m_pITNTAgent == null)
      {
        ContextMenuStrip.Items.Add(new ToolStripSeparator());
      }


      #region View
      ToolStripMenuItem oViewMenu = new ToolStripMenuItem("View");
      ContextMenuStrip.Items.Add(oViewMenu);
      
      m_pMenuViewOpened = new ToolStripMenuItem("Opened", null, new EventHandler(OnViewOpened));
      oViewMenu.DropDownItems.Add(m_pMenuViewOpened);
      
      m_pMenuViewClosed = new ToolStripMenuItem(CONST_STRING_STATUS_CLOSED, null, new EventHandler(OnViewClosed));
      oViewMenu.DropDownItems.Add(m_pMenuViewClosed);

      // add the seperator
      oViewMenu.DropDownItems.Add(new ToolStripSeparator());

      m_pMenuViewAll = new ToolStripMenuItem("All", null, new EventHandler(OnViewAll));
      oViewMenu.DropDownItems.Add(m_pMenuViewAll);
      #endregion View
      
      // add the seperator
      ContextMenuStrip.Items.Add(new ToolStripSeparator());

      m_pMenuClose = new ToolStripMenuItem("Close Alert",null, new EventHandler(OnCloseAlert));
      ContextMenuStrip.Items.Add(m_pMenuClose);

      m_pMenuCloseAll = new ToolStripMenuItem("Close All Alerts", null, new EventHandler(OnCloseAllAlerts));
      ContextMenuStrip.Items.Add(m_pMenuCloseAll);
      #endregion other menu items
    }


    /// <summary>
    /// This event handler is invoked everytime that a user right clicks
    /// on anywhere inside the document object.  We need to determine what
    /// region of the Document they right clicked on and build a new menu accordingly.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnContextMenu_CurrentAlertsContainer(object sender, IHTMLEventObj e)
    {
      bool bRetval = false;

      try
      {
        object oComputer = null;
        
        if(m_pIHTMLTableRowSelected != null)
        {
          bRetval = GetColumnValueFromSpecificRow(m_pIHTMLTableRowSelected.rowIndex-1, "Computer", ref oComputer);
        }
        if(bRetval)
        {
          m_ToolsMenu.AgentName = oComputer.ToString();
        }
       
        m_pMenuProperties.Enabled       = false;
        m_pMenuAgentProperties.Enabled  = false;
        m_pMenuClose.Enabled            = false;
        m_pMenuCloseAll.Enabled         = false;
        
        if(bRetval)
        {
          m_pMenuAgentProperties.Enabled  = m_ToolsMenu.Enabled;
          m_pMenuProperties.Enabled       = m_ToolsMenu.Enabled;
        }

        if(!this.Session.IsReadOnly)
        {
          // show the close alert menu
          if (m_ShowAlert == ShowAlertType.Open && RowCount>0)
          {
            m_pMenuClose.Enabled = true;
          }
          else if (m_ShowAlert == ShowAlertType.All && RowCount>0)
          {
            object oStatus = null;
            if (m_pIHTMLTableRowSelected==null)
            {
              bRetval = false;
            }
            else
            {
              bRetval = GetColumnValueFromSpecificRow(m_pIHTMLTableRowSelected.rowIndex-1, "Status", ref oStatus);
            }

            if (bRetval && oStatus.ToString().Trim() == CONST_STRING_STATUS_OPEN)
            {
              m_pMenuClose.Enabled = true;
            }
          }

          if(OpenAlertCount>0)
          {
            m_pMenuCloseAll.Enabled         = true;
          }
        }

        // reset our settings
        switch (m_ShowAlert)
        {
          // set both view options to enabled
          case ShowAlertType.All:
            m_pMenuViewClosed.Enabled = true;
            m_pMenuViewClosed.Checked = false;
            m_pMenuViewOpened.Enabled = true;
            m_pMenuViewOpened.Checked = false;
            m_pMenuViewAll.Enabled = false;
            m_pMenuViewAll.Checked = true;
            break;

          // only keep the closed one enabled and checked
          case ShowAlertType.Closed:
            m_pMenuViewClosed.Enabled = false;
            m_pMenuViewClosed.Checked = true;
            m_pMenuViewOpened.Enabled = true;
            m_pMenuViewOpened.Checked = false;
            m_pMenuViewAll.Enabled = true;
            m_pMenuViewAll.Checked = false;
            break;

          // only keep the Opened one enabled and checked
          case ShowAlertType.Open:
            m_pMenuViewClosed.Enabled = true;
            m_pMenuViewClosed.Checked = false;
            m_pMenuViewOpened.Enabled = false;
            m_pMenuViewOpened.Checked = true;
            m_pMenuViewAll.Enabled = true;
            m_pMenuViewAll.Checked = false;
            break;
        }
      }
      catch
      {
        bRetval = false;
      }

    }


    /// <summary>
    /// This method sets the container into ShowOpen mode and then 
    /// refreshes data from the database and display it on the html page..
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnViewOpened(object sender, System.EventArgs e)
    {
      m_ShowAlert = ShowAlertType.Open;

      ClearCache();

      Refresh();
    }


    /// <summary>
    /// This method sets the container into ShowClosed mode and then 
    /// refreshes data from the database and display it on the html page.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnViewClosed(object sender, System.EventArgs e)
    {
      m_ShowAlert = ShowAlertType.Closed;

      ClearCache();

      Refresh();
    }


    /// <summary>
    /// This method sets the container into ShowAll mode and then 
    /// refreshes data from the database and display it on the html page.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnViewAll(object sender, System.EventArgs e)
    {
      m_ShowAlert = ShowAlertType.All;

      ClearCache();

      Refresh();
    }

    /// <summary>
    /// Builds the query returning the latest individual alerts that make up
    /// the grouped alert at the given row of the data source.
    /// </summary>
    /// <param name="iCurrentlySelectedIndex"></param>
    /// <param name="sQuery"></param>
    /// <returns></returns>
    private bool GetIndividualAlertQuery(int iCurrentlySelectedIndex, ref string sQuery)
    {
      if (iCurrentlySelectedIndex < 0)
      {
        return false;
      }

      bool bRetval = true;

      try
      {
        DataRow oRow = null;

        if (bRetval)
        {
          oRow = DataViewSource.Table.Rows[iCurrentlySelectedIndex];
        }

        if (oRow == null)
        {
          bRetval = false;
        }

        PELVAVIOAlerts oAlert = null;

        if (bRetval)
        {
          oAlert = new PELVAVIOAlerts(oRow);
        }

        if (oAlert == null)
        {
          bRetval = false;
        }

        if (bRetval)
        {
          sQuery = @"SELECT TOP 200 * 
                          
                           FROM
                            PELVAVIOAlerts

                           WHERE    
                             PELVAVIOType = '{0}'
                             AND PELVAVIOComputer = '{1}'
                             AND PELVAVIOSource  = '{2}'
                             AND PELVAVIOEventId = '{3}'
                             AND DATEADD (d , 7, PELVAVIOTimeGenerated) > GETDATE()                             
                           ORDER BY 
                             PELVAVIOTimeGenerated DESC";

          sQuery = string.Format(sQuery
                                   , new object[]
                                     {
                                       EscapeSqlValue(oAlert.PELVAVIOType)
                                       , EscapeSqlValue(oAlert.PELVAVIOComputer)
                                       , EscapeSqlValue(oAlert.PELVAVIOSource)
                                       , EscapeSqlValue(oAlert.PELVAVIOEventID.ToString())
                                     });
        }
      }
      catch (Exception ex)
      {
        bRetval = false;

        using (PELVAVIOTrace oTrace = new PELVAVIOTrace(GetType(), "GetIndividualAlertQuery"))
        {
          oTrace.TraceException(ex);
        }
      }

      return bRetval;
    }

    /// <summary>
    /// Doubles single quotes so a value can be placed inside a quoted SQL literal.
    /// </summary>
    /// <param name="oValue"></param>
    /// <returns></returns>
    private static string EscapeSqlValue(object oValue)
    {
      if (oValue == null)
      {
        return string.Empty;
      }

      return oValue.ToString().Replace("'", "''");
    }

    #region Closing Alerts

    /// <summary>
    /// Given a where clause, this method will close those alerts in the 
    /// Alert Dispatcher.
    /// </summary>
    /// <param name="sWhereClause"></param>
    protected bool CloseAlerts(string sWhereClause)
    {
       if (sWhereClause.Trim() == string.Empty)
       {
         return false;
       }

       if (Session.ITNTSession.AlertView == null)
       {
         return false;
       }

       bool bRetval = true;
       
       #region MODIFYING ALERTS
        try
        {        
          // select all of the alerts that match our where clause and then close them
          int iProps = 4194358;

          TNTCMNLib.ITNTItem iitem = null;

          if (bRetval)
          {
             iitem = Session.ITNTSession.AlertView;
          }

          if (bRetval)
          {
            iitem.set_Properties(iProps, sWhereClause);
          }

          Refresh();
        }
        catch (Exception ex)
        {
          bRetval = false;

          using (PELVAVIOTrace oTrace = new PELVAVIOTrace(GetType(), "CloseAlerts"))
          {
            oTrace.TraceException(ex);
          }

          MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion
       return bRetval;
    }

    /// <summary>
    /// This method is called when the user wishes to close the currently
    /// selected alert.  It finds the alert and passes that to the routine
    /// where it actually handles the closing.
    /// </summary>
    /// <returns></returns>
    public bool CloseCurrentlySelectedAlert()
    {
      if (m_pIHTMLTableRowSelected == null)  
      {
        return false;
      }
      bool bRetval = true;

      try
      {
        object oType = string.Empty;

        if (m_pIHTMLTableRowSelected == null)
        {
          bRetval = false;
        }

        if (bRetval)
        {
          bRetval = GetColumnValueFromSpecificRow(m_pIHTMLTableRowSelected.rowIndex - 1, "Type", ref oType);
        }

        object oComputer = string.Empty;

        if (bRetval)
        {
          bRetval = GetColumnValueFromSpecificRow(m_pIHTMLTableRowSelected.rowIndex - 1, "Computer", ref oComputer);
        }

        object oEventID = string.Empty;
        if (bRetval)
        {
          bRetval = GetColumnValueFromSpecificRow(m_pIHTMLTableRowSelected.rowIndex - 1, "EventId", ref oEventID);
        }

        object oSource = string.Empty;
        if (bRetval)
        {
          bRetval = GetColumnValueFromSpecificRow(m_pIHTMLTableRowSelected.rowIndex - 1, "Source", ref oSource);
        }

        string sWhereClause = string.Empty;

        if (bRetval)
        {
          sWhereClause = string.Format("PELVAVIOStatus=1 \u001ATNTType='{0}' \n AND PELVAVIOComputer='{1}' \nAND PELVAVIOEventId={2} \nAND PELVAVIOSource='{3}' \u001A"
                                         , EscapeSqlValue(oType)
                                         , EscapeSqlValue(oComputer)
                                         , oEventID.ToString()
                                         , EscapeSqlValue(oSource));
        }

        if (bRetval)
        {
          bRetval = CloseAlerts(sWhereClause);
        }
      }
      catch
      {
        bRetval = false;
      }

      return bRetval;
    }
    
    /// <summary>
    /// This method is called when the user chooses Close from the menu
    /// to close the currently selected alert.  
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCloseAlert(object sender, System.EventArgs e)
    {
       CloseCurrentlySelectedAlert();
    }

    /// <summary>
    /// This method is called when a user chooses close all open alerts
    /// </summary>
    /// <returns></returns>
    public bool CloseAllOpenAlerts()
    {
      // close all open alerts, there is no really specific computer,
      // so the where clause is the same as the others
      bool bRetval = true;
      try
      {
        DialogResult oDialogResult = MessageBox.Show("Are you sure you want to close all open alerts?", "Verify", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        
        if(oDialogResult == DialogResult.Yes)
        {
          string sWhereClause = "PELVAVIOStatus=1 \u001A";

          if (m_pITNTAgent != null)
          {
            // if we are configured for this agent, then filter to just this agent's logs
            sWhereClause += string.Format("PELVAVIOStatus=0 AND PELVAVIOComputer='{0}' \u001A"
                                            , EscapeSqlValue(m_pITNTAgent.ItemName));
          }


          if (bRetval)
          {
            bRetval = CloseAlerts(sWhereClause);
          }
        } 
      }
      catch(Exception ex)
      {
        MessageBox.Show(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        bRetval = false;
      }


      return bRetval;
    }

    /// <summary>
    /// This method is called when a user chooses the close all open
    /// alerts option.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCloseAllAlerts(object sender, System.EventArgs e)
    {
      CloseAllOpenAlerts();            
    }
    #endregion Closing Alerts
    #region properties

    /// <summary>
    /// This method is called when the user right clickes on the 
    /// alert in the currently selected row and then chooses Properties.
    /// The agent details or the properties are accessed from the
    /// Computer column (only when the agent is unknown)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnAgentProperties(object sender, System.EventArgs e)
    {
      if(Session == null || Session.ITNTSession == null  || Session.ITNTSession.AgentCollection == null) 
      {
        return;
      }

      if(m_pIHTMLTableRowSelected == null) 
      {
        return;
      }

      try
      {
        object oComputer = string.Empty;
        
        GetColumnValueFromSpecificRow(m_pIHTMLTableRowSelected.rowIndex-1, "Computer", ref oComputer);

        System.Threading.Thread.Sleep(500);

        ITNTItemCollection     iItemsCollection                 = Session.ITNTSession.AgentCollection;
        ITNTItem               iAgent                           = iItemsCollection[oComputer];
        
        Session.DoWizardEditItem(iAgent);
      }
      catch(Exception ex)
      {
        MessageBox.Show(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    #endregion properties
    #endregion Methods
    #endregion
  }
}
