/*
 * Adds the settings of an X/Y axis to the base axis style: inversion, interlaced bands with an
 * alternate colour, major and minor grids, and a scroll bar. The grids and the scroll bar are
 * created on first read. Every change they report (style, visibility, minor grid scale) is routed
 * into OnStyleChanged, so the axis reports a single style change upward. Inverting raises
 * OnPositionChanged instead. Name and AxisType are redeclared only to appear read-only in the
 * property grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Valdezo.Utils.Debug;
using System.Web.UI;

namespace Valdezo.Glib.Axis
{
	/// <summary>
	/// Summary description for xyAxisStyle.
	/// </summary>
	public class XYAxisStyle:AxisStyle
	{
		private bool inverted;
		private bool interlaced;
		private	Color alternateColor;
		private Grid.MajorGrid majorGrid;
		private Grid.MinorGrid minorGrid;
		private Scroll.ScrollBar scrolling;

		/// <summary>
		/// These defaults match the DefaultValue attributes below, so a new axis serializes none of
		/// them.
		/// </summary>
		public XYAxisStyle():base()
		{
			interlaced = false;
			alternateColor = Color.LightSteelBlue;
			inverted = false;
		}

		public XYAxisStyle(string axisName, AxisTypes axisType):this()
		{
			MDebug.Log(" (XYAxisStyle) Constructor ");
			this.Name = axisName;
			this.AxisType = axisType;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Scroll.ScrollBar ScrollBar
		{
			get 
			{
				// Hidden from the grid and from serialization; created on first read with its
				// StyleChanged forwarded.
				if( scrolling == null)
				{
					scrolling = new Scroll.ScrollBar();
					scrolling.StyleChanged+= new EventHandler(ScrollBarStyleChanged);
				}

				return scrolling;
			}
			set
			{ 
				if( scrolling != value)
				{
					// A replacement is wired the same way as a lazily made one, and the axis
					// reports a style change at once.
					if (scrolling != null)
						scrolling.StyleChanged-= new EventHandler(ScrollBarStyleChanged);
					scrolling = value;
					scrolling.StyleChanged+= new EventHandler(ScrollBarStyleChanged);
					this.OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		[NotifyParentProperty(true)]
		[Description("The major grid style of the axis.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public Grid.MajorGrid MajorGrid
		{
			get 
			{	
				if (majorGrid == null)	
				{
					majorGrid = new Grid.MajorGrid();
					majorGrid.StyleChanged+=new EventHandler(MajorGridStyleChanged);
					// Visibility changes use the same handler as style changes, so showing or
					// hiding the grid counts as a style change of the axis.
					majorGrid.VisibleChanged+=new EventHandler(MajorGridStyleChanged);
				}

				return majorGrid;
			}
			set
			{ 
				if( majorGrid != value)
				{
					if (majorGrid != null)
					{
						majorGrid.StyleChanged-=new EventHandler(MajorGridStyleChanged);
						majorGrid.VisibleChanged-=new EventHandler(MajorGridStyleChanged);
					}
					majorGrid = value;
					majorGrid.StyleChanged+=new EventHandler(MajorGridStyleChanged);
					majorGrid.VisibleChanged+=new EventHandler(MajorGridStyleChanged);
					this.OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The minor grid style of the axis.")]
		[NotifyParentProperty(true)]
		public Grid.MinorGrid MinorGrid
		{
			get 
			{	
				if (minorGrid == null)	
				{
					minorGrid = new Grid.MinorGrid();
					// The minor grid also reports scale changes; all three events end in
					// OnStyleChanged.
					minorGrid.GridScaleChanged+=new EventHandler(MinorGridScaleChanged);
					minorGrid.StyleChanged+=new EventHandler(MinorGridStyleChanged);
					minorGrid.VisibleChanged+=new EventHandler(MinorGridStyleChanged);
				}

				return minorGrid;
			}
			set
			{ 
				if( minorGrid != value)
				{
					if (minorGrid != null)
					{
						minorGrid.GridScaleChanged-=new EventHandler(MinorGridScaleChanged);
						minorGrid.StyleChanged-=new EventHandler(MinorGridStyleChanged);
						minorGrid.VisibleChanged-=new EventHandler(MinorGridStyleChanged);
					}
					minorGrid = value;
					minorGrid.GridScaleChanged+=new EventHandler(MinorGridScaleChanged);
					minorGrid.StyleChanged+=new EventHandler(MinorGridStyleChanged);
					minorGrid.VisibleChanged+=new EventHandler(MinorGridStyleChanged);
					this.OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[Description("Inverted the axis.")]
		public virtual bool Inverted
		{
			get 
			{
				return inverted;
			}
			set 
			{	
				if (inverted != value)
				{
					inverted = value;
					// Reported through OnPositionChanged, not OnStyleChanged, so listeners for
					// style changes alone do not see it.
					this.OnPositionChanged(EventArgs.Empty);
				}
			}
		}

		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[Category("Appearance")]
		[Description("Indicated used the interlace color at grid.")]
		public virtual bool Interlaced
		{
			get 
			{	
				return interlaced;
			}
			set 
			{	
				if (interlaced != value)
				{
					interlaced = value;
					// Turning interlacing on makes a hidden major grid visible; turning it off
					// leaves the grid as it is. Reading MajorGrid here also creates the grid if
					// needed.
					if (!MajorGrid.Visible)
					{ 
						if (value) 
						{
							MajorGrid.Visible = true; 
						}
					}
					this.OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		[Category("Appearance")]
		[Description("The color used for interlace on this Major grid.")]
		[DefaultValue(typeof(Color), "LightSteelBlue")]
		[NotifyParentProperty(true)]
		public virtual Color AlternateColor
		{
			get 
			{	
				return alternateColor;
			}
			set 
			{	
				if (alternateColor != value)
				{
					alternateColor = value;
					this.OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Only the ReadOnly attribute is added; storage stays in the base property, and code can
		/// still assign it.
		/// </summary>
		[ReadOnly(true)]
		[Description("The name of the axis.")]
		public override string Name
		{
			get 
			{
				return base.Name;
			}
			set 
			{
				base.Name = value;
			}
		}

		[ReadOnly(true)]
		[Description("The type of the axis.")]
		public override AxisTypes AxisType
		{
			get 
			{
				return base.AxisType;
			}
			set 
			{
				base.AxisType = value;
			}
		}

		private void MajorGridStyleChanged(object sender,EventArgs e)
		{
			OnStyleChanged(e);
		}

		private void MinorGridStyleChanged(object sender,EventArgs e)
		{
			OnStyleChanged(e);
		}

		private void MinorGridScaleChanged(object sender,EventArgs e)
		{
			OnStyleChanged(e);
		}

		private void ScrollBarStyleChanged(object sender,EventArgs e)
		{
			OnStyleChanged(e);
		}
	}
}
