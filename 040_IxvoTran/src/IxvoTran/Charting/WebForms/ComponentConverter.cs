/*
 * Writes the layout and display properties shared by every dashboard component into a flat
 * dictionary, which the converters for specific component types then extend. It also holds the
 * Dashboard that those subclasses pass to the component loader and use to register child
 * references.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	public class ComponentConverter : JavaScriptConverter
	{
		/// <summary>
		/// This converter's own Serialize never reads the dashboard; only subclasses use it.
		/// </summary>
		protected Dashboard chart;

		public ComponentConverter(Dashboard chart)
		{
			this.chart = chart;
		}

		public override IEnumerable<System.Type> SupportedTypes
		{
			get {
				return new System.Collections.Generic.List<System.Type>(new System.Type[] {
					typeof (IxvoTran.Charting.Components.Component),
				});
			}
		}

		public override object Deserialize(
			System.Collections.Generic.IDictionary<string, object> dictionary,
			System.Type type,
			JavaScriptSerializer serializer)
		{
			return null;
		}

		public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();

			IxvoTran.Charting.Components.Component c = (IxvoTran.Charting.Components.Component)obj;

			// Id is the component's GetHashCode value at the time of serialization.
			result.Add("Id", c.GetHashCode());
			result.Add("GridColumn", c.GridColumn);
			result.Add("GridRow", c.GridRow);
			result.Add("Width", c.Width);
			result.Add("Height", c.Height);
			result.Add("Visibility", c.Visibility);
			result.Add("HorizontalAlignment", c.HorizontalAlignment);
			result.Add("VerticalAlignment", c.VerticalAlignment);
			result.Add("Margin", c.Margin);
			result.Add("ToolTip", c.ToolTip);
			result.Add("XInParent", c.XInParent);
			result.Add("YInParent", c.YInParent);

			return result;
		}
	}
}
