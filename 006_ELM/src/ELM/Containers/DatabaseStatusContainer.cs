/*
 * Shows the current database's properties in a web viewer container that renders XML. The
 * constructor stores the database handle and marks the container as XML.
 * InternalPopulateNecessaryProperties asks the query helper for the properties XML, stores it or,
 * on failure, sets an error message and empty XML, then lets the base class finish. The helper
 * reports failure for a null handle, a database that VerifyDatabaseAvailable rejects, or any
 * exception, which it traces.
 */
using System;
using System.Xml;

using resELM = ELM.Resources.LocalizedString;

using TNTRELib;

namespace ELM.Containers
{
    public class DatabaseStatusContainer: BaseWebViewerContainer
    {
        public const string CONST_STRING_ERROR_MESS_UNABLE_DATABASE_STATUS = "There was an error when attempting to get database status information.";

        #region Properties
        public override string ContainerDivID
        {
            get { return "DatabaseStatusContainer"; }
        }

        public override string Title
        {
            get
            {
                return resELM.GetLocalizedStringByID("IDS_CURRENT_DATABASE_STATUS_CONTAINER_WEBVIEWER_TITLE");
            }
        }

        public override string EmptyMessage
        {
            get
            {
                return "We are unable to display the database status at this time.";
            }
        }

        public override string Description
        {
            get
            {
                return "This contains information regarding the database your ELM Server is currently using.";
            }
            set
            {
                base.Description = value;
            }
        }

        #endregion

        public DatabaseStatusContainer(ITNTDatabase3 pITNTDatabase3):base()
        {
            SetDatabase(pITNTDatabase3);
            // The XML container type tells the base class to use the Xml property filled in
            // InternalPopulateNecessaryProperties.
            this.ContainerType = WebViewerContainerType.XML;
        }

        protected override bool InternalPopulateNecessaryProperties()
        {
			string sXML = string.Empty;
            bool bGetDBStatusXML = GetDatabaseStatusXMLFromDatabase(this.ELMDatabase, out sXML);
            if (bGetDBStatusXML == true)
            {
                base.Xml = sXML;
            }
            else
            {
                //		We couldn't get info on the database status, set error and get out.
                SetErrorMessage(CONST_STRING_ERROR_MESS_UNABLE_DATABASE_STATUS);

                base.Xml = string.Empty;
            }

            // The base population runs on both paths, after Xml has been set.
            return base.InternalPopulateNecessaryProperties();
        }

        #region Database Query Methods

        private bool GetDatabaseStatusXMLFromDatabase( ITNTDatabase3 pITNTDatabase3, out string sXML)
		{
			sXML = string.Empty;

			//			verify there is a connection to the ELM database.
			if (pITNTDatabase3 == null)
			{
				return false;
			}

			// Starting at true makes the availability check always run; each later step runs only
			// while every earlier one succeeded.
			bool bReturnStatus = true;

			try
			{
                if (bReturnStatus == true)
                {
                    //			Verify database is not being backed up or restored.
                    bReturnStatus = VerifyDatabaseAvailable();
                }

				if( bReturnStatus == true )
				{
					string sResultXML = string.Empty;
                    // The result reaches the out parameter only after this call returns, so when
                    // it throws, sXML stays empty.
                    pITNTDatabase3.GetDatabaseProperties(out sResultXML);

					sXML = sResultXML;
				}
			}
			catch( System.Exception e )
			{
				// The exception is traced under this type and method name, and the trace object is
				// disposed by the using block.
				using( CalbeNia.ELM.PELVAVIOTrace trace = new CalbeNia.ELM.PELVAVIOTrace( this.GetType(),"GetDatabaseStatusXMLFromDatabase" ) )
				{
					trace.TraceException( e );
				}
				// Failure is reported through the return value, so the caller sets the error
				// message and no exception propagates.
				bReturnStatus = false;
			}

			return bReturnStatus;
		}
		#endregion
	}
}
