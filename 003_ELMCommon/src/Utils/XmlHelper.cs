/*
 * Static XML helpers: XmlSerializer round-trips, XPath quoting, node and attribute readers and
 * writers, and XSLT loading and transformation. Compiled stylesheets are cached by URL in a static
 * dictionary under a lock, so each URL is loaded once per process. URLs containing "res:" are
 * fetched through MSXML XMLHTTP; others are loaded through XmlUrlResolver. Transform accepts a
 * compiled transform or a URL, plus either a string or a navigable input, and returns the output
 * as a string. The short readers return defaults (empty string, 0, false, DateTime.MinValue); the
 * bool overloads return the value through an out parameter and trace exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace ELM.Common.Utils
{
    public class XmlHelper
    {
        public enum XmlContentType
        {
            Text,
            Xml
        }
        /// <summary>
        /// Keyed by the exact URL string, so differently spelled URLs are cached separately, and
        /// entries are never removed.
        /// </summary>
        private static Dictionary<string, System.Xml.Xsl.XslCompiledTransform> s_TransformCache
            = new Dictionary<string, System.Xml.Xsl.XslCompiledTransform>();

        public static string ToXml(object obj)
        {
            StringBuilder sb = new StringBuilder();
            // Serializes with the object's runtime type, not its declared type.
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (StringWriter writer = new StringWriter(sb))
            {
                serializer.Serialize(writer, obj);
                writer.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Quotes a value for an XPath expression, so a name holding an apostrophe stays one literal.
        /// </summary>
        public static string XPathLiteral(string value)
        {
            // Null is treated as empty, giving "''". "it's" becomes "\"it's\"". a'b"c has both
            // quote kinds, so it becomes concat('a',"'",'b"c').
            string s = value ?? "";
            if (s.IndexOf('\'') < 0)
                return "'" + s + "'";
            if (s.IndexOf('"') < 0)
                return "\"" + s + "\"";
            return "concat('" + s.Replace("'", "',\"'\",'") + "')";
        }

        // Avoid crashing if we don't know what kind of object it is.
        public static object FromXml(string sXml, System.Type type)
        {
            // Empty text, or text whose first non-blank character is not '<', returns null without
            // trying to deserialize.
            if (sXml.Trim() == string.Empty) return null;
            if (sXml.Trim()[0] != '<') return null;

            object obj = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(type);
                using (StringReader reader = new StringReader(sXml))
                {
                    XmlReaderSettings xrs = new XmlReaderSettings();
                    xrs.IgnoreComments = true;
                    xrs.IgnoreWhitespace = false; // was true when PreserveWhitespace was disabled...
                    using (XmlReader xreader = XmlReader.Create(reader, xrs))
                    {
                        // Any deserialization error is traced along with the type and the XML, and
                        // the method returns null.
                        obj = serializer.Deserialize(xreader);
                    }
                }
            }
            catch (System.Exception e)
            {
                using (CalbeNia.ELM.PELVAVIOTrace trace = new CalbeNia.ELM.PELVAVIOTrace("ELM.Common.Utils.XmlHelper", "FromXml"))
                {
                    trace.TraceException(e);
                    trace.WarningTrace(string.Format("{0} {1}...", type.ToString(), sXml));
                }
            }
            return obj;
        }

        public static string GetNodeValue(XmlNode node, string nodeName)
        {
            // nodeName is an XPath relative to node, and only the first match is used.
            var xn = node.SelectSingleNode(nodeName);
            if (xn == null)
            {
                return string.Empty;
            }
            return xn.InnerXml;
        }

        public static void SetNodeValue(XmlNode node, string nodeName, string format, params object[] args)
        {
            var xn = node.SelectSingleNode(nodeName);
            if (xn == null)
            {
                // A missing node is created as a direct child named nodeName, so here nodeName
                // must be a plain element name, not a path.
                xn = node.OwnerDocument.CreateElement(nodeName);
                node.AppendChild(xn);
            }
            // Assigned as InnerXml, so the formatted text is parsed as markup; for example,
            // ("count", "{0}", 5) stores 5.
            xn.InnerXml = string.Format(format, args);
        }

        public static void SetAttribute(XmlNode node, string name, string format, params object[] args)
        {
            if (node.Attributes[name] == null)
            {
                var xa = node.OwnerDocument.CreateAttribute(name);
                node.Attributes.Append(xa);
            }
            node.Attributes[name].Value = string.Format(format, args);
        }

        public static string GetAttribute(XmlNode node, string name)
        {
            if (node.Attributes[name] == null)
            {
                return string.Empty;
            }
            return node.Attributes[name].Value;
        }

        public static long GetAttributeNumber(XmlNode node, string name)
        {
            try
            {
                // A missing attribute and a non-numeric value both end in the catch, so 0 cannot
                // be told apart from a real 0.
                return Convert.ToInt64(node.Attributes[name].Value);
            }
            catch
            {
            }
            return 0;
        }

        public static bool GetAttributeBool(XmlNode node, string name)
        {
            try
            {
                // Convert.ToBoolean accepts only "true" or "false", ignoring case; "1" ends in the
                // catch and gives false.
                return Convert.ToBoolean(node.Attributes[name].Value);
            }
            catch
            {
            }
            return false;
        }

        public static DateTime GetAttributeDate(XmlNode node, string name)
        {
            try
            {
                // DateTime.Parse uses the current culture; a missing or unparsable value gives
                // DateTime.MinValue.
                return DateTime.Parse(node.Attributes[name].Value);
            }
            catch
            {
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// This function provides a caching mechanism for XSLT files so that we are 
        /// not loading them from disk every time a user clicks on a tree node or
        /// possibly for other reasons.
        /// </summary>
        /// <param name="sUrl">URL of the xslt file</param>
        public static System.Xml.Xsl.XslCompiledTransform LoadResourceDocument(string sUrl)
        {
            if (sUrl == null || sUrl.Length == 0) return null;

            // The document() function is disabled and embedded script is enabled for every
            // stylesheet loaded here.
            System.Xml.Xsl.XsltSettings settings = new System.Xml.Xsl.XsltSettings(false, true);
            System.Xml.Xsl.XslCompiledTransform xslt = null;
            lock (s_TransformCache)
            {
                if (s_TransformCache.TryGetValue(sUrl, out xslt))
                {
                    return xslt;
                }
                xslt = new System.Xml.Xsl.XslCompiledTransform();
                // "res:" anywhere in the URL selects the XMLHTTP path.
                if (sUrl.IndexOf("res:") == -1)
                {
                    xslt.Load(sUrl, settings, new System.Xml.XmlUrlResolver());
                }
                else
                {
                    Type type = typeof(MSXML2.XMLHTTP);
                    MSXML2.IXMLHTTPRequest xmlHTTP = (MSXML2.IXMLHTTPRequest)Activator.CreateInstance(type);
                    try
                    {
                        // A synchronous GET with empty credentials; send returns only after the
                        // response arrives.
                        xmlHTTP.open("GET", sUrl, false, "", "");
                        xmlHTTP.send("");
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    StringReader sr = new StringReader(xmlHTTP.responseText);
                    System.Xml.XmlReader xmlRdr = System.Xml.XmlReader.Create(sr);
                    // With a null resolver, imports and includes inside a fetched stylesheet
                    // cannot be resolved.
                    xslt.Load(xmlRdr, settings, null);
                }
                if (xslt != null)
                {
                    // A load that throws leaves the lock without caching anything, so the next
                    // call tries again.
                    s_TransformCache[sUrl] = xslt;
                }
            }
            return xslt;
        }

        public static string LoadResourceString(string sUrl)
        {
            Type type = typeof(MSXML2.XMLHTTP);
            MSXML2.IXMLHTTPRequest xmlHTTP = (MSXML2.IXMLHTTPRequest)Activator.CreateInstance(type);
            try
            {
                xmlHTTP.open("GET", sUrl, false, "", "");
                xmlHTTP.send("");
            }
            catch (Exception)
            {
                throw;
            }

            return xmlHTTP.responseText;
        }

        public static string Transform(object xmlObject, object xsltObject)
        {
            System.Xml.Xsl.XslCompiledTransform xsltDoc = null;
            if (xsltObject is System.Xml.Xsl.XslCompiledTransform)
            {
                xsltDoc = (System.Xml.Xsl.XslCompiledTransform)xsltObject;
            }
            else
            {
                // Any xsltObject that is not a compiled transform is cast to a string URL and goes
                // through the cache.
                xsltDoc = LoadResourceDocument((string)xsltObject);
            }
            StringBuilder sb = new StringBuilder();
            System.Xml.XmlWriterSettings xws = new System.Xml.XmlWriterSettings();
            // Auto lets the writer accept either a whole document or a fragment. Because the
            // writer is created here, the stylesheet's xsl:output settings do not apply.
            xws.ConformanceLevel = System.Xml.ConformanceLevel.Auto;
            using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(sb, xws))
            {
                if (xmlObject is string)
                {
                    StringReader sr = new StringReader((string)xmlObject);
                    System.Xml.XmlReader xmlRead = System.Xml.XmlReader.Create(sr);
                    xsltDoc.Transform(xmlRead, xw);
                }
                else
                {
                    xsltDoc.Transform((System.Xml.XPath.IXPathNavigable)xmlObject, xw);
                }
            }
            return sb.ToString();
        }

        #region XMLNode Utility functions
        public static bool GetAttribute(XmlNode xnNode, string sAttributeName, out string sAttributeValue)
        {
            // Any failure, including a null node or a blank name, returns false with an empty
            // value, and exceptions are traced.
            sAttributeValue = string.Empty;
            bool bRet = true;

            try
            {
                if (xnNode == null)
                {
                    bRet = false;
                }
                if (sAttributeName.Trim() == string.Empty)
                {
                    bRet = false;
                }
                if (xnNode.Attributes[sAttributeName] == null)
                {
                    bRet = false;
                }
                if (bRet)
                {
                    sAttributeValue = xnNode.Attributes[sAttributeName].Value;
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                using (CalbeNia.ELM.PELVAVIOTrace trace = new CalbeNia.ELM.PELVAVIOTrace("ELM.Common.Utils.PELVAVIOUtils", "GetAttribute"))
                {
                    trace.TraceException(ex);
                }
            }

            return bRet;
        }

        public static bool GetXMLNodeContent(XmlNode xnParentNode, string sChildNodeName, XmlContentType eContentType, out string sNodeValue)
        {
            sNodeValue = string.Empty;
            bool bRet = true;

            try
            {
                if (xnParentNode == null)
                {
                    bRet = false;
                }
                if (sChildNodeName.Trim() == string.Empty)
                {
                    bRet = false;
                }

                XmlNode xnNode = null;
                // If the parent itself has the requested name (trimmed, ignoring case), the parent
                // is used; otherwise the first descendant with that name is used.
                if (xnParentNode.Name.Trim().ToLower() == sChildNodeName.Trim().ToLower())
                {
                    xnNode = xnParentNode;
                }
                else
                {
                    // The name is inserted unquoted, so it must be a valid XPath element name.
                    string sPath = string.Format(".//{0}", sChildNodeName);
                    xnNode = xnParentNode.SelectSingleNode(sPath);
                    if (xnNode == null)
                    {
                        bRet = false;
                    }
                }

                if (bRet)
                {
                    bRet = GetXMLNodeContent(xnNode, eContentType, out sNodeValue);
                }

                xnNode = null;
            }
            catch (Exception ex)
            {
                bRet = false;
                using (CalbeNia.ELM.PELVAVIOTrace trace = new CalbeNia.ELM.PELVAVIOTrace("ELM.Common.Utils.PELVAVIOUtils", "GetXMLNodeContent(4)"))
                {
                    trace.TraceException(ex);
                }
            }

            return bRet;

        }

        public static bool GetXMLNodeContent(XmlNode xnNode, XmlContentType eContentType, out string sNodeValue)
        {
            sNodeValue = string.Empty;
            bool bRet = true;

            try
            {
                if (xnNode == null)
                {
                    bRet = false;
                }
                if (bRet)
                {
                    // Text returns InnerText, with markup stripped; Xml returns InnerXml, with
                    // markup kept.
                    if (eContentType == XmlContentType.Text)
                    {
                        sNodeValue = xnNode.InnerText;
                    }
                    else if (eContentType == XmlContentType.Xml)
                    {
                        sNodeValue = xnNode.InnerXml;
                    }
                    else
                    {
                        bRet = false;
                    }
                }

            }
            catch (Exception ex)
            {
                bRet = false;
                using (CalbeNia.ELM.PELVAVIOTrace trace = new CalbeNia.ELM.PELVAVIOTrace("ELM.Common.Utils.PELVAVIOUtils", "GetXMLNodeContent(3)"))
                {
                    trace.TraceException(ex);
                }
            }

            return bRet;
        }
        #endregion //XMLNode Utility functions

    }
}
