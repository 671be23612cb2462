using IxvoTran.Gauges;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Gauges.WinForms
{
	/// <summary>
	/// A linear gauge control.
	/// </summary>
	[Description("A linear gauge control.")]
	[ToolboxBitmap(typeof(LinearGauge), "LinearGauge")]
	public class LinearGauge : BaseGauge<LinearScale>
	{
		/// <summary>
		/// Initializes a <b>LinearGauge</b> instance.
		/// </summary>
		public LinearGauge()
		{
		}

		/// <summary>
		/// Called from the base constructor, before this class's constructor body runs.
		/// </summary>
		internal override GenericGauge<LinearScale> CreateInnerGauge()
		{
			return new IxvoTran.Gauges.LinearGauge();
		}

		/// <summary>
		/// Hides the base member to give typed access; the cast holds because CreateInnerGauge
		/// always makes this type.
		/// </summary>
		IxvoTran.Gauges.LinearGauge InnerGauge
		{
			get { return base.InnerGauge as IxvoTran.Gauges.LinearGauge; }
		}

		/// <inheritdoc />
		[Browsable(false)]
		protected override Size DefaultSize
		{
			// A wide, short default suits the horizontal orientation that the DefaultValue
			// attribute declares.
			get { return new Size(280, 100); }
		}

		/// <summary>
		/// Gets or sets the orientation of the gauge.
		/// </summary>
		[DefaultValue(typeof(Orientation), "Horizontal")]
		[Description("The orientation of the gauge.")]
		public Orientation Orientation
		{
			get { return this.InnerGauge.Orientation; }
			set { this.InnerGauge.Orientation = value; }
		}
	}
}
