/*
 * Holds one background fill setting (a solid color, a hatch pattern, an image or one of several
 * gradient shapes) and paints it with GDI+ brushes. Most appearance setters store a new value only
 * when it differs and then raise ValueChanged. Changes made inside the nested Gradient object are
 * forwarded through the same event, so a host can redraw after any edit. GenerateXmlStyle writes
 * the colors, hatch, image layout and gradient settings into a key/value map, and RetrieveXmlStyle
 * reads them back from an XML node. GetBrush builds a standalone brush whose gradient geometry is
 * laid out on a fixed 20 by 20 rectangle. The ApplyBackground overloads fill a rectangle, polygon
 * or path directly, scale the gradient's percentage settings to the shape's bounds, and dispose
 * the brushes they create once the fill is done.
 */
namespace Valdezo.Elements.Background
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Xml.Serialization;

	using Valdezo.Glib.Design;
	using Valdezo.Glib.Drawing.Drawing3D;
	using Valdezo.Utils.Serialization;
	using Valdezo.Utils.Resource;

	/// <summary>
	/// The ExpandableObjectConverter lets a property grid expand the fill in place, and the
	/// NotifyParentProperty attributes below make the parent refresh when a nested value changes.
	/// FillStyle decides which fields matter. Color uses backColor only. Hatching uses both colors
	/// and the hatch style. Image uses the image and its layout style. Gradient uses both colors
	/// plus the Gradient object's shape settings.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BackgroundFillObject:IStyleSerializer
	{
		#region class member
		/// <summary>
		/// Pattern used only when FillStyle is Hatching; forecolor draws the pattern and backColor
		/// fills the gaps.
		/// </summary>
		private HatchStyle			hatchStyleValue;
		/// <summary>
		/// Hatch foreground, the far end of a linear gradient, and the center color of every
		/// path-based gradient shape.
		/// </summary>
		private System.Drawing.Color forecolor;
		/// <summary>
		/// Solid fill color, hatch background, the near end of a linear gradient, and the default
		/// edge color of path gradients; Transparent makes the Color style paint nothing.
		/// </summary>
		private	System.Drawing.Color backColor;
		/// <summary>
		/// Image painted in the Image style; when it is null and the style is Image,
		/// CheckDefaultImage loads a resource bitmap into it.
		/// </summary>
		private Image				backgroundImage;
		/// <summary>
		/// Chooses stretching, centering or tiling when the Image style paints.
		/// </summary>
		private BackgroundImageStyles	backgroundImageStyle;

		/// <summary>
		/// Selects which branch GetBrush and ApplyBackground take; the ShouldSerialize methods also
		/// read it to decide which properties the designer persists.
		/// </summary>
		private FillStyle			fillStyle;
		/// <summary>
		/// Supplies Angle, Start, Stop, Border, Center, SurroundColors and GradientType to the
		/// gradient branches; this object is subscribed to its ValueChanged for as long as it is
		/// the current instance.
		/// </summary>
		private Gradient			gradient;

		/// <summary>
		/// Resource name that CheckDefaultImage loads when Image style is chosen without an image.
		/// </summary>
		private string				defaultImageName;
		/// <summary>
		/// Backing store for XmlName; nothing else in this class reads it.
		/// </summary>
		private string				name;
		/// <summary>
		/// Backing store for IgnoreNode; this class only stores and returns it.
		/// </summary>
		private object[]			ignorNode;
		/// <summary>
		/// Copy of the gradient shape kept here so that the Gradient property can set it and the
		/// GradientStyle setter can push it into a replacement Gradient object.
		/// </summary>
		private GradientType		gradientType;

		/// <summary>
		/// Passed into the Gradient constructor and copied onto any Gradient assigned later through
		/// GradientStyle.
		/// </summary>
		private bool webmode;
		#endregion


		#region Constructors
		/// <summary>
		/// Initialize a new instance of the BackgroundFillObject class.
		/// </summary>
		public BackgroundFillObject():this(false)
		{}

		/// <summary>
		/// Sets the defaults that the DefaultValue attributes and ShouldSerialize methods compare
		/// against: HotTrack fore color, Percent10 hatch, Tile image layout and Linear gradient.
		/// The back color starts as Transparent, so a new instance in Color style paints nothing
		/// until BackColor is set. Fields are written directly here, so no ValueChanged is raised
		/// during construction.
		/// </summary>
		public BackgroundFillObject(bool webmode)
		{
			this.webmode		= webmode;

			this.backColor		= Color.Transparent;
			this.forecolor		= Color.FromKnownColor( KnownColor.HotTrack );
			this.fillStyle		= FillStyle.Color;
			this.backgroundImageStyle = BackgroundImageStyles.Tile;
			// The gradient gets the same web-mode flag as this fill.
			this.gradient		= new Gradient(this.webmode);
			this.defaultImageName = "default1";
			this.hatchStyleValue  = HatchStyle.Percent10;
			this.gradientType	= GradientType.Linear;
			// Subscribing here makes any edit inside the gradient surface as this object's
			// ValueChanged through BackFill_Gradient_ValueChanged.
			this.gradient.ValueChanged 	+= new EventHandler( this.BackFill_Gradient_ValueChanged );
		}
		#endregion


		#region public methods
		/// <summary>
		/// Init all property of object withe fillObject object.
		/// </summary>
		/// <param name="fillObject">BackgroundFillObject.</param>
		/// <returns>True is success to init else return false.</returns>
		public bool Clone( BackgroundFillObject fillObject )
		{
			// Copies another fill's settings through the public setters, so each value that
			// differs raises ValueChanged. Any exception returns false, and the properties
			// assigned before the failure keep their new values.
			try
			{
				// The order matters for the default image. Copying the image first means the later
				// DefaultImageName and FillStyle setters find an image already present, so
				// CheckDefaultImage loads a resource only when the source has no image.
				this.BackgroundImage		= fillObject.BackgroundImage;
				this.DefaultImageName		= fillObject.DefaultImageName;
				this.FillStyle				= fillObject.FillStyle;
 
				this.BackColor				= fillObject.BackColor;
				this.BackgroundImageStyle   = fillObject.BackgroundImageStyle;
				this.ForeColor				= fillObject.ForeColor;
				this.HatchStyle				= fillObject.HatchStyle;

				// The nested gradient settings are copied by the Gradient object's own Clone
				// rather than by replacing the instance, so the event subscription made in the
				// constructor stays attached.
				this.GradientStyle.Clone( fillObject.GradientStyle );
				
				return true;
			}
			catch
			{
				// A null fillObject also lands here, because the first property read throws before
				// anything is copied.
				return false;
			}		
		}

		#endregion

		#region Xml serialize
		///// <summary>
		///// Generates a mapping from XmlNodes to properties and update the XmlStyleDocument with corresponding XmlNodes.
		///// </summary>
		///// <returns>Return the mapping from XmlNodes to properties.</returns>
		public virtual System.Collections.IDictionary GenerateXmlStyle()
		{
			// Builds the key/value map that represents this fill when it is saved as a style.
			// Colors are stored as HTML color strings, enums are stored as enum values (or as text
			// for Gradient), and the nested gradient contributes its own map under
			// "GradientStyle". FillStyle and the image itself are not among the keys.
			System.Collections.Hashtable ht = new System.Collections.Hashtable();
			// Fixed element name and the runtime type let a reader recognize the entry and know
			// which class produced it.
			ht.Add( "Name", "BackgroundFillObject" );
			ht.Add( "Type", this.GetType() );
			ht.Add( "ForeColor", System.Drawing.ColorTranslator.ToHtml( this.ForeColor ) );
			ht.Add( "BackColor", System.Drawing.ColorTranslator.ToHtml( this.BackColor ) );
			ht.Add( "HatchStyle", this.HatchStyle );
			ht.Add( "BackgroundImageStyle", this.BackgroundImageStyle );
			// Stored as enum text so that RetrieveXmlStyle can turn it back into a GradientType
			// with Enum.Parse.
			ht.Add( "Gradient", this.Gradient.ToString() );
			ht.Add( "GradientStyle", this.GradientStyle.GenerateXmlStyle() );
			return ht;
		}

		///// <summary>
		///// Retrieves this instance from the specified XML XmlNode using the specified XmlNode mapping. 
		///// </summary>
		///// <param name="xmlDoc">A XmlNode that contains the object to retrieve.</param>
		///// <returns>True is success to read from xmlDoc else return false.</returns>
		public virtual bool RetrieveXmlStyle( System.Xml.XmlNode xmlDoc )
		{		
			// Reads back the values that GenerateXmlStyle writes. Each xmlDoc[name] lookup returns
			// the first child element with that name, so a missing child yields null. A missing
			// child, enum text that Enum.Parse does not recognize, or a malformed color all throw
			// and end in a false return. Values assigned before the failing step stay applied.
			try
			{
				this.BackgroundImageStyle = (BackgroundImageStyles) Enum.Parse( typeof(BackgroundImageStyles), xmlDoc[ "BackgroundImageStyle" ].InnerXml );
				this.HatchStyle = (HatchStyle) Enum.Parse( typeof(HatchStyle), xmlDoc[ "HatchStyle" ].InnerXml );

				// The text "Transparent" is mapped straight to Color.Transparent instead of going
				// through ColorTranslator.FromHtml.
				if( !xmlDoc[ "BackColor" ].InnerXml.Equals( "Transparent" ) )
				{
					this.BackColor = System.Drawing.ColorTranslator.FromHtml( xmlDoc[ "BackColor" ].InnerXml );
				}
				else
				{
					this.BackColor = Color.Transparent;
				}

				this.ForeColor = System.Drawing.ColorTranslator.FromHtml( xmlDoc[ "ForeColor" ].InnerXml );
				// Going through the Gradient setter also pushes the parsed shape into the nested
				// Gradient object.
				this.Gradient = (GradientType) Enum.Parse( typeof(GradientType), xmlDoc[ "Gradient" ].InnerXml );

				// SerializeUtils.QueryXml picks the part of this node that belongs to the nested
				// gradient, and the gradient then restores its own settings from it. Its bool
				// result is not checked here.
				this.GradientStyle.RetrieveXmlStyle( Valdezo.Utils.Serialization.SerializeUtils.QueryXml( xmlDoc, this.GradientStyle ) );

				return true;
			}
			catch
			{
				// Returning false instead of throwing leaves the decision about a partly restored
				// style to the caller.
				return false;
			}		
		}

		/// <summary>
		/// Name used by the style serializer; it is hidden from the property grid and from designer
		/// code generation.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string XmlName
		{
			get
			{
				return  this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Passed through unchanged for the style serializer; it is hidden from the designer like
		/// XmlName.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[] IgnoreNode
		{
			get
			{
				return ignorNode;
			}
			set
			{
				ignorNode = value;
			}
		}
		#endregion


		#region public propertys
		/// <summary>
		/// The setter does nothing when the name is unchanged. A new name triggers
		/// CheckDefaultImage, which loads that resource only when FillStyle is Image and no image
		/// is set yet; an existing image is not replaced.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Description("The foreColor used to display graphics in the Chart.")]
		public string DefaultImageName
		{      
			get
			{
				return defaultImageName;
			}
			set
			{
				if( this.defaultImageName != value )
				{
					this.defaultImageName = value;

					this.CheckDefaultImage();
				}
			}
		}

		/// <summary>
		/// The DefaultValue attribute lets the property grid show HotTrack in normal weight and
		/// offer Reset; ShouldSerializeForeColor also decides whether designer code is written.
		/// </summary>
		[DefaultValue( typeof(System.Drawing.Color), "HotTrack" )]
		[NotifyParentPropertyAttribute( true )]
		[Description("The foreColor used to display graphics in the Chart.")]
		public System.Drawing.Color ForeColor
		{      
			get
			{
				return forecolor;
			}
			set
			{
				// Setting the same color again returns without raising ValueChanged.
				if( forecolor != value )
				{
					forecolor = value;

					this.Value_Changed( EventArgs.Empty );
				}
			}
		}


		/// <summary>
		/// Transparent here also makes GetBrush return null and the rectangle and path overloads
		/// skip painting in Color style.
		/// </summary>
		[DefaultValue( typeof(System.Drawing.Color), "Transparent" ) ]
		[NotifyParentPropertyAttribute(true)]
		[Description("The backColor used to display graphics in the Chart.")]
		public Color BackColor
		{      
			get
			{
				return backColor;
			}
			set
			{
				if( backColor != value )
				{
					backColor = value;

					this.Value_Changed( EventArgs.Empty );
				}
			}
		}


		/// <summary>
		/// Hidden from the grid and from designer serialization. The setter runs CheckDefaultImage
		/// before raising ValueChanged, so switching to Image with no image loads the default
		/// bitmap. That load raises its own ValueChanged through BackgroundImage, and the FillStyle
		/// change then raises one more.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public FillStyle FillStyle
		{      
			get
			{
				return this.fillStyle;
			}
			set
			{
				if( this.fillStyle != value )
				{
					this.fillStyle = value;

					this.CheckDefaultImage();
					this.Value_Changed( EventArgs.Empty );
				}
			}
		}


		/// <summary>
		/// Chooses the gradient shape. The value is stored locally and pushed into the nested
		/// Gradient object; this setter itself raises no ValueChanged.
		/// </summary>
		[DefaultValue( GradientType.Linear )]
		[NotifyParentPropertyAttribute(true)]
		[Description("The gradient fill styles.")]
		public GradientType Gradient
		{      
			get
			{
				return this.gradientType;
			}
			set
			{
				if( this.gradientType != value )
				{
					this.gradientType = value;
					this.gradient.GradientType = value;
				}
			}
		}

		/// <summary>
		/// Exposes the nested Gradient as expandable content, saved by the designer as its contents
		/// and persisted as an inner property in web markup.
		/// </summary>
		[NotifyParentPropertyAttribute(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Web.UI.PersistenceModeAttribute(System.Web.UI.PersistenceMode.InnerProperty)]
		[Description("Indicates gradient to fill the object.")]
		public Gradient GradientStyle
		{      
			get
			{
				return this.gradient;
			}
			set
			{
				// When a different Gradient instance is assigned, the handler is moved from the
				// old instance to the new one, so edits to the discarded object no longer reach
				// this fill. The web flag and the current gradientType are then pushed into the
				// new instance before ValueChanged is raised. Assigning null throws at the
				// re-subscription, after the field has already been replaced.
				if( gradient != value )
				{
					this.gradient.ValueChanged -= new EventHandler( this.BackFill_Gradient_ValueChanged );
					this.gradient = value;
					this.gradient.ValueChanged += new EventHandler( this.BackFill_Gradient_ValueChanged );
					this.gradient.webmode = webmode;
					this.gradient.GradientType = gradientType;

					this.Value_Changed( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Assigning a different image raises ValueChanged. Setting null while FillStyle is Image
		/// does not reload the default image; that happens only through the FillStyle or
		/// DefaultImageName setters.
		/// </summary>
		[Description("The background image displayed in this object.")]
		[NotifyParentPropertyAttribute(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public virtual Image BackgroundImage
		{      
			get
			{
				return backgroundImage;
			}
			set
			{
				if(backgroundImage != value)
				{
					backgroundImage = value;

					this.Value_Changed( EventArgs.Empty );
				}
			}
		}


		/// <summary>
		/// Stretch scales the image to the target bounds, and Center draws it at its own size when
		/// it fits. Every other value, and Center when the image is larger than the target, tiles
		/// it.
		/// </summary>
		[Description( "The background image fill style." )]
		[DefaultValue( BackgroundImageStyles.Tile )]
		[NotifyParentPropertyAttribute(true)]		
		public BackgroundImageStyles BackgroundImageStyle 
		{      
			get
			{
				return this.backgroundImageStyle;
			}
			set
			{
				if(this.backgroundImageStyle != value)
				{
					this.backgroundImageStyle = value;

					this.Value_Changed( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// A custom editor is supplied through the Editor attribute, so the grid can pick a hatch
		/// pattern visually.
		/// </summary>
		[Description("The hatch style of this object.")]		
		[Editor(typeof(Valdezo.Glib.Design.UIEditors.HatchStyleEditor), typeof(UITypeEditor))]
		[DefaultValue(HatchStyle.Percent10)]
		[NotifyParentPropertyAttribute(true)]
		public HatchStyle HatchStyle 
		{      
			get
			{
				return this.hatchStyleValue;
			}
			set
			{
				if(hatchStyleValue != value)
				{					
					hatchStyleValue = value;

					this.Value_Changed( EventArgs.Empty );
				}
			}
		}

		#endregion


		#region private methods
		 
		/// <summary>
		/// The ShouldSerialize methods below follow the designer naming convention: the designer
		/// calls ShouldSerializeX to decide whether to write property X. Each one returns true only
		/// when its property matters for the current FillStyle.
		/// </summary>
		private bool ShouldSerializeGradient()
		{
			return fillStyle == FillStyle.Gradient;

		}

		/// <summary>
		/// BackColor is written for every style except Image, unless it equals the Control system
		/// color.
		/// </summary>
		private bool ShouldSerializeBackColor()
		{
			return fillStyle != FillStyle.Image &&
				backColor != Color.FromKnownColor( KnownColor.Control );
		}

		private bool ShouldSerializeGradientStyle()
		{
			return fillStyle == FillStyle.Gradient;
		}

		private bool ShouldSerializeForeColor()
		{
			// ForeColor is written for every style except Image, unless it is still the HotTrack
			// default.
			return fillStyle != FillStyle.Image && forecolor != Color.FromKnownColor( KnownColor.HotTrack );
		}

		private bool ShouldSerializeHatchStyle()
		{
			// HatchStyle is written only in Hatching style, and only when it differs from the
			// Percent10 default.
			return fillStyle == FillStyle.Hatching && hatchStyleValue != HatchStyle.Percent10;
		}
	 
		/// <summary>
		/// The image is written only in Image style, and only when one is set.
		/// </summary>
		private bool ShouldSerializeBackgroundImage()
		{
			return fillStyle == FillStyle.Image && backgroundImage != null;
		}

		private bool ShouldSerializeBackgroundImageStyle()
		{
			// The layout is written only in Image style, and only when it is not Tile.
			return fillStyle == FillStyle.Image && backgroundImageStyle != BackgroundImageStyles.Tile;
		}

		/// <summary>
		/// Called by the designer's Reset command for BackgroundImage. It clears the field
		/// directly, so no ValueChanged is raised and no default image is loaded.
		/// </summary>
		private void ResetBackgroundImage()
		{
			backgroundImage = null;
		}

		/// <summary>
		/// Loads the DefaultImageName bitmap only when Image style is active and no image is set,
		/// so a user-chosen image is never overwritten here.
		/// </summary>
		private void CheckDefaultImage()
		{
			if( fillStyle == FillStyle.Image && this.BackgroundImage == null )
			{
				ResourceUtils ru = new ResourceUtils();				
				 
				// The bitmap comes from the Valdezo.Resources.Background resource location,
				// relative to this object's runtime type. It is assigned through the property, so
				// the change raises ValueChanged.
				this.BackgroundImage = ru.LoadBitmapFormResource( this.GetType(), "Valdezo.Resources.Background", this.DefaultImageName );
			}
		}

		/// <summary>
		/// Converts polar coordinates to a point: the angle in degrees is passed through
		/// GraphicsUtil.ToRadians for Math.Cos and Math.Sin, and the point lies radius away from
		/// center. The star branches use it to place the star's corners.
		/// </summary>
		private PointF PointinArc(PointF center, float radius, float angle)
		{
            PointF pt = new PointF();

            pt.X = (float)(center.X + radius * Math.Cos(GraphicsUtil.ToRadians(angle)));
            pt.Y = (float)(center.Y + radius * Math.Sin(GraphicsUtil.ToRadians(angle)));

            return pt;
		}
		#endregion


		#region public method
        /// <summary>
        /// Returns a new brush for the current fill, with alpha applied to the colors. The caller
        /// owns the brush and must dispose it. The result is null for a transparent Color fill, for
        /// Image style without an image, and for a gradient shape that none of the inner cases
        /// handles.
        /// </summary>
        public Brush GetBrush( byte alpha )
        {
            // Gradient geometry is computed on this fixed 20 by 20 rectangle at the origin instead
            // of on any real target. Most gradient brushes are set to WrapMode.Tile, so the
            // pattern repeats every 20 pixels wherever the brush is used.
            Rectangle testWinRect = new Rectangle(0, 0, 20, 20 );

            switch ( this.fillStyle )
            {
                case (FillStyle.Color):
                    // Transparent is checked before alpha is applied, so a transparent back color
                    // never yields a brush.
                    if(this.backColor == Color.Transparent )
                    {
                        return null;
                    }
                    return new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));

                case (FillStyle.Hatching):
                    return new HatchBrush(this.hatchStyleValue, Color.FromArgb((int)alpha, this.forecolor), Color.FromArgb((int)alpha, this.backColor));

                case (FillStyle.Image):
                    // The texture brush uses the image as is: no alpha is applied and the layout
                    // style is ignored.
                    if(this.backgroundImage == null )
                    {
                        return null;
                    }	
                    return new TextureBrush(this.backgroundImage);

                case (FillStyle.Gradient):					
                    switch( this.gradient.GradientType )
                    {
                            
                        case( GradientType.Linear ):
                            // MakeBrush's result is cast to LinearGradientBrush; any other brush
                            // type would throw InvalidCastException here.
                            LinearGradientBrush lgb = (LinearGradientBrush)BrushFactory.MakeBrush(testWinRect, Color.FromArgb((int)alpha, this.backColor), Color.FromArgb((int)alpha, this.forecolor ), (float)this.gradient.Angle);
                            // Start and Stop are percentages that become blend factors at
                            // positions 0, 0.5 and 1, meaning the share of the end color at each
                            // point. For example, Start 20 and Stop 80 give factors 0.2, 0.5 and
                            // 0.8, so the ramp runs from 20% to 80% of the way toward the end
                            // color.
                            float[] factors = {gradient.Start*0.01f,0.5f,gradient.Stop*0.01f};
                            float[] pos = {0.0f,0.5f,1f};
                            Blend b = new Blend();
                            b.Factors = factors;
                            b.Positions = pos;
							
                            lgb.Blend = b;
	
                            lgb.WrapMode = WrapMode.Tile;
                            return lgb;

                        // Stop sets the star's outer size and Border scales the usable radius;
                        // both are treated as percentages, and zero is raised to 1 so the star
                        // never collapses to a point.
                        case( GradientType.Star ):
                            {
                                int StarSize;
                                int Border;

                                StarSize = gradient.Stop;
                                if( StarSize == 0 )
                                {
                                    StarSize = 1;
                                }
                                Border = gradient.Border;
                                if( Border == 0 )
                                {
                                    Border = 1;
                                }

                                // Eleven points with 360 / 10 = 36 degrees between them (integer
                                // division, which is exact here). Index 10 lands on 378 degrees,
                                // the same place as index 0, so the path closes on its starting
                                // corner.
                                PointF[] pt = new PointF[11];
                                float Angle = 360 / (pt.Length-1);
                                // Center is a percentage of Left + Right, which is twice the
                                // midpoint. With the 0..20 test rectangle, Center.X = 50 gives 0.5
                                // * 20 = 10, the middle.
                                float cx = gradient.Center.X*0.01f*(testWinRect.Left+testWinRect.Right);
                                float cy = gradient.Center.Y*0.01f*(testWinRect.Top+testWinRect.Bottom);

                                // Two percentage scalings are applied. With Border 100 and Stop 50
                                // on the 20-pixel side, maxr = 1.0 * 20 = 20 and then 0.5 * 20 =
                                // 10. That makes r2 = 0.5 * 10 = 5 for the odd points, while r1
                                // uses Start, so Start 20 gives 2 for the even points.
                                float maxr = Border*0.01f*(float)Math.Min(testWinRect.Width,testWinRect.Height);
                                maxr = StarSize*0.01f*maxr;

                                float r1 = gradient.Start *0.01f * maxr;
                                float r2=  StarSize *0.01f * maxr;

                                for(int i = 0;i<pt.Length;i++)
                                {
                                    // Odd indices use the Stop-based radius and even indices the
                                    // Start-based radius, so the corners alternate between two
                                    // radii to form the star's points. Every angle is offset by
                                    // half a step plus gradient.Angle.
                                    if (i % 2 != 0 )
                                    {
                                        pt[i] = PointinArc(new PointF(cx,cy), r2, Angle/2 + gradient.Angle + i*Angle );
                                    }
                                    else
                                    {
                                        pt[i] = PointinArc(new PointF(cx,cy), r1, Angle/2 + gradient.Angle + i*Angle );
                                    }			
                                }

                                GraphicsPath p = new GraphicsPath();
                                p.AddLines(pt);
                                p.CloseFigure();

                                PathGradientBrush pgb = new PathGradientBrush(p);					
                                // Without custom surround colors, the star's edge uses backColor
                                // with alpha applied.
                                if( gradient.SurroundColors == null )
                                {
                                    pgb.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
                                }
                                else
                                {
                                    // Custom colors are assigned to the 11 corners in a repeating
                                    // cycle. With 3 colors the order is 0, 1, 2, 0, 1, 2 and so
                                    // on. An empty array would make i % colorCount throw
                                    // DivideByZeroException.
                                    Color[] surrondColors = new Color[pt.Length];
                                    int colorCount = gradient.SurroundColors.Length;
                                    for(int i=0;i<pt.Length;i++)
                                    {
                                        surrondColors[i] = Color.FromArgb((int)alpha,gradient.SurroundColors[i%colorCount]);
                                    }

                                    pgb.SurroundColors = surrondColors;
                                }

                                pgb.CenterColor = Color.FromArgb((int)alpha, this.ForeColor );											
                                pgb.WrapMode = WrapMode.Tile;						
                                return pgb;
                            }

                        // Draws an ellipse that is Stop percent of the rectangle's width and
                        // height, centered at the Center percentage.
                        case( GradientType.Ellipsoid ):
                            int size;

                            size = gradient.Stop;
                            if( size == 0 )
                            {
                                size = 1;
                            }

                            float cx1 = gradient.Center.X*0.01f*(testWinRect.Left+testWinRect.Right);
                            float cy1 = gradient.Center.Y*0.01f*(testWinRect.Top+testWinRect.Bottom);
                            float ellipseWidth = testWinRect.Width*size*0.01f;
                            float ellipseHeight = testWinRect.Height*size*0.01f;


                            GraphicsPath gp1 = new GraphicsPath();						
                            gp1.AddEllipse(cx1-ellipseWidth/2, cy1-ellipseHeight/2, ellipseWidth, ellipseHeight);
                            PathGradientBrush pgb1 = new PathGradientBrush(gp1);
                            pgb1.CenterPoint = new PointF(cx1, cy1);
                            pgb1.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);
                            pgb1.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
                            // Border sets the focus area as a fraction of the path. The Y scale is
                            // multiplied by Width / Height, which is integer division here and
                            // equals 1 for the square test rectangle.
                            pgb1.FocusScales = new PointF(gradient.Border*0.01f,gradient.Border*0.01f*(testWinRect.Width/testWinRect.Height));
                            pgb1.WrapMode = WrapMode.Tile;
                            return pgb1;
						
                        // Draws a circle whose diameter is Stop percent of the shorter side; with
                        // Stop 50 on the 20-pixel test rectangle the diameter is 10.
                        case( GradientType.Radial ):
                            int size2;
                            size2 = gradient.Stop;
                            if( size2 == 0 )
                            {
                                size2 = 1;
                            }
                            float cx2 = gradient.Center.X*0.01f*(testWinRect.Left+testWinRect.Right);
                            float cy2 = gradient.Center.Y*0.01f*(testWinRect.Top+testWinRect.Bottom);
                            float min2 = size2*0.01f*(float)Math.Min(testWinRect.Width,testWinRect.Height);
                    
                            GraphicsPath gp2 = new GraphicsPath();						
                            gp2.AddEllipse(cx2-min2/2, cy2-min2/2, min2, min2);
                            PathGradientBrush pgb2 = new PathGradientBrush(gp2);
                            pgb2.CenterPoint = new PointF(cx2, cy2);
                            pgb2.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);
                            pgb2.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
                            pgb2.FocusScales = new PointF(gradient.Border*0.01f,gradient.Border*0.01f);
                            pgb2.WrapMode = WrapMode.Tile;
                            return pgb2;

                        case( GradientType.Quadratic ):
                            // The four corners run from the origin to the rectangle's right and
                            // bottom edges.
                            PointF[] pt3 = {new PointF(0,0),new PointF(testWinRect.Right,0),new PointF(testWinRect.Right,testWinRect.Bottom),new PointF(0,testWinRect.Bottom)};
                            // The constructor sets TileFlipXY, but WrapMode is replaced with Tile
                            // before this brush is returned.
                            PathGradientBrush pgb3 = new PathGradientBrush(pt3,WrapMode.TileFlipXY);

                            float cx3 = gradient.Center.X*0.01f*(testWinRect.Left+testWinRect.Right);
                            float cy3 = gradient.Center.Y*0.01f*(testWinRect.Top+testWinRect.Bottom);
                            pgb3.CenterPoint = new PointF(cx3, cy3);
                            pgb3.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);
                            pgb3.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};						
                            pgb3.FocusScales = new PointF(gradient.Border*0.01f,gradient.Border*0.01f);
                            pgb3.WrapMode = WrapMode.Tile;
                            return pgb3;

                        // Builds a rectangle-shaped path gradient. Custom surround colors fill
                        // exactly 4 slots, cycling through the supplied colors in the same way as
                        // the star case.
                        case( GradientType.Square ):
                            GraphicsPath gp4 = new GraphicsPath();
                            gp4.AddRectangle(testWinRect);		
						
                            PathGradientBrush pgb4 = new PathGradientBrush(gp4);
                            float cx4 = gradient.Center.X*0.01f*(testWinRect.Left+testWinRect.Right);
                            float cy4 = gradient.Center.Y*0.01f*(testWinRect.Top+testWinRect.Bottom);
                            pgb4.CenterPoint = new PointF(cx4, cy4);
                            pgb4.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);

                            if( gradient.SurroundColors == null )
                            {
                                pgb4.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
                            }
                            else
                            {
                                int colorCount = gradient.SurroundColors.Length;
                                Color[] surrondColors = new Color[4];
                                for(int i=0;i<4;i++)
                                {
                                    surrondColors[i] = Color.FromArgb((int)alpha,gradient.SurroundColors[i%colorCount]);
                                }
                                pgb4.SurroundColors = surrondColors;
                            }

                            pgb4.FocusScales = new PointF(gradient.Border*0.01f,gradient.Border*0.01f);
                            pgb4.WrapMode = WrapMode.Tile;
                            return pgb4;
                    }			
                    // The break is reached only for a gradient type that no inner case handles;
                    // that leads to the null return below.
                    break;

                default:
                    // Any FillStyle value not listed above falls back to a solid backColor brush,
                    // even when the color is Transparent.
                    return new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
            }

            return null;
        }
		

		
		/// <summary>
		/// Paints the current fill directly into bound and disposes each brush after use. Nothing
		/// is drawn for empty bounds, for a transparent Color fill, or for Image style without an
		/// image. Unlike GetBrush, all gradient geometry is scaled to bound itself.
		/// </summary>
		public virtual void ApplyBackground( Graphics g, byte alpha, RectangleF bound )
		{
			// A zero or negative width or height returns before any brush is created; this also
			// keeps the Width / Height ratio in the ellipsoid case from dividing by zero.
			if( bound.Width <= 0 || bound.Height <= 0 )
			{
				return ;
			}

			switch( this.fillStyle )
			{
				case( FillStyle.Color):					
					if(this.backColor == Color.Transparent )
					{
						return ;
					}
					SolidBrush sb = new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
					g.FillRectangle( sb, bound );
					sb.Dispose();
					break;
	
				case( FillStyle.Hatching):
					HatchBrush hb = null;
			
					hb =  new HatchBrush(this.hatchStyleValue, Color.FromArgb((int)alpha, this.forecolor), Color.FromArgb((int)alpha, this.backColor));
					g.FillRectangle( hb, bound );
					hb.Dispose();
					break;

				case( FillStyle.Image):
					TextureBrush tb = null;
					if(this.backgroundImage == null )
					{
						return ;
					}	
					// Stretch draws the whole image into the rounded bound, using the alpha color
					// matrix so the image fades with alpha.
					if(this.backgroundImageStyle == BackgroundImageStyles.Stretch)
					{
						try
						{						
							using( System.Drawing.Imaging.ImageAttributes imageAtt = this.GetImageAttributes(alpha) )
							{
								g.DrawImage(this.backgroundImage, Rectangle.Round(bound), 0, 0, backgroundImage.Width, backgroundImage.Height, GraphicsUnit.Pixel, imageAtt);
							}
						}
						catch( Exception ex )
						{
							// A drawing failure is reported in a message box instead of
							// propagating to the caller.
							MessageBox.Show( ex.Message.ToString() );
						}
						return ;
					}
					else if(this.backgroundImageStyle == BackgroundImageStyles.Center && bound.Width >= this.backgroundImage.Width && bound.Height >= this.backgroundImage.Height)
					{
						// Center applies only when the bound is at least as large as the image.
						// The bound is first filled with backColor, and the image is then drawn at
						// its own size in the middle. For example, a 100 by 80 bound at the origin
						// and a 40 by 20 image give a draw position of (30, 30).
						SolidBrush bsh = new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
						g.FillRectangle( bsh, bound );
						bsh.Dispose();
											
						using( System.Drawing.Imaging.ImageAttributes imageAtt = this.GetImageAttributes(alpha) )
						{
							g.DrawImage(this.backgroundImage, new Rectangle(((int)bound.Left +(int)(bound.Width/2 - this.backgroundImage.Width/2f)) ,(int)(bound.Top +bound.Height/2 - this.backgroundImage.Height/2f), this.backgroundImage.Width, this.backgroundImage.Height ) , 0, 0, backgroundImage.Width, backgroundImage.Height, GraphicsUnit.Pixel, imageAtt);
						}
						return ;
					}
					else
					{
						// Tiling builds the texture brush from a new Bitmap copy of the image and
						// tiles it across the bound; alpha is not applied here.
						Bitmap tileBitmap = new Bitmap( this.backgroundImage );
						tb = new TextureBrush( tileBitmap, WrapMode.Tile );
						tileBitmap.Dispose();
					}				
				
					g.FillRectangle( tb, bound );
					tb.Dispose();					
					return ;

				case( FillStyle.Gradient ):
					switch( this.gradient.GradientType )
					{
						case( GradientType.Linear):
							// The brush spans bound, so the ramp stretches across the whole
							// target; its blend uses the same Start and Stop factors as GetBrush.
							LinearGradientBrush lgb = (LinearGradientBrush) BrushFactory.MakeBrush(bound,Color.FromArgb((int)alpha,this.backColor),Color.FromArgb((int)alpha,this.forecolor), (float)gradient.Angle);
							float[] factors = {this.gradient.Start*0.01f,0.5f,this.gradient.Stop*0.01f};
							float[] pos = {0.0f,0.5f,1f};
							Blend b = new Blend();
							b.Factors = factors;
							b.Positions = pos;
							lgb.Blend = b;
											
							g.FillRectangle( lgb, bound );
							lgb.Dispose();
							return;

						case( GradientType.Star):
							// The star paints on top of a solid backColor fill unless that color
							// is Transparent.
							if( this.backColor != Color.Transparent )
							{
								SolidBrush sb1 = new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
								g.FillRectangle( sb1, bound );
								sb1.Dispose();
							}

							int StarSize;
							int Border;

							StarSize = gradient.Stop;
							if( StarSize == 0 )
							{
								StarSize = 1;
							}
							Border = gradient.Border;
							if( Border == 0 )
							{
								Border = 1;
							}

							PointF[] pt = new PointF[11];
							float Angle = 360 / (pt.Length-1);
							// Center percentages are scaled to bound. For bound Left 10 and Width
							// 20, Left + Right = 40, so Center.X = 50 gives 0.5 * 40 = 20, the
							// midpoint. Center.X = 0 gives 0, which is the coordinate origin and
							// not Left.
							float cx = gradient.Center.X*0.01f*(bound.Left+bound.Right);
							float cy = gradient.Center.Y*0.01f*(bound.Top+bound.Bottom);
							
							// The star's size comes from the shorter side of bound; the Border and
							// Stop percentages and the alternating radii then work exactly as in
							// GetBrush.
							float maxr = Border*0.01f*Math.Min(bound.Width,bound.Height);
							maxr = StarSize*0.01f*maxr;
		
							float r1 = gradient.Start *0.01f * maxr;
							float r2=  StarSize *0.01f * maxr;

							for(int i = 0;i<pt.Length;i++)
							{
								if (i % 2 != 0 )
								{
									pt[i] = PointinArc(new PointF(cx,cy), r2, Angle/2 + gradient.Angle + i*Angle );
								}
								else
								{
									pt[i] = PointinArc(new PointF(cx,cy), r1, Angle/2 + gradient.Angle + i*Angle );
								}			
							}

							GraphicsPath p = new GraphicsPath();
							p.AddLines(pt);
							p.CloseFigure();

							// The star path is filled into the whole bound rectangle, so what
							// shows outside the star depends on the path brush's wrap behavior and
							// the backColor fill underneath.
							PathGradientBrush pgb = new PathGradientBrush(p);					
							if( gradient.SurroundColors == null )
							{
								pgb.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
							}
							else
							{
								Color[] surrondColors = new Color[pt.Length];
								int colorCount = gradient.SurroundColors.Length;
								for(int i=0;i<pt.Length;i++)
								{
									surrondColors[i] = Color.FromArgb((int)alpha,gradient.SurroundColors[i%colorCount]);
								}

								pgb.SurroundColors = surrondColors;
							}

							pgb.CenterColor = Color.FromArgb((int)alpha, this.ForeColor );
							
							// The path can be disposed before the fill because the brush no longer
							// needs it once it has been created.
							p.Dispose();
							g.FillRectangle( pgb, bound );
							pgb.Dispose();
							return ;
				
						case( GradientType.Ellipsoid):														
							// The whole bound is filled with backColor first, and the elliptical
							// gradient is then drawn over it.
							SolidBrush sb2 = new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
							g.FillRectangle( sb2, bound );
							sb2.Dispose();

							int size;

							size = this.gradient.Stop;
							if( size == 0 )
							{
								size = 1;
							}

							float cx1 = this.gradient.Center.X*0.01f*(bound.Left+bound.Right);
							float cy1 = this.gradient.Center.Y*0.01f*(bound.Top+bound.Bottom);
							float ellipseWidth = bound.Width*size*0.01f;
							float ellipseHeight = bound.Height*size*0.01f;

							GraphicsPath gp1 = new GraphicsPath();						
							gp1.AddEllipse(cx1-ellipseWidth/2, cy1-ellipseHeight/2, ellipseWidth, ellipseHeight);
							PathGradientBrush pgb1 = new PathGradientBrush(gp1);
							pgb1.CenterPoint = new PointF(cx1, cy1);
							pgb1.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);
							pgb1.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
							// Here the ratio is float division. For example, Border 30 on a 200 by
							// 100 bound gives focus scales (0.3, 0.6).
							pgb1.FocusScales = new PointF(this.gradient.Border*0.01f,this.gradient.Border*0.01f*(bound.Width/bound.Height));
							gp1.Dispose();
							g.FillRectangle( pgb1, bound );
							pgb1.Dispose();
							return ;
			
						// This case also fills backColor first. The circle's diameter is Stop
						// percent of the shorter side, so Stop 80 on a 200 by 100 bound gives 80.
						case( GradientType.Radial ):														
							SolidBrush sb3 = new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
							g.FillRectangle( sb3, bound );
							sb3.Dispose();
			
							int  size2;
							
							size2 = gradient.Stop;
							if( size2 == 0 )
							{
								size2 = 1;
							}
							float cx2 = gradient.Center.X*0.01f*(bound.Left+bound.Right);
							float cy2 = gradient.Center.Y*0.01f*(bound.Top+bound.Bottom);
							float min2 = size2*0.01f*Math.Min(bound.Width,bound.Height);
														
							GraphicsPath gp2 = new GraphicsPath();						
							gp2.AddEllipse(cx2-min2/2, cy2-min2/2, min2, min2);
							PathGradientBrush pgb2 = new PathGradientBrush(gp2);
							pgb2.CenterPoint = new PointF(cx2, cy2);
							pgb2.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);
							pgb2.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
							pgb2.FocusScales = new PointF(gradient.Border*0.01f,gradient.Border*0.01f);

							gp2.Dispose();
							g.FillRectangle( pgb2, bound );
							pgb2.Dispose();			
							return ;

						case( GradientType.Quadratic ):
							// The corner polygon starts at the coordinate origin, not at bound's
							// top-left. Unlike GetBrush, this brush keeps the TileFlipXY mode from
							// its constructor.
							PointF[] pt3 = {new PointF(0,0),new PointF(bound.Right,0),new PointF(bound.Right,bound.Bottom),new PointF(0,bound.Bottom)};
							PathGradientBrush pgb3 = new PathGradientBrush(pt3,WrapMode.TileFlipXY);
							float cx3 = gradient.Center.X*0.01f*(bound.Left+bound.Right);
							float cy3 = gradient.Center.Y*0.01f*(bound.Top+bound.Bottom);
							pgb3.CenterPoint = new PointF(cx3, cy3);
							pgb3.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);
							pgb3.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
							
							pgb3.FocusScales = new PointF(gradient.Border*0.01f,gradient.Border*0.01f);
							g.FillRectangle( pgb3, bound );
							pgb3.Dispose();
							return ;

						// Square uses bound as the path, with up to 4 cycled surround colors for
						// its corners, the same as in GetBrush.
						case( GradientType.Square ):
							GraphicsPath gp4 = new GraphicsPath();
							gp4.AddRectangle(bound);
							PathGradientBrush pgb4 = new PathGradientBrush(gp4);
							float cx4 = gradient.Center.X*0.01f*(bound.Left+bound.Right);
							float cy4 = gradient.Center.Y*0.01f*(bound.Top+bound.Bottom);
							pgb4.CenterPoint = new PointF(cx4, cy4);
							pgb4.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);

							if( gradient.SurroundColors == null )
							{
								pgb4.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
							}
							else
							{
								int colorCount = gradient.SurroundColors.Length;
								Color[] surrondColors = new Color[4];
								for(int i=0;i<4;i++)
								{
									surrondColors[i] = Color.FromArgb((int)alpha,gradient.SurroundColors[i%colorCount]);
								}
								pgb4.SurroundColors = surrondColors;
							}

							pgb4.FocusScales = new PointF(gradient.Border*0.01f,gradient.Border*0.01f);
							gp4.Dispose();
							g.FillRectangle( pgb4, bound );
							pgb4.Dispose();															
							return ;
					}				
					// Reached only when the gradient type matches none of the inner cases, in
					// which case nothing is painted.
					break;

				default:					
					// Any FillStyle value not listed above paints a solid backColor fill.
					SolidBrush sb0 = new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
					g.FillRectangle( sb0, bound );
					sb0.Dispose();
					break;
			}
		}


		/// <summary>
		/// Wraps the points in a closed polygon path, fills it through the GraphicsPath overload,
		/// and then disposes the temporary path.
		/// </summary>
		public virtual void ApplyBackground( Graphics g, byte alpha, PointF[] pt )
		{
			GraphicsPath gp = new GraphicsPath();
			gp.AddPolygon( pt );
			this.ApplyBackground( g, alpha, gp );
			gp.Dispose();
		}

		/// <summary>
		/// Works like the rectangle overload but fills gp itself, clipping every style to the
		/// path's shape. The geometry is based on the path's bounding box, and there is no early
		/// return for an empty path.
		/// </summary>
		public virtual void ApplyBackground( Graphics g, byte alpha, GraphicsPath gp )
		{
			// An identity Matrix makes GetBounds return the untransformed bounding box, which
			// every branch uses as its reference rectangle.
			RectangleF bound = gp.GetBounds( new Matrix() );

			switch( this.fillStyle )
			{
				case( FillStyle.Color):					
					if(this.backColor == Color.Transparent )
					{
						return ;
					}		
					SolidBrush sb = new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
					g.FillPath( sb, gp );
					sb.Dispose();
					return ;

				case( FillStyle.Hatching):
					HatchBrush hb =  new HatchBrush(this.hatchStyleValue, Color.FromArgb((int)alpha, this.forecolor), Color.FromArgb((int)alpha, this.backColor));
					g.FillPath( hb, gp );
					hb.Dispose();
					return ;

				case( FillStyle.Image):
					TextureBrush tb = null;
					if(this.backgroundImage == null )
					{
						return ;
					}	
					if(this.backgroundImageStyle == BackgroundImageStyles.Stretch)
					{						
						// Stretch resizes the image into a new bitmap the size of the path's
						// bounds, rounded up, and fills the path with that texture. No alpha is
						// applied in this branch.
						Bitmap stretchBitmap = new Bitmap( this.backgroundImage, System.Drawing.Size.Ceiling( gp.GetBounds( new System.Drawing.Drawing2D.Matrix() ).Size ) );
						tb = new TextureBrush( stretchBitmap );
						stretchBitmap.Dispose();
						g.FillPath( tb, gp );
						tb.Dispose();
						return ;
					}
					else if(this.backgroundImageStyle == BackgroundImageStyles.Center && System.Drawing.Size.Ceiling( gp.GetBounds( new System.Drawing.Drawing2D.Matrix() ).Size ).Width >= this.backgroundImage.Width && System.Drawing.Size.Ceiling( gp.GetBounds( new System.Drawing.Drawing2D.Matrix() ).Size ).Height >= this.backgroundImage.Height)
					{
						// Center is used only when the rounded-up bounds are at least the image's
						// size. The path is filled with backColor, and the image is then drawn
						// centered over bound with the alpha matrix.
						SolidBrush bsh = new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
						g.FillPath( bsh, gp );
						bsh.Dispose();
											
						using( System.Drawing.Imaging.ImageAttributes imageAtt = this.GetImageAttributes(alpha) )
						{
							g.DrawImage(this.backgroundImage, new Rectangle((int)(bound.Left + bound.Width/2f - this.backgroundImage.Width/2f), (int)(bound.Top + bound.Height/2f - this.backgroundImage.Height/2f), this.backgroundImage.Width, this.backgroundImage.Height), 0, 0, backgroundImage.Width, backgroundImage.Height, GraphicsUnit.Pixel, imageAtt);
						}
						return ;
					}
					else
					{
						Bitmap tileBitmap = new Bitmap( this.backgroundImage );
						tb = new TextureBrush( tileBitmap, WrapMode.Tile );
						tileBitmap.Dispose();
					}
				
					g.FillPath( tb, gp );
					tb.Dispose();
					
					return ;

				case( FillStyle.Gradient ):
					switch( this.gradient.GradientType )
					{
						case( GradientType.Linear):
							// The linear gradient spans the path's bounding box and is clipped by
							// FillPath to the path's shape.
							LinearGradientBrush lgb = (LinearGradientBrush) BrushFactory.MakeBrush(gp.GetBounds( new System.Drawing.Drawing2D.Matrix()),Color.FromArgb((int)alpha,this.backColor),Color.FromArgb((int)alpha,this.forecolor), (float)gradient.Angle);
							float[] factors = {this.gradient.Start*0.01f,0.5f,this.gradient.Stop*0.01f};
							float[] pos = {0.0f,0.5f,1f};
							Blend b = new Blend();
							b.Factors = factors;
							b.Positions = pos;
							lgb.Blend = b;
											
							g.FillPath( lgb, gp );
							lgb.Dispose();
							return ;

						case( GradientType.Star):
							if( this.backColor != Color.Transparent )
							{
								SolidBrush sb1 = new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
								g.FillPath( sb1, gp );
								sb1.Dispose();
							}

							// Border and StarSize are read in a different order than in the
							// rectangle overload, but the radii come out the same: maxr is the
							// Border percentage of the shorter side, scaled again by StarSize.
							int  Border;

							Border = gradient.Border;
							if( Border == 0 )
							{
								Border = 1;
							}

							PointF[] pt = new PointF[11];
							float Angle = 360 / (pt.Length-1);
							float cx = gradient.Center.X*0.01f*(bound.Left+bound.Right);
							float cy = gradient.Center.Y*0.01f*(bound.Top+bound.Bottom);
							
							float  maxr= Border*0.01f*Math.Min(bound.Width,bound.Height);

							int StarSize;

							StarSize = gradient.Stop;
							if( StarSize == 0 )
							{
								StarSize = 1;
							}

							maxr = StarSize*0.01f*maxr;
		
							float r1 = gradient.Start *0.01f * maxr;
							float r2=  StarSize *0.01f * maxr;

							for(int i = 0;i<pt.Length;i++)
							{
								if (i % 2 != 0 )
								{
									pt[i] = PointinArc(new PointF(cx,cy), r2, Angle/2 + gradient.Angle + i*Angle );
								}
								else
								{
									pt[i] = PointinArc(new PointF(cx,cy), r1, Angle/2 + gradient.Angle + i*Angle );
								}			
							}

							GraphicsPath p = new GraphicsPath();
							p.AddLines(pt);
							p.CloseFigure();

							PathGradientBrush pgb = new PathGradientBrush(p);					
							if( gradient.SurroundColors == null )
							{
								pgb.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
							}
							else
							{
								Color[] surrondColors = new Color[pt.Length];
								int colorCount = gradient.SurroundColors.Length;
								for(int i=0;i<pt.Length;i++)
								{
									surrondColors[i] = Color.FromArgb((int)alpha,gradient.SurroundColors[i%colorCount]);
								}

								pgb.SurroundColors = surrondColors;
							}

							pgb.CenterColor = Color.FromArgb((int)alpha, this.ForeColor );
							
							p.Dispose();
							g.FillPath( pgb, gp );
							pgb.Dispose();
							return ;
				
						case( GradientType.Ellipsoid):														
							SolidBrush sb2 = new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
							g.FillPath( sb2, gp );
							sb2.Dispose();

							int size;

							size = this.gradient.Stop;
							if( size == 0 )
							{
								size = 1;
							}

							float cx1 = this.gradient.Center.X*0.01f*(bound.Left+bound.Right);
							float cy1 = this.gradient.Center.Y*0.01f*(bound.Top+bound.Bottom);
							float ellipseWidth = bound.Width*size*0.01f;
							float ellipseHeight = bound.Height*size*0.01f;

							GraphicsPath gp1 = new GraphicsPath();						
							gp1.AddEllipse(cx1-ellipseWidth/2, cy1-ellipseHeight/2, ellipseWidth, ellipseHeight);
							PathGradientBrush pgb1 = new PathGradientBrush(gp1);
							pgb1.CenterPoint = new PointF(cx1, cy1);
							pgb1.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);
							pgb1.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
							pgb1.FocusScales = new PointF(this.gradient.Border*0.01f,this.gradient.Border*0.01f*(bound.Width/bound.Height));
							gp1.Dispose();
							g.FillPath( pgb1, gp );
							pgb1.Dispose();
							return ;
			
						case( GradientType.Radial ):														
							SolidBrush sb3 = new SolidBrush(Color.FromArgb((int)alpha, this.backColor ));
							g.FillPath( sb3, gp );
							sb3.Dispose();
			
							int  size2;
							
							size2 = gradient.Stop;
							if( size2 == 0 )
							{
								size2 = 1;
							}
							float cx2 = gradient.Center.X*0.01f*(bound.Left+bound.Right);
							float cy2 = gradient.Center.Y*0.01f*(bound.Top+bound.Bottom);
							float min2 = size2*0.01f*Math.Min(bound.Width,bound.Height);
							
							GraphicsPath gp2 = new GraphicsPath();						
							gp2.AddEllipse(cx2-min2/2, cy2-min2/2, min2, min2);
							PathGradientBrush pgb2 = new PathGradientBrush(gp2);
							pgb2.CenterPoint = new PointF(cx2, cy2);
							pgb2.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);
							pgb2.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
							pgb2.FocusScales = new PointF(gradient.Border*0.01f,gradient.Border*0.01f);

							gp2.Dispose();
							g.FillPath( pgb2, gp );
							pgb2.Dispose();			
							return ;

						case( GradientType.Quadratic ):
							// As in the rectangle overload, the corner polygon starts at the
							// coordinate origin and keeps the TileFlipXY wrap mode.
							PointF[] pt3 = {new PointF(0,0),new PointF(bound.Right,0),new PointF(bound.Right,bound.Bottom),new PointF(0,bound.Bottom)};
							PathGradientBrush pgb3 = new PathGradientBrush(pt3,WrapMode.TileFlipXY);
							float cx3 = gradient.Center.X*0.01f*(bound.Left+bound.Right);
							float cy3 = gradient.Center.Y*0.01f*(bound.Top+bound.Bottom);
							pgb3.CenterPoint = new PointF(cx3, cy3);
							pgb3.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);
							pgb3.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
							
							pgb3.FocusScales = new PointF(gradient.Border*0.01f,gradient.Border*0.01f);
							g.FillPath( pgb3, gp );
							pgb3.Dispose();
							return ;

						case( GradientType.Square ):
							GraphicsPath gp4 = new GraphicsPath();
							gp4.AddRectangle(bound);
							PathGradientBrush pgb4 = new PathGradientBrush(gp4);
							float cx4 = gradient.Center.X*0.01f*(bound.Left+bound.Right);
							float cy4 = gradient.Center.Y*0.01f*(bound.Top+bound.Bottom);
							pgb4.CenterPoint = new PointF(cx4, cy4);
							pgb4.CenterColor = Color.FromArgb((int)alpha, this.ForeColor);

							if( gradient.SurroundColors == null )
							{
								pgb4.SurroundColors = new Color[]{ Color.FromArgb((int)alpha, this.backColor )};
							}
							else
							{
								int colorCount = gradient.SurroundColors.Length;
								Color[] surrondColors = new Color[4];
								for(int i=0;i<4;i++)
								{
									surrondColors[i] = Color.FromArgb((int)alpha,gradient.SurroundColors[i%colorCount]);
								}
								pgb4.SurroundColors = surrondColors;
							}

							pgb4.FocusScales = new PointF(gradient.Border*0.01f,gradient.Border*0.01f);
							gp4.Dispose();
							g.FillPath( pgb4, gp );
							pgb4.Dispose();															
							return ;
					}				
					break;

				default:					
					SolidBrush sb0 = new SolidBrush(Color.FromArgb( 255, Color.Red ));
					g.FillPath( sb0, gp );
					sb0.Dispose();
					return ;
			}
		}

		/// <summary>
		/// Returns a new ImageAttributes that the caller must dispose; the callers here use a using
		/// block. Only the bitmap alpha channel is scaled, and color channels pass through
		/// unchanged.
		/// </summary>
		protected System.Drawing.Imaging.ImageAttributes GetImageAttributes( byte alpha )
		{
			// Maps the byte alpha to a 0..1 multiplier; 255 keeps the image opaque and 128 scales
			// alpha to about 0.502.
			float nAlpha = (float)alpha/255;

			float[][] matrixItems = { 
										new float[] { 1, 0, 0, 0, 0 },
										new float[] {0, 1, 0, 0, 0},
										new float[] {0, 0, 1, 0, 0},
										new float[] {0, 0, 0, nAlpha, 0},
										new float[] {0, 0, 0, 0, 1}
									};
		
			System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(matrixItems);

		
			System.Drawing.Imaging.ImageAttributes imageAtt = new System.Drawing.Imaging.ImageAttributes();
			// The matrix is registered for the Bitmap adjust type, which is what DrawImage applies
			// to bitmap images.
			imageAtt.SetColorMatrix(colorMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
			return imageAtt;
		}

		#endregion


		#region Change event
		/// <summary>
		/// Occurs when Style Changed.
		/// </summary>
		[Category("Style")]
		[Description("Occurs when the Style Changed.")]
        public event EventHandler ValueChanged;

		/// <summary>
		/// Raises ValueChanged with this fill as the sender; with no subscribers nothing happens.
		/// </summary>
		protected void Value_Changed( EventArgs e )
		{
			if( ValueChanged != null )
			{
				ValueChanged( this, e );
			}
		}

		/// <summary>
		/// Handles edits inside the nested gradient. It stores the sender as the current gradient
		/// and re-raises the event with the same arguments, so listeners on this fill hear about
		/// gradient edits. The sender must be a Gradient, or the cast throws.
		/// </summary>
		private void BackFill_Gradient_ValueChanged(object sender, EventArgs e)
		{
			this.gradient = (Gradient)sender;
			this.Value_Changed( e );
		}

		#endregion
	}
}
