/*
 * Holds the drawing settings for one scatter series: the series colour, the marker's size and
 * type, whether a connecting line is shown, and that line's colour, thickness and dash style. Each
 * setter stores the value and raises ValueChanged only when it differs from the stored one, so
 * listeners react only to real changes.
 */
namespace Valdezo {
using System;
 using System.Drawing;
 using System.Drawing.Design;
 using System.Drawing.Drawing2D;


using Valdezo.Glib.Design.TypeConverters;
using Valdezo.Glib.Design.UIEditors;
 using System.ComponentModel;

using Valdezo.Elements.Markers;
 [TypeConverter(typeof(ScatterSeriesStyleTypeConverter))]
public sealed class ScatterSeriesStyle 
{
  #region Private Vars
  Size markerSize;
  MarkerType markerType;
  Boolean showLine;
  Color lineColor;
  int lineThickness;
  DashStyle lineStyle;
  Color seriesColor;
  #endregion

  /// <summary>
  /// Only the marker size (10 by 10) and the line thickness are set here. The thickness of 1
  /// matches its DefaultValue. The other fields keep their type defaults, so showLine is false,
  /// both colours are Color.Empty and lineStyle is DashStyle.Solid.
  /// </summary>
  public ScatterSeriesStyle()
  {
   this.markerSize = new Size(10,10);
   this.lineThickness = 1;
  }
 
#region Events

  /// <summary>
  /// Fires when the value of a property changes
  /// </summary>
  public event EventHandler ValueChanged;

  /// <summary>
  /// Raises ValueChanged with this object as sender. It does nothing when no handler is attached.
  /// </summary>
  private void Value_Changed(EventArgs e)
  {
    if(ValueChanged != null)
      ValueChanged(this,e);
  }

#endregion

  #region Properties
  #region  Series Style

  [
  Description(""),
  Category("Series Style")
  ]
  public Color SeriesColor
  {
   get{return this.seriesColor;}
   // Assigning the colour already stored leaves the state unchanged and raises no event.
   set{if (this.seriesColor != value)

  { this.seriesColor = value; this.Value_Changed(EventArgs.Empty);}
  }
  }
 
  #region  Line

  [Category("Series Style"), Description("")]
  [DefaultValue(false)]
  public Boolean Showline

  {
   get{return this.showLine;}
   set
   {
    if (this.showLine != value)
    {
     this.showLine = value;
     this.Value_Changed(EventArgs.Empty);
    }
   }
  }

  [Description("the width of this Serie."),Category("Line Properties"),DefaultValue(1)]
  public int LineThickness
  {
   get
   {
    return this.lineThickness;
   }
   set
   {
    // Any int is stored as given; this setter does no range check.
    if(this.lineThickness != value)
    {
     this.lineThickness = value;
     this.Value_Changed(EventArgs.Empty);
    }
   }
  }
  
  [Category("Line Properties"),Description("")]
  public Color LineColor
  {
   get{ return this.lineColor; }
   set{ if(this.lineColor != value)
    {
     this.lineColor = value;
     this.Value_Changed(EventArgs.Empty);
    }
   }
  }
  
    [
    Category("Line Properties"),
    Description("The style used for dashed lines drawn with this Serie."),
    DefaultValue(DashStyle.Solid),
    Editor(typeof(DashStyleEditor), typeof(UITypeEditor)),
    ]
    public DashStyle LineStyle 
    {
        get 
        {
            return this.lineStyle; 
        }
        set 
        {
            // DashStyle.Custom is rejected silently: the previous style, such as Solid, stays in
            // place and no event fires.
            if (this.lineStyle != value
                && value != DashStyle.Custom)
            {
                this.lineStyle = value;
                this.Value_Changed(EventArgs.Empty);
            }
        }
    }

  
  #endregion //Line
  
  #region Marker
  
  [Description("Marker Size")
      ,Category("Marker")
  ]
  public Size MarkerSize
  {
   get{return this.markerSize;}
   // Size equality compares width and height, so changing 10x10 to 10x12 fires the event.
   set{if(this.markerSize!= value) {this.markerSize = value; this.Value_Changed(EventArgs.Empty);}}
  }
  
  [Description("Marker Type")
      ,Category("Marker")
  ]
  public MarkerType MarkerType
  {
   get{return this.markerType;}
   set{if(this.markerType != value) {this.markerType= value; this.Value_Changed(EventArgs.Empty);}}
  }

  #endregion //Marker


  #endregion //  Series Style

  #endregion
 }


}
