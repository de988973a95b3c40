using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PELVAVIO;

namespace PELVAVIO.Data.Converters
{
    public class DataConverterXmlString : DataConverter
    {
        private Dictionary<object, XtmlKeys> m_oListOfXtmlKeys;

        public Dictionary<object, XtmlKeys> ListOfXtmlKeys
        {
            get { return m_oListOfXtmlKeys; }
            set { m_oListOfXtmlKeys = value; }
        }

        private XtmlUtf m_eUTF;

        public XtmlUtf UTF
        {
            get { return m_eUTF; }
            set { m_eUTF = value; }
        }

        public override List<Type> CollectionTypes
        {
            get
            {
                if (base.CollectionTypes == null)
                {
                    base.CollectionTypes = new List<Type>();
                    base.CollectionTypes.Add(typeof(DataContainer));
                    base.CollectionTypes.Add(typeof(string));
                }

                return base.CollectionTypes;
            }
            set
            {
                base.CollectionTypes = value;
            }
        }

        public DataConverterXmlString(object value)
        {
            Value = value;
        }

        public DataConverterXmlString(object value, XtmlUtf utf)
        {
            Value = value;
            UTF = utf;
        }

        public override Result Execute(object[] oAr)
        {
            Result oResult = new Result();

            try
            {
                if (Value is DataContainer)
                {
                    oResult = _ToXml();
                    return oResult;
                }

                if (Value is string)
                {
                    oResult = _ToDataContainer();
                    return oResult;
                }
            }
            catch (Exception oException)
            {
                oResult = Tracer.Exception(null, oException);
            }
            finally
            {
                if (!oResult.IsOK) oResult.Content = null;
            }

            return oResult;
        }

        private Result _ToDataContainer()
        {
            Result oResult = new Result();
            DataContainer oDataContainer = null;
            XmlTextReader oXmlReader = null;

            try
            {
                Ref oItemContainer = null;
                ListOfXtmlKeys = new Dictionary<object, XtmlKeys>();

                foreach (XtmlKeys eKey in Enum.GetValues(typeof(XtmlKeys)))
                {
                    ListOfXtmlKeys.Add(eKey.ToString(), eKey);
                }

                string sContent = (string)Value;

                if (string.IsNullOrEmpty(sContent))
                {
                    return Tracer.Developer("Param [ value ] IsNullOrEmpty", Result.Values.ParamIsNullOrEmpty);
                }

                oXmlReader = new XmlTextReader(new MemoryStream(PELVAVIO.Utils.Strings.StringConverter.ToUTF8(sContent)));
                oXmlReader.XmlResolver = null;

                if (oXmlReader != null)
                {
                    oDataContainer = new DataContainer();
                    oDataContainer.Key = this.GetType().Name;
                    oDataContainer.Items.AddItem(XtmlKeys.Version, DataManager.FormatVersion);

                    oItemContainer = new Ref();
                    while (oXmlReader.Read())
                    {
                        if (oItemContainer.HasKey)
                        {
                            _ToDataContainer_Node(oItemContainer, oXmlReader);
                            continue;
                        }

                        if (oXmlReader.IsStartElement())
                        {
                            try
                            {
                                oItemContainer.Key = oXmlReader.Name;

                                if (ListOfXtmlKeys.ContainsKey(oItemContainer.Key))
                                    oItemContainer.Key = ListOfXtmlKeys[oItemContainer.Key];
                            }
                            catch
                            {
                            }

                            _ToDataContainer_Items(oItemContainer, oXmlReader);
                        }
                    }

                    oDataContainer.Content = oItemContainer;
                }
            }
            catch (Exception oException)
            {
                oResult = Tracer.Exception(null, oException);
            }
            finally
            {
                if (oXmlReader != null)
                {
                    oXmlReader.Close();
                    oXmlReader = null;
                }

                if (oResult.IsOK) oResult.Content = oDataContainer;
                else oResult.Content = null;
            }

            return oResult;
        }

        private long _ToDataContainer_Node(IRef oParentNode, XmlTextReader oXmlReader)
        {
            if (oXmlReader.NodeType == XmlNodeType.Whitespace) return 0;

            Ref oNodeChild = new Ref();

            if (oXmlReader.IsStartElement())
            {
                try
                {
                    oNodeChild.Key = oXmlReader.Name;

                    if (ListOfXtmlKeys.ContainsKey(oNodeChild.Key))
                        oNodeChild.Key = ListOfXtmlKeys[oNodeChild.Key];
                }
                catch
                {
                }

                _ToDataContainer_Items(oNodeChild, oXmlReader);

                if (oXmlReader.IsEmptyElement)
                {
                    oParentNode.Nodes.Add(oNodeChild);
                    return 0; // Next continue;
                }

                oXmlReader.Read();
                if (oXmlReader.HasValue && (oXmlReader.NodeType != XmlNodeType.Whitespace))
                {
                    oNodeChild.Content = oXmlReader.Value;
                }

                long iResult = _ToDataContainer_Node(oNodeChild, oXmlReader);

                while (iResult != -3 && !oXmlReader.EOF)
                {
                    oXmlReader.Read();
                    iResult = _ToDataContainer_Node(oNodeChild, oXmlReader);
                }

                oParentNode.Nodes.Add(oNodeChild);

                return 0; // Next continue;
            }
            else
            {
                if (oParentNode.IsKeyEqual(oXmlReader.Name)) return -3;

                if (ListOfXtmlKeys.ContainsKey(oXmlReader.Name))
                    if (oParentNode.IsKeyEqual(ListOfXtmlKeys[oXmlReader.Name])) return -3;

                return 0;
            }
        }

        private void _ToDataContainer_Items(Ref oParentNode, XmlTextReader oXmlReader)
        {
            if (!oXmlReader.HasAttributes) return;

            for (int i = 0; i < oXmlReader.AttributeCount; ++i)
            {
                oXmlReader.MoveToAttribute(i);

                try
                {
                    if (!string.IsNullOrEmpty(oXmlReader.Name))
                    {
                        string sKey = oXmlReader.Name;

                        if (ListOfXtmlKeys.ContainsKey(sKey))
                        {
                            oParentNode.Items.AddItem(ListOfXtmlKeys[sKey], oXmlReader.Value);
                        }
                        else
                        {
                            oParentNode.Items.AddItem(oXmlReader.Name, oXmlReader.Value);
                        }
                    }
                }
                catch
                {
                }
            }

            oXmlReader.MoveToElement();
        }

        private Result _ToXml()
        {
            Result oResult = new Result();
            StringWriter oStringWriter = null;
            XmlTextWriter oXmlWriter = null;
            DataContainer oContainer = null;

            try
            {
                oContainer = Value as DataContainer;
                oStringWriter = new StringWriter();
                oXmlWriter = new XmlTextWriter(oStringWriter);
                oXmlWriter.Formatting = Formatting.Indented;

                if (this.UTF == XtmlUtf.UTF8)
                    oXmlWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                else if (this.UTF == XtmlUtf.UTF16)
                    oXmlWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-16'");

                oResult = _ToXml_DataElement(oContainer.Content as IRef, oXmlWriter);

                if (oResult.IsOK) oResult.Content = oStringWriter.ToString();
            }
            catch (Exception oException)
            {
                oResult = Tracer.Exception(null, oException);
            }
            finally
            {
                if (oXmlWriter != null) oXmlWriter.Close();
                oXmlWriter = null;

                if (oStringWriter != null) oStringWriter.Close();
                oStringWriter = null;

                if (!oResult.IsOK) oResult.Content = null;
            }

            return oResult;
        }

        private Result _ToXml_DataElement(IRef oParentNode, XmlTextWriter oXmlWriter)
        {
            Result oResult = Result.Return(Result.Values.OK);

            if (oParentNode == null) return Result.Return(Result.Values.ParamIsNull);
            if (oXmlWriter == null) return Result.Return(Result.Values.ParamIsNull);

            if (!oParentNode.HasKey) return Result.Return(Result.Values.ParamIsNull);

            oXmlWriter.WriteStartElement(oParentNode.Key.ToString());

            foreach (IRef oItem in oParentNode.Items)
            {
                if (oItem.HasKey && oItem.HasContent)
                {
                    if (!((oItem.Content is IRef) || (oItem.Content is RefCollection)))
                        oXmlWriter.WriteAttributeString(oItem.Key.ToString(), oItem.Content.ToString());
                }
            }

            foreach (IRef oItem in oParentNode.Items)
            {
                if (oItem.HasKey && oItem.HasContent)
                {
                    if (oItem.Content is IRef)
                        _ToXml_DataElement(oItem.Content as IRef, oXmlWriter);
                    else if (oItem.Content is RefCollection)
                        _ToXml_DataCollection(oItem.Content as RefCollection, oXmlWriter);
                }
            }

            bool bIsParentWriteStrigEnd = false;

            if (oParentNode.HasContent)
            {
                if (oParentNode.Content is IRef)
                {
                    oXmlWriter.WriteStartElement(XtmlKeys.Element.ToString());
                    IRef oChildNode = oParentNode.Content as IRef;
                    oResult = _ToXml_DataElement(oChildNode, oXmlWriter);
                    oXmlWriter.WriteEndElement();
                    bIsParentWriteStrigEnd = true;
                }
                else if (oParentNode.Content is RefCollection)
                {
                    oXmlWriter.WriteStartElement(XtmlKeys.Element.ToString());
                    RefCollection oChildNodeCollection = oParentNode.Content as RefCollection;
                    oResult = _ToXml_DataCollection(oChildNodeCollection, oXmlWriter);
                    oXmlWriter.WriteEndElement();
                    bIsParentWriteStrigEnd = true;
                }
            }

            oResult = _ToXml_DataCollection(oParentNode.Nodes, oXmlWriter);

            if (oParentNode.HasContent && !bIsParentWriteStrigEnd)
            {
                oXmlWriter.WriteString(oParentNode.Content.ToString());
            }

            oXmlWriter.WriteEndElement();

            return oResult;
        }

        private Result _ToXml_DataCollection(RefCollection nodeCollection, XmlTextWriter xmlWriter)
        {
            Result oResult = Result.Return(Result.Values.OK);

            if (nodeCollection == null)
                return Result.Return(Result.Values.ParamIsNullOrEmpty);

            if (xmlWriter == null)
                return Result.Return(Result.Values.ParamIsNullOrEmpty);

            if (nodeCollection.Count > 0)
            {
                foreach (IRef oItemContainer in nodeCollection)
                {
                    oResult = _ToXml_DataElement(oItemContainer, xmlWriter);

                    if (!oResult.IsOK)
                        return oResult;
                }
            }

            return oResult;
        }
    }
}
