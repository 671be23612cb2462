using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// Provides design mode support for the <see cref="LineChart" /> class.
	/// </summary>
	/// <exclude/>
	internal class LineChartDesigner : ChartDesigner
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LineChartDesigner" /> class.
		/// </summary>
		public LineChartDesigner() : base() { }
		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component">
		/// The <see cref="IComponent" /> for this designer to manage and build upon in the designer.
		/// </param>
		public override void Initialize(IComponent component)
		{
			// Adds nothing beyond ChartDesigner; the override only forwards.
			base.Initialize(component);
		}
	}
}
