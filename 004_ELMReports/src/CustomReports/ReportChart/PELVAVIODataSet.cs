using System;
using ELM.Common.Database;
using System.Data;
using PELVAVIO;
using ELM.Reports;
using ELM.Common;


namespace ELM.Reports.CustomReports.ReportChart
{
    /// <summary>
    /// A wrapper class for the DataSet class. This is used to properly configure the data for the custom report chart.
    /// The DataSet can be used in two ways, the original format or a converted format.  The original format is just as it comes
    /// Out of the database ie.
    ///      RowName          ColumnName    Value
    ///      2009-2010        Product       300.00
    ///      2011-2012        Product       400.00
    ///      2013-2014        Service       500.00
    /// 
    /// The converted format looks like this:
    ///               Products   Service
    ///      2009-2010 300.00     (null)
    ///      2011-2012 400.00     (null)
    ///      2013-2014  (null)    500.00
    /// </summary>
    public class PELVAVIODataSet
    {
        private ELM.Common.Database.Query m_pQuery = null;
        private ELM.Common.Session m_pSession = null;
        private string m_psSQLQuery= string.Empty;
        private DataSet m_pdsOrginalDataSet = null;
        private DataSet m_pColumnAsSeriesDataSet = null;
        private string m_psGroupByColumnName = string.Empty;
        private string m_psPivotOnColumnName = string.Empty;
        private string m_psValueColumnName = string.Empty;
        PELVAVIODataSetStatus m_pDataSetStatus = PELVAVIODataSetStatus.NotInitialized;
        private PELVAVIODataSetFormat m_pDataSetFormat;
        private System.ComponentModel.BackgroundWorker m_bgSeriesData = null;
        private System.Threading.Thread m_thSeriesData = null;
        public const string DisableSeriesAsColumnString = "(None)";

        public delegate void PELVAVIODataSetEventHandler(PELVAVIODataSet PELVAVIODataSet);
        public delegate void PELVAVIODataSetErrorEventHandler(Exception ex);

        // event fired when the dataset has been set.
        public event PELVAVIODataSetEventHandler OnFill_Complete = null;

        // event fired when transform is about to be called
        public event PELVAVIODataSetEventHandler OnTransformSeriesDataBegin = null;

        // event fired when transform is complete
        public event PELVAVIODataSetEventHandler OnTransformSeriesDataComplete = null;

        // event fired when transform fails
        public event PELVAVIODataSetErrorEventHandler OnTransformSeriesError = null;

        // class constructors

        /// <summary>
        /// Constructor for the PELVAVIODataSet Class 
        /// </summary>
        public PELVAVIODataSet()
	    {
            m_pDataSetStatus = PELVAVIODataSetStatus.NoSessionSet;
        }
	
        /// <summary>
        /// Constructor for the PELVAVIODataSet Class
        /// </summary>
        /// <param name="session"></param>
        public PELVAVIODataSet(ELM.Common.Session session)
	    {
		    m_pSession = session;
	    }

        /// <summary>
        /// Constructor for the PELVAVIODataSet Class
        /// </summary>
        /// <param name="session"></param>
        /// <param name="sSQLQuery"></param>
        public PELVAVIODataSet(ELM.Common.Session session, string sSQLQuery)
        {
            m_pSession = session;
            m_psSQLQuery = sSQLQuery;
            InitializeWorker();
        }

        /// <summary>
        /// Constructor for PELVAVIODataSet
        /// </summary>
        /// <param name="session"></param>
        /// <param name="sSQLQuery"></param>
        /// <param name="sGroupByColumn"></param>
        /// <param name="sPivotOnColumn"></param>
        /// <param name="sValueColumn"></param>
        public PELVAVIODataSet(ELM.Common.Session session, string sSQLQuery, string sGroupByColumn, string sPivotOnColumn, string sValueColumn)
        {
            m_pSession = session;
            m_psSQLQuery = sSQLQuery;
            m_psGroupByColumnName = sGroupByColumn;
            m_psValueColumnName = sValueColumn;
            m_psPivotOnColumnName = sPivotOnColumn;
            InitializeWorker();
        }

        /// <summary>
        /// Constructor to create PELVAVIODataSet Class, this will be used when working with a Reformated Dataset
        /// </summary>
        /// <param name="session"></param>
        /// <param name="sSQLQuery"></param>
        /// <param name="dsDataSet"></param>
        public PELVAVIODataSet(ELM.Common.Session session, string sSQLQuery, DataSet dsDataSet)
        {
            m_pSession = session;
            m_pdsOrginalDataSet = dsDataSet;
            m_psSQLQuery = sSQLQuery;
            m_pDataSetStatus = PELVAVIODataSetStatus.Completed;
            m_pDataSetFormat= PELVAVIODataSetFormat.SeriesAsRows;
            InitializeWorker();
        }

        /// <summary>
        /// Constructor to create PELVAVIODataSet Class, this will be used when working with a Referformatted Dataset
        /// </summary>
        /// <param name="session"></param>
        /// <param name="sSQLQuery"></param>
        /// <param name="dsDataSet"></param>
        public PELVAVIODataSet(ELM.Common.Session session, string sSQLQuery, DataSet dsDataSet, PELVAVIODataSetFormat eDataSetFormat)
        {
            m_pSession = session;
            m_pdsOrginalDataSet = dsDataSet;
            m_psSQLQuery = sSQLQuery;
            m_pDataSetStatus = PELVAVIODataSetStatus.Completed;
            m_pDataSetFormat = eDataSetFormat;
            InitializeWorker();
        }

        //Public Variables
        /// <summary>
        /// SQL Query  - Read Only
        /// </summary>
        public string SQLQuery
        {
            get
            {
                return m_psSQLQuery;
            }
        }

        /// <summary>
        /// ConnectionString  - Read Only
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return Session.ConnectionString;
            }
        }

        /// <summary>
        /// Original DataSet - Read Only
        /// </summary>
        public DataSet OriginalDataSet
        {
            get { return m_pdsOrginalDataSet; }
        }

        /// <summary>
        /// Either Original DataSet or Converted DataSet depending on which one has been set.
        /// </summary>
        public DataSet DataSet
        {
            get
            {
                switch (DataSetFormat)
                {
                    case PELVAVIODataSetFormat.SeriesAsRows:
                        return OriginalDataSet;
                    case PELVAVIODataSetFormat.SeriesAsColumns:
                        if (m_pColumnAsSeriesDataSet == null)
                            CreateColumnasSeriesDataSet();
                        return m_pColumnAsSeriesDataSet;
                }
                return null;
            }
        }

        /// <summary>
        /// PELVAVIOSession - Read Only
        /// </summary>
        public ELM.Common.Session Session
        {
            get { return m_pSession; }
        }

        /// <summary>
        /// DataSetStatus - Read Only
        /// </summary>
        public string DataSetStatus
        {
            get { return m_pDataSetStatus.ToString(); }
        }

        /// <summary>
        /// Returns the format that the dataset is currently in
        /// </summary>
        public PELVAVIODataSetFormat DataSetFormat
        {
            get { return m_pDataSetFormat; }
            set 
            { 
                m_pDataSetFormat = value;
                if (m_pDataSetFormat == PELVAVIODataSetFormat.SeriesAsColumns)
                {
                    CreateColumnasSeriesDataSetbyBackGroundThread();
                }
                if (m_pDataSetFormat == PELVAVIODataSetFormat.SeriesAsRows)
                {
                    PivotOnColumnName = DisableSeriesAsColumnString ;
                    ValueColumnName = DisableSeriesAsColumnString;
                }
            }
        }

        /// <summary>
        /// Returns the number of rows that are currently in the dataset
        /// </summary>
        public int RowCount
        {
            get
            {
                if (DataSet == null || DataSet.Tables.Count < 1 || DataSet.Tables[0].Rows.Count < 1)
                    return 0;
                else
                    return DataSet.Tables[0].Rows.Count;

            }
        }

        /// <summary>
        /// Returns the current Columns that are in the dataset
        /// </summary>
        public DataColumnCollection DataColumns
        {
            get
            {
                DataColumnCollection colColumns = null;
                if (OriginalDataSet != null && OriginalDataSet.Tables.Count > 0 && m_pDataSetStatus == PELVAVIODataSetStatus.Completed)
                {
                    colColumns = OriginalDataSet.Tables[0].Columns;
                }
                return colColumns;

            }
        }

        /// <summary>
        /// Gets or Sets the GroupByColumnName
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string GroupByColumnName
        {
            get { return m_psGroupByColumnName; }
            set 
            {
                if (m_psGroupByColumnName.ToLower().Trim() != value.ToLower().Trim())
                {
                    m_psGroupByColumnName = value;
                    if (m_psGroupByColumnName == DisableSeriesAsColumnString)
                    {
                        DataSetFormat = PELVAVIODataSetFormat.SeriesAsRows;
                    }

                    if (DataColumns != null && DataColumns.Count > 2 && DataSetFormat == PELVAVIODataSetFormat.SeriesAsColumns)
                    {

                        CreateColumnasSeriesDataSetbyBackGroundThread();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or Sets the PivotOnColumnName
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string PivotOnColumnName
        {
            get { return m_psPivotOnColumnName; }
            set
            {
                if (m_psPivotOnColumnName.ToLower().Trim() != value.ToLower().Trim())
                {
                    m_psPivotOnColumnName = value;

                    if (DataColumns != null && DataColumns.Count > 2 && m_psPivotOnColumnName != DisableSeriesAsColumnString)
                    { 
                        DataSetFormat = PELVAVIODataSetFormat.SeriesAsColumns;
                        return;
                    }

                    if (m_psPivotOnColumnName == DisableSeriesAsColumnString)
                    {
                        DataSetFormat = PELVAVIODataSetFormat.SeriesAsRows;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or Sets the ValueColumnName
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string ValueColumnName
        {
            get { return m_psValueColumnName; }
            set
            {
                if (m_psValueColumnName.ToLower().Trim() != value.ToLower().Trim())
                {
                    m_psValueColumnName = value;
                    if (DataColumns != null && DataColumns.Count > 2 && m_psValueColumnName != DisableSeriesAsColumnString)
                    {
                        DataSetFormat = PELVAVIODataSetFormat.SeriesAsColumns;
                        return;
                    }
                    if (m_psValueColumnName == DisableSeriesAsColumnString)
                    {
                        DataSetFormat = PELVAVIODataSetFormat.SeriesAsRows;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true is the dataset is empty or has no rows
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                 bool bEmpty = false;

                if (DataSet  == null)
                    bEmpty = true;
                else if (DataSet.Tables  == null)
                    bEmpty = true;
                else if (DataSet.Tables.Count < 1)
                    bEmpty = true;
                else if (RowCount < 1)
                    bEmpty = true;
                else if (DataColumns == null)
                    bEmpty = true;
                else if (DataColumns.Count < 1)
                    bEmpty = true;
                else if (DataSet.Tables[0].Rows[0].ItemArray[0] is string)
                {
                    string strValue = DataSet.Tables[0].Rows[0].ItemArray[0].ToString();
                    if (strValue.Trim() == "No data to report.")
                        bEmpty = true;
                }
                return bEmpty;
            }
        }

        #region Methods to fill and convert DataSet


        private void InitializeWorker()
        {
            if (m_bgSeriesData == null)
            {
                m_bgSeriesData = new System.ComponentModel.BackgroundWorker();
                m_bgSeriesData.DoWork += new System.ComponentModel.DoWorkEventHandler(bgSeriesData_DoWork);
                m_bgSeriesData.WorkerSupportsCancellation = true;
            }
        }

        private void bgSeriesData_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                CreateColumnasSeriesDataSet();
            }
            catch (ELM.Reports.TNTREException exRE)
            {
                if (OnTransformSeriesError != null)
                    OnTransformSeriesError(exRE);
            }
        }
        private void CreateColumnasSeriesDataSetByBackgroundWorker()
        {
            if (m_bgSeriesData.IsBusy == true)
            {
                m_bgSeriesData.CancelAsync();
            }
            m_bgSeriesData.RunWorkerAsync();
        }

        private void CreateColumnasSeriesDataSetbyBackGroundThread()
        {
            
            this.m_thSeriesData = new System.Threading.Thread(this.CreatingColumnAsSeriesbyThread);
            this.m_thSeriesData.Start();
        }

        private void CreatingColumnAsSeriesbyThread()
        {
            lock (this)
            {
                try
                {
                    CreateColumnasSeriesDataSet();
                }
                catch (ELM.Reports.TNTREException exRE)
                {
                    if (OnTransformSeriesError != null)
                        OnTransformSeriesError(exRE);
                }
            }
        }

        /// <summary>
        /// This method will fill the dataset for this object, fires OnFill_Complete when done.
        /// </summary>
        public bool Fill(string sSQLQuery)
        {
            if (sSQLQuery == string.Empty || sSQLQuery == null)
                return false;

            m_psSQLQuery = sSQLQuery;
            return Fill();
        }

        /// <summary>
        /// This method will fill the dataset for this object, fires OnFill_Complete when done.
        /// </summary>
        public bool Fill()
        {
            //just make sure we've got a query to run
            if (SQLQuery == string.Empty)
                return false;

            m_pDataSetStatus = PELVAVIODataSetStatus.Processing;
            if (m_pQuery != null)
            {
                m_pQuery.QueryCompleted -= new ELM.Common.Database.QueryCompleteEventHandler(this.Fill_Complete);
                m_pQuery.Dispose();
            }
            m_pQuery = new ELM.Common.Database.Query(Session,SQLQuery);
            m_pQuery.QueryCompleted += new ELM.Common.Database.QueryCompleteEventHandler(this.Fill_Complete);
            m_pQuery.Start();
            return true;
        }

        /// <summary>
        /// This event will be fired when the Query has completed its processing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Fill_Complete(object sender, ELM.Common.Database.QueryEventArgs e)
        {
            using (CalbeNia.ELM.PELVAVIOTrace tnttrace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "Fill_Complete"))
            {
                bool blnSuccessFlag = true;
                try
                {
                    m_pdsOrginalDataSet = e.dataSetResults;
                    m_pColumnAsSeriesDataSet = null;

                    if (blnSuccessFlag == true && OriginalDataSet.Tables.Count > 0)
                    {
                        if (!OriginalDataSet.Tables[0].Columns.Contains(GroupByColumnName))
                        {
                            GroupByColumnName = DisableSeriesAsColumnString;
                        }

                        if (!OriginalDataSet.Tables[0].Columns.Contains(PivotOnColumnName))
                        {
                            PivotOnColumnName = DisableSeriesAsColumnString;
                        }
                        if (!OriginalDataSet.Tables[0].Columns.Contains(ValueColumnName))
                        {
                            ValueColumnName = DisableSeriesAsColumnString;
                        }
                    }

                    tnttrace.DebugTrace("Set PELVAVIODataSet.m_pDataSetStatus");
                    m_pDataSetStatus = PELVAVIODataSetStatus.Completed;

                    if (OnFill_Complete != null)
                        OnFill_Complete(this);
                }
                catch (Exception ex)
                {
                    blnSuccessFlag = false;
                    tnttrace.TraceException(ex);
                }
                tnttrace.DebugTrace("End");
            }
        }

        /// <summary>
        /// This private method will take the original dataset and reformat it.  
        /// </summary>
        /// <param name="dsOriginal"></param>
        /// <returns></returns>
        private bool ReturnColumnasSeriesDataSet(DataSet dsOriginal, string sPivotColumnName,string sGroupByColumnName, string sValueColumnName)
        {
            #region Argument Testing

            if (dsOriginal == null || dsOriginal.Tables.Count == 0 || dsOriginal.Tables[0].Columns.Count < 3)
			{
				throw (new ELM.Reports.TNTREException("There was an error while trying to convert the dataset to a series dataset. " +
					"The dataset either contains no data or does not contain three columns. " + 
					"The dataset must contain at least three columns of data in order to create a series data set."));
			}

            if (sPivotColumnName == DisableSeriesAsColumnString || sValueColumnName == DisableSeriesAsColumnString)
            {
                throw (new ELM.Reports.TNTREException("You must select both a Pivot Column value and a Value Column Value in order to transform the data in this way."));
            }
            if (dsOriginal.Tables[0].Columns.Contains(sPivotColumnName) == false)

            {
                throw (new TNTREException(string.Format("Your dataset does not contain a column named {0}", sPivotColumnName)));
            }

            if (dsOriginal.Tables[0].Columns.Contains(sGroupByColumnName) == false)

            {
                throw (new ELM.Reports.TNTREException(string.Format("Your dataset does not contain a column named {0}", sGroupByColumnName)));
            }

            if (dsOriginal.Tables[0].Columns.Contains(sValueColumnName) == false)

            {
                throw (new TNTREException(string.Format("Your dataset does not contain a column named {0}", sValueColumnName)));
            }

            #endregion

            if (OnTransformSeriesDataBegin != null)
                OnTransformSeriesDataBegin(this);

            DataTable dtConvert = new DataTable();

            DataColumn[] colPK = new DataColumn[1];
            DataColumn colPKColumn = new DataColumn(" ");
            colPK[0] = colPKColumn;

            dtConvert.Columns.Add(colPKColumn);
            dtConvert.PrimaryKey = colPK;

            foreach (DataRow drRow in dsOriginal.Tables[0].Rows)
            {
                string strPivotColumnValue = drRow[sPivotColumnName].ToString();
                if (strPivotColumnValue != "" && !dtConvert.Columns.Contains(strPivotColumnValue))
                {
                    System.Type typeCurrentColumnType = drRow[sValueColumnName].GetType(); 
                    if(typeCurrentColumnType.FullName  != "System.DBNull")
                        dtConvert.Columns.Add(strPivotColumnValue, typeCurrentColumnType);
                }
            }

            DataRowCollection drCollRows = dtConvert.Rows;
            {
                foreach (DataRow drRow in dsOriginal.Tables[0].Rows)
                {
                    if (!drRow[sValueColumnName].ToString().Equals("") && !drRow[sPivotColumnName].ToString().Equals(""))
                    {
                        bool blnAddRow = false;
                        //try and get row from new table
                        DataRow drResult = drCollRows.Find(drRow[sGroupByColumnName]);

                        //row doesn't exist in the new dataset
                        if (drResult == null)
                        {
                            //get a new row
                            drResult = dtConvert.NewRow();
                            //set new row ItemName Column to the name of this row
                            drResult[" "] = drRow[sGroupByColumnName];
                            blnAddRow = true;
                        }
                        //copy the value over
                        drResult.BeginEdit();
                        drResult[drRow[sPivotColumnName].ToString()] = drRow[sValueColumnName];
                        drResult.EndEdit();

                        //add row to result table if nessisary
                        if (blnAddRow)
                            drCollRows.Add(drResult);
                    }
                }

                DataSet dsConvert = new DataSet();
                dsConvert.Tables.Add(dtConvert);
                dtConvert.AcceptChanges();
                dsConvert.AcceptChanges();
                m_pColumnAsSeriesDataSet = dsConvert;
                m_pDataSetFormat = PELVAVIODataSetFormat.SeriesAsColumns;
                
                if (OnTransformSeriesDataComplete != null)
                    OnTransformSeriesDataComplete(this);
                return true;
            }
        }

        /// <summary>
        /// This method will take the original dataset and process it into a series dataset.  This will create a new dataset.
        /// </summary>
        /// <returns></returns>
        private bool CreateColumnasSeriesDataSet()
        {
            DataSet dsOriginal = this.m_pdsOrginalDataSet;
            if (dsOriginal == null || dsOriginal.Tables.Count == 0 || dsOriginal.Tables[0].Columns.Count < 3)
			{
				throw (new ELM.Reports.TNTREException("There was an error while trying to convert the dataset to a series dataset. " +
					"The dataset contains no data. The dataset must contain data in order for the table to be displayed."));
			}

            if (m_psPivotOnColumnName == string.Empty)
            {
                if (dsOriginal.Tables[0].Columns[0].ColumnName == null)
                    dsOriginal.Tables[0].Columns[0].ColumnName = "Col1";
                m_psPivotOnColumnName = dsOriginal.Tables[0].Columns[0].ColumnName.ToString();
            }
            if (m_psGroupByColumnName == string.Empty)
            {
                if (dsOriginal.Tables[0].Columns[1].ColumnName == null)
                    dsOriginal.Tables[0].Columns[1].ColumnName = "Col2";
                m_psGroupByColumnName = dsOriginal.Tables[0].Columns[1].ColumnName.ToString();
            }
            if (m_psValueColumnName == string.Empty)
            {
                if (dsOriginal.Tables[0].Columns[2].ColumnName == null)
                    dsOriginal.Tables[0].Columns[2].ColumnName = "Col3";
                m_psValueColumnName = dsOriginal.Tables[0].Columns[2].ColumnName.ToString();
            }
            return ReturnColumnasSeriesDataSet(dsOriginal, m_psPivotOnColumnName, GroupByColumnName,ValueColumnName);

        }

        /// <summary>
        /// This method will abort the series conversion thread if it is still running.
        /// Need to call this when data set is about to be disposed.
        /// </summary>
        public void CleanUpThreads()
        {
            if (m_thSeriesData != null)
            {
                if (m_thSeriesData.IsAlive)
                {
                    m_thSeriesData.Abort();
                }
            }
        }


        #endregion

        /// <summary>
        /// Releases the session and the query
        /// </summary>
        public void Dispose()
        {
            if (Session != null)
                Session.Dispose();
            if (m_pQuery != null)
                m_pQuery.Dispose();
        }

    }
}
