/*
 * Rewrites date-function calls embedded in a text value when the value passes through
 * string.Format with this provider. The format string carries a function tag and one argument,
 * separated by a comma. Format picks one of two rewriters by that tag. Each rewriter collects the
 * calls in the value with a CollectorTag, builds one replacement per distinct call and substitutes
 * them all. A failure, a wrong argument count or an unknown tag leaves the text as it was.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using PELVAVIO.Utils.Collectors;

namespace PELVAVIO.Utils.Strings
{
    public class StringFormatterDateRange : System.IFormatProvider,
                                                        System.ICustomFormatter
    {
        /// <summary>
        /// string.Format asks for ICustomFormatter, and returning this routes each placeholder to
        /// Format below.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            return  (formatType == typeof(ICustomFormatter)) ? this : null;
        }

        public string Format(string format, object arg, System.IFormatProvider formatProvider)
        {
            try
            {
                if (arg == null)
                    return null;

                string oSrIN = arg.ToString();
                //
                //Do not process Null or Empty Arguments.
                //
                if (string.IsNullOrEmpty(oSrIN))
                    return null;

                if (string.IsNullOrEmpty(format))
                    return arg.ToString();

                // The format must split into exactly two parts, e.g. "FN_DateFunction,Period". The
                // tag in formats[0] is matched untrimmed, while the argument in formats[1] is
                // trimmed later.
                string[] formats = format.Split(',');
                if (formats.Length == 2)
                {
                    switch (formats[0])
                    {
                        case "PELVAVIOInDateRange":
                            {
                                return _PELVAVIOInDateRange(formats, oSrIN);
                            }
                        case "FN_DateFunction":
                            {
                                return _FN_DateFunction(formats, oSrIN);
                            }

                    }
                }
                else
                {
                    // This is only logged; control falls through and the text is returned
                    // unchanged.
                    Tracer.Developer("Invalid Argument Size", Result.Values.ErrSize);
                }
            }
            catch (Exception e)
            {
                Tracer.Exception(null, e);
            }
            //
            //De-Fault
            //
            return arg.ToString();
        }

        private string _PELVAVIOInDateRange(string[] formats, string value)
        {
            Result result = new Result();
            string rval = string.Empty;
            try
            {
                string tag1 = "PELVAVIOInDateRange(";
                string tag2 = ")";
                // When the value contains "@WhereClause", the quote around the inserted argument
                // is written as two single quotes instead of one.
                string dt = "'";
                if (value.Contains("@WhereClause"))
                    dt = "''";
                // Keyed by the full call text, so a call that appears several times yields one
                // entry, and a single Replace changes every copy.
                Dictionary<string, string> dictReplaceFunctionSet = new Dictionary<string, string>();
                CollectorTag collectorTag = new CollectorTag(tag1, tag2);
                Collection<object> collection = collectorTag.Collect(value);
                // The Result from Tracer.Developer carries ErrNull, so result is no longer OK:
                // both blocks below are skipped and finally returns the input.
                if (collection == null)
                    result = Tracer.Developer("Local [ collection ] IsNull", Result.Values.ErrNull);
                if (result.IsOK)
                {
                    foreach (string collected in collection)
                    {
                        // Each collected entry is the text between the tags, so the full call is
                        // rebuilt in order to find it in the value.
                        string found = tag1 + collected + tag2;
                        string replacement = string.Empty;
                        string[] arrCollected = collected.Split(',');
                        if (arrCollected.Length == 2)
                        {
                            // Keeps the first argument and puts the quoted format argument in
                            // place of the second. For example, "PELVAVIOInDateRange(col,x)" with
                            // format "PELVAVIOInDateRange, Today" becomes
                            // "PELVAVIOInDateRange(col,'Today')".
                            replacement = tag1 + arrCollected[0] + "," + dt + formats[1].Trim() + dt + tag2;
                            if (!dictReplaceFunctionSet.ContainsKey(found))
                                dictReplaceFunctionSet.Add(found, replacement);
                        }
                        else
                        {
                            // A call without exactly two arguments, such as "(a,b,c)", fails the
                            // whole value: the loop goes on, nothing is replaced, and finally
                            // restores the input.
                            result = Tracer.Developer("PELVAVIOInDateRange [ Params ] Invalid Size", Result.Values.ErrSize);
                            continue;
                        }
                    }
                }
                if (result.IsOK)
                {
                    rval = value;
                    foreach (KeyValuePair<string, string> rpl in dictReplaceFunctionSet)
                    {
                        rval = rval.Replace(rpl.Key, rpl.Value);
                    }
                }
            }
            catch (Exception e)
            {
                result = Tracer.Exception(null, e);
            }
            finally
            {
                // Any failure, including an exception, returns the original value rather than a
                // partial rewrite.
                if (result.NotOK)
                    rval = value;
            }
            return rval;
        }


        private string _FN_DateFunction(string[] formats, string value)
        {
            Result result = new Result();
            string rval = string.Empty;
            try
            {
                string tag1 = "FN_DateFunction(";
                string tag2 = ")";
                string dt = "'";
                if (value.Contains("@WhereClause"))
                    dt = "''";
                Dictionary<string, string> dictReplaceFunctionSet = new Dictionary<string, string>();
                CollectorTag collectorTag = new CollectorTag(tag1, tag2);
                Collection<object> collection = collectorTag.Collect(value);
                if (collection == null)
                    result = Tracer.Developer("Local [ collection ] IsNull", Result.Values.ErrNull);
                if (result.IsOK)
                {
                    foreach (string collected in collection)
                    {
                        string found = tag1 + collected + tag2;
                        string replacement = string.Empty;
                        string collectedLower = collected.ToLower();
                        // Whatever was inside the call is dropped. The new argument is the format
                        // argument plus "Start" or "End", taken from the old argument. For
                        // example, "FN_DateFunction(StartDate)" with format
                        // "FN_DateFunction,Period" becomes "FN_DateFunction('PeriodStart')".
                        replacement = tag1 + dt + formats[1].Trim();
                        // The checks run in this order, so an argument containing both words gets
                        // Start. One containing neither gets just the format argument, as in
                        // "FN_DateFunction('Period')".
                        if (collectedLower.Contains("start"))
                            replacement += "Start";
                        else if (collectedLower.Contains("end"))
                            replacement += "End";
                        replacement += dt + tag2;
                        if (!dictReplaceFunctionSet.ContainsKey(found))
                            dictReplaceFunctionSet.Add(found, replacement);
                    }
                }
                if (result.IsOK)
                {
                    rval = value;
                    foreach (KeyValuePair<string, string> rpl in dictReplaceFunctionSet)
                    {
                        rval = rval.Replace(rpl.Key, rpl.Value);
                    }
                }
            }
            catch (Exception e)
            {
                result = Tracer.Exception(null, e);
            }
            finally
            {
                if (result.NotOK)
                    rval = value;
            }
            return rval;
        }



    }



}
