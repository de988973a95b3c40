using System;
using System.Collections.Generic;

namespace PELVAVIO.Data.Operations
{
    public class DataOperationTables : RefOperation
    {
        public List<IRef> m_listRef = new List<IRef>();

        public override Result Execute(IRef oRef)
        {
            Result oResult = new Result();

            try
            {
                if (oRef.HasKey)
                {
                    if (oRef.Key is XtmlKeys)
                    {
                        if ((XtmlKeys)oRef.Key == XtmlKeys.Table)
                            m_listRef.Add(oRef);
                    }
                }
            }
            catch (Exception oException)
            {
                oResult = Tracer.Exception(null, oException);
            }

            return oResult;
        }
    }
}
