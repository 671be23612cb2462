/*
 * Subclass of ChartDesigner whose constructor and Initialize only defer to the base.
 */
using System.ComponentModel;


namespace IxvoTran.Reporting.Design
{
	class RadarChartDesigner : ChartDesigner
	{
		public RadarChartDesigner() : base()
		{
		}

		public override void Initialize( IComponent component )
		{
			base.Initialize(component);
		}
	}
}
