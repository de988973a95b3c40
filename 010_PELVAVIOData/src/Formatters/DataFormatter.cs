using System;

namespace PELVAVIO.Data.Formatters
{
    public class DataFormatter : IDataFormatter, IDataProcess
    {
        private object m_oValue;
        public object Value
        {
            get { return m_oValue; }
            set { m_oValue = value; }
        }

        private object m_oFormat;
        public object Format
        {
            get { return m_oFormat; }
            set { m_oFormat = value; }
        }

        public DataFormatter(object value, object arg)
        {
            Value = value;
            Format = arg;
        }

        public virtual Result Open()
        {
            Result oResult = new Result();

            try
            {
                if (Value == null) return Tracer.Developer("Property [ this.Value ] IsNull", Result.Values.ParamIsNullOrEmpty);
                if (Format == null) return Tracer.Developer("Property [ this.Format ] IsNull", Result.Values.ParamIsNullOrEmpty);
            }
            catch (Exception oException)
            {
                oResult = Tracer.Exception(null, oException);
            }
            finally
            {
            }

            return oResult;
        }

        public virtual Result Execute(object[] oAr)
        {
            return new Result();
        }

        public virtual Result Close()
        {
            return new Result();
        }
    }

}
