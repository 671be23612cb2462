/*
 * Converts ImageComponent in both directions. Deserialize creates an empty ImageComponent and lets
 * ComponentLoader fill it from the dictionary with the dashboard's help. Serialize adds the
 * image's size mode, alignment and location to the shared component keys.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	public class ImageComponentConverter : ComponentConverter
	{
		public ImageComponentConverter(Dashboard chart)
			: base(chart)
		{ }

		public override IEnumerable<System.Type> SupportedTypes
		{
			get {
				return new System.Collections.Generic.List<System.Type>(new System.Type[] {
					typeof (IxvoTran.Charting.Components.ImageComponent),
				});
			}
		}

		public override object Deserialize(
			System.Collections.Generic.IDictionary<string, object> dictionary,
			System.Type type,
			JavaScriptSerializer serializer)
		{
			var result = new IxvoTran.Charting.Components.ImageComponent();
			// This cast requires the incoming dictionary to be a concrete Dictionary; any other
			// IDictionary implementation throws InvalidCastException.
			BrushSerialization.ComponentLoader.PopulateComponent(chart, result, (Dictionary<string, object>)dictionary, serializer);
			return result;
		}

		public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// The base supplies Id, grid position, size and the other common keys, and the image
			// keys are then added on top.
			System.Collections.Generic.IDictionary<string, object> result = base.Serialize(obj, serializer);

			IxvoTran.Charting.Components.ImageComponent component = (IxvoTran.Charting.Components.ImageComponent)obj;

			result.Add("AutoSize", component.AutoSize);
			result.Add("ImageAlign", component.ImageAlign);
			result.Add("Location", component.Location);

			return result;
		}
	}
}
