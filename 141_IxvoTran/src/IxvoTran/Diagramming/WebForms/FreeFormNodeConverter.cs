namespace IxvoTran.Diagramming.WebForms
{
	using System;
	using System.Collections.Generic;
	using System.Web.Script.Serialization;
	using Drawing;

	/// <summary>
	/// Custom JavaScriptSerializer converter for FreeFormNode objects.
	/// </summary>
	public class FreeFormNodeConverter : DiagramNodeConverter
	{
		public FreeFormNodeConverter(DiagramView view)
			: base(view)
		{
		}

		public FreeFormNodeConverter(DiagramView view, bool addInstanceId)
			: base(view, addInstanceId)
		{
		}

		/// <summary>
		/// Custom FreeFormNodeConverter supports only the FreeFormNode type.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			// A new list is built on every read, so callers cannot change the set of supported
			// types.
			get { return new List<Type> { typeof(FreeFormNode) }; }
		}

		/// <summary>
		/// Creates a new FreeFormNode instance from the specified dictionary.
		/// </summary>
		/// <param name="dictionary">Dictionary containing the parameters for the new instance.</param>
		/// <param name="type">Type of the node.</param>
		/// <param name="serializer">The JavaScriptSerializer that is deserializing.</param>
		/// <returns>A new FreeFormNode instance.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			FreeFormNode node;
			// Without a view, or in Canvas mode, a blank node is built from the requested type.
			// Otherwise the base converter supplies it, and a null result falls back to a plain
			// FreeFormNode.
			if ((view == null) || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				node = (FreeFormNode)Activator.CreateInstance(type);
			}
			else
			{
				node = (FreeFormNode)base.Deserialize(dictionary, type, serializer);
				if (node == null)
				{
					node = new FreeFormNode();
				}
			}
			
			// Points and Closed are read in every mode, before the shared node properties are
			// applied.
			if (dictionary.ContainsKey("Points"))
			{
				if (dictionary["Points"] != null)
				{
					// xPointFromString is the counterpart of xPointToString in Serialize.
					node.Points = ConverterUtils.xPointFromString(dictionary["Points"].ToString());
				}
			}

			if (dictionary.ContainsKey("Closed"))
			{
				if (dictionary["Closed"] != null)
				{
					node.Closed = (bool)dictionary["Closed"];
				}
			}

			SerializationUtils.DeserializeDiagramNode(node, dictionary, serializer, view);

			// in Canvas ClientSide mode deserialize all properties and events
			if ((view == null) || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{			
				if (dictionary.ContainsKey("Text"))
				{
					if (dictionary["Text"] != null)
					{
						node.Text = dictionary["Text"].ToString();
					}
				}
				if (dictionary.ContainsKey("Style") && dictionary["Style"] != null)
				{
					// The Style dictionary goes back through JSON text to be read as a typed
					// ShapeNodeStyle.
					node.Style = (DiagramItemStyle)serializer.Deserialize<ShapeNodeStyle>(serializer.Serialize(dictionary["Style"]));
				}
				// Server-side events need a view, so they are skipped without one.
				if (view != null)
				{
					if (dictionary.ContainsKey("Hit"))
					{
						view.AttachServerSideEvent(node, "Hit", (int)dictionary["Hit"]);
					}
					if (dictionary.ContainsKey("AsyncExport"))
					{
						view.AttachServerSideEvent(node, "AsyncExport", (int)dictionary["AsyncExport"]);
					}
				}
			}
			else if (view.ClientSideMode == ClientSideMode.Callbacks)
			{
				// in Callbacks mode only properties which can be modified via client-side script
				// are deserialized
				if (dictionary.ContainsKey("Text"))
				{
					if (dictionary["Text"] != null)
					{
						node.Text = dictionary["Text"].ToString();
					}
				}
				if (dictionary.ContainsKey("TextBrush") && dictionary["TextBrush"] != null)
				{
					node.TextBrush = serializer.Deserialize<Brush>(serializer.Serialize(dictionary["TextBrush"]));
				}
			}

			return node;
		}

		/// <summary>
		/// Serializes a FreeFormNode instance into an IDictionary object.
		/// </summary>
		/// <param name="obj">The object to serialize.</param>
		/// <param name="serializer">The JavaScriptSerializer that is serializing the object.</param>
		/// <returns>Dictionary containing the items to be serialized.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// Both mode branches replace this dictionary. In any other mode it is returned empty.
			IDictionary<string, object> dictionary = new Dictionary<string, object>();

			// in Canvas ClientSide mode export the full dictionary
			if ((view == null) || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				// serializes base properties of the node
				dictionary = base.Serialize(obj, serializer);
			
				FreeFormNode node = (FreeFormNode)obj;

				// export type information if there is no custom dictionary,
				// e.g. if serialized through CanvasSerializer
				if (view == null)
				{
					// JavaScriptSerializer uses the "__type" key to choose the type when reading
					// the dictionary back.
					dictionary.Add("__type", node.GetType().ToString());
				}

				// export freeform points and closed flag
				dictionary.Add("Points", ConverterUtils.xPointToString(node.Points));
				dictionary.Add("Closed", node.Closed);

				// export common diagram item properties
				dictionary.Add("Text", node.Text);
			}
			else if (view.ClientSideMode == ClientSideMode.Callbacks)
			{
				// serializes base properties of the node
				dictionary = base.Serialize(obj, serializer);

				FreeFormNode node = (FreeFormNode)obj;

				// export node properties
				dictionary.Add("Id", node.Id);

				// The effective brush is sent. Deserialize assigns the received one to TextBrush.
				dictionary.Add("TextBrush", node.EffectiveTextBrush);

				dictionary.Add("Points", ConverterUtils.xPointToString(node.Points));
				dictionary.Add("Closed", node.Closed);
			}

			return dictionary;
		}

	}
}
