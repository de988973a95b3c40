namespace PELVAVIO.Data.Writers
{
    using System;
    using System.Xml;

	/// <summary>
	/// DataWriterXml, 
	/// 
	/// Implements a System.Xml.XmlTextWriter, wrapping it with a PELVAVIO.Data interface.
    /// 
    /// The XmlTextWriter (http://msdn.microsoft.com/en-us/library/system.xml.xmltextwriter.aspx) represents a writer that provides fast non-cached forward-only way of generating streams or files containing XML data that conforms to the W3C Extensible Markup Language (XML) 1.0 Second Edition (http://www.w3.org/TR/2000/REC-xml-20001006) recommendation and the Namespaces in XML (http://www.w3.org/TR/1999/REC-xml-names-19990114/) recommendation.
    /// 
    /// The xml declaration is written manually as a processing instruction.
    /// 
    /// To select the encoding named in the declaration, pass a XtmlKeys.Format Item holding a XtmlUtf value to the DataContainer.Items.
    /// XtmlUtf.UTF8  = Used for UTF-8
    /// XtmlUtf.UTF16 = Used for UTF-16
    /// 
    /// The Default setting is UTF-8 if no prefference is expressed.
    /// 
    /// Example:
    ///     oContainer.Items.AddItem(System.XtmlKeys.Format, System.XtmlUtf.UTF8);
	/// </summary>
    public class DataWriterXml : IDataWriter, IDataProcess
    {
        private DataContainer m_oDataContainer;

        public DataContainer Container
        {
            get { return m_oDataContainer; }
            internal set { m_oDataContainer = value; }
        }

        private XmlTextWriter _oWriter;
        public XmlTextWriter Writer
        {
            get { return _oWriter; }
            internal set { _oWriter = value; }
        }

        public DataWriterXml(DataContainer oContainer)
        {
            this.Container = oContainer;
        }

        public DataWriterXml(string oPath, System.IRef oIRef)
        {
            Container = new DataContainer(this.GetType().Name, oIRef);
            Container.Items.AddItem(System.XtmlKeys.Path, oPath);
        }

        public System.Result Open()
        {
            System.Result oResult = new System.Result();

            try
            {
                if (Container == null) return System.Tracer.Trace("Param [ DataContainer ] IsNull", System.Result.Values.IsNull);

                string sPath = string.Empty;
                object oPath = Container[System.XtmlKeys.Path];
                if (oPath == null) return System.Tracer.Developer("Property [ XtmlKeys.Path ] IsNull", System.Result.Values.IsNull);
                sPath = oPath.ToString();
            
                System.Text.Encoding oEncoding = System.Text.Encoding.UTF8;
                object oEnc = Container[System.XtmlKeys.Encoding ]; 
                if (oEnc != null)
                {
                    if (oEnc is System.Text.Encoding)
                        oEncoding = oEnc as System.Text.Encoding;
                }

                this.Writer = new XmlTextWriter(sPath, oEncoding);
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            return oResult;
        }
    
        public System.Result Execute(object[] oAr)
        {
            System.Result oResult = new System.Result();

            try
            {
                this.Writer.Formatting = System.Xml.Formatting.Indented;

                // Setup Default Xml Stings
                System.XtmlUtf utfSave = System.XtmlUtf.UTF8; //    Use XtmlUtf.UTF8

                object oxMLUTF = this.Container[System.XtmlKeys.Format];
                if (oxMLUTF != null)
                {
                    utfSave = (System.XtmlUtf)oxMLUTF;
                }

                if (utfSave == System.XtmlUtf.UTF8)     Writer.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                else if (utfSave == System.XtmlUtf.UTF16) Writer.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-16'");

                System.IRef oBaseRef = this.Container.Content as System.IRef;
                if (oBaseRef == null) return System.Tracer.Developer("Container Content IsNull", System.Result.Values.IsNull);

                oResult = this._WriteRefData(oBaseRef, Writer);
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            return oResult;
        }

        public System.Result Close()
        {
            System.Result oResult = new System.Result();

            try
            {
                if (this.Writer != null) this.Writer.Close();
                this.Writer = null;
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            finally
            {
            }
            return oResult;
        }

        private System.Result _WriteRefData(System.IRef oRef, XmlTextWriter oWriter)
        {
            System.Result oResult = System.Result.Return(System.Result.Values.OK);

            if (oRef == null) return System.Result.Return(System.Result.Values.InvalidData);
            if (oWriter == null) return System.Result.Return(System.Result.Values.InvalidData);
            if (oRef.HasKey == false) return System.Result.Return(System.Result.Values.InvalidData);

            oWriter.WriteStartElement(oRef.Key.ToString());

            foreach (System.IRef oInner in oRef.Items)
            {
                if (oInner.HasKey && oInner.HasContent)
                {
                    if (!(oInner.Content is System.IRef) && !(oInner.Content is System.RefCollection))
                        oWriter.WriteAttributeString(oInner.Key.ToString(), oInner.Content.ToString());
                }
            }

            foreach (System.IRef oInnerRef in oRef.Items)
            {
                if (oInnerRef.HasKey && oInnerRef.HasContent)
                {
                    if (oInnerRef.Content is System.IRef)
                        _WriteRefData(oInnerRef.Content as System.IRef, oWriter);
                    else if (oInnerRef.Content is System.RefCollection)
                        _WriteCollection(oInnerRef.Content as System.RefCollection, oWriter);
                }
            }

            bool bProcessedContent = false;
            if (oRef.HasContent)
            {
                if (oRef.Content is System.IRef)
                {
                    oWriter.WriteStartElement("Content");    // Write the Header
                    System.IRef oChildRef = oRef.Content as System.IRef;
                    oResult = this._WriteRefData(oChildRef, oWriter);
                    oWriter.WriteEndElement();
                    bProcessedContent = true;
                }
                else if (oRef.Content is System.RefCollection)
                {
                    oWriter.WriteStartElement("Content");    // Write the Header
                    System.RefCollection oCollection = oRef.Content as System.RefCollection;
                    oResult = this._WriteCollection(oCollection, oWriter);
                    oWriter.WriteEndElement();
                    bProcessedContent = true;
                }
            }

            oResult = this._WriteCollection(oRef.Nodes, oWriter);

            if (oRef.HasContent && !bProcessedContent)
            {
                oWriter.WriteString(oRef.Content.ToString());
            }
            oWriter.WriteEndElement();      // Write Element End
            return oResult;
        }

        private System.Result _WriteCollection(System.RefCollection oCollection, XmlTextWriter oWriter)
        {
            System.Result oResult = System.Result.Return(System.Result.Values.OK);

            if (oCollection == null) return System.Result.Return(System.Result.Values.IsNull);
            if (oWriter == null) return System.Result.Return(System.Result.Values.IsNull);

            if (oCollection.Count > 0)
            {
                foreach (System.IRef oRef in oCollection)
                {
                    oResult = this._WriteRefData(oRef, oWriter);
                    if (!oResult.IsOK) return oResult;
                }
            }
            return oResult;
        }
    }
    
    /// <summary>
    /// DataWriterCsv, 
    /// 
    /// Implements a System.IO.StreamWriter, wrapping it with a PELVAVIO.Data interface.
    /// 
    /// The System.IO.StreamWriter (http://msdn.microsoft.com/en-us/library/system.io.streamwriter.aspx) represents a writer that provides fast non-cached forward-only way of generating streams or files.
    /// </summary>
    public class DataWriterCsv : IDataWriter, IDataProcess
    {
        private DataContainer m_oDataContainer;
        public DataContainer Container
        {
            get { return m_oDataContainer; }
            internal set { m_oDataContainer = value; }
        }

        private System.IO.StreamWriter _oWriter;
        public System.IO.StreamWriter Writer
        {
            get { return _oWriter; }
            internal set { _oWriter = value; }
        }

        public DataWriterCsv(DataContainer oContainer)
        {
            this.Container = oContainer;
        }

        public DataWriterCsv(string oPath, System.IRef oIRef)
        {
            Container = new DataContainer(this.GetType().Name, oIRef);
            Container.Items.AddItem(System.XtmlKeys.Path, oPath);
        }

        public System.Result Open()
        {
            System.Result oResult = new System.Result();

            try
            {
                if (Container == null) return System.Tracer.Developer("Param [ DataContainer ] IsNull", System.Result.Values.IsNull);

                string sPath = string.Empty;
                object oPath = Container[System.XtmlKeys.Path];
                if (oPath == null) return System.Tracer.Developer("Property [ XtmlKeys.Path ] IsNull", System.Result.Values.IsNull);
                sPath = oPath.ToString();

                System.Text.Encoding oEncoding = System.Text.Encoding.UTF8;
                object oEnc = Container[System.XtmlKeys.Encoding ];
                if (oEnc != null)
                {
                    if (oEnc is System.Text.Encoding)
                        oEncoding = oEnc as System.Text.Encoding;
                }

                // Appending = false Default
                this.Writer = new System.IO.StreamWriter(sPath, false, oEncoding);
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            return oResult;
        }

        public System.Result Execute(object[] oAr)
        {
            System.Result oResult = new System.Result();

            try
            {
                System.IRef oBaseRef = this.Container.Content as System.IRef;
                if (oBaseRef == null) return System.Tracer.Developer("Container Content IsNull", System.Result.Values.IsNull);

                PELVAVIO.Data.Operations.DataOperationTables oRefOp = new PELVAVIO.Data.Operations.DataOperationTables();

                oResult = oBaseRef.Nodes.Operation(oRefOp);
                if (oResult.IsOK)
                {
                    foreach( System.IRef oRef in oRefOp.m_listRef )
                    {
                        oResult = this._WriteTable(oRef);
                    }
                }
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            return oResult;
        }

        public System.Result Close()
        {
            System.Result oResult = new System.Result();

            try
            {
                if (this.Writer != null) this.Writer.Close();
                this.Writer = null;
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }

            return oResult;
        }
        
        private System.Result _WriteTableAttributes(System.IRef oTable )
        {
            System.Result oResult = System.Result.Return(System.Result.Values.OK);

            try
            {
                bool bHeaderDone = false;
                int iColumn = 0;
                if (bHeaderDone == false)
                {
                    string sLocHeader = ":";
                    foreach (System.IRef oItem in oTable.Items)
                    {
                        if (iColumn > 0) sLocHeader += ",";
                        sLocHeader += oItem.Key.ToString();
                        iColumn++;
                    }
                    bHeaderDone = true;
                    this.Writer.WriteLine(sLocHeader);
                }
                
                // Add Location
                string sLocValue = "";
                iColumn = 0;

                foreach (System.IRef oItem in oTable.Items)
                {
                    if (iColumn > 0) sLocValue += ",";
                    if (oItem.HasContent)
                    {
                        object oContent = oItem.Content;
                        if (oContent.GetType() == typeof(string))
                        { 
                            sLocValue += string.Format(new PELVAVIO.Utils.Strings.StringFormatterCsv(), "{0:csv-quote}", oContent.ToString());
                        }
                        else
                            sLocValue += oContent.ToString();
                    }
                    iColumn++;
                }
                this.Writer.WriteLine(sLocValue);
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            return oResult;
        }

        private System.Result _WriteTable(System.IRef oTable)
        {
            System.Result oResult = System.Result.Return(System.Result.Values.OK);

            try
            {
                oResult = this._WriteTableAttributes(oTable);

                System.IRef oRowContainer = oTable.Nodes.FindByKey(System.XtmlKeys.Rows);
                if (oRowContainer == null) return oResult;

                int nRow= 0;
                foreach (System.IRef oRow in oRowContainer.Nodes)
                {
                    string sLocValue = "";
                    int iColumn = 0;
                    if (nRow == 0)
                    {
                        sLocValue += ":";
                    }
                    foreach (System.IRef oItem in oRow.Nodes)
                    {
                        
                        bool bAdded = false;
                        System.IRef oContentItem = oItem.Items.GetItem(System.XtmlKeys.Content);
                        if (oContentItem != null)
                        {
                            if (oContentItem.HasContent) bAdded = true;
                        }

                       if (iColumn > 0) sLocValue += ",";

                        if (bAdded)
                        {
                            if (nRow == 0)
                            {
                                sLocValue += string.Format(new PELVAVIO.Utils.Strings.StringFormatterCsv(), "{0:csv-clearEscapes}", oContentItem.Content.ToString());
                            }
                            else
                            { 
                                if (oContentItem.Content.GetType() == typeof(string))
                                { 
                                    sLocValue += string.Format(new PELVAVIO.Utils.Strings.StringFormatterCsv(), "{0:csv-quote}", oContentItem.Content.ToString());
                                }
                                else
                                    sLocValue += oContentItem.Content.ToString();
                            }
                        }
                        iColumn++;
                    }
                    nRow++;
                    this.Writer.WriteLine(sLocValue);
                }
                this.Writer.WriteLine(" ");
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            return oResult;
        }
    }
}
