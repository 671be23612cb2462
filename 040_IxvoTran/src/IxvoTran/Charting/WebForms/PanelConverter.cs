/*
 * Converters for the panel hierarchy; each Serialize builds on the previous one. PanelConverter
 * adds the child list to the shared component keys, and StackPanelConverter and GridPanelConverter
 * add their own layout keys after that, so a StackPanel's output holds the common keys, then
 * Children, then Orientation. Each Deserialize creates a concrete panel and hands it to
 * ComponentLoader together with the dashboard.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IxvoTran.Charting.WebForms
{
	public class PanelConverter : ComponentConverter
	{
		public PanelConverter(Dashboard chart)
			: base(chart)
		{ }

		public override IEnumerable<System.Type> SupportedTypes
		{
			get {
				return new System.Collections.Generic.List<System.Type>(new System.Type[] {
					typeof (IxvoTran.Charting.Components.Panel),
				});
			}
		}

		public override object Deserialize(
			System.Collections.Generic.IDictionary<string, object> dictionary,
			System.Type type,
			JavaScriptSerializer serializer)
		{
			// Although the supported type is Panel, deserialization always produces a SimplePanel.
			var result = new IxvoTran.Charting.Components.SimplePanel();
			BrushSerialization.ComponentLoader.PopulateComponent(chart, result, (Dictionary<string, object>)dictionary, serializer);
			return result;
		}

		public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			System.Collections.Generic.IDictionary<string, object> result = base.Serialize(obj, serializer);

			IxvoTran.Charting.Components.Panel component = (IxvoTran.Charting.Components.Panel)obj;

			// Children are not written inline; each one is replaced by whatever the dashboard's
			// RegisterObjectReference returns for it, kept in child order. A panel with no
			// children produces an empty list.
			var children = new System.Collections.Generic.List<object>();
			for (int i = 0; i < component.Children.Count; i++)
			{
				IxvoTran.Charting.Components.Component c = component.Children[i];
				children.Add(chart.RegisterObjectReference(c));
			}

			result.Add("Children", children);

			return result;
		}
	}

	/// <summary>
	/// Because it inherits PanelConverter, its Serialize also writes Children before adding
	/// Orientation.
	/// </summary>
	public class StackPanelConverter : PanelConverter
	{
		public StackPanelConverter(Dashboard chart)
			: base(chart)
		{ }

		public override IEnumerable<System.Type> SupportedTypes
		{
			get {
				return new System.Collections.Generic.List<System.Type>(new System.Type[] {
					typeof (IxvoTran.Charting.Components.StackPanel),
				});
			}
		}

		public override object Deserialize(
			System.Collections.Generic.IDictionary<string, object> dictionary,
			System.Type type,
			JavaScriptSerializer serializer)
		{
			var result = new IxvoTran.Charting.Components.StackPanel();
			BrushSerialization.ComponentLoader.PopulateComponent(chart, result, (Dictionary<string, object>)dictionary, serializer);
			return result;
		}

		public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			System.Collections.Generic.IDictionary<string, object> result = base.Serialize(obj, serializer);

			IxvoTran.Charting.Components.StackPanel component = (IxvoTran.Charting.Components.StackPanel)obj;

			// Orientation is the only key specific to stack panels.
			result.Add("Orientation", component.Orientation);

			return result;
		}
	}

	public class GridPanelConverter : PanelConverter
	{
		public GridPanelConverter(Dashboard chart)
			: base(chart)
		{ }

		public override IEnumerable<System.Type> SupportedTypes
		{
			get {
				return new System.Collections.Generic.List<System.Type>(new System.Type[] {
					typeof (IxvoTran.Charting.Components.GridPanel),
				});
			}
		}

		public override object Deserialize(
			System.Collections.Generic.IDictionary<string, object> dictionary,
			System.Type type,
			JavaScriptSerializer serializer)
		{
			var result = new IxvoTran.Charting.Components.GridPanel();
			BrushSerialization.ComponentLoader.PopulateComponent(chart, result, (Dictionary<string, object>)dictionary, serializer);
			return result;
		}

		public override System.Collections.Generic.IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// The column and row converters are registered on the same serializer before the
			// dictionary is returned, so they are in place when the serializer later writes the
			// Columns and Rows values below.
			serializer.RegisterConverters(new JavaScriptConverter[] { 
				new GridColumnConverter(), 
				new GridRowConverter() 
			});

			// This runs the ComponentConverter and PanelConverter steps, which gives the common
			// keys plus Children.
			System.Collections.Generic.IDictionary<string, object> result = base.Serialize(obj, serializer);

			IxvoTran.Charting.Components.GridPanel component = (IxvoTran.Charting.Components.GridPanel)obj;

			result.Add("Columns", component.Columns);
			result.Add("Rows", component.Rows);

			return result;
		}
	}
}
