using System;
using System.Xml;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace PELVAVIO.Utils.Strings
{
    public class StringFormatterSql : IFormatProvider,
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
                case "sql-safe":
                    {
                        return _SqlSafe(arg.ToString());
                    }
                case "sqlxml-safe":
                    {
                        return _SqlXmlSafe(arg.ToString());
                    }

            }
            //
            //De-Fault
            //
            Tracer.Developer("Unknown String Format [ " + format + " ] ", Result.Values.ErrType);
            return arg.ToString();
        }

        private string _SqlSafe(string oSrIN)
        {
            //
            //Replaces "SINGLE QUOTE" in a string with 2 "QUOTES" for correct SQL Parsing
            //
            string oStrOUT = "";

            //
            //Parse the Input string on character at a time
            //

            CharEnumerator p_Enumerator = oSrIN.GetEnumerator();

            while (p_Enumerator.MoveNext())
            {

                char p_achrCurrentCharacter = p_Enumerator.Current;

                //
                //If this character is a Single Quote
                //
                if (p_achrCurrentCharacter == '\'')
                {
                    //
                    //Add it to the Output
                    //
                    oStrOUT = oStrOUT + p_achrCurrentCharacter;
                    //
                    // If there is a Next Character, and it IS a Single Quote
                    //
                    if (p_Enumerator.MoveNext())
                    {
                        p_achrCurrentCharacter = p_Enumerator.Current;
                        switch (p_achrCurrentCharacter)
                        {
                            case '\'':
                                {
                                    oStrOUT = oStrOUT + '\'' + p_achrCurrentCharacter + '\'';
                                    break;
                                }
                            default:
                                {
                                    oStrOUT = oStrOUT + '\'';
                                    oStrOUT = oStrOUT + p_achrCurrentCharacter;
                                    break;
                                }
                        }
                    }
                    else
                    {
                        //
                        // If there is not a Next character add the Single Quote to it and move on.
                        //
                        oStrOUT = oStrOUT + '\'';
                    }
                }
                else
                {
                    //
                    //Add the character to the Output
                    //
                    oStrOUT = oStrOUT + p_achrCurrentCharacter;
                }
            }

            return oStrOUT;
        }

        private string _SqlXmlSafe(string oSrIN)
        {
            //
            //Replaces "Single Quote" in a string with &apos; for correct SQL Xml Parsing
            //
            return oSrIN.Replace("\'", "&apos;");
        }
    }
}
