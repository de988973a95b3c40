/*
 * Open, Execute and Close steps, each reporting its outcome as a Result.
 */
using System;

namespace PELVAVIO.Data
{
  public interface IDataProcess 
  {
    #region Functions
    Result Open();
    Result Execute(params System.Object[] oAr);
    Result Close();
    #endregion
  }
}
