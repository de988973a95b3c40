/*
 * Event data for a query run: start and completion timestamps, a duration, the raw result XML and
 * a field list. SetDataSetXml parses the XML under a lock and traces parse errors. dataSetResults
 * converts the stored XML into a new DataSet, using dataSetFields, on every read. Dispose only
 * drops the two references.
 */
using System;
using System.Xml;
using System.Data;

namespace ELM.Common.Database
{
	[Serializable]
	public class QueryEventArgs : EventArgs, IDisposable
	{
        /// <summary>
        /// Both timestamps start at construction time; the caller must set the completion time and
        /// timeSpanUsed itself.
        /// </summary>
        public DateTime dateTimeStarted = DateTime.Now;
        public DateTime dateTimeCompleted = DateTime.Now;
        public TimeSpan timeSpanUsed;
        public XmlDataDocument dataSetXml;
        public string dataSetFields;
        public XmlDataDocument SetDataSetXml(string sXml)
        {
            lock (this)
            {
                using (CalbeNia.ELM.PELVAVIOTrace hTrace = new CalbeNia.ELM.PELVAVIOTrace(GetType(), "SetDataSetXml"))
                {
                    // The field is replaced before the input is checked. So a null input leaves an
                    // empty document in the field while returning null, and malformed XML sets the
                    // field to null.
                    dataSetXml = new XmlDataDocument();
                    if (sXml == null)
                        return null;
                    try
                    {
                        dataSetXml.LoadXml(sXml);
                    }
                    catch (System.Xml.XmlException xe)
                    {
                        hTrace.DebugTrace(string.Format("XML: {0}", sXml));
                        hTrace.TraceException(xe);
                        dataSetXml = null;
                    }
                }
                return dataSetXml;
            }
        }

        public DataSet dataSetResults
        {
            get
            {
                // Returns null when no XML was stored or parsing failed.
                if (dataSetXml == null)
                    return null;
                DataSet dataSetOutput = null;

                string sXml = dataSetXml.OuterXml;
                // The result is whatever the helper assigns to dataSetOutput, shaped by the
                // dataSetFields list.
                Utils.TransformTNTXMLtoDataSet(ref sXml, dataSetFields, ref dataSetOutput);
                return dataSetOutput;
            }
        }

        public void Dispose()
        {
            dataSetXml = null;
            dataSetFields = null;
        }
	}
}
