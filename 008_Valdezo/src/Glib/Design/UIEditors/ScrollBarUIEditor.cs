/*
 * Edits a Real3DView in a drop-down holding three track bars and a rotating cube preview.
 * EditValue builds ScrollBarUI and blocks in DropDownControl until the drop-down closes. While it
 * is open, track-bar scrolling writes straight into the chart's Real3DSetting, and value changes
 * refresh the text boxes and preview. The OK button raises ValueChanged, which this editor handles
 * by closing the drop-down, then it flips Dirty and reports a component change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing3D;

namespace Valdezo.Glib.Design.UIEditors
{
	public class ScrollBarUIEditor:UITypeEditor
	{
		/// <summary>
		/// Kept as a field so the ValueChanged handler can close the drop-down that EditValue
		/// opened.
		/// </summary>
		private IWindowsFormsEditorService edSvc;
		private System.ComponentModel.Design.IComponentChangeService changeService;
		private ScrollBarUI editorControl;

		public override object EditValue(ITypeDescriptorContext context , IServiceProvider provider  , object value)
		{
			// Without a context instance or a provider, the value is returned untouched.
			if(context != null && context.Instance != null&&provider != null)
			{
				edSvc  =  (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService))  ;
				if (edSvc != null)
				{
					Real3DView real3D = value as Real3DView  ;
					changeService = (System.ComponentModel.Design.IComponentChangeService)
						provider.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)); 
					// context.Instance must be an IValdezoChart, otherwise this cast throws
					// InvalidCastException.
					editorControl = new ScrollBarUI((IValdezoChart)context.Instance ,
						real3D.Horizontal_Rotate ,
						real3D.Vertical_Rotate ,
						real3D.Zoom)  ;
					editorControl.ValueChanged += new EventHandler(ValueChanged)  ;
					// Setting each track value fires its ValueChanged and refreshes the preview.
					// Programmatic changes raise no Scroll, so the chart is not written yet.
					editorControl.Horizontal = real3D.Horizontal_Rotate  ;
					editorControl.Vertical = real3D.Vertical_Rotate  ;
					editorControl.Zoom = real3D.Zoom  ;
					editorControl.RealZoom = real3D.z  ;
					// Blocks until CloseDropDown is called or the user dismisses the drop-down.
					edSvc.DropDownControl(editorControl)  ;
					editorControl.Dispose()  ;
					// Dirty is toggled, not set, so its value alternates on every completed edit.
					real3D.Dirty = !real3D.Dirty  ;
					// Old and new value are the same instance, and the member is null.
					if (changeService != null)
					changeService.OnComponentChanged(context.Instance  , 
						null  , 
						real3D  , 
						real3D)  ;	

					return real3D  ;
				}
				else
					return value  ;
			}
			else
				return value  ;
		}


		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if(context != null&&context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown  ;
			}
			return base.GetEditStyle (context);
		}
		/// <summary>
		/// Invoked by the OK button; any exception is shown as its stack trace in a message box.
		/// </summary>
		private void ValueChanged(object sender , EventArgs e) 
		{
			try
			{
				if (edSvc != null)
				{
					edSvc.CloseDropDown()  ;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.StackTrace)  ;
			}
		}
	}

	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	internal class ScrollBarUI : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel previewPanel;
		private System.Windows.Forms.TrackBar horizontalTrack;
		private System.Windows.Forms.TextBox horizontalText;
		private System.Windows.Forms.TextBox verticalText;
		private System.Windows.Forms.TrackBar verticalTrack;
		private System.Windows.Forms.TextBox zoomText;
		private System.Windows.Forms.TrackBar zoomTrack;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// g3D draws into the preview panel; length stays 150x150 and zoom holds RealZoom, separate
		/// from the zoom track.
		/// </summary>
		private Graphics3D g3D ;
		private Object3D previewBox  ;
		private SizeF length  ;
		private int zoom  ;
        private IValdezoChart owner  ;
		private System.Windows.Forms.Button resetButton;
		private System.Windows.Forms.Button okButton;
		/// <summary>
		/// True only during construction, so OnTracking writes nothing to the chart then.
		/// </summary>
		private bool onInit  ;
		/// <summary>
		/// Values restored by the Reset button.
		/// </summary>
		private int oldHorizontal , oldVertical , oldZoom  ;
		event EventHandler valueChangedHandler;
		public event EventHandler ValueChanged {
			add {valueChangedHandler = (EventHandler)System.Delegate.Combine(valueChangedHandler ,value);}
			remove {valueChangedHandler = (EventHandler)System.Delegate.Remove (valueChangedHandler ,value);}
		}
		/// <summary>
		/// The angle and zoom parameters are stored only as Reset values; the track bars are set
		/// afterwards by the caller.
		/// </summary>
		public ScrollBarUI(IValdezoChart mchart , int horizontal , int vertical , int zoom)
		{
			onInit = true  ;
			owner = mchart  ;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must run before any OnValueChanged call, because that method uses g3D.
			Init3D(previewPanel.ClientRectangle)  ;
			oldHorizontal = horizontal  ;
			oldVertical = vertical  ;
			oldZoom  = zoom  ;
			onInit = false  ;
			// Fills the text boxes and replaces the transform built by Init3D.
			OnValueChanged()  ;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.previewPanel = new System.Windows.Forms.Panel();
            this.horizontalTrack = new System.Windows.Forms.TrackBar();
            this.horizontalText = new System.Windows.Forms.TextBox();
            this.verticalText = new System.Windows.Forms.TextBox();
            this.verticalTrack = new System.Windows.Forms.TrackBar();
            this.zoomText = new System.Windows.Forms.TextBox();
            this.zoomTrack = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.resetButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.horizontalTrack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.verticalTrack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomTrack)).BeginInit();
            this.SuspendLayout();
            // 
            // previewPanel
            // 
            this.previewPanel.BackColor = System.Drawing.Color.Snow;
            this.previewPanel.Location = new System.Drawing.Point(8, 24);
            this.previewPanel.Name = "previewPanel";
            this.previewPanel.Size = new System.Drawing.Size(112, 112);
            this.previewPanel.TabIndex = 0;
            this.previewPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.previewPanel_Paint);
            // 
            // horizontalTrack
            // 
            this.horizontalTrack.AutoSize = false;
            this.horizontalTrack.LargeChange = 10;
            this.horizontalTrack.Location = new System.Drawing.Point(120, 24);
            this.horizontalTrack.Maximum = 180;
            this.horizontalTrack.Minimum = -180;
            this.horizontalTrack.Name = "horizontalTrack";
            this.horizontalTrack.Size = new System.Drawing.Size(128, 42);
            this.horizontalTrack.TabIndex = 1;
            this.horizontalTrack.TickFrequency = 30;
            this.horizontalTrack.ValueChanged += new System.EventHandler(this.horizontalTrack_ValueChanged);
            this.horizontalTrack.Scroll += new System.EventHandler(this.horizontalTrack_Scroll);
            // 
            // horizontalText
            // 
            this.horizontalText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.horizontalText.Location = new System.Drawing.Point(248, 24);
            this.horizontalText.Name = "horizontalText";
            this.horizontalText.Size = new System.Drawing.Size(32, 20);
            this.horizontalText.TabIndex = 2;
            this.horizontalText.Text = "";
            // 
            // verticalText
            // 
            this.verticalText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.verticalText.Location = new System.Drawing.Point(248, 64);
            this.verticalText.Name = "verticalText";
            this.verticalText.Size = new System.Drawing.Size(32, 20);
            this.verticalText.TabIndex = 4;
            this.verticalText.Text = "";
            // 
            // verticalTrack
            // 
            this.verticalTrack.AutoSize = false;
            this.verticalTrack.LargeChange = 10;
            this.verticalTrack.Location = new System.Drawing.Point(120, 64);
            this.verticalTrack.Maximum = 180;
            this.verticalTrack.Minimum = -180;
            this.verticalTrack.Name = "verticalTrack";
            this.verticalTrack.Size = new System.Drawing.Size(128, 42);
            this.verticalTrack.TabIndex = 3;
            this.verticalTrack.TickFrequency = 30;
            this.verticalTrack.ValueChanged += new System.EventHandler(this.verticalTrack_ValueChanged);
            this.verticalTrack.Scroll += new System.EventHandler(this.verticalTrack_Scroll);
            // 
            // zoomText
            // 
            this.zoomText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.zoomText.Location = new System.Drawing.Point(248, 104);
            this.zoomText.Name = "zoomText";
            this.zoomText.Size = new System.Drawing.Size(32, 20);
            this.zoomText.TabIndex = 6;
            this.zoomText.Text = "";
            // 
            // zoomTrack
            // 
            this.zoomTrack.AutoSize = false;
            this.zoomTrack.LargeChange = 2;
            this.zoomTrack.Location = new System.Drawing.Point(120, 104);
            this.zoomTrack.Maximum = 40;
            this.zoomTrack.Minimum = -20;
            this.zoomTrack.Name = "zoomTrack";
            this.zoomTrack.Size = new System.Drawing.Size(128, 42);
            this.zoomTrack.TabIndex = 5;
            this.zoomTrack.TickFrequency = 2;
            this.zoomTrack.ValueChanged += new System.EventHandler(this.zoomTrack_ValueChanged);
            this.zoomTrack.Scroll += new System.EventHandler(this.zoomTrack_Scroll);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label1.Location = new System.Drawing.Point(128, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 7;
            this.label1.Text = "Horizontal";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label2.Location = new System.Drawing.Point(128, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 8);
            this.label2.TabIndex = 8;
            this.label2.Text = "Vertical";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label3.Location = new System.Drawing.Point(128, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(42, 8);
            this.label3.TabIndex = 9;
            this.label3.Text = "Zoom";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Preview";
            // 
            // resetButton
            // 
            this.resetButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.resetButton.Location = new System.Drawing.Point(216, 144);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(64, 24);
            this.resetButton.TabIndex = 11;
            this.resetButton.Text = "Reset";
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // okButton
            // 
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okButton.Location = new System.Drawing.Point(144, 144);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(64, 24);
            this.okButton.TabIndex = 12;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // ScrollBarUI
            // 
            this.BackColor = System.Drawing.Color.SlateGray;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.okButton,
                                                                          this.resetButton,
                                                                          this.label4,
                                                                          this.label3,
                                                                          this.label2,
                                                                          this.label1,
                                                                          this.zoomText,
                                                                          this.zoomTrack,
                                                                          this.verticalText,
                                                                          this.verticalTrack,
                                                                          this.horizontalText,
                                                                          this.horizontalTrack,
                                                                          this.previewPanel});
            this.Name = "ScrollBarUI";
            this.Size = new System.Drawing.Size(288, 176);
            ((System.ComponentModel.ISupportInitialize)(this.horizontalTrack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.verticalTrack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomTrack)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion

		private void horizontalTrack_ValueChanged(object sender , EventArgs e)
		{
			OnValueChanged()  ;
		}

		private void verticalTrack_ValueChanged(object sender , EventArgs e)
		{
			OnValueChanged()  ;
		}

		private void zoomTrack_ValueChanged(object sender , EventArgs e)
		{
			OnValueChanged()  ;
		}

		private void horizontalTrack_Scroll(object sender , EventArgs e)
		{
			OnTracking()  ;
		}

		private void verticalTrack_Scroll(object sender , EventArgs e)
		{
			OnTracking()  ;
		}

		private void zoomTrack_Scroll(object sender , EventArgs e)
		{
			OnTracking()  ;
		}
		
		/// <summary>
		/// Setting the tracks refreshes the preview, and OnTracking then pushes the restored values
		/// to the chart.
		/// </summary>
		private void resetButton_Click(object sender , EventArgs e)
		{
			Horizontal = oldHorizontal  ;
			Vertical = oldVertical  ;
			Zoom = oldZoom  ;
			OnTracking()  ;
		}

		private void okButton_Click(object sender , EventArgs e) 
		{
			if (valueChangedHandler != null)
				valueChangedHandler(this , EventArgs.Empty)  ;
		}

		/// <summary>
		/// TrackBar.Value throws ArgumentOutOfRangeException outside -180..180 (-20..40 for Zoom).
		/// </summary>
		public int Horizontal
		{
			get
			{
				return horizontalTrack.Value  ;
			}
			set
			{
				horizontalTrack.Value = value  ;
			}
		}
		public int Vertical
		{
			get
			{
				return verticalTrack.Value  ;
			}
			set
			{
				verticalTrack.Value = value  ;
			}
		}
		public int Zoom
		{
			get
			{
				return zoomTrack.Value  ;
			}
			set
			{
				zoomTrack.Value = value  ;
			}
		}
		public int RealZoom 
		{
			get 
			{
				return zoom  ;
			}
			set
			{
				zoom = value  ;
				OnValueChanged()  ;
			}
		}
		private void Init3D(Rectangle bound)
		{
			Rectangle clientRect  = bound   ;
			// For the 112x112 panel, inflating by -10 gives (10,10,92,92), and the offset then
			// gives (20,20,92,92).
			clientRect.Inflate(-10 , -10)  ;
			clientRect.X +=10  ;
			clientRect.Y +=10  ;
			g3D = new Graphics3D(clientRect)  ;
			length = new Size(150 , 150)  ;
			// The distance term is 20+Zoom, so the zoom track range -20..40 maps to 0..60.
			g3D.Transform = GraphicsUtil.ViewTransformMatrix3D(
				Coordinate.Spherical , 
				GraphicsUtil.ToRadians(Horizontal) ,
				GraphicsUtil.ToRadians(Vertical) ,
				RealZoom , 
				length , 
				20+this.Zoom)  ;
			// A 2x2x2 cube centred on the origin, filled in semi-transparent blue.
			previewBox = new Cube(new Box3D(new Point3DF(-1 , -1 , -1) , 2, 2, 2))  ;
			previewBox.FillColor = Color.FromArgb(150 , Color.Blue)  ;
		}

		private void previewPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g  = e.Graphics  ;
			g.SmoothingMode = SmoothingMode.AntiAlias  ;
			g3D.ComplexType = true  ;
			g3D.MoveToCenter = true  ;
			g3D.DrawObject3D(g  , previewBox , false , true)  ;
		}
		/// <summary>
		/// Called only from Scroll and Reset, so the chart follows user dragging but not
		/// programmatic value changes.
		/// </summary>
		private void OnTracking()
		{
			if (!onInit)
			{
				owner.Real3DSetting.Horizontal_Rotate = Horizontal  ;
				owner.Real3DSetting.Vertical_Rotate = Vertical  ;
				owner.Real3DSetting.Zoom = Zoom  ;
			}
		}
		private void OnValueChanged()
		{
			horizontalText.Text = horizontalTrack.Value.ToString()  ;
			verticalText.Text = verticalTrack.Value.ToString() ;
			zoomText.Text = zoomTrack.Value.ToString()  ;
			// Unlike Init3D, the vertical angle is mirrored: Vertical 30 gives 150 degrees.
			g3D.Transform = GraphicsUtil.ViewTransformMatrix3D(
				Coordinate.Spherical , 
				GraphicsUtil.ToRadians(Horizontal) ,
				GraphicsUtil.ToRadians(180-Vertical) ,
				RealZoom , 
				length , 
				20+this.Zoom)  ;
			previewPanel.Invalidate()  ;
		}
	}
}
