/*
 * Deep-copies this diagram's contents into another Diagram, keeps the diagram in step with its
 * item and group collections, renders it to a bitmap, draws styled text and the background grid,
 * and converts all measurements to a new unit. CopyContentsTo clones nodes before links and builds
 * lookup tables from original to clone, then uses them to remap every cross-reference. Bitmap
 * export lays out an offscreen DiagramPresenter, renders it in 512-pixel tiles through a
 * VisualBrush, and stitches the tiles into rows and then into one image. ChangeUnit depends on
 * MeasureUnit still holding the old unit while node bounds are converted, and switches it
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Schema;
using System.Xml.Serialization;
using IxvoTran.Diagramming.Wpf.Commands;

namespace IxvoTran.Diagramming.Wpf
{
	public partial class Diagram : DiagramBase, VisualContainer, IItemFactory
	{
		#region Item collections event handling
		/// <summary>
		/// Replaces everything in d with clones of this diagram's items. The steps must run in this
		/// order: nodes are cloned before links, so each link can find its cloned end nodes.
		/// Groups, containers, selection and the active item are then remapped through the
		/// dictionaries. Every node, link and group main item referenced here must be in itemCache,
		/// or the dictionary lookup throws KeyNotFoundException.
		/// </summary>
		private void CopyContentsTo(Diagram d)
		{
			// ndict and ldict map each original node or link to its clone. idict holds both kinds
			// and is used where either kind can appear, such as group main items and the
			// selection.
			Dictionary<DiagramNode, DiagramNode> ndict = new Dictionary<DiagramNode, DiagramNode>();
			Dictionary<DiagramLink, DiagramLink> ldict = new Dictionary<DiagramLink, DiagramLink>();
			Dictionary<DiagramItem, DiagramItem> idict = new Dictionary<DiagramItem, DiagramItem>();

			// Clears d first so that nothing already in the target survives the copy.
			d.ClearAll();

			// The originals are copied in first so the clones can replace them slot by slot, which
			// keeps the item order of this diagram.
			foreach (DiagramItem item in itemCache)
				d.itemCache.Add(item, false);

			// Copy nodes
			for (int i = 0; i <d.itemCache.Count; ++i)
			{
				// This first pass clones nodes only, so ndict is complete before any link is
				// cloned below.
				DiagramNode node = d.itemCache[i] as DiagramNode;
				if (node != null)
				{
					DiagramNode copy = (DiagramNode)node.Clone(true);
					d.itemCache[i] = copy;

					ndict[node] = copy;
					idict[node] = copy;

					copy.SetDiagram(d);
					copy.SetInDiagram(true);
					// A visual is created only for visible copies, unless hidden items are kept in
					// the visual tree anyway.
					if (copy.Visibility == Visibility.Visible || !RemoveHiddenItemsFromVisualTree)
						copy.AddItemVisual(d, false);
				}
			}

			// Copy links
			for (int i = 0; i < d.itemCache.Count; i++)
			{
				DiagramLink link = d.itemCache[i] as DiagramLink;

				if (link != null)
				{
					// The anchors are read from the original here and set again only after the
					// connections are replaced and UpdateFromPoints runs.
					int oa = link.OriginAnchor;
					int da = link.DestinationAnchor;

					DiagramLink copy = (DiagramLink)link.Clone(true);
					d.itemCache[i] = copy;

					ldict[link] = copy;
					idict[link] = copy;

					copy.SetDiagram(d);
					copy.SetInDiagram(true);
					if (copy.Visibility == Visibility.Visible || !RemoveHiddenItemsFromVisualTree)
						copy.AddItemVisual(d, false);

					// Init links origin & destination
					DiagramNode origNode = d.Dummy;
					// A link end whose node has no clone is attached to d.Dummy instead of a real
					// node.
					if (ndict.ContainsKey(link.Origin))
						origNode = ndict[link.Origin];

					copy.SetOriginConnection(link.GetOriginConnection().CloneFor(copy, origNode));

					DiagramNode destNode = d.Dummy;
					if (ndict.ContainsKey(link.Destination))
						destNode = ndict[link.Destination];

					copy.SetDestinationConnection(link.GetDestinationConnection().CloneFor(copy, destNode));
					copy.UpdateFromPoints();
					copy.SetOriginAnchor(oa);
					copy.SetDestinationAnchor(da);
					copy.CascadeStartHorizontal = link.CascadeStartHorizontal;
				}
			}

			// Add nodes
			foreach (DiagramNode jnode in nodeCache)
				d.nodeCache.Add(ndict[jnode], false);

			// Add links
			foreach (DiagramLink jlink in linkCache)
				d.linkCache.Add(ldict[jlink], false);

			// Add groups
			foreach (Group jgrp in groupList)
			{
				// The group copy still refers to original nodes, so its main item and each
				// attachment are pointed at their clones before UpdateAttachments runs.
				Group g = new Group(jgrp);

				g.SetMainItem(idict[jgrp.MainItem]);

				foreach (Group.Attachment ga in g.Attachments)
				{
					ga.Node = ndict[ga.Node];
					ga.Node.AttachToGroup(g);
				}

				g.UpdateAttachments();
				d.groupList.Add(g, false);
			}

			// Init nodes
			foreach (DiagramNode node in nodeCache)
			{
				// Rebuilds container membership on the clones. Each child gets its cloned
				// container, and the clone's child list is filled from the original's children.
				ContainerNode cont = node as ContainerNode;
				if (cont != null)
				{
					// Copy container children
					ContainerNode newCont = (ContainerNode)ndict[cont];
					foreach (DiagramNode child in cont.Children)
					{
						DiagramNode copyChild = ndict[child];
						copyChild.Container = newCont;
						newCont.GetChildren().Add(copyChild);
					}

					// Copy container pages
					PagedContainerNode pcont = cont as PagedContainerNode;
					if (pcont != null)
					{
						PagedContainerNode npcont = (PagedContainerNode)newCont;

						// Pages are matched by index, so the cloned paged container must already
						// have as many pages as the original. Each page's node and link lists are
						// refilled with clones.
						for (int i = 0; i < pcont.Pages.Count; i++)
						{
							ContainerPage copyFrom = pcont.Pages[i];
							ContainerPage copyTo = npcont.Pages[i];

							copyTo.Nodes.Clear();
							foreach (DiagramNode child in copyFrom.Nodes)
								copyTo.Nodes.Add(ndict[child]);

							copyTo.Links.Clear();
							foreach (DiagramLink link in copyFrom.Links)
								copyTo.Links.Add(ldict[link]);

							// Marks the cloned page that matches the original's current page as
							// current.
							if (pcont.CurrentPage == copyFrom)
								npcont.SetCurrentPage(copyTo, false);
						}
					}
				}
			}

			// Copy connections
			foreach (KeyValuePair<DiagramLink, DiagramLink> pair in ldict)
			{
				// Relative positions are copied after every other step, so these are the values
				// the copy ends up with.
				DiagramLink copy = pair.Value;
				DiagramLink original = pair.Key;

				if (original.OriginConnection != null)
					copy.OriginConnection.RelativePosition = original.OriginConnection.RelativePosition;

				if (original.DestinationConnection != null)
					copy.DestinationConnection.RelativePosition = original.DestinationConnection.RelativePosition;
			}

			// Copy selection
			foreach (DiagramItem item in selectedItems.Items)
				d.selectedItems.AddItem(idict[item]);

			// The active item is remapped only when there is one.
			if (activeItem != null)
				d.activeItem = idict[activeItem];

			// OnAdd and logical reparenting run only after every clone, group and container link
			// is in place. The z-order is then invalidated once for the whole copy.
			foreach (DiagramItem item in d.Items)
			{
				item.OnAdd();
				d.ReparentLogical(item);
			}
			d.InvalidateZOrder();
		}

		/// <summary>
		/// Hooks a collection's add, insert, remove and clear events to this diagram.
		/// UnsubscribeItemCollection builds delegates for the same handlers, so -= removes exactly
		/// these.
		/// </summary>
		void SubscribeItemCollection<ItemType>(ItemCollectionBase<ItemType> items)
			where ItemType : DiagramItem
		{
			items.Adding += new System.EventHandler<ItemEventArgs>(OnItemAdding);
			items.Inserting += new System.EventHandler<ItemEventArgs>(OnItemInserting);
			items.Removing += new System.EventHandler<ItemEventArgs>(OnItemRemoving);
			// The clear handler is a generic instantiation per ItemType, so it can cast the sender
			// to IList<ItemType>.
			items.Clearing += new System.EventHandler(OnItemsClearing<ItemType>);
		}

		void UnsubscribeItemCollection<ItemType>(ItemCollectionBase<ItemType> items)
			where ItemType : DiagramItem
		{
			items.Adding -= new System.EventHandler<ItemEventArgs>(OnItemAdding);
			items.Inserting -= new System.EventHandler<ItemEventArgs>(OnItemInserting);
			items.Removing -= new System.EventHandler<ItemEventArgs>(OnItemRemoving);
			items.Clearing -= new System.EventHandler(OnItemsClearing<ItemType>);
		}

		void SubscribeGroupCollection(GroupCollection grpcol)
		{
			grpcol.Adding += new EventHandler<GroupEventArgs>(OnGroupAdding);
			grpcol.Inserting += new EventHandler<GroupEventArgs>(OnGroupInserting);
			grpcol.Removing += new EventHandler<GroupEventArgs>(OnGroupRemoving);
			grpcol.Clearing += new EventHandler(OnGroupsClearing);
		}

		void UnsubscribeGroupCollection(GroupCollection grpcol)
		{
			grpcol.Adding -= new EventHandler<GroupEventArgs>(OnGroupAdding);
			grpcol.Inserting -= new EventHandler<GroupEventArgs>(OnGroupInserting);
			grpcol.Removing -= new EventHandler<GroupEventArgs>(OnGroupRemoving);
			grpcol.Clearing -= new EventHandler(OnGroupsClearing);
		}

		/// <summary>
		/// Objects that are not DiagramItems are wrapped in a ControlNode before they are added.
		/// </summary>
		void OnItemAdding(object sender, ItemEventArgs e)
		{
			DiagramItem i = e.Item as DiagramItem;

			if (i != null)
				Add(i);
			else
				Add(ControlNode.Create(e.Item, this));
		}

		void OnItemInserting(object sender, ItemEventArgs e)
		{
			Add(GetDiagramItem(e.Item));
		}

		/// <summary>
		/// A null item is ignored. The display is redrawn only when RemoveCore reports that it
		/// removed something.
		/// </summary>
		void OnItemRemoving(object sender, ItemEventArgs e)
		{
			if (e.Item == null)
				return;

			if (RemoveCore(GetDiagramItem(e.Item)))
				InvalidateDisplay();
		}

		/// <summary>
		/// Removes items from last to first until the list is empty. The loop relies on each
		/// RemoveCore call taking the item out of this same list.
		/// </summary>
		void OnItemsClearing<ItemType>(object sender, EventArgs e)
			where ItemType : DiagramItem
		{
			IList<ItemType> list = sender as IList<ItemType>;
			if (list != null)
			{
				// Groups all the removals under one undo composite.
				var cmd = UndoManager.StartComposite(ResourceStrings.GetString(2209));

				while (list.Count > 0)
					RemoveCore(list[list.Count - 1] as DiagramItem);

				// A composite is renamed and executed only when it is not null and still has the
				// title it was started with.
				if (cmd != null && cmd.Title == ResourceStrings.GetString(2209))
				{
					cmd.Title = ResourceStrings.GetString(2250);
					cmd.Execute();
				}
			}
		}

		/// <summary>
		/// Adding and inserting groups both go to Add with false, so the two events behave the
		/// same.
		/// </summary>
		void OnGroupAdding(object sender, GroupEventArgs e)
		{
			Add(e.Group, false);
		}

		void OnGroupInserting(object sender, GroupEventArgs e)
		{
			Add(e.Group, false);
		}

		void OnGroupRemoving(object sender, GroupEventArgs e)
		{
			if (e.Group != null)
				RemoveGroup(e.Group);
		}

		/// <summary>
		/// Follows the same last-to-first removal and composite-undo pattern as OnItemsClearing,
		/// here for groups.
		/// </summary>
		void OnGroupsClearing(object sender, EventArgs e)
		{
			IList list = sender as IList;
			if (list != null)
			{
				var cmd = UndoManager.StartComposite(ResourceStrings.GetString(2486));

				while (list.Count > 0)
					RemoveGroup(list[list.Count - 1] as Group);

				if (cmd != null && cmd.Title == ResourceStrings.GetString(2486))
				{
					cmd.Title = ResourceStrings.GetString(2479);
					cmd.Execute();
				}
			}
		}
		#endregion

		#region IRenderer Members

		/// <summary>
		/// Marks the diagram for re-rendering.
		/// </summary>
		/// <param name="sender">This parameter is ignored.</param>
		/// <param name="invalidRect">This parameter is ignored, the whole diagram will be re-rendered.</param>
		public void Invalidate(object sender, Rect invalidRect)
		{
			InvalidateDisplay();
		}

		#region CreateImage2

		/// <summary>
		/// Creates a bitmap image containing the diagram.
		/// </summary>
		/// <returns>The rendered bitmap image.</returns>
		public BitmapSource CreateImage()
		{
			// A scale of 100 percent means no zoom.
			return CreateImage(100);
		}

		/// <summary>
		/// Creates a bitmap image containing the diagram.
		/// </summary>
		/// <param name="scale">The scale of the rendered bitmap in percents.</param>
		/// <returns>The rendered bitmap image.</returns>
		public BitmapSource CreateImage(double scale)
		{
			// A developer flag chooses between the hidden-window path and the default tiled
			// offscreen path.
			if (DevFlags.CreateImageUseWindow)
				return RenderImageThroughWindow(scale);

			return RenderImageTiled(scale);
		}

		/// <summary>
		/// Renders through an offscreen DiagramPresenter at the given zoom. For example, an area of
		/// 1300 by 700 pixels gives 3 by 2 tiles: columns 512, 512 and 276 wide, rows 512 and 188
		/// high. Each row of tiles is joined horizontally, and then the rows are joined vertically.
		/// </summary>
		private BitmapSource RenderImageTiled(double scale)
		{
			// The current presenter is kept so it can be reactivated after export when the reset
			// flag is set.
			DiagramPresenter oldRenderer = secondaryHitTester as DiagramPresenter;
			DiagramPresenter renderer = new DiagramPresenter();
			renderer.Diagram = this;
			renderer.ZoomFactor = scale;

			// Apply scale to the whole diagram
			double pixelScale = MeasureUnit.Convert(1, GraphicsUnit.WpfPoint) * (renderer.ZoomFactor / 100.0);

			Matrix m = new Matrix();
			m.Scale(pixelScale, pixelScale);
			// Only the size of the scaled bounds is used. The render area always starts at 0,0.
			Rect size = new MatrixTransform(m).TransformBounds(Bounds);
			Rect area = new Rect(size.Size);

			// Measure and render presenter
			renderer.Measure(area.Size);
			// The presenter must be measured, arranged and laid out before the VisualBrush can
			// sample it.
			renderer.Arrange(area);
			renderer.UpdateLayout();

			int bmpWidth = (int)area.Width;
			int bmpHeight = (int)area.Height;

			// Ceiling division by the tile size: a partial tile at the right or bottom edge still
			// counts as a column or row.
			int blocksHor = (int)area.Width / 512;
			if (bmpWidth % 512 > 0)
				blocksHor++;
			int blocksVer = (int)area.Height / 512;
			if (bmpHeight % 512 > 0)
				blocksVer++;

			// Render rows of images
			BitmapSource[,] pics = new BitmapSource[blocksVer, blocksHor];
			for (int iy = 0; iy < blocksVer; iy++)
			{
				for (int ix = 0; ix < blocksHor; ix++)
				{
					// Every tile except the last in a row or column is 512 pixels. The last one
					// takes the remainder.
					int imgWidth = ix < blocksHor - 1 ? 512 : bmpWidth - ix * 512;
					int imgHeight = iy < blocksVer - 1 ? 512 : bmpHeight - iy * 512;

					Rect blockArea = new Rect(
						ix * 512, iy * 512, imgWidth, imgHeight);

					pics[iy, ix] = RenderVisualRegion(
						renderer, blockArea);
				}
			}

			// Merge images into bigger bitmaps
			BitmapSource[] rows = new BitmapSource[blocksVer];
			for (int irow = 0; irow < blocksVer; irow++)
			{
				BitmapSource[] cols = new BitmapSource[blocksHor];
				for (int icol = 0; icol < blocksHor; icol++)
					cols[icol] = pics[irow, icol];
				rows[irow] = JoinImagesHorizontally(cols);
			}

			// Merge rows into final image
			BitmapSource img = JoinImagesVertically(rows);

			// The temporary presenter is disposed and the previous one reactivated only when one
			// existed and the flag asks for it.
			if (oldRenderer != null && DevFlags.ResetRenderersAfterImageExport)
			{
				secondaryHitTester = null;
				renderer.Dispose();
				oldRenderer.ActivateView();
			}
			return img;
		}

		/// <summary>
		/// Same tiling as RenderImageTiled, but the presenter sits in a ScrollViewer with hidden
		/// scroll bars inside a Grid. That Grid is the content of a hidden window, and the window
		/// is laid out but never shown.
		/// </summary>
		private BitmapSource RenderImageThroughWindow(double scale)
		{
			WindowRenderContext tempWin = new WindowRenderContext();
			tempWin.diagram = this;
			tempWin.window = new Window();

			DiagramPresenter renderer = new DiagramPresenter();
			renderer.Diagram = this;
			renderer.ZoomFactor = scale;

			ScrollViewer sv = new ScrollViewer
			{
				Content = renderer,
				HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden,
				VerticalScrollBarVisibility = ScrollBarVisibility.Hidden,
				Margin = new Thickness(0),
				Padding = new Thickness(0)
			};

			// Apply scale to the whole diagram
			double pixelScale = MeasureUnit.Convert(1, GraphicsUnit.WpfPoint) * (renderer.ZoomFactor / 100.0);

			Matrix m = new Matrix();
			m.Scale(pixelScale, pixelScale);
			Rect size = new MatrixTransform(m).TransformBounds(Bounds);

			// Measure and render presenter
			sv.Measure(size.Size);
			Rect area = new Rect(size.Size);
			sv.Arrange(area);

			Grid container = new Grid();
			container.Children.Add(sv);
			container.Margin = new Thickness(0);
			container.Width = area.Width;
			container.Height = area.Height;

			tempWin.window.Content = container;
			tempWin.window.Width = area.Width;
			tempWin.window.Height = area.Height;
			tempWin.window.ShowInTaskbar = false;
			tempWin.window.Visibility = Visibility.Hidden;
			// Needs a running Application with a main window to own the temporary window.
			tempWin.window.Owner = Application.Current.MainWindow;
			tempWin.window.Loaded += new RoutedEventHandler(tempWin.OnWindowLoaded);
			tempWin.window.Hide();

			tempWin.window.UpdateLayout();

			int bmpWidth = (int)area.Width;
			int bmpHeight = (int)area.Height;

			int blocksHor = (int)area.Width / 512;
			if (bmpWidth % 512 > 0)
				blocksHor++;
			int blocksVer = (int)area.Height / 512;
			if (bmpHeight % 512 > 0)
				blocksVer++;

			// Render rows of images
			BitmapSource[,] pics = new BitmapSource[blocksVer, blocksHor];
			for (int iy = 0; iy < blocksVer; iy++)
			{
				for (int ix = 0; ix < blocksHor; ix++)
				{
					int imgWidth = ix < blocksHor - 1 ? 512 : bmpWidth - ix * 512;
					int imgHeight = iy < blocksVer - 1 ? 512 : bmpHeight - iy * 512;

					Rect blockArea = new Rect(
						ix * 512, iy * 512, imgWidth, imgHeight);

					// Tiles are sampled from the ScrollViewer rather than the presenter.
					pics[iy, ix] = RenderVisualRegion(
						sv, blockArea);
				}
			}

			// Detaches the ScrollViewer from the temporary Grid once all tiles are rendered.
			container.Children.Clear();

			// Merge images into bigger bitmaps
			BitmapSource[] rows = new BitmapSource[blocksVer];
			for (int irow = 0; irow < blocksVer; irow++)
			{
				BitmapSource[] cols = new BitmapSource[blocksHor];
				for (int icol = 0; icol < blocksHor; icol++)
					cols[icol] = pics[irow, icol];
				rows[irow] = JoinImagesHorizontally(cols);
			}

			// Merge rows into final image
			return JoinImagesVertically(rows);
		}

		/// <summary>
		/// Draws one block of a visual into a bitmap of the block's size. The brush Viewbox selects
		/// the block in absolute coordinates, and the Viewport stretches it over a rectangle at
		/// 0,0. At 96 dpi, one device-independent unit is one pixel.
		/// </summary>
		private BitmapSource RenderVisualRegion(Visual img, Rect block)
		{
			int width = (int)block.Width;
			int height = (int)block.Height;

			double dpiX = 96.0;
			double dpiY = 96.0;

			DrawingVisual dw = new DrawingVisual();
			DrawingContext dc = dw.RenderOpen();

			Rect dim = new Rect(block.Size);

			VisualBrush tile = new VisualBrush(img);
			tile.AutoLayoutContent = true;
			tile.Viewbox = block;
			tile.ViewboxUnits = BrushMappingMode.Absolute;
			tile.Viewport = dim;
			tile.ViewportUnits = BrushMappingMode.Absolute;

			dc.DrawRectangle(tile, null, dim);
			dc.Close();

			// The bitmap size is the block size truncated to whole pixels.
			RenderTargetBitmap bmp = new RenderTargetBitmap(width, height, dpiX, dpiY, PixelFormats.Default);
			bmp.Render(dw);
			return bmp;
		}

		/// <summary>
		/// Places bitmaps side by side. Stride is the number of bytes per row, rounded up: 276
		/// pixels at 32 bits per pixel gives (8832+7)/8 = 1104. One buffer sized for the largest
		/// source is reused for every copy. Height and pixel format come from the first source, so
		/// all sources are expected to match them, and the array must not be empty.
		/// </summary>
		private BitmapSource JoinImagesHorizontally(BitmapSource[] sources)
		{
			int[] stride = new int[sources.Length];
			int count = 0;
			int pixWidth = 0;
			int maxLength = 0;
			int pixHeight = 0;

			foreach (BitmapSource src in sources)
			{
				int rowStride = (src.PixelWidth * src.Format.BitsPerPixel + 7) / 8;
				pixWidth += src.PixelWidth;
				maxLength = Math.Max(maxLength, src.PixelHeight * rowStride);
				stride[count++] = rowStride;
			}

			pixHeight = sources[0].PixelHeight;
			WriteableBitmap target = new WriteableBitmap(pixWidth, pixHeight,
				96, 96, sources[0].Format, null);

			byte[] pixels = new byte[maxLength];

			count = 0;
			int x = 0;
			foreach (BitmapSource src in sources)
			{
				src.CopyPixels(pixels, stride[count], 0);
				target.WritePixels(new Int32Rect(x, 0,
					src.PixelWidth, src.PixelHeight),
					pixels, stride[count], 0);
				count++;
				x += src.PixelWidth;
			}

			return target;
		}

		/// <summary>
		/// Stacks bitmaps top to bottom, using the same stride and shared-buffer scheme. Width and
		/// format come from the first source.
		/// </summary>
		private BitmapSource JoinImagesVertically(BitmapSource[] sources)
		{
			int[] stride = new int[sources.Length];
			int count = 0;
			int pixHeight = 0;
			int maxLength = 0;
			int pixWidth = 0;

			foreach (BitmapSource src in sources)
			{
				int rowStride = (src.PixelWidth * src.Format.BitsPerPixel + 7) / 8;
				pixHeight += src.PixelHeight;
				maxLength = Math.Max(maxLength, src.PixelHeight * rowStride);
				stride[count++] = rowStride;
			}

			WriteableBitmap target = new WriteableBitmap(sources[0].PixelWidth, pixHeight,
				96, 96, sources[0].Format, null);

			byte[] pixels = new byte[maxLength];

			count = 0;
			int y = 0;
			foreach (BitmapSource src in sources)
			{
				src.CopyPixels(pixels, stride[count], 0);
				target.WritePixels(new Int32Rect(0, y,
					src.PixelWidth, src.PixelHeight),
					pixels, stride[count], 0);
				count++;
				y += src.PixelHeight;
			}

			return target;
		}
		#endregion

		#endregion

		#region ITextRenderer Members

		/// <summary>
		/// Draws formatted text using a (rich) string as source.
		/// </summary>
		/// <param name="graphics">The target graphics object.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="textAttributes">Describes the text's origin properties.</param>
		/// <param name="textBounds">The text's bounding rectangle.</param>
		public void DrawStyledText(DrawingContext graphics, string text, ITextAttributes textAttributes, Rect textBounds)
		{
			// The text is laid out to fit textBounds with the given alignments. Each resulting
			// line is then passed to DrawTextLine with a context that carries the graphics, the
			// attributes and this diagram's textBrush.
			IxvoTran.Text.StyledText styledText = new IxvoTran.Text.StyledText();
			styledText.Setup(text, textAttributes);

			IxvoTran.Text.LayoutOptions layoutOptions = new IxvoTran.Text.LayoutOptions();
			layoutOptions.Alignment = textAttributes.TextAlignment;
			layoutOptions.LineAlignment = textAttributes.TextVerticalAlignment;

			PolygonTextLayout textFormatter = new PolygonTextLayout();
			textFormatter.FitToRect(
				styledText, textBounds, layoutOptions, textAttributes);

			IxvoTran.Text.DrawTextHint context = new IxvoTran.Text.DrawTextHint(
				graphics, textAttributes, textBrush);

			textFormatter.DrawText(0, 0, new RectChangedHandler(DrawTextLine), context);
		}

		/// <summary>
		/// Draws one laid-out line with its top-left corner at the line rectangle's location.
		/// </summary>
		private void DrawTextLine(string text, Rect rect, IxvoTran.Text.DrawTextHint context)
		{
			DrawingHelpers.DrawTextAtPoint(context.Graphics, text, context.TextAttributes, context.Brush, rect.Location);
		}
		#endregion

		#region Diagram painting

		/// <summary>
		/// Renders the grid, if enabled.
		/// </summary>
		/// <param name="graphics">The target graphics object.</param>
		/// <param name="viewport">The viewport part of the diagram that is visible and needs to be rendered (pass null to disable clipping).</param>
		protected internal virtual void DrawGrid(DrawingContext graphics, Rect? viewport)
		{
			// Draws the grid only while the diagram is focused and rendering to the display. The
			// horizontal step is gridSpacing and the vertical step is snapTolerance.
			if (!isFocused || exportOptions.RenderTarget != RenderTarget.Display)
				return;

			double pixelSize = GraphicsUnit.Pixel.Convert(1, MeasureUnit);
			Rect diagramBounds = contentBounds;

			// Setup grid offset
			Rect gridbounds = diagramBounds;
			if (viewport != null)
				gridbounds.Intersect((Rect)viewport);

			// A NaN offset means half a step. Otherwise the offset is reduced modulo the step: an
			// offset of 25 with spacing 10 gives 5.
			double offsetX = gridSpacing / 2;
			if (!double.IsNaN(gridOffsetX))
				offsetX = gridOffsetX - gridSpacing * Math.Floor(gridOffsetX / gridSpacing);

			double offsetY = snapTolerance / 2;
			if (!double.IsNaN(gridOffsetY))
				offsetY = gridOffsetY - snapTolerance * Math.Floor(gridOffsetY / snapTolerance);

			// Finds where lines start relative to the content's left edge. With Left = -33,
			// spacing 10 and offset 5: gridLeft = -|-33+40| = -7. That is below -5, so it becomes
			// 3, and the first x is 3-33+5 = -25, which lines up with the offset of 5.
			double gridLeft = -Math.Abs(diagramBounds.Left - gridSpacing * Math.Floor(diagramBounds.Left / gridSpacing));
			double gridTop = -Math.Abs(diagramBounds.Top - snapTolerance * Math.Floor(diagramBounds.Top / snapTolerance));

			if (gridLeft < -offsetX) gridLeft += gridSpacing;
			if (gridTop < -offsetY) gridTop += snapTolerance;

			isDirty = false;

			// When the spacing is below the threshold in pixels, the grid area is filled with a
			// hatch pattern instead of lines, and isDirty is left true.
			if (gridSpacing < GridPatternThreshold * pixelSize)
			{
				isDirty = true;
				Brush b = HatchBrush.CreateInstance(
					gridStyle, Utilities.GetBrushColor(gridPen.Brush), Colors.Transparent, this);
				graphics.DrawRectangle(b, null, gridbounds);
				return;
			}

			// Draw grid
			Pen p;
			// Points style draws each vertical line as a dash of 1 followed by a gap of h-1, where
			// h is the vertical step in pixels. WPF scales these dash lengths by the pen
			// thickness, so the dots land on each row.
			if (gridVisualStyle == GridStyle.Points)
			{
				p = CreatePen(gridPen.Brush);

				double pixel = Constants.GetPixel(MeasureUnit);
				double h = snapTolerance / pixel;
				p.DashStyle = new DashStyle(new double[] { 1, h - 1 }, 0);
				p.DashCap = PenLineCap.Flat;
				p.Freeze();

				double y = diagramBounds.Top + offsetY + gridTop;
				double x = gridLeft + diagramBounds.Left + offsetX;

				Point aa = Utilities.SnapToDevicePixel(
					new Point(x, y), elementCanvas);
				y = aa.Y;

				// Skips columns left of the viewport. With x = 3, left edge 27 and spacing 10:
				// floor(2.4)*10 moves x to 23, which is still left of the edge, so one more step
				// gives 33.
				if (viewport != null && x < gridbounds.Left)
				{
					x += Math.Floor((gridbounds.Left - x) / gridSpacing) * gridSpacing;
					if (x < gridbounds.Left)
						x += gridSpacing;
				}

				GuidelineSet set = new GuidelineSet();
				double n = gridTop + diagramBounds.Top + offsetY;
				if (viewport != null && n < gridbounds.Top)
				{
					n += Math.Floor((gridbounds.Top - n) / snapTolerance) * snapTolerance;
					if (n < gridbounds.Top)
						n += snapTolerance;
				}

				// Adds one pair of horizontal guidelines one pixel apart for each dot row, so dots
				// snap to device pixels. The set is pushed before drawing and popped after.
				while (n < gridbounds.Bottom)
				{
					set.GuidelinesY.Add(n);
					set.GuidelinesY.Add(n + pixel);
					n += snapTolerance;
				}

				graphics.PushGuidelineSet(set);

				while (x < gridbounds.Right)
				{
					Point bb = Utilities.SnapToDevicePixel(
						new Point(x, y), elementCanvas);

					DrawingHelpers.DrawLineBetween(graphics,
						p, new Point(bb.X, gridbounds.Top),
						new Point(bb.X, gridbounds.Bottom));
					x += gridSpacing;
				}

				graphics.Pop();
			}
			else
			{
				// Lines style draws full-height vertical lines and then full-width horizontal
				// lines, each snapped to device pixels and starting at the first line inside the
				// viewport.
				double x = gridLeft + diagramBounds.Left + offsetX;
				if (viewport != null && x < gridbounds.Left)
				{
					x += Math.Floor((gridbounds.Left - x) / gridSpacing) * gridSpacing;
					if (x < gridbounds.Left)
						x += gridSpacing;
				}

				while (x < gridbounds.Right)
				{
					Point pp = Utilities.SnapToDevicePixel(
						new Point(x, 0), elementCanvas);

					DrawingHelpers.DrawLineBetween(graphics,
						gridPen,
						new Point(pp.X, gridbounds.Top),
						new Point(pp.X, gridbounds.Bottom));
					x += gridSpacing;
				}

				double y = gridTop + diagramBounds.Top + offsetY;
				if (viewport != null && y < gridbounds.Top)
				{
					y += Math.Floor((gridbounds.Top - y) / snapTolerance) * snapTolerance;
					if (y < gridbounds.Top)
						y += snapTolerance;
				}

				while (y < gridbounds.Bottom)
				{
					Point pp = Utilities.SnapToDevicePixel(
						new Point(0, y), elementCanvas);

					DrawingHelpers.DrawLineBetween(graphics,
						gridPen,
						new Point(gridbounds.Left, pp.Y),
						new Point(gridbounds.Right, pp.Y));

					y += snapTolerance;
				}
			}
		}

		internal void SetRenderOptions(RenderOptions newOptions)
		{
			// The current options are saved so ResetRenderOptions can restore them. A second call
			// before a reset overwrites the saved options.
			printOptions = exportOptions;
			exportOptions = newOptions;
			Utilities.InvalidateRenderers(this);
			Utilities.InvalidateRenderers(elementCanvas);
		}

		internal void ResetRenderOptions()
		{
			// Restores the saved options and invalidates renderers, the background and the
			// foreground.
			exportOptions = printOptions;
			Utilities.InvalidateRenderers(this);
			InvalidateBackground();
			Utilities.InvalidateRenderers(elementCanvas);
			InvalidateForeground();
		}
		#endregion

		#region Text measurement

		/// <summary>
		/// Returns the size of the bounding box of a given text.
		/// </summary>
		/// <param name="text">The text being measured.</param>
		/// <param name="textAttributes">Describes the text's origin properties.</param>
		/// <param name="maxWidth">Maximum width of the bounding box. Pass -1 for unbound width.</param>
		/// <returns>A System.Windows.Size structure that specifies the size of the bounding box of the input text.</returns>
		public Size MeasureString(string text, ITextAttributes textAttributes, int maxWidth)
		{
			return DrawingHelpers.MeasureTextWithWidth(text, textAttributes, maxWidth);
		}

		internal static Size MeasureTextStatic(string text, ITextAttributes attributes, double maxWidth, GraphicsUnit pageUnit)
		{
			return DrawingHelpers.MeasureTextWithWidth(text, attributes, maxWidth);
		}
		#endregion

		/// <summary>
		/// Draws the selection handles of the active item.
		/// </summary>
		internal void DrawHandles(DrawingContext visual)
		{
			// Does nothing without an active item, and always uses the normal handle style.
			if (activeItem != null)
				activeItem.DrawHandles(visual, normalHandleStyle);
		}

		internal void RedrawAll()
		{
			InvalidateDisplay();
		}


		/// <summary>
		/// Converts the diagram measurement unit to the one specified.
		/// </summary>
		/// <param name="newUnit">The new measurement unit.</param>
		public void ChangeUnit(GraphicsUnit newUnit)
		{
			// Converts every length from the old unit to newUnit. cvfactor is the size of one old
			// unit in new units: if one old unit equals 2.5 new units, every stroke, font size and
			// distance is multiplied by 2.5. Positions go through Convert directly.
			GraphicsUnit oldUnit = MeasureUnit;
			if (oldUnit == newUnit)
				return;

			double cvfactor = oldUnit.Convert(1.0, newUnit);

			foreach (DiagramItem item in Items)
			{
				item.StrokeThickness = item.StrokeThickness * cvfactor;
				item.FontSize = item.FontSize * cvfactor;
			}

			// Must run before MeasureUnit changes, because ConvertNodeUnits reads MeasureUnit as
			// the old unit.
			foreach (DiagramNode node in Nodes)
				ConvertNodeUnits(node, newUnit);

			foreach (DiagramLink link in Links)
			{
				PointCollection coll = link.ControlPoints;
				for (int i = 0; i < coll.Count; ++i)
				{
					Point p = coll[i];
					p.X = oldUnit.Convert(p.X, newUnit);
					p.Y = oldUnit.Convert(p.Y, newUnit);
					coll[i] = p;
				}

				// Link ends are saved as relative positions before the converted control points
				// are applied, so the ends can be placed again from them.
				link.OriginConnection.SaveEndRelative();
				link.DestinationConnection.SaveEndRelative();

				link.SetControlPoints(false);

				link.HeadShapeSize = oldUnit.Convert(link.HeadShapeSize, newUnit);
				link.BaseShapeSize = oldUnit.Convert(link.BaseShapeSize, newUnit);
				link.IntermediateShapeSize = oldUnit.Convert(link.IntermediateShapeSize, newUnit);
				link.HeadStrokeThickness *= cvfactor;

				if (link.HeadPen != null)
					link.HeadPen = ScalePen(link.HeadPen, cvfactor);

				link.UpdateFromPoints(false, false, false);
			}

			zoomStep = oldUnit.Convert(zoomStep, newUnit);

			if (Font != null)
				Font = new Font(
					Font.Name, oldUnit.Convert(Font.Size, newUnit), newUnit);

			contentBounds.X = oldUnit.Convert(contentBounds.X, newUnit);
			contentBounds.Y = oldUnit.Convert(contentBounds.Y, newUnit);
			contentBounds.Width = oldUnit.Convert(contentBounds.Width, newUnit);
			contentBounds.Height = oldUnit.Convert(contentBounds.Height, newUnit);

			MeasureUnit = newUnit;

			AutoAlignDistance *= cvfactor;
			AutoSnapDistance *= cvfactor;
			ContainerCaptionHeight *= cvfactor;
			ContainerMargin *= cvfactor;
			ContainerMinimumSize = ScaleSize(ContainerMinimumSize, cvfactor);
			CrossingRadius *= cvfactor;

			// A NaN grid offset is left as NaN. DrawGrid treats NaN as half a step.
			if (!double.IsNaN(GridOffsetX))
				GridOffsetX *= cvfactor;

			if (!double.IsNaN(GridOffsetY))
				GridOffsetY *= cvfactor;

			GridSizeX *= cvfactor;
			GridSizeY *= cvfactor;
			LinkHeadShapeSize *= cvfactor;
			LinkBaseShapeSize *= cvfactor;
			LinkIntermediateShapeSize *= cvfactor;
			MagnifierWidth *= cvfactor;
			MagnifierHeight *= cvfactor;
			MergeThreshold *= cvfactor;

			MinimumNodeSize = ScaleSize(MinimumNodeSize, cvfactor);

			RoundedLinksRadius *= cvfactor;
			TableCaptionHeight *= cvfactor;
			TableColumnWidth *= cvfactor;
			TableRowHeight *= cvfactor;

			// double.MaxValue is left as it is, because scaling it by a factor above 1 would give
			// infinity.
			if (AutoCloseDistance != double.MaxValue)
				AutoCloseDistance *= cvfactor;

			FreeFormAttractDistance *= cvfactor;

			// ScalePen returns an unfrozen clone, so the grid pen is frozen again here.
			gridPen = ScalePen(gridPen, cvfactor);
			gridPen.Freeze();
			AlignmentGuidePen = ScalePen(AlignmentGuidePen, cvfactor);
			linkPen = ScalePen(linkPen, cvfactor);
			shapePen = ScalePen(shapePen, cvfactor);
			hoverPen = ScalePen(hoverPen, cvfactor);
			selectionPen = ScalePen(selectionPen, cvfactor);

			// Handle styles are changed in place, and only their pens are rescaled.
			HandlesVisualStyle[] hvs = new HandlesVisualStyle[] { normalHandleStyle, hoverHandleStyle, activeHandleStyle };
			foreach (HandlesVisualStyle hs in hvs)
			{
				hs.HandlePen = ScalePen(hs.HandlePen, cvfactor);
				hs.DashPen = ScalePen(hs.DashPen, cvfactor);
			}
		}

		/// <summary>
		/// Structured layout algorithm.
		/// </summary>
		/// <param name="orientation">Determines the orientation of the algorithm.</param>
		/// <param name="padding">Space to add between optimized bounds of diagram items.</param>
		/// <param name="minimizeLinkLength">Automatically changes link geometry in order to achieve smaller length.</param>
		public void Compact(Orientation orientation, double padding, bool minimizeLinkLength)
		{
			// Delegates all the work to a Compacter created for this diagram.
			Compacter compacter = new Compacter(this);
			compacter.Compact(orientation, padding, minimizeLinkLength);
		}


		/// <summary>
		/// Size is a struct, so the caller's value is not changed.
		/// </summary>
		private Size ScaleSize(Size size, double factor)
		{
			Size res = size;
			res.Width *= factor;
			res.Height *= factor;
			return res;
		}

		/// <summary>
		/// Returns null for a null pen. Otherwise it scales a clone, so a pen shared elsewhere
		/// keeps its thickness.
		/// </summary>
		private Pen ScalePen(Pen source, double f)
		{
			if (source == null)
				return null;

			Pen p = source.Clone();
			p.Thickness = p.Thickness * f;

			return p;
		}

		/// <summary>
		/// Converts one node's bounds to newUnit from the current MeasureUnit, so it must be called
		/// before MeasureUnit is switched. It then scales the node's elements by the same factor
		/// that ChangeUnit uses.
		/// </summary>
		private void ConvertNodeUnits(DiagramNode node, GraphicsUnit newUnit)
		{
			GraphicsUnit oldUnit = MeasureUnit;

			Rect r = node.Bounds;
			r.X = oldUnit.Convert(r.X, newUnit);
			r.Y = oldUnit.Convert(r.Y, newUnit);
			r.Width = oldUnit.Convert(r.Width, newUnit);
			r.Height = oldUnit.Convert(r.Height, newUnit);

			node.SetBounds(r, false, false);

			double f = oldUnit.Convert(1.0, newUnit);
			node.ScaleElements(f);
		}
	}
}
