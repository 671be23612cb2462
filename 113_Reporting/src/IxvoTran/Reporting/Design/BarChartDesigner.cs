/*
 * Subclass of ChartDesigner whose constructor and Initialize only defer to the base.
 */
using System.ComponentModel;

namespace IxvoTran.Reporting.Design
{
	class BarChartDesigner : ChartDesigner
	{
		public BarChartDesigner() : base()
		{
		}

		public override void Initialize( IComponent component )
		{
			base.Initialize( component );
		}
	}
}
