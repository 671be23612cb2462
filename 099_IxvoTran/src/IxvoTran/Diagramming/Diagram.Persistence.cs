using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Saving and loading of the whole diagram: the binary format through PersistContext
	/// (SaveToStream, LoadFromStream, their file and async forms in Diagram.cs), XML through
	/// XmlPersistContext and JSON through JsonPersistContext (the forms Diagram.WorkersAndEnumerators.cs's workers
	/// and Diagram.AsyncPersistence.cs's async methods call), and the helpers Diagram.Json.cs's SaveToJson and
	/// LoadFromJson call. Written from those callers and the item model's own persistence.
	/// </summary>
	public partial class Diagram
	{
		#region Binary

		/// <summary>
		/// Saves the document to a stream; with <paramref name="clearDirty"/> the diagram counts
		/// as unchanged afterwards.
		/// </summary>
		public void SaveToStream(Stream stream, bool clearDirty)
		{
			UpdateRuntimeIndices();
			PersistContext context = new PersistContext(stream, this, serializationBinder);
			context.WriteHeader();
			BinaryWriter writer = context.Writer;

			context.SaveRectF(bounds);
			writer.Write(measureUnit.Id);
			context.SaveBrush(backBrush);
			writer.Write(backgroundImage != null);
			if (backgroundImage != null)
				context.SaveImage(backgroundImage);
			writer.Write((int)backgroundImageAlign);
			writer.Write(showGrid);
			writer.Write(alignToGrid);
			writer.Write(gridSizeX);
			writer.Write(gridSizeY);
			writer.Write((int)linkShape);
			writer.Write(routeLinks);
			writer.Write(enableLanes);
			writer.Write(layers.Count);
			foreach (Layer layer in layers)
				layer.SaveToBinary(writer, context);
			writer.Write(activeLayer);
			context.SaveTag("Tag", tag, this);

			context.SaveObject(nodes);
			context.SaveObject(links);
			context.SaveObject(laneGrid);
			context.WriteReferencedObjects();
			writer.Flush();

			if (clearDirty)
				modified = false;
		}

		/// <summary>
		/// Loads the document from a stream, replacing the diagram's items and settings.
		/// </summary>
		public void LoadFromStream(Stream stream)
		{
			TryLoadFromStreamInternal(stream, false);
		}

		/// <summary>
		/// Loads the document from a stream; with <paramref name="handleCorruption"/> the objects
		/// that cannot be read are skipped.
		/// </summary>
		internal void TryLoadFromStreamInternal(Stream stream, bool handleCorruption)
		{
			bool undoWasEnabled = undoManager.UndoEnabled;
			bool oldCorruption = PersistContext.HandleCorruption;
			try
			{
				isLoading = true;
				OnMassUpdateStart(EventArgs.Empty);
				ClearAll();
				undoManager.UndoEnabled = false;
				PersistContext.HandleCorruption = handleCorruption;

				PersistContext context = new PersistContext(stream, this, serializationBinder);
				context.ReadHeader();
				BinaryReader reader = context.Reader;
				loadedVersion = context.FileVersion;

				bounds = context.LoadRectF();
				measureUnit = MeasureUnit.FromId(reader.ReadInt32()) ?? MeasureUnit.Millimeter;
				backBrush = context.LoadBrush();
				backgroundImage = reader.ReadBoolean() ? context.LoadImage() : null;
				backgroundImageAlign = (ImageAlign)reader.ReadInt32();
				showGrid = reader.ReadBoolean();
				alignToGrid = reader.ReadBoolean();
				gridSizeX = reader.ReadSingle();
				gridSizeY = reader.ReadSingle();
				linkShape = (LinkShape)reader.ReadInt32();
				routeLinks = reader.ReadBoolean();
				enableLanes = reader.ReadBoolean();
				layers.Clear();
				int layerCount = reader.ReadInt32();
				for (int i = 0; i < layerCount; i++)
				{
					Layer layer = new Layer();
					layer.LoadFromBinary(reader, context);
					layers.Add(layer);
				}
				activeLayer = reader.ReadInt32();
				tag = context.LoadTag("Tag", this);

				DiagramNodeCollection loadedNodes = context.LoadObject() as DiagramNodeCollection;
				DiagramLinkCollection loadedLinks = context.LoadObject() as DiagramLinkCollection;
				Lanes.Grid loadedGrid = context.LoadObject() as Lanes.Grid;
				context.LoadRemainingObjects();
				context.SetReferences();

				if (loadedNodes != null)
					foreach (DiagramNode node in loadedNodes)
						AddItemInternal(node);
				if (loadedLinks != null)
					foreach (DiagramLink link in loadedLinks)
						AddItemInternal(link);
				if (loadedGrid != null)
					SetReference(7, loadedGrid);

				InitItemsAfterLoad();
				ResetDocSize();
				modified = false;
			}
			finally
			{
				PersistContext.HandleCorruption = oldCorruption;
				isLoading = false;
				undoManager.UndoEnabled = undoWasEnabled;
				OnMassUpdateEnd(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Saves the document to a stream as an asynchronous operation.
		/// </summary>
		public Task SaveToStreamAsync(Stream stream, CancellationToken cancellationToken, bool clearDirty)
		{
			MemoryStream buffer = new MemoryStream();
			SaveToStream(buffer, clearDirty);
			buffer.Position = 0;
			return buffer.CopyToAsync(stream, 81920, cancellationToken);
		}

		/// <summary>
		/// Loads the document from a stream as an asynchronous operation.
		/// </summary>
		public async Task LoadFromStreamAsync(Stream stream, CancellationToken cancellationToken)
		{
			MemoryStream buffer = new MemoryStream();
			await stream.CopyToAsync(buffer, 81920, cancellationToken);
			buffer.Position = 0;
			LoadFromStream(buffer);
		}

		/// <summary>
		/// Reads the background of files of the older binary format (DiagramPersister's class
		/// 17): the back brush, the background image and its alignment.
		/// </summary>
		internal void LoadBackground(BinaryReader reader, PersistContext context)
		{
			backBrush = context.LoadBrush();
			backgroundImage = reader.ReadBoolean() ? context.LoadImage() : null;
			backgroundImageAlign = (ImageAlign)reader.ReadInt32();
		}

		#endregion

		#region XML

		/// <summary>
		/// Saves the diagram to an XML file.
		/// </summary>
		public void SaveToXml(string fileName)
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document);
			document.Save(fileName);
		}

		/// <summary>
		/// Saves the diagram as XML to a stream.
		/// </summary>
		public void SaveToXml(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document);
			document.Save(stream);
		}

		/// <summary>
		/// Returns the diagram as an XML string.
		/// </summary>
		public string SaveToString()
		{
			XmlDocument document = new XmlDocument();
			SaveToXml(document);
			return document.OuterXml;
		}

		/// <summary>
		/// Returns the diagram as XML text, as its Base64 form or, for CompressedXml, as the
		/// GZip-compressed XML in Base64 (ported from 025's Diagram.SaveToString); saving clears
		/// Modified only when <paramref name="clearDirty"/> is set.
		/// </summary>
		public string SaveToString(SaveToStringFormat format, bool clearDirty)
		{
			bool wasModified = modified;
			string xml = SaveToString();
			if (!clearDirty)
				modified = wasModified;
			if (format == SaveToStringFormat.Xml)
				return xml;
			using (MemoryStream stream = new MemoryStream())
			{
				if (format == SaveToStringFormat.CompressedXml)
				{
					using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(
						stream, System.IO.Compression.CompressionMode.Compress, true))
					{
						byte[] bytes = Encoding.UTF8.GetBytes(xml);
						zip.Write(bytes, 0, bytes.Length);
					}
				}
				else
				{
					byte[] bytes = Encoding.UTF8.GetBytes(xml);
					stream.Write(bytes, 0, bytes.Length);
				}
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		/// <summary>
		/// Saves the diagram into an XML document: its settings, layers and items.
		/// </summary>
		public void SaveToXml(XmlDocument document)
		{
			document.RemoveAll();
			document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
			XmlElement root = document.CreateElement("Diagram");
			document.AppendChild(root);
			root.SetAttribute("Version", XmlPersistContext.LatestFormat.ToString());
			SaveToXml(document, root);
		}

		/// <summary>
		/// Saves the diagram into an element of an XML document (a page of a
		/// <see cref="DiagramDocument"/> saves into its own Diagram element).
		/// </summary>
		internal void SaveToXml(XmlDocument document, XmlElement root)
		{
			XmlPersistContext context = new XmlPersistContext(this, document, XmlPersistContext.LatestFormat);

			context.WriteRectangleF(bounds, "Bounds", root);
			context.WriteInt(measureUnit.Id, "MeasureUnit", root);
			context.WriteBrush(backBrush, "BackBrush", root);
			if (backgroundImage != null)
				context.WriteImage(backgroundImage, "BackgroundImage", root);
			context.WriteEnum(backgroundImageAlign, "BackgroundImageAlign", root);
			context.WriteBool(showGrid, "ShowGrid", root);
			context.WriteBool(alignToGrid, "AlignToGrid", root);
			context.WriteFloat(gridSizeX, "GridSizeX", root);
			context.WriteFloat(gridSizeY, "GridSizeY", root);
			context.WriteEnum(linkShape, "LinkShape", root);
			context.WriteBool(routeLinks, "RouteLinks", root);
			context.WriteBool(enableLanes, "EnableLanes", root);
			if (tag is string)
				context.WriteString((string)tag, "Tag", root);

			XmlElement layersElement = context.AddChildElement("Layers", root);
			foreach (Layer layer in layers)
				layer.SaveToXml(context.AddChildElement("Layer", layersElement), context);
			context.WriteInt(activeLayer, "ActiveLayer", root);

			XmlElement itemsElement = context.AddChildElement("Items", root);
			// Nodes go first, so that a reader meets the nodes before the links that refer to
			// them; ids are taken in the same order.
			List<DiagramItem> ordered = new List<DiagramItem>();
			foreach (DiagramNode node in nodes)
				ordered.Add(node);
			foreach (DiagramLink link in links)
				ordered.Add(link);
			foreach (DiagramItem item in ordered)
				context.GetItemId(item);
			foreach (DiagramItem item in ordered)
			{
				ClassDescriptor descriptor = TypeTable[item.GetType()] as ClassDescriptor;
				if (descriptor == null)
					continue;
				XmlElement element = context.AddChildElement("Item", itemsElement);
				element.SetAttribute("Class", descriptor.ClassId);
				element.SetAttribute("Id", Converter.FromInt32(context.GetItemId(item)));
				item.SaveToXml(element, context);
			}
			SaveCustomProperties(root, context);
			modified = false;
		}

		/// <summary>
		/// Writes the properties a derived diagram adds (the title of a
		/// <see cref="DiagramPage"/>) into the diagram's XML element; the base writes nothing.
		/// </summary>
		internal virtual void SaveCustomProperties(XmlElement parentElement, XmlPersistContext context)
		{
		}

		/// <summary>
		/// Reads what SaveCustomProperties wrote.
		/// </summary>
		internal virtual void LoadCustomProperties(XmlElement parentElement, XmlPersistContext context)
		{
		}

		/// <summary>
		/// Loads the diagram from an XML file.
		/// </summary>
		public void LoadFromXml(string fileName)
		{
			XmlDocument document = new XmlDocument();
			document.Load(fileName);
			LoadFromXml(document);
		}

		/// <summary>
		/// Loads the diagram from an XML stream.
		/// </summary>
		public void LoadFromXml(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			LoadFromXml(document);
		}

		/// <summary>
		/// Loads the diagram from an XML string SaveToString returned.
		/// </summary>
		public void LoadFromString(string xml)
		{
			XmlDocument document = new XmlDocument();
			if (xml.TrimStart().StartsWith("<"))
				document.LoadXml(xml);
			else
			{
				// The Base64 forms SaveToString(SaveToStringFormat, bool) writes; GZip data starts
				// with the bytes 1F 8B.
				byte[] bytes = Convert.FromBase64String(xml);
				using (Stream stream = bytes.Length > 1 && bytes[0] == 0x1F && bytes[1] == 0x8B ?
					(Stream)new System.IO.Compression.GZipStream(new MemoryStream(bytes), System.IO.Compression.CompressionMode.Decompress) :
					new MemoryStream(bytes))
					document.Load(stream);
			}
			LoadFromXml(document);
		}

		/// <summary>
		/// Loads the diagram from an XML document SaveToXml filled, replacing its items and
		/// settings.
		/// </summary>
		public void LoadFromXml(XmlDocument document)
		{
			XmlElement root = document.DocumentElement;
			if (root == null || root.Name != "Diagram")
				throw new InvalidOperationException("The document does not hold a diagram.");
			LoadFromXml(document, root);
		}

		/// <summary>
		/// Loads the diagram from an element of an XML document that SaveToXml(document, root)
		/// filled.
		/// </summary>
		internal void LoadFromXml(XmlDocument document, XmlElement root)
		{
			bool undoWasEnabled = undoManager.UndoEnabled;
			try
			{
				isLoading = true;
				OnMassUpdateStart(EventArgs.Empty);
				ClearAll();
				undoManager.UndoEnabled = false;

				int version = Converter.ToInt32(root.GetAttribute("Version"));
				XmlPersistContext context = new XmlPersistContext(this, document, version);

				bounds = context.ReadRectangleF("Bounds", root);
				measureUnit = MeasureUnit.FromId(context.ReadInt("MeasureUnit", root)) ?? MeasureUnit.Millimeter;
				backBrush = context.ReadBrush("BackBrush", root);
				backgroundImage = context.ReadImage("BackgroundImage", root);
				backgroundImageAlign = (ImageAlign)context.ReadEnum("BackgroundImageAlign", root, ImageAlign.Center);
				showGrid = context.ReadBool("ShowGrid", root);
				alignToGrid = context.ReadBool("AlignToGrid", root, true);
				gridSizeX = context.ReadFloat("GridSizeX", root);
				gridSizeY = context.ReadFloat("GridSizeY", root);
				linkShape = (LinkShape)context.ReadEnum("LinkShape", root, LinkShape.Polyline);
				routeLinks = context.ReadBool("RouteLinks", root);
				enableLanes = context.ReadBool("EnableLanes", root);
				if (context.SelectNode(root, "Tag") != null)
					tag = context.ReadString("Tag", root);

				layers.Clear();
				XmlElement layersElement = context.SelectNode(root, "Layers");
				if (layersElement != null)
					foreach (XmlElement element in context.SelectNodes(layersElement, "Layer"))
					{
						Layer layer = new Layer();
						layer.LoadFromXml(element, context);
						layers.Add(layer);
					}
				activeLayer = context.ReadInt("ActiveLayer", root);

				// The items are created and given their ids first, so that links and containers
				// find the items they refer to whatever the order.
				XmlElement itemsElement = context.SelectNode(root, "Items");
				List<KeyValuePair<DiagramItem, XmlElement>> created = new List<KeyValuePair<DiagramItem, XmlElement>>();
				if (itemsElement != null)
				{
					foreach (XmlElement element in context.SelectNodes(itemsElement, "Item"))
					{
						DiagramItem item = ((IItemFactory)this).CreateItem(element.GetAttribute("Class")) as DiagramItem;
						if (item == null)
							continue;
						context.SetItemId(item, Converter.ToInt32(element.GetAttribute("Id")));
						created.Add(new KeyValuePair<DiagramItem, XmlElement>(item, element));
					}
				}
				foreach (KeyValuePair<DiagramItem, XmlElement> entry in created)
					entry.Key.LoadFromXml(entry.Value, context);
				foreach (KeyValuePair<DiagramItem, XmlElement> entry in created)
					if (entry.Key is DiagramNode)
						AddItemInternal(entry.Key);
				foreach (KeyValuePair<DiagramItem, XmlElement> entry in created)
					if (!(entry.Key is DiagramNode))
						AddItemInternal(entry.Key);

				LoadCustomProperties(root, context);
				InitItemsAfterLoad();
				ResetDocSize();
				modified = false;
			}
			finally
			{
				isLoading = false;
				undoManager.UndoEnabled = undoWasEnabled;
				OnMassUpdateEnd(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Reads a value that an older XML format kept in the custom data of an item
		/// (DiagramLoader): raises DeserializeTag for it and returns whether a handler set it.
		/// </summary>
		internal bool LoadCustomData(object subject, ref object value, string propertyName,
			XmlElement element, XmlPersistContext context)
		{
			SerializeTagEventArgs e = new SerializeTagEventArgs(subject, value, propertyName, element, context);
			OnDeserializeTag(e);
			if (!e.Handled)
				return false;
			value = e.Tag;
			return true;
		}

		#endregion

		#region JSON

		/// <summary>
		/// Returns the diagram as a JSON string.
		/// </summary>
		public string SaveToJsonString()
		{
			JsonObject json = new JsonObject();
			JsonPersistContext context = new JsonPersistContext(this, JsonPersistContext.LatestFormat);
			SaveToJson(json, context);
			return json.ToString();
		}

		/// <summary>
		/// Saves the diagram to a JSON file.
		/// </summary>
		public void SaveToJson(string fileName)
		{
			File.WriteAllText(fileName, SaveToJsonString(), Encoding.UTF8);
		}

		/// <summary>
		/// Saves the diagram as JSON to a stream.
		/// </summary>
		public void SaveToJson(Stream stream)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(SaveToJsonString());
			stream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Loads the diagram from a JSON string SaveToJsonString returned.
		/// </summary>
		public void LoadFromJsonString(string json)
		{
			JsonObject root = JsonValue.Parse(json) as JsonObject;
			if (root == null)
				throw new InvalidOperationException("The text does not hold a diagram.");
			JsonPersistContext context = new JsonPersistContext(this, JsonPersistContext.LatestFormat);
			LoadFromJson(root, context);
		}

		/// <summary>
		/// Loads the diagram from a JSON file.
		/// </summary>
		public void LoadFromJson(string fileName)
		{
			LoadFromJsonString(File.ReadAllText(fileName, Encoding.UTF8));
		}

		/// <summary>
		/// Loads the diagram from a JSON stream.
		/// </summary>
		public void LoadFromJson(Stream stream)
		{
			using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
				LoadFromJsonString(reader.ReadToEnd());
		}

		/// <summary>
		/// Numbers the items in the order SaveToJson writes them: nodes first, then links.
		/// </summary>
		public void UpdateRuntimeIndices()
		{
			int index = 0;
			foreach (DiagramNode node in nodes)
				node.runtimeIndex = index++;
			foreach (DiagramLink link in links)
				link.runtimeIndex = index++;
		}

		/// <summary>
		/// Writes what SaveToJson's fixed keys leave out: the layers, the bookmarks and the
		/// diagram style.
		/// </summary>
		private void SerializeDecorations(JsonObject diagramObj, JsonPersistContext context)
		{
			ArrayList layerArr = new ArrayList();
			foreach (Layer layer in layers)
			{
				JsonObject layerObj = new JsonObject();
				layerObj.Add("title", layer.Title ?? "");
				layerObj.Add("visible", layer.Visible);
				layerObj.Add("locked", layer.Locked);
				layerObj.Add("zIndex", layer.ZIndex);
				layerArr.Add(layerObj);
			}
			diagramObj.Add("layers", new JsonValue(layerArr));
			diagramObj.Add("activeLayer", activeLayer);
		}

		/// <summary>
		/// Writes the notes of the diagram: the bookmarks.
		/// </summary>
		private void SaveNotes(JsonObject diagramObj, JsonPersistContext context)
		{
			ArrayList notes = new ArrayList();
			foreach (DiagramBookmark bookmark in bookmarks)
			{
				JsonObject note = new JsonObject();
				note.Add("title", bookmark.Title);
				note.Add("bounds", context.WriteRectangleF(bookmark.Bounds));
				notes.Add(note);
			}
			diagramObj.Add("bookmarks", new JsonValue(notes));
		}

		/// <summary>
		/// Reads what SaveToJson wrote: the items, the settings under their keys, the layers and
		/// the bookmarks.
		/// </summary>
		private void DeserializeDecorations(JsonObject diagramObj, JsonPersistContext context)
		{
			if (diagramObj.GetValue("bounds") != null)
				bounds = context.ReadRectangleF(diagramObj["bounds"]);
			if (diagramObj.GetValue("measureUnit") != null)
				measureUnit = MeasureUnit.FromId((int)diagramObj["measureUnit"]) ?? MeasureUnit.Millimeter;
			if (diagramObj.GetValue("defaultShape") != null)
				defaultShape = context.ReadShape(diagramObj["defaultShape"]) ?? defaultShape;
			if (diagramObj.GetValue("backBrush") != null)
				backBrush = context.ReadBrush(diagramObj["backBrush"]);
			if (diagramObj.GetValue("backgroundImage") != null)
				backgroundImage = context.ReadImage(diagramObj["backgroundImage"]);
			if (diagramObj.GetValue("linkShape") != null)
				linkShape = (LinkShape)context.ReadEnum(diagramObj["linkShape"]);
			if (diagramObj.GetValue("linkSegments") != null)
				linkSegments = (int)diagramObj["linkSegments"];
			if (diagramObj.GetValue("linkBaseShape") != null)
				linkBaseShape = context.ReadShape(diagramObj["linkBaseShape"]);
			if (diagramObj.GetValue("linkHeadShape") != null)
				linkHeadShape = context.ReadShape(diagramObj["linkHeadShape"]);
			if (diagramObj.GetValue("linkBaseShapeSize") != null)
				linkBaseShapeSize = (float)diagramObj["linkBaseShapeSize"];
			if (diagramObj.GetValue("linkHeadShapeSize") != null)
				linkHeadShapeSize = (float)diagramObj["linkHeadShapeSize"];
			if (diagramObj.GetValue("routeLinks") != null)
				routeLinks = (bool)diagramObj["routeLinks"];
			if (diagramObj.GetValue("dynamicLinks") != null)
				DynamicLinks = (bool)diagramObj["dynamicLinks"];
			if (diagramObj.GetValue("roundedLinks") != null)
				roundedLinks = (bool)diagramObj["roundedLinks"];
			if (diagramObj.GetValue("roundedLinksRadius") != null)
				RoundedLinksRadius = (float)diagramObj["roundedLinksRadius"];
			if (diagramObj.GetValue("linkCrossings") != null)
				linkCrossings = (LinkCrossings)context.ReadEnum(diagramObj["linkCrossings"]);
			if (diagramObj.GetValue("showAnchors") != null)
				showAnchors = (ShowAnchors)context.ReadEnum(diagramObj["showAnchors"]);
			if (diagramObj.GetValue("gridStyle") != null)
				gridStyle = (GridStyle)context.ReadEnum(diagramObj["gridStyle"]);
			if (diagramObj.GetValue("gridColor") != null)
				gridColor = context.ReadColor(diagramObj["gridColor"]);
			if (diagramObj.GetValue("gridSizeX") != null)
				gridSizeX = (float)diagramObj["gridSizeX"];
			if (diagramObj.GetValue("gridSizeY") != null)
				gridSizeY = (float)diagramObj["gridSizeY"];
			if (diagramObj.GetValue("showGrid") != null)
				showGrid = (bool)diagramObj["showGrid"];
			if (diagramObj.GetValue("alignToGrid") != null)
				alignToGrid = (bool)diagramObj["alignToGrid"];
			if (diagramObj.GetValue("enableLanes") != null)
				enableLanes = (bool)diagramObj["enableLanes"];
			if (diagramObj.GetValue("lanes") != null && laneGrid != null)
				laneGrid.LoadLanesFromJson(diagramObj["lanes"] as JsonObject, context);
			if (diagramObj.GetValue("adjustmentHandlesSize") != null)
				adjustmentHandlesSize = (float)diagramObj["adjustmentHandlesSize"];
			if (diagramObj.GetValue("handlesStyle") != null)
				context.ReadHandlesStyle(diagramObj["handlesStyle"], adjustmentHandlesStyle);
			if (diagramObj.GetValue("greenHandlesStyle") != null)
				context.ReadHandlesStyle(diagramObj["greenHandlesStyle"], resizeHandlesStyle);
			if (diagramObj.GetValue("yellowHandlesStyle") != null)
				context.ReadHandlesStyle(diagramObj["yellowHandlesStyle"], linkHandlesStyle);
			if (diagramObj.GetValue("autoResize") != null)
				autoResize = (AutoResize)context.ReadEnum(diagramObj["autoResize"]);
			if (diagramObj.GetValue("allowUnconnectedLinks") != null)
				allowUnconnectedLinks = (bool)diagramObj["allowUnconnectedLinks"];
			if (diagramObj.GetValue("linkTextStyle") != null)
				linkTextStyle = (LinkTextStyle)context.ReadEnum(diagramObj["linkTextStyle"]);
			if (diagramObj.GetValue("tag") != null)
				tag = context.ReadTag(this, diagramObj["tag"], "tagSerializer");
			if (diagramObj.GetValue("theme") != null)
				theme = context.ReadTheme(diagramObj["theme"]);
			if (diagramObj.GetValue("effects") != null)
			{
				nodeEffects.Clear();
				foreach (object effect in diagramObj["effects"].ToArrayList())
				{
					NodeEffect loaded = context.ReadEffect(effect as JsonValue ?? new JsonValue(effect));
					if (loaded != null)
						nodeEffects.Add(loaded);
				}
			}
			if (diagramObj.GetValue("shadowsStyle") != null)
				shadowsStyle = (ShadowsStyle)context.ReadEnum(diagramObj["shadowsStyle"]);
			if (diagramObj.GetValue("allowSelfLoops") != null)
				AllowSelfLoops = (bool)diagramObj["allowSelfLoops"];
			if (diagramObj.GetValue("expandButtonAction") != null)
				expandButtonAction = (ExpandButtonAction)context.ReadEnum(diagramObj["expandButtonAction"]);

			if (diagramObj.GetValue("layers") != null)
			{
				layers.Clear();
				foreach (object value in diagramObj["layers"].ToArrayList())
				{
					JsonObject layerObj = value as JsonObject;
					if (layerObj == null)
						continue;
					Layer layer = new Layer();
					layer.Title = (string)layerObj["title"];
					layer.Visible = (bool)layerObj["visible"];
					layer.Locked = (bool)layerObj["locked"];
					layer.ZIndex = (int)layerObj["zIndex"];
					layers.Add(layer);
				}
			}
			if (diagramObj.GetValue("activeLayer") != null)
				activeLayer = (int)diagramObj["activeLayer"];

			if (diagramObj.GetValue("bookmarks") != null)
			{
				bookmarks.Clear();
				foreach (object value in diagramObj["bookmarks"].ToArrayList())
				{
					JsonObject note = value as JsonObject;
					if (note != null)
						bookmarks.Add(new DiagramBookmark((string)note["title"], context.ReadRectangleF(note["bounds"])));
				}
			}

			// The items are created and given their ids first, so that links and containers
			// find the items they refer to whatever the order.
			if (diagramObj.GetValue("items") != null)
			{
				List<JsonObject> itemObjects = new List<JsonObject>();
				foreach (object value in diagramObj["items"].ToArrayList())
				{
					JsonObject itemObj = value as JsonObject;
					if (itemObj != null)
					{
						context.InitItem(itemObj);
						itemObjects.Add(itemObj);
					}
				}
				foreach (JsonObject itemObj in itemObjects)
					context.LoadItem(itemObj);
				foreach (DiagramItem item in context.LoadedItems)
					if (item is DiagramNode)
						AddItemInternal(item);
				foreach (DiagramItem item in context.LoadedItems)
					if (!(item is DiagramNode))
						AddItemInternal(item);
			}

			if (diagramObj.GetValue("activeItem") != null)
			{
				int index = (int)diagramObj["activeItem"];
				foreach (DiagramItem item in items)
					if (item.RuntimeIndex == index)
						activeItem = item;
			}
		}

		/// <summary>
		/// Places the labels of the links after loading.
		/// </summary>
		public void ArrangeLinkLabels()
		{
			foreach (DiagramLink link in links)
				foreach (LinkLabel label in link.Labels)
					label.InvalidateLayout();
		}

		/// <summary>
		/// Grows the diagram's bounds to its items after loading, when AutoResize allows it.
		/// </summary>
		private void ResetDocSize()
		{
			docSizeDirty = false;
			if (autoResize == AutoResize.None || items.Count == 0)
				return;
			RectangleF content = GetContentBounds(false, false);
			if (!content.IsEmpty && !bounds.Contains(content))
				bounds = RectangleF.Union(bounds, content);
		}

		/// <summary>
		/// Brings the diagram up to date after an asynchronous load copied a loaded diagram's
		/// settings into it.
		/// </summary>
		private void finishLayout()
		{
			ArrangeLinkLabels();
			ResetDocSize();
			InvalidateZOrder();
			Invalidate();
		}

		/// <summary>
		/// Copies the diagram's style registrations to another diagram (CopyTo).
		/// </summary>
		private void CopyStylesTo(Diagram target)
		{
			target.diagramStyle = diagramStyle;
			target.theme = theme;
		}

		#endregion
	}
}
