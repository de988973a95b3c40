using System;
using System.Drawing;
using Valdezo.Charts.Pie;

namespace Valdezo.Charts.Pie
{
	/// <summary>
	/// Summary description for Pie.
	/// </summary>
	/// <example>
	/// <code>
	/// // This is a simple sample.
	/// // Create a new pie with sample data.
	/// Pie testPie = new Pie(new RectangleF(10, 10, 400, 400));
	/// this.testPie.SetColors(new System.Drawing.Color[] {
	/// System.Drawing.Color.IndianRed, 
	/// System.Drawing.Color.LightBlue, 
	/// System.Drawing.Color.LightCoral,
	/// System.Drawing.Color.LightCyan,
	/// System.Drawing.Color.LightGoldenrodYellow,
	/// System.Drawing.Color.LightGreen, 
	/// System.Drawing.Color.LightPink});
	/// 	
	///double[] values = {23, 5, 5.5, 8, 20, 13.3, 2.7};
	///string[] labels = {"Winter", "Spring", "Summer 1", 
	///"Summer 2", "Autumn", "Fall", "No season"};
	///this.testPie.ManipulateData(labels, values, 260, 360, 
	///LightEffect.None, false);
	///		
	///// Then Exploded some pies.
	///this.testPie.Explode(1, 15);
	///this.testPie.Explode(4, 20);
	///	
	///// Paint Pie Chart
	///testPie.PaintPie(myGraphics);
	///		
	///// Check the maximum and mimimum pie.
	///// and paint its rotated 360 degree
	///PiePiece p = testPie.GetMaximumPiece();
	///p.Status = PiePieceStatus.Exploded;
	///p.Rotate(3.5f, myGraphics);
	///		
	///p = testPie.GetMinimumPiece();
	///p.Status = PiePieceStatus.Exploded;
	///p.Rotate(-1.0f, myGraphics);
	/// </code>
	/// </example>
	public class Pie:IDisposable
	{
		#region Events
		/// <summary>
		/// This event will raise when object changed
		/// </summary>
		public event EventHandler StyleChanged;

		/// <summary>
		/// This event will raise before Bound 
		/// is changed
		/// </summary>
		public event EventHandler BeforeBoundChanged;

		/// <summary>
		/// This event will raise after Bound 
		/// is changed
		/// </summary>
		public event EventHandler AfterBoundChanged;

		#endregion
		
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public Pie()
		{
			bound = RectangleF.Empty;
			startangle = 0;
			maxangle = 360;
		}

		/// <summary>
		/// Constructor with initialize bound
		/// </summary>
		/// <param name="bound">The bounding rectangle</param>
		public Pie(RectangleF bound):this()
		{
			this.bound = bound;
		}
		
		#endregion

		#region Implement Properties
		private PiePieceCollection pieces;

		/// <summary>
		/// Collection of the pie pieces.
		/// </summary>
		public PiePieceCollection Pieces
		{
			get
			{
				if(pieces == null)
				{
					pieces = new PiePieceCollection();
					pieces.ItemChanged += new EventHandler(PiePiece_ItemChanged);
				}
				return pieces;
			}
		}

		/// <summary>
		/// The Bounding box of Pie.
		/// </summary>
		private RectangleF bound;

		/// <summary>
		/// Sets or gets the bouding rectangle.
		/// </summary>
		public RectangleF Bound
		{
			get
			{
				return bound;
			}
			set
			{
				if(bound != value)
				{
					OnBeforeBoundChanged(EventArgs.Empty);
					this.bound = value;
					PointF center = new PointF((bound.Left+bound.Right)/2,(bound.Top+bound.Bottom)/2);
					float radius = (float)(Math.Min(bound.Width,bound.Height)/2);
					for(int i=0;i<this.Pieces.Count;i++)
					{
						pieces[i].Location = center;
						pieces[i].Radius = radius;
					}
					OnAfterBoundChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Release all resource used of Chart
		/// </summary>
		public void Dispose()
		{
			if(values != null)
			{
				values = null;
			}
			if(pieces != null)
			{
				pieces = null;
			}
		}

		#endregion
		// draw members
		/// <summary>
		/// Build the Pie from labels and values.
		/// </summary>
		/// <param name="labels">The labels array.</param>
		/// <param name="values">The values array.</param>
		public void ManipulateData(string[] labels, double[] values)
		{
			this.ManipulateData(labels , values ,0 , 360 , LightEffect.None);
		}

		/// <summary>
		/// Build the Pie from labels and values.
		/// </summary>
		/// <param name="labels">The labels array.</param>
		/// <param name="values">The values array.</param>
		/// <param name="startAngle">The start angle.</param>
		/// <param name="maximumAngle">The maximum angle.</param>
		/// <param name="effect">The light effect.</param>
		public void ManipulateData(string[] labels, double[] values, float startAngle, int maximumAngle, LightEffect effect)
		{
			this.ManipulateData(labels,values,startAngle,maximumAngle,effect,false);
		}

		/// <summary>
		/// Build the Pie from labels and values.
		/// </summary>
		/// <param name="labels">The labels array.</param>
		/// <param name="values">The values array.</param>
		/// <param name="startAngle">The start angle.</param>
		/// <param name="maximumAngle">The maximum angle.</param>
		/// <param name="effect">The light effect.</param>
		/// <param name="view3D">The flag determines 3d view.</param>
		public void ManipulateData(string[] labels, double[] values, float startAngle, int maximumAngle, LightEffect effect, bool view3D)
		{
			ManipulateData(labels,values,null,startAngle,maximumAngle,effect,view3D);
		}



		/// <summary>
		/// Build the Pie from labels and values.
		/// </summary>
		/// <param name="labels">The labels array.</param>
		/// <param name="values">The values array.</param>
		/// <param name="colors">The colors array.</param>
		/// <param name="startAngle">The start angle.</param>
		/// <param name="maximumAngle">The maximum angle.</param>
		/// <param name="effect">The light effect.</param>
		/// <param name="view3D">The flag determines 3d view.</param>
		public void ManipulateData(string[] labels, double[] values, System.Drawing.Color[] colors, float startAngle, int maximumAngle, LightEffect effect, bool view3D)
		{
			if(labels != null && labels.Length != values.Length)
			{
				throw new ArgumentException("The labels and values much be same size");
			}
			this.startangle = startAngle;
			maxangle = maximumAngle;
			this.values = new double[values.Length];
			values.CopyTo(this.values , 0);
			
			PointF center = new PointF((bound.Left+bound.Right)/2,(bound.Top+bound.Bottom)/2);
			int count = values.Length;
			float radius = (float)(Math.Min(bound.Width,bound.Height)/2);
			
			
			double totalvalue = 0;
			int i = 0;
			for(i=0;i<count;i++)
			{
				totalvalue += values[i];
			}
			Random rand = new Random();
			string[] KnowColors = Enum.GetNames(typeof(KnownColor));

			Pieces.Clear();
			float angleSweep = 0;
			for(int idx=0;idx<count;idx++)
			{
				angleSweep = (float)(values[idx]/totalvalue)*maximumAngle;
				PiePiece p = null;
				if(view3D)
				{
					p = new PiePieceV3D(center,radius,startAngle,angleSweep);
				}
				else
				{
					p = new PiePiece(center , radius , startAngle , angleSweep);
				}
				
				if(labels != null && idx<count)
				{
					p.Text = labels[idx];
				}
				startAngle += angleSweep;
				p.LightEffect = effect;
				if(colors == null)
				{
					// Random Color
					p.FillColor = Color.FromKnownColor((KnownColor)Enum.Parse(typeof(KnownColor) ,KnowColors[rand.Next(0,KnowColors.Length)]));
				}
				else
				{
					p.FillColor = colors[idx%colors.Length];
				}
				this.Pieces.Add(p);
			}
		}

		/// <summary>
		/// Alignes the center to clear any exploded slice.
		/// </summary>
		public void AlignCenter()
		{
			PointF center = new PointF((bound.Left+bound.Right)/2,(bound.Top+bound.Bottom)/2);
			for(int i=0;i<this.Pieces.Count;i++)
			{
				pieces[i].Location = center;
				pieces[i].Status = PiePieceStatus.Center;
			}
		}

		/// <summary>
		/// Exploded all slice.
		/// </summary>
		public void ExplodeAllSlice()
		{
			this.ExplodeAllSlice((int)(Bound.Width/2*0.1f));
		}

		/// <summary>
		/// Exploded some slice.
		/// </summary>
		/// <param name="index">The index of pie.</param>
		/// <param name="radius">The radius from center of pie to exploded some slice.</param>
		public void Explode(int index, float radius)
		{
			PointF center = new PointF((bound.Left+bound.Right)/2,(bound.Top+bound.Bottom)/2);
			if(index < 0 || index >= Pieces.Count)
			{
				throw new ArgumentOutOfRangeException("index",
					index,
					String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
			}
			pieces[index].Location = center;
			pieces[index].Location = pieces[index].GetPoint((int)radius);
		}

		/// <summary>
		/// Exploded some slice.
		/// </summary>
		/// <param name="piece">The piece to be expoded.</param>
		/// <param name="radius">The radius from center of pie to exploded some slice.</param>
		public void Explode(PiePiece piece, float radius)
		{
			PointF center = new PointF((bound.Left+bound.Right)/2,(bound.Top+bound.Bottom)/2);
			if(!Pieces.Contains(piece))
			{
				throw new ArgumentException("Cannot found piece in this pie","piece");
			}
			piece.Location = center;
			piece.Location = piece.GetPoint((int)radius);
		}
		
		/// <summary>
		/// Exploded all slice.
		/// </summary>
		/// <param name="radius">The radius of exploded slice</param>
		public void ExplodeAllSlice(int radius)
		{
			PointF center = new PointF((bound.Left+bound.Right)/2,(bound.Top+bound.Bottom)/2);
			for(int i=0;i<this.Pieces.Count;i++)
			{
				pieces[i].Location = center;
				pieces[i].Location = pieces[i].GetPoint(radius);
				pieces[i].Status = PiePieceStatus.Exploded;
			}
		}

		/// <summary>
		/// Update pie  statuses when any slice was exploded
		/// </summary>
		public void UpdatePieStatuses()
		{
			PointF center = new PointF((bound.Left+bound.Right)/2,(bound.Top+bound.Bottom)/2);
			int error = 3;
			for(int i=0;i<this.Pieces.Count;i++)
			{
				if(!this.Near(pieces[i].Location, center, error))
				{
					this.pieces[i].Status = PiePieceStatus.Exploded;
					if(i>0)
					{
						if(Near(this.pieces[i-1].Location, center, error))
						{
							this.pieces[i-1].Status = PiePieceStatus.NextExploded;
						}
					}
					else if(i == 0)
					{
						if(Near(this.pieces[this.pieces.Count-1].Location, center, error))
						{
							this.pieces[this.pieces.Count-1].Status = PiePieceStatus.NextExploded;
						}
					}
					if(i<this.pieces.Count-1)
					{
						if(Near(this.pieces[i+1].Location, center, error))
						{
							this.pieces[i+1].Status = PiePieceStatus.PreviousExploded;
						}
					}
				}
			}
		}
		// support member
		private bool Near(PointF pt1, PointF pt2, int error)
		{
			if(Math.Abs(pt1.X - pt2.X) <= error && Math.Abs(pt1.Y - pt2.Y) <= error)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Return True if the pie is view in 3D
		/// </summary>
		/// <returns></returns>
		public bool IsView3D()
		{
			return (pieces != null && pieces.Count > 0 && pieces[0].GetType().Equals(typeof(PiePieceV3D)));
		}

		/// <summary>
		/// Return The radius of pie
		/// </summary>
		/// <returns></returns>
		public float GetRadius()
		{
			return (float)(Math.Min(bound.Width,bound.Height)/2);

		}

		/// <summary>
		/// Returns a PiePiece that have the maximum value.
		/// </summary>
		/// <returns></returns>
		public PiePiece GetMaximumPiece()
		{
			PiePiece pp = null;
			for(int i=0;i<Pieces.Count;i++)
			{
				if(i == 0)
				{
					pp = pieces[0];
				}
				else
				{
					if(pp.GetPercentageValue(maxangle) < pieces[i].GetPercentageValue(maxangle))
					{
						pp = pieces[i];
					}
				}
			}
			return pp;
		}

		/// <summary>
		/// Returns a PiePiece that have the minmum value.
		/// </summary>
		/// <returns></returns>
		public PiePiece GetMinimumPiece()
		{
			PiePiece pp = null;
			for(int i=0;i<Pieces.Count;i++)
			{
				if(i == 0)
				{
					pp = pieces[0];
				}
				else
				{
					if(pp.GetPercentageValue(maxangle) > pieces[i].GetPercentageValue(maxangle))
					{
						pp = pieces[i];
					}
				}
			}
			return pp;
		}

		/// <summary>
		/// Used to Shift the start angle to new start angle
		/// </summary>
		/// <param name="angle"></param>
		public void ShiftStartAngleTo(float angle)
		{
			if(pieces == null)
			{
				throw new ArgumentException("Cannot set start angle to the null pie","angle");
			}
			this.AlignCenter();
			float offset = 0;
			this.startangle = angle;
			if(Pieces.Count > 0)
			{
				offset = angle - this.pieces[0].StartAngle;
			}
			for(int i=0;i<Pieces.Count;i++)
			{
				pieces[i].StartAngle += offset;
			}
		}

		/// <summary>
		/// Set maximum angle of the pie
		/// </summary>
		/// <param name="angle"></param>
		public void SetMaximumAngle(float angle)
		{
			if(values == null)
			{
				throw new ArgumentException("Cannot set maximum angle to the null pie","angle");
			}
			this.AlignCenter();
			this.maxangle = angle;
			double total = 0;
			int i;
			for(i=0;i<values.Length;i++)
			{
				total += values[i];
			}
			float start = startangle;
			float sweep = 0;
			for(i=0;i<values.Length;i++)
			{
				sweep = (float)(values[i]/total)*angle;
				this.pieces[i].StartAngle = start;
				this.pieces[i].SweepAngle = sweep;
				start += sweep;
			}
		}
		private double[] values;
		private float maxangle;
		private float startangle;

		/// <summary>
		/// Sets the frame line background of each piece.
		/// </summary>
		/// <param name="width">The Width.</param>
		/// <param name="color">The Color.</param>
		public void SetBorder(int width, Color color)
		{
			for(int i=0;i<this.Pieces.Count;i++)
			{
				pieces[i].BorderWidth = width;
				pieces[i].BorderColor = color;
			}
		}

		/// <summary>
		/// Set LightEffect of each piece.
		/// </summary>
		/// <param name="effect">The LightEffect.</param>
		public void SetLightEffect(LightEffect effect)
		{
			for(int i=0;i<this.Pieces.Count;i++)
			{
				pieces[i].LightEffect = effect;
			}		
		}

		/// <summary>
		/// Set colors of each piece.
		/// </summary>
		/// <param name="colors">The colors array.</param>
		public void SetColors(Color[] colors)
		{
			for(int i=0;i<this.Pieces.Count;i++)
			{
				pieces[i].FillColor = colors[i%colors.Length];
			}
		}
		#region HighLight members
		/// <summary>
		/// Pointer to Reset HightLight colors of piece.
		/// </summary>
		public void ResetHighLight()
		{
			for(int i=0;i<this.Pieces.Count;i++)
			{
				this.pieces[i].HighLightColor = Color.Transparent;
			}
		}

		#endregion

		#region Pie Painting
		/// <summary>
		/// Pointer to Paint Pie
		/// </summary>
		/// <param name="g">The graphics.</param>
		public void PaintPie(Graphics g)
		{
			// prepare to paint
			this.UpdatePieStatuses();
			// paint normal pie
			for(int i=0;i<Pieces.Count;i++)
			{
				if(pieces[i].Status != PiePieceStatus.Exploded)
				{
					pieces[i].Draw(g);
				}
			}
			// paint exploded pie last.
			for(int i=0;i<Pieces.Count;i++)
			{
				if(pieces[i].Status == PiePieceStatus.Exploded)
				{
					pieces[i].Draw(g);
				}
			}
		}

		#endregion

		#region Private Events
		private void PiePiece_ItemChanged(object sender , EventArgs e)
		{
		}
		#endregion

		#region Invokers
		/// <summary>
		/// Invoke event StyleChanged
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnStyleChanged(System.EventArgs e)
		{
			if(StyleChanged != null)
				StyleChanged(this, e);
		}

		/// <summary>
		/// Invoke BeforeBoundChanged
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBeforeBoundChanged(System.EventArgs e)
		{
			if(BeforeBoundChanged != null)
				BeforeBoundChanged(this, e);
		}

		/// <summary>
		/// Invoke event AfterBoundChanged
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnAfterBoundChanged(System.EventArgs e)
		{
			if(AfterBoundChanged != null)
				AfterBoundChanged(this, e);
		}

		#endregion
		
	}
}
