/*
 * Converts an element tree held in a DataContainer between two table layouts, chosen by the format
 * string. Execute sends "to-database" to _ToDatabase and "from-database" to _FromDatabase. Both
 * clone the container's Ref content and use DataOperationTables to collect the nodes that hold
 * tables. They rewrite each DATA_SET in the clone and return a new DataContainer keyed with this
 * class name and tagged with the producer version. In the database layout, rows keep their cells
 * as items keyed by the to-hex form of the column name, and the ROW_INDEX 0 row maps those keys to
 * type names. In the other layout, cells are child nodes with Column and DATA_TYPE items.
 */
using System;
using System.Collections.Generic;

namespace PELVAVIO.Data.Formatters
{
  public class DataFormatterDatabase : DataFormatter
  {
    /// <summary>
    /// Value must be a DataContainer whose Content is a Ref; Format selects the conversion
    /// direction.
    /// </summary>
    public DataFormatterDatabase(System.Object value, System.Object format)
      : base(value, format)
    {
    }

    // Return Result Reference.
    public override System.Result Execute(params object[] oAr)
    {
      // A format other than the two cases leaves this fresh Result as the return value.
      System.Result eRet = new System.Result();
      try
      {
        switch (this.Format.ToString())
        {
          case "to-database":
            eRet = _ToDatabase();
            break;
          case "from-database":
            eRet = _FromDatabase();
            break;
        }
        // A failed conversion only adds a warning trace; the failing Result is still returned, and
        // the finally block nulls its Content.
        if (eRet.NotOK) System.Tracer.Developer("Method [ " + this.Format.ToString() + " ] Failed ", Result.Values.WARNING);

      }
      catch (System.Exception exc) { eRet = System.Tracer.Exception(null, exc); }
      finally { if (!eRet.IsOK) { eRet.Content = null; } }
      return eRet;
    }

    // ----------------------------------------------------
    // Private Methods.
    private System.Result _ToDatabase()
    {
      System.Result eRet = new System.Result();
      // Function -----------------------
      DataContainer dataContainer = null;
      try
      {
        // A missing container or missing Ref content ends the call with a NOT_FOUND result from
        // the tracer.
        DataContainer xtmlContainer = (this.Value as DataContainer);
        if (xtmlContainer == null) return System.Tracer.Developer("Container IsNull", Result.Values.NOT_FOUND);
        System.Ref xtmlContent = (xtmlContainer.Content as System.Ref);
        if (xtmlContent == null) return System.Tracer.Developer("Container Content IsNull", Result.Values.NOT_FOUND);

        // The output is wrapped in a new container keyed by this class name and tagged with the
        // producer format version.
        dataContainer = new DataContainer();
        dataContainer.Key = this.GetType().Name;
        dataContainer.Items.AddItem(System.XtmlKeys.XTML_PRODUCER, PELVAVIO.Data.DataManager.FormatVersion);

        // All rewriting below works on the object returned by Clone, and on success this clone
        // becomes the new container's Content.
        System.Ref contentClone = (System.Ref)xtmlContent.Clone();
        if (contentClone == null) return System.Tracer.Developer("Local [ contentClone ] IsNull", Result.Values.NOT_FOUND);
        if (contentClone.Nodes == null) return System.Tracer.Developer("Local [ contentClone.Nodes ] IsNull", Result.Values.NOT_FOUND);

        // The operation runs over the clone's nodes and gathers in m_listRef the nodes this loop
        // treats as table holders; a failing run skips all rewriting and is reported.
        PELVAVIO.Data.Operations.DataOperationTables operation = new PELVAVIO.Data.Operations.DataOperationTables();
        eRet = contentClone.Nodes.Operation(operation);
        if (eRet.IsOK)
        {
          foreach (System.Ref oRefChild in operation.m_listRef)
          {
            System.Ref oTableNode = oRefChild.Nodes.FindByKey(System.XtmlKeys.DATA_SET);
            if (oTableNode != null)
            {
              List<string> oListColumnNames = new List<string>();
              System.Ref oHeaderRow = null;
              // The header is the DATA node whose ROW_INDEX property is 0; each Column item on its
              // child nodes, in order, gives one column name, so list position equals cell
              // position.
              oHeaderRow = oTableNode.Nodes.FindByKeyPropertyValue(System.XtmlKeys.DATA, System.XtmlKeys.ROW_INDEX, 0);
              if (oHeaderRow != null)
              {
                if (oHeaderRow.HasNodes)
                {
                  foreach (System.Ref oRowChild in oHeaderRow.Nodes)
                  {
                    if (oRowChild.HasItems)
                    {
                      foreach (System.Ref oColumn in oRowChild.Items)
                      {
                        if (oColumn.HasKey)
                        {
                          if ((System.XtmlKeys)oColumn.Key == System.XtmlKeys.Column)
                            oListColumnNames.Add(oColumn.Content.ToString());
                        }
                      }
                    }
                  }
                }
              }
              // A table without a header row or without Column items is left unchanged, and the
              // loop moves on to the next table holder.
              if (oListColumnNames.Count <= 0)
              {
                System.Tracer.Developer("No Column Names", Result.Values.OPERATION_NOT_SUPPORTED);
                continue;
              }
              // Each row, header included, has its cell nodes folded into items on the row itself.
              foreach (System.Ref oRow in oTableNode.Nodes)
              {
                bool bIsForColumnNames = false;
                Object oIndex = oRow.Items.GetItemContent(System.XtmlKeys.ROW_INDEX);
                if (oIndex != null)
                {
                  // Rows without a ROW_INDEX item are handled as data rows.
                  if (((int)oIndex) == 0) bIsForColumnNames = true;
                }
                if (!bIsForColumnNames)
                {
                  // In a data row the n-th cell is paired with the n-th header name. For header
                  // Name, Age and cells Bob, 42, the row gets the items to-hex(Name)=Bob and
                  // to-hex(Age)=42.
                  int iRowValueIndex = 0;
                  foreach (Ref oValues in oRow.Nodes)
                  {
                    Object oRowValue = oValues.Items.GetItemContent(System.XtmlKeys.Column);
                    if (oRowValue != null)
                    {
                      if (iRowValueIndex >= 0 && iRowValueIndex < oListColumnNames.Count)
                        oRow.Items.AddItem(string.Format(new PELVAVIO.Utils.Strings.StringFormatterHex(), "{0:to-hex}", oListColumnNames[iRowValueIndex]), oRowValue);
                    }
                    // The index advances even for a cell with no Column value, so later cells keep
                    // their header positions; cells beyond the header count are dropped.
                    iRowValueIndex++;
                  }
                }
                else
                {
                  foreach (Ref oValues in oRow.Nodes)
                  {
                    Object oRowValue = oValues.Items.GetItemContent(System.XtmlKeys.Column);
                    Object oDataType = oValues.Items.GetItemContent(System.XtmlKeys.DATA_TYPE);
                    // In the header row each cell becomes an item keyed by the to-hex form of its
                    // column name, with the type name as content, defaulting to System.String when
                    // the cell has no DATA_TYPE.
                    if (oDataType == null)
                      oDataType = "System.String";

                    oRow.Items.AddItem(string.Format(new PELVAVIO.Utils.Strings.StringFormatterHex(), "{0:to-hex}", oRowValue.ToString()), oDataType.ToString());
                  }
                }

                // Removing the cell nodes after copying leaves only the flat items on the row.
                oRow.Nodes.Clear();
              }
            }
          }
        }
        else
        {
          System.Tracer.Report("Local [ Operations.DataOperationTables ] IsEmpty", Result.Values.OPERATION_NOT_SUPPORTED);
        }

        // Content is attached only on success; the finally block then puts the container in the
        // Result, or null on failure.
        if (eRet.IsOK) dataContainer.Content = contentClone;
      }
      catch (System.Exception exc) { eRet = System.Tracer.Exception(null, exc); }
      finally { if (eRet.IsOK) eRet.Content = dataContainer; else eRet.Content = null; }

      return eRet;
    }

    /// <summary>
    /// Rebuilds the node layout from the flat item layout: each row's items become a new DATA row
    /// with ROW_INDEX as an item and one Value node per other item, and each table holder's
    /// children are replaced by the rebuilt DATA_SET.
    /// </summary>
    private System.Result _FromDatabase()
    {
      System.Result eRet = new System.Result();
      // Function -----------------------
      DataContainer dataContainer = null;
      try
      {
        DataContainer xtmlContainer = (this.Value as DataContainer);
        if (xtmlContainer == null) return System.Tracer.Developer("Container IsNull", Result.Values.NOT_FOUND);
        System.Ref xtmlContent = (xtmlContainer.Content as System.Ref);
        if (xtmlContent == null) return System.Tracer.Developer("Container Content IsNull", Result.Values.NOT_FOUND);

        dataContainer = new DataContainer();
        dataContainer.Key = this.GetType().Name;
        dataContainer.Items.AddItem(System.XtmlKeys.XTML_PRODUCER, PELVAVIO.Data.DataManager.FormatVersion);

        System.Ref contentClone = (System.Ref)xtmlContent.Clone();
        PELVAVIO.Data.Operations.DataOperationTables operation = new PELVAVIO.Data.Operations.DataOperationTables();
        eRet = contentClone.Nodes.Operation(operation);
        if (eRet.IsOK)
        {
          foreach (System.Ref oRefChild in operation.m_listRef)
          {
            System.Ref oTableNode = oRefChild.Nodes.FindByKey(System.XtmlKeys.DATA_SET);
            // The new table node is created even when the holder has no DATA_SET, so such a holder
            // ends up with a single empty DATA_SET after the swap below.
            System.Ref oTableNodeNew = new System.Ref(System.XtmlKeys.DATA_SET);
            if (oTableNode != null)
            {
              foreach (System.Ref oRow in oTableNode.Nodes)
              {
                System.Ref oRowNew = new System.Ref(System.XtmlKeys.DATA);
                bool bIsForColumnNames = false;
                // Items are read in order and the header flag starts false for each row, so a
                // ROW_INDEX 0 item must come before the cell items for them to be read as
                // column-name and type pairs.
                foreach (System.Ref oValues in oRow.Items)
                {
                  System.Ref oValueNew = new System.Ref(System.XtmlKeys.Value);
                  // Keys are compared by their string form, so a ROW_INDEX key stored either as
                  // the enum or as its name matches.
                  if (oValues.Key.ToString() == System.XtmlKeys.ROW_INDEX.ToString())
                  {
                    int iRowID = System.Convert.ToInt32(oValues.Content.ToString());
                    if (iRowID == 0)
                      bIsForColumnNames = true;
                    else
                      bIsForColumnNames = false;
                    // The row index is kept as an int item on the new row.
                    oRowNew.Items.AddItem(new System.Ref(System.XtmlKeys.ROW_INDEX, iRowID));
                  }
                  else
                  {
                    // For header items, the item key becomes the Column value and the item content
                    // becomes DATA_TYPE; data items keep only their content, so position alone
                    // links a cell to its column.
                    if (bIsForColumnNames)
                    {
                      oValueNew.Items.AddItem(new System.Ref(System.XtmlKeys.Column, oValues.Key));
                      oValueNew.Items.AddItem(new System.Ref(System.XtmlKeys.DATA_TYPE, oValues.Content));
                    }
                    else                                                                            // ..... column value.
                    {
                      oValueNew.Items.AddItem(new System.Ref(System.XtmlKeys.Column, oValues.Content));
                    }

                    oRowNew.Nodes.AddItem(oValueNew);
                  }
                }
                oTableNodeNew.Nodes.AddItem(oRowNew);
              }
            }
            // The holder's previous children are all dropped and replaced by the rebuilt table
            // alone.
            oRefChild.Nodes.Clear();
            oRefChild.Nodes.AddItem(oTableNodeNew);
          }
        }

        if (eRet.IsOK) dataContainer.Content = contentClone;
      }
      catch (System.Exception exc) { eRet = System.Tracer.Exception(null, exc); }
      finally { if (eRet.IsOK) eRet.Content = dataContainer; else eRet.Content = null; }

      return eRet;
    }
  }
}
