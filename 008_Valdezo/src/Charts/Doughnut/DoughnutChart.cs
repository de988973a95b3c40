namespace Valdezo.Charts.Doughnut
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using Valdezo.Glib.Styles;
    using Valdezo.Glib.Drawing.Drawing2D;
    using Valdezo.Glib.Drawing.Drawing3D;
    using Valdezo.Glib.Drawing;

    using Valdezo.Charts.Pie;
    using Valdezo.Elements.Legend;
    

	/// <summary>
	///         The DoughnutChart class is a circular chart divides circle into segments, representing each data point.
	/// </summary>            
	///

    public sealed class DoughnutChart : BaseChart
    {

        private System.ComponentModel.Container components = null;

        private float[] datapoint;
        private float maxData;
        
        // Graph Constructors
        /// <summary>
        /// Constructor for DoughnutChart
        /// Initialize a DoughnutChart object in the specified mode.
        /// </summary>
        /// <param name="webmode">whether the graph will be used in web mode</param>
		public DoughnutChart(bool webmode) : base(webmode) 
		{
            
            InitializeComponent();

            BaseChartStyle.DataPointLabel.Format.Label = false;
            BaseChartStyle.DataPointLabel.Format.Column = false;
            BaseChartStyle.DataPointLabel.Format.Percent = true;
            BaseChartStyle.DataPointLabel.Format.Value = false;
            BaseChartStyle.DataPointLabel.Format.Row = true;
            BaseChartStyle.DataPointLabel.Visible = true;

            BindAllEvent();
            
            PostInitializeComponent();
            
		}

        /// <summary>
        /// Constructor for DoughnutChart
        /// Creates a non-web mode DoughnutChart object
        /// </summary>
        public DoughnutChart() :this(false)
        {
        }

        protected override Valdezo.Data.DataSet.ValdezoDataSet InitializeDemoData()
        {
            Valdezo.Data.DataSet.ValdezoDataSet data = new Valdezo.Data.DataSet.AutoDataSet().GetValdezoDemoDataSet(Valdezo.Data.DataSet.DemoDataType.Single);
            return data;
        }        
        
        /// <summary>
        /// Releases the components of the chart
        /// </summary>
        /// <param name="disposing"></param>        
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Gets the style of Doughnut Chart
        /// </summary>
        private DoughnutProperties Properties
        {
            get
            {
                return ((ChartStyle)Style).DoughnutProperties;                
            }
        }

        /// <summary>
        /// Initializes Components
        /// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

        /// <summary>
        /// Renders DoughnutChart at the given Graphics object in the two-dimensional
        /// scene for the given plot.
        /// </summary>
        /// <param name="g">Graphics object</param>
        /// <param name="plot">Plot containing the drawing area</param>
        protected override void Render(Graphics g, Plot plot)
        {
            if (datapoint == null) MapData();
            if (datapoint != null)
            {
                int n = datapoint.Length;
                float[] datapt = new float[n];
                for (int i = 0; i < n; i++)
                    datapt[i] = maxData == 0 ? 0 : datapoint[i] / maxData;
                Draw2DDoughnut(g, Properties, datapt);
            }
        }

        /// <summary>
        /// return the radius of the Doughnut chart when the size of the view is
        /// given with the size denoted by the percent parameter.
        /// </summary>
        /// <param name="percent">size of the doughnut chart</param>
        /// <returns>The radius of the Doughnut Chart</returns>
        private float GetRadius(float percent)
        {
           return InternalDrawableArea.Width * (percent / 100f);
        }

        /// <summary>
        /// Draws the Doughnut in the current value for 2D view
        /// </summary>
        /// <param name="g">current graphics used to draw</param>
        /// <param name="properties"> the properties of the doughnut chart</param>
        /// <param name="data">the value of each data point percentage</param>
        /// <param name="explosed">the array to hold which point to explode</param>
        private void Draw2DDoughnut(Graphics g, DoughnutProperties properties, float[] data, params int[] explosed)
        {
            // obtain graphic2d instance
            Graphics2D graph = Plot as Graphics2D;
            RectangleF bound = InternalDrawableArea;
            PointF center = new PointF(bound.X + bound.Width * .5f, bound.Y + bound.Height * .5f);

            float startAngle = properties.StartAngle;
            
            // compute radius
            float innerRadius = GetRadius(25f);
            if (properties.LabelStyle == PieLabelStyle.Outside) 
                innerRadius = GetRadius(20);        
            
            if (innerRadius <= 0)
                return;
            
            Color color;            
            
            float angle;
            int n = data.Length;
            for (int i = 0; i < n; i++)   
            {
                angle = data[i] * 360f; // percent -> angle
                
                // check to see if this should be high-lighted
                if (properties.HighLight != 0 
                    && properties.HighLight - 1 < n 
                    && properties.HighLight - 1 == i)
                    color = properties.HightLightColor;
                else
                    color = GetStyleColor(i);
                if (!BaseChartStyle.ColorPalette.Wireframe) // wireframe
                {
                    if (properties.Series)// style of single data 
                        graph.FillDoughnut(g, (Valdezo.Elements.Background.BackgroundStyle)properties.SeriesStyle[i],center, innerRadius, innerRadius * 2f, startAngle, angle);
                    else
                        graph.FillDoughnut(g, center, innerRadius, innerRadius * 2f, startAngle, angle, BaseChartStyle.ForeColor, color, BaseChartStyle.OutLineSameColor);
                   
                }
                else
                    graph.DrawDoughnut(g, center, innerRadius, innerRadius * 2f, startAngle, angle, BaseChartStyle.ForeColor, 1);
                UpdateToolTip(graph.GetDoughnutPath(center, innerRadius, innerRadius*2f,startAngle,angle), 0,i,true);

                startAngle += angle;
            }
        }

        /// <summary>
        /// Renders the view 3d doughnut chart.
        /// </summary>
        /// <param name="g">The graphics object to be render to.</param>
        /// <param name="plot">The plot object.</param>        
        protected override void RenderView3D(Graphics g, Plot plot)
        {
            if (datapoint == null) MapData();
            if (datapoint != null)
            {
                int n = datapoint.Length;
                float[] datapt = new float[n];
                for (int i = 0; i < n; i++)
                    datapt[i] = maxData == 0 ? 0 : datapoint[i] / maxData;
                DrawView3DDoughnut(g, Properties, datapt);
            }
        }
       
        
        /// <summary>
        /// Draws the 3D view Doughnut, preparing to draw the first prespective of the 3D doughnut
        /// </summary>
        /// <param name="g"></param>
        /// <param name="prop"></param>
        /// <param name="data"></param>
        private void DrawView3DDoughnut(Graphics g, DoughnutProperties prop, float[] data)
        {
            RectangleF sBound = InternalDrawableArea;
            RectangleF bound = InternalDrawableArea;

            bool exploded = false;
            float tWidth = sBound.Width * .25f;
            // radius
            float radius = sBound.Width * .25f;

            // start angle and sweep angle
            float startAngle = prop.StartAngle;
            float sweepAngle;

            Color color;

            float dExplosedWidth = 0;
            int n = data.Length;

            // compute bound for the explose case
            if (Properties.LabelStyle == PieLabelStyle.Outside)
            {
                sBound.Inflate(-tWidth, -tWidth);
                bound.Inflate(-tWidth, -tWidth);
            }
            RectangleF temp = sBound;
            temp.Inflate(-tWidth, -tWidth);            
            try
            {
                for (int d = 0; d < 3; d++)
                {
                   
                    for (int i = 0; i < n; i++)
                    {


                        sweepAngle = data[i] * 360f; // percent -> angle
                       
                        // check to see if this should be high-lighted
                        if (prop.HighLight != 0
                            && prop.HighLight - 1 < n
                            && prop.HighLight - 1 == i)
                            color = prop.HightLightColor;
                        else
                            color = GetStyleColor(i);
                                       

                        // check to see if this should be exploded out

                        if (prop.SliceToExplode != 0
                          && prop.SliceToExplode - 1 < n
                          && prop.SliceToExplode - 1 == i)
                        {
                            dExplosedWidth = radius * prop.ExplodeWidth * 0.01f;//为了更好的效果，不使用 * 100
                            exploded = true;
                        }
                        else
                        {
                            dExplosedWidth = 0;
                            exploded = false;
                        }
                        sBound = bound;
                        sBound.Inflate(dExplosedWidth, dExplosedWidth);
                        temp = sBound;
                        temp.Inflate(-tWidth, -tWidth);
                        if (d == 0)
                            if (prop.Series)
                                DrawPerspectiveDoughnut(g, (Valdezo.Elements.Background.BackgroundStyle)prop.SeriesStyle[i], new SizeF(0f, 0f), sBound, temp, startAngle, sweepAngle, (BaseChartStyle.Depth.Height + BaseChartStyle.Depth.Width), Style.ColorPalette.Wireframe, BaseChartStyle.OutLineSameColor, false, true, false, false, false, false);
                            else
                                DrawPerspectiveDoughnut(g, color, BaseChartStyle.ForeColor, new SizeF(0f, 0f), sBound, temp, startAngle, sweepAngle, BaseChartStyle.Depth.Height + BaseChartStyle.Depth.Width, Style.ColorPalette.Wireframe, BaseChartStyle.OutLineSameColor, false, true, false, false, false, false);
                        else if (d == 1)
                            if (prop.Series)
                                DrawPerspectiveDoughnut(g, (Valdezo.Elements.Background.BackgroundStyle)prop.SeriesStyle[i], new SizeF(0f, 0f), sBound, temp, startAngle, sweepAngle, BaseChartStyle.Depth.Height + BaseChartStyle.Depth.Width, Style.ColorPalette.Wireframe, BaseChartStyle.OutLineSameColor, false, false, true, true, exploded, exploded);
                            else
                                DrawPerspectiveDoughnut(g, color, BaseChartStyle.ForeColor, new SizeF(0f, 0f), sBound, temp, startAngle, sweepAngle, BaseChartStyle.Depth.Height + BaseChartStyle.Depth.Width, Style.ColorPalette.Wireframe, BaseChartStyle.OutLineSameColor, false, false, true, true, exploded, exploded);
                        else
                            if (prop.Series)
                                DrawPerspectiveDoughnut(g, (Valdezo.Elements.Background.BackgroundStyle)prop.SeriesStyle[i], new SizeF(0f, 0f), sBound, temp, startAngle, sweepAngle, BaseChartStyle.Depth.Height + BaseChartStyle.Depth.Width, Style.ColorPalette.Wireframe, BaseChartStyle.OutLineSameColor, true, false, false, false, false, false);
                            else
                                DrawPerspectiveDoughnut(g, color, BaseChartStyle.ForeColor, new SizeF(0f, 0f), sBound, temp, startAngle, sweepAngle, BaseChartStyle.Depth.Height + BaseChartStyle.Depth.Width, Style.ColorPalette.Wireframe, BaseChartStyle.OutLineSameColor, true, false, false, false, false, false);

                        startAngle += sweepAngle;
                    }
                }
            }
            catch 
            {
                g.DrawString("Not enough space to draw", new Font("Tahoma", 8), Brushes.Red, sBound);
            }
            
        }
        
        
        /// <summary>
        /// Get the path of Perspective doughnut
        /// </summary>
        /// <param name="centerOffset">the offset fo the center on the y axis</param>
        /// <param name="bound">the bounding ractangle</param>
        /// <param name="insideBound"></param>
        /// <param name="start">the start angle</param>
        /// <param name="sweep">the run angle</param>
        /// <param name="height">the hight of the doughnutthickness</param>
        /// <param name="top">the top part of the doughnut</param>
        /// <param name="bottom"> the bottom part of the doughnut</param>
        /// <param name="inside"> the inside part of the doughnut</param>
        /// <param name="outside"> the outside part of the doughnut</param>
        /// <param name="pstart"> the start part of the doughnut</param>
        /// <param name="pstop"> the end part of the doughnut</param>
        /// <returns></returns>
        private GraphicsPath GetPerspectiveDoughnut(SizeF centerOffset, RectangleF bound, RectangleF insideBound, float start, float sweep, float height, bool top, bool bottom, bool inside, bool outside, bool pstart, bool pstop)
        {
            // get geometry
            GraphicsPath path = new GraphicsPath();

            // get top and bottom bounds
            RectangleF bottomBound = bound;
            bottomBound.Offset(0, -height);
            bottomBound.Offset(2 * centerOffset.Width, centerOffset.Height);
            bound.Offset(2 * centerOffset.Width, centerOffset.Height);

            RectangleF insideBottomBound = insideBound;
            insideBottomBound.Offset(0, -height);

            // outside arc
            path.AddArc(bottomBound, start + sweep, -sweep);
            path.GetLastPoint();

            // inside arc
            path.AddArc(insideBottomBound, start, sweep);

            // outside again
            path.AddArc(bottomBound, start + sweep, -sweep);
            path.GetLastPoint();

            path.CloseFigure();

            return path;
        }
        
        
        /// <summary>
        /// Draw the 3d perspective doughnut
        /// </summary>
        /// <param name="g">the graphics object to draw the doughnut</param>
        /// <param name="fillColor">the fill color</param>
        /// <param name="edgeColor">the edge color of DOughnutChart</param>
        /// <param name="centerOffset">the offset of the center</param>
        /// <param name="bound">the bounding rectangle</param>
        /// <param name="insideBound">the inside bounding rectangle</param>
        /// <param name="start">the start angle</param>
        /// <param name="sweep">the end angle</param>
        /// <param name="height">the thick of the doughnut</param>
        /// <param name="wireframe">wireframe or not</param>
        /// <param name="outLineSameColor">ues the same color to draw th doughnut outline</param>
        /// <param name="top">the top part of the doughnut</param>
        /// <param name="bottom">the bottom part of the doughnut</param>
        /// <param name="inside">the inside part of the doughnut</param>
        /// <param name="outside">the outside part of the doughnut</param>
        /// <param name="pstart">the start part of the doughnut</param>
        /// <param name="pstop">the end part of the doughnut</param>
        private void DrawPerspectiveDoughnut(Graphics g, Color fillColor, Color edgeColor, SizeF centerOffset, RectangleF bound, RectangleF insideBound, float start, float sweep, float height, bool wireframe, bool outLineSameColor, bool top, bool bottom, bool inside, bool outside, bool pstart, bool pstop)
        {
            Pen pen = new Pen(edgeColor);
            if (!outLineSameColor)
                pen.Color = fillColor;
            SolidBrush brush = new SolidBrush(Valdezo.Elements.Background.Wall.GetSideColor(fillColor, Valdezo.Elements.Background.WallSide.Right));
            
            // geometrical data
            GraphicsPath path = new GraphicsPath();
            GraphicsPath topPath = new GraphicsPath();
            try
            {
            PointF p1, p2, p3, p4, p6, p5, p7, p8;

            // get top and bottom bounds
            RectangleF bottomBound = bound;
            bottomBound.Offset(0, -height);
            bottomBound.Offset(2 * centerOffset.Width, centerOffset.Height);
            bound.Offset(2 * centerOffset.Width, centerOffset.Height);

            RectangleF insideBottomBound = insideBound;
            insideBottomBound.Offset(0, -height);

            // outside arc
            path.AddArc(bound, start, sweep);
            p2 = path.GetLastPoint();
            path.AddArc(insideBound, start + sweep, -sweep);
            p8 = path.GetLastPoint();
            path.CloseFigure();

            // bottom
            if (bottom)
            {
                if (!wireframe)
                    g.FillPath(brush, path);
                g.DrawPath(pen, path);
            }

            // get top
            topPath.AddArc(bottomBound, start + sweep, -sweep);
            p6 = topPath.GetLastPoint();
            topPath.AddArc(insideBottomBound, start, sweep);
            p4 = topPath.GetLastPoint();
            topPath.CloseFigure();

            // fill the outside wall
            path.Reset();
            path.AddArc(bottomBound, start, sweep);
            p1 = path.GetLastPoint();
            path.AddArc(bound, start + sweep, -sweep);
            p3 = path.GetLastPoint();
            path.CloseFigure();
            if (outside)
            {
                if (!wireframe)
                    g.FillPath(brush, path);
                g.DrawPath(pen, path);
            }

            // fill the inside wall
            path.Reset();
            path.AddArc(insideBottomBound, start + sweep, -sweep);
            p7 = path.GetLastPoint();
            path.AddArc(insideBound, start, sweep);
            p5 = path.GetLastPoint();
            path.CloseFigure();
            if (inside)
            {
                if (!wireframe)
                    g.FillPath(brush, path);
                g.DrawPath(pen, path);
            }

            // fill the start wall

            path.Reset();
            path.AddLines(new PointF[] { p5, p2, p1, p4, p5 });
                        
            if (pstart)
            {
                if (!wireframe)
                    g.FillPath(brush, path);
                g.DrawPath(pen, path);
            }

            // fill the end wall
            path.Reset();
            path.AddLines(new PointF[] { p8, p3, p6, p7, p8 });

            if (pstop)
            {
                if (!wireframe)
                    g.FillPath(brush, path);
                g.DrawPath(pen, path);
            }
            
            
            // fill the top then, so it goes over any
            // bits of the walls that stick up above it
            if (top)
            {
                brush.Color = fillColor;
                if (!wireframe)
                    g.FillPath(brush, topPath);
                g.DrawPath(pen, topPath);
            }
            
            
            }
            finally
            {
            // dispose of GDI+ objects
            pen.Dispose();
            brush.Dispose();
            path.Dispose();
            topPath.Dispose();
            }
        }

        /// <summary>
        /// Draws the 3D perspective Doughnut.
        /// </summary>
        /// <param name="g">The graphics object.</param>
        /// <param name="backgroundObject">The background object.</param>
        /// <param name="centerOffset">The center offset.</param>
        /// <param name="bound">The bound.</param>
        /// <param name="insideBound">The inside bound.</param>
        /// <param name="start">The start.</param>
        /// <param name="sweep">The sweep.</param>
        /// <param name="height">The height.</param>
        /// <param name="wireframe">If set to <c>true</c> [wireframe].</param>
        /// <param name="outLineSameColor">If set to <c>true</c> [out line same color].</param>
        /// <param name="top">If set to <c>true</c> [top].</param>
        /// <param name="bottom">If set to <c>true</c> [bottom].</param>
        /// <param name="inside">If set to <c>true</c> [inside].</param>
        /// <param name="outside">If set to <c>true</c> [outside].</param>
        /// <param name="pstart">The pstart.</param>
        /// <param name="pstop">The pstop.</param>
        private void DrawPerspectiveDoughnut(Graphics g, Valdezo.Elements.Background.BackgroundStyle backgroundObject, SizeF centerOffset, RectangleF bound, RectangleF insideBound, float start, float sweep, float height, bool wireframe, bool outLineSameColor, bool top, bool bottom, bool inside, bool outside, bool pstart, bool pstop)
        {
            // geometrical data
            GraphicsPath path = new GraphicsPath();
            GraphicsPath topPath = new GraphicsPath();
            PointF p1, p2, p3, p4, p6, p5, p7, p8;

            // get top and bottom bounds
            RectangleF bottomBound = bound;
            bottomBound.Offset(0, -height);
            bottomBound.Offset(2 * centerOffset.Width, centerOffset.Height);
            bound.Offset(2 * centerOffset.Width, centerOffset.Height);

            RectangleF insideBottomBound = insideBound;
            insideBottomBound.Offset(0, -height);

            // outside arc
            path.AddArc(bound, start, sweep);
            p2 = path.GetLastPoint();
            path.AddArc(insideBound, start + sweep, -sweep);
            p8 = path.GetLastPoint();
            path.CloseFigure();

            // bottom
            if (bottom)
            {
                if (!wireframe)
                    backgroundObject.ApplyBackgroundStyle(g, path);
                backgroundObject.BorderObject.ApplyBorder(g, backgroundObject.Alpha, path);
            }


            // get top
            topPath.AddArc(bottomBound, start + sweep, -sweep);
            p6 = topPath.GetLastPoint();
            topPath.AddArc(insideBottomBound, start, sweep);
            p4 = topPath.GetLastPoint();
            topPath.CloseFigure();

            // fill the outside wall
            path.Reset();
            path.AddArc(bottomBound, start, sweep);
            p1 = path.GetLastPoint();
            path.AddArc(bound, start + sweep, -sweep);
            p3 = path.GetLastPoint();
            path.CloseFigure();
            if (outside)
            {
                if (!wireframe)
                    backgroundObject.ApplyBackgroundStyle(g, path);
                backgroundObject.BorderObject.ApplyBorder(g, backgroundObject.Alpha, path);
            }

            // fill the inside wall
            path.Reset();
            path.AddArc(insideBottomBound, start + sweep, -sweep);
            p7 = path.GetLastPoint();
            path.AddArc(insideBound, start, sweep);
            p5 = path.GetLastPoint();
            path.CloseFigure();
            if (inside)
            {
                if (!wireframe)
                    backgroundObject.ApplyBackgroundStyle(g, path);
                backgroundObject.BorderObject.ApplyBorder(g, backgroundObject.Alpha, path);
            }

            // fill the start wall

            path.Reset();
            path.AddLines(new PointF[] { p5, p2, p1, p4, p5 });

            if (pstart)
            {
                if (!wireframe)
                    backgroundObject.ApplyBackgroundStyle(g, path);
                backgroundObject.BorderObject.ApplyBorder(g, backgroundObject.Alpha, path);
            }

            // fill the end wall
            path.Reset();
            path.AddLines(new PointF[] { p8, p3, p6, p7, p8 });

            if (pstop)
            {
                if (!wireframe)
                    backgroundObject.ApplyBackgroundStyle(g, path);
                backgroundObject.BorderObject.ApplyBorder(g, backgroundObject.Alpha, path);
            }

            // fill the top then, so it goes over any
            // bits of the walls that stick up above it
            if (top)
            {
                if (!wireframe)
                    backgroundObject.ApplyBackgroundStyle(g, topPath);
                backgroundObject.BorderObject.ApplyBorder(g, backgroundObject.Alpha, topPath);
            }


            // dispose of GDI+ objects
            path.Dispose();
            topPath.Dispose();
        }
        /// <summary>
        /// Renders the Doughnut Chart in 3D.
        /// </summary>
        /// <param name="g">The graphics object to be render to.</param>
        /// <param name="plot">The plot object</param>
		protected override void Render3D(Graphics g, Plot plot)
		{
            if (datapoint == null) MapData();
            if (datapoint != null)
            {
                int n = datapoint.Length;
                float[] datapt = new float[n];
                for (int i = 0; i < n; i++)
                {
                    datapt[i] = datapoint[i] / maxData;
                    if (float.IsNaN(datapt[i]))
                        datapt[i] = 0;
                }
                DrawR3DDoughnut(g, (Graphics3D)plot, Properties, datapt);
            }
		}

        /// <summary>
        /// Draws the doughnut in real 3d mode.
        /// </summary>
        /// <param name="g">The graphics object.</param>
        /// <param name="plot3D">The 3D plot.</param>
        /// <param name="prop">The prop object.</param>
        /// <param name="data">The array of data.</param>
        private void DrawR3DDoughnut(Graphics g, Graphics3D plot3D, DoughnutProperties prop, float[] data)
		{
            RectangleF bound = InternalDrawableArea;
            PointF center = new PointF(bound.X + bound.Width * .5f, bound.Y + bound.Height * .5f);

            // get start angle
            float startAngle = prop.StartAngle ;

            float sweepAngle;

            float ir = 2, hw = 1;
            bool top = false;
            Color color;

            float offSet = 0;
            Object3D obj3d = null;
            
            int n = data.Length;
            Pen pen = new Pen(Style.ForeColor);
            pen.EndCap =System.Drawing.Drawing2D.LineCap.ArrowAnchor;

            Point  p= new Point (0,0);
            Point3DF pf;
            StringFormat strFormat = new StringFormat();
            strFormat.LineAlignment = StringAlignment.Center;
            plot3D.WorldBound = new RectangleF(- 15, -15, 30, 30);
            plot3D.MoveToCenter = false;
            plot3D.ComplexType = true;
            plot3D.FixBound = false ;
            
            try
            {
                for (int i = 0; i < n; i++)
                   
                {

                    sweepAngle = data[i] * 360f; // percent -> angle


                    // check to see if this should be high-lighted
                    if (prop.HighLight != 0
                        && prop.HighLight - 1 < n
                        && prop.HighLight - 1 == i)
                        color = prop.HightLightColor;
                    else
                        color = GetStyleColor(i);


                    //compute the object
                    obj3d = new Torus(ir + offSet, hw, startAngle, sweepAngle, top); 
                    obj3d.EdgeColor = obj3d.FillColor = color;
                    if (BaseChartStyle.OutLineSameColor)
                        obj3d.EdgeColor = BaseChartStyle.ForeColor;

                    plot3D.FixBound = false;
                    plot3D.DrawObject3D(g, obj3d, Style.ColorPalette.Wireframe, BaseChartStyle.OutLineSameColor, true);
                    //draw the label 

                    if (BaseChartStyle.DataPointLabel.Visible)
                    {
                        pf = PointinTorus(startAngle + sweepAngle / 2, 0, ir + hw*0.5f, hw);
                        // process a exception
                        if (float.IsNaN(pf.X))
                            pf.X = 0;
                        if (float.IsNaN(pf.Y))
                            pf.Y = 0;
                        p = plot3D.World2Screen(pf);
                        if (p.X < center.X)
                            strFormat.Alignment = StringAlignment.Far;
                        else
                            strFormat.Alignment = StringAlignment.Near;
                        if (p.X <= center.X + 20 && p.X >= center.X - 20)
                        {
                            strFormat.Alignment = StringAlignment.Center;
                            if (p.Y > center.Y)
                                strFormat.LineAlignment = StringAlignment.Near;
                            else
                                strFormat.LineAlignment = StringAlignment.Far;
                        }

                        else
                            strFormat.LineAlignment = StringAlignment.Center;
                        g.DrawLine(pen, plot3D.World2Screen(obj3d.Center), p);

                        if (ChartDataLayout != null && ChartDataLayout.DataSeriesInRows)
                            plot3D.DrawString3D(g, pf, ColumnsLabel[i] + "\n" + data[i].ToString("P"), BaseChartStyle.DataPointLabel.Font, BaseChartStyle.DataPointLabel.ForeColor, strFormat);
                        else
                            plot3D.DrawString3D(g, pf, RowsLabel[i] + "\n" + data[i].ToString("P"), BaseChartStyle.DataPointLabel.Font, BaseChartStyle.DataPointLabel.ForeColor, strFormat);
                    }
                    startAngle += sweepAngle;
                }
            }
            catch (Exception ex)
            {
                g.DrawString("Not enough space to draw \n" + ex.Message.ToString(), new Font("Tahome", 8), Brushes.Red, bound);
            }
            finally
            {
                plot3D.FixBound = true;
                pen.Dispose();
                strFormat.Dispose();
            }
		}

        protected override void MapData(Valdezo.Data.DataSet.IValdezoData data)
        {
            int n = data.GetRowCount();            
            datapoint = new float[n];
            maxData = 0;
            Properties.NumSeries = n;
            for (int cat = 0; cat < n; cat++)
            {
                datapoint[cat] = (float)data.GetValue(0, cat);
                maxData += datapoint[cat];
            }
        }
        /// <summary>
        /// no pre layout
        /// </summary>
        protected override void Pre_Layout()
        {
        }

        /// <summary>
        /// Computes a point on the torus.
        /// </summary>
        /// <param name="u">The u.</param>
        /// <param name="v">The v.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="a">A.</param>
        /// <returns></returns>
        private Point3DF PointinTorus(float u, float v, float radius, float a)
        {
            float x = (float)((radius + a * Math.Cos(GraphicsUtil.ToRadians(v))) * Math.Cos(GraphicsUtil.ToRadians(u)));
            float y = (float)((radius + a * Math.Cos(GraphicsUtil.ToRadians(v))) * Math.Sin(GraphicsUtil.ToRadians(u)));
            float z = (float)(a * Math.Sin(GraphicsUtil.ToRadians(v)));
            return new Point3DF(x, y, z);
        }

        /// <summary>
        /// Gets DataPoint Label for Doughnut Chart
        /// </summary>
        protected override IDataPointLabel DataPointLabel
        {
            get
            {
                if (datapointLabel == null)
                    datapointLabel = new RadiusDataPointLabel();
                return datapointLabel;
            }
        }

        /// <summary>
        /// Compute the data point of the doughnut chart
        /// </summary>
        private void UpdateDoughnutDataPoint()
        {
            if (datapoint == null) MapData();
            if (datapoint != null)
            {
                DataPointLabel.VerticalOffSet = 0.2f;
                DataPointLabel.HorizontalOffSet = 0.2f;
                DataPointLabel.Clear();
                // grab drawing area
                RectangleF bound = InternalDrawableArea;
                // translate to 3d position
                bound.Offset(0,-(BaseChartStyle.Depth.Width+BaseChartStyle.Depth.Height));
                float radius = GetRadius(25);
            //for the label > check on the add        
            if (Properties.LabelStyle == PieLabelStyle.Outside)
                radius = GetRadius(20);
            PointF center = new PointF((bound.X + bound.Right)*0.5f ,( bound.Y + bound.Bottom)*0.5f);
                // start angle
            float startAngle = Properties.StartAngle;
            float angle;
            int n = datapoint.Length;
            string[] rowsLabel;
            // prepare label
            if (ChartDataLayout == null || ChartDataLayout.DataSeriesInColumns)
                rowsLabel = RowsLabel;
            else
                rowsLabel = ColumnsLabel;

            if (n != rowsLabel.Length) return;

            // prepare datapoint
            float pctAngle;
            for (int i = 0; i < n; i++)
            {
                angle = maxData == 0 ? 0 : datapoint[i] / maxData * 360f; // percent -> angle
                pctAngle = maxData == 0 ? 0 : datapoint[i] / maxData * 100f;
                DataPointLabel.Add(new DataPoint(
                        RadiusDataPointLabel.GetDataPointLocation(center, radius, radius * 2, startAngle, angle)
                        , RadiusDataPointLabel.GetDataPointLocation(center, radius, radius * 2, startAngle, angle)
                        , pctAngle.ToString("F2"), "", 0
                        , rowsLabel[i], i, datapoint[i], pctAngle));
                // fill the slice
                startAngle += angle;
                
            }
            }
             
        }
        
        /// <summary>
        /// Gets call back from BaseChart when it's time to draw Data Point Lable.
        /// </summary>
        /// <param name="g">The Graphics object to be rendered to.</param>
        /// <param name="style">The DataPointLabelStyle object.</param>
        protected override void OnDrawDataPoint(Graphics g, DataPointLabelStyle style)
        {
            UpdateDoughnutDataPoint();
            base.OnDrawDataPoint (g, style);
        }

        /// <summary>
        /// Gets Legend Items.
        /// </summary>
        /// <returns>The LegendItmesEventArgs.</returns>
        protected override LegendItemsEventArgs GetPrimaryLegendItems()
        {
            LegendItemsEventArgs ae = new LegendItemsEventArgs();
            if (ChartDataLayout == null || ChartDataLayout.DataSeriesInColumns)
            {
                for (int i=0;i<RowsLabel.Length;i++)
                    ae.Items.Add(new LegendItem(LegendSymbol.Doughnut, GetStyleColor(i), RowsLabel[i]));
            }
            else
            {
                for (int i=0;i<ColumnsLabel.Length;i++)
                    ae.Items.Add(new LegendItem(LegendSymbol.Doughnut, GetStyleColor(i), ColumnsLabel[i]));
            }
            return ae;
        }

        protected override LegendItemsEventArgs GetSecondaryLegendItems()
        {
            LegendItemsEventArgs ae = new LegendItemsEventArgs();
            if (ChartDataLayout == null || ChartDataLayout.DataSeriesInColumns)
            {
                for (int i = 0; i < RowsLabel.Length; i++)
                    ae.Items.Add(new LegendItem(LegendSymbol.Doughnut, GetStyleColor(i), RowsLabel[i]));
            }
            else
            {
                for (int i = 0; i < ColumnsLabel.Length; i++)
                    ae.Items.Add(new LegendItem(LegendSymbol.Doughnut, GetStyleColor(i), ColumnsLabel[i]));
            }
            return ae;

        }
        protected override void OnChartViewChanged(ChartViewEventArgs vea)
        {
            base.OnChartViewChanged(vea);
            if (vea.ChartView == ChartViews.Real3D)
                BaseChartStyle.OutLineSameColor = false;
        }
   }

}
