/*
 * Reads an XML file into a tree of Ref nodes wrapped in a DataContainer. Open checks that the file
 * exists, builds a lookup from each XtmlKeys name to its enum value, and creates the XmlTextReader
 * that Execute and Close rely on, so Open must run first. Execute takes the first start element as
 * the root, then hands each later node to _ToDataContainer_Element, which recurses through child
 * elements. Names that match an XtmlKeys name are stored as the enum value, others as the raw
 * string. Attributes become items, child elements become nodes, and text or CDATA becomes Content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace PELVAVIO.Data.Readers
{
  public class DataReaderXml : IDataReader, IDataProcess
  {
    private System.String m_sPath = null;
    private XmlTextReader m_oXmlReader = null;

    /// <summary>
    /// Keyed by enum name strings; filled by Open and consulted for every element and attribute
    /// name.
    /// </summary>
    private Dictionary<object, System.XtmlKeys> m_oListOfXtmlKeys = null;

    public System.Text.Encoding Encoder
    {
      get { return m_eEncoding; }
      set { m_eEncoding = value; }
    }
    public string Path
    {
      get { return m_sPath; }
      set { m_sPath = value; }
    }

    public XmlTextReader Reader
    {
      get { return m_oXmlReader; }
      set { m_oXmlReader = value; }
    }

    public Dictionary<object, System.XtmlKeys> ListOfXtmlKeys
    {
      get { return m_oListOfXtmlKeys; }
      set { m_oListOfXtmlKeys = value; }
    }
    // Variables -------------
    private System.Text.Encoding m_eEncoding = System.Text.Encoding.UTF8;

    // Logic --------------------------------------
    public DataReaderXml(System.String sPath)
    {
      Path = sPath;
    }

    public System.Result Open()
    {
      System.Result eRes = System.Result.Return(Result.Values.SUCCESS);
      try
      {
        // An empty path yields NOT_FOUND and a missing file yields FILE_NOT_FOUND; in both cases
        // no reader is created.
        if (string.IsNullOrEmpty(Path)) return System.Tracer.Developer("Property IsNull [ this.Path ]", Result.Values.NOT_FOUND);

        if (!System.IO.File.Exists(Path)) return System.Tracer.Developer("File Doesn't Exist [ " + Path + " ]", Result.Values.FILE_NOT_FOUND);

        ListOfXtmlKeys = new Dictionary<object, System.XtmlKeys>();
        foreach (System.XtmlKeys item in System.Enum.GetValues(typeof(System.XtmlKeys)))
          ListOfXtmlKeys.Add(item.ToString(), item);

        this.Reader = new XmlTextReader(Path);

      }
      catch (Exception eExc) { return System.Tracer.Exception(null, eExc); }
      return eRes;
    }

    public System.Result Execute(params object[] oAr)
    {
      System.Result eRes = System.Result.Return(Result.Values.SUCCESS);
      DataContainer oContainer = null;
      try
      {
        oContainer = new DataContainer();
        oContainer.Key = GetType().Name;

        // Function -----------------------------
        oContainer.Items.AddItem(System.XtmlKeys.Path, Path);
        System.Ref oRef = new Ref();

        while (Reader.Read())
        {
          // Once the root has a key, each later node goes to the element parser; the root's own
          // attributes were stored when it was found.
          if (oRef.HasKey) _ToDataContainer_Element(oRef, this.Reader);
          else if (Reader.IsStartElement())
          {
            try
            {
              oRef.Key = Reader.Name;
              // A name matching an XtmlKeys member is replaced by the enum value, which is why end
              // tags are later checked against both forms.
              if (ListOfXtmlKeys.ContainsKey(oRef.Key)) oRef.Key = ListOfXtmlKeys[oRef.Key];
            }
            catch { }
            _ToDataContainer_Attributes(oRef, this.Reader);
          }
        }
        oContainer.Content = oRef;
      }
      catch (Exception eExc) { eRes = System.Tracer.Exception(null, eExc); }
      finally { if (!eRes.IsOK) oContainer = null; else eRes.Content = oContainer; }
      return eRes;
    }

    public System.Result Close()
    {
      System.Result eRes = System.Result.Return(Result.Values.SUCCESS);
      try
      {
        // Reader is set to null, so a second Close does nothing.
        if (Reader != null) Reader.Close();
        Reader = null;
      }
      catch (Exception eExc) { return System.Tracer.Exception(null, eExc); }
      return eRes;
    }

    // Utils
    private long _ToDataContainer_Element(System.Ref parent, System.Xml.XmlTextReader xmlReader)
    {
      // Return codes: -3 means the parent's end tag was reached, 0 means keep reading; whitespace
      // nodes are skipped.
      if (xmlReader.NodeType == XmlNodeType.Whitespace) return 0;
      // CDATA text becomes the parent's content; the node is not a start element, so it then falls
      // through to the end-tag check.
      if (xmlReader.NodeType == XmlNodeType.CDATA)
      {
        parent.Content = xmlReader.Value;
      }
      System.Ref oSection = new System.Ref();

      if (xmlReader.IsStartElement())
      {
        try
        {
          oSection.Key = xmlReader.Name;
          if (ListOfXtmlKeys.ContainsKey(oSection.Key)) oSection.Key = ListOfXtmlKeys[oSection.Key];
        }
        catch { }
        _ToDataContainer_Attributes(oSection, xmlReader);

        // A self-closing element has no end tag, so it is added at once instead of waiting for -3.
        if (xmlReader.IsEmptyElement)
        {
          parent.Nodes.Add(oSection);
          return 0;
        }

        // Step onto the first child node; if it is text, that text becomes the section's content.
        xmlReader.Read();
        if (xmlReader.HasValue && xmlReader.NodeType != System.Xml.XmlNodeType.Whitespace) oSection.Content = xmlReader.Value;
        long iResult = _ToDataContainer_Element(oSection, xmlReader);
        // Keep consuming nodes into this section until its own end tag returns -3 or the input
        // ends.
        while (iResult != -3 && !xmlReader.EOF)
        {
          xmlReader.Read();
          iResult = _ToDataContainer_Element(oSection, xmlReader);
        }
        // The section is attached only after all its children are read, which still keeps siblings
        // in document order.
        parent.Nodes.Add(oSection);
        return 0;
      }
      else
      {
        // An end tag closes the parent when its name equals the parent key, either as the raw
        // string or as the mapped enum value.
        if (parent.IsKeyEqual(xmlReader.Name)) return -3;
        if (ListOfXtmlKeys.ContainsKey(xmlReader.Name))
          if (parent.IsKeyEqual(ListOfXtmlKeys[xmlReader.Name])) return -3;
        return 0;
      }
    }

    private void _ToDataContainer_Attributes(System.Ref parent, System.Xml.XmlTextReader xmlReader)
    {
      if (xmlReader.HasAttributes)
      {
        for (int i = 0; i < xmlReader.AttributeCount; i++)
        {
          xmlReader.MoveToAttribute(i);
          try
          {
            // Attributes with an empty name or value are skipped, and an exception on one
            // attribute is swallowed so the rest still load.
            if (!string.IsNullOrEmpty(xmlReader.Name) && !string.IsNullOrEmpty(xmlReader.Value))
            {
              String sName = xmlReader.Name;
              if (ListOfXtmlKeys.ContainsKey(sName))
              {
                parent.Items.AddItem(ListOfXtmlKeys[sName], xmlReader.Value);
              }
              else
              {
                parent.Items.AddItem(xmlReader.Name, xmlReader.Value);
              }
            }
          }
          catch { }
        }
        // Returning to the element matters because the caller's IsEmptyElement check and following
        // Read work from the element node, not from an attribute.
        xmlReader.MoveToElement();
      }

    }
  }
}
