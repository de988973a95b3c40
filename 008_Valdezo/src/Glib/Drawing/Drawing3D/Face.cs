/*
 * Describes one polygon as an ordered list of indices into its owning object's vertex array, plus
 * a fill color and a Behind flag.
 */
namespace Valdezo.Glib.Drawing.Drawing3D
{
	using System;
	using System.Drawing;

	/// <summary>
	///  Surfaces 
	/// </summary>
	public class Face
	{
		int[]    vertices;
		Color faceColor;
		Color edgeColor;
		bool behind;

		public Face ()
		{
			faceColor = Color.Transparent;
			edgeColor = Color.Transparent;
		}
		public Face(int nEdges)
		{
			vertices = new int[nEdges];
		}
		public Face(Color facecolor, params int[] nums)
		{
			vertices = new int[nums.Length];
			// The ints are copied, so later changes to the caller's array do not reach this face;
			// Edges, by contrast, returns and stores the array itself.
			Array.Copy (nums, vertices, nums.Length);
			this.faceColor = facecolor;
		}
		public Color FaceColor
		{
			get{ return faceColor;}
			set{ faceColor = value;}
		}
		public int[] Edges
		{
			get{ return vertices; }
			set{ vertices = value; }
		}
		public bool Behind
		{
			get{return behind;}
			set{behind = value;}
		}
	}
}
