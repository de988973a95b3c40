using System;
using System.Diagnostics;

namespace PELVAVIO.Data
{
    public class DataManager
    {
        public static readonly int FormatVersion = 1;

        public static Result Execute(IDataProcess iData)
        {
            Result oResult = new Result();

            try
            {
                if (iData == null) return Tracer.Trace("IsNull [ iData ]", Result.Values.ParamIsNullOrEmpty);

                oResult = iData.Open();

                if (oResult.IsOK)
                    oResult = iData.Execute(null);
            }
            catch (Exception oException)
            {
                oResult = Tracer.Exception(null, oException);
            }
            finally
            {
                if (iData != null)
                {
                    Result oResultClose = iData.Close();
                    if (!oResultClose.IsOK) oResult.Value = oResultClose.Value;
                }

                if (!oResult.IsOK)  oResult.Content = null;
            }

            return oResult;
        }
    }
}
