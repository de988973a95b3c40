using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace PELVAVIO.Data.Converters
{
    public class DataConverterObject<T> : DataConverter
    {
        private T m_oContent;
        public T Content
        {
            get { return m_oContent; }
            set { m_oContent = value; }
        }

        public DataConverterObject(object value)
        {
            Value = value;

            if (!(Value is DataContainer)) Content = (T)value;
        }

        public override Result Execute(object[] args)
        {
            Result oResult = new Result();

            try
            {
                if (Value is DataContainer)
                {
                    oResult = _ToObject();
                }
                else
                {
                    oResult = _ToDataContainer();
                }
            }
            catch (Exception oException)
            {
                oResult = Tracer.Exception(null, oException);
            }
            finally
            {
                if (!oResult.IsOK) oResult.Content = null;
            }

            return oResult;
        }

        private Result _ToDataContainer()
        {
            Result oResult = new Result();

            try
            {
                if (Content == null) return Tracer.Developer("Property [ this.Content ] IsNull", Result.Values.ParamIsNullOrEmpty);

                StringWriter oStringWriter = new StringWriter();
                {
                    try
                    {
                        Type oType = typeof(T);
                        XmlSerializer oXmlSerializer = new XmlSerializer(oType);
                        oXmlSerializer.Serialize(oStringWriter, Content);
                        string sXmlString = oStringWriter.ToString().Substring(oStringWriter.ToString().IndexOf("<" + oType.Name));
                        oResult = DataManager.Execute(new DataConverterXmlString(sXmlString));
                        oStringWriter.Close();
                    }
                    finally
                    {
                        if (oStringWriter != null) oStringWriter.Dispose();
                    }
                }
            }
            catch (Exception oException)
            {
                oResult = Tracer.Exception(null, oException);
            }
            finally
            {
                if (oResult.NotOK) oResult.Content = null;
            }

            return oResult;
        }

        private Result _ToObject()
        {
            Result oResult = new Result();

            try
            {
                if (Value == null) return Tracer.Developer("Property [ this.Value ] IsNull", Result.Values.ParamIsNullOrEmpty);

                oResult = DataManager.Execute(new DataConverterXmlString((DataContainer)Value));

                if (!oResult.IsOK) return oResult;
                
                XmlTextReader oMemoryReader = new XmlTextReader(new MemoryStream(PELVAVIO.Utils.Strings.StringConverter.ToUTF8(oResult.Content.ToString())));

                try
                {
                    Type oType = typeof(T);
                    XmlSerializer oXmlSerializer = new XmlSerializer(oType);
                    oResult.Content = (T)oXmlSerializer.Deserialize(oMemoryReader);
                    oMemoryReader.Close();
                }
                finally
                {
                    if (oMemoryReader != null) oMemoryReader.Dispose();
                }
            }
            catch (Exception oException)
            {
                oResult = Tracer.Exception(null, oException);
            }
            finally
            {
                if (oResult.NotOK) oResult.Content = null;
            }

            return oResult;
        }

        protected override bool CanConvert()
        {
            return true;
        }
    }
}
