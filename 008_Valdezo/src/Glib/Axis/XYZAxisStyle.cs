/*
 * Specialises XYAxisStyle by hiding Position from the property grid and designer serialization and
 * ignoring any assignment to it, while AxisType stays read-only and hidden but still passes
 * through to the base.
 */
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using Valdezo.Glib.Design;
using Valdezo.Glib.Design.UIEditors;
using Valdezo.Glib.Drawing;
using Valdezo.Data.DataSet;
using Valdezo.Utils.Debug;
namespace Valdezo.Glib.Axis
{
	/// <summary>
	/// Summary description for ZAxisStyle.
	/// </summary>
	public class XYZAxisStyle : XYAxisStyle
	{
		public XYZAxisStyle()
		{
		}
		/// <summary>
		/// Logs, then stores the given name as the axis Name.
		/// </summary>
		public XYZAxisStyle(string axisName):this()
		{
			MDebug.Log(" (XYAxisStyle) Constructor ");
			base.Name = axisName;
		}
        #region Property
        
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override AxisPosition Position
		{
			get{ return base.Position; }
			// The empty setter means Position always reflects the base value.
			set{} 
		}

		[ReadOnly(true)]
		[Browsable(false)]
		[Description("The type of the axis.")]
		public override AxisTypes AxisType
		{
			get { return base.AxisType; }
			set{ base.AxisType = value; }
		}
		#endregion
	}
}
