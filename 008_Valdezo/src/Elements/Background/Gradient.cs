/*
 * Holds the settings of a gradient fill: its kind, center, angle, border, start and stop values,
 * and surround colors. It raises ValueChanged when one of them changes. A setter accepts a value
 * only if it differs from the current one, passes the 0 to 200 check where a percentage applies,
 * and suits the current GradientType; in webmode every type check passes. Changing GradientType
 * calls DetectedType, which writes defaults for the new kind straight into the fields before a
 * change event fires. Clone, GenerateXmlStyle and RetrieveXmlStyle move the numeric settings to
 * and from another instance, a Hashtable and an XML node.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;

using Valdezo.Utils.Serialization;
using Valdezo.Glib.Design.UIEditors;

namespace Valdezo.Elements.Background
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class Gradient : IStyleSerializer
	{
	    public static int test = 0;

        /// <summary>
        /// Set by the constructor. When true, the Check methods accept every property and
        /// DetectedType keeps the current values for the Quadratic, Linear, Ellipsoid and Radial
        /// kinds.
        /// </summary>
        internal bool webmode;

		#region Style Properties

        [
        Description("Occurs when the Style Changed."),
        Category("Style"),]
        public event EventHandler ValueChanged; 

		GradientType type;
		[
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
        ]
		public GradientType GradientType
		{
			get { return type; }
			set
			{
				if(type != value)
				{
                    type = value;
                    
                    // Runs before the event so handlers see the defaults for the new kind. The
                    // type field is already updated, so the Check methods also judge later edits
                    // against the new kind.
                    DetectedType(value);

					Value_Changed(EventArgs.Empty);
				}
			}
		}


		Point center;
		[
        DefaultValue(typeof(Point),"50,50"),
        NotifyParentProperty(true),
		]
		public Point Center
		{
			get { return center; }
			set
			{
                // Rejected silently when the type is Linear outside webmode, or when either
                // coordinate lies outside 0 to 200; no exception is raised and the old center
                // stays.
                if (CheckCenterType() && center != value &&
                    CheckPercent(value.X) && CheckPercent(value.Y))
				{
					center = value;
					
                    Value_Changed(EventArgs.Empty);
				}
			}
		}

		int angle;
		[
		Editor(typeof(RadiusScrollUIEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DefaultValue(0),
		NotifyParentProperty(true)
		]
		public int Angle
		{
			get { return angle; }
			set
			{
                // Outside webmode only Radial and Star accept an angle, and any int is stored with
                // no range check.
                if (CheckAngleType() && angle != value)
				{
					angle = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		int border;
		[
		DefaultValue(0),
		NotifyParentProperty(true),
		]
		public int Border
		{
			get { return border; }
			set
			{
				if (CheckBorderType() && border != value && CheckPercent(value))
				{
					border = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		int startValue;
		[
		DefaultValue(0),
		NotifyParentProperty(true),
		]
		public int Start
		{
			get { return startValue; }
			set
			{
                if (CheckStartType() && startValue != value && CheckPercent(value))
				{
					startValue = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		int stopValue;
		[
		DefaultValue(100),
		NotifyParentProperty(true),
		]
		public int Stop
		{
			get { return stopValue; }
			set
			{
                // Outside webmode every kind except Square and Quadratic accepts a stop value.
                if(CheckStopType() && stopValue != value && CheckPercent(value))
				{
					stopValue = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}


		Color[] surroundColor;
		[
		NotifyParentProperty(true),
		DesignOnly(true)
		]
        
		public Color[] SurroundColors
		{
			get { return surroundColor; }
			set
			{
				// Compares array references. Assigning a different array with equal colors still
				// copies it and raises the event, while reassigning the array returned by the
				// getter does nothing.
				if (surroundColor != value)
				{
					if (surroundColor == null || surroundColor.Length != value.Length)
						surroundColor = new Color[value.Length];
                    	
					// Copies into an array owned by this instance, reallocated only when the
					// length differs, so later edits to the caller's array do not reach this
					// instance.
					Array.Copy(value, surroundColor, value.Length);			
					
					Value_Changed(EventArgs.Empty);
				}
			}
		}



        #endregion
        



        #region Creator

        internal void MakeSquareProperties()
        {
            // Four colors, assigned through the property so that the copy and a ValueChanged event
            // take place.
            Color[] col =
		    {
				Color.FromArgb(0xff, 0, 0, 0), 	
				Color.FromArgb(0xff, 0, 0xff, 0), 
			    Color.FromArgb(0xff, 0, 0, 0xff), 
			    Color.FromArgb(0xff, 0xff, 0xff, 0xff), 
            };
            
            this.SurroundColors = col;
        }

        internal void MakeStarProperties()
        {
            Color[] col =
			{	 	
    			Color.FromArgb(0xff, 0, 0, 0), 	
				Color.FromArgb(0xff, 0, 0xff, 0), 
				Color.FromArgb(0xff, 0, 0, 0xff), 
    			Color.FromArgb(0xff, 0xff, 0xff, 0xff), 
    			Color.FromArgb(0xff, 0, 0, 0), 	
                Color.FromArgb(0xff, 0, 0xff, 0), 
    			Color.FromArgb(0xff, 0, 0, 0xff), 
    			Color.FromArgb(0xff, 0xff, 0xff, 0xff), 
    			Color.FromArgb(0xff, 0, 0, 0), 	
    			Color.FromArgb(0xff, 0, 0xff, 0), 
			};

			// Ten colors. The border is written to the field, so it is not range-checked and
			// raises no event of its own.
			this.SurroundColors = col;	 
			this.border = 70;

			// Example: with the defaults start 0 and stop 100, start becomes 30 and stop stays
			// 100.
			if (startValue == 0 || startValue >= stopValue)
			    startValue = 30;
            
			if (stopValue <= startValue && stopValue > 70)
			    stopValue = 70;
        }

        internal void DetectedType(GradientType type)
        {
            switch(type)
            {
                case GradientType.Star :
					    
                    MakeStarProperties();
		                break;
                
                // Clears the surround colors in every mode; only the border of 95 depends on
                // webmode.
                case GradientType.Quadratic :

                    if (!webmode)
						border = 95;

					surroundColor = null;
				    break;
                
                case GradientType.Square :
					 
                    // Square resets the border to 0 even in webmode, and Star always applies its
                    // properties, unlike the kinds below.
                    this.border = 0;
					
                    MakeSquareProperties();

					break;
               
                case GradientType.Linear :

                    if (!webmode)
                    {
					    startValue = 0;
					    stopValue = 100; 
					    surroundColor = null; 	
					}

                    break;

                case GradientType.Ellipsoid :
					 
                    if (!webmode)
                    {
					    border = 0; 
					    startValue = 0; 
					    // 150 still lies within the 0 to 200 range that CheckPercent allows for
					    // later edits.
					    stopValue = 150; 
					    surroundColor = null; 	
					}

					break;
		
				case GradientType.Radial :

					if (!webmode)
                    {
					    border = 0; 
					    startValue = 0; 
					    stopValue = 150; 
					    surroundColor = null;
					}
                        break;
            }
        }

        bool CheckPercent(int arg)
		{ 
			// Accepts 0 to 200 inclusive, so -1 or 201 is refused.
			return (arg < 0 || arg > 200) ? false : true;
		}
		bool CheckCenterType()
		{
			if(webmode)
				return true;

			return (type == GradientType.Linear) ? false : true;
		}
		bool CheckAngleType()
		{
			if(webmode)
				return true;

			return (type == GradientType.Radial || type == GradientType.Star) ? true : false;
		}
		bool CheckBorderType()
		{
			if(webmode)
				return true;

			return (type == GradientType.Ellipsoid || type == GradientType.Radial 
				|| type == GradientType.Star || type == GradientType.Quadratic) ? true : false;
		}
		bool CheckStartType()
		{
			if(webmode)
				return true;

			return (type == GradientType.Radial || type == GradientType.Star) ? true : false;
		}
		bool CheckStopType()
		{
			if(webmode)
				return true;

			return (type == GradientType.Square  || type == GradientType.Quadratic) ? false : true;
		}

		#endregion




        #region Constructors

		/// <summary>
		/// Construction without arguments turns webmode on.
		/// </summary>
		public Gradient() : this(true)
		{
        }
		
		public Gradient(bool webmode)
		{
			this.webmode = webmode;

			// Fields are set directly, so no ValueChanged fires during construction and
			// DetectedType is not run for the initial Linear kind.
			stopValue = 100;
			type = GradientType.Linear;
			center = new Point(50, 50);
			border = 0;
			
			// XmlName becomes the class name, Gradient.
			XmlName = this.GetType().Name;
		}

        #endregion




        #region IStyleSerializer Implement

        public bool Clone(Gradient gradient)
        {
            try
            {
                // GradientType is copied first so that DetectedType resets the defaults and the
                // Check methods judge the following values against the copied kind; if both
                // instances already share a kind, no reset happens. Values refused by a check are
                // skipped and SurroundColors is not copied. An exception returns false, and the
                // properties copied so far are kept.
                GradientType = gradient.GradientType;
                Border = gradient.Border;
                Center = gradient.Center;
                Start = gradient.Start;
                Stop = gradient.Stop;
                Angle = gradient.Angle;

                return true;
            }
            catch
            {
                return false;
            }
        }

        public System.Collections.IDictionary GenerateXmlStyle()
        {
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table.Add("Name","Gradient");
            // Stores the runtime class, not the GradientType value, which the table does not hold
            // at all.
            table.Add("Type", this.GetType());
            table.Add("Border", Border);
            table.Add("Center", Center);
            table.Add("Start", Start);
            table.Add("Stop", Stop);
            table.Add("Angle", Angle);

            return table;
        }

        public bool RetrieveXmlStyle(XmlNode xmlDoc)
        {
            try
            {
                // Each value goes through its setter, so the current GradientType and the range
                // checks decide what is accepted. A missing element or a bad number returns false,
                // and the values read before it are kept.
                Border = int.Parse(xmlDoc["Border"].InnerXml);
                Start = int.Parse(xmlDoc["Start"].InnerXml);
                Stop = int.Parse(xmlDoc["Stop"].InnerXml);
                Angle = int.Parse(xmlDoc["Angle"].InnerXml);
                // Center is stored as Point text, e.g. {X=50,Y=50}.
                string[] center = xmlDoc["Center"].InnerXml.Split('=', ',', '}');
                // Splitting on '=', ',' and '}' yields '{X', '50', 'Y', '50' and an empty string,
                // so indices 1 and 3 hold X and Y.
                Center = new Point(int.Parse(center[1]), int.Parse(center[3]));

                return true;
            }
            catch
            {
                return false;
            }
        }

        string name;
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public string XmlName
        {
		    set
		    {
			    name = value;
		    }

		    get
		    {
			    return name;
		    }
	    }

	    Object[] ignorNode;
	    [
	    Browsable(false),
	    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
	    ]
	    public Object[] IgnoreNode
	    {
		    set
		    {
			    ignorNode = value;
		    }

		    get
		    {
			    return ignorNode;
		    }
	    }



        #endregion
        



        #region Event Reactor

        void Value_Changed(EventArgs e)
		{
			// Raised with this instance as sender; nothing happens when no handler is attached.
			if(ValueChanged != null)
				ValueChanged(this, e);
		}

        #endregion




        #region Property Serialization

        bool ShouldSerializeType()
		{
			// Reports the type as worth serializing for every kind except Linear, the
			// constructor's default.
			return (type == GradientType.Linear) ? false : true;
		}

		bool ShouldSerializeSurroundColors()
		{
			// Surround colors are serialized only when set, which excludes the kinds whose
			// defaults clear them to null.
			return (surroundColor == null) ? false : true;
		}

        #endregion

	}
}
