namespace IxvoTran.Diagramming.Mvc
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Web.Script.Serialization;

	/// <summary>
	/// Provides methods for converting <see cref="ControlNode"/> instances
	/// from and to JSON.
	/// </summary>
	public class ControlNodeConverter : DiagramNodeConverter
	{
		private DiagramView view;

		/// <summary>
		/// Creates a new instance of the <see cref="ControlNodeConverter"/>
		/// class.
		/// </summary>
		/// <param name="view">The current view.</param>
		public ControlNodeConverter(DiagramView view)
			: base(view)
		{
			this.view = view;
		}

		/// <summary>
		/// Computes and returns data types that can be
		/// serialized by the current <see cref="DiagramNodeConverter"/>
		/// object.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(ControlNode) });
			}
		}

		/// <summary>
		/// Deserializes the given object to an instance of given type using the
		/// specified serializer.
		/// </summary>
		/// <param name="dictionary">The dictionary containing the data that
		/// needs to be deserialized.</param>
		/// <param name="type">The type to deserialize the dictionary to.</param>
		/// <param name="serializer">The serializer that is performing the deserialization.</param>
		/// <returns>The deserialized object.</returns>
		public override object Deserialize(
			IDictionary<string, object> dictionary,
			Type type, JavaScriptSerializer serializer)
		{
			// The type must be ControlNode or a subclass with a public parameterless constructor.
			var node = (ControlNode)Activator.CreateInstance(type);

			// Common node data is restored first; caption and template below then overwrite
			// anything it set for them.
			ConverterUtil.DeserializeNode(node, dictionary, serializer, this.view);

			if (dictionary.ContainsKey("caption") && dictionary["caption"] != null)
			{
				// The JSON key is "caption" while the node property is Text. Serialize writes the
				// same key.
				node.Text = dictionary["caption"].ToString();
			}

			if (dictionary.ContainsKey("template") && dictionary["template"] != null)
			{
				node.Template = dictionary["template"].ToString();
			}

			// containerIndex and zIndex are restored only when a view exists, and a present but
			// null value throws on the int cast.
			if (view != null)
			{
				if (dictionary.ContainsKey("containerIndex"))
					view.SetPropReflected(node, "containerIndex", (int)dictionary["containerIndex"]);
				if (dictionary.ContainsKey("zIndex"))
					view.SetPropReflected(node, "zIndex", (int)dictionary["zIndex"]);
			}

			return node;
		}

		/// <summary>
		/// Serializes the supported data types for the
		/// <see cref="JavaScriptSerializer"/> instance.
		/// </summary>
		/// <param name="obj">The object that should be serialized.</param>
		/// <param name="serializer">The <see cref="JavaScriptSerializer"/>
		/// instance used to perform the serialization.</param>
		/// <returns>
		/// A dictionary object representing the serialized data.
		/// </returns>
		public override IDictionary<string, object> Serialize(
			object obj,
			JavaScriptSerializer serializer)
		{
			var dict = base.Serialize(obj, serializer);
			var node = (ControlNode)obj;

			// Caption is always written, even when null, whereas the template below is written
			// only when non-empty. Deserialize skips a null caption and leaves Text at its
			// default.
			dict.Add("caption", node.Text);

			if (!string.IsNullOrEmpty(node.Template))
				dict.Add("template", node.Template);

			return dict;
		}
	}
}
