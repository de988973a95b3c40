/*
 * Declares a data process that also exposes a settable list of collection types.
 */
using System;
using System.Collections.Generic;

namespace PELVAVIO.Data.Converters
{
  public interface IDataConverter : IDataProcess
  {
    #region Properties
    List<Type> CollectionTypes
    {
      get;
      set;
    }
    #endregion
  }
}
