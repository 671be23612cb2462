using System.ComponentModel.Design;
using BaseActionList = IxvoTran.UI.WebForms.Design.BaseViewActionList;

namespace IxvoTran.Gauges.WebForms.Design
{
	/// <summary>
	/// Represents the action list for the OvalGauge designer.
	/// </summary>
	public class OvalGaugeActionList : BaseActionList
	{
		/// <summary>
		/// Initializes a new instance of the OvalGaugeActionList.
		/// </summary>
		/// <param name="component">The OvalGauge.</param>
		public OvalGaugeActionList(System.ComponentModel.IComponent component)
			: base(component)
		{
		}

		/// <summary>
		/// Gets the actions associated with the OvalGauge.
		/// </summary>
		/// <returns>A sorted collection of the available actions.</returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// The style entry goes at index 0, ahead of the base items, so it is listed first in
			// the panel.
			DesignerActionItemCollection collection = base.GetSortedActionItems();

			collection.Insert(
				0,
				new DesignerActionPropertyItem(
					Properties.Resources.OGStyle,
					Properties.Resources.OGStyleLabel,
					Properties.Resources.BaseGaugeProperties));

			return collection;
		}

		/// <summary>
		/// Gets or sets the GaugeStyle property.
		/// </summary>
		public OvalGaugeStyle GaugeStyle 
		{
			get
			{
				// Throws if the host is not an OvalGauge, because the cast result is used without
				// a null check.
				return (this.Host as OvalGauge).GaugeStyle;
			}
			set
			{
				// The property is set by the name held in the resource, which must match the
				// GaugeStyle property on the control.
				SetControlProperty(Properties.Resources.OGStyle, value);
			}
		}
	}
}
