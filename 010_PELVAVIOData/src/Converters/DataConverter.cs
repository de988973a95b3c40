namespace PELVAVIO.Data.Converters
{
    public class DataConverter : IDataConverter, IDataProcess
    {
        private object m_oValue;
        private System.Collections.Generic.List<System.Type> m_oCollectionTypes;

        public object Value
        {
            get { return m_oValue; }
            set { m_oValue = value; }
        }

        public virtual System.Collections.Generic.List<System.Type> CollectionTypes
        {
            get { return m_oCollectionTypes; }
            set { m_oCollectionTypes = value; }
        }

        protected virtual bool CanConvert()
        {
            System.Result oResult = new System.Result();
            bool bCan = false;

            try
            {
                if (CollectionTypes != null)
                {
                    foreach (System.Type t in CollectionTypes)
                    {
                        if (t == Value.GetType())
                        {
                            bCan = true;
                            break;
                        }
                    }
                }
                else
                {
                    oResult = System.Tracer.Developer("Missing Collection of Types in Derived Class", System.Result.Values.InvalidState);
                }

                if (oResult.IsOK && bCan == false)
                {
                    oResult = System.Tracer.Developer("Invalid Type [ " + Value.GetType().ToString() + " ]", System.Result.Values.InvalidType);
                }
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            finally
            {
                if (!oResult.IsOK) bCan = false;
            }
            return bCan;    // Return
        }

        public virtual System.Result Open()
        {
            System.Result oResult = new System.Result();

            try
            {
                if (Value == null) return System.Tracer.Developer("Property IsNull [ this.Value ]", System.Result.Values.IsNull);
                if (Value is PELVAVIO.Data.DataContainer)
                {
                    if ((Value as PELVAVIO.Data.DataContainer).HasContent == false)
                        return System.Tracer.Developer("DataContainer has no Content", System.Result.Values.NoContent);
                }
                if (CanConvert() == false) return System.Tracer.Developer("Invalid Type [ " + Value.GetType().ToString() + " ]", System.Result.Values.InvalidType);
            }
            catch (System.Exception oException)
            {
                oResult = System.Tracer.Exception(null, oException);
            }
            return oResult;
        }

        public virtual System.Result Execute(object[] oAr)
        {
            return new System.Result();
        }

        public virtual System.Result Close()
        {
            return new System.Result();
        }
    }
}
