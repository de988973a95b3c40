using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

using Valdezo.Data.DataSet;
using Valdezo.Elements.Background;
using Valdezo.Elements.Frame;

//New styles
using Valdezo.Glib.Axis;
using Valdezo.Glib.Design.UIEditors;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Styles;
using Valdezo.Utils.Serialization;

namespace Valdezo
{
	#region Enumerations
	/// <summary>
	/// 3D view style.
	/// </summary>
	[Serializable]
	[Category("Chart Design")]
	public enum ChartViews
	{
		/// <summary>
		/// Draw Flat 2D objects
		/// </summary>
		View2D,
		/// <summary>
		/// Make the 2D object more 3 dimensional by adding
		/// a top and side (i.e. 2.5D)
		/// </summary>
		View3D,
		/// <summary>
		/// True 'Real' 3D 
		/// </summary>
		Real3D
	}

	/// <summary>
	/// All available chart types.
	/// </summary>
	[Serializable]
	[Category("Chart Design")]
	public enum ChartTypes
	{
		
		/// <summary>
		/// Data is represented by filled areas below the lines of each data set.
		/// </summary>
		Area,
		/// <summary>
		/// Subsequent design to the XY chart types.
		/// </summary>
		Bubble,
		/// <summary>
		/// Subsequent design to the XY chart types.
		/// </summary>
		BubbleWithX,
		/// <summary>
		/// Data is represented by filled triangles, and colored vertical/horizontal
		/// lines. The color denotes the whether a stock closed up or down for the day
		/// </summary>
		CandleStick,
		/// <summary>
		/// Data is represented by colored triangle blocks ordered in a vertical stack.
		/// The chart is divided into radial columns by categories. There is one block
		/// for each data point, and the height is proportional to its value. Each 
		/// column sums to 100, the height of the entire chart. Equal colored blocks in
		/// different columns represent the same data set.
		/// </summary>
		Doughnut,
		/// <summary>
		/// Data is represented by vertical/horizontal lines depending on the orientation
		/// of the chart
		/// </summary>
		HighLowOpenClose,
		/// <summary>
		/// A Bar chart where the bars are arranged horizontally and stacked
		/// </summary>
		HorizontalBar,
		/// <summary>
		/// Data is represented by colored bars ordered in a horizontal stack. 
		/// Each bar has a height of 100 percent. Equal colored sections in different bars represent values in the same data set.
		/// </summary>
		HorizontalStackedBar100,
		/// <summary>
		/// Data is represented by a set of straight lines. Each data set is drawn with
		/// a different line color. Line charts are best for showing trends.
		/// </summary>
		Line,
		/// <summary>
		/// Multiple mode of line or bar chart.
		/// </summary>
		Multiple,
		/// <summary>
		/// Horizontal Multiple mode of line or bar chart.
		/// </summary>
		HorizontalMultiple,
		/// <summary>
		/// Data is represented by proportionally sized pie shaped areas. The pie chart
		/// totals 360&deg;. Different colors denote different categories.
		/// </summary>
		Pie,
		/// <summary>
		/// This chart type displays data as individual data points in an XY space. 
		/// Bubbles can vary in their size and color.
		/// </summary>
		Scatter,
		/// <summary>
		/// Data is represented by colored wall ordered in a stacked to 100% columns.
		/// </summary>
		StackedArea100,
		/// <summary>
		/// Chart displaying a surface graph. Data point Y values are marked by
		/// vertical lines from a plane which extends to the horizontal. The different
		/// surface shapes that are formed by the positioning of the Y values are
		/// contoured according to a color legend.
		/// </summary>
		Surface,
		/// <summary>
		/// A Bar chart where the bars are arranged Vertical and stacked
		/// </summary>
		VerticalBar,
		/// <summary>
		/// Data is represented by colored bars ordered in a vertical stack. 
		/// Each bar has a height of 100 percent. Equal colored sections in different bars represent values in the same data set.
		/// </summary>
		VerticalStackedBar100,
	}
		#endregion Enumerations
	
		#region Delegates and interface
	/// <summary>
	/// IValdezoChart defines all necessary members that being use in Valdezo chart object.
	/// </summary>
	public interface IValdezoChart : IStyleSerializer
	{
	#region Properties

		[Description("The Frame Styles.")]
		[Category("Frame Styles")]
		FrameType Frame{get;set;}

		[Category("Frame Styles")]
		[Description("The background color of the Frame.")]
		Color FrameBackColor{get;set;}

		[DefaultValue(typeof(Color), "LightSlateGray")]
		[Category("Frame Styles")]
		[Description("The Color of the Frame.")]
		Color FrameColor{get;set;}
 
		[DefaultValue(DashStyle.Solid)]
		[Category("Frame Styles")]
		[Description("The style used for dashed lines drawn with this Frame object.")]
		[Editor(typeof(DashStyleEditor), typeof(UITypeEditor))]
		DashStyle FrameDashStyle{get;set;}
	
		[Category("Frame Styles")]
		[DefaultValue(0)]
		[Description("Determines whether the frame shadow is visible or hidden.")]
		float InternalShadowWidth{get;set;}
 
		[DefaultValue(315f)]
		[Category("Frame Styles")]
		[Description("The angle of the Frame Shadow.")]
		[Editor(typeof(RadiusScrollUIEditor), typeof(UITypeEditor))]
		int InternalShadowAngle{get;set;}

		[DefaultValue(typeof(Color), "Gray")]
		[Category("Frame Styles")]
		[Description("A Color structure that represents the shadow color for this Frame.")]
		Color InternalShadowColor{get;set;}
		
		[Category("Frame Styles")]
		[Description("A HatchStyle enumeration that represents the pattern of this Frame.")]
		[Editor(typeof(HatchStyleEditor), typeof(UITypeEditor))]
		HatchStyle FrameHatchStyle{get;set;}
		
		[Category("Frame Styles")]
		[Description("A ImageStyle enumeration that represents the image for this Frame.")]
		ImageFrameStyle ImageFrameStyle{get;set;}
		
		[Category("Frame Styles")]
		[Description("Determines innerpath frame is round corner.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		FrameRoundCorner RoundCorner{get;set;}

		/// <summary>
		/// Chart style to be use to set design of the Named Chart.
		/// </summary>
		ChartStyle ChartStyle{get;set;}

		/// <summary>
		/// Sets the backdrop, behind the chart.
		/// </summary>
		BackgroundStyle Background{get;set;}
		
		/// <summary>
		/// Sets the chart type
		/// </summary>
		ChartTypes Chart{get;set;}
		
		/// <summary>
		/// Sets the 3D view mode
		/// </summary>
		ChartViews View {get;set;}
		
		/// <summary>
		/// Sets the XAxis design.
		/// </summary>
		XYAxisStyle XAxis{get;set;}

		/// <summary>
		/// Sets the YAxis design.
		/// </summary>
		XYAxisStyle YAxis{get;set;}

		/// <summary>
		/// Sets the ZAxis design.
		/// </summary>
		XYZAxisStyle ZAxis{get;set;}

		/// <summary>
		/// Sets the other-axis design.
		/// </summary>
		AxisCollection AdditionalAxis{get;}
		
		/// <summary>
		/// Sets the PieChart style.
		/// </summary>
		Valdezo.Charts.DataPointLabelStyle DataPointLabelStyle{get;set;}

		/// <summary>
		/// Sets the InnerChart Background.
		/// </summary>
		BackgroundStyle InnerChartBackground{get;set;}
		
		/// <summary>
		/// Sets the Palette style.
		/// </summary>
		Palette Palette{get;set;}
	
		/// <summary>
		/// Sets the Colors style.
		/// </summary>
		ColorPalette SeriesPaletteStyle{get;set;}

		/// <summary>
		/// Sets the SmoothingMode style.
		/// </summary>
		SmoothingMode SmoothingMode {get;set;}

		/// <summary>
		/// Sets the TextSmoothingMode style.
		/// </summary>
		TextRenderingHint TextSmoothingMode{get;set;}

		/// <summary>
		/// Set 3D Settings of the Real 3D View.
		/// </summary>
		Real3DView Real3DSetting {get;set;}
		
		/// <summary>
		/// Set and Get data for chart.
		/// </summary>
		object DataSource{get;set;}

		/// <summary>
		/// Sets the data member field.
		/// </summary>
		string DataMember{get;set;}

		/// <summary>
		/// Sets the datalayout of the chart.
		/// use to communicate with database object.
		/// </summary>
		ValdezoDataLayout DataLayout{get;set;}

		/// <summary>
		/// The filename of data, if a filename-datasource has set in DataSource.
		/// </summary>
		string DataSourceFilename{get;set;}
	#endregion Properties

		/// <summary>
		/// The chart object will be drawn onto the provided bitmap.
		/// </summary>
		/// <seealso cref="System.Drawing.Image"/>
		Image GetChart();
}
		#endregion Deligatee and interfaces


	/// <summary>
	/// The chart types of a multiple chart series.
	/// </summary>
	public enum MultipleChartType
	{
		/// <summary>
		/// Bar series.
		/// </summary>
		Bar,
		/// <summary>
		/// Line series.
		/// </summary>
		Line,
		/// <summary>
		/// Area series.
		/// </summary>
		Area
	}

	/// <summary>
	/// Specifies the image type of a Valdezo image generator.
	/// </summary>
	public enum ValdezoWebImageFormat
	{
		/// <summary>
		/// Specifies image in PngFormat format.
		/// </summary>
		Png,
		/// <summary>
		/// Specifies image in BmpFormat format.
		/// </summary>
		Bmp,
		/// <summary>
		/// Specifies image in GifFormat format.
		/// </summary>
		Gif,
		/// <summary>
		/// Specifies image in JpegFormat format.
		/// </summary>
		Jpeg,
		/// <summary>
		/// Specifies image in IconFormat format.
		/// </summary>
		Icon
	}
}
