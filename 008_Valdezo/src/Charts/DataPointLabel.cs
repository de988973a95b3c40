/*
 * Stores a chart's data points in an untyped list and draws a text label at each one, either with
 * one shared label style or with several styles that each select series by number. DrawDataPoint
 * is the entry point. It picks the single-style or multi-style path, and each of these branches on
 * whether the plot is exactly a Graphics2D or is treated as a Graphics3D. Each path turns every
 * point into a position and hands the text to a DrawDataPoint overload or to
 * DrawDataPointWithBackgroud. Every drawing path then calls DataPointAlignment, which moves the
 * anchor by the offsets and sets the StringFormat that the following draw call must use, while
 * GetDataPointAlignmentBound builds a background box placed to match. The firstLabel flag, written
 * by both FitBorder and FirstDataPoint, decides on every path whether labels of row 0 are drawn.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Glib.Styles;
using Valdezo.Utils.TxtFormat;

namespace Valdezo.Charts
{
	/// <summary>
	/// Holds the data points of a chart and draws their value labels.
	/// </summary>
	public class DataPointLabel : IDataPointLabel
	{
		/// <summary>
		/// Untyped list whose items are cast to DataPoint on every read, so GetDataPoint, Search
		/// and the drawing loops throw a cast exception if anything else was added. It is replaced
		/// as a whole through Items.
		/// </summary>
		private ArrayList datapointItems;
		/// <summary>
		/// Distance a label is pushed away from its point for top and bottom alignments. In
		/// DrawDataPoint for Graphics3D it is added to the point's own coordinates, and on every
		/// other path to screen coordinates.
		/// </summary>
		private float verticalOffset;
		/// <summary>
		/// Same as verticalOffset, for left and right alignments.
		/// </summary>
		private float horizontalOffSet;
		/// <summary>
		/// When false, every drawing path skips the label of items whose RowNumber is 0. Both
		/// FitBorder and FirstDataPoint write it, so whichever setter ran last decides.
		/// </summary>
		private bool firstLabel;
		/// <summary>
		/// Chooses which number identifies a point's series in DrawMultiSeriesDataPoint: RowNumber
		/// when true, ColumnNumber when false.
		/// </summary>
		private bool dataSeriesInColumn;
		private bool fitBorder;
		
		private float maximum;
		private float minimum;
		private Rectangle bound;

		/// <summary>
		/// Read only by the 2D single-style path. When false, Point is taken as a screen position
		/// as it is and is not converted through the plot.
		/// </summary>
		private bool usePlot;

        #region Events

        /// <summary>
        /// Event that fires when the data or anything about data is changed.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Occurs when [auto alignment draw request].
        /// </summary>
        public event AutoDrawEventHandler AutoAlignmentDrawRequest;

        #endregion
		
		public DataPointLabel()
		{
			// Labels start with row 0 shown and positions converted through the plot. fitBorder
			// stays false, which agrees with firstLabel being true.
			firstLabel=true;

			usePlot=true;
			
			datapointItems=new ArrayList();
		}

		public DataPoint GetDataPoint(int index)
		{
			// Indexes straight into Items; an index outside 0 to Count-1 throws
			// ArgumentOutOfRangeException from ArrayList.
			return (DataPoint)Items[index];
		}

		public DataPoint GetDataPoint(int col,int row)
		{
			// Returns the first item matching both numbers in list order, or DataPoint.Empty when
			// none does; note the column comes first in the arguments. Search(column,row) returns
			// the last match instead, so the two differ when positions are duplicated.
			foreach(DataPoint dp in Items)
			{
				if(dp.RowNumber==row&&dp.ColumnNumber==col)
				{
					return dp;
				}
			}
			return DataPoint.Empty;
		}

		public void Clear()
		{
			// Empties the list in place without raising ValueChanged; only assigning Items raises
			// it.
			Items.Clear();
		}

		public int Count
		{
			get{return Items.Count;}
		}

		public float MaximumData
		{
			get{return maximum;}
			set
			{
				if(maximum!=value)
				{
					maximum=value;
				}
			}
		}

		public Rectangle Bound
		{
			get{return bound;}
			set
			{
				if(bound!=value)
				{
					bound=value;
				}
			}
		}

		public float MinimumData
		{
			get{return minimum;}
			set
			{
				if(minimum!=value)
				{
					minimum=value;
				}
			}
		}

		public bool FitBorder
		{
			get{return fitBorder;}
			set
			{
				// Sets firstLabel to the opposite of the new value: a fitted border hides the
				// row-0 label and an unfitted one shows it. Setting FirstDataPoint afterwards
				// overrides this.
				fitBorder = value;
				if(fitBorder)
				{
					firstLabel		= false;
				}
				else
				{
					firstLabel		= true;
				}
			}
		}

		/// <summary>
		/// If it is true the data point positions are converted through the plot.
		/// </summary>
		public bool UsePlot
		{
			get{return usePlot;}
			set
			{
				usePlot=value;
			}
		}

		/// <summary>
		/// If it is true the data is in column form ,or it is false.
		/// when there is style ,and it determines if it is mapped with data.
		/// </summary>
		public bool DataSeriesInColumn
		{
			get{return dataSeriesInColumn;}
			set
			{
				if(dataSeriesInColumn!=value)
					dataSeriesInColumn=value;
			}
		}

		/// <summary>
		/// If it is false the label of the first point is not drawn.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool FirstDataPoint
		{
			get{return firstLabel;}
			set
			{
				if(firstLabel!=value)
				{
					firstLabel=value;
				}
			}
		}

		/// <summary>
		/// Data point items.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ArrayList Items
		{
			get{return datapointItems;}
			set
			{
				// Raises ValueChanged only when a different list object is assigned; Add,
				// AddRange, Clear and UpdatePoint change the contents without raising it.
				if(value!=datapointItems)
				{
					datapointItems=value;
					OnValueChanged();
				}
			}
		}

		/// <summary>
		/// Vertical Offset
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public float VerticalOffSet
		{
			get{return verticalOffset;}
			set{verticalOffset=value;}
		}

		/// <summary>
		/// Horizontal Offset
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public float HorizontalOffSet
		{
			get{return horizontalOffSet;}
			set{horizontalOffSet=value;}
		}


		public void Add(DataPoint dataPoint)
		{		
			datapointItems.Add(dataPoint);
		}

		public virtual void AddRange(DataPoint[] dataPoint)
		{
			datapointItems.AddRange(dataPoint);
		}


		public virtual int Search(DataPoint dataPoint)
		{
			// ArrayList.BinarySearch gives a meaningful result only when the list is already
			// sorted by the items' IComparable order. It returns the index of a match, or a
			// negative number, the bitwise complement of the insertion point, when there is none.
			return datapointItems.BinarySearch(dataPoint);
		}

		public virtual DataPoint Search(int column,int row)
		{
			DataPoint dp=new DataPoint();

			// Scans the whole list without stopping, so among duplicates the last item for this
			// column and row wins. If none matches, the default-constructed DataPoint is returned.
			foreach(DataPoint o in datapointItems)	
			{
				if(o.ColumnNumber==column&&o.RowNumber==row)
				{
					dp=o;
				}	
			}	
	
			return dp;
		}

		public virtual bool UpdatePoint(int column,int row,Point3DF point)
		{
			// Finds the item through Search and locates it again with LastIndexOf, which compares
			// by Equals. It then sets its Point and stores it back at that index. Returns false
			// without changing anything when Search yields an empty point.
			DataPoint dp=Search(column,row);
			if(!dp.IsEmpty)
			{
				int index=datapointItems.LastIndexOf(dp);
				dp.Point=point;
				datapointItems[index]=dp;
			}	
			else
			{
				return false;
			}
			
			return true;
		}

		public void DrawDataPoint(System.Drawing.Graphics g,Plot plot,DataPointLabelStyle styles)
		{
			// With no DataPointStyles, all points use the shared settings of styles, and
			// visibility is checked inside DrawSingleStyleDataPoint. Otherwise, if styles is
			// visible, each DataPointStyle makes its own pass over all points, so a point selected
			// by two styles is labelled twice.
			if(styles.DataPointStyles.Count==0)
			{
				DrawSingleStyleDataPoint(g,plot,styles);
				return;
			}
			
			if(styles.Visible)
			{
				foreach(DataPointStyle style in styles.DataPointStyles)
				{
					DrawMultiSeriesDataPoint(g,plot,style,styles.Format);
				}
			}
		}

		protected virtual System.Drawing.PointF ConvertPoint(float x,float y,Graphics2D plot2D)
		{
			// Virtual hooks the multi-style paths use to turn world coordinates into screen
			// coordinates; unlike the single-style path they read no visibility flag.
			return plot2D.World2Screen(x,y);
		}

		protected virtual System.Drawing.PointF ConvertPoint(float x,float y,float z,Graphics3D plot3D)
		{
			return plot3D.World2Screen(x,y,z);
		}

		/// <summary>
		/// Draw single style data point
		/// </summary>
		/// <param name="g"></param>
		/// <param name="plot"></param>
		/// <param name="styles"></param>
		protected virtual void DrawSingleStyleDataPoint(System.Drawing.Graphics g,Plot plot,DataPointLabelStyle styles)
		{
			// Exact runtime type test: only a plot whose type is Graphics2D itself takes this
			// branch, and any other Plot goes to the 3D branch through an as-cast to Graphics3D.
			if(plot.GetType()==typeof(Graphics2D))
			{
				// Passed by ref to World2Screen and kept across the whole loop; when usePlot is
				// false it is not updated here and keeps its last value.
				bool visible=true;
				Graphics2D	plot2D=plot as Graphics2D;
				PointF pt;
				foreach(DataPoint dtp in datapointItems)
				{
					if(styles.Visible)
					{
						// Row-0 points are skipped when firstLabel is false, for example after
						// FitBorder was set to true.
						if(firstLabel||dtp.RowNumber!=0)
						{
							{
								// Clipping is switched on for each item before World2Screen is
								// called and is left on afterwards.
								plot2D.Clipping=true;
								if(usePlot)
								{
									// With no explicit Point, the label sits at x = RowNumber and
									// y = Value in world units; for example, row 3 with value 12.5
									// converts world (3, 12.5).
									if(dtp.Point.IsEmpty)
										pt=plot2D.World2Screen(new PointF(dtp.RowNumber,dtp.Value), ref visible);
									else
										pt=plot2D.World2Screen(new PointF(dtp.Point.X,dtp.Point.Y), ref visible);
								}
								else
								{
									pt=dtp.Point.ToPoint2D();
								}

								if(visible)
								{
									// The same screen point is passed as both outpt and inpt, so
									// an Auto override receives it twice.
									DrawDataPoint(g,plot2D,dtp.ToString(styles.Format),styles.Font,styles.ForeColor,styles.Alignment,VerticalOffSet,HorizontalOffSet,pt,pt);
								}
							}
						}
					}
				}
			}
			else	//3D
			{
				Graphics3D plot3D = plot as Graphics3D;
				Point3DF point;
				foreach(DataPoint dtp in datapointItems)
				{
					if(styles.Visible)
					{
						if(firstLabel||dtp.RowNumber!=0)
						{
							// With no explicit Point, row goes on X, column shifted by 0.5 on Y
							// and value on Z; for example, row 2, column 1, value 30 gives (2,
							// 1.5, 30).
							if(dtp.Point.IsEmpty)
							{
								point = new Point3DF(dtp.RowNumber,dtp.ColumnNumber+0.5F,dtp.Value);
							}
							else
							{
								// A Point with Z of 0 is read as a 2D point: its X stays, its Y
								// becomes Z, and Y is rebuilt from the column as above. A point
								// with nonzero Z is used as given.
								if(dtp.Point.Z==0)
								{
									point = new Point3DF(dtp.Point.X,dtp.ColumnNumber+0.5F,dtp.Point.Y);
								}
								else
								{
									point = dtp.Point;
								}
							}

							// This branch does no visibility test or clipping, so every point
							// passing the row-0 rule is drawn.
							DrawDataPoint(g,plot3D,dtp.ToString(styles.Format),styles.Font,styles.ForeColor,styles.Alignment,VerticalOffSet,HorizontalOffSet,point);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Draw 3D point
		/// </summary>
		/// <param name="g"></param>
		/// <param name="plot3D"></param>
		/// <param name="txt"></param>
		/// <param name="font"></param>
		/// <param name="color"></param>
		/// <param name="align"></param>
		/// <param name="Voffset"></param>
		/// <param name="Hoffset"></param>
		/// <param name="pt"></param>
		protected virtual void DrawDataPoint(System.Drawing.Graphics g,Graphics3D plot3D,string txt,Font font,Color color,ValdezoContentAlignment align,float Voffset,float Hoffset,Point3DF pt)
		{
			StringFormat format = new StringFormat();
			// Only X and Y go through DataPointAlignment, so the offsets are added to the point's
			// own coordinates and Z is kept. DrawString3D then uses the alignment just written
			// into format.
			PointF point = new PointF(pt.X,pt.Y);

			// CustomFormat.ToString is applied to the already formatted label text before
			// alignment and drawing, as in every drawing method here.
			txt=CustomFormat.ToString(txt);

			point = DataPointAlignment(point, point, Voffset, Hoffset, align, format, txt, font, g);

			pt.X = point.X;
			pt.Y = point.Y;

			plot3D.DrawString3D(g,pt,txt,font,color,format);
		}

		/// <summary>
		/// Draw 2D Data point when auto alignment is true
		/// </summary>
		/// <param name="g"></param>
		/// <param name="plot2D"></param>
		/// <param name="txt"></param>
		/// <param name="font"></param>
		/// <param name="color"></param>
		/// <param name="align"></param>
		/// <param name="Voffset"></param>
		/// <param name="Hoffset"></param>
		/// <param name="pt"></param>
		protected virtual void DrawDataPoint(System.Drawing.Graphics g,Graphics2D plot2D,string txt,Font font,Color color,ValdezoContentAlignment align,float Voffset,float Hoffset,PointF pt)
		{
			StringFormat format = new StringFormat();

			txt=CustomFormat.ToString(txt);

			// Uses the overload without a second point, whose Auto case calls the four-argument
			// DataPointAutoAlignment. The format passed in must be the one later given to
			// DrawString, since the chosen alignment is stored in it.
			pt = DataPointAlignment(pt, Voffset, Hoffset, align, format, txt, font, g);

			SolidBrush sbrush=new SolidBrush(color);

			g.DrawString(txt,font,sbrush,pt,format);
			
			// Brush and format are created for each label and released here.
			sbrush.Dispose();
			format.Dispose();
		}

		/// <summary>
		/// Draw 2D Data point when auto alignment is false
		/// </summary>
		/// <param name="g"></param>
		/// <param name="plot2D"></param>
		/// <param name="txt"></param>
		/// <param name="font"></param>
		/// <param name="color"></param>
		/// <param name="align"></param>
		/// <param name="Voffset"></param>
		/// <param name="Hoffset"></param>
		/// <param name="outpt"></param>
		/// <param name="inpt"></param>
		protected virtual void DrawDataPoint(System.Drawing.Graphics g,Graphics2D plot2D,string txt,Font font,Color color,ValdezoContentAlignment align,float Voffset,float Hoffset,PointF outpt,PointF inpt)
		{
			StringFormat format = new StringFormat();

			txt=CustomFormat.ToString(txt);

			// Only the Auto case reads inpt; it passes it, together with txt, font and g, to
			// DataPointAutoAlignment so an override can measure the text.
			outpt = DataPointAlignment(outpt, inpt, Voffset, Hoffset, align, format, txt, font, g);

			SolidBrush sbrush=new SolidBrush(color);

			g.DrawString(txt,font,sbrush,outpt,format);
			
			sbrush.Dispose();
			format.Dispose();
		}

        /// <summary>
        /// Draw the text to the data point.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="txt">The TXT.</param>
        /// <param name="font">The font.</param>
        /// <param name="color">The color.</param>
        /// <param name="align">The align.</param>
        /// <param name="Voffset">The voffset.</param>
        /// <param name="Hoffset">The hoffset.</param>
        /// <param name="pt">The pt.</param>
		protected virtual void DrawDataPoint(System.Drawing.Graphics g,string txt,Font font,Color color,ValdezoContentAlignment align,float Voffset,float Hoffset,PointF pt)
		{
			StringFormat format = new StringFormat();

			txt=CustomFormat.ToString(txt);

			// Works like the overload taking outpt and inpt, with pt used for both.
			pt = DataPointAlignment(pt, pt ,Voffset, Hoffset, align, format, txt, font, g);

			SolidBrush sbrush=new SolidBrush(color);

			g.DrawString(txt,font,sbrush,pt,format);
			
			sbrush.Dispose();
		}

		/// <summary>
		/// Draw direct line from start point to current data point.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="pt1"></param>
		/// <param name="pt2"></param>
		protected virtual void DrawDirectLine(System.Drawing.Graphics g,PointF pt1,PointF pt2)
		{
			Pen pen=new Pen(Color.Black);
			// The arrow cap sits at the end of the line, so the arrow points at pt2, the data
			// point.
			pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
			g.DrawLine(pen,pt1,pt2);
			pen.Dispose();
		}

        /// <summary>
        /// Draw data point of multiple series
        /// </summary>
        /// <param name="g"></param>
        /// <param name="plot"></param>
        /// <param name="style"></param>
        /// <param name="format"></param>
		protected virtual void DrawMultiSeriesDataPoint(System.Drawing.Graphics g,Plot plot,DataPointStyle style,DataPointFormat format)
		{
			// A style with no mapped series numbers, or a hidden style, draws nothing.
			if(style.MappingRange==null)
				return;
			if(style.MappingRange.Length==0)
				return;
			if(!style.Visible)
				return;

			if(plot.GetType()==typeof(Graphics2D))
			{
				Graphics2D plot2D=plot as Graphics2D;
				PointF pt;
				int sequenceNumber;
				ArrayList beenChanged=new ArrayList();
				foreach(DataPoint dtp in datapointItems)
				{
					// The series number is RowNumber when series are in columns, otherwise
					// ColumnNumber. For example, with DataSeriesInColumn false and MappingRange
					// {1, 3}, only points in columns 1 and 3 are labelled.
					if(DataSeriesInColumn)
					{
						sequenceNumber = dtp.RowNumber;
					}
					else
					{
						sequenceNumber = dtp.ColumnNumber;
					}
					// The loop does not stop at the first match, so a number listed twice in
					// MappingRange labels the point twice.
					for(int i=0;i<style.MappingRange.Length;i++)
					{
						if(sequenceNumber==style.MappingRange[i])
						{
							if(beenChanged.IndexOf(style.MappingRange[i])==-1)
							{
								beenChanged.Add(style.MappingRange[i]);
							}
							// Same world position as the single-style path, but converted through
							// the virtual ConvertPoint, with no clipping or visibility check.
							if(dtp.Point.IsEmpty)
								pt=ConvertPoint(dtp.RowNumber,dtp.Value,plot2D);
							else
								pt=ConvertPoint(dtp.Point.X,dtp.Point.Y,plot2D);

							// The line is drawn before the label, so the label and its background
							// paint over it. The row-0 rule below does not apply to the line.
							if(style.DirectLine)
							{
								// An empty start point means no line for this item. The start is
								// converted with World2Screen directly, not through ConvertPoint.
								if(!dtp.StartDirecLinePoint.IsEmpty)
									DrawDirectLine(g,plot2D.World2Screen(dtp.StartDirecLinePoint.X,dtp.StartDirecLinePoint.Y),pt);
							}

							if(firstLabel||dtp.RowNumber!=0)
							{
								DrawDataPointWithBackgroud(g,style,dtp.ToString(format),pt);
							}
						}
					}
				}
			}
			else
			{
				// 3D positions are built exactly as in DrawDataPointWithBackgroud's single-style
				// counterpart, and direct lines are not drawn on this branch.
				Graphics3D plot3D=plot as Graphics3D;
				Point3DF point;
				int sequenceNumber;
				ArrayList beenChanged=new ArrayList();
				foreach(DataPoint dtp in datapointItems)
				{
					if(DataSeriesInColumn)
					{
						sequenceNumber = dtp.RowNumber;
					}
					else
					{
						sequenceNumber = dtp.ColumnNumber;
					}
					for(int i=0;i<style.MappingRange.Length;i++)
					{
						if(sequenceNumber==style.MappingRange[i])
						{
							if(beenChanged.IndexOf(style.MappingRange[i])==-1)
							{
								beenChanged.Add(style.MappingRange[i]);
							}

							if(dtp.Point.IsEmpty)
							{
								point = new Point3DF(dtp.RowNumber,dtp.ColumnNumber+0.5F,dtp.Value);
							}
							else
							{
								if(dtp.Point.Z==0)
								{
									point = new Point3DF(dtp.Point.X,dtp.ColumnNumber+0.5F,dtp.Point.Y);
								}
								else
								{
									point = dtp.Point;
								}
							}

							if(firstLabel||dtp.RowNumber!=0)
							{
								DrawDataPointWithBackgroud(g,plot3D,style,dtp.ToString(format),point);
							}
						}
					}
				}
			}
		}

		private void DrawDataPointWithBackgroud(System.Drawing.Graphics g,DataPointStyle style,string txt,PointF point)
		{
			StringFormat format = new StringFormat();

			txt=CustomFormat.ToString(txt);

			// The text anchor and format come from DataPointAlignment, while the box comes from
			// GetDataPointAlignmentBound on the unmoved point and the measured size; the two are
			// built to coincide. Background, then border, then text are painted, so the text stays
			// on top.
			PointF p=DataPointAlignment(point, point,VerticalOffSet, HorizontalOffSet, style.Alignment, format, txt, style.Font, g);
			SizeF size = g.MeasureString(txt,style.Font);

			SolidBrush sbrush=new SolidBrush(style.ForeColor);

			RectangleF rect = GetDataPointAlignmentBound(point,size,VerticalOffSet, HorizontalOffSet, style.Alignment);

			style.BackgroundObject.ApplyBackgroundStyle(g,Rectangle.Round(rect));

			style.BackgroundObject.BorderObject.ApplyBorder(g,style.BackgroundObject.Alpha,Rectangle.Round(rect));

			g.DrawString(txt,style.Font,sbrush,p,format);

			sbrush.Dispose();
		}

		private void DrawDataPointWithBackgroud(System.Drawing.Graphics g,Graphics3D plot3D,DataPointStyle style,string txt,Point3DF point)
		{
			StringFormat format = new StringFormat();

			txt=CustomFormat.ToString(txt);

			SizeF size = g.MeasureString(txt,style.Font);

			// The 3D point is projected to the screen first. Unlike DrawDataPoint for Graphics3D,
			// the offsets and the box here are therefore in screen coordinates.
			PointF pt = ConvertPoint(point.X,point.Y,point.Z,plot3D);

			PointF p = DataPointAlignment(pt,pt,VerticalOffSet, HorizontalOffSet, style.Alignment, format, txt, style.Font, g);

			RectangleF rect = GetDataPointAlignmentBound(pt,size,VerticalOffSet, HorizontalOffSet, style.Alignment);

			style.BackgroundObject.ApplyBackgroundStyle(g,Rectangle.Round(rect));

			style.BackgroundObject.BorderObject.ApplyBorder(g,style.BackgroundObject.Alpha,Rectangle.Round(rect));

			SolidBrush sbrush=new SolidBrush(style.ForeColor);

			g.DrawString(txt,style.Font,sbrush,p,format);

			sbrush.Dispose();
		}

        #region Alignment

        /// <summary>
        /// Get the up left point of the bound base on the down center point.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="txtMeasureSize"></param>
        /// <param name="Voffset"></param>
        /// <param name="Hoffset"></param>
        /// <param name="align"></param>
        /// <returns></returns>
        protected virtual RectangleF GetDataPointAlignmentBound(PointF point,SizeF txtMeasureSize,float Voffset,float Hoffset, ValdezoContentAlignment align)
        {
            // Starts from a box of the text's size centred on point, then moves it by the offset
            // plus half its size so its edge meets the anchor chosen by DataPointAlignment. For
            // example, with point (100, 50), size 40 by 20, Voffset 5 and TopCenter, x = 80 and y
            // = 40 - (5 + 10) = 25, so the box's bottom is at 45, where Far line-aligned text
            // ends.
            float x = point.X - txtMeasureSize.Width / 2;
            float y = point.Y - txtMeasureSize.Height / 2;
            float width = txtMeasureSize.Width;
            float height = txtMeasureSize.Height;
            switch (align)
            {
                case ValdezoContentAlignment.TopLeft:
                    // With Hoffset 3 in the same example, x = 80 - (3 + 20) = 57, so the right
                    // edge is at 97, the anchor of Far-aligned text.
                    x -= Hoffset + width / 2;
                    y -= Voffset + height/2;
                    break;
                case ValdezoContentAlignment.TopCenter:
                    y -= Voffset + height/2;
                    break;
                case ValdezoContentAlignment.TopRight:
                    x += Hoffset + width/2;
                    y -= Voffset + height/2;
                    break;
                case ValdezoContentAlignment.BottomLeft:
                    x -= Hoffset + width/2;
                    y += Voffset + height/2;
                    break;
                case ValdezoContentAlignment.BottomCenter:
                    y += Voffset + height/2;
                    break;
                case ValdezoContentAlignment.BottomRight:
                    x += Hoffset + width/2;
                    y += Voffset + height/2;
                    break;
                case ValdezoContentAlignment.MiddleLeft:
                    x -= Hoffset + width/2;
                    break;
                case ValdezoContentAlignment.MiddleRight:
                    x += Hoffset + width/2;
                    break;
                case ValdezoContentAlignment.Auto:
                    // Auto delegates to the overridable hook. MiddleCenter and any unlisted value
                    // keep the centred box, matching the centred text of those cases.
                    RectangleF rf = GetDataPointAutoAlignmentBound(point, txtMeasureSize, Voffset,
                                                                   Hoffset, align);
                    x = rf.X;
                    y = rf.Y;
                    width = rf.Width;
                    height = rf.Height;
                    break;
            }

            return new RectangleF(x, y, width, height);
        }

        /// <summary>
        /// Get the up left point and size of the bound base on the auto alignment calculation.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="txtMeasureSize"></param>
        /// <param name="Voffset"></param>
        /// <param name="Hoffset"></param>
        /// <param name="align"></param>
        /// <returns></returns>
        protected virtual RectangleF GetDataPointAutoAlignmentBound( PointF pt, SizeF txtMeasureSize, float Voffset, float Hoffset, ValdezoContentAlignment align)
        {
            // The default Auto box is centred on pt with no offset, the same placement the default
            // DataPointAutoAlignment gives the text; overriding only one of the two leaves box and
            // text apart.
            float x = pt.X - txtMeasureSize.Width / 2;
            float y = pt.Y - txtMeasureSize.Height / 2;
            float width = txtMeasureSize.Width;
            float height = txtMeasureSize.Height;

            return new RectangleF(x, y, width, height);
        }

        /// <summary>
        /// Point of text base.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="Voffset"></param>
        /// <param name="Hoffset"></param>
        protected virtual PointF DataPointAlignment(PointF pt,PointF pt2,float Voffset,float Hoffset,ValdezoContentAlignment align,StringFormat format,string txt,Font font,System.Drawing.Graphics g)
        {
            // Returns the anchor passed to DrawString and writes the matching alignment into
            // format. Far horizontal alignment makes text end at the anchor and Near makes it
            // start there. Far line alignment puts text above the anchor and Near puts it below.
            // The anchor is first moved away from pt by Hoffset and/or Voffset in the chosen
            // direction.
            float x=pt.X;
            float y=pt.Y;
            switch(align)
            {
                case ValdezoContentAlignment.TopLeft:
                    // For example, with pt (100, 50), Hoffset 3 and Voffset 5, the anchor becomes
                    // (97, 45) and the text lies up and to the left of it.
                    x=pt.X-Hoffset;
                    y=pt.Y-Voffset;
                    format.Alignment=StringAlignment.Far;
                    format.LineAlignment=StringAlignment.Far;
                    break;
                case ValdezoContentAlignment.TopCenter:
                    y=pt.Y-Voffset;	
                    format.Alignment=StringAlignment.Center;
                    format.LineAlignment=StringAlignment.Far;
                    break;
                case ValdezoContentAlignment.TopRight:
                    x=pt.X+Hoffset;
                    y=pt.Y-Voffset;
                    format.Alignment=StringAlignment.Near;
                    format.LineAlignment=StringAlignment.Far;
                    break;
                case ValdezoContentAlignment.BottomLeft:
                    x=pt.X-Hoffset;
                    y=pt.Y+Voffset;
                    format.Alignment=StringAlignment.Far;
                    format.LineAlignment=StringAlignment.Near;
                    break;
                case ValdezoContentAlignment.BottomCenter:
                    y=pt.Y+Voffset;
                    format.Alignment=StringAlignment.Center;
                    format.LineAlignment=StringAlignment.Near;
                    break;
                case ValdezoContentAlignment.BottomRight:
                    x=pt.X+Hoffset;
                    y=pt.Y+Voffset;
                    format.Alignment=StringAlignment.Near;
                    format.LineAlignment=StringAlignment.Near;
                    break;
                case ValdezoContentAlignment.MiddleLeft:
                    x=pt.X-Hoffset;
                    format.Alignment=StringAlignment.Far;
                    format.LineAlignment=StringAlignment.Center;
                    break;
                case ValdezoContentAlignment.MiddleRight:
                    x=pt.X+Hoffset;
                    format.Alignment=StringAlignment.Near;
                    format.LineAlignment=StringAlignment.Center;
                    break;
                case ValdezoContentAlignment.MiddleCenter:
                    format.Alignment=StringAlignment.Center;
                    format.LineAlignment=StringAlignment.Center;
                    break;
                case ValdezoContentAlignment.Auto:
                    PointF pointf;
                    // Auto receives pt, pt2 and the text, font and graphics; the hook sets format
                    // itself, and this method leaves format as the hook set it.
                    pointf = DataPointAutoAlignment(pt, pt2, Voffset, Hoffset, format, txt, font, g);
                    x = pointf.X;
                    y = pointf.Y;
                    break;
                default:
                    // Any unlisted alignment centres the text on the unmoved point.
                    format.Alignment=StringAlignment.Center;
                    format.LineAlignment=StringAlignment.Center;
                        break;
            }

            return new PointF(x,y);
        }

		/// <summary>
		/// Point of text base.
		/// </summary>
		/// <param name="pt"></param>
		/// <param name="Voffset"></param>
		/// <param name="Hoffset"></param>
		protected virtual PointF DataPointAlignment(PointF pt,float Voffset,float Hoffset,ValdezoContentAlignment align,StringFormat format,string txt,Font font,System.Drawing.Graphics g)
		{
			// Same placements as the overload above; only the Auto case differs, calling the
			// four-argument hook, which gets neither the second point nor the text.
			float x=pt.X;
			float y=pt.Y;
			switch(align)
			{
				case ValdezoContentAlignment.TopLeft:
					x=pt.X-Hoffset;
					y=pt.Y-Voffset;
					format.Alignment=StringAlignment.Far;
					format.LineAlignment=StringAlignment.Far;
					break;
				case ValdezoContentAlignment.TopCenter:
					y=pt.Y-Voffset;	
					format.Alignment=StringAlignment.Center;
					format.LineAlignment=StringAlignment.Far;
					break;
				case ValdezoContentAlignment.TopRight:
					x=pt.X+Hoffset;
					y=pt.Y-Voffset;
					format.Alignment=StringAlignment.Near;
					format.LineAlignment=StringAlignment.Far;
					break;
				case ValdezoContentAlignment.BottomLeft:
					x=pt.X-Hoffset;
					y=pt.Y+Voffset;
					format.Alignment=StringAlignment.Far;
					format.LineAlignment=StringAlignment.Near;
					break;
				case ValdezoContentAlignment.BottomCenter:
					y=pt.Y+Voffset;
					format.Alignment=StringAlignment.Center;
					format.LineAlignment=StringAlignment.Near;
					break;
				case ValdezoContentAlignment.BottomRight:
					x=pt.X+Hoffset;
					y=pt.Y+Voffset;
					format.Alignment=StringAlignment.Near;
					format.LineAlignment=StringAlignment.Near;
					break;
				case ValdezoContentAlignment.MiddleLeft:
					x=pt.X-Hoffset;
					format.Alignment=StringAlignment.Far;
					format.LineAlignment=StringAlignment.Center;
					break;
				case ValdezoContentAlignment.MiddleRight:
					x=pt.X+Hoffset;
					format.Alignment=StringAlignment.Near;
					format.LineAlignment=StringAlignment.Center;
					break;
				case ValdezoContentAlignment.MiddleCenter:
					format.Alignment=StringAlignment.Center;
					format.LineAlignment=StringAlignment.Center;
					break;
				case ValdezoContentAlignment.Auto:
					PointF pointf;
					pointf = DataPointAutoAlignment(pt, Voffset, Hoffset, format);
					x = pointf.X;
					y = pointf.Y;
					break;
				default:
					format.Alignment=StringAlignment.Center;
					format.LineAlignment=StringAlignment.Center;
					break;
			}

			return new PointF(x,y);
		}

		/// <summary>
		/// Point of Auto alignment
		/// </summary>
		/// <param name="pt"></param>
		/// <param name="Voffset"></param>
		/// <param name="Hoffset"></param>
        /// <param name="format">Put out string format.</param>
		/// <returns></returns>
		public virtual PointF DataPointAutoAlignment(PointF pt,float Voffset,float Hoffset,StringFormat format)
		{
			// Default Auto placement centres the text on pt, ignores both offsets and returns the
			// point unchanged.
			format.Alignment=StringAlignment.Center;
			format.LineAlignment=StringAlignment.Center;
			
			return pt;
		}

        /// <summary>
        /// Datas the point auto alignment.
        /// </summary>
        /// <param name="pt">The pt.</param>
        /// <param name="pt2">The pt2.</param>
        /// <param name="Voffset">The voffset.</param>
        /// <param name="Hoffset">The hoffset.</param>
        /// <param name="format">The format.</param>
        /// <param name="txt">The TXT.</param>
        /// <param name="font">The font.</param>
        /// <param name="g">The g.</param>
        /// <returns></returns>
        public virtual PointF DataPointAutoAlignment(PointF pt, PointF pt2, float Voffset, float Hoffset, StringFormat format, string txt, Font font, System.Drawing.Graphics g)
        {
            // Same default as the four-argument overload; pt2, txt, font and g are not read.
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            return pt;
        }

		#endregion

        #region Events

        /// <summary>
		/// Formated value of datapoint changed.
		/// </summary>
		protected virtual void OnValueChanged()
		{
			// Raising is skipped when no handler is attached, since invoking a null delegate would
			// throw. In this class only the Items setter calls this.
			if(ValueChanged!=null)
			{
				ValueChanged(this,EventArgs.Empty);
			}
		}
        #endregion
	}
}
