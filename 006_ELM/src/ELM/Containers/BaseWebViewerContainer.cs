#region Using Directives

using System;
using System.Xml.Xsl;
using System.Xml;
using System.IO;
using ELM.Resources;
using ELM.Common.Database;
using ELM.Common.HTML;
using CalbeNia.ELM;
using TNTRELib;
using TNTWZLib;

#endregion

namespace ELM.Containers
{
    public class BaseWebViewerContainer
    {
        #region Constants

        public const string CONST_ERROR_MESSAGE_EXECUTING_QUERY = @"There was an error when attempting to query the database.";	//Error issued when failing to query the database

        public const string CONST_ERROR_MESSAGE_GENERAL = @"An error occurred and we are unable to display this container..";		//Generic Error issued when something unexpected happens

        #endregion Constants

        #region Members
        //Default the container 'Title' to empty string
        private string m_psTitle = System.String.Empty;

        //All containers will be collapsable to begin with
        private bool m_pbAllowCollapseExpand = true;

        //Default the container description to empty string
        private string m_psDescription = System.String.Empty;

        /// <summary>
		/// container's Xml set by the user
		/// </summary>
		private string m_psXml = System.String.Empty;

		/// <summary>
		/// -1 Denotes the query hasn't been executed
		/// </summary>
		private long m_pnRecordCount = -1;

		/// <summary>
		/// Empty unless someone sets it directly
		/// or SpanID is called
		/// </summary>
		private string m_psSpanID = System.String.Empty;

		/// <summary>
		/// Raw Html text set by the user
		/// </summary>
		private string m_psExplicitInnerHtml = System.String.Empty;

        /// <summary>
        /// Type of this container
        /// </summary>
		WebViewerContainerType m_peContainerType;

        /// <summary>
        /// Display status of this container
        /// </summary>
		WebVeiwerDisplayStatus m_peDisplayStatus;
        
        /// <summary>
        /// DIV ID of container
        /// </summary>
        private string m_psContainerDIVID = System.String.Empty;

        /// <summary>
        /// True if the container will be 
        /// loaded in a collapsed manner when expanding
        /// and collapsing are allowed
        /// </summary>
        private bool m_pbLoadAsCollapsed = false;

        /// <summary>
        /// SQL Query of this container
        /// </summary>
        private string m_psSQLQuery = System.String.Empty;

        /// <summary>
        /// True if an error has been set or if an error occurred
        /// during population of this container
        /// </summary>
        private bool m_pbHasError = false;

        ITNTSession3 m_ppITNTSession3;

        ITNTDatabase3 m_ppITNTDatabase3;

        #endregion Members

        #region Protected properties
       
        /// <summary>
        /// Used for 'SQL' containers, will be null if none has been set yet
        /// </summary>
        protected TNTWZLib.ITNTSession3 ELMSession
        {
            get
            {
                return this.m_ppITNTSession3;
            }
        }

        /// <summary>
        /// Used for 'SQL' containers, will be null if none has been set yet
        /// </summary>
        protected TNTRELib.ITNTDatabase3 ELMDatabase
        {
            get
            {
                return this.m_ppITNTDatabase3;
            }
        }

        #endregion Protected properties

        #region Public properties

        /// <summary>
		/// Place a title on this container
		/// </summary>
		public virtual string Title
		{
			get{ return m_psTitle;}
			set
            {
                m_psTitle = value;
            }

		}//end Title get/set

        /// <summary>
        /// Set this property to True if Expanding and Collapsing behavior is expected
        /// </summary>
        public virtual bool AllowCollapseExpand
        {
            get { return m_pbAllowCollapseExpand; }
            set { m_pbAllowCollapseExpand = value; }
        }

        /// <summary>
		/// Place a description on this container
		/// </summary>
		public virtual string Description
		{
			get{ return m_psDescription;}
			set
            {
                m_psDescription = value;
            }
		}//end Description get/set

        /// <summary>
		/// Message shown when this container has no data
		/// </summary>
		public virtual string EmptyMessage
		{
			get
            {
                return "No data to report.";
            }
		}//end EmptyMessage get

		/// <summary>
		/// xml
		/// </summary>
		virtual protected string Xml
		{
			get{ return m_psXml;}
			set
            {
                m_psXml = value;
            }
		}//end xml get/set

        /// <summary>
		/// RecordCount
		/// </summary>
		virtual protected long RecordCount
		{
			get{ return m_pnRecordCount;}
			set
            {
                m_pnRecordCount = value;
            }
		}//end RecordCount get/set

        /// <summary>
		/// SpanID
		/// </summary>
		virtual public string SpanID
		{
			get
			{
				if(m_psSpanID == String.Empty)
				{
					m_psSpanID = GetSpanID();
				}
				return m_psSpanID;

			}
		}//end SpanID

		/// <summary>
		/// Raw Html text set by the user
		/// </summary>
		public virtual string ExplicitInnerHtml
		{
			get{ return m_psExplicitInnerHtml;}
			set
            {
                m_psExplicitInnerHtml = value;

            }
		}//end Raw Html text set by the user

        /// <summary>
		/// ContainerType
		/// </summary>
		virtual protected WebViewerContainerType ContainerType
		{
			get{ return m_peContainerType;}
			set
            {
                m_peContainerType = value;
            }
		}//end ContainerType get/set

        /// <summary>
		/// DisplayStatus
		/// </summary>
		public virtual WebVeiwerDisplayStatus DisplayStatus
		{
			get{ return m_peDisplayStatus;}
			set{ m_peDisplayStatus = value;}
		}//end DisplayStatus get/set

        /// <summary>
        /// Returns the DIV ID given to this container
        /// </summary>
        public virtual string ContainerDivID
        {
            get { return m_psContainerDIVID; }
        }//end get ContainerDivID

        /// <summary>
        /// True if the container will be 
        /// loaded in a collapsed manner when expanding
        /// and collapsing are allowed
        /// </summary>
        public virtual bool LoadAsCollapsed
        {
            get { return m_pbLoadAsCollapsed; }
            set { m_pbLoadAsCollapsed = value; }
        }

        /// <summary>
        /// SQL Query of this container
        /// </summary>
        public virtual string SQLQuery
        {
            get { return m_psSQLQuery; }
            set { m_psSQLQuery = value; }
        }

        /// <summary>
        /// True if an error has been set or if an error occurred
        /// during population of this container
        /// </summary>
        protected virtual bool HasError
        {
            get
            { 
                return this.m_pbHasError;
            }
        }

        /// <summary>
        /// True if this container has no content to display
        /// </summary>
        protected virtual bool IsEmpty
        {
            get
            {
                bool bIsEmpty = false;
                if (ContainerType == WebViewerContainerType.Html)
                {
                    bIsEmpty = (ExplicitInnerHtml.Trim() == string.Empty);
                }
                else if (ContainerType == WebViewerContainerType.SQL)
                {
                    bIsEmpty = (RecordCount == 0);
                }
                else if (ContainerType == WebViewerContainerType.XML)
                {
                    bIsEmpty = (Xml.Trim() == string.Empty);
                }
                return bIsEmpty;
            }
        }

        #endregion Public properties

		#region Constructors

		/// <summary>
		/// Simple Constructor
		/// </summary>
		public BaseWebViewerContainer()
		{
		}

		/// <summary>
		/// Constructor that explicitly supplies this container's title 
		/// and the inner html of this container
		/// </summary>
		/// <param name="sTitle"></param>
		public BaseWebViewerContainer(string sTitle, string sInnerHtml)
		{
			Title = sTitle;
			ExplicitInnerHtml = sInnerHtml;
            ContainerType = WebViewerContainerType.Html;

		}//end constructor

        #endregion Constructors

        #region Methods used to massage text so it will look appealing

        public static string GetShowHideScriptForHeading()
		{
			return "\t"+@"<script>
   <!--
		function fnShowHide(objData,objHideDetails,objShowDetails)
		{{
			try {{
			if( objData.style.display != 'none' )
			{{
		        objData.style.display = 'none';
				objHideDetails.style.display = 'none';
				objShowDetails.style.display = 'inline';
		    }}
			else
			{{
		        objData.style.display = 'inline';
				objHideDetails.style.display = 'inline';
				objShowDetails.style.display = 'none';
			}}
			}}
			catch(e) {{
				window.alert(e.description);
			}}
		}}
       function fnShowHelp(sUrl)
       {{
           try
           {{
             window.showHelp(sUrl);
               event.returnValue = false;
            }}
            catch(e) {{}}
        }}
	-->
   </script>
";
		}	//end GetShowHideScriptForHeading

        public static string GetDisplayHideSpanHtml(bool bLoadCollapsed, string sSpanID, string sInnerHtml)
		{
			string sCollapseOrExpand = String.Empty;
			if(bLoadCollapsed)
				sCollapseOrExpand = @"display:none";
			else
				sCollapseOrExpand = @"display:inline";

            string fmt = @"<span id={0} style='{1}'> 
     {2} 
</span>";

            string sInnerSpanHtml = string.Format(fmt, sSpanID, sCollapseOrExpand, sInnerHtml );

			return sInnerSpanHtml;
		}//end GetDisplayHideSpanHtml

        public static string GetContainOuterTableHtml(string sInnerHtml)
        {
            string sFmt =
                @"<TABLE class='listview'width='98%'>
                                <TR>
                                    <TD>
                                        {0}
                                    </TD>
                                </TR>
                            </TABLE>";

            return String.Format(sFmt, sInnerHtml);

        }//end GetContainOuterTableHtml

        public static string GetMessageTableHtml(WebVeiwerDisplayStatus eDisplayStatus, string sInnerHtml)
		{
			string sImageHtml = string.Empty;
			InternalGetDisplayStatusImageHtml(eDisplayStatus, out sImageHtml);
            string fmt = @"<CENTER><TABLE style='border: solid 0 transparent;'>
                                <TR>
                                    <TD style='border: solid 0 transparent;'>
                                        {0}
                                    </TD>
                                    <TD style='border: solid 0 transparent;'>
                                        {1}
                                    </TD>
                                </TR>
                            </TABLE></CENTER>";
            return string.Format(fmt, sImageHtml, sInnerHtml);
		}//end GetMessageTableHtml

        #endregion end Methods use to massage text so it will look appealing

        #region Public methods that will be used to allow derived container to become instantiated

        /// <summary>
        /// Gets this container's complete Html.  
        /// This method finds the content Html as well as the title Html
        /// and it returns it as one big string
        /// </summary>
        /// <param name="sHtml"></param>
        /// <returns>true if able to get complete Html</returns>
        public bool GetContainerHtml(out string sHtml)
        {
            return GetContainerHtml(string.Empty, out sHtml);
        }

        /// <summary>
        /// Gets this container's complete Html.  
        /// This method finds the content Html as well as the title Html
        /// and it returns it as one big string.
        /// This method requires a full path to the XSLT file in case Xml exists
        /// for this container.
        /// </summary>
        /// <param name="sXsltFullFolderPath"></param>
        /// <param name="sHtml"></param>
        /// <returns></returns>
        public bool GetContainerHtml(string sXsltFullFolderPath, out string sHtml)
        {
            sHtml = string.Empty;
            bool bRetVal = true;
            try
            {
                string sHtmlTemplate = string.Empty;
                sHtmlTemplate += string.Format("\n\n<DIV ID='{0}'>\n\n", this.ContainerDivID);

                string sInnerHtml = string.Empty;
                if (bRetVal)
                {
                    bRetVal = InternalGetContainerHtml(sXsltFullFolderPath, out sInnerHtml);
                }
                if (bRetVal)
                {
                    sHtmlTemplate += sInnerHtml;
                }
                sHtmlTemplate += "\n\n</DIV>\n\n";

                if (bRetVal)
                {
                    sHtml = sHtmlTemplate;
                }
            }
            catch (Exception e)
            {
                using (PELVAVIOTrace objTrace = new PELVAVIOTrace(this.GetType(), "GetContainerHtml"))
                {
                    objTrace.TraceException(e);
                }
                bRetVal = false;
            }

            return bRetVal;
        }//end GetContainerHtml

        #endregion end Public methods that will be used to allow derived container to become instantiated


        #region Methods that might be over ridden by derived containers 

        /// <summary>
        /// Gets this container's complete Html.  This method
        /// is called from outside the container, and it does
        /// not allow any checks before Html generating process, such as
        /// Gathering of records needs to be done before container contents
        /// Html is generated.
        /// 
        /// This method finds the content Html as well as the title Html
        /// and it returns it as one big string.
        /// If Xml exists for this container this method also requires a full path 
        /// to the XSLT file in case Xml exists
        /// for this container.
        /// </summary>
        /// <param name="sXsltFullFolderPath"></param>
        /// <param name="sHtml"></param>
        /// <returns></returns>
        protected virtual bool InternalGetContainerHtml(string sXsltFullFolderPath, out string sHtml)
        {
            sHtml = string.Empty;
            bool bRetVal = true;
            try
            {
                InternalPopulateNecessaryProperties();

                string sHtmlTemplate = string.Empty;

                //Get container's inner Html
                string sInnerHtml = string.Empty;
                if (bRetVal)
                {
                    bRetVal = InternalGetHeadingHtml(out sInnerHtml);
                }
                if (bRetVal)
                {
                    sHtmlTemplate += sInnerHtml;
                }

                //Get container's contents
                //Such as an HTML string or XML to be transformed, or SQL Query
                string sContentsHtml = string.Empty;
                if (bRetVal)
                {
                    bRetVal = InternalGetContentsHtml(sXsltFullFolderPath, out sContentsHtml);
                    if (bRetVal)
                    {
                        sHtmlTemplate += sContentsHtml;
                    }
                }


                if (bRetVal)
                {
                    sHtml = sHtmlTemplate;
                }
            }
            catch (Exception e)
            {
                using (PELVAVIOTrace objTrace = new PELVAVIOTrace(this.GetType(), "InternalGetContainerHtml"))
                {
                    objTrace.TraceException(e);
                }
                bRetVal = false;
            }

            return bRetVal;
        }//end InternalGetContainerHtml

        /// <summary>
        /// This method will populate this container with XML if the ContainerType == WebViewerContainerType.SQL
        /// It is then up to the consumer of this class to get the resulting XML
        /// and run a transform on it to get the html
        /// </summary>
        /// <returns>populates this container with necessary data</returns>
        protected virtual bool InternalPopulateNecessaryProperties()
        {
            bool bRetVal = true;
            try
            {
                if (ContainerType == WebViewerContainerType.SQL)
                {
                    InternalGetRecordsFromQuery();
                }
            }
            catch (Exception)
            {
                bRetVal = false;
            }
            return bRetVal;
        }//end InternalPopulateNecessaryProperties

        /// <summary>
        /// Explicitly places an html error message in this container when
        /// no records are returned from the query.
        /// Sets the Container type to WebViewerContainerType.Html.  Sets the 
        /// ExplicitInnerHtml to the error message
        /// </summary>
        /// <returns></returns>
        protected virtual bool InternalSetNoRecordsReturned()
        {
            bool bRetVal = true;
            try
            {
                string sErrorHtml = string.Empty;
                sErrorHtml = HtmlObject.GetTextParagraphHtml(EmptyMessage);
                sErrorHtml = GetMessageTableHtml(WebVeiwerDisplayStatus.Informational, sErrorHtml);

                ExplicitInnerHtml = sErrorHtml;
                ContainerType = WebViewerContainerType.Html;
            }
            catch (Exception e)
            {
                using (PELVAVIOTrace objTrace = new PELVAVIOTrace(this.GetType(), "InternalDisplayNoRecordsReturned"))
                {
                    objTrace.TraceException(e);
                }
                bRetVal = false;
            }
            return bRetVal;
        }//end InternalSetNoRecordsReturned

        /// <summary>
        /// This containers contents 
        /// Such as an HTML string or XML to be transformed, or SQL Query
        /// </summary>
        /// <param name="sXsltFullFolderPath"></param>
        /// <param name="sHtml"></param>
        /// <returns></returns>
        protected virtual bool InternalGetContentsHtml(string sXsltFullFolderPath, out string sHtml)
        {
            sHtml = string.Empty;
            bool bRetVal = true;
            try
            {
                string sContentsHtml = string.Empty;
                sContentsHtml += string.Format("<!-- Begin section: {0} -->\n", Title);

                if (HasError == false && IsEmpty)
                {
                    bRetVal = InternalSetNoRecordsReturned();
                }

                if (bRetVal)
                {
                    if (ContainerType == WebViewerContainerType.XML ||
                        ContainerType == WebViewerContainerType.SQL)
                    {
                        bRetVal = InternalTransformXml(sXsltFullFolderPath, out sContentsHtml);
                    }
                    else if (ContainerType == WebViewerContainerType.Html)
                    {
                        sContentsHtml = ExplicitInnerHtml;
                    }
                }

                //Contain in table
                sContentsHtml = GetContainOuterTableHtml(sContentsHtml);

                //Contain in span to hide
                if (AllowCollapseExpand == true)
                {
                    sContentsHtml = BaseWebViewerContainer.GetDisplayHideSpanHtml(LoadAsCollapsed, this.SpanID, sContentsHtml);
                }

                sContentsHtml += string.Format("\n\n<!-- End section {0} -->", Title);

                if (bRetVal)
                {
                    sHtml = sContentsHtml;
                }
            }
            catch (Exception e)
            {
                using (PELVAVIOTrace objTrace = new PELVAVIOTrace(this.GetType(), "InternalGetContentsHtml"))
                {
                    objTrace.TraceException(e);
                }
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// If the container type is SQL, this method takes the Xml returned from the 
        /// query and attempts to transform it using the Xslt at the location
        /// found at sXsltFullFolder path.  If the Xslt transformed successfully
        /// sHtml will be set to the transformed text
        /// </summary>
        /// <param name="sXsltFullFolderPath"></param>
        /// <param name="sHtml"></param>
        /// <returns></returns>
        protected bool InternalTransformXml(string sXsltFullFolderPath, out string sHtml)
        {
            sHtml = string.Empty;
            if (sXsltFullFolderPath.Trim() == string.Empty)
            {
                return false;
            }

            bool bRetVal = true;
            try
            {
                string sContentsHtml = string.Empty;
                if(this.Xml.Trim() != string.Empty)
                {
                    XmlDocument thisDoc = new XmlDocument();
                    thisDoc.XmlResolver = null;
                    thisDoc.LoadXml(Xml);

                    if (thisDoc.SelectSingleNode(@"/*") != null)
                    {
                        XslTransform thisXslTransform = new XslTransform();
                        thisXslTransform.Load(sXsltFullFolderPath);

                        sContentsHtml += string.Format("<!-- xslt: {0} -->", sXsltFullFolderPath);

                        StringWriter objTextWriter = new StringWriter();
                        thisXslTransform.Transform(thisDoc, null, objTextWriter, null);
                        sContentsHtml += objTextWriter.ToString();
                    }
                }
                if (bRetVal)
                {
                    sHtml = sContentsHtml;
                }
            }
            catch(Exception e)
            {
                using (PELVAVIOTrace objTrace = new PELVAVIOTrace(this.GetType(), "InternalTransformXml"))
                {
                    objTrace.TraceException(e);
                }
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// This will return the heading Html.  If Title is empty string, the empty string will be returned into sHTML
        /// If AllowCollapseExpand is false, no expanding or collapsing
        /// functionality will be available
        /// </summary>
        /// <param name="sHtml"></param>
        /// <returns></returns>
        protected bool InternalGetHeadingHtml(out string sHtml)
        {
            sHtml = string.Empty;
            if (Title == string.Empty)
            {
                return true;
            }

            bool bRetVal = true;

            string sCustomMenuHtml = string.Empty;

            try
            {
                string sHideID = string.Empty;
                string sShowID = string.Empty;
                sCustomMenuHtml += "<br><table class='TNTROWSET'width='98%'>";

                if (AllowCollapseExpand == true)
                {
                    sHideID = BaseWebViewerContainer.GetSpanID();
                    sShowID = BaseWebViewerContainer.GetSpanID();
                    sCustomMenuHtml += string.Format("<tr class='Highlight' onclick='fnShowHide({0},{1},{2})' style='cursor:hand' title='Click here to view the details.'>", 
                        this.SpanID, sShowID, sHideID);
                }
                else
                {
                    sCustomMenuHtml += @"<tr class='Highlight'>";
                }

                sCustomMenuHtml += string.Format("<td><B>{0}</B>\n<BR>\n{1}", Title, Description);

                if (AllowCollapseExpand == true)
                {
                    string sHide = string.Format(@"<IMG src='{0}'>", "images/collapse.gif");
                    string sShow = string.Format(@"<IMG src='{0}'>", "images/expand.gif");

                    sCustomMenuHtml += string.Format("</td><td id='{0}' align='right' noWrap='true' style='display:{2};cursor:pointer;' >{1}",
                        sHideID, sShow, LoadAsCollapsed ? "inline" : "none");

                    sCustomMenuHtml += string.Format("</td><td id='{0}' align='right' style='{2}cursor:pointer;'>{1}",
                        sShowID, sHide, LoadAsCollapsed ? "display:none;" : string.Empty);
                }

                sCustomMenuHtml += "</td></tr></table>\n";

                if (bRetVal)
                {
                    sHtml = sCustomMenuHtml;
                }
            }
            catch (Exception e)
            {
                using (PELVAVIOTrace objTrace = new PELVAVIOTrace(this.GetType(), "InternalGetHeadingHtml"))
                {
                    objTrace.TraceException(e);
                }
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Gets the image Html matching the given display status
        /// </summary>
        /// <param name="enumStatus"></param>
        /// <param name="sImageHtml"></param>
        /// <returns></returns>
        protected static bool InternalGetDisplayStatusImageHtml(WebVeiwerDisplayStatus enumStatus, out string sImageHtml)
        {
            sImageHtml = string.Empty;
            bool bRetVal = true;
            try
            {
                switch (enumStatus)
                {
                    case WebVeiwerDisplayStatus.Informational:
                        sImageHtml += string.Format("<img border=0  src='images/I_eventinformational_ne.ico' style='margin:0; margin-right:2'>");
                        break;
                    case WebVeiwerDisplayStatus.Warning:
                        sImageHtml += string.Format("<img border=0  src='images/I_eventwarning_ne.ico' style='margin:0; margin-right:2'>");
                        break;
                    case WebVeiwerDisplayStatus.Error:
                        sImageHtml += string.Format("<img border=0  src='images/I_eventerror_ne.ico' style='margin:0; margin-right:2'>");
                        break;
                    case WebVeiwerDisplayStatus.Critical:
                        sImageHtml += string.Format("<img border=0  src='images/I_eventcritical_ne.ico' style='margin:0; margin-right:2'>");
                        break;
                    case WebVeiwerDisplayStatus.Verbose:
                        sImageHtml += string.Format("<img border=0  src='images/I_eventverbose_ne.ico' style='margin:0; margin-right:2'>");
                        break;
                }
            }
            catch (Exception e)
            {
                using (PELVAVIOTrace objTrace = new PELVAVIOTrace(@"BaseWebViewerContainer", @"DisplayImage"))
                {
                    objTrace.TraceException(e);
                }
                bRetVal = false;
            }
            return bRetVal;
        }//end InternalGetDisplayStatusImageHtml

        /// <summary>
        /// Runs this container's query and stores the resulting Xml and record count
        /// </summary>
        /// <returns></returns>
        protected bool InternalGetRecordsFromQuery()
        {
            bool bRetVal = true;
            try
            {
                //Make sure the Database is still alive
                bRetVal = VerifyDatabaseAvailable();

                //Query the database
                string sRecords = string.Empty;
                long nRecordCount = -1;
                if (bRetVal)
                {
                    bRetVal = Utils.ExecuteQuery(this.ELMDatabase, SQLQuery, out sRecords, out nRecordCount);
                }
                //Set Properties
                if (bRetVal)
                {
                    Xml = sRecords;
                    RecordCount = nRecordCount;
                }
            }
            catch (Exception e)
            {
                bRetVal = false;
                using (PELVAVIOTrace trace = new PELVAVIOTrace(GetType(), "InternalGetRecordsFromQuery"))
                {
                    trace.TraceException(e);
                }
            }
            if (bRetVal == false)
            {
                //We had a problem with the query
                SetErrorMessage(BaseWebViewerContainer.CONST_ERROR_MESSAGE_EXECUTING_QUERY);
            }
            return bRetVal;
        }//end InternalGetRecordsFromQuery

        
        #endregion end Methods that will be overriden



        #region Methods that may be used by 1 or more containers

        /// <summary>
        /// Use this method to set the CurrentDataBase so queries can be done
        /// Otherwise, use your own method to get this data
        /// </summary>
        /// <param name="pITNTDatabase"></param>
        /// <returns></returns>
        protected bool SetDatabase(ITNTDatabase3 pITNTDatabase)
        {
            //Don't accept null objects
            if(null == pITNTDatabase)
            {
                return false;
            }

            bool bRetVal = true;
            try
            {
                //Copy the object
                this.m_ppITNTDatabase3 = pITNTDatabase;
            }
            catch
            {
                bRetVal = false;
            }

            if (bRetVal == false)
            {
                SetErrorMessage("Unable to set Database object.");
            }

            return bRetVal;
        }

        /// <summary>
        /// Use this method to set the Session so queries can be done
        /// Otherwise, use your own method to get this data
        /// </summary>
        /// <param name="pITNTSession3"></param>
        /// <returns></returns>
        protected bool SetSession(ITNTSession3 pITNTSession3)
        {
            //Don't accept null objects
            if (null == pITNTSession3)
            {
                return false;
            }

            bool bRetVal = true;
            try
            {
                //Copy the object
                this.m_ppITNTSession3 = pITNTSession3;
            }
            catch 
            {
                bRetVal = false;
            }

            if (bRetVal == false)
            {
                SetErrorMessage("Unable to set Session object.");
            }

            return bRetVal;
        }

        /// <summary>
        /// If Database is unavailable, this will set this container's error message
        /// </summary>
        protected bool VerifyDatabaseAvailable()
        {
            if (null == ELMDatabase)
            {
                return false;
            }

            bool bRetVal = true;
            try
            {
                if (Utils.ArePrimaryAndFailoverUnavailable(ELMDatabase) == true)
                {
                    string sInnerHtml = string.Format(@"<B>{0}</B>",
                        LocalizedString.GetLocalizedStringByID("DATABASE_CONTAINER_ALL_STORES_UNAVAILABLE_MESSAGE"));
                    SetErrorMessage(sInnerHtml);
                }
                else if (Utils.IsInFailOver(ELMDatabase) == true)
                {
                    string sInnerHtml = string.Format(@"<B>{0}</B><BR><BR> {1}",
                        LocalizedString.GetLocalizedStringByID("DATABASE_CONTAINER_FAILOVER_MESSAGE"),
                        LocalizedString.GetLocalizedStringByID("IDS_DATABASE_IN_FAILOVER_DESCRIPTION"));
                    SetErrorMessage(sInnerHtml);
                }
            }
            catch(Exception)
            {
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Sets the container type to HTML and displays a very generic
        /// error message
        /// </summary>
        protected void SetErrorMessage()
        {
            SetErrorMessage(BaseWebViewerContainer.CONST_ERROR_MESSAGE_GENERAL);
        }

        /// <summary>
        /// Sets the container type to HTML and displays sErrorMessage
        /// </summary>
        /// <param name="sErrorMessage"></param>
        protected void SetErrorMessage(string sErrorMessage)
        {
            //Don't allow overwriting of error messages
            if (HasError)
            {
                return;
            }
            if (sErrorMessage == string.Empty)
            {
                sErrorMessage = BaseWebViewerContainer.CONST_ERROR_MESSAGE_GENERAL;
            }
            this.m_pbHasError = true;
            ContainerType = WebViewerContainerType.Html;
            string sErrorHtml = HtmlObject.GetDivErrorMessageHtmlString(sErrorMessage);
            ExplicitInnerHtml = GetMessageTableHtml(WebVeiwerDisplayStatus.Error, sErrorHtml);
        }

        public static string GetSpanID()
		{
			string sRetVal = Guid.NewGuid().ToString();
			sRetVal = "S" + sRetVal;
			sRetVal = sRetVal.Replace('-', '_');
			return sRetVal;

		}	//end GetSpanID 
        #endregion end methods that may be used by 1 or more container
    }
}
