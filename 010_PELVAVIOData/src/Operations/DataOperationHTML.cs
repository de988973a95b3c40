namespace PELVAVIO.Data.Operations
{
    using System;
    using System.Collections.Generic;

    public class DataOperationHTML : System.RefOperation
    {
        public List<System.IRef> m_listRef = new List<System.IRef>();

        public override System.Result Execute(IRef oRef)
        {
            System.Result oResult = new System.Result();
            try
            {
                if (oRef.HasKey)
                {
                    if (oRef.Key is System.XtmlKeys)
                    {
                        if ((System.XtmlKeys)oRef.Key == System.XtmlKeys.Html)
                            m_listRef.Add(oRef);
                    }
                }
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            return oResult;
        }
    }
}
