/*
 * Draws a data grid as a shaded 3D surface mesh. MapData copies the data into the datapoint grid,
 * InitializeDataRange records the value range, and Pre_Layout builds the color bitmap. Render3D
 * then builds the mesh once from the grid and the axis mappings. On every call it recolors each
 * face from that bitmap before drawing. The view is forced to Real3D both at construction and
 * before each render, and Render and RenderView3D draw nothing.
 */
namespace Valdezo.Charts.Surface
{
	#region USES

	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using Valdezo.Glib.Styles;
	using Valdezo.Glib.Axis;
	using Valdezo.Glib.Axis.Label;
	using Valdezo.Glib.Drawing;
	using Valdezo.Glib.Drawing.Drawing3D;
	using Valdezo.Elements.Legend;
	using Valdezo.Data.DataSet;
	#endregion

	/// <summary>
	/// Surface Chart
	/// </summary>
	public class SurfaceChart: BaseChart
	{
		#region Members
		private System.ComponentModel.Container	components;
		/// <summary>
		/// Grid of values indexed [column, row], filled by MapData; Render3D fills it on first use
		/// if it is still null.
		/// </summary>
		private float							[,] datapoint;
		/// <summary>
		/// Mesh built once by Render3D and then kept; later renders change only face and edge
		/// colors, so vertex positions stay as first mapped.
		/// </summary>
		private Object3D						surfaces;
		/// <summary>
		/// One-row color strip sampled by GetValueColor; Pre_Layout builds it, and that must happen
		/// before any face is colored.
		/// </summary>
		private Bitmap							colorPalette;
		/// <summary>
		/// Data minimum and maximum saved by InitializeDataRange; the primary legend falls back to
		/// them when the current Z range is empty.
		/// </summary>
		private double							min;
		private double							max;
		#endregion

		#region Constructs
		public SurfaceChart(bool webmode) : base(webmode)
		{
			InitializeComponent();
			base.BaseChartStyle.View = ChartViews.Real3D;
			base.BaseChartStyle.ChartPalette = Palette.Pastel;
			BindAllEvent();
			PostInitializeComponent();
		}

		public SurfaceChart() : this (false){}
		#endregion

		#region Abstracts Implementation

		protected override ValdezoDataSet InitializeDemoData()
		{
			int n	= 40;
			double	xmin = -2.0;
			double	xmax =  2.0;
			double	ymin = -2.0;
			double	ymax =  2.0;
			// Step is 4/40 = 0.1. Index k gives -2 + 0.1k, so indices 0..39 run from -2 to 1.9 and
			// never reach +2.
			double	deltaX = (xmax - xmin)/n;
			double	deltaY = (ymax - ymin)/n;

            double yp = 0;
            double xp = 0;
			double	tmpx;
			double	tmpy;
			double	tmpxy;		
			double	[,] buckets = new double[n,n];

			// Build the Array
			for( int y = n - 1; y >= 0; y--)
			{
				yp = ymin	+	deltaY * y;
				// loop through each y-value once per row
				tmpy = System.Math.Sqrt(System.Math.Abs(yp));
				for (int x = 0; x < n; x++)
				{
					xp = xmin	+	deltaX * x;
					tmpx =	System.Math.Sqrt(System.Math.Abs(xp));
					tmpxy = tmpx + tmpy;
					// The root sum is zero only at x = y = 0 (index 20, 20); that cell and any NaN
					// result store 0. Example: x index 0 and y index 30 give x=-2, y=1, so
					// -2*1*(1.414-1)*100 ≈ -82.8.
					if( (GraphicsUtil.Defuzz((float)tmpxy)== 0 ) || System.Double.IsNaN(tmpxy))
						buckets[x,y] = 0.0 ;
					else
						buckets[x,y] = xp*yp*(tmpx - tmpy)*100;				
				}
			}
			AutoDataSet t_data = new AutoDataSet(buckets);
			return t_data.GetValdezoDataSet();
		}

		/// <summary>
		/// Saves min and max for the legend and returns X from 0 to rows-1 with the value range on
		/// Y. With a non-negative minimum the range starts at zero: min 5, max 50 and 40 rows give
		/// (0, 0, 39, 50).
		/// </summary>
		protected override RectangleF InitializeDataRange(IValdezoData data)
		{	
			min = data.GetDataMin();
			max = data.GetDataMax();
			
			SeriesCount = data.GetRowCount()-1;
			
			RectangleF newDataRange;
			if(min < 0)
				newDataRange = new RectangleF
					(0,(float)data.GetDataMin(),
					data.GetRowCount()-1,
					(float)data.GetDataMax() - (float)ChartData.GetDataMin());
			else
				newDataRange =  new RectangleF
					(0,0,
					data.GetRowCount()-1,
					(float)data.GetDataMax());

			return newDataRange;
		}

		protected override void InitializeAxisDataRange(RectangleF dataRange)
		{
			base.InitializeAxisDataRange(dataRange);

			this.XAxis.LabelType = AxisLabelTypes.ValueLabel;
			this.YAxis.LabelType = AxisLabelTypes.ValueLabel;
			this.ZAxis.LabelType = AxisLabelTypes.ValueLabel;
		}

		protected override void Pre_AxisProperties()
		{
			// Nothing to do.
		}
		#endregion

		#region Overrides
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
				components.Dispose();
			base.Dispose( disposing );
		}
		#endregion
		#region CODE

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region Rendering

		/// <summary>
		/// Sets Real3D again before each render, so any other view assigned to the style is
		/// overwritten here.
		/// </summary>
		protected override void PreRender()
		{
			base.BaseChartStyle.View = ChartViews.Real3D;
		}

		protected override void Render( Graphics g, Plot plot )
		{
			// Nothing to do.
		}

		protected override void RenderView3D(Graphics g, Plot plot)
		{
			// Nothing to Render
		}

		protected override void Render3D( Graphics g, Plot plot )
		{
			#region PolyMesh Test
			// Fills datapoint through the parameterless MapData when no grid exists yet; if it is
			// still null afterwards, nothing is drawn.
			if ( datapoint == null)
			{
				this.MapData();
			}

			if( datapoint != null)
			{	
				int lengthX	= datapoint.GetLength(0);
				int lengthY = datapoint.GetLength(1);
				
				
				// We Draw the Surface only once after that change the color.
				if( surfaces == null)
				{
					// Vertex (i, j) is stored at i*lengthY + j. The second grid index j goes on
					// the X axis, the first index i on the Y axis, and the value on the Z axis.
					surfaces = new Surfaces();
					((Surfaces)surfaces).Vertices = new Vector3D[(lengthX) * (lengthY)];
					for( int i=0; i < (lengthX); i++)
					{
						for( int j=0; j < (lengthY); j++)
						{
							((Surfaces)surfaces).Vertices[(i * lengthY) + j] = 
								new Vector3D((float)XAxis.MapValue(j),
								(float)YAxis.MapValue(i),
								(float)ZAxis.MapValue(datapoint[i,j]));
						}
					}
				
					// There are (lengthX-1)*(lengthY-1) quad faces, and face (i, j) is stored at
					// i*surfaceX + j. With lengthX 3 and lengthY 4 there are 12 vertices and 6
					// faces; face (1, 2) has index 5 and joins vertices 6, 7, 11 and 10.
					int surfaceX = lengthY - 1;
					int surfaceY = lengthX - 1;
					((Surfaces)surfaces).Faces = new Face[(surfaceY) * (surfaceX)];
					for( int i=0; i < (surfaceY); i++)
					{
						for( int j = 0; j < (surfaceX); j++)
						{
							Color faceColor = GetValueColor(datapoint[i,j]);
							((Surfaces)surfaces).Faces[(i * surfaceX) + j] = 
								new Face( faceColor,
								new int[] {
											 (i * lengthY)	+ j,
											 (i * lengthY) + j + 1,
											 ((i + 1) * lengthY) + j + 1,
											 ((i + 1) * lengthY) + j
										  });
						}
					}
				}
				// Make adjustments to color.
				int	width = lengthX - 1;
				// height equals the surfaceX used when the faces were built, so i*height + j
				// reaches the same face. Each face takes the color of its corner value
				// datapoint[i, j]. This runs on every render, so palette and Z-range changes show
				// without rebuilding the mesh.
				int height = lengthY - 1;
				for( int i=0; i < (width); i++)
				{
					for( int j=0; j < (height); j++)
					{
						((Surfaces)surfaces).Faces[(i * height) + j].FaceColor = GetValueColor(datapoint[i,j]);
					}
				}
				// Outlines use the foreground color when OutLineSameColor is set, otherwise the
				// first style color. The plot passed in must be a Graphics3D, because the draw
				// call casts it.
				if (BaseChartStyle.OutLineSameColor)
				{
					surfaces.EdgeColor = Style.ForeColor;
				}
				else
				{
					surfaces.EdgeColor = GetStyleColor(0);
				}
				// Draw the Surface	
				((Graphics3D)plot).DrawObject3D(g, surfaces, Style.ColorPalette.Wireframe, true, BaseChartStyle.OutLineSameColor);				
			}
			#endregion
		}
		#endregion

		#region Mapping
		/// <summary>
		/// Copies every value into datapoint[column, row], then sets SeriesCount to columns - 1 and
		/// CategoryCount to the row count. A 3-column, 5-row set gives a [3, 5] grid, SeriesCount 2
		/// and CategoryCount 5.
		/// </summary>
		protected override void MapData(IValdezoData data)
		{
			int x = data.GetColumnCount();
			int y = data.GetRowCount();

			datapoint = new float[x,y];

		
			// Set our datapoints
			for(int series = 0; series < x; series++)
				for(int category=0; category<y; category++)
					datapoint[series, category] = (float) data.GetValue(series, category);

			SeriesCount = x -1;
			CategoryCount = y;
	
		}

		#endregion

		#region Utility Functions

		/// <summary>
		/// Layout setup prior to rendering
		/// </summary>
		protected override void Pre_Layout()
		{
                // Rebuilt on every layout pass from the style's palette colors; GetValueColor
                // reads row 0 of it.
                colorPalette = DrawingUtils.
				CreateColorPalette(BaseChartStyle.ColorPalette.Palettes);
		}

		/// <summary>
		/// One surface legend item showing the palette colors, or black and white when the palette
		/// has fewer than two colors. Its bounds come from the current Z range, unless X equals Y;
		/// then the min and max saved by InitializeDataRange are used.
		/// </summary>
		protected override LegendItemsEventArgs GetPrimaryLegendItems()
		{
			LegendItemsEventArgs primary = new LegendItemsEventArgs();
			LegendItem item = new LegendItem();
			item.Symbol = LegendSymbol.Surface;
			if (BaseChartStyle.ColorPalette.Palettes.Length < 2)
			{
				item.SymbolColors = new Color[] {Color.Black, Color.White};
			}
			else
			{
				item.SymbolColors = BaseChartStyle.ColorPalette.Palettes;
			}
			if( CurrentZDataRange.X != CurrentZDataRange.Y)
			{
				item.MinimumValue = CurrentZDataRange.X;
				item.MaximumValue = CurrentZDataRange.Y;
			}
			else // Default to our ChartData range.
			{
				item.MinimumValue = (float)min;
				item.MaximumValue = (float)max;
			}
			primary.Items.Add(item);

			return primary;
		}

		/// <summary>
		/// Same symbol and colors as the primary item, but with no minimum or maximum set.
		/// </summary>
		protected override LegendItemsEventArgs GetSecondaryLegendItems()
		{
			LegendItemsEventArgs secondary = new LegendItemsEventArgs();
			LegendItem item = new LegendItem();
			item.Symbol = LegendSymbol.Surface;
			if (BaseChartStyle.ColorPalette.Palettes.Length < 2)
			{
				item.SymbolColors = new Color[] {Color.Black, Color.White};
			}
			else
			{
				item.SymbolColors = BaseChartStyle.ColorPalette.Palettes;
			}
			secondary.Items.Add(item);

			return secondary;
		}

		/// <summary>
		/// Maps the value linearly onto pixel columns 0..99 of the color bitmap using the current Z
		/// range, then keeps that RGB with the style's alpha. With a range of -100..100, a value of
		/// 0 gives floor(0.5*99) = 49, and the maximum gives 99.
		/// </summary>
		private Color GetValueColor( double value )
		{
			double max,min;
			int index;
			Color color;
			int r,g,b;

			max = CurrentZDataRange.Y;
			min = CurrentZDataRange.X;

			index = (int) Math.Floor( ((value - min) / (max - min))  * 99);
			color = colorPalette.GetPixel(index, 0);
			r = color.R;
			g = color.G;
			b = color.B;
			
			return Color.FromArgb((int)BaseChartStyle.ColorPalette.Alpha, r,g,b);
		}
		#endregion
	}
}
