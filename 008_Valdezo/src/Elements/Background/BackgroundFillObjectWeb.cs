/*
 * Extends the base background fill so that, when FillStyle is Image, the picture is read from the
 * file named by BackgroundImageUrl. The rectangle and path overloads each load a fresh copy of the
 * file, fall back to the base fill if loading throws, and otherwise paint it stretched, centered
 * over BackColor, or tiled, then dispose it. The point-array overload turns the points into a path
 * and defers to the path overload. Relative URLs are resolved against the Request property, so it
 * must be set before painting with a relative path. The XML pair adds the URL on top of the base
 * settings.
 */
using System;
using System.Web;
using System.Drawing;
using System.Xml;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Valdezo.Utils.Debug;

namespace Valdezo.Elements.Background
{
    /// <summary>
    /// BackgroundFillObjectWeb used when a image Url is available.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class BackgroundFillObjectWeb : BackgroundFillObject
	{
		private string imageUrl;
		private HttpRequest request;

		/// <summary>
		/// Starts with an empty URL, for which loading throws, so image fills use the base fill
		/// until a URL is set.
		/// </summary>
		public BackgroundFillObjectWeb() : base(true)
		{
			imageUrl = string.Empty;
		}

        /// <summary>
        /// Request used to resolve relative image paths.
        /// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public HttpRequest Request
		{
			get { return request; }
			set { request = value; }
		}


		/// <summary>
		/// Applies the defined background fill settings to a specified graphics objects. 
		/// </summary>
		/// <param name="g">The System.Drawing.Graphics object to apply the background settings to.</param>
		/// <param name="bound">The bounding rectangle used to constrain the drawing area for the background.</param>
		public override void ApplyBackground(Graphics g, byte alpha, RectangleF bound)
		{
			if (this.FillStyle != FillStyle.Image)
			{
				base.ApplyBackground (g, alpha, bound);
				return;
			}

			// The final value of apply comes from the load attempt below: success clears it, and
			// any exception, including one caused by an empty or null URL, sets it and selects the
			// base fill.
			bool apply = false;

			TextureBrush tbrush;

            if ((imageUrl == null)||(imageUrl.Equals(string.Empty)))
			{
				apply = true;
			}
			
			
			Image bitmap;

			try
			{
				
				bitmap = LoadImageFromUrl();
				apply = false;
			} 
			catch(Exception)
			{
				
				bitmap = null;
				apply = true;
			} 
			
			if (apply)
			{
				base.ApplyBackground (g, alpha, bound);
			}
			else
			{
                // Stretch scales the whole image into the rounded bound; drawing errors are only
                // traced so painting can continue.
                if (this.BackgroundImageStyle == BackgroundImageStyles.Stretch)
                {
	                try
	                {
                        using (System.Drawing.Imaging.ImageAttributes imageAtt = this.GetImageAttributes(alpha))
                            g.DrawImage(bitmap, Rectangle.Round(bound), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imageAtt);
	                }
	                catch (Exception ex)
	                {
                        System.Diagnostics.Trace.WriteLine(ex.Message.ToString());
	                }
                }
                else if ((this.BackgroundImageStyle == BackgroundImageStyles.AutoCenter) &&
                        (bound.Width >= bitmap.Width) && (bound.Height >= bitmap.Height))
                {
                    SolidBrush sbrush = new SolidBrush(Color.FromArgb(alpha, this.BackColor));
                    g.FillRectangle(sbrush, bound);
                    sbrush.Dispose();

                    // Centers the image at native size: for bound Left 10, Width 200 and a 50
                    // pixel wide image, x is 10 + (100 - 25) = 85; y is found the same way.
                    using (System.Drawing.Imaging.ImageAttributes imageAtt = GetImageAttributes(alpha))
                        g.DrawImage(bitmap, new Rectangle((int)bound.Left + (int)((bound.Width / 2.0f) - (bitmap.Width / 2.0f)), (int)(bound.Top + (bound.Height / 2.0f) - (bitmap.Height / 2.0f)), bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imageAtt);
                }
                else
                {
                    // Tiling paints through a copy of the image, and both the brush and the copy
                    // are disposed right after the fill.
                    Bitmap tile = new Bitmap(bitmap);
                    tbrush = new TextureBrush(tile, WrapMode.Tile);
                    g.FillRectangle(tbrush, bound);
                    tbrush.Dispose();
                    tile.Dispose();
                }

			}

			// The loaded image belongs to this call and is released after each paint, since every
			// call reads the file again.
			if (bitmap != null)
				bitmap.Dispose();
		}


		/// <summary>
        /// Applies the defined background fill settings to a specified graphics objects. 
		/// </summary>
		/// <param name="g">The System.Drawing.Graphics object to apply the background settings to.</param>
		/// <param name="pt">An array that defines the continuous bounding points for drawing the background.</param>
        public override void ApplyBackground(Graphics g, byte alpha, PointF[] pt)
		{
			// Non-image fills go to the base overload with the points unchanged; only image fills
			// need a path.
			if (this.FillStyle != FillStyle.Image)
			{
				base.ApplyBackground (g, alpha, pt);
				return;
			}

			// create a graphics path from the points.
			GraphicsPath gp = new GraphicsPath();
			gp.AddPolygon(pt);

			// paint the background using the graphics path
			ApplyBackground(g, alpha, gp);
			gp.Dispose();
		}

		/// <summary>
		/// Applies the defined background fill settings to a specified graphics objects
		/// </summary>
		/// <param name="g">The System.Drawing.Graphics object to apply the background settings to.</param>
		/// <param name="gp">The System.Drawing.Drawing2D.GraphicsPath object that defines the continuous bounding points for the background.</param>
		public override void ApplyBackground(Graphics g, byte alpha, GraphicsPath gp)
		{
			if (this.FillStyle != FillStyle.Image)
			{
				base.ApplyBackground (g, alpha, gp);
				return;
			}

			bool apply = false;
			TextureBrush tbrush;

            if ((imageUrl == null) || (imageUrl.Equals(string.Empty)))
			{
				apply = true;
			}
			
			
			Image bitmap;

			try 
			{
				bitmap = LoadImageFromUrl();
				apply = false;
			}
			catch (Exception)
			{
				bitmap = null;
				apply = true;
			}
			
			if (apply)
			{
				base.ApplyBackground (g, alpha, gp);
			}
			else
			{

                if (this.BackgroundImageStyle == BackgroundImageStyles.Stretch)
                {
	                // The stretched copy is sized to the path bounds rounded up, so bounds of 99.2
	                // by 40.5 give a 100 by 41 bitmap, which then fills the path as a texture.
	                Bitmap stretched = new Bitmap(bitmap, Size.Ceiling(gp.GetBounds(new Matrix()).Size));
	                tbrush = new TextureBrush(stretched);
	                g.FillPath(tbrush, gp);
	                tbrush.Dispose();
	                stretched.Dispose();
                }
                else if ((this.BackgroundImageStyle == BackgroundImageStyles.AutoCenter) && (Size.Ceiling(gp.GetBounds(new Matrix()).Size).Width >= bitmap.Width) && (Size.Ceiling(gp.GetBounds(new Matrix()).Size).Height >= bitmap.Height))
                {
                    SolidBrush sbrush = new SolidBrush(Color.FromArgb(alpha, this.BackColor));
                    g.FillPath(sbrush, gp);
                    sbrush.Dispose();

                    // Centering uses the rounded-up bounds size: with Left 0 and width 99.2,
                    // rounded to 100, a 40 pixel wide image gets x = 0 + 50 - 20 = 30.
                    RectangleF pathBounds = gp.GetBounds(new Matrix());
                    using (System.Drawing.Imaging.ImageAttributes imageAtt = GetImageAttributes(alpha))
                        g.DrawImage(bitmap, new Rectangle((int)(pathBounds.Left + (Size.Ceiling(pathBounds.Size).Width / 2.0F) - (bitmap.Width / 2.0F)), (int)(pathBounds.Top + (Size.Ceiling(pathBounds.Size).Height / 2.0F) - (bitmap.Height / 2.0F)), bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imageAtt);
                }
                else
                {
                    Bitmap tile = new Bitmap(bitmap);
                    tbrush = new TextureBrush(tile, WrapMode.Tile);
                    g.FillPath(tbrush, gp);
                    tbrush.Dispose();
                    tile.Dispose();
                }
			}

			if (bitmap != null)
				bitmap.Dispose();
		}

		/// <summary>
		/// Reads the image file on each call; any failure here propagates to the ApplyBackground
		/// overloads, which treat it as no image.
		/// </summary>
		private Image LoadImageFromUrl()
		{
            string imgUrl;

            // A URL containing ":\\" is taken as an absolute drive path; anything else is appended
            // directly to the application's physical path, which needs Request to be set.
            if (imageUrl.IndexOf(":\\") != -1)
                imgUrl = imageUrl;
            else
                imgUrl = Request.PhysicalApplicationPath + imageUrl;

			System.IO.FileStream fileStream = new System.IO.FileStream(imgUrl, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			Image bitmap;
			try
			{
				// The image is copied out of the stream-backed bitmap, since GDI+ needs the stream
				// kept open for a bitmap built from it; the copy lets the file stream be closed in
				// the finally block.
				using (Bitmap streamed = new Bitmap(fileStream))
					bitmap = new Bitmap(streamed);
			}
			finally
			{
				fileStream.Close();
			}

			return bitmap;
		}

		/// <summary>
		/// Specifies the location of an image to display in this object.
		/// </summary>
		[
		NotifyParentProperty(true), DefaultValue(""), 
		Description("The location of an image to display in the background object.") 
		]
		public string BackgroundImageUrl
		{
			get 
			{
				return imageUrl;
			}

			set
			{
				// Value_Changed fires only when the URL actually changes.
				if (imageUrl != value)
				{
					imageUrl = value;
					this.Value_Changed(EventArgs.Empty);
				}
			}
		}


		/// <summary>
		/// Specifies the background image to display in this object.
		/// </summary>
		[
		NotifyParentProperty(true), 
		Description("The background image displayed in this object."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)
		]
		public override Image BackgroundImage
		{
			get 	
			{ 
				return base.BackgroundImage;
			}

			set 
			{ 
				base.BackgroundImage = value;
			}
		}

		public override System.Collections.IDictionary GenerateXmlStyle()
		{
			System.Collections.Hashtable dict = new System.Collections.Hashtable();

			// The name is a fixed string, and the gradient style is nested as its own dictionary.
			dict.Add("Name","BackgroundFillObjectWeb");
			dict.Add("Type",this.GetType());
			dict.Add("ForeColor",ColorTranslator.ToHtml(this.ForeColor));
			dict.Add("BackColor",ColorTranslator.ToHtml(this.BackColor));
			dict.Add("HatchStyle",this.HatchStyle);
			dict.Add("BackgroundImageStyle",this.BackgroundImageStyle);
			dict.Add("BackgroundImageUrl",this.BackgroundImageUrl);
			dict.Add("Gradient",this.Gradient.ToString());
			dict.Add("GradientStyle",this.GradientStyle.GenerateXmlStyle());

            return dict;
		}

		public override bool RetrieveXmlStyle(System.Xml.XmlNode xmlDoc)
		{
			// Base settings are restored first and their result is ignored; the return value
			// reflects only whether the BackgroundImageUrl element was read.
			base.RetrieveXmlStyle(xmlDoc);

			try
			{
				this.BackgroundImageUrl = xmlDoc["BackgroundImageUrl"].InnerXml;
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
