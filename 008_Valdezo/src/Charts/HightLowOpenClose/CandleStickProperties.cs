/*
 * Holds the two drawing settings of a candlestick chart, the candle color scheme and the pen
 * width, and its setters raise OnPropertiesChanged only when a value actually changes. Clone
 * copies from another instance through those setters, Reset restores the defaults by writing the
 * fields directly, and GenerateXmlStyle and RetrieveXmlStyle write the settings into a dictionary
 * and read them back from XML child elements with the same key names.
 */
using System;
using System.ComponentModel;
using System.Xml;

using Valdezo.Glib.Styles;

namespace  Valdezo.Charts.HightLowOpenClose
{
    public class CandleStickProperties : Properties
    {
        private CandleColor candleColor;
        private int penSize;
        /// <summary>
        /// Copies through the setters, so each differing value raises a change notification; if an
        /// assignment throws, false is returned and anything already copied stays in place.
        /// </summary>
        public bool Clone(CandleStickProperties candleStickProperties)
        {
            try
            {
                this.CandleColor = candleStickProperties.CandleColor;
                this.PenSize = candleStickProperties.PenSize;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public CandleStickProperties()
        {
            candleColor = CandleColor.BlackWhite;
            penSize = 1;
        }

        [
        NotifyParentProperty(true), 
        DefaultValue(CandleColor.BlackWhite)
        ]
        public CandleColor CandleColor 
        {
            get { return candleColor; }

            set 
            {
                if (candleColor != value) 
                {
                    candleColor = value;
                    this.OnPropertiesChanged(EventArgs.Empty);
                }
            }
        }

        [
        NotifyParentProperty(true), 
        DefaultValue(1)
        ]
        public int PenSize
        {
            get { return penSize; }

            set 
            {
                if (penSize != value)
                {
                    penSize = value;
                    OnPropertiesChanged(EventArgs.Empty);
                }
            }  
        }

        /// <summary>
        /// Writes the fields directly, so unlike the setters it raises no change notification.
        /// </summary>
        public override void Reset() 
        {
            this.candleColor = CandleColor.BlackWhite;
            this.penSize = 1;
        }


        // XML serialization.

        public override System.Collections.IDictionary GenerateXmlStyle()
        {
            System.Collections.Hashtable dict = new System.Collections.Hashtable();

            dict.Add("Name",this.XmlName);
            dict.Add("Type",this.GetType());
            dict.Add("CandleColor",CandleColor);
            dict.Add("PenSize",this.PenSize);

            return dict;
        }

        public override bool RetrieveXmlStyle(XmlNode xmlDoc)
        {
            try
            {

                // A missing child element yields null and the dereference throws, so false is
                // returned; if only PenSize is missing, CandleColor has already been applied by
                // then.
                this.CandleColor = (CandleColor) Enum.Parse(typeof(CandleColor), xmlDoc["CandleColor"].InnerXml);
                PenSize = int.Parse(xmlDoc["PenSize"].InnerXml);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
