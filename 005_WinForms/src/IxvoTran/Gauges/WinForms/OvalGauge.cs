using System.ComponentModel;

namespace IxvoTran.Gauges.WinForms
{
	/// <summary>
	/// A circular gauge control.
	/// </summary>
	[Description("A circular gauge control.")]
	[System.Drawing.ToolboxBitmapAttribute(typeof(OvalGauge), "OvalGauge")]
	public class OvalGauge : BaseGauge<OvalScale>
	{
		/// <summary>
		/// Initializes an <b>OvalGauge</b> instance.
		/// </summary>
		public OvalGauge()
		{
		}

		/// <summary>
		/// Called from the base constructor, before this class's constructor body runs.
		/// </summary>
		internal override GenericGauge<OvalScale> CreateInnerGauge()
		{
			return new IxvoTran.Gauges.OvalGauge();
		}

		/// <summary>
		/// Hides the base member to give typed access; the cast holds because CreateInnerGauge
		/// always makes this type.
		/// </summary>
		IxvoTran.Gauges.OvalGauge InnerGauge
		{
			get { return base.InnerGauge as IxvoTran.Gauges.OvalGauge; }
		}

		/// <summary>
		/// Gets or sets the style of the gauge.
		/// </summary>
		[DefaultValue(typeof(OvalGaugeStyle), "Circular")]
		[Description("The visual style of the oval gauge.")]
		public OvalGaugeStyle Style
		{
			get { return this.InnerGauge.Style; }
			set { this.InnerGauge.Style = value; }
		}
	}
}
