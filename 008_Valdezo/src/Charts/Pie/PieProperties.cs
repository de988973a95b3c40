/*
 * Holds the pie-chart settings: highlight index and colour, start and maximum angle, explode
 * options, label style, light effect and optional per-series fills. Every setter that stores a
 * changed value raises PropertiesChanged through the base class, so one listener can redraw on any
 * change. Series and NumSeries together control the series-style list. When multi-series is on and
 * the list length differs from NumSeries, MakeSeriesStyle rebuilds it with one
 * BackgroundSeriesStyle per series, coloured from SeriesColor, so SeriesColor needs at least
 * NumSeries entries before that happens. A subset of the settings round-trips through
 * GenerateXmlStyle and RetrieveXmlStyle.
 */
using System;
using System.Drawing ;
using Valdezo.Glib.Styles ;
using Valdezo.Charts.Pie ;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Drawing.Design ;

namespace Valdezo.Charts.Pie
{
	/// <summary>
	/// PieProperties.
	/// </summary>
	public class PieProperties : Properties
	{
		private int highlight ;
		private Color highlightColor ;
		private int startAngle ;
		private PieLabelStyle labelStyle ;
		/// <summary>
		/// Backs SliceToExplode, while explodeWidth backs PercentExploded.
		/// </summary>
		private int slideToExplod ;
		private int explodeWidth ;
		private LightEffect lightEffect ;
		private int maximumAngle ;
		private bool explodeAll ;

		public PieProperties()
		{
			highlight = 0 ; 
			slideToExplod = 0 ;
			highlightColor = Color.Red ;
			startAngle = 0 ;
			explodeWidth = 25;
			labelStyle = PieLabelStyle.Inside ;
			lightEffect = LightEffect.Light;
			// Created in the constructor because PieSeriesStyleCollection reads and writes this
			// list through its owner.
			seriesArrayList = new System.Collections.ArrayList();
			maximumAngle = 360  ;
		}

		[Description("The LightEffect enumeration to specifies light effect."),  
		DefaultValue( LightEffect.Light ), 
			NotifyParentProperty( true )]
		public LightEffect LightEffect
		{
		
			get
			{
				return this.lightEffect ;

			}
			set
			{
				if( lightEffect != value )
				{
					this.lightEffect = value ;
					OnPropertiesChanged( EventArgs.Empty );
				}
			}
		}
		[NotifyParentProperty( true )]
		[DefaultValue(0)]
		[Description("Determines the index in the pie  that will highlight. 0(No HighLight).")] 
		public virtual int HighLight
		{
			set
			{
				if(highlight != value)
				{
					highlight = value ;
					OnPropertiesChanged(System.EventArgs.Empty);
				}
				
			}
			get
			{
				return highlight ;
			}
		}
	
		[NotifyParentProperty( true )]
		[DefaultValue(typeof(Color),"Red")]
		public virtual Color HightLightColor
		{
			set
			{
				if(highlightColor !=value)
				{
					highlightColor = value ;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
			get
			{
				return highlightColor ;
			}
		}
		/// <summary>
		/// Has no getter. MakeSeriesStyle reads it, indexing it by series number when building
		/// fills.
		/// </summary>
		private Color[] seriesColor;
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual Color[] SeriesColor
		{
			set
			{
				if(seriesColor != value)
				{
					seriesColor = value ;
				}
			}
 
		}
		
		#region Appearance
		
		/// <summary>
		/// Stored as given with no range check, so negative values and values over 360 are kept.
		/// </summary>
		[Description("The start angle of this pie to specify angle."),
		DefaultValue ( 0 ), 
			NotifyParentProperty(true)] 
		public virtual int StartAngle
		{
			set
			{
				if(startAngle != value)
				{
					startAngle = value ;
					OnPropertiesChanged(EventArgs.Empty);
				}
			
			}
			get
			{
				return startAngle ;
			}
		}

		[Description("The maximum angle of this pie."), 
		NotifyParentProperty(true),
		DefaultValue( 360 )]
		public virtual int MaximumAngle
		{

			get
			{
				return this.maximumAngle ;
			}
			set
			{
				if( maximumAngle!= value)
				{
					maximumAngle = value ;
					OnPropertiesChanged( EventArgs.Empty );
				}
			}
		}
		
		[Description("Indicated used multiseries style.")]
		[DefaultValue(false),
		NotifyParentProperty(true)]
		public virtual bool ExplodeAll
		{
			get
			{
				return explodeAll;
			}
			set
			{
				if( explodeAll != value )
				{
					explodeAll = value;
					OnPropertiesChanged( EventArgs.Empty );
				}
			}
		}

		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		[Browsable( true )]
		public virtual int SliceToExplode
		{
			get
			{
				return slideToExplod;
			}
			set
			{
				if( slideToExplod != value )
				{
					slideToExplod = value ;
					OnPropertiesChanged( EventArgs.Empty );
				}
			}
		}
		[DefaultValue(25),
		NotifyParentProperty( true )]
		[Browsable( true )]
		public virtual int PercentExploded
		{
			get
			{
				return explodeWidth ;
			}
			set
			{
				// Negative values are ignored without an exception, so the stored width is always
				// zero or more.
				if( explodeWidth != value && value >= 0 )
				{
					explodeWidth = value ;
					OnPropertiesChanged( EventArgs.Empty );
				}
			}
		}
		[DefaultValue( PieLabelStyle.Inside )] 
		[NotifyParentProperty(true)] 
		public virtual PieLabelStyle LabelStyle
		{
			set
			{
				if(labelStyle != value)
				{
					labelStyle = value ;
					OnPropertiesChanged( EventArgs.Empty );
				}
			}
			get
			{
				return labelStyle ;
			}
		}
		#endregion
		#region Serias
		[NotifyParentProperty( true )]
		[Browsable( false ) ]
		[DefaultValue(false)]
		[Description("Indicated used multiseries style.")]
		public virtual bool Series
		{
			set
			{
				if( multiSeries != value )
				{
					// The flag is stored before MakeSeriesStyle can run because that method
					// branches on Series: on true it builds the list, on false it drops the
					// collection reference.
					multiSeries = value ;
					if( seriesCollection == null || seriesCollection.Count != NumSeries )
						MakeSeriesStyle();
					OnPropertiesChanged( System.EventArgs.Empty );
				}
			}
			get
			{
				return multiSeries ;
			}
		}
		
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[RefreshProperties( RefreshProperties.Repaint )]
		internal int NumSeries
		{
			set
			{
				// Zero is ignored, so the last non-zero count stays. With multi-series off, the
				// rebuild call only drops the collection reference.
				if( nSeries != value && value != 0)
				{
					nSeries = value ;
					if( seriesCollection == null || seriesCollection.Count != value )
						MakeSeriesStyle();
				}
			}
			get
			{
				return nSeries ;
			}
		}

		[Editor( typeof( System.ComponentModel.Design.CollectionEditor), typeof( UITypeEditor ) )]
		[NotifyParentProperty( true )]
		[Browsable( false )]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public virtual PieSeriesStyleCollection SeriesStyle
		{
			get
			{
				// Created on first read, so callers always get a non-null collection.
				if( seriesCollection == null ) 
				{
					seriesCollection = CreateSeriesCollection();
				}
				return seriesCollection ;
			}
		}
		private PieSeriesStyleCollection CreateSeriesCollection()
		{
			return new PieSeriesStyleCollection( this );
		} 
		
		private int nSeries;
		private bool multiSeries ;
		[NonSerialized]
		internal System.Collections.ArrayList seriesArrayList ;
		private PieSeriesStyleCollection seriesCollection = null ;
		/// <summary>
		/// Example: with NumSeries 3 and Series true, the list is cleared and refilled with three
		/// styles whose back colours are seriesColor[0], [1] and [2]. Each style is wired to raise
		/// PropertiesChanged when it changes. WebMode picks FillObjectWeb or FillObject, so only
		/// the fill for the current mode gets the colour. Clear and AddRange go through
		/// SeriesStyle, which creates the collection if needed, and AddRange raises its Changed
		/// once.
		/// </summary>
		private void MakeSeriesStyle()
		{
			if( Series )
			{
				BackgroundSeriesStyle[] seriss = new BackgroundSeriesStyle[ nSeries ];
				SeriesStyle.Clear();
				for( int i = 0 ; i < this.nSeries ; i ++ )
				{
					seriss[ i ] = new  BackgroundSeriesStyle();
					if( WebMode )
					{
						seriss[ i ].FillObjectWeb.BackColor = seriesColor[ i ] ;
					}
					else
					{
						seriss[ i ].FillObject.BackColor = seriesColor[ i ];
					}
					seriss[ i ].ValueChanged += new System.EventHandler(CollectionProperties_ItemChanged);
				}
				SeriesStyle.AddRange    ( seriss );
				return ;
			}
			// The next SeriesStyle read creates a new wrapper over the same seriesArrayList.
			seriesCollection = null ;
		}
		private void CollectionProperties_ItemChanged(object sender, EventArgs e)
		{
			OnPropertiesChanged( e );
		}
		private void DefaultProp_SereisStyleValueChanged(object sender, EventArgs e)
		{
			OnPropertiesChanged( EventArgs.Empty );
		}
		
		#endregion	
		
		/// <summary>
		/// Copies only these five settings, through their setters, so each changed value raises
		/// PropertiesChanged. If any setter throws, the method returns false and leaves the values
		/// already copied in place.
		/// </summary>
		public bool Clone(PieProperties pieProperties)
		{
			try
			{
			HighLight = pieProperties.HighLight ;
			HightLightColor = pieProperties.HightLightColor ;
			LabelStyle = pieProperties.LabelStyle ;
			StartAngle = pieProperties.StartAngle ;
			SliceToExplode = pieProperties.SliceToExplode ;
				return true;
			}
			catch
			{
				return false;
			}
		}
		

		/// <summary>
		/// Writes fields directly, so these values raise no PropertiesChanged. Only Series goes
		/// through its setter, which may raise the event and drop the series collection.
		/// </summary>
		public override void Reset()
		{
			highlight = 0 ; 
			slideToExplod = 0 ;
			highlightColor = Color.Red ;
			startAngle = 0 ;
			explodeWidth = 25;
			this.Series = false ;
			labelStyle = PieLabelStyle.Inside ;
			lightEffect = LightEffect.Light ;
			maximumAngle = 360 ;
			explodeAll = false ;
			
		}


		#region IStyleSerializer Members

		/// <summary>
		/// Colours are stored as HTML strings so RetrieveXmlStyle can parse them back with
		/// ColorTranslator.FromHtml. Name and Type are written but never read back by
		/// RetrieveXmlStyle.
		/// </summary>
		public override System.Collections.IDictionary GenerateXmlStyle()
		{
	
			System.Collections.Hashtable hash = new System.Collections.Hashtable() ;

			hash.Add("Name", this.XmlName );
			hash.Add("Type", this.GetType() );
			hash.Add("HighLight", this.HighLight);
			hash.Add("HightLightColor", System.Drawing.ColorTranslator.ToHtml(this.HightLightColor) );
			hash.Add("LabelStyle", this.LabelStyle );
			hash.Add("PercentExploded", this.PercentExploded );
			hash.Add("SliceToExplode", this.SliceToExplode );
			hash.Add("StartAngle", this.StartAngle );

			return hash ;
		}

		/// <summary>
		/// Each setting is read from the child element of the same name. A missing element or
		/// unparsable text throws, is caught and returns false, keeping the values set before the
		/// failure. Example: a StartAngle element with text 90 sets StartAngle to 90 and raises
		/// PropertiesChanged if it differed.
		/// </summary>
		public override bool RetrieveXmlStyle(System.Xml.XmlNode xmlDoc )
		{
			try
			{
				HighLight = System.Int32.Parse( xmlDoc["HighLight"].InnerXml ) ;
				HightLightColor = System.Drawing.ColorTranslator.FromHtml( xmlDoc["HightLightColor"].InnerXml )  ;
				LabelStyle = (PieLabelStyle)System.Enum.Parse( typeof(PieLabelStyle), xmlDoc["LabelStyle"].InnerXml ) ;
				PercentExploded = System.Int32.Parse( xmlDoc["PercentExploded"].InnerXml ) ;
				SliceToExplode = System.Int32.Parse(xmlDoc["SliceToExplode"].InnerXml );
				StartAngle = System.Int32.Parse( xmlDoc["StartAngle"].InnerXml ) ;
				return true ;
			}
			catch
			{
				return false;
			}

		}

		#endregion
	}

	

}
