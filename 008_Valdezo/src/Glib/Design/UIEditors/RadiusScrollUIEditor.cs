/*
 * Gives an integer property a drop-down dial editor. EditValue creates a RadiusScrollUI, seeds it
 * with the current value and blocks in DropDownControl. The control paints a square dial with
 * markers every Frequency degrees and records their bounds in hitPoints on each paint. Hovering a
 * marker previews its angle; clicking stores that angle and closes the drop-down, after which
 * EditValue reads the value and disposes the control. Hit testing uses the bounds from the last
 * paint, so nothing can be picked before the first paint.
 */
using System;

using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;

using Valdezo.Glib.Drawing.Drawing2D;
using System.Drawing.Drawing2D;

namespace Valdezo.Glib.Design.UIEditors
{
	public class RadiusScrollUIEditor : UITypeEditor
	{
		RadiusScrollUI editorControl;

		#region #public#

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			object result = value;

			// Without a context instance, a provider or an editor service, the incoming value is
			// returned untouched.
			if (context != null && context.Instance != null && provider != null)
			{
				IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if (service != null)
				{
					// value must be a boxed int; setting CurrentValue also sets the preview, so
					// the pointer starts at the existing angle.
					editorControl = new RadiusScrollUI(service);

					// Use the existing value to display.
					editorControl.CurrentValue = (int)value;

					// Display the editor.
					service.DropDownControl(editorControl);

					// DropDownControl returns once the drop-down closes, either by a marker click
					// or by dismissal; without a click CurrentValue still holds the original
					// value.
					result = editorControl.CurrentValue;
					editorControl.Dispose();
					return result;
				}
			}
			return result;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}
		#endregion

		#region Events
		private void Control_VisibleChanged(object sender, System.EventArgs e)
		{

		}
		#endregion

	}

	#region HitPoint
	/// <summary>
	/// One dial marker: its label, its square hit area in client coordinates and the angle it
	/// selects.
	/// </summary>
	internal struct HitPoint
	{

		internal string Text;
		internal RectangleF Bound;
		internal int Value;

		internal HitPoint(string text, RectangleF bound, int value)
		{
			this.Text = text;
			this.Bound = bound;
			this.Value = value;

		}
	}
	#endregion

	#region RadiusScrollUI
	[ToolboxItem(false), DesignTimeVisible(false)]
	internal class RadiusScrollUI : UserControl
	{
		private int innerRadius = 4;//内圆半径
		private System.ComponentModel.Container components = null;//设备类容器
		private int currentValue;//当前值
		private int previewValue;//临时值
		/// <summary>
		/// Rebuilt by DrawScroll on every paint; both mouse handlers hit-test against it.
		/// </summary>
		private ArrayList hitPoints;//转换点
		private int minChanged;//最小可控旋转量，孰和arrStep相等
		private int maxChanged;//最想可控旋转量，孰和arrUnite相等
		/// <summary>
		/// Step in degrees between markers; it must be positive, because DrawScroll's loop advances
		/// by it and zero would never end.
		/// </summary>
		private int frequency;//旋转频率
		IWindowsFormsEditorService srv;

		//给类增加一个带接口类型的构造参数
		public RadiusScrollUI(IWindowsFormsEditorService srv)
		{

			InitializeComponent();

			this.srv = srv;

			//启用双绘
			this.SetStyle(ControlStyles.UserPaint,true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			this.SetStyle(ControlStyles.DoubleBuffer,true);

			hitPoints = new ArrayList();
			minChanged = 45;
			maxChanged = 90;
			frequency = 45;
		}

		#region #private#
		#region #methods#
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 设计器生成的代码
		private void InitializeComponent()
		{
			this.BackColor = Color.SlateGray;
			this.Name = "RadiusScrollUI";
			this.Size = new System.Drawing.Size(100, 100);
		}
		#endregion

		protected override void OnPaint(PaintEventArgs pe)
		{
			//强制为正方形
			this.Height = this.Width;

			base.OnPaint(pe);

			Graphics g = pe.Graphics;
			//启用平滑
			g.SmoothingMode = SmoothingMode.AntiAlias;

			//使控件面积缩减10
			Rectangle re = this.ClientRectangle;

			// With the default 100 by 100 size the frame becomes 5,5,90,90, and the next inflate
			// gives a 70-wide circle at 15,15, so the center is (50,50) and the radius 35.
			re.Inflate(-5, -5);

			//绘制外框
			Pen p = new Pen(Color.White);
			g.DrawRectangle(p, re);

			//绘制刻度圈
			re.Inflate(-10, -10);
			g.DrawEllipse(p, re);

			//计算中心点
			PointF center = new PointF((re.Left + re.Right) / 2.0f, (re.Top + re.Bottom) / 2.0f);

			//绘制刻度
			DrawScroll(g, center, re.Width / 2.0f);

			//绘制方向指示器
			Pen p1 = new Pen(Color.Black);
			SolidBrush sb = new SolidBrush(Color.Red);
			//计算当前值在内环的位置，转换为逆时针
			PointF point = Graphics2D.PointinArc(center, re.Width / 2.0f, -previewValue);

			// An 8 by 8 box, the same size as a marker and at the same radius, so the pointer
			// covers the marker it points at.
			RectangleF pointer = new RectangleF(point.X - innerRadius, point.Y - innerRadius, innerRadius * 2, innerRadius * 2);

			//绘制指示器
			g.FillEllipse(sb, pointer);
			g.DrawEllipse(p1, pointer);

			//绘制文本
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			g.DrawString(previewValue.ToString(), this.Font, Brushes.GhostWhite, this.ClientRectangle, sf);

			//释放内存
			p.Dispose();
			p1.Dispose();
			sb.Dispose();
			sf.Dispose();
		}

		private void DrawScroll(Graphics g, PointF center, float radius)
		{
			//清除点
			hitPoints.Clear();

			Pen p = new Pen(Color.Black);
			SolidBrush sb = new SolidBrush(Color.White);
			//绘制刻度基本头像
			for (int i = 0; i < 360; i += frequency)
			{
				PointF start = Graphics2D.PointinArc(center, radius, -i);
				hitPoints.Add(new HitPoint(i.ToString("G"), new RectangleF(start.X - innerRadius, start.Y - innerRadius, innerRadius * 2, innerRadius * 2), i));

				//绘制基本头像
				g.FillEllipse(sb, ((HitPoint)hitPoints[hitPoints.Count - 1]).Bound);
				g.DrawEllipse(p, ((HitPoint)hitPoints[hitPoints.Count - 1]).Bound);
			}

			p.Dispose();
			sb.Dispose();
		}

		#region 等待重新设计
		protected override void OnMouseDown(MouseEventArgs me)
		{
			base.OnMouseDown(me);

			//检测点击点是否在绘制点范围内
			foreach (HitPoint hp in hitPoints)
			{
				// If bounds overlapped, the last match in list order would set the value.
				if (hp.Bound.Contains(me.X, me.Y))
				{
					//发生点击，产生变化
					currentValue = hp.Value;

					//将控件范性为不可见
					srv.CloseDropDown();
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs me)
		{
			base.OnMouseMove(me);

			//检测鼠标指针是否在绘制点范围内
			foreach(HitPoint hp in hitPoints)
			{
				// Leaving a marker does not reset previewValue; the last hovered angle stays shown
				// until another marker is entered.
				if(hp.Bound.Contains(me.X,me.Y))
				{
					//发生指针滑动，产生变化
					previewValue = hp.Value;

					//使控件无效
					this.Invalidate();
				}
			}
		}
		#endregion
		#endregion
		#endregion
		#region #public#
		#region #property#
		internal int MinChange
		{
			get { return this.minChanged; }
			set { this.minChanged = value; }
		}

		internal int MaxChange
		{
			get { return this.maxChanged; }
			set { this.maxChanged = value; }
		}

		internal int Frequency
		{
			get { return this.frequency; }
			set { this.frequency = value; }
		}

		/// <summary>
		/// Reading returns only the clicked value, never the hover preview.
		/// </summary>
		internal int CurrentValue
		{
			get { return currentValue; }
			set { currentValue = value; previewValue = value; }
		}
		#endregion
		#endregion
	}
	#endregion
}
