/*
 * Maps a ChartTypes value to a new chart instance. The two overloads list the same cases, and the
 * second passes webmode on to every constructor. A value with no case falls back to a line chart.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Valdezo.Utils;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Charts.Line;
using Valdezo.Glib.Drawing;
using Valdezo.Data.DataSet;
using Valdezo.Elements.Background;
using Valdezo.Glib.Styles;
using Valdezo.Utils.Serialization;
using Valdezo.Glib.Drawing.Drawing3D;
using System.Resources;





using Valdezo.Charts.Pie;

namespace Valdezo.Glib.Container
{
	public class ChartFactory
	{
		

		/// <summary>
		/// Every call creates a new chart; nothing is cached or shared.
		/// </summary>
		public static Valdezo.Charts.BaseChart MakeChart(ChartTypes ct)
		{
			switch(ct)
			{
					
				case ChartTypes.Pie:
					return new Valdezo.Charts.Pie.PieChart(); 
					
				// HighLowOpenClose and CandleStick both come from the HightLowOpenClose namespace
				// but are different classes.
				case ChartTypes.HighLowOpenClose:
					return new Valdezo.Charts.HightLowOpenClose.HightLowOpenCloseChart(); 
				
				case ChartTypes.CandleStick:
					return new Valdezo.Charts.HightLowOpenClose.CandleStickChart(); 

				// Bubble and BubbleWithX are separate classes in the Bubble namespace.
				case ChartTypes.Bubble:
					return new Valdezo.Charts.Bubble.BubbleChart(); 
					
				case ChartTypes.Scatter:
					return new Valdezo.Charts.Scatter.ScatterChart(); 

				case ChartTypes.BubbleWithX:
					return new Valdezo.Charts.Bubble.BubbleWithXChart(); 
					
				// The plain bar types map to the grouped bar classes.
				case ChartTypes.VerticalBar:
					return new Valdezo.Charts.Bar.VerticalGroupBarChart(); 
			
				case ChartTypes.HorizontalBar:
					return new Valdezo.Charts.Bar.HorizontalGroupBarChart(); 
			
				// The stacked-100 bar types each have their own class, one per orientation.
				case ChartTypes.VerticalStackedBar100:
					return new Valdezo.Charts.Bar.VerticalStackedBar100(); 
			
				case ChartTypes.HorizontalStackedBar100:
					return new Valdezo.Charts.Bar.HorizontalStackedBar100(); 
			
				case ChartTypes.Line:
					return new Valdezo.Charts.Line.LineChart(); 

				case ChartTypes.Area:
					return new Valdezo.Charts.Area.AreaChart(); 

				// StackedArea100 maps to StackedAreaChart100, not to AreaChart.
				case ChartTypes.StackedArea100:
					return new Valdezo.Charts.Area.StackedAreaChart100(); 

				case ChartTypes.Doughnut:
					return new Valdezo.Charts.Doughnut.DoughnutChart(); 

				case ChartTypes.Multiple:
					return new Valdezo.Charts.Multiple.MultipleChart(); 

				// HorizontalMultiple maps to HorizontrolMultipleChart, spelled as it stands.
				case ChartTypes.HorizontalMultiple:
					return new Valdezo.Charts.Multiple.HorizontrolMultipleChart(); 

				case ChartTypes.Surface:
					return new Valdezo.Charts.Surface.SurfaceChart(); 



				// Any value not listed, including an integer cast outside the enum, gives a line
				// chart instead of an error.
				default:
					return new Valdezo.Charts.Line.LineChart(); 
			}
		}

		/// <summary>
		/// Uses the same mapping as the overload without webmode. A new chart type needs a case in
		/// both switches, or it silently becomes a line chart in the switch that lacks it.
		/// </summary>
		public static Valdezo.Charts.BaseChart MakeChart(ChartTypes ct,bool webmode)
		{
			
			switch(ct)
			{
					
					
				case ChartTypes.Pie:
					return new Valdezo.Charts.Pie.PieChart(webmode); 
					
				case ChartTypes.HighLowOpenClose:
					return new Valdezo.Charts.HightLowOpenClose.HightLowOpenCloseChart(webmode); 
				
				case ChartTypes.CandleStick:
					return new Valdezo.Charts.HightLowOpenClose.CandleStickChart(webmode); 

				case ChartTypes.Bubble:
					return new Valdezo.Charts.Bubble.BubbleChart(webmode); 
					
				case ChartTypes.Scatter:
					return new Valdezo.Charts.Scatter.ScatterChart(webmode); 

				case ChartTypes.BubbleWithX:
					return new Valdezo.Charts.Bubble.BubbleWithXChart(webmode); 
					
				case ChartTypes.VerticalBar:
					return new Valdezo.Charts.Bar.VerticalGroupBarChart(webmode); 
			
				case ChartTypes.HorizontalBar:
					return new Valdezo.Charts.Bar.HorizontalGroupBarChart(webmode); 
			
				case ChartTypes.VerticalStackedBar100:
					return new Valdezo.Charts.Bar.VerticalStackedBar100(webmode); 
			
				case ChartTypes.HorizontalStackedBar100:
					return new Valdezo.Charts.Bar.HorizontalStackedBar100(webmode); 
			
				case ChartTypes.Line:
					return new Valdezo.Charts.Line.LineChart(webmode); 

				case ChartTypes.Area:
					return new Valdezo.Charts.Area.AreaChart(webmode); 

				case ChartTypes.StackedArea100:
					return new Valdezo.Charts.Area.StackedAreaChart100(webmode);

				case ChartTypes.Doughnut:
					return new Valdezo.Charts.Doughnut.DoughnutChart(webmode); 

				case ChartTypes.Multiple:
					return new Valdezo.Charts.Multiple.MultipleChart(webmode); 

				case ChartTypes.HorizontalMultiple:
					return new Valdezo.Charts.Multiple.HorizontrolMultipleChart(webmode); 

				case ChartTypes.Surface:
					return new Valdezo.Charts.Surface.SurfaceChart(webmode); 

				default:
					// The fallback line chart also receives webmode.
					return new Valdezo.Charts.Line.LineChart(webmode); 
			}
		}

		
	}
}
