using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;

using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using IxvoTran.Json;
using IxvoTran.Diagramming.Manipulators;
using IxvoTran.Diagramming.Components;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a label of a DiagramNode.
	/// </summary>
	public class NodeLabel : ItemLabel
	{
		/// <summary>
		/// Gets or sets the node containing this label.
		/// </summary>
		public DiagramNode Node
		{
			get { return this.Item as DiagramNode; }
			set { this.Item = value; }
		}

		RelativeToNode relativeTo;

		/// <summary>
		/// Gets or sets the type of relative positioning.
		/// RelativeTo specifies the general type of placement
		/// and a combination of HorizontalAlign, VerticalAlign, HorizontalOffset
		/// and VerticalOffset for the specific alignment and offset.
		/// </summary>
		public RelativeToNode RelativeTo
		{
			get { return this.relativeTo; }
			set 
			{ 
				if (relativeTo != value)
				{
					relativeTo = value;					
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Creates a NodeLabel instance.
		/// </summary>
		public NodeLabel()
		{ }
		
		/// <summary>
		/// Creates a NodeLabel instance.
		/// </summary>
		/// <param name="node">Parent node for the label.</param>
		public NodeLabel(DiagramNode node) : base(node)
		{
			this.HorizontalTextAlign = StringAlignment.Center;
			this.VerticalTextAlign = StringAlignment.Center;
			this.relativeTo = RelativeToNode.Center;
		}
		
		/// <summary>
		/// Creates a NodeLabel instance.
		/// </summary>
		/// <param name="node">Parent node for the label.</param>
		/// <param name="text">Text for the label.</param>
		public NodeLabel(DiagramNode node, string text) :
			this(node)
		{
			this.TextContent = text;
		}	

		/// <summary>
		/// Creates a copy of the node label.
		/// </summary>
		/// <returns>A copy of the current node label.</returns>
		public NodeLabel Clone()
		{
			// The object initializer assigns the relativeTo field directly, so the copy does not
			// call InvalidateLayout the way the RelativeTo setter would.
			return new NodeLabel
			{
				Owner = this.Item,
				TextContent = this.Text,
				LabelIndex = this.Index,
				relativeTo = this.RelativeTo,
				OffsetX = this.HorizontalOffset,
				OffsetY = this.VerticalOffset,
				ContentMargin = this.Margin,
				HorizontalTextAlign = this.HorizontalAlign,
				VerticalTextAlign = this.VerticalAlign,
				WrapText = this.EnableWrap,
				WidthLimit = this.MaxWidth,
				TextFillBrush = this.TextBrush,
				BackgroundBrush = this.Brush,
				CustomFont = this.Font,
				UseStyledText = EnableStyledText,

				ContentImage = this.ContentImage,
				ImageLink = this.ImageLink,
				ImagePlacement = this.ImagePlacement,
				ExplicitImageSize = this.ExplicitImageSize,
				PaddingOverride = this.PaddingOverride,
				IsLocked = this.IsLocked 
			};
		}

		/// <summary>
		/// Positions the label center at the specified node edge.
		/// </summary>
		/// <param name="edge">A value that specifies which edge to attach to.</param>
		/// <param name="dx">Horizontal offset from the basic position.</param>
		/// <param name="dy">Vertical offset from the basic position.</param>
		/// <remarks>
		/// <para>
		/// The label is positioned relative to the specified node edge. You must call
		/// InvalidateLayout in order to see the effect.
		/// </para>
		/// <para>
		/// <b>Note:</b> When used in conjunction with automatic layout, the basic position
		/// depends on the value of the <b>DrawMode</b> property for the label.
		/// If it is Paint, then the basic position is overridden by layout.
		/// </para>
		/// </remarks>
		public void SetEdgePosition(int edge, float dx, float dy)
		{
			relativeTo = RelativeToNode.Edge;
			this.LabelIndex = edge;
			this.OffsetX = dx;
			this.OffsetY = dy;
			InvalidateLayout();
		}

		/// <summary>
		/// Positions the label center at the specified node corner.
		/// </summary>
		/// <param name="cornerPoint">A value that specifies which corner to attach to.</param>
		/// <param name="dx">Horizontal offset from the basic position.</param>
		/// <param name="dy">Vertical offset from the basic position.</param>
		/// <remarks>
		/// <para>
		/// The label is positioned relative to the specified node corner. You must call
		/// InvalidateLayout in order to see the effect.
		/// </para>
		/// <para>
		/// <b>Note:</b> When used in conjunction with automatic layout, the basic position
		/// depends on the value of the DrawMode property for the label.
		/// If it is Paint, then the basic position is overridden by layout.
		/// </para>
		/// </remarks>
		public void SetCornerPosition(
			int cornerPoint, float dx, float dy)
		{
			relativeTo = RelativeToNode.Corner;
			this.LabelIndex = cornerPoint;
			this.OffsetX = dx;
			this.OffsetY = dy;
			InvalidateLayout();
		}

		/// <summary>
		/// Positions the center of the label relative to the center of its parent node.
		/// </summary>
		/// <param name="dx">Horizontal offset from the basic position.</param>
		/// <param name="dy">Vertical offset from the basic position.</param>
		/// <remarks>
		/// <para>
		/// The label is positioned relative to the center of its parent node. 
		/// Call InvalidateLayout in order to apply the changes to the label position.
		/// </para>
		/// <para>
		/// <b>Note:</b> When used in conjunction with automatic layout, the basic position
		/// depends on the value of the DrawMode property for the label.
		/// If it is Paint, the basic position is overridden by layout.
		/// </para>
		/// </remarks>
		public void SetCenterPosition(float dx, float dy)
		{
			relativeTo = RelativeToNode.Center;
			// Center placement always stores 8 here; GetPaintPosition adds 4 to it, so changing
			// this value moves the label to a different point.
			this.LabelIndex = 8;
			this.OffsetX = dx;
			this.OffsetY = dy;
			InvalidateLayout();  			
		}

		/// <summary>
		/// Gets the position of the label for paint assuming system of coordinates with aligned Y axis.
		/// </summary>
		internal override PointF GetLocation()
		{
			switch(relativeTo)
			{
				case RelativeToNode.Center:
				{
					float mmAmount = Constants.GetMillimeter(
						this.Node.Parent.MeasureUnit);

					PointF[] pts = InternalUtils.GetRectPoints(
						this.Node.Bounds, mmAmount);
					// The center case indexes past the eight rectangle points; SetCenterPosition
					// stores 8 in LabelIndex, so Index + 4 selects point 12 of the array returned
					// by GetRectPoints.
					return new PointF(pts[Index + 4].X + HorizontalOffset,
						pts[Index + 4].Y + VerticalOffset);
				}

				case RelativeToNode.Corner:
				case RelativeToNode.Edge:
				{
					//cornerPoint == edge
					float mmAmount = Constants.GetMillimeter(
						this.Node.Parent.MeasureUnit);

					PointF[] pts = InternalUtils.GetRectPoints(
						this.Node.Bounds, mmAmount);
					// Corner and edge placements share one lookup because corner and edge indices
					// address the same point array; Index must be a valid position in it.
					return new PointF(pts[Index].X + HorizontalOffset,
						pts[Index].Y + VerticalOffset);
				}
			}

			// Any RelativeToNode value not handled above yields the origin rather than throwing.
			return PointF.Empty;
		}

		/// <summary>
		/// Rotates a point around the node center by the negated node rotation angle.
		/// </summary>
		internal override PointF TransformPoint(PointF p)
		{
			RectangleF bounds = this.Node.GetBounds();
			PointF c = new PointF(
				bounds.X + bounds.Width / 2,
				bounds.Y + bounds.Height / 2);
			// The angle is negated so the point is mapped back into the node's unrotated frame,
			// the inverse of GetRotatedOutline.
			return InternalUtils.RotatePoint(p, c, -this.Node.GetRotationAngle());
		}

		/// <summary>
		/// Gets a Point array representing the polygon occupied by the label in view coordinates.
		/// </summary>
		internal PointF[] GetRotatedOutline()
		{
			PointF[] points = InternalUtils.RectangleToPoints(
				GetContentBounds());

			RectangleF nbounds = this.Node.GetBounds();
			PointF center = new PointF(
				nbounds.X + nbounds.Width / 2, 
				nbounds.Y + nbounds.Height / 2);

			// Rotates by the positive node angle to take the label outline from the unrotated
			// frame into view coordinates.
			InternalUtils.RotatePoints(points, center, this.Node.GetRotationAngle());
			return points;
		}

		/// <summary>
		/// Gets a RectangleF representing the area occupied by the label in diagram coordinates.
		/// </summary>
		internal RectangleF GetLabelRotatedBounds()
		{
			RectangleF nbounds = this.Node.GetBounds();
			PointF center = new PointF(
				nbounds.X + nbounds.Width / 2,
				nbounds.Y + nbounds.Height / 2);
			
			return DiagramNode.GetRotatedBounds(
				GetContentBounds(), center, this.Node.GetRotationAngle());
		}

		/// <summary>
		/// Writes the label to the specified xml node.
		/// </summary>
		public override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteEnum(this.relativeTo, "RelativeTo", xmlElement);
		}

		/// <summary>
		/// Loads the label from the specified xml node.
		/// </summary>
		public override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			this.relativeTo = (RelativeToNode)context.ReadEnum("RelativeTo", xmlElement);
		}
		
		/// <summary>
		/// Internally used to persist label in a stream.
		/// </summary>
		internal void SaveBinary(BinaryWriter writer, PersistContext context)
		{
			// The binary field order here must match LoadBinary exactly; the stream carries no
			// field names.
			writer.Write(TextContent);
			writer.Write((int)relativeTo);
			writer.Write((int)LabelIndex);
			writer.Write(OffsetX);
			writer.Write(OffsetY);
			writer.Write((int)HorizontalTextAlign);
			writer.Write((int)VerticalTextAlign);
			writer.Write(WrapText);
			writer.Write(WidthLimit);
			context.SaveFont(CustomFont);
			context.SaveBrush(TextFillBrush);
			context.SaveBrush(BackgroundBrush);
			context.SaveThickness(ContentMargin);
			writer.Write(UseStyledText);

            context.SaveImage(ContentImage);
            writer.Write(ImageLink);
            writer.Write((int)ImagePlacement);
            context.SaveSizeF(ExplicitImageSize);
            // A boolean flag precedes the nullable padding so the reader knows whether a float
            // follows.
            if (PaddingOverride != null)
            {
                writer.Write(true);
                writer.Write(PaddingOverride.Value);
            }
            else writer.Write(false);
            writer.Write(IsLocked);
		}

		/// <summary>
		/// Internally used to read label from a stream.
		/// </summary>
		internal void LoadBinary(BinaryReader reader, PersistContext context)
		{			
			TextContent = reader.ReadString();
			relativeTo = (RelativeToNode)reader.ReadInt32();
			LabelIndex = reader.ReadInt32();
			OffsetX = reader.ReadSingle();
			OffsetY = reader.ReadSingle();
			HorizontalTextAlign = (StringAlignment)reader.ReadInt32();
			VerticalTextAlign = (StringAlignment)reader.ReadInt32();
			WrapText = reader.ReadBoolean();
			WidthLimit = reader.ReadSingle();
			CustomFont = context.LoadFont();
			TextFillBrush = context.LoadBrush();
			BackgroundBrush = context.LoadBrush();		
			ContentMargin = context.LoadThickness();
			// Files at version 65 or lower were written without the styled-text flag, so it is
			// read only for newer versions.
			if (context.FileVersion > 65)
				UseStyledText = reader.ReadBoolean();

            // Image, link, placement, size, padding and lock fields exist only from version 70 on;
            // older files leave those properties at their current values.
            if (context.FileVersion > 69)
            {
                ContentImage = context.LoadImage();
                ImageLink = reader.ReadString();
                ImagePlacement = (ImageAlign)reader.ReadInt32();
                ExplicitImageSize = context.LoadSizeF();
                if (reader.ReadBoolean())
                    PaddingOverride = reader.ReadSingle();
                else
                    PaddingOverride = null;
                IsLocked = reader.ReadBoolean();
            }
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);

			obj.Add("RelativeTo", context.WriteEnum(this.RelativeTo));
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);

			// Older JSON without RelativeTo keeps the value already set instead of failing.
			if (obj.GetValue("RelativeTo") != null)
				this.relativeTo = (RelativeToNode)(int)context.ReadEnum(obj["RelativeTo"]);
		}
	}
}

/// <summary>
/// Represents arguments passed to an observer of INotifyObservableCollection.CollectionChanged event. 
/// </summary>
internal class CollectionChangedArgs : System.EventArgs
{
	NotifyCollectionChangedAction action;
	IList newItems, oldItems;

	public CollectionChangedArgs(
		NotifyCollectionChangedAction action,
		IList oldItems,
		IList newItems)
	{
		this.action = action;
		this.oldItems = oldItems;
		this.newItems = newItems;
	}

	public NotifyCollectionChangedAction Action
	{
		get { return action; }
	}

	public IList NewItems 
	{
		get { return newItems; }
	}

	public IList OldItems
	{
		get { return oldItems; }
	}
}

internal class DiagramPersister : IPersists
{
	int classId;
	Diagram diagram;

    //--- IPersists  Members ---
    public int GetClassId()
    {
		return classId;
	}

	public void SaveTo(BinaryWriter writer, PersistContext context)
	{}

	public void LoadFrom(BinaryReader reader, PersistContext context)
	{
		switch(classId)
		{
			// Binary class ids select what this persister reads; the id is fixed at construction
			// and SaveTo writes nothing.
			case 17:
				diagram.LoadBackground(reader, context);
				break;

			case 18:
				diagram.ToolTip = reader.ReadString();
				break;

			case 41:
			{
				int count = reader.ReadInt32();
								
				// Each reference is resolved by the context, which calls SetReference on this
				// object; that method ignores the result, so the entries are only consumed from
				// the stream.
				for (int i=0; i<count; i++)
					context.LoadReference(this);
				break;
			}
		}
	}
    public void SetReference(int id, object obj, PersistContext context)
	{
	}

	public DiagramPersister(Diagram diagram, int classId)
	{
		this.classId = classId;
		this.diagram = diagram;
	}
}

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a node which acts as a container.
	/// </summary>
	public class PagedContainerNode : ContainerNode, InplaceEditableList
	{
		// ctor

		public PagedContainerNode() : base() 
		{
			// Every new container starts with a single page titled "Page" so CurrentPage is never
			// null after construction.
			CreateOrInitWithDefaultPage(createNew: true); 
		}	

		public PagedContainerNode( 
			Diagram parent) 
			: base(parent)
		{ 
			CreateOrInitWithDefaultPage(createNew: true); 
		}	

		/// <summary>
		/// Creates a copy of PagedContainerNode.
		/// </summary>
		public PagedContainerNode(PagedContainerNode prototype) : base(prototype)
		{
			foreach (var sourcePage in prototype.pages)
				AddPageBehavior(new ContainerPage(sourcePage));

			// The copy constructor passes false because the pages were already copied; with no
			// source pages CurrentPage stays null.
			CreateOrInitWithDefaultPage(false);
		}	

		/// <summary>
		/// Creates a new instance of the PagedContainerNode class with specified parent diagram and list of pages.
		/// </summary>
		/// <param name="parent">A reference to a Diagram object.</param>
		/// <param name="pageTitles">The pages of the container.</param>
		public PagedContainerNode(Diagram parent, IEnumerable<string> pageTitles) : base(parent) 
		{ 
			// An empty or null title list falls back to one default page rather than a container
			// without pages.
			if (pageTitles != null && pageTitles.Any())
			{
				foreach (var title in pageTitles)
					AddPageBehavior(new ContainerPage() { Title = title });
				CreateOrInitWithDefaultPage(false);
			}
			else
				CreateOrInitWithDefaultPage(createNew: true);
		}
		
		public override DiagramItem Clone(bool clipboard)
		{
			return new PagedContainerNode(this);
		}

		private void CreateOrInitWithDefaultPage(bool createNew = true)
		{
			if (createNew)
			{
				var page = new ContainerPage() { Title = "Page" };
				AddPageBehavior(page);
			}

			// if collection is empty and createNew == false, then currentPage is null.
			currentPage = pages.FirstOrDefault(); 

			if (currentPage != null)
				Caption = currentPage.Title;

			CaptionFormat.Alignment = StringAlignment.Center;
			CaptionFormat.LineAlignment = StringAlignment.Center;

			// The paged-container manipulator is attached on every initialization path; LoadFrom
			// attaches it again after binary loading.
			AddManipulator(new PagedContainerManipulator(this));
		}

		/// <summary>
		/// Gets the pages of the container.
		/// </summary>
		public List<ContainerPage> Pages
		{
			get => pages;
			internal set => pages = value;
		}
		List<ContainerPage> pages = new List<ContainerPage>();


		// APIs for collection of ContainerNode.Pages

		public void AddPage(ContainerPage page)
		{
			// The command is created before the change so it can capture the page list as it was,
			// which undo restores.
			Commands.ContainerPagesCmd history = new Commands.ContainerPagesCmd(this);
			AddPageBehavior(page);
			Parent?.UndoManager.RecordCommand(history);
		}

		void AddPageBehavior(ContainerPage page)
		{
			pages.Add(page);
			page.ownerNode = this;
		}

		public void RemovePage(ContainerPage page)
		{
			Commands.ContainerPagesCmd history = new Commands.ContainerPagesCmd(this);
			RemovePageBehavior(page);
			Parent?.UndoManager.RecordCommand(history);
		}
		void RemovePageBehavior(ContainerPage page)
		{
			if (pages.Remove(page))
			{
				page.ownerNode = null;

				// The children are copied before the loop below empties page.Nodes, otherwise
				// there would be nothing left to delete from the diagram.
				DiagramNodeCollection childrenToBeRemoved = AutoDeleteChildren ? page.Nodes.Clone() : null;

				// Nodes are removed from the end so indices stay valid while the collection
				// shrinks.
				while (page.Nodes.Count > 0)
				{
					int lastIndex = page.Nodes.Count - 1;
					DiagramNode node = page.Nodes[lastIndex];

					page.Nodes.RemoveAt(lastIndex);
					Remove(node);
				}

				if (childrenToBeRemoved != null && Parent != null)
				{
					foreach (var child in childrenToBeRemoved)
						Parent.DeleteNode(child);
				}

				// Select the first page if the current one is removed
				if (CurrentPage == page)
				{
					CurrentPage = pages.FirstOrDefault();
				}
			}
		}

		public void InsertPage(int index, ContainerPage page) 
		{ 
			var history = new Commands.ContainerPagesCmd(this);
			InsertPageBehavior(index, page);
			Parent?.UndoManager.RecordCommand(history);
		}
		void InsertPageBehavior(int index, ContainerPage page)
		{
			pages.Insert(index, page);
			page.ownerNode = this;
		}

		public void MovePage(int newIndex, ContainerPage page) 
		{ 
			var history = new Commands.ContainerPagesCmd(this);
			MovePageBehavior(newIndex, page);
			Parent?.UndoManager.RecordCommand(history);
		}
		void MovePageBehavior(int newIndex, ContainerPage page)
		{
			int oldIndex = pages.IndexOf(page);

			// A page not in the list is ignored; newIndex refers to the list after the page has
			// been removed, so it may be at most Count - 1.
			if (oldIndex > -1)
			{
				pages.RemoveAt(oldIndex);
				pages.Insert(newIndex, page);
			}
		}

		ContainerPage currentPage;
		public ContainerPage CurrentPage
		{
			get { return currentPage; }
			set 
			{ 
				if (currentPage == value)
					return;

				var history = new Commands.PageContainerCmd(
					this);

				// Setting the page through the public property also reapplies layout, unlike the
				// loaders, which pass false.
				SetActivePage(value, true);

				if (Parent != null)
					Parent.UndoManager.RecordCommand(history);
			}
		}

		internal void SetActivePage(ContainerPage newCurrentPage, bool updateLayout = false)
		{
			if (currentPage == newCurrentPage)
				return;

			currentPage = newCurrentPage;

			if (currentPage != null)
				Caption = currentPage.Title;

			if (updateLayout)
				ApplyLayout();

			if (Parent != null)
			{
				Parent.InvalidateZOrder();
				Repaint();
			}
		}

		internal override void OnNodeAdded(DiagramNode node)
		{
			base.OnNodeAdded(node);

			// New child nodes always go to the active page; this assumes currentPage is not null.
			currentPage.Nodes.Add(node);
		}

		internal override void OnNodeRemoved(DiagramNode node)
		{
			base.OnNodeRemoved(node);

			foreach (var page in pages)
			{
				// A node belongs to at most one page, so the search stops at the first match.
				if (page.Nodes.Contains(node))
				{
					page.Nodes.Remove(node);
					break;
				}
			}
		}

		internal override bool IsItemOnPage(DiagramItem item)
		{
			if (currentPage == null)
				return false;

			var node = item as DiagramNode;
			if (node != null)
				return currentPage.Nodes.Contains(node);

			var link = item as DiagramLink;
			if (link != null)
				return (currentPage.Nodes.Contains(link.Origin) ||
						currentPage.Nodes.Contains(link.Destination));

			// Items that are neither nodes nor links fall back to the base rule.
			return base.IsItemOnPage(item);
		}

		internal override bool IsNodeHidden(DiagramNode n)		
		{
			// Nodes not on the active page are treated as hidden, which is how only one page is
			// shown.
			return base.IsNodeHidden(n) ||
				   !IsItemOnPage(n);
		}

		internal override void MarkPageLinks(
			Dictionary<DiagramLink, int> flags)
		{
			base.MarkPageLinks(flags);

			foreach (var page in pages)
				foreach (var link in page.Links)
					flags[link] = 3;
		}

		internal override RectangleF GetTextBounds()
		{
			var boundsCaption = base.GetTextBounds();
			float tabsExtent = CaptionHeight;
			// The text area is narrowed by CaptionHeight on each side to leave room for the page
			// icons.
			boundsCaption.Inflate(
				-tabsExtent, 0);

			return boundsCaption;
		}

		/// <summary>
		/// Gets the size of the page icons shown in the caption.
		/// </summary>
		internal float GetCaptionIconSize()
		{
			var pageIconRenderer = Renderers.PageIconRenderer;
			float tabSize;
			if (pageIconRenderer?.Size != null)
			{
				tabSize = Renderers.PageIconRenderer.Size.Value;
			}
			else
			{
				// Without a fixed renderer size, the icon is one text line high plus a millimeter,
				// but never taller than the caption minus a millimeter.
				tabSize = Diagram.MeasureString("title", EffectiveFont, 32767, CaptionFormat, MeasureUnit).Height;
				float millimeter = (float)MeasureUnit.Millimeter.Convert(1d, MeasureUnit, null);
				tabSize += millimeter;
				tabSize = System.Math.Min(tabSize, CaptionHeight - millimeter);
			}
			return tabSize;
		}

		internal float GetWidestPageTitleWidth()
		{
			float maxWidth = 0;
			foreach (ContainerPage page in pages)
			{
				SizeF size = Diagram.MeasureString(page.Title, EffectiveFont, 32767, CaptionFormat, MeasureUnit);
				if (size.Width > maxWidth)
					maxWidth = size.Width;
			}
			return maxWidth;
		}

		internal override RectangleF GetNodeCaptionIconBounds(PointF center)
		{
			RectangleF boxBounds = Bounds;
			boxBounds.Height = CaptionHeight;
			var maxWidth = GetWidestPageTitleWidth();
			var iconSize = GetCaptionIconSize();
			var margin = ScaledTextMargin(TextPadding.Left);
			var rightMargin = ScaledTextMargin(TextPadding.Right);
			// Room is reserved for three icons beside the widest title; for example a 20-unit
			// title, 4-unit icons and 1-unit margins give 20 + 12 + 1 + 1 = 34.
			float captionWidth = maxWidth + iconSize * 3 + margin + rightMargin;
			var boundsCaption = boxBounds;
			boundsCaption.Width = captionWidth;
			switch (CaptionFormat.Alignment)
			{
				case StringAlignment.Near:
					boundsCaption.X = boxBounds.Left;
					break;

				case StringAlignment.Far:
					boundsCaption.X = boxBounds.Right - captionWidth;
					break;

				default:
				case StringAlignment.Center:
					// The centered caption is shifted left by half an icon.
					boundsCaption.X = boxBounds.X + (boxBounds.Width - captionWidth) / 2 - iconSize / 2;
					break;
			}
			return boundsCaption;
		}

		internal void RefreshCaption(ContainerPage page)
		{
			if (currentPage == page)
				Caption = page.Title;
		}


		// Serialization - binary
	#region Binary

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);

			writer.Write(pages.Count);
			foreach (var page in pages)
				page.WriteBinaryState(writer, context);

			// The active page is saved as an index; -1 means no active page.
			writer.Write(pages.IndexOf(currentPage));
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);

			pages.Clear();
			int pageCount = reader.ReadInt32();
			for (int i = 0; i < pageCount; i++)
			{
				ContainerPage newPage = new ContainerPage();
				newPage.ReadBinaryState(reader, context);
				AddPageBehavior(newPage);
			}

			int currPageIndex = reader.ReadInt32();
			// An out-of-range stored index leaves the active page unchanged rather than throwing.
			if (currPageIndex >= 0 && currPageIndex < pages.Count)
				SetActivePage(pages[currPageIndex], false);

			AddManipulator(new PagedContainerManipulator(this));
		}
	#endregion

		
		// Serialization - XML
	#region XML

		/// <summary>
		/// Writes the current node to the specified xml node.
		/// </summary>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);

			var xmlPages = context.AddChildElement("ContainerPages", xmlElement);
			foreach (var page in pages)
			{
				var xmlPage = context.AddChildElement("ContainerPage", xmlPages);
				page.WriteXmlState(xmlPage, context);
			}

			int currPageId = pages.IndexOf(currentPage);
			context.WriteInt(currPageId, "currentPage", xmlElement);
		}
		
		/// <summary>
		/// Reads the current node from the specified xml node.
		/// </summary>
		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			pages.Clear();
			foreach (XmlElement page in context.SelectNode(xmlElement,"ContainerPages").SelectNodes("ContainerPage"))
			{
				ContainerPage newPage = new ContainerPage();
				newPage.ReadXmlState(page, context);
				AddPageBehavior(newPage);
			}

			int itemId = context.ReadInt("currentPage", xmlElement);
			if (itemId >= 0 && itemId < pages.Count)
				SetActivePage(pages[itemId], false);
		}
	#endregion


		// Serialization - JSON
	#region JSON
		protected internal override void SaveToJson(
			JsonObject obj, 
			JsonPersistContext context)
		{
			base.SaveToJson(obj, context);

			var jsArrayPages = new System.Collections.ArrayList();
			foreach (var page in pages)
			{
				var jsPage = new JsonObject();
				page.WriteJsonState(jsPage, context);
				jsArrayPages.Add(jsPage);
			}

			obj.Add("ContainerPages", new JsonValue(jsArrayPages));

			int currPageIndex = pages.IndexOf(currentPage);
			obj.Add("currentPage", currPageIndex);
		}

		protected internal override void LoadFromJson(
			JsonObject obj, 
			JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);

			this.pages.Clear();
			foreach (var jsPage in obj["ContainerPages"].ToArrayList())
			{
				var jsPageObj = jsPage as JsonObject;
				if (jsPageObj != null)
				{
					var page = new ContainerPage();
					page.ReadJsonState(jsPageObj, context);
					AddPageBehavior(page);
				}
			}

			int currPageIndex = -1; 
			if (obj.GetValue("currentPage") != null)
				currPageIndex = (int)obj["currentPage"];

			if (currPageIndex >= 0 && currPageIndex < pages.Count)
				SetActivePage(pages[currPageIndex], false);
		}
	#endregion



		// InplaceEditableList - BEGIN
		//
		public int GetCurrentItem()
		{
			return pages.IndexOf(currentPage);
		}

		public void SetCurrentItem(int index)
		{
			// Negative indices are ignored; an index past the end does nothing.
			if (index < 0)
				return;
			if (index < pages.Count && currentPage != pages[index])
			{
				CurrentPage = pages[index];
				Parent.InvalidateRect(this);
			}
		}

		public IList<string> GetListItems()
		{
			return pages.ConvertAll(p => p.Title).ToList();
		}		
		// InplaceEditableList - END
	}
	
}
