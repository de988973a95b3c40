using System;

using System.Data;
namespace PELVAVIO.Data
{
  public static class DataTableHelper
  {
    #region SelectDistinct
    /// <summary>
    /// Read Distinct values for a column.
    /// </summary>
    /// <param name="oSrTableName"></param>
    /// <param name="oSourceTable"></param>
    /// <param name="oSrFieldName"></param>
    /// <returns></returns>
    public static DataTable SelectDistinct(string oSrTableName, DataTable oSourceTable, string oSrFieldName)
    {
      DataTable dt = new DataTable(oSrTableName);
      dt.Columns.Add(oSrFieldName, oSourceTable.Columns[oSrFieldName].DataType);

      object lastValue = null;
      foreach (DataRow dr in oSourceTable.Select("", oSrFieldName))
      {
        if ((lastValue == null) || !(ColumnEqual(lastValue, dr[oSrFieldName])))
        {
          lastValue = dr[oSrFieldName];
          dt.Rows.Add(new object[] { lastValue });
        }
      }
      return dt;
    }

    private static bool ColumnEqual(object A, object B)
    {
      if ((A == DBNull.Value) && (B == DBNull.Value)) //  both are DBNull.Value
        return true;
      if ((A == DBNull.Value) || (B == DBNull.Value)) //  only one is DBNull.Value
        return false;
      return (A.Equals(B));   // value type standard comparison
    }
    #endregion
  }
}
