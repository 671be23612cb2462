using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	// Saving and loading the whole diagram: the JSON document Diagram.cs's SaveToJsonString and
	// LoadFromJsonString build around (LoadDiagram in Diagram.Persistence.cs reads it back), and
	// the XML document of SaveToString/LoadFromString. The keys of the JSON document are the
	// ones LoadDiagram reads (from the hidden string table, so a file written here reads back
	// here). Written from those callers.
	public partial class Diagram
	{
		#region JSON

		/// <summary>
		/// Writes the diagram to a JSON object: its unit, items, properties, theme, effects,
		/// bookmarks and viewport.
		/// </summary>
		private void SaveToJson(JsonObject diagram, JsonPersistContext context)
		{
			diagram[ResourceStrings.GetString(97)] = new JsonValue(MeasureUnit.Id);

			ArrayList items = new ArrayList();
			foreach (DiagramItem item in itemCache)
			{
				if (item is DummyNode)
					continue;
				items.Add(context.SaveItem(item));
			}
			diagram[ResourceStrings.GetString(211)] = new JsonValue(items);

			SaveProperties(diagram, context);
			WriteExtraProperties(diagram, context);

			diagram[ResourceStrings.GetString(1849)] = context.WriteTheme(Theme);

			if (nodeEffects.Count > 0)
			{
				ArrayList effects = new ArrayList();
				foreach (NodeEffect effect in nodeEffects)
					effects.Add(context.WriteEffect(effect));
				diagram[ResourceStrings.GetString(1948)] = new JsonValue(effects);
			}

			SaveBookmarks(diagram, context);

			if (!context.InplaceImages)
				diagram[ResourceStrings.GetString(736)] = context.WriteImages();
		}

		/// <summary>
		/// Replaces the diagram's content with the one of a JSON object written by SaveToJson.
		/// </summary>
		private void LoadFromJson(JsonObject diagram, JsonPersistContext context)
		{
			if (Dispatcher.CheckAccess())
				BeginLoad();
			else
				Dispatcher.Invoke(() => BeginLoad());
			try
			{
				LoadDiagram(diagram, context);
				if (Dispatcher.CheckAccess())
					context.ResolveReferences();
				else
					Dispatcher.Invoke(() => context.ResolveReferences());
				ReadExtraProperties(diagram, context);
			}
			finally
			{
				if (Dispatcher.CheckAccess())
					EndLoad();
				else
					Dispatcher.Invoke(() => EndLoad());
			}
		}

		/// <summary>
		/// Loads an item created by the context's first pass and puts it in the diagram.
		/// </summary>
		private void InitItem(JsonObject obj, JsonPersistContext context)
		{
			DiagramItem item = context.LoadItem(obj);
			if (item == null || itemCache.Contains(item))
				return;
			item.SetDiagram(this);
			AddToLinkOrNodeCollection(item);
			InsertLoadedItem(item);
			item.SetIsAdded(true);
		}

		/// <summary>Empties the diagram and marks it as loading.</summary>
		private void BeginLoad()
		{
			ClearAll();
			isLoading = true;
			OnBeginLoad(EventArgs.Empty);
		}

		/// <summary>Puts the loaded items in order and raises EndLoad.</summary>
		private void EndLoad()
		{
			isLoading = false;
			foreach (DiagramLink link in linkCache)
				link.ResetCrossings();
			InvalidateZOrder();
			IsDirty = false;
			OnEndLoad(EventArgs.Empty);
			InvalidateDisplay();
		}

		/// <summary>Gets whether the diagram is being loaded.</summary>
		internal bool NowLoading
		{
			get { return isLoading; }
		}

		#endregion

		#region XML

		/// <summary>The version of the XML documents SaveToXml writes.</summary>
		private const int XmlFormatVersion = 1;

		/// <summary>
		/// Writes the diagram to an XML document: its bounds and unit, the item classes and
		/// items, the groups and the styles of its theme.
		/// </summary>
		private void SaveToXml(XmlDocument doc)
		{
			XmlElement root = doc.CreateElement("DiagramModel");
			doc.AppendChild(root);
			root.SetAttribute("Version", XmlFormatVersion.ToString());
			XmlPersistContext context = new XmlPersistContext(this, doc, XmlFormatVersion);

			XmlElement diagramElement = context.AddChildElement("Diagram", root);
			context.WriteRect(Bounds, "Bounds", diagramElement);
			context.WriteInt(MeasureUnit.Id, "MeasureUnit", diagramElement);
			context.WriteBrush(Background, "Background", diagramElement);
			context.WriteBool(ShowGrid, "ShowGrid", diagramElement);
			context.WriteBool(AlignToGrid, "AlignToGrid", diagramElement);
			context.WriteDouble(GridSizeX, "GridSizeX", diagramElement);
			context.WriteDouble(GridSizeY, "GridSizeY", diagramElement);
			context.WriteEnum(LinkShape, "LinkShape", diagramElement);
			context.WriteInt(LinkSegments, "LinkSegments", diagramElement);
			context.WriteBool(RouteLinks, "RouteLinks", diagramElement);
			context.WriteBool(AllowUnconnectedLinks, "AllowUnconnectedLinks", diagramElement);
			context.WriteBool(AllowSelfLoops, "AllowSelfLoops", diagramElement);

			List<DiagramItem> items = new List<DiagramItem>();
			foreach (DiagramItem item in itemCache)
				if (!(item is DummyNode))
					items.Add(item);
			foreach (DiagramItem item in items)
				context.GetItemId(item);

			XmlElement itemsElement = context.AddChildElement("Items", root);
			foreach (DiagramItem item in items)
			{
				ClassRegistration registration = classIds[item.GetType()] as ClassRegistration;
				if (registration == null)
					continue;
				XmlElement itemElement = context.AddChildElement("Item", itemsElement);
				itemElement.SetAttribute("Class", registration.ClassId);
				itemElement.SetAttribute("Id", context.GetItemId(item).ToString());
				item.SaveToXml(itemElement, context);
			}

			XmlElement groupsElement = context.AddChildElement("Groups", root);
			foreach (Group group in groupList)
			{
				if (group.MainItem == null)
					continue;
				XmlElement groupElement = context.AddChildElement("Group", groupsElement);
				context.WriteItemReference(group.MainItem, "MainItem", groupElement);
				foreach (Group.Attachment attachment in group.Attachments)
				{
					XmlElement attachmentElement = context.AddChildElement("Attachment", groupElement);
					context.WriteItemReference(attachment.Node, "Node", attachmentElement);
					context.WriteEnum(attachment.Type, "Type", attachmentElement);
					context.WriteInt(attachment.Data, "Data", attachmentElement);
					context.WriteThickness(attachment.Percents, "Percents", attachmentElement);
				}
			}

			if (Theme != null)
				Theme.WriteStyles(root, context);
		}

		/// <summary>
		/// Replaces the diagram's content with the one of an XML document written by SaveToXml.
		/// </summary>
		private void LoadFromXml(XmlDocument doc)
		{
			XmlElement root = doc.DocumentElement;
			if (root == null)
				return;
			int version;
			if (!int.TryParse(root.GetAttribute("Version"), out version))
				version = XmlFormatVersion;
			XmlPersistContext context = new XmlPersistContext(this, doc, version);

			BeginLoad();
			try
			{
				XmlElement diagramElement = context.SelectNode(root, "Diagram");
				if (diagramElement != null)
				{
					MeasureUnit = GraphicsUnit.FromId(context.ReadInt("MeasureUnit", diagramElement, MeasureUnit.Id), this);
					Bounds = context.ReadRect("Bounds", diagramElement);
					if (context.SelectNode(diagramElement, "Background") != null)
						Background = context.ReadBrush("Background", diagramElement);
					ShowGrid = context.ReadBool("ShowGrid", diagramElement, ShowGrid);
					AlignToGrid = context.ReadBool("AlignToGrid", diagramElement, AlignToGrid);
					GridSizeX = context.ReadDouble("GridSizeX", diagramElement, GridSizeX);
					GridSizeY = context.ReadDouble("GridSizeY", diagramElement, GridSizeY);
					LinkShape = (LinkShape)context.ReadEnum("LinkShape", diagramElement, LinkShape);
					LinkSegments = context.ReadInt("LinkSegments", diagramElement, LinkSegments);
					RouteLinks = context.ReadBool("RouteLinks", diagramElement, RouteLinks);
					AllowUnconnectedLinks = context.ReadBool("AllowUnconnectedLinks", diagramElement, AllowUnconnectedLinks);
					AllowSelfLoops = context.ReadBool("AllowSelfLoops", diagramElement, AllowSelfLoops);
				}

				// first pass: create the items and register their ids, so that items can refer
				// to items saved after them
				List<KeyValuePair<XmlElement, DiagramItem>> loaded = new List<KeyValuePair<XmlElement, DiagramItem>>();
				XmlElement itemsElement = context.SelectNode(root, "Items");
				if (itemsElement != null)
				{
					foreach (XmlNode node in itemsElement.ChildNodes)
					{
						XmlElement itemElement = node as XmlElement;
						if (itemElement == null)
							continue;
						DiagramItem item = CreateItem(itemElement.GetAttribute("Class")) as DiagramItem;
						if (item == null)
							continue;
						int id;
						if (int.TryParse(itemElement.GetAttribute("Id"), out id))
							context.SetItemId(item, id);
						loaded.Add(new KeyValuePair<XmlElement, DiagramItem>(itemElement, item));
					}
				}

				// second pass: load the items, nodes first so that links find their ends
				foreach (KeyValuePair<XmlElement, DiagramItem> pair in loaded)
					if (!(pair.Value is DiagramLink))
						LoadXmlItem(pair.Value, pair.Key, context);
				foreach (KeyValuePair<XmlElement, DiagramItem> pair in loaded)
					if (pair.Value is DiagramLink)
						LoadXmlItem(pair.Value, pair.Key, context);

				XmlElement groupsElement = context.SelectNode(root, "Groups");
				if (groupsElement != null)
				{
					foreach (XmlNode node in groupsElement.ChildNodes)
					{
						XmlElement groupElement = node as XmlElement;
						if (groupElement == null)
							continue;
						XmlElement mainElement = context.SelectNode(groupElement, "MainItem");
						DiagramItem main = mainElement != null ? context.ReadItemReference(mainElement) : null;
						if (main == null)
							continue;
						Group group = new Group(this);
						group.SetMainItem(main);
						foreach (XmlNode child in groupElement.ChildNodes)
						{
							XmlElement attachmentElement = child as XmlElement;
							if (attachmentElement == null || attachmentElement.Name != "Attachment")
								continue;
							XmlElement nodeElement = context.SelectNode(attachmentElement, "Node");
							DiagramNode attached = nodeElement != null ? context.ReadItemReference(nodeElement) as DiagramNode : null;
							if (attached == null)
								continue;
							Group.Attachment attachment = new Group.Attachment();
							attachment.Node = attached;
							attachment.Type = (AttachTo)context.ReadEnum("Type", attachmentElement, AttachTo.Proportional);
							attachment.Data = context.ReadInt("Data", attachmentElement, 0);
							attachment.Percents = context.ReadThickness("Percents", attachmentElement);
							group.InternalAttach(attachment, true);
						}
						groupList.Add(group, false);
					}
				}

				if (Theme != null)
					Theme.ReadStyles(root, context);
			}
			finally
			{
				EndLoad();
			}
		}

		private void LoadXmlItem(DiagramItem item, XmlElement element, XmlPersistContext context)
		{
			item.SetDiagram(this);
			item.LoadFromXml(element, context);
			AddToLinkOrNodeCollection(item);
			InsertLoadedItem(item);
			item.SetIsAdded(true);
		}

		#endregion
	}
}
