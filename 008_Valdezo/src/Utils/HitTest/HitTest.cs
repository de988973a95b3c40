/*
 * HitTest keeps an ArrayList of regions and raises Changed on every mutation. HitTestInfo pairs a
 * GraphicsPath region with a data point's row and column labels and numbers, its value and its
 * label, and raises OnChanged whenever one of those fields changes. HitTest(point) checks whether
 * a point lies inside the path. SaveToString and LoadFromString round-trip the fields, but not the
 * path, as "{col|colNo|row|rowNo|label|value}".
 */
using System;
using System.Collections;
using System.Drawing;

namespace Valdezo.Utils.HitTest
{
  	public sealed class HitTest
  	{
    	

	    ArrayList al;

	    public HitTest()
	    {
	     	al = new ArrayList();
	    }
	    
	    public HitTestInfo this[int index] 
	    {
	    	get 
			{
				if (index < 0 || index >= al.Count) 
				{
					throw new ArgumentOutOfRangeException("index" , index , " Invalid Argumnet index : " + index.ToString()  );
				}
				// Items go in as object, so anything that is not a HitTestInfo makes this cast
				// throw.
				return (HitTestInfo) al[index];
			}
			set 
			{
				if (value == null) 
				{
					throw new ArgumentNullException("value");
				}
				if (index < 0 || index >= al.Count) 
				{
					throw new ArgumentOutOfRangeException("index" , index , " Invalid Argumnet index : " + index.ToString()  );
				}
				al[index] = value;
                OnChanged();
			}
		}

		public int Count
		{
			get 
			{			
				return al.Count;
			}
		}

		public object [] ToArray()
		{
			return al.ToArray();
		}

		public void AddRange(object[] items)
		{
			al.AddRange(items);
			OnChanged();
		}

		public void Add(object item) 
		{
			al.Add(item);
			OnChanged();     
        }

		public void Remove(object item) 
		{
			// Only the first equal item is removed, and Changed is raised even if nothing matched.
			al.Remove(item);            
            OnChanged();
        }
		
		public void RemoveAt(int index)
		{
			al.RemoveAt(index);
			OnChanged();
		}

		public void Clear()
		{
			al.Clear();
			OnChanged();
		}

		public event EventHandler Changed;		

		protected void OnChanged()
		{
			if(Changed!= null)
				Changed(this , EventArgs.Empty);
		}
  	}    

	public class HitTestInfo
	{
		public event EventHandler OnChanged;
		
		string columnLabel;
		string rowLabel;
		int columnNumber;
		int rowNumber;
		double datapointValue;
		string label;
		System.Drawing.Drawing2D.GraphicsPath graphicsPath;

		public HitTestInfo()
		{
		}

		public HitTestInfo(RectangleF rec)
		{
			SetRegion( rec );
		}

		public HitTestInfo(System.Drawing.Drawing2D.GraphicsPath gp)
		{
			SetRegion( gp);
		}

		public string ColumnLabel
		{
			get
			{
				return columnLabel;
			}
			set
			{
				if(columnLabel !=value)	
				{	
					columnLabel = value;
					Hit_Changed();
				}
			}
		}
		
		public string RowLabel
		{
			get
			{
				return rowLabel;
			}
			set
			{
				if(rowLabel !=value)	
				{	
					rowLabel = value;
					Hit_Changed();
				}
			}
		}
		
		public int ColumnNumber
		{
			get
			{
				return columnNumber;
			}
			set
			{
				if(columnNumber !=value)	
				{	
					columnNumber = value ;
					Hit_Changed();
				}
			}
		}
		
		public int RowNumber
		{
			get
			{
				return rowNumber;
			}
			set
			{
				if(rowNumber !=value)
				{
					rowNumber = value;
					Hit_Changed();
				}
			}
		}

		public double Value
		{
			get
			{
				return datapointValue;
			}
			set
			{
				if(datapointValue != value)
				{
					datapointValue = value;
					Hit_Changed();
				}
			}
		}
		

		public string Label
		{
			get
			{
				return label;				
			}
			set
			{
				if(label != value)
				{
					label = value;
					Hit_Changed();
				}
			}
		}

		
		public System.Drawing.Drawing2D.GraphicsPath Path 
		{
			get			
			{
				return graphicsPath;
			}
		}

		/// <summary>
		/// Keeps the caller's path object itself and closes its open figure, so the caller's path
		/// is changed too. Setting a region raises no OnChanged.
		/// </summary>
		public void SetRegion(System.Drawing.Drawing2D.GraphicsPath gp)		
		{
			if(graphicsPath == null)
				graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();            
			graphicsPath = gp;
			gp.CloseFigure();
		}

		public void SetRegion(System.Drawing.RectangleF rec)
		{
			graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			graphicsPath.AddRectangle(rec);
		}

		public void SetRegion(System.Drawing.PointF[] polygon)
		{
			graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			graphicsPath.AddPolygon(polygon);
		}

		/// <summary>
		/// A region must be set first, because graphicsPath starts as null.
		/// </summary>
		public bool HitTest(PointF point)
		{			
			return graphicsPath.IsVisible(point); 
		}		
		
		public override string ToString()
		{

			// Without a label the value is shown with two decimals, so 3.14159 shows as "3.14".
			if(label != null && label.Length > 0)
			{
				return label;
			}			
			else
				return datapointValue.ToString("F2");
		}
		
		/// <summary>
		/// Produces for example "{Q1|2|Sales|0||12.5}". Fields must not contain '|' or they shift
		/// on load, and Value is written with the current culture's number format.
		/// </summary>
		public string SaveToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("{");
			sb.Append(ColumnLabel);
			sb.Append( "|" );
			sb.Append(ColumnNumber);
			sb.Append("|");
			sb.Append(RowLabel);
			sb.Append("|");
			sb.Append(RowNumber);
			sb.Append("|");
			sb.Append(Label);
			sb.Append("|");
			sb.Append(Value);
			sb.Append("}");
			return sb.ToString();
		}

		/// <summary>
		/// Needs at least six '|'-separated fields between the braces. Each setter raises OnChanged
		/// when its value differs.
		/// </summary>
		public void LoadFromString(string data)
		{
			if(!data.StartsWith("{") || !data.EndsWith("}"))
				throw new ArgumentException("Invalid Type of data");
			string content = data.Substring(1 , data.Length-2);
			string [] val = content.Split('|');
			ColumnLabel = val[0];
			ColumnNumber = int.Parse(val[1]);
			RowLabel = val[2];
			RowNumber = int.Parse(val[3]);
			Label = val[4];
			Value =double.Parse( val[5] );
		}

		protected void Hit_Changed()
		{
			if(OnChanged!=null)
				OnChanged(this , EventArgs.Empty);
		}
		
	}
}
