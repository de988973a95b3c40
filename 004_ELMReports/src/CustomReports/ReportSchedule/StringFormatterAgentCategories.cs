/*
 * Custom formatter that, passed as the provider to string.Format with the WhereClause format,
 * replaces a placeholder token in SQL text with a filter built from the agent category list.
 * GetFormat hands itself back for ICustomFormatter requests, and Format routes WhereClause to
 * _WhereClause; any other format returns the argument's text unchanged. AgentCategories holds
 * semicolon-separated names. An empty list, or the single name All Agents, produces the
 * always-true predicate ( 1 = 1 ).
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;

using ELM.Common;
using ELM.Common.Database;
using ELM.Common.Utils;

using CalbeNia.ELM;

namespace ELM.Reports.CustomReports.ReportSchedule
{
    /// <summary>
    /// This class is a utility class that is used to format string.
    /// The focus of this class is speficly to create the: Host Where Clause.
    /// 
    /// Where Clause is created by Search String for the fields:
    ///     PELVAVIO_EVENT_COMPUTER_WHERE_CLAUSE
    ///     PELVAVIO_EVENT_COMPUTERNAME_WHERE_CLAUSE
    ///     PELVAVIO_PERF_COMPUTER_WHERE_CLAUSE
    /// </summary>
    public class StringFormatterAgentCategories : IFormatProvider, ICustomFormatter
    {
        private Session m_oSession;
        private string m_sAgentCategories;

        #region IFormatProvider Members
        public object GetFormat(Type formatType)
        {
            if (!(formatType == typeof(ICustomFormatter)))
                return null;

            return this;
        }
        #endregion

        #region ICustomFormatter Members
        /// <summary>
        /// Null arguments and arguments whose text is empty give null. Exceptions are traced, and
        /// the argument text is returned instead.
        /// </summary>
        public string Format(string format, Object arg, IFormatProvider formatProvider)
        {
            try
            {
                if (arg == null) return null;

                string sValue = arg.ToString();
                if (String.IsNullOrEmpty(sValue)) return null;

                if (String.IsNullOrEmpty(format))
                    return arg.ToString();

                switch (format)
                {
                    case ("WhereClause"):
                        return _WhereClause(sValue);
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Tracer.Exception(null, ex);
            }

            return (arg.ToString()); 
        }
        #endregion

        public Session Session
        {
            get
            {
                return m_oSession;
            }
            set
            {
                m_oSession = value;
            }
        }

        public string AgentCategories
        {
            get
            {
                return m_sAgentCategories;
            }
            set
            {
                m_sAgentCategories = value;
            }
        }

        /// <summary>
        /// Constructs the StringFormatterAgentCategories.
        /// </summary>
        public StringFormatterAgentCategories(Session session, string sAgentCategories)
        {
            this.Session = session;
            this.AgentCategories = sAgentCategories;
        }

        private string _WhereClause(string value)
        {
            Result oResult = new Result();
            string sResult = String.Empty;

            // Quotes are doubled when the text contains @WhereClause, so the generated list can
            // sit inside a SQL string literal, and quotes within host names are then quadrupled.
            // Example: host B'C gives 'B''C' normally and ''B''''C'' in that case.
            string sparam = "'";
            if (value.Contains("@WhereClause"))
                sparam = "''";

            try
            {


                bool bEvent_Computername = false;
                if (value.IndexOf("PELVAVIO_EVENT_COMPUTERNAME_WHERE_CLAUSE", 0,
                    StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    bEvent_Computername = true;
                }

                bool bEvent_Computer = false;
                if (value.IndexOf("PELVAVIO_EVENT_COMPUTER_WHERE_CLAUSE", 0,
                    StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    bEvent_Computer = true;
                }

                bool bPerf_Computer = false;
                if (value.IndexOf("PELVAVIO_PERF_COMPUTER_WHERE_CLAUSE", 0,
                    StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    bPerf_Computer = true;
                }

                string sValue = string.Empty;
                // Only one token kind is replaced per call, chosen in this order. The names differ
                // before WHERE_CLAUSE, so the COMPUTER token does not match inside COMPUTERNAME.
                // Text with none of the tokens is returned as is.
                if (bEvent_Computer) sValue = "PELVAVIO_EVENT_COMPUTER_WHERE_CLAUSE";
                else if (bEvent_Computername) sValue = "PELVAVIO_EVENT_COMPUTERNAME_WHERE_CLAUSE";
                else if (bPerf_Computer) sValue = "PELVAVIO_PERF_COMPUTER_WHERE_CLAUSE";

                if (String.IsNullOrEmpty(sValue))
                {
                    return value;
                }

                if (String.IsNullOrEmpty(this.AgentCategories))
                {
                    return value.Replace(sValue, "( 1 = 1 )");
                }



                List<string> hosts = new List<string>();
                // Split keeps empty entries, so a trailing semicolon adds an empty name '' to the
                // IN list.
                string[] HostsList = this.AgentCategories.Split(';');
                foreach (string host in HostsList)
                {
                    hosts.Add(host);
                }

                // All Agents matches the default that ScheduleDefinition assigns when its XML has
                // no AgentCategories attribute.
                if (HostsList.Length == 1 && HostsList[0] == "All Agents")
                {
                    return value.Replace(sValue, "( 1 = 1 )"); ;
                }

                string sWhereClause = "";

                if (bEvent_Computer) sWhereClause = "( PELVAVIOComputer IN ( ";
                else if (bEvent_Computername) sWhereClause = "( ComputerName IN ( ";
                else if (bPerf_Computer) sWhereClause = "( PELVAVIOPerfServer IN ( ";

                bool firstTime = true;
                foreach (string host in hosts)
                {
                    if (!firstTime)
                    {
                        sWhereClause += ", ";
                    }
                    // Example: categories A;B on PELVAVIO_EVENT_COMPUTER_WHERE_CLAUSE produce (
                    // PELVAVIOComputer IN ( 'A', 'B' ) ), and Replace substitutes that for every
                    // occurrence of the token.
                    sWhereClause += sparam + host.Replace("'", sparam + sparam) + sparam;
                    firstTime = false;
                }

                sWhereClause += " ) )";

                return value.Replace(sValue, sWhereClause);
            }
            catch (Exception ex)
            {
                oResult = Tracer.Exception(null, ex);
            }
            finally
            {
                // Successful paths return inside the try, so this matters only after an exception.
                // The input is returned unchanged when the traced Result is NotOK; otherwise
                // sResult stays empty.
                if (oResult.NotOK)
                {
                    sResult = value;
                }
            }
            return sResult;
        }
    }
}
