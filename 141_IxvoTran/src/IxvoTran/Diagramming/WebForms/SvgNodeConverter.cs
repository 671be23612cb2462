/*
 * Converts SvgNode objects to and from the dictionaries that JavaScriptSerializer uses, with a key
 * set that depends on the view's ClientSideMode. With no view, or in Canvas mode, the full node is
 * exchanged. In Callbacks mode, only the subset that client script can change is exchanged.
 * Deserialize first obtains a node, then applies the common diagram node fields through
 * SerializationUtils, then the SVG keys read in every mode, then the keys for that mode. Serialize
 * mirrors this: it starts from base.Serialize and adds the same keys that Deserialize reads back.
 */
namespace IxvoTran.Diagramming.WebForms
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Web.Script.Serialization;
	using System.Xml;
	using Drawing;
	using IxvoTran.Svg;

	/// <summary>
	/// Custom JavaScriptSerializer converter for SvgNode objects.
	/// </summary>
	public class SvgNodeConverter : DiagramNodeConverter
	{
		public SvgNodeConverter(DiagramView view)
			: base(view)
		{
		}

		public SvgNodeConverter(DiagramView view, bool addInstanceId)
			: base(view, addInstanceId)
		{
		}

		/// <summary>
		/// Custom SvgNodeConverter supports only the SvgNode type.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
            get { return new List<Type> { typeof(SvgNode) }; }
		}

		/// <summary>
		/// Creates a new SvgNode instance from the specified dictionary.
		/// </summary>
		/// <param name="dictionary">Dictionary containing the parameters for the new instance.</param>
		/// <param name="type">Type of the node.</param>
		/// <param name="serializer">The JavaScriptSerializer that is deserializing.</param>
		/// <returns>A new SvgNode instance.</returns>
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			SvgNode node;
			// A missing view is handled like Canvas mode, so both cases build a blank node of the
			// requested type instead of going through the base converter.
			if ((view == null) || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				// Creating from the type parameter keeps any subclass of SvgNode that the
				// serializer asked for, but it needs a public parameterless constructor.
				node = (SvgNode)Activator.CreateInstance(type);
			}
			else
			{
				node = (SvgNode)base.Deserialize(dictionary, type, serializer);
				// The base converter may return null, and a default SvgNode is then used so that
				// every later assignment has a target.
				if (node == null)
				{
					node = new SvgNode();
				}
			}

			// Common node fields are applied in every mode, before any SVG-specific key is read.
			SerializationUtils.DeserializeDiagramNode(node, dictionary, serializer, view);

			// Shape is read in every mode because both Serialize branches always write the shape
			// id.
			if (dictionary.ContainsKey("Shape") && dictionary["Shape"] != null)
			{
				node.Shape = Shape.FromId(dictionary["Shape"].ToString());
			}
			// The direct bool casts throw InvalidCastException if the value is anything other than
			// a JSON boolean.
			if (dictionary.ContainsKey("RotateText"))
			{
				if (dictionary["RotateText"] != null)
				{
					node.RotateText = (bool)dictionary["RotateText"];
				}
			}
			if (dictionary.ContainsKey("Transparent"))
			{
				if (dictionary["Transparent"] != null)
				{
					node.Transparent = (bool)dictionary["Transparent"];
				}
			}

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
				// DoubleClicked, Content and SvgUrl are checked in that order, and only the first
				// one present is used. If DoubleClicked is present but there is no view, neither
				// Content nor SvgUrl is read.
				if (dictionary.ContainsKey("DoubleClicked") && dictionary["DoubleClicked"] != null)
				{
					if (view != null)
					{
						// The unboxing cast needs the value to be a boxed int, which is what
						// JavaScriptSerializer produces for small JSON integers.
						view.AttachServerSideEvent(node, "DoubleClicked", (int)dictionary["DoubleClicked"]);
					}
				}
				else if (dictionary.ContainsKey("Content") && dictionary["Content"] != null)
				{
					node.Content = new IxvoTran.Svg.SvgContent();
					XmlDocument doc = new XmlDocument();
					// With no resolver, LoadXml does not fetch external DTDs or entities
					// referenced by the decoded markup.
					doc.XmlResolver = null;
					// Content holds the SVG markup as Base64, matching Serialize's Base64Encode of
					// OuterXml. Malformed markup makes LoadXml throw XmlException.
					doc.LoadXml(ConverterUtils.Base64Decode(dictionary["Content"].ToString()));
					node.Content.Parse(doc);
				}
                else if (dictionary.ContainsKey("SvgUrl"))
                {
                    if (dictionary["SvgUrl"] != null)
                    {
                        node.SvgUrl = dictionary["SvgUrl"].ToString();
                    }
                }
				if (dictionary.ContainsKey("ImageUrl"))
				{
					if (dictionary["ImageUrl"] != null)
					{
						node.ImageUrl = dictionary["ImageUrl"].ToString();
					}
				}
				if (dictionary.ContainsKey("ImageAlign"))
				{
					if (dictionary["ImageAlign"] != null)
					{
						// JavaScriptSerializer writes enums as their numeric values, and here the
						// boxed int is unboxed straight into the enum.
						node.ImageAlign = (ImageAlign)dictionary["ImageAlign"];
					}
				}
				if (dictionary.ContainsKey("RotateImage"))
				{
					if (dictionary["RotateImage"] != null)
					{
						node.RotateImage = (bool)dictionary["RotateImage"];
					}
				}
				if (dictionary.ContainsKey("TextAlignment"))
				{
					if (dictionary["TextAlignment"] != null)
					{
						// Only the alignment inside the existing TextFormat is changed, so
						// TextFormat must not be null.
						node.TextFormat.Alignment = (System.Drawing.StringAlignment)dictionary["TextAlignment"];
					}
				}
				if (dictionary.ContainsKey("TextLineAlignment"))
				{
					if (dictionary["TextLineAlignment"] != null)
					{
						node.TextFormat.LineAlignment = (System.Drawing.StringAlignment)dictionary["TextLineAlignment"];
					}
				}
				if (dictionary.ContainsKey("Style") && dictionary["Style"] != null)
				{
					// The raw nested dictionary is turned back into JSON and deserialized as
					// ShapeNodeStyle, so any converters registered for style types are applied.
					node.Style = (DiagramItemStyle)serializer.Deserialize<ShapeNodeStyle>(serializer.Serialize(dictionary["Style"]));
				}
						
				if (dictionary.ContainsKey("ContentAlign"))
				{
					if (dictionary["ContentAlign"] != null)
					{
						node.ContentAlign = (ImageAlign)dictionary["ContentAlign"];
					}
				}
				// Events are attached only when there is a view to hold them. The Hit and
				// AsyncExport values are cast without a null check.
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
				if (dictionary.ContainsKey("TextAlignment"))
				{
					if (dictionary["TextAlignment"] != null)
					{
						node.TextFormat.Alignment = (System.Drawing.StringAlignment)dictionary["TextAlignment"];
					}
				}
				if (dictionary.ContainsKey("TextLineAlignment"))
				{
					if (dictionary["TextLineAlignment"] != null)
					{
						node.TextFormat.LineAlignment = (System.Drawing.StringAlignment)dictionary["TextLineAlignment"];
					}
				}
				if (dictionary.ContainsKey("ShapeOrientation"))
				{
					if (dictionary["ShapeOrientation"] != null)
					{
						// Convert.ToSingle accepts both the int and the decimal that
						// JavaScriptSerializer returns for JSON numbers. For example, 45 becomes
						// 45f and 45.5 becomes 45.5f, where a direct float unbox would fail.
						node.ShapeOrientation = Convert.ToSingle(dictionary["ShapeOrientation"], System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				if (dictionary.ContainsKey("PolygonalTextLayout"))
				{
					if (dictionary["PolygonalTextLayout"] != null)
					{
						node.PolygonalTextLayout = (bool)dictionary["PolygonalTextLayout"];
					}
				}
				// In Callbacks mode Content is read on its own, with no SvgUrl or DoubleClicked
				// alternative.
				if (dictionary.ContainsKey("Content"))
				{
					if (dictionary["Content"] != null)
					{
						node.Content = new IxvoTran.Svg.SvgContent();
						XmlDocument doc = new XmlDocument();
						doc.XmlResolver = null;
						doc.LoadXml(ConverterUtils.Base64Decode(dictionary["Content"].ToString()));
						node.Content.Parse(doc);
					}
				}
			}

			return node;
		}

		/// <summary>
		/// Serializes an SvgNode instance into an IDictionary object.
		/// </summary>
		/// <param name="obj">The object to serialize.</param>
		/// <param name="serializer">The JavaScriptSerializer that is serializing the object.</param>
		/// <returns>Dictionary containing the items to be serialized.</returns>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			// This empty dictionary is returned unchanged when the view's mode is neither Canvas
			// nor Callbacks.
			IDictionary<string, object> dictionary = new Dictionary<string, object>();

			// in Canvas ClientSide mode export the full dictionary
			if ((view == null) || (view != null && view.ClientSideMode == ClientSideMode.Canvas))
			{
				// serializes base properties of the node
				dictionary = base.Serialize(obj, serializer);

				SvgNode node = (SvgNode)obj;

				// export type information if there is no custom dictionary,
				// e.g. if serialized through CanvasSerializer
				if (view == null)
				{
					// The full type name is recorded only when there is no view, so the node type
					// can be recovered later.
					dictionary.Add("__type", node.GetType().ToString());
				}

				// export Url, or xml if there is no Url
                if (!String.IsNullOrEmpty(node.SvgUrl))
				{
					// A non-empty SvgUrl takes precedence, and markup is considered only when
					// there is no URL.
					dictionary.Add("SvgUrl", node.SvgUrl);
				}
				else if (node.Content != null)
				{
					if (node.Content.SvgElement != null)
					{
						if (view != null && view.Svgs != null)
						{
							// When the view keeps an Svgs list, only the position of this markup
							// in that list is sent. IndexOf gives -1 if the markup is not in the
							// list.
							dictionary.Add("DoubleClicked", view.Svgs.IndexOf(node.Content.SvgElement.OuterXml));
						}
						else
						{
							// Without such a list, the markup itself is sent inline as Base64.
							dictionary.Add("Content", ConverterUtils.Base64Encode(node.Content.SvgElement.OuterXml));
						}
					}
				}

				// export node properties
				dictionary.Add("Shape", node.Shape.Id);

				dictionary.Add("ImageUrl", node.ImageUrl);

				dictionary.Add("Text", node.Text);
				// Enum values go out as numbers, which is why Deserialize casts them back from
				// boxed ints.
				dictionary.Add("TextAlignment", node.TextFormat.Alignment);
				dictionary.Add("TextLineAlignment", node.TextFormat.LineAlignment);
				dictionary.Add("Transparent", node.Transparent);

				dictionary.Add("ImageAlign", node.ImageAlign);

				dictionary.Add("RotateText", node.RotateText);
				dictionary.Add("RotateImage", node.RotateImage);

				dictionary.Add("ContentAlign", node.ContentAlign);				
			}
			else if (view.ClientSideMode == ClientSideMode.Callbacks)
			{
				// serializes base properties of the node
				dictionary = base.Serialize(obj, serializer);

				SvgNode node = (SvgNode)obj;

				// export node properties
				dictionary.Add("Id", node.Id);

				// The resolved brush is sent, and Deserialize stores whatever comes back into
				// TextBrush.
				dictionary.Add("TextBrush", node.EffectiveTextBrush);
				dictionary.Add("TextAlignment", node.TextFormat.Alignment);
				dictionary.Add("TextLineAlignment", node.TextFormat.LineAlignment);

				dictionary.Add("Shape", node.Shape.Id);
				dictionary.Add("Transparent", node.Transparent);

				// The float is read back through Convert.ToSingle, because a whole-valued number
				// returns as an int.
				dictionary.Add("ShapeOrientation", node.ShapeOrientation);
				dictionary.Add("RotateText", node.RotateText);
				dictionary.Add("PolygonalTextLayout", node.PolygonalTextLayout);

				// Markup is sent only when an SVG element exists, with no URL or index alternative
				// in this mode.
				if (node.Content != null && node.Content.SvgElement != null)
				{
					dictionary.Add("Content", ConverterUtils.Base64Encode(node.Content.SvgElement.OuterXml));
				}

			}
			return dictionary;
		}
	}
}
