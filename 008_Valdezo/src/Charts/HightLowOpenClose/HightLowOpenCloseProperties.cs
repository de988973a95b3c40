/*
 * Holds the pen size and color for high-low-open-close charts, raises the inherited
 * PropertiesChanged notification whenever a setter actually changes a value, and saves or restores
 * both settings as style entries, writing the color as an HTML color string that RetrieveXmlStyle
 * parses back.
 */
using System;
using System.Collections;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using Valdezo.Glib.Styles;

namespace Valdezo.Charts.HightLowOpenClose
{
	/// <summary>
	/// Description of HightLowOpenCloseChartProperties.
	/// </summary>
	public class HightLowOpenCloseProperties : Valdezo.Glib.Styles.Properties
	{
		private int penSize;
		private Color penColor;
        /// <summary>
        /// Copies through the public setters, so each differing value raises a change notification;
        /// any exception, such as a null argument, is swallowed and reported as false.
        /// </summary>
        public bool Clone(HightLowOpenCloseProperties hlocProperties)
        {
            try
            {
                this.PenColor = hlocProperties.PenColor;
                this.PenSize = hlocProperties.PenSize;
                return true;
            }
            catch
            {
                return false;
            }

        }
		public HightLowOpenCloseProperties()
		{
			penSize = 1;
			penColor = Color.Black;
		}


		[ NotifyParentProperty(true) ,
		DefaultValue(1)]
		public int PenSize
		{
			get { return penSize; }
			set 
			{
				if(penSize != value)
				{
					penSize = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}
		
		[ NotifyParentProperty(true) ,
		DefaultValue(typeof(Color), "Black")]
		public Color PenColor
		{
			get { return penColor; }
			set 
			{
				if(penColor != value)
				{
					penColor = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		public override void Reset()
		{
			penSize = 1;
			penColor = Color.Black;
		}

		#region generate and read XML style.
		public override IDictionary GenerateXmlStyle()
		{
			Hashtable itable = new Hashtable();
			itable.Add("Name",XmlName);
			itable.Add("Type",this.GetType());
			itable.Add("PenColor",System.Drawing.ColorTranslator.ToHtml(PenColor));
			itable.Add("PenSize",PenSize);
			return itable;
		}
		
		public override bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			try
			{
				// Color is applied before size, so if the PenSize element is missing or not an
				// integer, the new color stays set while the method returns false.
				PenColor = System.Drawing.ColorTranslator.FromHtml(xmlDoc["PenColor"].InnerXml);
				PenSize = int.Parse(xmlDoc["PenSize"].InnerXml);
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion
	}
}
