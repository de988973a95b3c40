/*
 * Holds the settings for painting a background (an alpha value, a fill style, a border and a fill
 * object) and paints them onto a Graphics. A web-mode flag picks which of two fill objects is
 * live: that one is drawn, serialized, restored and given the fill style. The fill objects and the
 * border are created lazily and subscribed on first access, and their changes are re-raised as
 * this object's ValueChanged, as are changes to its own properties. Styles go out through
 * GenerateXmlStyle as a nested dictionary and come back from an XML node through RetrieveXmlStyle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Valdezo.Utils.Serialization;
using Valdezo.Glib;
using System.ComponentModel;
using System.Web.UI;
using Valdezo.Glib.Design;
using Valdezo.Glib.Design.TypeConverters;

namespace Valdezo.Elements.Background
{
	/// <summary>
	/// Provides background style.
	/// </summary>
	[TypeConverter(typeof(BackgroundStyleTypeConverter))]
    public class BackgroundStyle : IStyleSerializer, ISupportWebMode
	{
        /// <summary>
        /// Opacity from 0 to 255, passed into every fill and border draw call; 255 by default.
        /// </summary>
        private byte alpha;
        private BackgroundBorder borderObj;
        private BackgroundFillObject fillObj;
		private BackgroundFillObjectWeb fillObjectWeb;
		private FillStyle fillStyle;
		private string name;
		private object[] ignorNode;
		private bool webmode;

        /// <summary>
        /// Occurs when a style changed.
        /// </summary>
        [Category("Style")]
        [Description("Occurs when the Style Changed.")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Initialize the new instance of Background style.
        /// </summary>
		public BackgroundStyle():this(true)
		{
		}

		/// <summary>
		/// The parameterless constructor passes true, so web mode is on unless a caller asks
		/// otherwise; no fill or border object is created here.
		/// </summary>
		public BackgroundStyle(bool webmode)
		{
			this.webmode = webmode;
            this.alpha = 255;
			this.fillStyle = FillStyle.Color;
		}

        /// <summary>
        /// Clone all property from a backgroundOjbect.
        /// </summary>
        /// <param name="backgroundOjbect">An existing background object reference.</param>
        /// <returns>Returns true if clone successful.</returns>
        public bool Clone(BackgroundStyle backgroundOjbect)
        {
            // Copies Alpha and the contents of the desktop fill object and of the border only;
            // FillStyle, XmlName and FillObjectWeb are left as they are. Any exception yields
            // false, and whatever was copied before it is kept.
            try
            {
                Alpha = backgroundOjbect.Alpha;
                FillObject.Clone(backgroundOjbect.FillObject);
                BorderObject.Clone(backgroundOjbect.BorderObject);
                return true;
            } 
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// To generate a xml style for serializing this object.
        /// </summary>
        /// <returns>Xml style for serilizing this object property.</returns>
        public System.Collections.IDictionary GenerateXmlStyle()
        {
            System.Collections.Hashtable hash = new System.Collections.Hashtable();
            // An unset or empty XmlName falls back to the name BackgroundStyle.
            if(XmlName != null && XmlName.Length >0)
			{
				hash.Add("Name", XmlName);
			}
			else
			{
				hash.Add("Name", "BackgroundStyle");
			}
			hash.Add("Type", this.GetType());
			hash.Add("Alpha", Alpha);
			hash.Add("BorderObject",this.BorderObject.GenerateXmlStyle());
			hash.Add("FillStyle", this.FillStyle);
			// The FillObject key carries whichever fill object is live, so the same key serves
			// both modes.
			if(webmode)
			{
				hash.Add("FillObject",this.FillObjectWeb.GenerateXmlStyle());
			}
			else
			{
                hash.Add("FillObject", this.FillObject.GenerateXmlStyle());
			}
            return hash;
        }

        /// <summary>
        /// To retreve a xml style for serialize this object.
        /// </summary>
        /// <param name="xmlDoc">Xml node.</param>
        /// <returns>True if retreve successful.</returns>
        public bool RetrieveXmlStyle(System.Xml.XmlNode xmlDoc)
        {
            try
            {
                // Alpha and FillStyle are read from the inner text of child elements. A missing
                // element, a number outside 0 to 255 or an unknown enum name throws; the catch
                // turns that into false and keeps the values already applied.
                Alpha = byte.Parse(xmlDoc["Alpha"].InnerXml);
                BorderObject.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, BorderObject));
                // Setting FillStyle before the fill object is restored pushes it into the live
                // fill object first, so that object's own node is read afterwards.
                this.FillStyle = (FillStyle) Enum.Parse(typeof(FillStyle), xmlDoc["FillStyle"].InnerXml);
                
                if(webmode)
                {
                    FillObjectWeb.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, this.FillObjectWeb));
                }
                else
                {
                    FillObject.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, this.FillObject));
                }
                
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region Public Attributes

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string XmlName
        {
            get
            {
                return name;
            }

            set
            {
                if(name != value)
                {
                    name = value;
                    Value_Changed(EventArgs.Empty);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object[] IgnoreNode
        {
            get
            {
                return ignorNode;
            }

            set
            {
                ignorNode = value;
            }
        }

        /// <summary>
        /// Switching the mode copies nothing between the two fill objects; each keeps its own
        /// settings.
        /// </summary>
        bool ISupportWebMode.WebMode
        {
            get
            {
                return this.webmode;
            }
            set
            {
                this.webmode = value;
            }
        }
        
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsDraw
        {
			get
			{
				// Drawing is needed when the border is visible or the fill is anything other than
				// a plain transparent colour. FillStyle.Color with Color.Transparent and a hidden
				// border gives false, while any other fill style gives true even when its back
				// colour is transparent.
				if(webmode)
				{
					return (BorderObject.Visible || !(this.FillStyle == FillStyle.Color && FillObjectWeb.BackColor == Color.Transparent));
				}
				return (BorderObject.Visible || !(this.FillStyle == FillStyle.Color && FillObject.BackColor == Color.Transparent));
				
			}
        }

        [Description("The alpha component. Valid values are 0 through 255.")]
        [DefaultValue((byte)255)]
        [NotifyParentProperty(true)]
        public byte Alpha
        {
            get
            {
                return alpha;
            }
            set
            {
                if(alpha != value)
                {
                    alpha = value;
                    Value_Changed(EventArgs.Empty);
                }
            }
        }

        [DefaultValue(FillStyle.Color)]
        [NotifyParentProperty(true)]
        public virtual FillStyle FillStyle
        {
			get
			{
				return fillStyle;
			}
			set 
			{
				// The new style goes only to the live fill object; the web fill object also takes
				// it over when it is created or assigned.
				if(fillStyle != value)
				{
					this.fillStyle = value;
					if(webmode)
					{
						FillObjectWeb.FillStyle = value;
					}
					else
					{
						FillObject.FillStyle = value;
					}
					Value_Changed(EventArgs.Empty);
				}
			}
        }

		[NotifyParentProperty(true)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual BackgroundFillObject FillObject
		{
			get
			{
				// Lazy creation subscribes the new object, so its changes bubble up through
				// Fill_Value_Changed.
				if(fillObj == null)
				{
					fillObj = new BackgroundFillObject();
					fillObj.ValueChanged += new EventHandler(Fill_Value_Changed);
				}
				return fillObj;
			}
			set
			{
				if( fillObj != value)
				{
					if(fillObj != null)
					{
						fillObj.ValueChanged -= new EventHandler(Fill_Value_Changed);
					}
					fillObj = value;
					if(fillObj != null)
					{
						fillObj.ValueChanged += new EventHandler(Fill_Value_Changed);
					}
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceModeAttribute(PersistenceMode.InnerProperty)]
		[Browsable(true)]
		public virtual BackgroundFillObjectWeb FillObjectWeb
		{
			get
			{
				if(fillObjectWeb == null)
				{
					// A new web fill object starts with this style's current FillStyle, so the two
					// agree.
					fillObjectWeb = new BackgroundFillObjectWeb();
					fillObjectWeb.ValueChanged += new EventHandler(Fill_Value_Changed);
					fillObjectWeb.FillStyle = fillStyle;
				}
				return fillObjectWeb;
			}
			set
			{
				if( fillObjectWeb != value)
				{
					if(fillObjectWeb != null)
					{
						fillObjectWeb.ValueChanged -= new EventHandler(Fill_Value_Changed);
					}
					fillObjectWeb = value;
					// An assigned object has its FillStyle overwritten with this style's value.
					fillObjectWeb.FillStyle = fillStyle;
					fillObjectWeb.ValueChanged += new EventHandler(Fill_Value_Changed);
					Value_Changed(EventArgs.Empty);
				}
			}
		}

        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceModeAttribute(PersistenceMode.InnerProperty)]
        public virtual BackgroundBorder BorderObject
        {
            get
            {
                if (borderObj == null)
                {
                    borderObj = new BackgroundBorder();
                    borderObj.ValueChanged += new EventHandler(Border_Value_Changed);
                }
                return borderObj;
            }
            set
            {
                if (borderObj != value)
                {
                    if (borderObj != null)
                    {
                        borderObj.ValueChanged -= new EventHandler(Border_Value_Changed);
                    }
                    borderObj = value;
                    if (borderObj != null)
                    {
                        borderObj.ValueChanged += new EventHandler(Border_Value_Changed);
                    }
                    Value_Changed(EventArgs.Empty);
                }
            }
        }

        #endregion
        
        #region Public Methods
        
        /// <summary>
        /// Applay a background style to g.
        /// </summary>
        /// <param name="g">A Graphics reference to draw</param>
        /// <param name="bound">Background of RectangleF.</param>
        public void ApplyBackgroundStyle(Graphics g, RectangleF bound)
        {
			// The fill is painted before the border, so the border lies on top. The border gets a
			// rounded integer rectangle: (0.4, 0.6, 99.7, 50.2) becomes (0, 1, 100, 50).
			if(webmode)
			{
				FillObjectWeb.ApplyBackground(g, Alpha, bound);
			}
			else
			{
				FillObject.ApplyBackground(g, Alpha, bound);
			}

			BorderObject.ApplyBorder(g, Alpha, Rectangle.Round(bound));
        }

        /// <summary>
        /// applay a background style to g.
        /// </summary>
        /// <param name="g">A Graphics reference to draw</param>
        /// <param name="gp">A Graphics path.</param>
        public void ApplyBackgroundStyle(Graphics g, GraphicsPath gp)
        {
			// Same fill-then-border order, with both following the path's outline.
			if(webmode)
			{
				FillObjectWeb.ApplyBackground(g, Alpha, gp);
			}
			else
			{
				FillObject.ApplyBackground(g, Alpha, gp);
			}
			
			BorderObject.ApplyBorder(g, Alpha, gp);
        }

        /// <summary>
        /// Applay a background style to g.
        /// </summary>
        /// <param name="g">A Graphics to draw</param>
        /// <param name="polygon">Points for polygon.</param>
        public void ApplyBackgroundStyle(Graphics g, PointF[] polygon)
        {
			if(webmode)
			{
				FillObjectWeb.ApplyBackground(g, Alpha, polygon);
			}
			else
			{
				FillObject.ApplyBackground(g, Alpha, polygon);
			}

			BorderObject.ApplyBorder(g, Alpha, polygon);
        }
        
        #endregion
		#region Private serialize method
		/// <summary>
		/// These methods follow the designer convention of persisting a property only when it
		/// differs from its default: Alpha when not 255, FillStyle when not Color, and only the
		/// fill object that belongs to the current mode.
		/// </summary>
		private bool ShouldSerializeAlpha()
		{
			return (this.alpha == 255)?false:true;
		}

		private bool ShouldSerializeFillStyle()
		{
			return (this.fillStyle == FillStyle.Color)?false:true;
		}

		private bool ShouldSerializeFillObjectWeb()
		{
			return (this.webmode)?true:false;
		}

		private bool ShouldSerializeFillObject()
		{
			return (!this.webmode)?true:false;
		}

        #endregion

        #region Private

        protected void Value_Changed(EventArgs e)
        {
            // The null check skips raising the event when nobody is subscribed.
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        private void Border_Value_Changed(object sender, EventArgs e)
        {
            // Stores the sender as the border and re-raises the change with this style as sender,
            // so listeners need not watch the nested objects.
            this.borderObj = (BackgroundBorder)sender;
            Value_Changed(EventArgs.Empty);
        }

        private void Fill_Value_Changed(object sender, EventArgs e)
        {
            // A sender other than the web fill object must be a BackgroundFillObject, which then
            // becomes fillObj before the change is re-raised.
            if (sender != fillObjectWeb)
            {
                this.fillObj = (BackgroundFillObject)sender;
            }
            Value_Changed(EventArgs.Empty);
        }

        #endregion
	}
}
