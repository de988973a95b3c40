using System;
using System.ComponentModel;

namespace Valdezo.Glib.Grid
{
	/// <summary>
	/// The grid lines drawn between the major grid lines of an axis. StepScale is the distance
	/// between two minor lines, read in the unit ScaleType names: screen units, percent of the
	/// space between two major lines, or world (data) units.
	/// </summary>
	public sealed class MinorGrid: Grid
	{
		GridScaleType scaleType;
		double stepScale;

		/// <summary>
		/// Occurs when ScaleType or StepScale changes.
		/// </summary>
		[Category("Behavior"),
		Description("Occurs when the scale of the minor grid has changed.")]
		public event EventHandler GridScaleChanged;

		public MinorGrid()
			: base()
		{
			base.Visible = false;
			scaleType = GridScaleType.Percent;
			stepScale = 50;
		}

		[DefaultValue(false),
		Description("A value indicating whether the grid is displayed."),
		RefreshProperties(RefreshProperties.Repaint), NotifyParentProperty(true)]
		public override bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		[DefaultValue(GridScaleType.Percent), NotifyParentProperty(true),
		Description("The unit of StepScale.")]
		public GridScaleType ScaleType
		{
			get { return scaleType; }
			set
			{
				if (scaleType != value)
				{
					scaleType = value;
					OnGridScaleChanged(EventArgs.Empty);
				}
			}
		}

		[DefaultValue(50d), NotifyParentProperty(true),
		Description("The distance between two minor grid lines.")]
		public double StepScale
		{
			get { return stepScale; }
			set
			{
				if (stepScale != value && value > 0)
				{
					stepScale = value;
					OnGridScaleChanged(EventArgs.Empty);
				}
			}
		}

		private void OnGridScaleChanged(EventArgs e)
		{
			if (GridScaleChanged != null)
				GridScaleChanged(this, e);
		}
	}
}
