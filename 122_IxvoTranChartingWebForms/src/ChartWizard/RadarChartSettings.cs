/*
 * Supplies the radar-specific settings for the chart wizard on top of the shared ChartSettings.
 * Construction runs the initializer, which sets the shared defaults first and then the radar
 * defaults.
 */
using IxvoTran.Charting;

namespace IxvoTran.Charting.WebForms.ChartWizard
{
	#region RadarChartSettings

	internal class RadarChartSettings : ChartSettings
	{
		public RadarChartSettings() : base()
		{
			// Runs after the base constructor, so these defaults are in place when construction
			// finishes.
			initalizeSettings();
		}

		internal override void initalizeSettings()
		{
			// Shared defaults are applied before the radar values so that both sets are filled in
			// on each reset.
			base.initalizeSettings();

			// Radar defaults are Stars type, Spiked style, values as labels on both axes, and the
			// inner axis placed Outside.
			this.radarType = RadarType.Stars;
			this.radarStyle = RadarStyle.Spiked;
			this.innerAxisLabelType = AxisLabelType.Values;
			this.outerAxisLabelType = AxisLabelType.Values;
			this.innerAxisPosition = Position.Outside;
		}

		private RadarType radarType;
		public RadarType RadarType
		{
			get{ return this.radarType;}
			set{ this.radarType = value;}
		}

		private RadarStyle radarStyle;
		public RadarStyle RadarStyle
		{
			get{ return this.radarStyle;}
			set{ this.radarStyle = value;}
		}

		private AxisLabelType innerAxisLabelType;
		public AxisLabelType InnerAxisLabelType
		{
			get{ return this.innerAxisLabelType;}
			set{ this.innerAxisLabelType = value;}
		}

		private AxisLabelType outerAxisLabelType;
		public AxisLabelType OuterAxisLabelType
		{
			get{ return this.outerAxisLabelType;}
			set{ this.outerAxisLabelType = value;}
		}

		private Position innerAxisPosition;
		public Position InnerAxisPosition
		{
			get{ return this.innerAxisPosition;}
			set{ this.innerAxisPosition = value;}
		}

	}

	#endregion
}
