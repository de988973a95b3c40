/*
 * Swaps a space and a fixed set of punctuation characters with the escape tokens listed below, in
 * either direction. This happens when text goes through string.Format with this provider and the
 * format "to-hex" or "from-hex". Null or empty input gives null, an empty format gives the text
 * back, and any other format is logged and returns the text unchanged.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace PELVAVIO.Utils.Strings
{
    public class StringFormatterHex : IFormatProvider,
                                    ICustomFormatter
    {
        public object GetFormat(Type formatType)
        {
            return (formatType == typeof(ICustomFormatter)) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null)
                return null;

            string oSrIN = arg.ToString();
            //
            //Do not process Null or Empty Arguments.
            //
            if (oSrIN == null || oSrIN == "")
                return null;

            if (string.IsNullOrEmpty(format))
                return arg.ToString();

            switch (format)
            {
                case "from-hex":
                    {
                        return _FromHex(arg.ToString());
                    }
                case "to-hex":
                    {
                        return _ToHex(arg.ToString());
                    }

            }
            //
            //De-Fault
            //
            Tracer.Developer("Unknown String Format [ " + format + " ] ", Result.Values.ErrType);
            // An unknown format only gets a developer trace; the caller still receives the
            // original text.
            return arg.ToString();

        }

        private string _FromHex(string s)
        {
            Result result = new Result();
            string rval = string.Empty;
            try
            {
                // Every literal occurrence of a token is decoded, even one the text held before
                // any encoding, so "a_x0020_b" becomes "a b".
                rval = s.Replace("_x0020_", " ");
                rval = rval.Replace("_x0025_", "%");
                rval = rval.Replace("_x0028_", "(");
                rval = rval.Replace("_x0029_", ")");
                rval = rval.Replace("_x002A_", "*");
                rval = rval.Replace("_x002E_", ".");
                rval = rval.Replace("_x002F_", "/");
            }
            catch (Exception e)
            {
                result = Tracer.Exception(null, e);
            }
            finally
            {
                // On an exception the input is returned as it was.
                if (result.NotOK)
                    rval = s;
            }
            return rval;
        }

        private string _ToHex(string s)
        {
            Result result = new Result();
            string rval = string.Empty;
            try
            {
                // The order is harmless: no token contains any character replaced after it, so
                // nothing is encoded twice. For example, "a b.c" becomes "a_x0020_b_x002E_c".
                rval = s.Replace(" ", "_x0020_" );
                rval = rval.Replace("%" , "_x0025_");
                rval = rval.Replace("(", "_x0028_");
                rval = rval.Replace(")", "_x0029_");
                rval = rval.Replace("*", "_x002A_");
                rval = rval.Replace(".", "_x002E_");
                rval = rval.Replace("/", "_x002F_");
            }
            catch (Exception e)
            {
                result = Tracer.Exception(null, e);
            }
            finally
            {
                if (result.NotOK)
                    rval = s;
            }
            return rval;
        }

   
    }
}
