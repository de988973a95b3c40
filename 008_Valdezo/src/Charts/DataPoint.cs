/*
 * Holds one chart data point: where it is drawn, its row and column position and labels, its value
 * and percentage, and where a connector line to its label starts. Every constructor ends in the
 * nine-argument one, and the 2D overloads set Z to 0. ToString(DataPointFormat) builds the label
 * text from the parts the format turns on.
 */
using System;
using System.Drawing;

using Valdezo.Glib.Styles;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Utils.TxtFormat;

namespace Valdezo.Charts
{
	/// <summary>
	/// A single data point of a chart
	/// </summary>
	[Serializable]
	public struct DataPoint 
	{
		public Point3DF Point; // coordinate for each datapoint
	
		public int ColumnNumber;
		public int RowNumber;
		public string ColumnLabel;
		public string RowLabel;

		public float Value;
		public float Percent;

		public Point3DF StartDirecLinePoint;
							// help to draw a direct line use for sticking a data pointlabel
							// near the data point
		public string Label;
		
		/// <summary>
		/// PointF overloads lift both points into 3D with Z = 0; overloads without a label argument
		/// store string.Empty, and those without a percent store 0.
		/// </summary>
		public DataPoint(PointF point,PointF startDirectLinePoint,string columnLabel,int columnNumber,string rowLabel,int rowNumber,float dataValue)
			: this(new Point3DF(point.X,point.Y,0),new Point3DF(startDirectLinePoint.X,startDirectLinePoint.Y,0),columnLabel,columnNumber,rowLabel,rowNumber,dataValue,0)
		{
			
		}

		public DataPoint(Point3DF point,Point3DF startDirectLinePoint,string columnLabel,int columnNumber,string rowLabel,int rowNumber,float dataValue)
			: this(point,startDirectLinePoint,columnLabel,columnNumber,rowLabel,rowNumber,dataValue,0)
		{
			
		}

		public DataPoint(Point3DF point,Point3DF startDirectLinePoint,string columnLabel,int columnNumber,string rowLabel,int rowNumber,float dataValue,float percent)
			: this(point,startDirectLinePoint,string.Empty,columnLabel,columnNumber,rowLabel,rowNumber,dataValue,percent)
		{}


		public DataPoint(PointF point,PointF startDirectLinePoint,string columnLabel,int columnNumber,string rowLabel,int rowNumber,float dataValue,float percent)
			: this(new Point3DF(point.X,point.Y,0),new Point3DF(startDirectLinePoint.X,startDirectLinePoint.Y,0),string.Empty,columnLabel,columnNumber,rowLabel,rowNumber,dataValue,percent)
		{}
		/// <summary>
		/// A null rowLabel is stored as a single space, and a NaN percent is stored as 0, which
		/// covers a 0/0 share.
		/// </summary>
		public DataPoint(Point3DF point,Point3DF startDirectLinePoint,string label,string columnLabel,int columnNumber,string rowLabel,int rowNumber,float dataValue,float percent)
		{
			Label = label;
			this.Point = point;
			this.ColumnLabel = columnLabel;
			this.RowLabel = rowLabel == null? " ":rowLabel;
			this.ColumnNumber = columnNumber;
			this.RowNumber = rowNumber;
			this.Value = dataValue;
			if ( float.IsNaN(percent) )
			{
				this.Percent = 0;
			}
			else
			{
			this.Percent = percent;
			}
			this.StartDirecLinePoint = startDirectLinePoint;
		}
		public DataPoint(PointF point,PointF startDirectLinePoint,string label,string columnLabel,int columnNumber,string rowLabel,int rowNumber,float dataValue,float percent)
			: this(new Point3DF(point.X,point.Y,0),new Point3DF(startDirectLinePoint.X,startDirectLinePoint.Y,0),label,columnLabel,columnNumber,rowLabel,rowNumber,dataValue,percent)
		{}



		/// <summary>
		/// Built from all-zero values and empty labels, which are the fields IsEmpty checks.
		/// </summary>
		public static DataPoint Empty
		{
			get
			{
				return new DataPoint(Point3DF.Empty,Point3DF.Empty,string.Empty,0,string.Empty,0,0,0);
			}
		}

		public bool IsEmpty
		{
			get
			{
				// Label and StartDirecLinePoint are not checked. A point built with a null
				// rowLabel holds " ", so it is never empty.
				if ( this.ColumnNumber == 0 && 
					 this.RowNumber == 0 &&
					 this.Value == 0 &&
					 this.Percent == 0 &&
					 this.ColumnLabel == string.Empty &&
					 this.RowLabel == string.Empty &&
					 this.Point.IsEmpty
					 )
					return true;
				else
					return false;
			}
		}


		public override string ToString()
		{
			return this.Value.ToString();
		}

		/// <summary>
		/// Appends one line per enabled part in a fixed order: label, column, row, percent, value.
		/// Each line ends with "\n". An empty Label falls back to the value in "G" format. With
		/// only Row and Percent on, row "Apples" at 25 gives "Apples\n25.00% \n".
		/// </summary>
		public string ToString(DataPointFormat format)
		{
			string t = string.Empty;
			
			if ( format.Label )
			{
				if ( Label.Equals(string.Empty) )
				{
					t+=this.Value.ToString("G")+"\n";
				}
				else
				{
					t += Label+"\n";
				}
			}
			if ( format.Column )
			{
				t+=this.ColumnLabel+"\n";
			}
			if ( format.Row )
			{
				t+=this.RowLabel+"\n";
			}
			if ( format.Percent )
			{
				t+=this.Percent.ToString("F2")+"% \n";
			}
			if ( format.Value )
			{				
				t+=this.Value+"\n";
			}

			return t;
		}
		
		
	}

	
}
