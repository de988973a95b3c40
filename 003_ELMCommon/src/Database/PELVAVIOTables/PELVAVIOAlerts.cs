/*
 * Holds one alert record, fills it from a DataRow, and maps the alert type letter to a numeric
 * code. PopulateFromDataRow fetches each field by its alias column name through
 * Utils.GetColumnValueFromSpecificRow and overwrites the field only when the fetched object is not
 * null, so a missing value keeps the field's current value. A conversion failure stops reading the
 * remaining columns, is traced, and makes the method return false. PELVAVIOTypeAsInt is not stored; it
 * is recomputed from PELVAVIOType through ConvertPELVAVIOTypeToInt on every read.
 */
using System;
using System.Data;

namespace ELM.Common.Database.PELVAVIOTables
{

    /// <summary>
    /// ELM Alerts
    /// </summary>
    public class PELVAVIOAlerts
    {

        #region Constants
        
        /// <summary>
        /// Each pair gives a stored column name and its alias. PopulateFromDataRow looks columns up
        /// only by the alias names, so rows passed to it must carry those aliases.
        /// </summary>
        public const string CONST_STRING_COLUMN_NAME_TNTTYPE = "PELVAVIOType";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_TYPE = "Type";

        public const string CONST_STRING_COLUMN_NAME_TNTCOMPUTER = "PELVAVIOComputer";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_COMPUTER = "Computer";

        public const string CONST_STRING_COLUMN_NAME_TNTEVENTID = "PELVAVIOEventId";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_EVENTID = "EventId";

        public const string CONST_STRING_COLUMN_NAME_TNTTIMEGENERATED = "PELVAVIOTimeGenerated";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_TIMEGENERATED = "TimeGenerated";

        public const string CONST_STRING_COLUMN_NAME_TNTMESSAGE = "PELVAVIOMessage";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_MESSAGE = "Message";

        public const string CONST_STRING_COLUMN_NAME_TNTSTATUS = "PELVAVIOStatus";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_STATUS = "Status";
        
        public const string CONST_STRING_COLUMN_NAME_TNTSOURCE = "PELVAVIOSource";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_SOURCE = "Source";

        public const string CONST_STRING_COLUMN_NAME_TNTTIMERECIEVED = "PELVAVIOTimeReceived";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_TIMERECIEVED = "TimeReceived";

        public const string CONST_STRING_COLUMN_NAME_TNTINDEX = "PELVAVIOIndex";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_INDEX = "Index";

        public const string CONST_STRING_COLUMN_NAME_TNTUSERNAME = "PELVAVIOUserName";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_USERNAME = "UserName";

        public const string CONST_STRING_COLUMN_NAME_TNTLOG = "PELVAVIOLog";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_LOG = "Log";

        public const string CONST_STRING_COLUMN_NAME_TNTCATEGORY = "PELVAVIOCategory";
        public const string CONST_STRING_COLUMN_NAME_ALIAS_CATEGORY = "Category";

        #endregion

        #region Data

        /// <summary>
        /// ID of the event. The ID acts as a key to the description of the event in the event message file that applies to the source of the event.
        /// </summary>
        public Int32 PELVAVIOEventID = 0;
        /// <summary>
        /// Read from the Status column with Convert.ToInt32 and no numeric check, unlike
        /// PELVAVIOEventID. A non-numeric status therefore throws and makes PopulateFromDataRow return
        /// false.
        /// </summary>
        public Int32 PELVAVIOStatus = 0;
        /// <summary>
        /// Yields 0 when PELVAVIOType is blank or its first letter has no mapping, because the converter
        /// then leaves i as initialised.
        /// </summary>
        public Int32 PELVAVIOTypeAsInt
        {
            get
            {
                Int32 i = 0;
                ConvertPELVAVIOTypeToInt(PELVAVIOType, ref i);
                return i;
            }
        }
        /// <summary>
        /// Guid.Empty, MinValue and string.Empty below are the values a field keeps when the row
        /// gives nothing for it.
        /// </summary>
        public Guid PELVAVIOIndex = Guid.Empty;
        /// <summary>
        /// A DateTime value that indicates when the event was generated - typically the source for the event.
        /// </summary>
        public DateTime PELVAVIOTimeGenerated = DateTime.MinValue;
        public DateTime PELVAVIOTimeReceived = DateTime.MinValue;
        public String PELVAVIOComputer = string.Empty;
        public String PELVAVIOSource = string.Empty;
        public String PELVAVIOType = string.Empty;
        public String PELVAVIOLog = string.Empty;
        public String PELVAVIOCategory = string.Empty;
        public String PELVAVIOUserName = string.Empty;
        public String PELVAVIOMessage = string.Empty;

        #endregion

        #region Constructors

        public PELVAVIOAlerts()
        {
        }

        /// <summary>
        /// The bool from PopulateFromDataRow is discarded here. A caller that needs to know whether
        /// the row parsed should use the parameterless constructor and call PopulateFromDataRow
        /// itself.
        /// </summary>
        public PELVAVIOAlerts(DataRow drDataRow)
        {
            this.PopulateFromDataRow(drDataRow);
        }

        #endregion

        #region PopulateFromDataRow
        public bool PopulateFromDataRow(DataRow drDataRow)
        {
            // These guards return false before any field is touched.
            if (drDataRow == null)
            {
                return false;
            }

            // An empty ItemArray means the table has no columns, so no alias could be found.
            if (drDataRow.ItemArray.Length < 1)
            {
                return false;
            }

            if (drDataRow.Table == null)
            {
                return false;
            }

            // rv stays true unless a conversion throws. Fields assigned before the failing one
            // keep their new values, and later ones keep whatever they held before.
            bool rv = true;
            try
            {
                // PELVAVIOIndex
                object oPELVAVIOIndex = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow, 
                    CONST_STRING_COLUMN_NAME_ALIAS_INDEX, ref oPELVAVIOIndex);
                if (oPELVAVIOIndex != null)
                {
                    // The Guid constructor parses the value's text, so anything that is not a Guid
                    // string throws FormatException and ends the population with false.
                    this.PELVAVIOIndex = new Guid((oPELVAVIOIndex.ToString()));
                }

                // PELVAVIOTimeGenerated
                object oPELVAVIOTimeGenerated = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow,
                    CONST_STRING_COLUMN_NAME_ALIAS_TIMEGENERATED, ref oPELVAVIOTimeGenerated);
                if (oPELVAVIOTimeGenerated != null)
                {
                    // A DateTime value is taken as it is, keeping fractions of a second. Only a
                    // text value is parsed by Convert.ToDateTime under the current culture.
                    this.PELVAVIOTimeGenerated = Convert.ToDateTime(oPELVAVIOTimeGenerated);
                }

                // PELVAVIOTimeReceived
                object oPELVAVIOTimeReceived = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow,
                    CONST_STRING_COLUMN_NAME_ALIAS_TIMERECIEVED, ref oPELVAVIOTimeReceived);
                if (oPELVAVIOTimeReceived != null)
                {
                    this.PELVAVIOTimeReceived = Convert.ToDateTime(oPELVAVIOTimeReceived);
                }

                // PELVAVIOComputer
                object oPELVAVIOComputer = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow,
                    CONST_STRING_COLUMN_NAME_ALIAS_COMPUTER, ref oPELVAVIOComputer);
                if (oPELVAVIOComputer != null)
                {
                    this.PELVAVIOComputer = oPELVAVIOComputer.ToString();
                }

                // PELVAVIOSource
                object oPELVAVIOSource = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow,
                    CONST_STRING_COLUMN_NAME_ALIAS_SOURCE, ref oPELVAVIOSource);
                if (oPELVAVIOSource != null)
                {
                    this.PELVAVIOSource = oPELVAVIOSource.ToString();
                }

                // PELVAVIOEventID
                object oPELVAVIOEventID = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow,
                    CONST_STRING_COLUMN_NAME_ALIAS_EVENTID, ref oPELVAVIOEventID);
                if (oPELVAVIOEventID != null)
                {
                    // The ID is converted only when IsNumeric accepts it, so a non-numeric ID
                    // leaves PELVAVIOEventID unchanged instead of failing the row.
                    if (ELM.Common.Utils.AppSettings.IsNumeric(oPELVAVIOEventID))
                    {
                        this.PELVAVIOEventID = Convert.ToInt32(oPELVAVIOEventID.ToString());
                    }
                }

                // PELVAVIOType
                object oPELVAVIOType = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow,
                    CONST_STRING_COLUMN_NAME_ALIAS_TYPE, ref oPELVAVIOType);
                if (oPELVAVIOType != null)
                {
                    // The full type text is kept, but PELVAVIOTypeAsInt uses only its first character.
                    this.PELVAVIOType = oPELVAVIOType.ToString();
                }

                // PELVAVIOLog
                object oPELVAVIOLog = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow,
                    CONST_STRING_COLUMN_NAME_ALIAS_LOG, ref oPELVAVIOLog);
                if (oPELVAVIOLog != null)
                {
                    this.PELVAVIOLog = oPELVAVIOLog.ToString();
                }

                // PELVAVIOCategory
                object oPELVAVIOCategory = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow,
                    CONST_STRING_COLUMN_NAME_ALIAS_CATEGORY, ref oPELVAVIOCategory);
                if (oPELVAVIOCategory != null)
                {
                    this.PELVAVIOCategory = oPELVAVIOCategory.ToString();
                }

                // PELVAVIOUserName
                object oPELVAVIOUserName = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow,
                    CONST_STRING_COLUMN_NAME_ALIAS_USERNAME, ref oPELVAVIOUserName);
                if (oPELVAVIOUserName != null)
                {
                    this.PELVAVIOUserName = oPELVAVIOUserName.ToString();
                }
                
                // PELVAVIOMessage
                object oPELVAVIOMessage = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow,
                    CONST_STRING_COLUMN_NAME_ALIAS_MESSAGE, ref oPELVAVIOMessage);
                if (oPELVAVIOMessage != null)
                {
                    this.PELVAVIOMessage = oPELVAVIOMessage.ToString();
                }

                // PELVAVIOStatus
                object oPELVAVIOStatus = null;
                Utils.GetColumnValueFromSpecificRow(drDataRow,
                    CONST_STRING_COLUMN_NAME_ALIAS_STATUS, ref oPELVAVIOStatus);
                // Status is read last, so a failure here comes after every other field has already
                // been filled.
                if (oPELVAVIOStatus != null)
                {
                    this.PELVAVIOStatus = Convert.ToInt32(oPELVAVIOStatus.ToString());
                }
            }
            catch (Exception ex)
            {
                rv = false;

                // The trace is disposed right after it records the exception. The exception is not
                // rethrown, so callers only see the false result.
                using (CalbeNia.ELM.PELVAVIOTrace trace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "PopulateFromDataRow"))
                {
                    trace.TraceException(ex);
                }
            }
            return rv;
        }

        /// <summary>
        /// Only the first character decides the code, case-sensitively: E gives 1, W 2, I 4, S 8
        /// and F 16, each a distinct power of two. For example, "Warning" sets 2, while "warning"
        /// leaves iPELVAVIOType as the caller passed it.
        /// </summary>
        public static bool ConvertPELVAVIOTypeToInt(string sPELVAVIOType, ref Int32 iPELVAVIOType)
        {
            // Trim runs before the try, so a null sPELVAVIOType throws to the caller instead of being
            // traced. A blank string returns before iPELVAVIOType is touched.
            if (sPELVAVIOType.Trim() == string.Empty) return false;

            bool bConverted = false;
            try
            {
                // The blank check trims but this index does not. " Error" passes the check, its
                // first character is a space, and no code is assigned.
                char c = sPELVAVIOType[0];
                switch (c)
                {
                    case ('E'):
                        iPELVAVIOType = 1;
                        bConverted = true;
                        break;
                    case ('W'):
                        iPELVAVIOType = 2;
                        bConverted = true;
                        break;
                    case ('I'):
                        iPELVAVIOType = 4;
                        bConverted = true;
                        break;
                    case ('S'):
                        iPELVAVIOType = 8;
                        bConverted = true;
                        break;
                    case ('F'):
                        iPELVAVIOType = 16;
                        bConverted = true;
                        break;
                    // G and H are recognised but assign nothing, so they act like unmatched
                    // letters.
                    case ('G'):
                        break;
                    case ('H'):
                        break;
                }
            }
            catch (Exception ex)
            {
                bConverted = false;

                // The method is static and has no instance for GetType, so the class is named by a
                // literal that has to be kept in step with the real namespace and class name.
                using (CalbeNia.ELM.PELVAVIOTrace trace = new CalbeNia.ELM.PELVAVIOTrace(
                  "ELM.Common.Database.PELVAVIOTables.PELVAVIOAlerts", "ConvertPELVAVIOTypeToInt"))
                    trace.TraceException(ex);
            }
            return bConverted;
        }
        #endregion

    }
}
