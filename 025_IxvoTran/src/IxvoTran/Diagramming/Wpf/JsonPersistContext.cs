using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Json.Wpf;
using IxvoTran.Svg;
using System.Windows.Media.Imaging;
using IxvoTran.Common;
using IxvoTran.Diagramming;

#nullable disable

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Provides methods and data useful in initializing diagram items from JSON.
	/// </summary>
	public partial class JsonPersistContext : JsonContext
	{
		/// <summary>
		/// Provides a mapping between currently used clsId's and short JSON type identifiers.
		/// </summary>
		internal static Dictionary<string, string> TypeMap
		{
			get
			{
				return typeMap;
			}
		}

		static Dictionary<string, string> typeMap = new Dictionary<string, string>();

		/// <summary>
		/// Gets or sets a number that represents the format of the file in which the diagram is saved.
		/// </summary>
		public int FileVersion
		{
			get {return fileVersion; }
			internal set { fileVersion = value; }
		}

		/// <summary>
		/// Returns the latest version of the file format used for persistence of diagrams.
		/// </summary>
		public static int LatestFormat = 2;

		/// <summary>
		/// Initializes a new instance of the JsonPersistContext class.
		/// </summary>
		/// <param name="diagram">A diagram instance.</param>
		/// <param name="fileVersion">The version of the diagram file format.</param>
		public JsonPersistContext(Diagram diagram, int fileVersion)
			: this(diagram, fileVersion, true)
		{ }

		/// <summary>
		/// Initializes a new instance of the JsonPersistContext class.
		/// </summary>
		/// <param name="diagram">A diagram instance.</param>
		/// <param name="fileVersion">The version of the diagram file format.</param>
		/// <param name="trackItems">Indicates whether diagram items will be loaded subsequently during this context's lifetime.</param>
		public JsonPersistContext(Diagram diagram, int fileVersion, bool trackItems)
		{
			this.diagram = diagram;
			this.fileVersion = fileVersion;
			trackItems_ = trackItems;
			itemFactory = diagram;
			savedSvgs = new List<SvgContent>();
			savedVisios = new List<VisioStencil>();
			readItems = new Dictionary<int, DiagramItem>();
			// Images start out pooled by index; InplaceImages switches them to inline data.
			inplaceImages = false;
			savedImages = new List<ImageSource>();
		}

		/// <summary>
		/// Gets the utilized diagram instance.
		/// </summary>
		public Diagram Diagram
		{
			get { return diagram; }
		}

		#region Serialization

		#region Diagram Items

		private DiagramItem CreateItem(string typeName)
		{
			if (this.diagram == null)
				throw new InvalidOperationException(
					"Corrupt context. Diagram does not hold a reference to the persist context.");

			// Reverse lookup by short name. If two clsids share a short name, the first one
			// enumerated wins.
			string clsid = null;
			foreach (KeyValuePair<String, String> pair in JsonPersistContext.TypeMap)
				if (pair.Value == typeName)
				{
					clsid = pair.Key;
					break;
				}
			if (String.IsNullOrEmpty(clsid))
				throw new InvalidOperationException(typeName + " item type is not defined!");

			// Tries the factory first, then a constructor taking the Diagram, then a parameterless
			// one. Whichever succeeds, the item is bound to this diagram before it is returned.
			DiagramItem item = itemFactory.CreateItem(clsid) as DiagramItem;
			ClassRegistration ci = itemFactory.ClsidTable[clsid] as ClassRegistration;

			if (item == null)
			{
				ConstructorInfo cio = ci.ClassType.GetConstructor(new Type[] { typeof(Diagram) });
				if (cio != null)
					item = cio.Invoke(new object[] { this.diagram }) as DiagramItem;
				if (item == null)
				{
					cio = ci.ClassType.GetConstructor(Type.EmptyTypes);
					if (cio != null)
						item = cio.Invoke(new object[] { }) as DiagramItem;
				}
			}
			if (item == null)
				throw new InvalidOperationException(
					string.Format("Could not create an instance of {0}", ci.ClassType.FullName));

			item.SetDiagram(diagram);
			return item;
		}

		private T CreateObject<T>(string typeName) where T : class
		{
			T t = null;

			string clsid = null;
			foreach (KeyValuePair<string, string> pair in JsonPersistContext.TypeMap)
			{
				if (pair.Value == typeName)
				{
					clsid = pair.Key;
					break;
				}
			}
			if (String.IsNullOrEmpty(clsid))
				throw new InvalidOperationException(typeName + " item type is not defined!");

			ClassRegistration ci = Diagram.ClsidTable[clsid] as ClassRegistration;
			// Needs a public parameterless constructor, and the instance must be assignable to T;
			// otherwise this throws InvalidOperationException.
			ConstructorInfo cio = ci.ClassType.GetConstructor(Type.EmptyTypes);
			if (cio != null)
				t = cio.Invoke(null) as T;
			if (t == null)
				throw new InvalidOperationException(string.Format("Could not create an instance of {0}", ci.ClassType.FullName));

			return t;
		}

		/// <summary>
		/// Creates a serialized version of the specified diagram item.
		/// </summary>
		/// <param name="item">The item to be processed.</param>
		/// <returns>A JsonObject instance.</returns>
		public JsonObject SaveItem(DiagramItem item)
		{
			if (this.diagram == null)
				throw new InvalidOperationException(
					"Corrupt context. Diagram does not hold a reference to the persist context.");

			JsonObject obj = new JsonObject();

			ClassRegistration ci = itemFactory.TypeTable[item.GetType()] as ClassRegistration;
			if (ci != null && TypeMap.ContainsKey(ci.ClassId))
			{
				obj.Add("type", TypeMap[ci.ClassId].ToString());
				obj.Add("id", item.InstanceId);

				item.SaveToJson(obj, this);
				return obj;
			}
			else
				throw new InvalidOperationException(item.ToString() + " serialization is missing!");
		}

		/// <summary>
		/// Creates a serialized version of the specified diagram item's type.
		/// </summary>
		/// <param name="itemType">The type to be processed.</param>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteItemType(Type itemType)
		{
			ClassRegistration ci = itemFactory.TypeTable[itemType] as ClassRegistration;

			if (ci != null)
				if (TypeMap.ContainsKey(ci.ClassId))
					return new JsonValue(TypeMap[ci.ClassId].ToString());
			throw new InvalidOperationException(itemType + " serialization is missing!");
		}

		/// <summary>
		/// Obtains the serialized ID of the specified diagram item.
		/// </summary>
		/// <param name="item">The item to be processed.</param>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteItemId(DiagramItem item)
		{
			if (this.diagram == null)
				throw new InvalidOperationException(
					"Corrupt context. Diagram does not hold a reference to the persist context.");

			if (item == null) return null;
			return new JsonValue(item.InstanceId);
		}

		/// <summary>
		/// Creates a serialized version of the specified font.
		/// </summary>
		/// <param name="font">The font to be processed.</param>
		/// <returns>A JsonObject instance.</returns>
		public JsonObject WriteFont(Font font)
		{
			if (font == null)
				return (JsonObject)new JsonValue(null);

			JsonObject result = new JsonObject();
			result.Add("name", font.Name);
			result.Add("size", font.Size);
			result.Add("bold", font.Bold);
			result.Add("italic", font.Italic);
			result.Add("underline", font.Underline);
			return result;
		}

		/// <summary>
		/// Creates a serialized version of the specified thickness.
		/// </summary>
		/// <param name="thickness">The thickness to be processed.</param>
		/// <returns>A JsonObject instance.</returns>
		public JsonObject WriteThickness(Thickness thickness)
		{
			JsonObject result = new JsonObject();
			// NaN is written as 0 because JSON has no representation for NaN.
			result.Add("left", double.IsNaN(thickness.Left) ? 0 : thickness.Left);
			result.Add("top", double.IsNaN(thickness.Top) ? 0 : thickness.Top);
			result.Add("right", double.IsNaN(thickness.Right) ? 0 : thickness.Right);
			result.Add("bottom", double.IsNaN(thickness.Bottom) ? 0 : thickness.Bottom);

			return result;
		}

		/// <summary>
		/// Creates a serialized version of the specified text format.
		/// </summary>
		/// <param name="stringFormat">The format to be processed.</param>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteStringFormat(StringFormat stringFormat)
		{
			if (stringFormat == null)
				return new JsonValue(null);

			JsonObject result = new JsonObject();
			result.Add("alignment", WriteEnum(stringFormat.Alignment));
			result.Add("flags", WriteEnum(stringFormat.FormatFlags));
			result.Add("vAlignment", WriteEnum(stringFormat.LineAlignment));
			result.Add("trimming", WriteEnum(stringFormat.Trimming));

			return result;
		}

		static public JsonImageHandler ImageHandler;

		/// <summary>
		/// Creates a serialized version of the specified image.
		/// </summary>
		/// <param name="image">The image to be processed.</param>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteImage(ImageSource image)
		{
			if (image == null)
				return new JsonValue(null);

			if (this.inplaceImages)
				return WriteInlineImage(image);

			int imageId;
			// Repeated images share one slot. For example, writing images A, B, A yields ids 0, 1,
			// 0, and WriteImages then emits just [A, B]. The search is linear in the number of
			// images already saved.
			if (savedImages.Contains(image))
				imageId = savedImages.IndexOf(image);
			else
			{
				imageId = savedImages.Count;
				savedImages.Add(image);
			}

			return new JsonValue(imageId);
		}

		/// <summary>
		/// Creates a serialized version of the diagram images.
		/// </summary>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteImages()
		{
			if (this.inplaceImages)
				return new JsonValue(null);

			ArrayList list = new ArrayList();
			foreach (ImageSource image in savedImages)
				list.Add(WriteInlineImage(image));
			return new JsonValue(list);
		}

		internal JsonValue WriteInlineImage(ImageSource image)
		{
			// Bitmaps are always encoded here. Any other image goes through ImageHandler, and
			// without a handler it is written as null.
			if (image is BitmapSource)
				return new JsonValue(Converter.FromImage(image as BitmapSource));
			return ImageHandler?.FromImage(image);
		}

		/// <summary>
		/// Creates a serialized version of the specified anchor pattern.
		/// </summary>
		/// <param name="anchorPattern">The anchor pattern to be processed.</param>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteAnchorPattern(AnchorPattern anchorPattern)
		{
			if (anchorPattern == null)
				return new JsonValue(null);

			JsonObject obj = new JsonObject();
			// A pattern with an Id is written only as that id. One without an Id is written out in
			// full together with its short type name.
			if (anchorPattern.Id == "")
			{
				ClassRegistration ci = Diagram.TypeTable[anchorPattern.GetType()] as ClassRegistration;
				if (ci != null)
					if (TypeMap.ContainsKey(ci.ClassId))
						obj.Add("type", TypeMap[ci.ClassId]);

				anchorPattern.SaveToJson(obj, this);
				return obj;
			}
			else
			{
				obj.Add("id", new JsonValue(anchorPattern.Id));
				return obj;
			}
		}

		/// <summary>
		/// Creates a serialized version of the specified anchor point.
		/// </summary>
		/// <param name="anchorPoint">The anchor point to be processed.</param>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteAnchorPoint(AnchorPoint anchorPoint)
		{
			if (anchorPoint == null)
				return new JsonValue(null);

			JsonObject obj = new JsonObject();
			ClassRegistration ci = Diagram.TypeTable[anchorPoint.GetType()] as ClassRegistration;
			if (ci != null)
				if (TypeMap.ContainsKey(ci.ClassId))
					obj.Add("anchor", TypeMap[ci.ClassId]
						);
			anchorPoint.SaveToJson(obj, this);
			return obj;
		}

		internal JsonValue WriteTypedValue(PersistableAnchor anchor)
		{
			if (anchor == null)
				return new JsonValue(null);

			string type = "";
			if (anchor is PatternAnchor)
				type = "Aero";
			else if (anchor is PointAnchor)
				type = "Glow";

			if(anchor is GroupAnchor)
				type = "LightLayout";

			JsonObject obj = new JsonObject();
			obj.Add("type", type);

			anchor.SaveToJson(obj, this);

			return obj;
		}

		/// <summary>
		/// Creates a serialized version of the specified shape.
		/// </summary>
		/// <param name="shape">The shape to be processed.</param>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteShape(Shape shape)
		{
			if (shape == null)
				return new JsonValue(null);
			// A shape with an empty Id is saved as "rectangle", so it loads back through
			// Shape.FromId as that shape.
			return new JsonValue(shape.Id == "" ? "rectangle" : shape.Id);
		}

		internal JsonObject WriteGroupAttachment(Group.Attachment att)
		{
			if (att == null)
				return (JsonObject)new JsonValue(null);

			JsonObject obj = new JsonObject();
			obj.Add("type", WriteEnum(att.Type));
			obj.Add("data", att.Data);
			obj.Add("percents", WriteThicknessAsRect(att.Percents));

			return obj;
		}

		#endregion

		#region Graphic Resources

		/// <summary>
		/// Creates a serialized version of the specified SVG.
		/// </summary>
		/// <param name="svg">The SVG to be processed.</param>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteSvg(SvgContent svg)
		{
			// A null SVG returns null here rather than a JSON null value.
			if (svg == null)
				return null;

			if (this.inplaceImages)
				return WriteInlineSvg(svg);

			int wrkSvgId;
			if (savedSvgs.Contains(svg))
				wrkSvgId = savedSvgs.IndexOf(svg);
			else
			{
				wrkSvgId = savedSvgs.Count;
				savedSvgs.Add(svg);
			}

			return new JsonValue(wrkSvgId);
		}

		internal JsonValue WriteSvgs()
		{
			if (this.inplaceImages)
				return new JsonValue(null);

			ArrayList list = new ArrayList();
			foreach (SvgContent svg in savedSvgs)
				list.Add(WriteInlineSvg(svg));
			return new JsonValue(list);
		}

		internal JsonValue WriteInlineSvg(SvgContent svg)
		{
			return new JsonValue(Base64Encode(svg.SvgElement.OuterXml));
		}

		internal JsonObject WriteVisioContent(VisioContent content)
		{
			if (content == null)
				return null;

			JsonObject obj = new JsonObject();
			// With inline resources no stencil is pooled and an empty object is written.
			// ReadVisioContent returns null for it because "stencil" and "master" are missing.
			if (this.inplaceResources)
				return obj;

			int stencilId;
			// Stencils are pooled by index like images, so content from one stencil refers to a
			// single entry that WriteStencils writes once.
			if (savedVisios.Contains(content.Stencil))
				stencilId = savedVisios.IndexOf(content.Stencil);
			else
			{
				stencilId = savedVisios.Count;
				savedVisios.Add(content.Stencil);
			}

			obj.Add("stencil", stencilId);
			obj.Add("master", content.Master.UniversalName);
			
			var data = content.Serialize();
			obj.Add("content", Convert.ToBase64String(data));

			return obj;
		}

		private JsonObject WriteVisioStencil(VisioStencil stencil)
		{
			JsonObject obj = new JsonObject();
			stencil.Save(obj);
			return obj;
		}

		internal JsonValue WriteStencils()
		{
			if (this.inplaceResources)
				return new JsonValue(null);

			ArrayList list = new ArrayList();
			foreach (VisioStencil stencil in savedVisios)
				list.Add(WriteVisioStencil(stencil));
			return new JsonValue(list);
		}
		
		#endregion

		internal JsonValue WriteLayers()
		{
			ArrayList list = new ArrayList();
			foreach (Layer layer in diagram.Layers)
				list.Add(WriteLayer(layer));
			return new JsonValue(list);
		}

		private JsonObject WriteLayer(Layer layer)
		{
			JsonObject obj = new JsonObject();
			layer.Save(obj, this);
			return obj;
		}

		/// <summary>
		/// Creates a serialized version of the specified style.
		/// </summary>
		/// <param name="style">The style to be processed.</param>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteStyle(System.Windows.Style style)
		{
			if (style == null)
				return new JsonValue(null);

			JsonObject obj = new JsonObject();
			foreach (Setter prop in style.Setters)
			{
				if (prop.Property.Name.Equals("Background"))
					obj.Add("back", WriteBrush((Brush)prop.Value));
				else if (prop.Property.Name.Equals("Foreground"))
					obj.Add("fore", WriteBrush((Brush)prop.Value));
				else if (prop.Property.Name.Equals("BorderBrush"))
					obj.Add("brushColor", WriteBrushColor((Brush)prop.Value));
				else if (prop.Property.Name.Equals("BorderThickness"))
					obj.Add("strokeThickness", StrokeThicknessToPixel((double)prop.Value));
				else if (prop.Property.Name.Equals("StrokeDashStyle"))
					obj.Add("strokeDashStyle", WriteDashStyle((DashStyle)prop.Value));
				else if (prop.Property.Name.Equals("TextBrush")) //Shape
					obj.Add("textColor", WriteBrushColor((Brush)prop.Value));
				else if (prop.Property.Name.Equals("TextFamily")) //Shape
					obj.Add("textFont", ((FontFamily)prop.Value).Source);
				else if (prop.Property.Name.Equals("TextSize")) //Shape
					obj.Add("textFontSize", Convert.ToSingle(prop.Value));
				else if (prop.Property.Name.Equals("TextStyle")) //Shape
					obj.Add("textFontStyle", WriteFontStyle(prop.Value));
				else if (prop.Property.Name.Equals("CaptionStyle")) //Shape
					obj.Add("textFontStyle", WriteFontStyle(prop.Value));
				else if (prop.Property.Name.Equals("TextDecorations")) //Shape
					obj.Add("textFontStyle", WriteFontStyle(prop.Value));
				else if (prop.Property.Name.Equals("Effects"))
				{
					ArrayList list = new ArrayList();
					foreach (NodeEffect effect in (System.Collections.IList)prop.Value)
						list.Add(WriteEffect(effect));
					obj.Add("effects", new JsonValue(list));
				}
				else if (prop.Property.Name.Equals("LinkBrush")) //LinkShape
					obj.Add("link", WriteBrushColor((Brush)prop.Value));
				else if (prop.Property.Name.Equals("LinkPenWidth")) //LinkShape
					obj.Add("linkWidth", StrokeThicknessToPixel((double)prop.Value));
				else if (prop.Property.Name.Equals("LinkDashStyle")) //LinkShape
					obj.Add("dashStyle", WriteDashStyle((DashStyle)prop.Value));
			}

			return obj;
		}

		/// <summary>
		/// Creates a serialized version of the specified effect.
		/// </summary>
		/// <param name="effect">The effect to be processed.</param>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteEffect(NodeEffect effect)
		{
			if (effect == null)
				return new JsonValue(null);

			JsonObject obj = new JsonObject();

			ClassRegistration ci = Diagram.TypeTable[effect.GetType()] as ClassRegistration;
			if (ci != null)
			{
				if (TypeMap.ContainsKey(ci.ClassId))
				{
					obj.Add("type", TypeMap[ci.ClassId]);
					effect.SaveToJson(obj, this);
				}
			}
			else
			{
				// Only a type missing from TypeTable throws. A type that is registered but absent
				// from TypeMap is written as an empty object.
				throw new InvalidOperationException(effect.ToString() + " serialization is missing!");
			}
			return obj;
		}

		/// <summary>
		/// Creates a serialized version of the specified theme.
		/// </summary>
		/// <param name="theme">The theme to be processed.</param>
		/// <returns>A JsonObject instance.</returns>
		public JsonObject WriteTheme(Theme theme)
		{
			if (theme == null)
				return (JsonObject)new JsonValue(null);

			return WriteThemeObject(theme);
		}

		internal JsonObject WriteThemeObject(Theme theme)
		{
			JsonObject obj = new JsonObject();
			theme.WriteJsonStyles(obj, this);
			return obj;
		}

		/// <summary>
		/// Creates a serialized version of the specified tag value.
		/// </summary>
		/// <param name="item">One of the diagram's items to which the tag belongs.</param>
		/// <param name="tagValue">The tag to be processed.</param>
		/// <param name="propertyName">The property name, if any, from which the tag is obtained.</param>
		/// <returns>A JsonValue instance.</returns>
		public JsonValue WriteTag(object item, object tagValue, string propertyName)
		{
			if (tagValue == null)
				return new JsonValue(null);

			JsonObject obj = new JsonObject();
			bool isCustomSerialized = false;
			// The diagram handler may fill obj and claim the tag. When it does not, the tag falls
			// back to the generic object writer.
			if (diagram != null)
				isCustomSerialized = diagram.OnSerializeTag(item, tagValue, propertyName, ref obj, this);

			if (!isCustomSerialized)
				return base.WriteObject(tagValue);

			return obj;
		}

		#endregion

		#region Deserialization

		#region Diagram Items

		/// <summary>
		/// Initializes a diagram item from the specified JSON object.
		/// </summary>
		/// <param name="obj">A JsonObject instance with serialized state.</param>
		/// <returns>The initialized item.</returns>
		public DiagramItem InitItem(JsonObject obj)
		{
			string type = (string)obj["type"];

			DiagramItem item;

			int oldId = (int)obj["id"];
			if (readItems.ContainsKey(oldId))
				item = readItems[oldId];
			else
			{
				item = CreateItem(type);
				readItems[oldId] = item;
			}

			// The saved id is reapplied even when the item already existed, so a later save writes
			// the same ids and the stored references stay valid.
			item.InstanceId = oldId;
			return item;
		}

		/// <summary>
		/// Loads a diagram item from the specified JSON object.
		/// </summary>
		/// <param name="obj">A JsonObject instance with serialized state.</param>
		/// <returns>The instance of loaded item.</returns>
		public DiagramItem LoadItem(JsonObject obj)
		{
			String itemType = (string)obj["type"];

			DiagramItem item;
			// Untracked items are never added to readItems, so ReadItemId cannot find them and
			// ResolveReferences skips them.
			if (!trackItems_)
			{
				item = CreateItem(itemType);
				item.LoadFromJson(obj, this);
			}
			else
			{
				int id = (int)obj["id"];
				if (readItems.ContainsKey(id))
					item = readItems[id];
				else
				{
					item = CreateItem(itemType);
					readItems[id] = item;
				}

				// LoadFromJson runs before InstanceId is set; state that LoadFromJson assigns to
				// InstanceId is therefore overwritten by the saved id.
				item.LoadFromJson(obj, this);
				item.InstanceId = id;
			}

			return item;
		}
		
		/// <summary>
		/// Runs in three passes over the loaded items. Nodes are handled first so that containers,
		/// bounds and visibility exist before links attach to them; links come second because they
		/// look up their end nodes by id; the node link lists come last because they index links
		/// that only now are fully connected.
		/// </summary>
		internal void ResolveReferences()
		{
			foreach (DiagramItem item in readItems.Values)
			{
				if (item is DiagramNode)
				{
					if (ItemProperties.ContainsKey(item))
					{
						Dictionary<object, object> props = ItemProperties[item];
						if (props.ContainsKey("selected"))
							item.Selected = (bool)props["selected"];
						if (props.ContainsKey("visible"))
							item.Visible = (bool)props["visible"];

						DiagramNode node = item as DiagramNode;
						// The bounds as loaded are kept before the node is inserted into its
						// parent container and reapplied afterwards, so insertion cannot leave the
						// node at a different position. The same entry is read again in the third
						// pass. A node that already has an "entireBounds" entry makes this Add
						// throw.
						props.Add("entireBounds", node.Bounds);
						if (props.ContainsKey("parent"))
							(ReadItemId((JsonValue)(int)props["parent"]) as ContainerNode).Insert(node);
						node.SetBounds((Rect)props["entireBounds"]);

						if (props.ContainsKey("autoDeleteItems"))
							node.GetActualGroup(node).AutoDeleteItems = (bool)props["autoDeleteItems"];
					}
				}
			}

			foreach (DiagramItem item in readItems.Values)
			{
				if (item is DiagramLink)
				{
					if (ItemProperties.ContainsKey(item))
					{
						Dictionary<object, object> props = ItemProperties[item];
						if (props.ContainsKey("selected"))
							item.Selected = (bool)props["selected"];
						if (props.ContainsKey("visible"))
							item.Visible = (bool)props["visible"];

						DiagramLink link = item as DiagramLink;
						// The control points are copied before the ends are assigned, because
						// setting the origin and destination can reroute the link. They are
						// written back further down so the saved geometry wins.
						PointCollection controlPoints = link.ControlPoints.Clone();

						if (props.ContainsKey("destination"))
							link.Destination = (DiagramNode)ReadItemId((JsonValue)(int)props["destination"]);
						if (props.ContainsKey("origin"))
							link.Origin = (DiagramNode)ReadItemId((JsonValue)(int)props["origin"]);
						if (props.ContainsKey("destination"))
							link.Destination = (DiagramNode)ReadItemId((JsonValue)(int)props["destination"]);
						if (props.ContainsKey("originIndex"))
							link.OriginIndex = (int)props["originIndex"];
						if (props.ContainsKey("destinationIndex"))
							link.DestinationIndex = (int)props["destinationIndex"];

						// A link with a missing or unsaved end gets a placeholder node, so the
						// code below can always reach both OriginConnection and
						// DestinationConnection.
						if (link.Origin == null)
							link.Origin = new DummyNode(this.diagram);
						if (link.Destination == null)
							link.Destination = new DummyNode(this.diagram);

						if (props.ContainsKey("originBounds"))
							link.OriginConnection.RelativePosition = (Point)props["originBounds"];
						if (props.ContainsKey("destBounds"))
							link.DestinationConnection.RelativePosition = (Point)props["destBounds"];

						if (props.ContainsKey("originAnchor"))
							link.OriginAnchor = (int)props["originAnchor"];
						if (props.ContainsKey("destAnchor"))
							link.DestinationAnchor = (int)props["destAnchor"];

						if (props.ContainsKey("shape"))
							link.Shape = (LinkShape)props["shape"];

						link.ControlPoints.Clear();
						link.ControlPoints.AddRange(controlPoints);
						link.UpdateFromPoints(false);

						// Relative positions are applied a second time because UpdateFromPoints
						// may recompute them from the restored control points.
						if (props.ContainsKey("originBounds"))
							link.OriginConnection.RelativePosition = (Point)props["originBounds"];
						if (props.ContainsKey("destBounds"))
							link.DestinationConnection.RelativePosition = (Point)props["destBounds"];

						diagram.Links.Add(link);
						// Link entries are dropped here, while node entries survive until the
						// third pass, which still reads "entireBounds", "outLinks", "inLinks" and
						// the attachment keys.
						ItemProperties.Remove(item);
					}
				}
			}

			foreach (DiagramItem item in readItems.Values)
			{
				if (item is DiagramNode)
				{
					if (ItemProperties.ContainsKey(item))
					{
						DiagramNode diaNode = (DiagramNode)item;
						Dictionary<object, object> props = ItemProperties[item];
						if (props.ContainsKey("outLinks"))
						{
							int[] ids = (int[])props["outLinks"];
							// Links are placed by position, so each slot ends up holding the link
							// that was saved at that position. An id that was never loaded throws
							// KeyNotFoundException.
							for (int i = 0; i < ids.Length; i++)
							{
								int id = ids[i];
								diaNode.OutgoingLinks[i] = (DiagramLink)readItems[id];
							}
						}
						if (props.ContainsKey("inLinks"))
						{
							int[] ids = (int[])props["inLinks"];
							for (int i = 0; i < ids.Length; i++)
							{
								int id = ids[i];
								diaNode.IncomingLinks[i] = (DiagramLink)readItems[id];
							}
						}
						// Attachment to a group is delayed to this pass so that the target group
						// has its final bounds. The node bounds are set again afterwards because
						// attaching can move the node.
						if (props.ContainsKey("attachedToPropSet"))
						{
							PostResolveGroupAttachments(diaNode);
							diaNode.SetBounds((Rect)props["entireBounds"]);
						}

						ItemProperties.Remove(item);
					}
				}
			}
		}

		/// <summary>
		/// Deserializes the specified item's ID.
		/// </summary>
		/// <param name="value">The JsonValue representation of the ID.</param>
		/// <returns>A DiagramItem instance.</returns>
		public DiagramItem ReadItemId(JsonValue value)
		{
			// Throws KeyNotFoundException when the id belongs to no item created or loaded so far
			// through this context.
			return readItems[(int)value];
		}

		void PostResolveGroupAttachments(DiagramNode node)
		{
			Dictionary<object, object> props = ItemProperties[node];

			if (props.ContainsKey("attachedToProp"))
			{
				DiagramItem group = ReadItemId((JsonValue)(int)props["attachedToProp"]);

				if (props.ContainsKey("attachedProps"))
					node.AttachTo(group, (JsonValue)props["attachedProps"], this);
				else
					node.AttachTo((DiagramNode)group, AttachToNode.TopLeft);
			}
		}

		/// <summary>
		/// Deserializes the specified font.
		/// </summary>
		/// <param name="obj">The font to deserialize.</param>
		/// <returns>The deserialized font.</returns>
		public Font ReadFont(JsonObject obj)
		{
			return ReadFont(obj, null);
		}

		/// <summary>
		/// Deserializes the specified font and returns a default font if necessary.
		/// </summary>
		/// <param name="obj">The font to deserialize.</param>
		/// <param name="defaultFont">The default font to return.</param>
		/// <returns>The deserialized font or the default if the font cannot be deserialized.</returns>
		public Font ReadFont(JsonObject obj, Font defaultFont)
		{
			if (obj == null)
				return defaultFont;

			string name = (string)obj["name"];
			// "size" is required. The style flags default to false when absent, and the result is
			// passed through the diagram's font normalization.
			float size = (float)obj.GetValue("size");
			bool bold = obj.GetValue("bold") != null ? (bool)obj["bold"] : false;
			bool italic = obj.GetValue("italic") != null ? (bool)obj["italic"] : false;
			bool underline = obj.GetValue("underline") != null ? (bool)obj["underline"] : false;
			Font f = new Font(name, size);
			if (bold)
				f.Weight = FontWeights.Bold;
			if (italic)
				f.Style = FontStyles.Italic;
			if (underline)
				f.Decorations.Add(TextDecorations.Underline);

			return diagram.NormalizeFont(f, false);
		}

		/// <summary>
		/// Deserializes the specified thickness.
		/// </summary>
		/// <param name="value">The thickness to deserialize.</param>
		/// <returns>The deserialized thickness.</returns>
		public Thickness ReadThickness(JsonValue value)
		{
			if (value == null)
				return new Thickness();

			Thickness result = new Thickness();
			JsonObject thickness = (JsonObject)value;
			result.Left = (float)thickness["left"];
			result.Top = (float)thickness["top"];
			result.Right = (float)thickness["right"];
			result.Bottom = (float)thickness["bottom"];

			return result;
		}

		/// <summary>
		/// Deserializes the specified text format.
		/// </summary>
		/// <param name="value">The format to deserialize.</param>
		/// <returns>The deserialized text format.</returns>
		public StringFormat ReadStringFormat(JsonValue value)
		{
			if (value == null)
				return null;
			JsonObject format = (JsonObject)value;

			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = (StringAlignment)ReadEnum(format["alignment"]);
			stringFormat.FormatFlags = (StringFormatFlags)ReadEnum(format["flags"]);
			stringFormat.LineAlignment = (StringAlignment)ReadEnum(format["vAlignment"]);
			stringFormat.Trimming = (StringTrimming)ReadEnum(format["trimming"]);

			return stringFormat;
		}

		/// <summary>
		/// Deserializes the specified image.
		/// </summary>
		/// <param name="value">The image to deserialize.</param>
		/// <returns>The deserialized image.</returns>
		public ImageSource ReadImage(JsonValue value)
		{
			if (value == null)
				return null;

			if (this.inplaceImages)
				return ReadInlineImage(value);

			int imageId = (int)value;
			// An id at or past the end of the list yields null rather than an exception. A
			// negative id still throws from the list indexer.
			if (savedImages.Count <= imageId)
				return null;

			return savedImages[imageId];
		}

		/// <summary>
		/// Deserializes the diagram images.
		/// </summary>
		/// <param name="value">The images to deserialize.</param>
		public void ReadImages(JsonValue value)
		{
			if (this.inplaceImages)
				return;

			if (value == null)
				throw new Exception("Corrupt context. No images data available.");

			foreach (string val in value.ToArrayList())
			{
				ImageSource image = ReadInlineImage(val);
				if (image != null)
					savedImages.Add(image);
			}
		}

		internal ImageSource ReadInlineImage(JsonValue value)
		{
			// The user handler gets first chance. The built-in converter is used only when the
			// handler is absent or returns null.
			ImageSource image = ImageHandler?.ToImage(value);
			if (image != null)
				return image;
			// only if the user handler fails
			return Converter.ToImage(value.ToString());
		}

		/// <summary>
		/// Deserializes the specified anchor pattern.
		/// </summary>
		/// <param name="value">The anchor pattern to deserialize.</param>
		/// <returns>The deserialized anchor pattern.</returns>
		public AnchorPattern ReadAnchorPattern(JsonValue value)
		{
			if (value == null)
				return null;

			AnchorPattern ap = null;
			string id = null;

			JsonObject obj = (JsonObject)value;
			// A registered pattern found by its id is returned as is. Otherwise the pattern is
			// rebuilt from the stored contents and given the saved id.
			if (obj.GetValue("id") != null)
			{
				id = (string)obj["id"];
				ap = AnchorPattern.FromId(id);

				if (ap != null)
					return ap;
			}

			if (obj.ContainsKey("anchor"))
			{
				string type = (string)obj["anchor"];
				ap = CreateObject<AnchorPattern>(type);
			}

			if (ap == null)
				ap = new AnchorPattern();

			if (id != null)
				ap.forceId(id);

			ap.LoadFromJson(obj, this);
			return ap;
		}

		/// <summary>
		/// Deserializes the specified anchor point.
		/// </summary>
		/// <param name="value">The anchor point to deserialize.</param>
		/// <returns>The deserialized anchor point.</returns>
		public AnchorPoint ReadAnchorPoint(JsonValue value)
		{
			if (value == null)
				return null;

			AnchorPoint ap = null;
			JsonObject obj = (JsonObject)value;
			if (obj.ContainsKey("anchor"))
			{
				string type = (string)obj["anchor"];
				ap = CreateObject<AnchorPoint>(type);
			}

			if (ap == null)
				ap = new AnchorPoint();

			ap.LoadFromJson(obj, this);
			return ap;
		}

		/// <summary>
		/// Deserializes the specified typed anchor value.
		/// </summary>
		/// <param name="value">The value to deserialize.</param>
		/// <returns>The deserialized anchor value.</returns>
		internal PersistableAnchor ReadTypedValue(JsonValue value)
		{
			if (value == null)
				return null;

			string type = null;
			JsonObject obj = (JsonObject)value;
			if (obj.GetValue("type") != null)
			{
				type = (string)obj["type"];
			}

			if(string.IsNullOrEmpty(type))
				return null;

			PersistableAnchor anchor = null;
			if (type == "Aero")
			{
				anchor = new PatternAnchor();
			}
			else if (type == "LightLayout")
			{
				anchor = new PointAnchor();
			}
			else if (type == "Glow")
			{
				anchor = new GroupAnchor();
			}
			if (anchor != null)
				anchor.LoadFromJson(obj, this);

			return anchor;
		}

		/// <summary>
		/// Deserializes the specified shape.
		/// </summary>
		/// <param name="value">The shape to deserialize.</param>
		/// <returns>The deserialized shape.</returns>
		public Shape ReadShape(JsonValue value)
		{
			if (value == null)
				return null;

			return Shape.FromId((string)value);
		}

		internal void ReadGroupAttachment(Group group, DiagramNode node, JsonValue value)
		{
			if (value == null)
				return;

			JsonObject att = (JsonObject)value;
			Group.Attachment loaded = new Group.Attachment();
			loaded.Node = node;
			loaded.Type = (AttachTo)ReadEnum(att["type"]);
			loaded.Data = (int)att["data"];
			loaded.Percents = ReadRectAsThickness(att["percents"]);

			// Formats earlier than 2 store ControlledByMaster attachments as fractional positions,
			// so these are converted on load.
			if (fileVersion < 2 && loaded.Type == AttachTo.ControlledByMaster)
				loaded.Type = AttachTo.FractionalPosition;

			group.InternalAttach(loaded, true);
		}

		#endregion

		#region Graphic Resources

		void SetStyleValue(System.Windows.Style style, Type ownerType, string propName, object value)
		{
			if (propName == "Background")
				propName = "BackgroundProperty";
			else if (propName == "Foreground")
				propName = "ForegroundProperty";
			else if (propName == "Fill")
				propName = "FillProperty";
			else
				propName += "Property";

			if (propName == "TextDecorationsProperty")
			{
				if (value.GetType() == typeof(FontWeight))
					propName = "FontWeightProperty";
				else if (value.GetType() == typeof(TextDecorationCollection))
					propName = "TextDecorationsProperty";
			}
			
			// Names that match no public static field on the type or its base types are skipped,
			// so a style never fails on an unknown property.
			DependencyProperty dp = DependencyPropertyFromName(ownerType, propName);
			if (dp != null)
				style.Setters.Add(new Setter(dp, value));
		}

		/// <summary>
		/// Deserializes the specified style.
		/// </summary>
		/// <param name="value">The style to deserialize.</param>
		/// <returns>The deserialized style.</returns>
		public System.Windows.Style ReadStyle(JsonValue value, Type type)
		{
			if (value == null)
				return null;

			System.Windows.Style s = new System.Windows.Style();
			s.TargetType = type;

			JsonObject obj = (JsonObject)value;
			if (obj.GetValue("back") != null)
				SetStyleValue(s, type, "Background", ReadBrush(obj["back"]));
			if (obj.GetValue("fore") != null)
				SetStyleValue(s, type, "Foreground", ReadBrush(obj["fore"]));
			if (obj.GetValue("fill") != null) //Node
				SetStyleValue(s, type, "Fill", ReadBrush(obj["fill"]));
			if (obj.GetValue("brushColor") != null)
				SetStyleValue(s, type, "BorderBrush", ReadBrushColor(obj["brushColor"]));
			if (obj.GetValue("strokeThickness") != null)
				SetStyleValue(s, type, "BorderThickness", StrokeThicknessFromPixel(obj["strokeThickness"]));
			if (obj.GetValue("strokeDashStyle") != null)
				SetStyleValue(s, type, "StrokeDashStyle", ReadDashStyle(obj["strokeDashStyle"]));
			if (obj.GetValue("textColor") != null) //Shape
				SetStyleValue(s, type, "TextBrush", ReadBrushColor(obj["textColor"]));
			if (obj.GetValue("textFont") != null) //Shape
				SetStyleValue(s, type, "TextFamily", new FontFamily((string) obj["textFont"]));
			if (obj.GetValue("textFontSize") != null) //Shape
				SetStyleValue(s, type, "TextSize", (double)obj["textFontSize"]);
			if (obj.GetValue("textFontStyle") != null) //Shape
				SetStyleValue(s, type, "TextStyle", ReadFontStyle(obj["textFontStyle"]));
			if (obj.GetValue("effects") != null)
			{
				ArrayList list = obj["effects"].ToArrayList();
				IList effects = new List<NodeEffect>();
				for (int i = 0, count = list.Count; i < count; ++i)
				{
					NodeEffect ef = ReadEffect(new JsonValue(list[i]));
					if (ef != null)
						effects.Add(ef);
				}
				SetStyleValue(s, type, "Effects", effects);
			}
			if (obj.GetValue("link") != null) //LinkShape
				SetStyleValue(s, type, "LinkBrush", ReadBrushColor(obj["link"]));
			if (obj.GetValue("linkWidth") != null) //LinkShape
				SetStyleValue(s, type, "LinkPenWidth", StrokeThicknessFromPixel(obj["linkWidth"]));
			else
				SetStyleValue(s, type, "LinkPenWidth", 1.0);
			if (obj.GetValue("dashStyle") != null) //LinkShape
				SetStyleValue(s, type, "LinkDashStyle", ReadDashStyle(obj["dashStyle"]));

			return s;
		}

		/// <summary>
		/// Deserializes the specified effect.
		/// </summary>
		/// <param name="value">The effect to deserialize.</param>
		/// <returns>The deserialized effect.</returns>
		public NodeEffect ReadEffect(JsonValue value)
		{
			if (value == null)
				return null;

			JsonObject obj = (JsonObject)value;
			// WriteEffect writes an empty object for a registered type that has no short name in
			// TypeMap; such an entry reads back as null.
			if (!obj.ContainsKey("type"))
				return null;

			string type = (string)obj["type"];

			// Effects of these two types are dropped on load and never reach the style.
			if (type == "IxvoTran.Diagramming.DropShadow")
				return null; // We have silently dropped this

			if (type == "IxvoTran.Diagramming.Blur")
				return null; // We have silently dropped this

			NodeEffect effect = CreateObject<NodeEffect>(type);
			if (effect == null)
				return null;

			effect.LoadFromJson(obj, this);
			return effect;
		}

		internal void ReadSvgs(JsonValue array)
		{
			if (this.inplaceImages)
				return;

			if (array == null)
				return;

			foreach (string val in array.ToArrayList())
			{
				SvgContent svg = ParseSvg(val);
				if (svg != null)
					savedSvgs.Add(svg);
			}
		}

		/// <summary>
		/// Deserializes the specified SVG.
		/// </summary>
		/// <param name="value">The SVG to deserialize.</param>
		/// <returns>The deserialized SVG.</returns>
		public SvgContent ReadSvg(JsonValue value)
		{
			if (value == null)
				return null;

			if (this.inplaceImages)
				return ParseSvg(value);

			int wrkSvgId = (int)value;
			// SVG ids refer to the list filled by ReadSvgs. An id past the end yields null.
			if (savedSvgs.Count <= wrkSvgId)
				return null;

			return savedSvgs[wrkSvgId];
		}
		
		internal SvgContent ParseSvg(JsonValue value)
		{
			SvgContent svg = new SvgContent();
			System.Xml.XmlDocument document = new System.Xml.XmlDocument();
			document.LoadXml(Base64Decode(value.ToString()));
			svg.Parse(document);

			return svg;
		}

		internal VisioContent ReadVisioContent(JsonValue value)
		{
			if (value == null)
				return null;

			JsonObject model = (JsonObject)value;
			if (!model.ContainsKey("stencil") || !model.ContainsKey("master") || this.inplaceResources)
				return null;

			// Stencil indices refer to the list filled by ReadStencils, which therefore has to run
			// first. An index past the end yields null.
			int index = Converter.ToInt32((string)model["stencil"]);
			if (savedVisios.Count <= index)
				return null;

			string master = (string)model["master"];
			VisioContent content = VisioContent.Create(savedVisios[index], master);
		
			var content64 = (string)model["content"];
			var contentData = Convert.FromBase64String(content64);
			content.DeSerialize(contentData);
				
			return content;
		}

		internal void ReadStencils(JsonValue array)
		{
			if (this.inplaceResources)
				return;
			if (array == null)
				return;

			foreach (JsonObject val in array.ToArrayList())
			{
				VisioStencil stencil = ReadStencil(val);
				if (stencil != null)
					savedVisios.Add(stencil);
			}
		}

		internal VisioStencil ReadStencil(JsonObject obj)
		{
			VisioStencil stencil = VisioStencil.Create();
			stencil.Load(obj);
			return stencil;
		}

		internal void ReadLayers(JsonValue array)
		{
			if (array == null)
				return;

			foreach (JsonObject val in array.ToArrayList())
			{
				Layer layer = ReadLayer(val);
				if (layer != null)
					diagram.Layers.Add(layer);
			}
		}

		internal Layer ReadLayer(JsonObject obj)
		{
			Layer layer = new Layer();
			layer.Load(obj, this);
			return layer;
		}

		/// <summary>
		/// Deserializes the specified theme.
		/// </summary>
		/// <param name="value">The theme to deserialize.</param>
		/// <returns>The deserialized theme.</returns>
		public Theme ReadTheme(JsonValue value)
		{
			if (value == null)
				return null;

			JsonObject obj = (JsonObject)value;
			return ReadThemeObject(obj);
		}

		internal Theme ReadThemeObject(JsonObject obj)
		{
			Theme theme = new Theme();
			theme.ReadJsonStyles(obj, this);

			return theme;
		}

		/// <summary>
		/// Deserializes the specified tag value.
		/// </summary>
		/// <param name="item">The diagram item to which the tag belongs.</param>
		/// <param name="tagValue">The tag to deserialize.</param>
		/// <param name="propertyName">The property name, if any, from which the tag is obtained.</param>
		/// <returns>The deserialized tag.</returns>
		public object ReadTag(object item, JsonValue tagValue, string propertyName)
		{
			if (tagValue == null)
				return null;

			object deserializedTag = null;
			bool isCustomSerialized = false;
			// Mirrors WriteTag: the diagram handler is tried first and the generic reader is used
			// only when the handler declines.
			if (diagram != null)
				isCustomSerialized = diagram.OnDeserializeTag(item, ref deserializedTag, propertyName, (JsonObject)tagValue, this);
			if (!isCustomSerialized)
				return base.ReadObject(tagValue);

			return deserializedTag;
		}

		#endregion

		#region Stroke thickness

		internal double StrokeThicknessFromPixel(JsonValue value)
		{
			if (value == null)
				return 0;

			// A stored width of zero is read as one pixel, so a loaded stroke never ends up with
			// zero width.
			if ((float)value == 0)
				value = 1.0;
			// Widths are stored in pixels whatever MeasureUnit is; StrokeThicknessToPixel is the
			// matching writer.
			return GraphicsUnit.Pixel.Convert((float)value, diagram.MeasureUnit);
		}

		internal double StrokeThicknessToPixel(object value)
		{
			if (value == null)
				return 0;

			double v = (double)value;
			return diagram.MeasureUnit.Convert((float)v, GraphicsUnit.Pixel);
		}

		#endregion

		internal bool InplaceImages
		{
			set { this.inplaceImages = value; }
			get { return inplaceImages; }
		}

		#endregion

		#region Private fields
		Diagram diagram;
		IItemFactory itemFactory;
		Dictionary<int, DiagramItem> readItems;
		Dictionary<DiagramItem, Dictionary<object, object>> itemProperties;
		protected bool inplaceImages;
		List<ImageSource> savedImages;
		List<SvgContent> savedSvgs;
		List<VisioStencil> savedVisios;
		int fileVersion;
		/// <summary>
		/// The constructors always assign this, so the initializer only holds before they run.
		/// </summary>
		bool trackItems_ = true;
		#endregion

		internal void AddItemProperty(DiagramItem item, object propName, object propValue)
		{
			// Dictionary.Add throws on a duplicate key, so storing a second value under the same
			// name for the same item throws.
			if (ItemProperties.ContainsKey(item))
			{
				try
				{
					ItemProperties[item].Add(propName, propValue);
				}
				catch
				{
					throw;
				}
			}
			else
			{
				Dictionary<object, object> it = new Dictionary<object, object>();
				it.Add(propName, propValue);
				try
				{
					ItemProperties.Add(item, it);
				}
				catch
				{
					throw;
				}
			}
		}

		internal Dictionary<DiagramItem, Dictionary<object, object>> ItemProperties
		{
			// Created on first access, so callers never see null.
			get
			{
				if (itemProperties == null)
					itemProperties = new Dictionary<DiagramItem, Dictionary<object, object>>();
				return itemProperties;
			}
			set
			{
				itemProperties = value;
			}
		}

		/// <summary>
		/// Searches the type and then each base type, so the declaration nearest the derived type
		/// wins. Returns null when none is found.
		/// </summary>
		private static DependencyProperty DependencyPropertyFromName(Type type, string name)
		{
			FieldInfo info = null;
			while (info == null && type != null)
			{
				info = type.GetField(name, BindingFlags.Static | BindingFlags.Public);
				type = type.BaseType;
			}

			if (info != null)
				return (DependencyProperty)info.GetValue(null); //dependency property is a static field
			return null;
		}

	}
}
