/*
 * Converts ContainerNode objects to and from the dictionaries that JavaScriptSerializer works
 * with, and picks the field set from the view's client-side mode. Serialize lets the base
 * DiagramNode converter fill the common properties, then adds container fields. With no view or a
 * Canvas view it adds the full caption, folding and child-policy set. With an SVG view it adds
 * only an id, the margin and the effective caption brush. Deserialize follows the same split and
 * applies the shared node data through SerializationUtils.DeserializeDiagramNode in every mode
 * before it reads the container keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Web.Script.Serialization;
using App.DiagramWeb;

namespace IxvoTran.Diagramming.WebForms
{
	/// <summary>
	/// Converts between ContainerNode objects and serialized dictionaries.
	/// </summary>
	public class ContainerNodeConverter : DiagramNodeConverter
	{
		/// <summary>
		/// Initializes a new instance of the ContainerNodeConverter class.
		/// </summary>
		/// <param name="view">The DiagramView to serialize.</param>
		public ContainerNodeConverter(DiagramView view)
			: base(view)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ContainerNodeConverter class.
		/// </summary>
		/// <param name="view">The DiagramView to serialize.</param>
		/// <param name="addInstanceId">Whether to serialize instance ids for diagram items.</param>
		public ContainerNodeConverter(DiagramView view, bool addInstanceId)
			: base(view, addInstanceId)
		{
		}

		/// <summary>
		/// Gets the supported types for serialization and deserialization.
		/// </summary>
		/// <value>The supported types for serialization and deserialization.</value>
		public override IEnumerable<Type> SupportedTypes
		{
			// A new single-entry list is built on each access.
			get { return new List<Type>(new Type[] { typeof(ContainerNode) }); }
		}

		/// <summary>
		/// Constructs the object after it has been deserialized.
		/// </summary>
		/// <param name="dictionary">The dictionary to deserialize.</param>
		/// <param name="type">The type of the object.</param>
		/// <param name="serializer">The serializer.</param>
		/// <returns>The deserialized object.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			ContainerNode node;
			// With no view or a Canvas view, the node is created from the requested type's
			// parameterless constructor, so a derived type passed as type comes back as that type,
			// and base deserialization is skipped.
			if (view == null || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				node = (ContainerNode)Activator.CreateInstance(type);
			}
			else
			{
				// this will create an object as defined in DiagramNode
				node = (ContainerNode)base.Deserialize(dictionary, type, serializer);

				// If the base converter yields null, a plain ContainerNode is used so the steps
				// below always have a node.
				if (node == null)
				{
					node = new ContainerNode();
				}
			}

			// This runs in every mode, after the node exists and before any container-specific key
			// is read.
			SerializationUtils.DeserializeDiagramNode(node, dictionary,
				serializer, view);

			if (view == null || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				// Each key in this block is optional: an absent key or a null value leaves the
				// node's current value in place.
				if (dictionary.ContainsKey("Caption") && dictionary["Caption"] != null)
					node.Caption = dictionary["Caption"].ToString();
				// Convert.ToSingle with the invariant culture accepts whatever numeric type the
				// JSON value arrived as, so an int 20 or a double 20.5 both become a float.
				if (dictionary.ContainsKey("CaptionHeight"))
				{
					if (dictionary["CaptionHeight"] != null)
						node.CaptionHeight = Convert.ToSingle(dictionary["CaptionHeight"], CultureInfo.InvariantCulture);
				}
				if (dictionary.ContainsKey("CaptionBackBrush"))
				{
					if (dictionary["CaptionBackBrush"] != null)
						node.CaptionBackBrush = SerializationUtils.DeserializeBrush(serializer, dictionary["CaptionBackBrush"]);
				}
				// The value is unboxed straight to the enum, so it must arrive as a whole number,
				// which is how Serialize's enum value is written out.
				if (dictionary.ContainsKey("CaptionAlignment"))
				{
					if (dictionary["CaptionAlignment"] != null)
						node.CaptionFormat.Alignment = (StringAlignment)dictionary["CaptionAlignment"];
				}
				if (dictionary.ContainsKey("CaptionLineAlignment"))
				{
					if (dictionary["CaptionLineAlignment"] != null)
						node.CaptionFormat.LineAlignment = (StringAlignment)dictionary["CaptionLineAlignment"];
				}
				if (dictionary.ContainsKey("Margin"))
				{
					if (dictionary["Margin"] != null)
						node.Margin = Convert.ToSingle(dictionary["Margin"], CultureInfo.InvariantCulture);
				}
				// The bool casts need JSON true or false, and any other value type throws.
				if (dictionary.ContainsKey("ClipChildren"))
				{
					if (dictionary["ClipChildren"] != null)
						node.ClipChildren = (bool)dictionary["ClipChildren"];
				}
				if (dictionary.ContainsKey("AllowAddChildren"))
				{
					if (dictionary["AllowAddChildren"] != null)
						node.AllowAddChildren = (bool)dictionary["AllowAddChildren"];
				}
				if (dictionary.ContainsKey("AllowRemoveChildren"))
				{
					if (dictionary["AllowRemoveChildren"] != null)
						node.AllowRemoveChildren = (bool)dictionary["AllowRemoveChildren"];
				}
                if (dictionary.ContainsKey("Foldable"))
                {
                    if (dictionary["Foldable"] != null)
                        node.Foldable = (bool)dictionary["Foldable"];
                }
                if (dictionary.ContainsKey("Folded"))
                {
                    if (dictionary["Folded"] != null)
                        node.Folded = (bool)dictionary["Folded"];
                }
                // The nested dictionary is turned back into JSON text and deserialized as SizeF,
                // so the serializer's own type handling maps its fields. Style and Bounds below
                // use the same round trip.
                if (dictionary.ContainsKey("UnfoldedSize"))
                {
                    if (dictionary["UnfoldedSize"] != null)
                        node.UnfoldedSize = serializer.Deserialize<SizeF>(
                            serializer.Serialize(dictionary["UnfoldedSize"]));
                }               
                if (dictionary.ContainsKey("FoldIconSize"))
                {
                    if (dictionary["FoldIconSize"] != null)
                        node.FoldIconSize = Convert.ToSingle(dictionary["FoldIconSize"], CultureInfo.InvariantCulture);
                }               
                if (dictionary.ContainsKey("Style"))
                {
                    if (dictionary["Style"] != null)
                        node.Style = serializer.Deserialize<ContainerNodeStyle>(
                            serializer.Serialize(dictionary["Style"]));
                }
                // Bounds go through SetBounds rather than a property setter, with both flags
                // false.
                if (dictionary.ContainsKey("Bounds"))
                {
                    if (dictionary["Bounds"] != null)
                        node.SetBounds(serializer.Deserialize<RectangleF>(
                            serializer.Serialize(dictionary["Bounds"])), false, false);
                }
                if (dictionary.ContainsKey("Shape"))
                {
                    if (dictionary["Shape"] != null)
                        node.Shape = (SimpleShape)dictionary["Shape"];
                }
                // View properties can only be set when a view exists. These two keys have no null
                // check, and the value is cast to int.
                if (view != null)
                {
                    if (dictionary.ContainsKey("ControlsLeft"))
                        view.SetPropertyValue(node, "ControlsLeft", (int)dictionary["ControlsLeft"]);
                    if (dictionary.ContainsKey("ControlsRight"))
                        view.SetPropertyValue(node, "ControlsRight", (int)dictionary["ControlsRight"]);
                } 
			}
			else
			{
				// In SVG mode _caption, CaptionHeight and Margin are read without key checks, so a
				// dictionary lacking any of them throws. Only _captionBrush is optional. Any other
				// mode adds nothing beyond the base and shared fields.
				if (view.ClientSideMode == ClientSideMode.SVG)
				{
					node.Caption = dictionary["_caption"].ToString();
					node.CaptionHeight = Convert.ToSingle(dictionary["CaptionHeight"], CultureInfo.InvariantCulture);
					if (dictionary.ContainsKey("_captionBrush"))
					{
						if (dictionary["_captionBrush"] != null)
							node.CaptionBrush = serializer.Deserialize<IxvoTran.Drawing.Brush>(
								serializer.Serialize(dictionary["_captionBrush"]));
					}
					node.Margin = Convert.ToSingle(dictionary["Margin"], CultureInfo.InvariantCulture);
				}
			}

			return node;
		}

		/// <summary>
		/// Converts the given object into a dictionary.
		/// </summary>
		/// <param name="obj">The object to serialize.</param>
		/// <param name="serializer">The JavaScriptSerializer to use.</param>
		/// <returns>The object serialized as an IDictionary</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// register the converters for the types used by the ContainerNode class
			serializer.RegisterConverters(new JavaScriptConverter[] { new App.DiagramWeb.SizeFConverter() });

			// this will serialize properties defined in DiagramNode
			IDictionary<string, object> dictionary = base.Serialize(obj, serializer);

			ContainerNode node = (ContainerNode)obj;
			// These conditions match Deserialize, so each mode writes the keys that its
			// counterpart reads.
			if (view == null || view.ClientSideMode == ClientSideMode.Canvas)
			{
				if (view == null)
				{
					// The runtime type name is recorded only when there is no view.
					dictionary.Add("DiagramType", node.GetType().ToString());
				}

				dictionary.Add("Caption", node.Caption);
				dictionary.Add("CaptionHeight", node.CaptionHeight);
				dictionary.Add("CaptionBackBrush", node.CaptionBackBrush);
				// Both alignments are written as enum values, which Deserialize casts back to
				// StringAlignment.
				dictionary.Add("CaptionAlignment", node.CaptionFormat.Alignment);
				dictionary.Add("CaptionLineAlignment", node.CaptionFormat.LineAlignment);
				dictionary.Add("Margin", node.Margin);
				dictionary.Add("Foldable", node.Foldable);
				dictionary.Add("Folded", node.Folded);
				// UnfoldedSize is a SizeF, written through the SizeFConverter registered above.
				dictionary.Add("UnfoldedSize", node.UnfoldedSize);
				dictionary.Add("FoldIconSize", node.FoldIconSize);
				dictionary.Add("ClipChildren", node.ClipChildren);
				dictionary.Add("AllowAddChildren", node.AllowAddChildren);
				dictionary.Add("AllowRemoveChildren", node.AllowRemoveChildren);
                dictionary.Add("Shape", node.Shape);
            }
			else
			{
				if (view.ClientSideMode == ClientSideMode.SVG)
				{
					// SVG output carries the node id and the effective caption brush under
					// underscore-prefixed keys. Deserialize reads _captionBrush back into
					// CaptionBrush.
					dictionary.Add("_nodeId", node.Id);
					dictionary.Add("Margin", node.Margin);
					dictionary.Add("_captionBrush", node.EffectiveCaptionBrush);
				}
			}

			return dictionary;
		}
	}
}
