/*
 * Holds the drawing settings for line and scatter-line charts and, while Series is on, a list of
 * per-series LineSeriesStyle objects derived from those settings. Every setter that changes a
 * value raises OnPropertiesChanged, and per-series style edits are forwarded the same way, so one
 * event signals any change. The style list lives in seriesArrayList and is reached through the
 * lazily created SeriesStyle collection. Series and NumSeries rebuild it through MakeSeriesStyle,
 * which copies the current line settings. GenerateXmlStyle and RetrieveXmlStyle save and restore
 * the scalar settings by name.
 */
using System;
using System.Drawing.Drawing2D ;
using System.Drawing.Design ;
using System.ComponentModel;
using System.Collections ;
using System.Web.UI;
using System.Xml;
using System.ComponentModel.Design ;

using Valdezo.Glib.Styles;


namespace Valdezo.Charts.Line
{
    /// <summary>
    /// Line and ScatterLine Chart's Properties.
    /// </summary>
    public class LineProperties : Properties
    {
        /// <summary>
        /// The zero values of these enum fields are Solid, Flat and Miter, which match the
        /// DefaultValue attributes.
        /// </summary>
        private DashStyle     dashStyle ;
        private LineCap               endCapStyle ;
        private LineJoin              lineJoin ;
        private int                    thickness ;

        /// <summary>
        /// When true, SeriesStyle holds one generated style per series; when false, MakeSeriesStyle
        /// drops the collection.
        /// </summary>
        private bool series;                    // multi or single
        private bool stacked;                   // Only for single series line
        /// <summary>
        /// Set through NumSeries, which never writes 0, so once it has been set it cannot return to
        /// 0.
        /// </summary>
        private int nSeries ;                  // number of series (only used for Line Object)
        private bool multiMarker;               // multi Markers for multi series
        /// <summary>
        /// The Tension setter keeps this within 0 to 100.
        /// </summary>
        private int tension ;                   // the tension of the curve
        private LineSeriesType seriesType ; 

        private LineSeriesStyleCollection seriesCollection;
        /// <summary>
        /// Storage behind SeriesStyle; the NonSerialized attribute makes runtime serialization skip
        /// it.
        /// </summary>
        [NonSerialized]
        internal ArrayList seriesArrayList ; // Keeps track of all of the LineSeriesStyles

        /// <summary>
        /// Creates a new instance of LineProperties.
        /// </summary>
        public LineProperties()
        {
            // Created here because the SeriesStyle collection reads and writes this list directly.
            seriesArrayList = new ArrayList();

            this.thickness = 2 ;
            this.multiMarker = true;
            this.tension = 50;
        }

        /// <summary>
        /// clone the Style from the parameter
        /// </summary>
        /// <param name="lineProperties"> properties to clone</param>
        /// <returns></returns>
        public bool Clone(LineProperties lineProperties)
        {
            try
            {
                // Copies through the property setters, so their validation applies and each change
                // raises OnPropertiesChanged. Series is set after the line settings, so any styles
                // that MakeSeriesStyle rebuilds take the copied values.
                this.DashStyle = lineProperties.DashStyle;
                this.EndCapStyle = lineProperties.EndCapStyle;
                this.LineJoin = lineProperties.LineJoin;
                this.MultiMarker = lineProperties.MultiMarker;
                this.LineSeriesType = lineProperties.LineSeriesType;
                this.Stacked = lineProperties.Stacked;
                this.Tension = lineProperties.Tension;
                this.Thickness = lineProperties.Thickness;
                this.Series = lineProperties.Series;
                // Replaces any existing styles with the source's style objects themselves, because
                // the array holds references; the two properties then share those objects. Any
                // exception returns false, and the assignments made before it are kept.
                LineSeriesStyle[] styles = (LineSeriesStyle[])(lineProperties.SeriesStyle.InnerArray.ToArray(typeof(LineSeriesStyle)));
                foreach (LineSeriesStyle style in styles)
                {
                    style.ValueChanged -= new EventHandler(LineProperties_ItemChanged);
                    style.ValueChanged += new EventHandler(LineProperties_ItemChanged);
                }
                this.SeriesStyle.Clear();
                this.SeriesStyle.AddRange(styles);
                return true;
            }
            catch
            {
                return false;
            }
        }


        [NotifyParentProperty(true)]
        [DefaultValue(LineSeriesType.Line)]
        [Description("Determines whether the series drawing style.")]
        public virtual LineSeriesType LineSeriesType
        {
            get
            {
                return seriesType;
            }
            set
            {
                if (seriesType != value)
                {
                    seriesType = value;
                    OnPropertiesChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// 
        /// Determines whether the Maker.
        /// 
        /// </summary>
		[DefaultValue(true)]
        [NotifyParentProperty( true )]
        [Description( "Determines whether the Maker." )]
        public virtual bool MultiMarker 
        { 
            get 
            { 
                return multiMarker; 
            } 

            set 
            { 
                if( multiMarker != value )
                {
                    multiMarker = value;
                    OnPropertiesChanged( System.EventArgs.Empty ) ;
                }
            }
        }
  
       /// <summary>
        /// 
        /// Determines whether the multi styles or single.
        /// 
        /// </summary>
		[DefaultValue(false)]
        [NotifyParentProperty( true )]
        [Description( "Determines whether the multi styles or single." )]
        public virtual bool Series 
        { 
            get 
            { 
                return series ; 
            } 

            set 
            { 
                if( series != value )
                {
                    series = value ;
                    // Rebuilds when there is no collection or its count differs from NumSeries.
                    // MakeSeriesStyle then fills in styles if Series is now on, or drops the
                    // collection if it is off.
                    if( (seriesCollection == null) || (this.seriesCollection.Count != this.NumSeries) )
                    {
                        this.MakeSeriesStyle() ;
                    }
                    OnPropertiesChanged( System.EventArgs.Empty ) ;
                }
            }
        }

         /// <summary>
         /// 
         /// Specifies the tension of the curve.
         /// 
         /// </summary>
		 [NotifyParentProperty( true )]
         [DefaultValue( 50 )]
         [Description( "Specifies the tension of the curve." )]
         public virtual int Tension 
         { 
             get 
             { 
                 return this.tension ; 
             } 

             set 
             { 
                 if( this.tension != value )
                 {
                     // Values outside 0 to 100 are ignored without error; setting 120 keeps the
                     // old tension.
                     if( value >= 0 && value <= 100 )
                     {
                         this.tension = value ;
                         OnPropertiesChanged( System.EventArgs.Empty ) ;
                     }
                 }
             }
         }
  
        /// <summary>
        /// 
        /// Determines whether the Serie Style stacked.
        /// 
        /// </summary>
        [NotifyParentProperty( true )]
        [DefaultValue( false )]
        [Description( "Determines whether the Serie Style stacked." )]
        public virtual bool Stacked 
        { 
            get 
            { 
                return stacked; 
            } 

            set 
            { 
                if( stacked != value )
                {
                    stacked = value ;
                    // Stacked listeners are told first, then general property listeners.
                    OnStackedChanged( System.EventArgs.Empty );
                    OnPropertiesChanged( System.EventArgs.Empty ) ;
                }
            }
        }

        /// <summary>
        /// 
        /// The style used for dashed lines drawn with this Serie.
        /// 
        /// </summary>
		[NotifyParentProperty( true )]
        [Editor( typeof( Valdezo.Glib.Design.UIEditors.DashStyleEditor ) , typeof( UITypeEditor ) )]
        [DefaultValue( DashStyle.Solid )]
        [Description( "The style used for dashed lines drawn with this Serie." )]
        public virtual DashStyle DashStyle 
        { 
            get 
            { 
                return dashStyle; 
            } 

            set 
            { 
                if( dashStyle != value )
                {
                    // DashStyle.Custom is ignored without error; this class holds no custom dash
                    // pattern.
                    if( value != DashStyle.Custom )
                    {
                        dashStyle = value ;
                        OnPropertiesChanged( System.EventArgs.Empty ) ;
                    }
                }
            }
        }
		
        /// <summary>
        /// 
        /// the cap style used at the end of lines drawn with this Serie.
        /// 
        /// </summary>
        [NotifyParentProperty( true )]
        [Editor( typeof( Valdezo.Glib.Design.UIEditors.EndCapStyleEditor ) , typeof( UITypeEditor ) )]
        [DefaultValue( LineCap.Flat )]
        [Description( "the cap style used at the end of lines drawn with this Serie." )]
        public virtual LineCap EndCapStyle 
        { 
            get 
            { 
                return endCapStyle; 
            } 

            set 
            { 
                if( endCapStyle != value )
                {
                    endCapStyle = value ;
                    OnPropertiesChanged( System.EventArgs.Empty ) ;
                }
            }
        }

        /// <summary>
        /// 
        /// the join style for the ends of two consecutive lines drawn
        /// with this Serie.
        /// 
        /// </summary>
		[NotifyParentProperty( true )]
        [DefaultValue( LineJoin.Miter )]
        [Description( "the join style for the ends of two consecutive lines drawn with this Serie." )]
        public virtual LineJoin LineJoin 
        { 
            get 
            { 
                return lineJoin; 
            } 

            set 
            { 
                if( lineJoin != value )
                {
                    lineJoin = value ;
                    OnPropertiesChanged( System.EventArgs.Empty ) ;
                }
            }
        }
		
        /// <summary>
        /// 
        /// the width of this Serie.
        /// 
        /// </summary>
        [DefaultValue( 2 )]
        [NotifyParentProperty( true )]
        [Description( "the width of this Serie." )]
        public virtual int Thickness 
        { 
            get { return thickness; } 
            // There is no range check, so any int, including 0 or a negative value, is stored and
            // reported.
            set { if( thickness != value ) {thickness = value; OnPropertiesChanged( System.EventArgs.Empty ) ; } } 
        }

        /// <summary>
        /// 
        /// A collection of LineSeriesStyle styles. 
        /// 
        /// </summary>
        [NotifyParentProperty( true )]
        [PersistenceModeAttribute( PersistenceMode.InnerProperty )]
        [Editor( typeof( CollectionEditor ) , typeof( UITypeEditor ) )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
        public virtual LineSeriesStyleCollection SeriesStyle
        {
            get
            {
                // Created on first read, and again after MakeSeriesStyle drops it; each new
                // wrapper views the same seriesArrayList.
                if( seriesCollection == null )
                {
                    seriesCollection = CreateSeriesCollection();
                }
                return seriesCollection;
            }
        }

        private LineSeriesStyleCollection CreateSeriesCollection()
        {
            return new LineSeriesStyleCollection(this);
        }

        /// <summary>
        /// The number of Series
        /// </summary>
        [Browsable( false )]
        [RefreshProperties( RefreshProperties.Repaint )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        internal int NumSeries
        {
            get
            {
                return nSeries ;
            }
            set
            {
                // Zero and unchanged values are ignored. A new count rebuilds the styles when the
                // current collection size differs from it.
                if( nSeries != value && value != 0 )
                {
                    nSeries = value ;
                    if( seriesCollection == null || seriesCollection.Count != value)
                    {
                        this.MakeSeriesStyle() ;
                    }
                }
            }
        }

        private void MakeSeriesStyle()
        {
            // Marker names are taken in declaration order and cycled by series index: with 4
            // marker types and 6 series, the markers are types 0, 1, 2, 3, 0, 1.
            string[] markerType = Enum.GetNames(typeof(Valdezo.Elements.Markers.MarkerType) );
            int markerLength = markerType.Length ;

            if( series )
            {
                LineSeriesStyle[] styles = new LineSeriesStyle[ nSeries ];
                for( int i = 0 ; i < nSeries ; i++ )
                {
                    styles[ i ] = new LineSeriesStyle();
                    // Each style starts from the current line settings, so styles created earlier
                    // do not follow later changes to DashStyle, Thickness and the rest.
                    styles[ i ].DashStyle = this.dashStyle;
                    styles[ i ].EndCapStyle = this.endCapStyle;
                    styles[ i ].LineJoin = this.lineJoin ;
                    styles[ i ].Thickness = this.thickness;
                    styles[ i ].MarkerType =  (Valdezo.Elements.Markers.MarkerType) Enum.Parse(typeof(Valdezo.Elements.Markers.MarkerType) , markerType[i%markerLength]);
                    // Edits to a single style are forwarded as OnPropertiesChanged.
                    styles[ i ].ValueChanged += new EventHandler( LineProperties_ItemChanged );
                }
                // The existing styles are replaced. Clear and AddRange each raise Changed.
                this.SeriesStyle.Clear() ;
                this.SeriesStyle.AddRange( styles ) ;
            }
            else
            {
                // Only the wrapper is dropped; the styles stay in seriesArrayList, so the next
                // SeriesStyle read shows them again.
                this.seriesCollection = null ;
            }
        }

        private void LineProperties_ItemChanged( object sender, EventArgs e )
        {
            OnPropertiesChanged( e )  ;
        }

        private void DefaultProp_SereisStyleValueChanged(object sender, EventArgs e)
        {
            OnPropertiesChanged( System.EventArgs.Empty );
        }

        #region ShouldSerialize

        /// <summary>
        /// 
        /// Indicates whether the SeriesStyle should be persisted.
        /// 
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeSeriesStyle()
        {
            // The designer persists SeriesStyle only while Series is on.
            return (series);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Resets all properties to their default values. Overridden.
        /// </summary>
        public override void Reset()
        {
            // Most fields are set directly, so no change events fire for them; EndCapStyle and
            // Stacked go through their setters and may raise events. The style list, nSeries and
            // any existing collection are left as they are.
            this.thickness = 2 ;

            lineJoin            = LineJoin.Miter ;
            dashStyle           = DashStyle.Solid ;
            EndCapStyle         = LineCap.Flat ;

            Stacked             = false ;
            this.multiMarker     = true;
            this.tension         = 50 ;
            

            series               = false ;
            this.seriesType = LineSeriesType.Line;

        }

        public override System.Collections.IDictionary GenerateXmlStyle()
        {
            // The keys match the element names that RetrieveXmlStyle reads back; Name and Type are
            // written here but not read there.
            System.Collections.Hashtable hashTable = new System.Collections.Hashtable();

            hashTable.Add("Name", this.XmlName);
            hashTable.Add("Type", this.GetType());
            hashTable.Add("DashStyle", this.DashStyle);
            hashTable.Add("EndCapStyle", this.EndCapStyle);
            hashTable.Add("LineJoin", this.LineJoin);
            hashTable.Add("LineSeriesType", this.LineSeriesType);
            hashTable.Add("MultiMarker", this.MultiMarker);
            hashTable.Add("Stacked", this.Stacked);
            hashTable.Add("Tension", this.Tension);
            hashTable.Add("Thickness", this.Thickness);

            return hashTable;
        }
        public override bool RetrieveXmlStyle(System.Xml.XmlNode xmlDoc)
        {
            try
            {
                // Each value comes from the inner text of the child element with that name, and
                // enum names must match exactly. A missing element gives null, and the resulting
                // exception makes the method return false while keeping the values already set.
                // Values pass through the setters, so an out-of-range Tension or a Custom
                // DashStyle is ignored.
                this.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), xmlDoc["DashStyle"].InnerXml);
                this.EndCapStyle = (LineCap)Enum.Parse(typeof(LineCap), xmlDoc["EndCapStyle"].InnerXml);
                this.LineJoin = (LineJoin)Enum.Parse(typeof(LineJoin), xmlDoc["LineJoin"].InnerXml);
                this.LineSeriesType = (LineSeriesType)Enum.Parse(typeof(LineSeriesType), xmlDoc["LineSeriesType"].InnerXml);
                this.MultiMarker = bool.Parse(xmlDoc["MultiMarker"].InnerXml);
                this.Stacked = bool.Parse(xmlDoc["Stacked"].InnerXml);
                this.Tension = int.Parse(xmlDoc["Tension"].InnerXml);
                this.Thickness = int.Parse(xmlDoc["Thickness"].InnerXml);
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
