/*
 * Stores the rotation angles, zoom and rotate key of a real-3D chart. It raises ValueChanged only
 * when a property actually changes, and saves or restores the angles and zoom as a keyed table and
 * XML child elements. The public Zoom property reads and writes cameraView, while the zoom field
 * is a base value fixed by the constructors. RealCamera returns their sum.
 */
using System;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;
using Valdezo.Glib.Design;
using Valdezo.Glib.Styles;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Design.UIEditors;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Utils.Debug;
using Valdezo.Utils.Serialization;
using Valdezo.Elements.Frame;

namespace Valdezo.Glib.Drawing
{	
	/// <summary>
	/// View settings (rotation and zoom) of a Real3D chart.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Editor(typeof(ScrollBarUIEditor), typeof(UITypeEditor))]
	public class Real3DView : IStyleSerializer
	{
        #region private class
        /// <summary>
        /// zoom is the constructor's base depth and cameraView the adjustable part exposed as Zoom.
        /// dirty is never changed by this class itself.
        /// </summary>
        private int hRotate;
		private int vRotate;
		private int zoom;
		private int cameraView;
		private Keys real3DKeyRotate;
		private bool dirty;   

		#endregion
        /// <summary>
        /// Set to 18 by both constructors.
        /// </summary>
        public int z;

        #region Events
        /// <summary>
        /// Uses the same compare-and-retry update as the collection events, so concurrent
        /// subscribers are not lost.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add
            {
                EventHandler handler;
                EventHandler comparand;
                do
                {
                    comparand = valueChangedHandler;
                    handler = (EventHandler)(Delegate.Combine(comparand, value));
                }
                while (!ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref valueChangedHandler, handler, comparand), comparand));
            }
            remove
            {
                EventHandler handler;
                EventHandler comparand;
                do
                {
                    comparand = valueChangedHandler;
                    handler = (EventHandler)(Delegate.Remove(comparand, value));
                }
                while (!ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref valueChangedHandler, handler, comparand), comparand));
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// cameraView starts at 0, so RealCamera starts at 20.
        /// </summary>
        public Real3DView()
		{
            real3DKeyRotate = Keys.Alt;
			hRotate = -30;
			vRotate = 45;
			zoom = 20;
			z = 18;
            this.xmlname = "Real3DView";
		}

		/// <summary>
		/// The third argument becomes the base depth and not Zoom. For example, (10, 20, 5) gives
		/// RealCamera 5 until Zoom is set.
		/// </summary>
		public Real3DView( int horizontal, int vertical, int zoom)
		{
            real3DKeyRotate = Keys.Alt;
			hRotate = horizontal;
			vRotate = vertical;
			this.zoom = zoom;
			z = 18;
            this.xmlname = "Real3DView";
		}
		#endregion
		#region public Properties

		#region Include serializeable
		[DesignOnly(true), Browsable(false)]
		[Description("Indicate the keyboard code for control view of a Real3D")]
		[DefaultValue(Keys.Alt)]
		public Keys KeyControl
		{
			get{ return this.real3DKeyRotate; }
			set
			{ 
				if(real3DKeyRotate != value)
				{
					real3DKeyRotate = value; 
					Value_Changed(EventArgs.Empty);
				}
			}
		}
		
		
		[DefaultValue(45)]
		[Description("Determines how horizontal angle for view of a Real3D.")]
		[NotifyParentProperty(true)]
		public int Horizontal_Rotate
		{
			get{ return hRotate; }
			set
			{
				if(hRotate != value)
				{
					hRotate = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		[DefaultValue(-30)]
		[Description("Determines how vertical angle for view of a Real3D.")]
		[NotifyParentProperty(true)]
		public int Vertical_Rotate
		{
			get{ return vRotate; }
			set
			{
				if(vRotate != value)
				{
					vRotate = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// With the default base of 20, setting Zoom to 10 makes RealCamera 30.
		/// </summary>
		[Description("Determines how depth for view of a Real3D.")]
		[NotifyParentProperty(true)]
		public int Zoom
		{
			get{ return cameraView; }
			set
			{
				if(cameraView != value)
				{
					cameraView = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}
		#endregion

		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Dirty
		{
			get{ return dirty; }
			set{ dirty = value; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[NotifyParentProperty(true)]
		public int RealCamera
		{
			// Computed on every read and never stored.
			get{ return zoom + cameraView; }
		}
		#endregion
		#region private Methods
		/// <summary>
		/// True for angles from -180 to 180 inclusive.
		/// </summary>
		private bool CheckAngle(float arg)
		{
			return arg >= -180 && arg <= 180;
		}
		#endregion

		#region events
        private void Value_Changed(EventArgs e)
        {
            if (this.valueChangedHandler != null)
                this.valueChangedHandler(this, e);
        }
        #endregion

        #region Implement IStyleSerializeable
        /// <summary>
        /// Zoom saves only the cameraView part, not RealCamera, so RetrieveXmlStyle restores the
        /// same split.
        /// </summary>
        public IDictionary GenerateXmlStyle()
        {
            Hashtable hashtable = new Hashtable();
            hashtable.Add("Name", XmlName);
            hashtable.Add("Type", this.GetType());
            hashtable.Add("Horizontal_Rotate", Horizontal_Rotate);
            hashtable.Add("Vertical_Rotate", Vertical_Rotate);
            hashtable.Add("Zoom", Zoom);
            return hashtable;
        }

        /// <summary>
        /// Values are assigned through the properties, so each changed one raises ValueChanged. A
        /// missing element or non-integer text lands in the catch and returns false. Values already
        /// assigned stay: if Vertical_Rotate is missing, Horizontal_Rotate is already applied.
        /// </summary>
        public bool RetrieveXmlStyle(System.Xml.XmlNode xmlDoc)
        {
            try
            {
                this.Horizontal_Rotate = int.Parse(xmlDoc["Horizontal_Rotate"].InnerXml);
                this.Vertical_Rotate = int.Parse(xmlDoc["Vertical_Rotate"].InnerXml);
                this.Zoom = int.Parse(xmlDoc["Zoom"].InnerXml);
                return true;
            }
            catch
            {
                return false;	// Retrieve failed
            }
        }
        private string xmlname;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string XmlName
        {
            get { return xmlname; }
            set { xmlname = value; }
        }
        /// <summary>
        /// Stored for callers and not read by this class.
        /// </summary>
        private object[] ignoreNode = null;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object[] IgnoreNode
        {
            get { return ignoreNode; }
            set { ignoreNode = value; }
        }
        #endregion

        #region privates
        private EventHandler valueChangedHandler;
        #endregion

    }
}
