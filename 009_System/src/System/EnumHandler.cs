using System.Collections.Generic;
using PELVAVIO.Utils.Strings;

namespace System
{
    /// <summary>
    ///  This static class extends the Standard System.Enum Type.
    ///  
    ///  Generics are used heavily here, to eliminate the need to
    ///  pass Type objects in. They are passed in at definition, 
    ///  then used in these static methods
    /// </summary>
    public static class EnumHandler<T>
    {
        /// <summary>
        /// Used to get the enumerations attributes 
        /// 
        /// =============================================================================
        /// </summary>
        /// <returns>object array of Attribute Types and associated Values</returns>
        public static object[] GetAttributes()
        {
            try
            {
                return typeof(T).GetCustomAttributes(true);
            }
            catch (Exception e)
            {
                Tracer.Exception(null,e);
            }
            return null;
        }

        /// <summary>
        /// Gets the general Display String bassed on Type
        /// 
        /// Just Breaks apart aCamelCaseEnumForExample into
        /// a a camel case string
        /// 
        /// =============================================================================
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToDisplayString(T value)
        {
            try
            {
                return string.Format(new StringFormatterCase(), "{0:camel-space}", value.ToString());
            }
            catch (Exception e)
            {
                Tracer.Exception(null,e);
            }
            return null;
        }

        /// <summary>
        ///  Overloaded to allow for string parsing
        /// =============================================================================
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static T FromDisplayString(string s)
        {
            try
            {
                if (!string.IsNullOrEmpty(s))
                    return (T)Enum.Parse(typeof(T), s.Replace(" ", ""), true);
            }
            catch (Exception e)
            {
                Tracer.Exception(null, e);
            }
            return default(T);
        }

        /// <summary>
        ///  Overloaded to allow for string parsing
        /// =============================================================================
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static T FromString(string s)
        {
            try
            {
                if (!string.IsNullOrEmpty(s))
                    return (T)Enum.Parse(typeof(T), s, true);
            }
            catch (Exception e)
            {
                Tracer.Exception(null, e);
            }
            return default(T);
        }

        /// <summary>
        /// buh... does what it says, needed for UI display of enums.
        /// 
        /// =============================================================================
        /// </summary>
        /// <returns>List of Strings that are Spaced properly</returns>
        public static List<string> ToStringList()
        {
            List<string> result = new List<string>();
            try
            {
                foreach (T value in Enum.GetValues(typeof(T)))
                {
                    result.Add(EnumHandler<T>.ToDisplayString(value));
                }
                return result;
            }
            catch (Exception e)
            {
                Tracer.Exception(null, e);
            }
            return null;
        }

        /// <summary>
        /// returns the value for XML Serialization of the template type
        /// 
        /// =============================================================================
        /// </summary>
        public static string XmlName
        {
            get
            {
                try
                {
                    return typeof(T).Name;
                }
                catch (Exception e)
                {
                    Tracer.Exception(null, e);
                }
                return null;
            }
        }

        /// <summary>
        /// returns the value for XML Serialization
        /// 
        /// =============================================================================
        /// </summary>
        public static string XmlValue(T value)
        {
            try
            {
                return value.ToString();
            }
            catch (Exception e)
            {
                Tracer.Exception(null, e);
            }
            return null;
        }

        /// <summary>
        /// Array of all enum Values
        /// 
        /// 5.14.2012
        /// =============================================================================
        /// </summary>
        public static Array GetValues
        {
            get
            {
                try
                {
                    return Enum.GetValues(typeof(T));
                }
                catch (Exception e)
                {
                    Tracer.Exception(null, e);
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the Default value for the specified Enum, which should be the first value.
        /// 
        /// 5.14.2012
        /// =============================================================================
        /// </summary>
        public static T Default
        {
            get
            {
                return default(T);
            }
        }

        /// <summary>
        /// Returns the Amount of values in the specified Enum.
        /// 
        /// 5.14.2012
        /// =============================================================================
        /// </summary>
        public static int Count
        {
            get
            {
                try
                {
                    return Enum.GetValues(typeof(T)).Length;
                }
                catch (Exception e)
                {
                    Tracer.Exception(null, e);
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns the enum that corresponds to the given int value
        /// 
        /// 5.14.2012
        /// =============================================================================
        /// </summary>
        public static T FromInt(int i)
        {
            try
            {
                if (Enum.IsDefined(typeof(T), i))
                {
                    return (T)Enum.ToObject(typeof(T), i);
                }
            }
            catch (Exception e)
            {
                Tracer.Exception(null, e);
            }
            return default(T);
        }
    }
}
