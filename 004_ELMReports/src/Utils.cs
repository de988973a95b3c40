/*
 * Defines shared string constants for report schedule columns such as ScheduleIDX and ReportName,
 * plus one delivery-type attribute name. The class holds no state and does nothing beyond an empty
 * constructor.
 */
using PELVAVIO;

namespace ELM.Reports
{
    public class Utils
    {
        public const string CONST_COL_NAME_SCHEDULEDEFINITION = "ScheduleDefinition";
        public const string CONST_COL_NAME_SCHEDULEIDX = "ScheduleIDX";
        public const string CONST_COL_NAME_REPORTIDX = "ReportIDX";
        public const string CONST_COL_NAME_REPORTNAME = "ReportName";
        public const string CONST_COL_NAME_SCHEDULESTATUS = "ScheduleStatus";
        public const string CONST_COL_NAME_SCHEDULEAT = "ScheduleAt";
        public const string CONST_ATRR_DELIVERY_TYPE = "DeliveryType";
        public const string CONST_COL_NAME_LASTSHEDULEFAILED = "LastScheduleFailed";

        /// <summary>
        /// An instance carries nothing, because C# constants are static and are read through the
        /// type name, for example Utils.CONST_COL_NAME_REPORTIDX.
        /// </summary>
        public Utils()
        {
        }
    }
}
