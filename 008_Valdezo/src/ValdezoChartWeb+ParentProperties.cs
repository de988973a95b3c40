/*
 * Turns the control's settings into a picture and into page markup. Draw lays out the frame,
 * labels and legends, copies the control-level style values into the current chart object, and
 * paints every element onto a Graphics. Render and the GetChart overloads each wrap Draw around a
 * new Bitmap and send the result to a temporary file, a stream or the HTTP response. When tooltips
 * or click handling are on, Render also writes a client-side image map whose area links post back
 * to RaisePostBackEvent, which raises DataPointClicked. The layout helpers at the end shrink the
 * control's rectangle into the chart's drawing area by removing the frame, then the labels, then
 * the legends.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel.Design;


using Valdezo.Elements;
using Valdezo.Elements.Background;
using Valdezo.Elements.Frame;
using Valdezo.Elements.Label;
using Valdezo.Elements.Legend;
using Valdezo.Utils.Serialization;
using Valdezo.Utils.HitTest;

using Valdezo.Charts;
using Valdezo.Data;
using Valdezo.Data.DataSet;
using Valdezo.Advanced;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing3D;

using Valdezo.Glib.Axis;
using Valdezo.Glib.Container;
using Valdezo.Glib.Container.Layout;
using Valdezo.Glib.Design;

using Valdezo.Glib.Design.Configuration;

using Valdezo.Glib.Styles;
using Valdezo.Utils.Debug;

namespace Valdezo
{
    public partial class ValdezoChartWeb : IStyleSerializer, ILayoutableControl, IDrawable, System.Web.UI.IPostBackEventHandler
    {
        #region Draw the web chart
        /// <summary>
        /// Paints the whole control onto g in control coordinates. Order matters: the frame is
        /// drawn first, then drawing is clipped to the frame's inner path for the backgrounds,
        /// chart, labels and legends, and the clip is removed again before the frame shadow. The
        /// state saved after the pre-render handler is restored at the end, so transforms and clips
        /// set here do not reach the post-render handler.
        /// </summary>
        public void Draw(Graphics g)
        {
            MDebug.Log(" (ValdezoChartWeb) Draw");
            // Reading DrawableArea runs DoFrameLayout, DoLabelLayout and DoLegendLayout, which
            // also set the bounds of the frame, labels and legends. This has to happen before any
            // of those elements is drawn further down.
            Rectangle chartArea = Rectangle.Round(this.DrawableArea);
            RectangleF childBound = LayoutUtils.GetBounds(this);

            // The pre-render handler draws between Save and Restore, so any transform, clip or
            // smoothing it leaves on g is undone before the chart is painted. The second Save
            // marks the state that is restored at the end of Draw.
            GraphicsState savedState = g.Save();
            this.OnChartPreRender(new ChartPaintEventArgs(g, chartArea));
            g.Restore(savedState);
            savedState = g.Save();

            // These assignments copy the control-level values into the chart object's style on
            // every draw, so values set on the control after the chart object was created still
            // take effect.
            this.BaseChartStyle.ChartType = Chart;

            this.BaseChartStyle.View = View;

            this.BaseChartStyle.ColorPalette.Alpha = SeriesPaletteAlpha;
            this.BaseChartStyle.ChartPalette = this.Palette;

            // Only with the custom palette are the chart's palette colors replaced, by an array
            // taken from SeriesCustomPalette; other palettes keep the chart's own colors.
            if (this.Palette == Palette.Custom)
            {
                this.BaseChartStyle.ColorPalette.Palettes =
                     this.SeriesCustomPalette.ToArray();
            }
            this.BaseChartStyle.EmptyDataPointStyle.Clone(this.EmptyDataPointStyle);
            this.BaseChartStyle.DataPointLabel.Clone(DataPointLabelStyle);

            //Generate the Primary legend items
            if (this.PrimaryLegend.Visible)
            {
                // Legend entries are taken from the chart on each draw: index 0 feeds the primary
                // legend and index 1 the secondary legend.
                this.PrimaryLegend.Items = this.currentChart.GetLegendItems(0).Items;
            }

            if (SecondaryLegend.Visible)
                this.SecondaryLegend.Items = this.currentChart.GetLegendItems(1).Items;

            // Round-cornered and image frames leave area outside the inner path, so the whole
            // control rectangle is filled with BackColor first. An unset BackColor becomes White
            // and is stored back into the property. HighSpeed smoothing is used only for this
            // fill, and the control's SmoothingMode is put back afterwards.
            if ((this.Frame != FrameType.None && valdezoFrame.RoundCorner.IsRound) ||
 valdezoFrame.isImageFrame())
            {
                if (this.BackColor.IsEmpty == true)
                    this.BackColor = Color.White;
                SolidBrush brush = new SolidBrush(this.BackColor);
                g.SmoothingMode = SmoothingMode.HighSpeed;
                g.FillRectangle(brush, childBound);
                brush.Dispose();
                g.SmoothingMode = this.SmoothingMode;
            }

            //Draw the frame
            if (Frame != FrameType.None)
            {
                MDebug.Log(" (ValdezoChartWeb) Draw->DrawFrame");
                valdezoFrame.Draw(g);
            }
            if (Frame != FrameType.None)
            {
                // From here until ResetClip, everything drawn is limited to the frame's inner
                // path.
                g.SetClip(valdezoFrame.GetInternalFramePath());
            }
            // Background fills receive the current request only at run time and only when a page
            // and request exist; labels and legends receive it only when visible. Any exception
            // thrown while reading Page or Request is swallowed, so drawing continues without it.
            try
            {
                if (this.Site == null || (this.Site != null && this.Site.DesignMode == false))
                {
                    if (this.Page != null && this.Page.Request != null)
                    {
                        Background.FillObjectWeb.Request = this.Page.Request;
                        InnerChartBackground.FillObjectWeb.Request = this.Page.Request;
                        if (PrimaryLabel.Visible)
                            PrimaryLabel.BackgroundObject.FillObjectWeb.Request = this.Page.Request;
                        if (SecondaryLabel.Visible)
                            SecondaryLabel.BackgroundObject.FillObjectWeb.Request = this.Page.Request;
                        if (PrimaryLegend.Visible)
                            PrimaryLegend.BackgroundObject.FillObjectWeb.Request = this.Page.Request;
                        if (SecondaryLegend.Visible)
                            SecondaryLegend.BackgroundObject.FillObjectWeb.Request = this.Page.Request;
                    }
                }
            }
            catch { }
            // The whole background is applied with the inner frame path whether or not a frame
            // type is set.
            Background.ApplyBackgroundStyle(g, this.valdezoFrame.GetInternalFramePath());

            // When currentChart is null, as it is after Dispose, a chart object is rebuilt from
            // the current Chart type before use.
            if (currentChart == null)
                UpdateChartType();
            ((ChartStyle)currentChart.Style).ChartType = this.Chart;

            currentChart.Location = chartArea.Location;
            currentChart.Size = chartArea.Size;

            // The chart draws in its own coordinates with its origin at the top-left corner of
            // chartArea. ResetTransform returns g to control coordinates for the labels and
            // legends, whose bounds the layout step set in control coordinates.
            g.TranslateTransform(chartArea.Location.X, chartArea.Location.Y);

            this.currentChart.BeginInit();
            this.currentChart.EndInit();
            // RenderToolTip later reads currentChart.ToolTip to build the image-map areas, so
            // tooltips are switched on when either a click handler or ChartToolTip needs them.
            if (this.DataPointClicked != null || this.ChartToolTip)
                this.currentChart.ToolTip.Active = true;

            currentChart.Draw(g, InnerChartBackground);
            g.ResetTransform();

            //Draw the primary label
            if (this.PrimaryLabel.Visible)
                this.primaryLabel.Draw(g);

            if (this.SecondaryLabel.Visible)
                this.secondaryLabel.Draw(g);

            //Draw the primary legend
            if (this.PrimaryLegend.Visible)
                this.primaryLegend.Draw(g);

            if (SecondaryLegend.Visible)
                this.secondaryLegend.Draw(g);

            // The clip is removed before the shadow so that the shadow can be drawn outside the
            // frame's inner path.
            if (this.Frame != FrameType.None)
            {
                g.ResetClip();
                MDebug.Log(" (ValdezoChartWeb) Draw->FrameShadow");
                valdezoFrame.DrawFrameShadow(g);
            }

            // This returns g to the state saved after the pre-render handler, so the post-render
            // handler sees neither the clip nor the translation used above.
            g.Restore(savedState);
            this.OnChartPostRender(new ChartPaintEventArgs(g, chartArea));
            MDebug.Log(" (ValdezoChartWeb) Draw->End");
        }

        #region Implement ILayoutControl member methods

        /// <summary>
        /// InternalX and InternalY keep the layout position in the location field; they are
        /// separate from the control's HTML attributes and are the origin of DrawableArea.
        /// </summary>
        [Browsable(false)]
        public float InternalY
        {
            get
            {
                return location.Y;
            }
            set
            {
                location.Y = value;
            }
        }
        [Browsable(false)]
        public float InternalX
        {
            get
            {
                return location.X;
            }
            set
            {
                location.X = value;
            }
        }
        /// <summary>
        /// The getter uses Unit.Value regardless of the unit type, so a Width of 50% reads as 50.
        /// The setter stores a pixel Unit built from the float.
        /// </summary>
        [Browsable(false)]
        public float InternalWidth
        {
            get
            {
                return (float)this.Width.Value;
            }
            set
            {
                this.Width = new Unit(value);
            }
        }

        /// <summary>
        /// Same as InternalWidth, for Height.
        /// </summary>
        [Browsable(false)]
        public float InternalHeight
        {
            get
            {
                return (float)this.Height.Value;
            }
            set
            {
                this.Height = new Unit(value);
            }
        }
        #endregion
        #endregion

        #region Render the Web chart.
        /// <summary>
        /// Render the output.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Adds click and image-map attributes to the img tag when IsRenderToolTip holds. The
            // UseMap value "#ImageMap" + Page.ClientID + ID has to match the map name written by
            // RenderToolTip, which is the same text without the '#'. The onclick postback passes
            // "OnClick", which RaisePostBackEvent returns on without raising anything.
            base.AddAttributesToRender(writer);
            if (IsRenderToolTip())
            {
                if (DataPointClicked != null)
                    writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.Page.GetPostBackEventReference(this, "OnClick"));

                writer.AddAttribute("UseMap", "#ImageMap" + this.Page.ClientID + this.ID, false);
            }

        }

        /// <summary>
        /// Saves a freshly drawn image to disk, points the img src at it, writes the img tag, and
        /// appends the image map when one is needed. The file location is chosen in two ways: in
        /// the designer a local folder path is used directly as the src, and at run time a web URL
        /// and its matching physical folder are worked out.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {

            //Configure the image file name.            
            if (this.Site != null && this.Site.DesignMode == true)
            {
                string imageDir = cm.GetChartConfiguration(true, "DesignTime_ImageTempDir");
                if (imageDir != null && imageDir.Trim().Length > 0 && Directory.Exists(imageDir))
                    this.imageFilename = imageDir + Regex.Replace(this.UniqueID.ToString(), ":", "_") + System.DateTime.Now.Ticks.ToString() + "." + GetImageExtension(ImageFormat);
                else
                    if (Valdezo.Glib.Design.Configuration.ConfigurationManager.WebTempDirectory.Trim().Length == 0)
                    this.imageFilename = Directory.GetCurrentDirectory() + "\\" + Regex.Replace(this.UniqueID.ToString(), ":", "_") + "." + GetImageExtension(ImageFormat);
                else
                    this.imageFilename =
                    Valdezo.Glib.Design.Configuration.ConfigurationManager.WebTempDirectory
                +
Regex.Replace(this.UniqueID.ToString(), ":", "_") + System.DateTime.Now.Ticks.ToString() + "." + GetImageExtension(ImageFormat);

                //Set the image path
                output.AddAttribute(HtmlTextWriterAttribute.Src, imageFilename);
            }
            else
            {
                //Generate the temporary image name in runtime.
                String imageName = Regex.Replace(this.UniqueID.ToString(), ":", "_") + System.DateTime.Now.Ticks.ToString() + "." + GetImageExtension(ImageFormat);
                // At run time the name is the UniqueID with ':' replaced by '_', then the tick
                // count, then the extension. For example, UniqueID "ctl00:Chart1" with PNG format
                // gives "ctl00_Chart1", then the ticks, then ".PNG". The URL comes from the
                // ImageTempUrl appSettings key, and its physical folder is that URL mapped through
                // Server.MapPath.
                String tmpUrl = FindImageTempUrl(this.Context);
                String tmpPath = this.Context.Server.MapPath(tmpUrl);

                //Check the port number
                String port = this.Page.Request.Url.Port.ToString();
                // The default HTTP port is left out of generated URLs: port 80 gives "", and port
                // 8080 gives ":8080".
                if (port.Equals("80"))
                    port = string.Empty;
                else
                    port = ":" + port;


                // Three sources are tried in order: the configured URL and its mapped folder,
                // which is created if missing; an existing ValdezoTemp folder at the site root;
                // and a ValdezoTemp folder under the application path, which is created if
                // missing.
                if (tmpUrl != null && tmpUrl.Trim().Length > 0 && tmpPath != null && tmpPath.Trim().Length > 0)
                {
                    //Specifiec temporary directory and url are retrieved from web.config.
                    if (!Directory.Exists(tmpPath))
                    {
                        try
                        {
                            Directory.CreateDirectory(tmpPath);
                        }
                        catch { }
                    }

                }
                else if (Directory.Exists(Page.Server.MapPath("//ValdezoTemp")) == true)
                {
                    // The site-root folder is used only when it already exists; its URL is built
                    // from the request scheme, host and port.
                    tmpUrl = this.Page.Request.Url.Scheme + "://" + this.Page.Request.Url.Host + port + "/ValdezoTemp";
                    tmpPath = Page.Server.MapPath("//ValdezoTemp") + "\\";
                }
                else
                {
                    //Default temp directory and url are generated at runtime.
                    tmpUrl = this.Page.Request.Url.Scheme + "://" + this.Page.Request.Url.Host + port + this.Page.Request.ApplicationPath + "/ValdezoTemp";
                    // The physical folder is the application's physical path plus ValdezoTemp.
                    // Folder creation errors are ignored, so a folder that cannot be created only
                    // shows up when Save fails below.
                    tmpPath = this.Page.Request.PhysicalApplicationPath + "ValdezoTemp";
                    if (!Directory.Exists(tmpPath))
                    {
                        try
                        {
                            Directory.CreateDirectory(tmpPath);
                        }
                        catch { }
                    }
                }

                // Joins folder and file name with exactly one backslash. For example,
                // "C:\site\ValdezoTemp" becomes "C:\site\ValdezoTemp\" + name, while a MapPath
                // result that already ends in '\' is used as it is.
                if (tmpPath[tmpPath.Length - 1].Equals('\\'))
                    this.imageFilename = tmpPath + imageName;
                else
                    this.imageFilename = tmpPath + "\\" + imageName;


                //Set the image path
                output.AddAttribute(HtmlTextWriterAttribute.Src, tmpUrl + "/" + imageName);
            }

            //Create a Image and redraw the image
            Unit width = this.Width;
            // The bitmap size is Width.Value and Height.Value truncated to int, so 450.9 becomes
            // 450. A zero or negative size makes the Bitmap constructor throw.
            System.Drawing.Image drawimage = new Bitmap((int)width.Value, (int)this.Height.Value);
            Graphics g = Graphics.FromImage(drawimage);

            this.Draw(g);

            //Save the image to the file
            try
            {
                // A failed save does not stop rendering. Instead, an HTML-encoded warning is
                // written to the output before the img tag.
                drawimage.Save(imageFilename, GetImageFormat(ImageFormat));
            }
            catch (Exception ex)
            {

                // The designer gets only the warning and the exception message. At run time,
                // request and path details follow, all HTML-encoded, to show where the file was
                // meant to go.
                if (this.Site != null && this.Site.DesignMode == true)
                {
                    output.WriteLine("<B><Font Color='red' > Warning : Incorrect directory permissions.(" + HttpUtility.HtmlEncode(imageFilename) + ") </Font></B><BR>");
                    output.WriteLine(HttpUtility.HtmlEncode(ex.Message));
                }
                else
                {
                    output.WriteLine("<B><Font Color='red' > Warning : Incorrect directory permissions.(" + HttpUtility.HtmlEncode(imageFilename) + ") </Font></B><BR>");
                    output.WriteLine(HttpUtility.HtmlEncode(ex.Message));


                    StringBuilder debugInfo = new StringBuilder();
                    debugInfo.Append("<BR>Generate Path: " + HttpUtility.HtmlEncode(imageFilename));
                    debugInfo.Append("<BR>Full Generate : " + HttpUtility.HtmlEncode(imageFilename));
                    debugInfo.Append("<BR>Url : http://" + HttpUtility.HtmlEncode(this.Page.Request.Url.Host) + "/ValdezoTemp");
                    debugInfo.Append("<BR>Application Path: " + HttpUtility.HtmlEncode(this.Page.Request.ApplicationPath));
                    debugInfo.Append("<BR>File Path: " + HttpUtility.HtmlEncode(this.Page.Request.FilePath));
                    debugInfo.Append("<BR>Current Exec Path: " + HttpUtility.HtmlEncode(this.Page.Request.CurrentExecutionFilePath));
                    debugInfo.Append("<BR>Path: " + HttpUtility.HtmlEncode(this.Page.Request.Path));
                    debugInfo.Append("<BR>Path Info " + HttpUtility.HtmlEncode(this.Page.Request.PathInfo));
                    debugInfo.Append("<BR>Physical App Path: " + HttpUtility.HtmlEncode(this.Page.Request.PhysicalApplicationPath));
                    debugInfo.Append("<BR>Physical Path: " + HttpUtility.HtmlEncode(this.Page.Request.PhysicalPath));
                    debugInfo.Append("<BR>User HostName: " + HttpUtility.HtmlEncode(this.Page.Request.UserHostName));
                    debugInfo.Append("<BR>AbsolutePath: " + HttpUtility.HtmlEncode(this.Page.Request.Url.AbsolutePath));
                    debugInfo.Append("<BR>AbsoluteUri: " + HttpUtility.HtmlEncode(this.Page.Request.Url.AbsoluteUri));
                    debugInfo.Append("<BR>Host: " + HttpUtility.HtmlEncode(this.Page.Request.Url.Host));
                    debugInfo.Append("<BR>Url.LocalPath: " + HttpUtility.HtmlEncode(this.Page.Request.Url.LocalPath));
                    debugInfo.Append("<BR>Map Root: " + HttpUtility.HtmlEncode(this.Page.Server.MapPath("//")));
                    debugInfo.Append("<BR>Map Temp: " + HttpUtility.HtmlEncode(this.Page.Server.MapPath("//ValdezoTemp")));
                    output.WriteLine(debugInfo.ToString());

                }
            }

            g.Dispose();
            drawimage.Dispose();

            // base.Render writes the img tag, which takes the pending Src attribute added above
            // and the attributes from AddAttributesToRender. The map is written after the img tag.
            base.Render(output);

            if (IsRenderToolTip())
            {
                RenderToolTip(output);
            }
        }

        /// <summary>
        /// Searches the list of tags for the URL path to use when generating temporary files.
        /// </summary>
        private static String FindImageTempUrl(HttpContext context)
        {
            // Reads the ImageTempUrl key from the appSettings configuration section. It returns an
            // empty string when the context, the section or the key is missing, and Render treats
            // an empty result as not configured.
            if (context != null)
            {
                NameValueCollection appSettings = (NameValueCollection)context.GetConfig(ConfigName);
                if (appSettings != null)
                {
                    String tmpUrl = appSettings[TempUrlKey];
                    if (tmpUrl != null)
                    {
                        return tmpUrl;
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Searches the list of tags for the physical URL path to use when generating temporary files.
        /// </summary>
        private static String FindImageTempPhysicalPath(HttpContext context)
        {
            // Same lookup as FindImageTempUrl, using the ImageTempPhysicalPath key.
            if (context != null)
            {
                NameValueCollection appSettings = (NameValueCollection)context.GetConfig(ConfigName);
                if (appSettings != null)
                {
                    String tmpPath = appSettings[TempPathKey];
                    if (tmpPath != null)
                    {
                        return tmpPath;
                    }
                }
            }
            return String.Empty;
        }
        #endregion

        #region GetChart Methods
        /// <summary>
        /// return the current imagebuffer(.NET Image class)
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Image GetChart()
        {
            //Create a Image and redraw the image
            lock (this)
            {
                // Drawing happens under a lock on the control. The caller owns the returned Bitmap
                // and must dispose it; only the Graphics is disposed here.
                Unit width = this.Width;
                System.Drawing.Image image = new Bitmap((int)width.Value, (int)this.Height.Value);
                Graphics g = Graphics.FromImage(image);
                this.Draw(g);
                g.Dispose();
                return image;
            }
        }

        /// <summary>
        /// Initialize the chart and generate the image to a stream
        /// </summary>
        public void GetChart(System.IO.Stream outStream)
        {
            //Create a Image and redraw the image
            Unit width = this.Width;
            // Writes the image in the format chosen by ImageFormat. The stream is written to but
            // not closed here.
            System.Drawing.Image image = new Bitmap((int)width.Value, (int)this.Height.Value);
            Graphics g = Graphics.FromImage(image);
            this.Draw(g);

            image.Save(outStream, GetImageFormat(ImageFormat));

            //Clean up
            g.Dispose();
            image.Dispose();
        }

        /// <summary>
        /// Draw to the response output stream   
        /// </summary>
        public void GetChart(System.Web.HttpResponse response)
        {
            Unit width = this.Width;
            System.Drawing.Image image = new Bitmap((int)width.Value, (int)this.Height.Value);
            Graphics g = Graphics.FromImage(image);
            this.Draw(g);

            // This overload always sends JPEG, whatever ImageFormat is set to, and sets the
            // content type to match.
            response.ContentType = "Image/Jpeg";
            image.Save(response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);

            //Clean up
            g.Dispose();
            image.Dispose();
        }

        /// <summary>
        /// Draw to the response output stream with specified size
        /// </summary>
        public void GetChart(System.Web.HttpResponse response, Size size)
        {
            // The requested size is stored into Width and Height, so it stays in effect for later
            // renders and layouts, not just for this image.
            this.Width = new Unit(size.Width);
            this.Height = new Unit(size.Height);

            System.Drawing.Image image = new Bitmap(size.Width, size.Height);
            Graphics g = Graphics.FromImage(image);
            this.Draw(g);

            response.ContentType = "Image/Jpeg";
            image.Save(response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);

            //Clean up
            g.Dispose();
            image.Dispose();

        }
        #endregion

        #region Generate the tool tip

        /// <summary>
        /// Determine if use tooltip map area or not.
        /// </summary>
        private bool IsRenderToolTip()
        {
            // An image map is needed when chart tooltips, primary-legend tooltips or a
            // DataPointClicked handler are in use.
            return (ChartToolTip || this.PrimaryLegend.ToolTip || DataPointClicked != null) ;
        }
        /// <summary>
        /// Generate the tooltip map data.
        /// More information see the class of HitTestInfo
        /// </summary>
        private void RenderToolTip(HtmlTextWriter writer)
        {
            // The name must match the UseMap value written in AddAttributesToRender (without the
            // '#').
            writer.AddAttribute(HtmlTextWriterAttribute.Name, "ImageMap" + this.Page.ClientID + this.ID);
            writer.RenderBeginTag(HtmlTextWriterTag.Map);

            // The primary label becomes a rectangle area with its text as the title and no
            // postback link.
            if (PrimaryLabel.Visible) //Render Primary Label
            {
                MakeAreaTag(writer, "rectangle",
                        LayoutUtils.GetImageMapBounds(primaryLabel),
                        string.Empty,
                        this.PrimaryLabel.Text);
            }
            // Chart areas are polygons offset by currentChart.Location, because Draw painted the
            // chart translated by that point. With both a click handler and ChartToolTip, each
            // area gets a postback link and a title. With only a handler, it gets a link and an
            // empty title. With only tooltips, it gets a title and no link.
            if (this.currentChart.ToolTip != null)
            {
                int ntooltip = this.currentChart.ToolTip.Count;
                if (DataPointClicked != null & ChartToolTip)
                {
                    for (int i = 0; i < ntooltip; i++)
                    {
                        MakeAreaTag(writer, "poly",
                        GraphicsUtil.GetImageMapPolygon(currentChart.Location, currentChart.ToolTip[i].Path),
                        "DataPoint" + currentChart.ToolTip[i].SaveToString(),
                        currentChart.ToolTip[i].ToString());
                    }
                }
                else
                    if (DataPointClicked != null)
                    {
                        for (int i = 0; i < ntooltip; i++)
                        {
                            MakeAreaTag(writer, "poly",
                            GraphicsUtil.GetImageMapPolygon(currentChart.Location, currentChart.ToolTip[i].Path),
                           "DataPoint" + currentChart.ToolTip[i].SaveToString(),
                            string.Empty);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ntooltip; i++)
                        {
                            MakeAreaTag(writer, "poly",
                            GraphicsUtil.GetImageMapPolygon(currentChart.Location, currentChart.ToolTip[i].Path),
                            string.Empty,
                            currentChart.ToolTip[i].ToString());
                        }
                    }
            }

            if (PrimaryLegend.ToolTip)
            {
                int ntooltip = this.primaryLegend.LegendToolTip.Count;
                // Legend paths are used with a zero offset, because legends are drawn without the
                // translation that Draw applies to the chart.
                PointF loc = new Point(0, 0);
                for (int i = 0; i < ntooltip; i++)
                {
                    MakeAreaTag(writer, "poly",
                    GraphicsUtil.GetImageMapPolygon(loc, primaryLegend.LegendToolTip[i].Path),
                    string.Empty,
                    primaryLegend.LegendToolTip[i].ToolTip);
                }
            }
            writer.RenderEndTag();
        }
        /// <summary>
        /// Render the area element
        /// </summary>
        private void MakeAreaTag(HtmlTextWriter writer, string shape, string coords, string eventArgs, string title)
        {
            // The shape value is written unencoded. A postback href is added only when eventArgs
            // is not blank, so tooltip-only areas do not post back. A title is always written,
            // even when it is empty.
            writer.AddAttribute("shape", shape, false);
            writer.AddAttribute("coords", coords);
            if (eventArgs.Trim().Length != 0)
                writer.AddAttribute(HtmlTextWriterAttribute.Href,
                    Page.GetPostBackClientHyperlink(this, eventArgs));
            writer.AddAttribute(HtmlTextWriterAttribute.Title, title);
            writer.RenderBeginTag("area");
            writer.RenderEndTag();
        }

        #endregion

        #region Implement the IPostBackEventHandler Members

        #region IValdezoChart Members

        /// <summary>
        /// Get or set the value indicates whether generate the image or not.
        /// </summary>
        /// <value></value>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
         NotifyParentProperty(true)]
        public bool Dirty
        {
            get
            {
                return dirty;
            }
            set
            {
                dirty = value;
            }
        }
        #endregion

        /// <summary>
        /// Only data-point arguments raise an event. Null or empty arguments, the four label and
        /// legend names, and "OnClick" from the img tag all return without doing anything.
        /// </summary>
        void System.Web.UI.IPostBackEventHandler.RaisePostBackEvent(string eventArg)
        {
            if (eventArg == null || eventArg.Equals(string.Empty))
                return;

            if (eventArg.Equals("PrimaryLegend") == true)
                return;
            if (eventArg.Equals("SecondaryLegend") == true)
                return;
            if (eventArg.Equals("PrimaryLabel") == true)
                return;
            if (eventArg.Equals("SecondaryLabel") == true)
                return;

            if (eventArg.Equals("OnClick") == false)
            {
                // The argument is expected to be "DataPoint" followed by the serialized
                // HitTestInfo starting at the first '{', as MakeAreaTag builds it. For example,
                // "DataPoint{...}" splits into the prefix "DataPoint" and "{...}", which is loaded
                // into a new HitTestInfo.
                int start = eventArg.IndexOf("{");
                string subString = eventArg.Substring(0, start);
                if (subString.Equals("DataPoint"))
                {
                    HitTestInfo info = new HitTestInfo();
                    info.LoadFromString(eventArg.Substring(start));
                    this.OnDataPointClick(new HitTestEventArgs(info));
                }
            }
        }
        #endregion

        #region ValdezoChartWeb Event handle

        /// <summary>
        /// Raises the ChartPreRender event.
        /// </summary>
        private void OnChartPreRender(ChartPaintEventArgs e)
        {

            // Each of these raisers calls the event only when at least one handler is attached.
            if (ChartPreRender != null)
                ChartPreRender(this, e);
        }

        /// <summary>
        /// Raises the ChartPostRender event.
        /// </summary>
        private void OnChartPostRender(ChartPaintEventArgs e)
        {

            if (ChartPostRender != null)
                ChartPostRender(this, e);
        }

        /// <summary>
        /// Raises the DataPointClicked event.
        /// </summary>
        private void OnDataPointClick(HitTestEventArgs e)
        {

            if (DataPointClicked != null)
                DataPointClicked(this, e);
        }

        /// <summary>
        /// Process the event when the primary label changed.
        /// </summary>
        private void PrimaryLabel_StyleChanged(object sender, EventArgs e)
        {
            // Replaces the primary label style with the sender's style. Because of the `as` cast,
            // a style that is not a ValdezoLabelStyleWeb sets null. The event is then passed up to
            // parent controls.
            PrimaryLabel = ((IValdezoLabel)sender).Style as ValdezoLabelStyleWeb;
            this.RaiseBubbleEvent(this, e);
        }

        /// <summary>
        /// Process the event  when the data layout changed.
        /// </summary>
        private void ValdezoDataLayout_Changed(object sender, EventArgs e)
        {
            // Keeps the chart object pointing at the control's current data layout whenever that
            // layout reports a change.
            currentChart.ChartDataLayout = dataLayout;
        }

        private Hashtable VisualControls
        {
            get
            {
                // Created on first use, so InitializeComponent can add elements through this
                // property.
                if (visualControls == null)
                    visualControls = new Hashtable();
                return visualControls;
            }
        }

        RectangleF DrawableArea
        {
            get
            {
                // Starts from the control's own rectangle, for example (0, 0, 450, 340), and
                // narrows it three times: first by the frame, then by the labels, then by the
                // legends. What remains is the area given to the chart.
                RectangleF rectangle = new RectangleF(this.InternalX, this.InternalY, this.InternalWidth, this.InternalHeight);
                rectangle = DoFrameLayout(rectangle);
                rectangle = DoLabelLayout(rectangle);
                rectangle = DoLegendLayout(rectangle);
                return rectangle;
            }
        }

        /// <summary>
        /// Set the legend size.
        /// </summary>
        /// <param name="input"></param>        
        private RectangleF DoLegendLayout(RectangleF input)
        {
            // The primary legend is placed within the full input rectangle, and the secondary
            // legend within the space the primary one leaves. A legend with Custom dock position
            // is placed but takes no space away, so the chart area can overlap it. With the
            // defaults, the primary legend sits on the left and the secondary legend on the right.
            RectangleF inputRect = new RectangleF(input.X, input.Y, input.Width, input.Height);
            RectangleF primaryRect, secondaryRect;
            if (this.PrimaryLegend.Visible == true)
            {
                primaryRect = new Rectangle(this.PrimaryLegend.Location, this.PrimaryLegend.Size);
                primaryRect = LayoutUtils.GetControlDockStyleBound(input, PrimaryLegend.Location, PrimaryLegend.Size, PrimaryLegend.DockPosition);
                LayoutUtils.SetBounds(primaryLegend, primaryRect);

                if (this.PrimaryLegend.DockPosition != Position.Custom)
                    inputRect = LayoutUtils.GetContolFreeSpace(input, primaryRect);
            }
            if (this.SecondaryLegend.Visible == true)
            {
                secondaryRect = new Rectangle(this.SecondaryLegend.Location, this.SecondaryLegend.Size);
                secondaryRect = LayoutUtils.GetControlDockStyleBound(inputRect, SecondaryLegend.Location, SecondaryLegend.Size, SecondaryLegend.DockPosition);
                LayoutUtils.SetBounds(secondaryLegend, secondaryRect);

                if (this.SecondaryLegend.DockPosition != Position.Custom)
                    inputRect = LayoutUtils.GetContolFreeSpace(inputRect, secondaryRect);
            }

            return inputRect;
        }

        /// <summary>
        /// Set the label size.
        /// Primary label subtract from the total drawing area, then the Secondary label will be subtracted from it
        /// </summary>
        /// <param name="input"></param>        
        private RectangleF DoLabelLayout(RectangleF input)
        {

            // Works like DoLegendLayout: the primary label is placed in the full input, and the
            // secondary label in what the primary label leaves. Custom-docked labels do not reduce
            // the space.
            RectangleF inputRect = new RectangleF(input.X, input.Y, input.Width, input.Height);
            RectangleF primaryRect, secondaryRect;
            if (this.PrimaryLabel.Visible == true)
            {
                primaryRect = new Rectangle(this.PrimaryLabel.Location, this.PrimaryLabel.Size);
                primaryRect = LayoutUtils.GetControlDockStyleBound(input, this.PrimaryLabel.Location, this.PrimaryLabel.Size, this.PrimaryLabel.DockPosition);
                LayoutUtils.SetBounds(primaryLabel, primaryRect);

                if (this.PrimaryLabel.DockPosition != Position.Custom)
                    inputRect = LayoutUtils.GetContolFreeSpace(input, primaryRect);
            }

            if (this.SecondaryLabel.Visible == true)
            {
                secondaryRect = new Rectangle(SecondaryLabel.Location, SecondaryLabel.Size);
                secondaryRect = LayoutUtils.GetControlDockStyleBound(inputRect, SecondaryLabel.Location, SecondaryLabel.Size, SecondaryLabel.DockPosition);
                LayoutUtils.SetBounds(secondaryLabel, secondaryRect);

                if (this.SecondaryLabel.DockPosition != Position.Custom)
                    inputRect = LayoutUtils.GetContolFreeSpace(inputRect, secondaryRect);
            }

            return inputRect;
        }

        /// <summary>
        /// Determines the frame size.
        /// </summary>
        private RectangleF DoFrameLayout(RectangleF input)
        {
            // The frame is always given the whole input rectangle. With a frame type set, its
            // inner bound is used. Without one, the rectangle is inset by BorderWidth on each
            // side, so (0, 0, 450, 340) with a 2 px border becomes (2, 2, 446, 336). The result is
            // then shrunk by spaceControlFactor on every side.
            LayoutUtils.SetBounds(valdezoFrame, input);
            float borderWidth = this.background.BorderObject.BorderWidth;
            RectangleF innerRect;
            if (Frame.Equals(FrameType.None) != true)
            {
                innerRect = valdezoFrame.GetInternalFrameBound();
            }
            else
                innerRect = new RectangleF(input.X + (float)BorderWidth.Value, input.Y + (float)BorderWidth.Value,
                   input.Width - (float)(BorderWidth.Value * 2), input.Height - (float)(BorderWidth.Value * 2));

            innerRect.Inflate(-spaceControlFactor, -spaceControlFactor);
            return innerRect;
        }

        #endregion       
    }
}
