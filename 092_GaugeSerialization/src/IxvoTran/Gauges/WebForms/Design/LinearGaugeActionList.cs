using IxvoTran.UI.WebForms.Design;

namespace IxvoTran.Gauges.WebForms.Design
{
	/// <summary>
	/// Represents the action list for the LinearGauge designer.
	/// </summary>
	public class LinearGaugeActionList : BaseViewActionList
	{
		/// <summary>
		/// Initializes a new instance of the LinearGaugeActionList.
		/// </summary>
		/// <param name="component">The LinearGauge.</param>
		public LinearGaugeActionList(System.ComponentModel.IComponent component)
			: base(component)
		{
		}
	}
}
