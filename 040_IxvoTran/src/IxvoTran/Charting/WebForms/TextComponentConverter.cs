/*
 * Converts TextComponent in both directions. Deserialize fills a new TextComponent through
 * ComponentLoader, and Serialize adds font, style, text and text brush keys to the common
 * component dictionary built by ComponentConverter.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	public class TextComponentConverter : ComponentConverter
	{
		public TextComponentConverter(Dashboard chart)
			: base(chart)
		{ }

		public override IEnumerable<System.Type> SupportedTypes
		{
			get {
				return new System.Collections.Generic.List<System.Type>(new System.Type[] {
					typeof (IxvoTran.Charting.Components.TextComponent),
				});
			}
		}

		public override object Deserialize(
			System.Collections.Generic.IDictionary<string, object> dictionary,
			System.Type type,
			JavaScriptSerializer serializer)
		{
			var result = new IxvoTran.Charting.Components.TextComponent();
			// The dictionary must be a concrete Dictionary, or this cast throws
			// InvalidCastException.
			BrushSerialization.ComponentLoader.PopulateComponent(chart, result, (Dictionary<string, object>)dictionary, serializer);
			return result;
		}

		public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			System.Collections.Generic.IDictionary<string, object> result = base.Serialize(obj, serializer);

			IxvoTran.Charting.Components.TextComponent component = (IxvoTran.Charting.Components.TextComponent)obj;

			result.Add("FontName", component.FontName);
			result.Add("FontSize", component.FontSize);
			result.Add("FontStyle", component.FontStyle);
			result.Add("StyleHint", component.StyleHint);
			result.Add("Text", component.Text);
			// The brush object is stored as it is; the serializer converts it later, using
			// whatever converter or type resolver it has.
			result.Add("TextBrush", component.TextBrush);

			return result;
		}
	}
}
