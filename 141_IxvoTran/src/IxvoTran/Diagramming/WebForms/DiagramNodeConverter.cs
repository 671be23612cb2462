using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using App.DiagramWeb;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Represents an object that serializes <see cref="DiagramNode"/> and its derived classes.
	/// </summary>
	public class DiagramNodeConverter : DiagramItemConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DiagramNodeConverter"/> class.
		/// </summary>
		/// <param name="view">
		/// A <see cref="DiagramView"/> object that represents the client-side diagram control.
		/// </param>
		public DiagramNodeConverter(DiagramView view) : base(view) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagramNodeConverter"/> class.
		/// </summary>
		/// <param name="view">
		/// A <see cref="DiagramView"/> object that represents the client-side diagram control.
		/// </param>
		/// <param name="addInstanceId">
		/// If <see langword="true"/>, a new id will be added to the deserialized <see cref="DiagramNode"/>.
		/// </param>
		public DiagramNodeConverter(DiagramView view, bool addInstanceId) : base(view, addInstanceId) { }
		
		/// <summary>
		/// When overridden in a derived class, gets a collection of the supported types.
		/// </summary>
		public override IEnumerable<System.Type> SupportedTypes
		{
			get { return new System.Type[] { typeof(DiagramNode) }; }
		}

		/// <summary>
		/// Called by the <see cref="JavaScriptSerializer"/> during serialization of
		/// a <see cref="DiagramNode"/> object and its derived types.
		/// </summary>
		/// <param name="obj">
		/// An instance of the <see cref="DiagramNode"/> class or its derived classes to be serialized
		/// </param>
		/// <param name="serializer">
		/// The serializer.
		/// </param>
		/// <returns>
		/// A collection of key/value pairs that represent the serialized members
		/// of the <see cref="DiagramNode"/> object or its derived class.
		/// </returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// Registered on every call, before the base serializer runs, so that anchor patterns
			// and labels nested in the result are written through these converters.
			serializer.RegisterConverters(
				new JavaScriptConverter[]
				{
					new AnchorPatternConverter(),
					new NodeLabelConverter()
				});

			// Keys are added to the base result with Add, which throws on a duplicate key. A key
			// must not be written both here and in a base or derived converter.
			IDictionary<string, object> result = base.Serialize(obj, serializer);
			DiagramNode source = (DiagramNode)obj;
			// A null view is handled as canvas mode. It gets every canvas key except zIndex,
			// parent and master, which need the diagram's item list.
			if (view == null || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				if (view != null)
				{
					// zIndex is the node's position in the diagram's Items collection. IndexOf
					// gives -1 if the node is not there.
					result.Add("zIndex", view.Diagram.Items.IndexOf(source));
				}
				result.Add("bounds", source.Bounds);
				result.Add("enabledHandles", source.EnabledHandles);
				result.Add("handlesStyle", source.HandlesStyle);
				result.Add("anchorPattern", source.AnchorPattern);
				result.Add("expanded", source.Expanded);
				result.Add("expandable", source.Expandable);
				result.Add("allowIncomingLinks", source.AllowIncomingLinks);
				result.Add("allowOutgoingLinks", source.AllowOutgoingLinks);
				result.Add("obstacle", source.Obstacle);
				result.Add("rotationAngle", source.RotationAngle);
				if (view != null)
				{
					// A containing node takes precedence, so at most one of parent or master is
					// written.
					ContainerNode cont = ContainerNode.GetContainer(source);
					if (cont != null)
					{
						result.Add("parent", view.Diagram.Items.IndexOf(cont));
					}
					else if (source.MasterGroup != null)
					{
						// master holds the index of the group's main item, not of the group
						// itself.
						result.Add("master", view.Diagram.Items.IndexOf(source.MasterGroup.MainItem));
					}
				}

				ArrayList effects = new ArrayList();
				foreach (NodeEffect effect in source.Effects)
				{
					effects.Add(effect);
				}
				// Effects are copied into an ArrayList so they are written as a JSON array.
				result.Add("effects", effects);
				// When Labels is null the labels key is omitted rather than written as an empty
				// array.
				if (source.Labels != null)
				{
					ArrayList labels = new ArrayList();
					foreach (NodeLabel label in source.Labels)
					{
						labels.Add(label);
					}
					result.Add("labels",labels.ToArray());
				}

			}
			else if (view.ClientSideMode == ClientSideMode.DOM)
			{
				result.Add("bounds", source.Bounds);
				result.Add("rotationAngle", source.RotationAngle);
				result.Add("enabledHandles", source.EnabledHandles);
				result.Add("handlesStyle", source.HandlesStyle);
				// The type checks run in order and the first match wins, so only one of text or
				// caption is written.
				if (source is ShapeNode)
				{
					result.Add("text", ((ShapeNode)source).Text);
				}
				else if(source is TableNode)
				{
					result.Add("caption", ((TableNode)source).Caption);
					result.Add("captionHeight", ((TableNode)source).CaptionHeight);
				}
				else if (source is ContainerNode)
				{
					result.Add("caption", ((ContainerNode)source).Caption);
					result.Add("captionHeight", ((ContainerNode)source).CaptionHeight);
				}
				else if (source is TreeViewNode)
				{
					result.Add("caption", ((TreeViewNode)source).Caption);
					result.Add("captionHeight", ((TreeViewNode)source).CaptionHeight);
				}
				else if (source is FreeFormNode)
				{
					result.Add("text", ((FreeFormNode)source).Text);
				}
			}
			// In a mode that is neither canvas nor DOM, only the base keys are returned.
			return result;
		}

		/// <summary>
		/// Called by the <see cref="JavaScriptSerializer"/> during deserialization of
		/// a <see cref="DiagramNode"/> object and its derived types.
		/// </summary>
		/// <param name="dictionary">
		/// A dictionary with the serialized data for the <see cref="DiagramNode"/> or its derived class.
		/// </param>
		/// <param name="type">
		/// The type of the object being deserialized (<see cref="DiagramNode"/> or one of its derived types).
		/// </param>
		/// <param name="serializer">
		/// The serializer that is reading the data.
		/// </param>
		/// <returns>
		/// An instance of the <see cref="DiagramNode"/> object.
		/// </returns>
		public override object Deserialize(IDictionary<string, object> dictionary, System.Type type, JavaScriptSerializer serializer)
		{
			// Make sure that all types are registered.
			serializer.RegisterConverters(
				new JavaScriptConverter[]
				{
					new AnchorPatternConverter()
				});

			// Only the anchor pattern converter is registered here, because labels are not read
			// back by this method.
			return base.Deserialize(dictionary, type, serializer);
		}
	}
}
