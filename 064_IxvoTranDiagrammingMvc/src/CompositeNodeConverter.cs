namespace IxvoTran.Diagramming.Mvc
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Reflection;
	using System.Web.Script.Serialization;
	using IxvoTran.Common;

	/// <summary>
	/// Provides methods for converting <see cref="CompositeNode"/> instances
	/// from and to JSON.
	/// </summary>
	public class CompositeNodeConverter : DiagramNodeConverter
	{
		private DiagramView view;

		/// <summary>
		/// Creates a new instance of the <see cref="CompositeNodeConverter"/>
		/// class.
		/// </summary>
		/// <param name="view">The current view.</param>
		public CompositeNodeConverter(DiagramView view)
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
				return new List<Type>(new Type[] { typeof(CompositeNode) });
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
			// Activator.CreateInstance needs a public parameterless constructor on the requested
			// type, which must be CompositeNode or a subclass, or the cast fails.
			var node = (CompositeNode)Activator.CreateInstance(type);

			// Copies every property marked AutoJson from the key of the same name passed through
			// Util.PascalCase. Absent or null keys leave the property's default. The value is
			// assigned as it came from JSON, so its runtime type must already match the property
			// type.
			foreach (var prop in node.GetType().GetProperties())
			{
				if (Attribute.IsDefined(prop, typeof(AutoJson)))
				{
					string name = Util.PascalCase(prop.Name);
					if (dictionary.ContainsKey(name) && dictionary[name] != null)
					{
						prop.SetValue(node, dictionary[name], null);
					}
				}
			}

			// Shared node fields are restored after the AutoJson pass, so any AutoJson property
			// that DeserializeNode also sets ends up with DeserializeNode's value.
			ConverterUtil.DeserializeNode(node, dictionary, serializer, this.view);

			if (dictionary.ContainsKey("clipToOutline") && dictionary["clipToOutline"] != null)
				node.ClipToOutline = (bool)dictionary["clipToOutline"];

			// Stacking order is applied only when a view is available. Without one, containerIndex
			// and zIndex are ignored even if present.
			if (view != null)
			{
				// These keys are cast straight to int, so a null or non-integer value throws
				// instead of being skipped.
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
			var node = (CompositeNode)obj;

			foreach (PropertyInfo prop in node.GetType().GetProperties())
			{
				if (Attribute.IsDefined(prop, typeof(AutoJson)))
				{
					// Writes the same keys the AutoJson loop in Deserialize reads, keeping the
					// round trip symmetric. Add throws if the base dictionary already holds one of
					// these keys.
					dict.Add(Util.PascalCase(prop.Name), prop.GetValue(node, null));
				}
			}

			dict.Add("clipToOutline", node.ClipToOutline);

			return dict;
		}
	}
}
