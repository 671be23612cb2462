/*
 * Lays out the children of the docking ItemsControls: on every measure and arrange pass it looks
 * up its owning ItemsControl and picks a layout scheme by that control's type. For the root
 * DockControl, measuring carves the area into slots in a fixed order: auto-hide header bands along
 * the edges, then docked panels in child order, then documents sharing what is left by their
 * stored sizes. Each child's slot is stored in its ArrangeRect, and the arrange pass only replays
 * those rectangles, so measure must run first. Tab headers inside windows and split containers
 * follow the same measure-then-arrange split. The owner and the DockControl are cached in fields
 * shared by all passes, and the DockControl's PropertyChanged event triggers a fresh synchronous
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;
using System.Linq;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents a items panel suitable for use in an ItemsControl . 
	/// </summary>
	public class DockItemsPanel : Panel
	{
		/// <summary>
		/// Cached DockControl found up the visual tree; supplies ItemSpacing and TabDocumentLayout,
		/// and receives the DockRect and FillRect results of measuring.
		/// </summary>
		DockControl currentInstance;
		/// <summary>
		/// Cached owning ItemsControl whose runtime type selects the layout scheme in
		/// MeasureOverride and ArrangeOverride.
		/// </summary>
		ItemsControl itemsControl;

		/// <summary>
		/// Initializes a new instance of the DockItemsPanel class.
		/// </summary>
		public DockItemsPanel() { }

		// Handles the case when the instance is moved to a new control.
		/// <summary>
		/// Raises the System.Windows.UIElement.VisualParentChanged	event.
		/// </summary>
		/// <param name="oldParent">The old parent element. May be null to indicate that the element did not have a visual parent previously.</param>
		protected override void OnVisualParentChanged(DependencyObject oldParent)
		{
			base.OnVisualParentChanged (oldParent);

			// Detach from the previous DockControl before resolving again, so a moved panel stops
			// relaying the old control's changes and is no longer held by its event.
			if (currentInstance != null)
				currentInstance.PropertyChanged -= OnDockPropertyChanged;

			// Both lookups are redone on every parent change; if nothing is found the fields
			// become null and the lazy properties retry on later access.
			itemsControl = DockHelpers.FindOwnerItemsControl(this);
			currentInstance = DockHelpers.FindDockControl(this);

			if (currentInstance != null)
				currentInstance.PropertyChanged += OnDockPropertyChanged;
		}

		// Invalidate the items panel when requested by the owning DockControl.
		private void OnDockPropertyChanged(object sender, PropertyChangeEventArgs args)
		{
			// While the DockControl has SuppressPropertyChanged set, its notifications cause no
			// layout here.
			if (!currentInstance.SuppressPropertyChanged)
			{
				InvalidateMeasure();
				InvalidateArrange();
				// UpdateLayout runs the invalidated passes at once instead of leaving them to the
				// dispatcher.
				UpdateLayout();
			}
		}



		/// <summary>
		/// Draws the contents of the items panel.
		/// </summary>
		/// <param name="dc">The System.Windows.Media.DrawingContext used to render the panel.</param>
		protected override void OnRender(DrawingContext dc)
		{
			base.OnRender(dc);

			DockControl dockControl = this.CurrentInstance;
			if (dockControl != null)
			{
				// The notice is drawn only when the control reports itself unlicensed and is not
				// in design mode.
				if (!dockControl.IsLicensed && !dockControl.IsDesignMode)
				{
					FormattedText text = new FormattedText(
						DockStrings.EvalVersionText,
						CultureInfo.InvariantCulture,
						FlowDirection.LeftToRight,
						new Typeface(dockControl.FontFamily, dockControl.FontStyle, dockControl.FontWeight, dockControl.FontStretch),
						dockControl.FontSize,
						System.Windows.Media.Brushes.Red);

					double pad = 2;

					// The box is the text size plus the 2-unit pad on each side, e.g. 100x16 text
					// gives a 104x20 box.
					double width = text.Width + pad * 2;
					double height = text.Height + pad * 2;

					// Clip to the smaller of the panel and the box so the notice never paints
					// outside a small panel; Pop below removes this clip.
					dc.PushClip(new RectangleGeometry(new Rect(0, 0, Math.Min(ActualWidth, width), Math.Min(ActualHeight, height))));

					// White at alpha 220 keeps the text readable over whatever lies beneath.
					dc.DrawRectangle(new SolidColorBrush(Color.FromArgb(220, 255, 255, 255)), null, new Rect(0, 0, width, height));
					dc.DrawText(text, new Point(pad, pad));

					dc.Pop();
				}
			}
		}


		/// <summary>
		/// Measures the child elements of a System.Windows.Controls.Panel in anticipation of arranging them during the System.Windows.Controls.Panel.ArrangeOverride(System.Windows.Size) pass.
		/// </summary>
		/// <param name="availableSize">A System.Windows.Size that represents the available size that this element can give to child elements.</param>
		/// <returns>A System.Windows.Size that represents the desired size of the element, or an infinite size if the UIElement should be sized to fit the content of the child elements.</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// An AutoHideWindow's panel gets no background, so it is not hit-testable in its empty
			// areas; other panels get Transparent so empty space still takes mouse input, and a
			// background that is already set is kept.
			if (ItemsControl is AutoHideWindow)
				Background = null;
			else if (Background == null)
				Background = Brushes.Transparent;

			// DockControl is checked first; an owner of none of the three types, or no owner,
			// yields a zero desired size.
			if (ItemsControl is DockControl)
				return DockControlMeasureOverride(availableSize);

			if (ItemsControl is DockWindowBase)
				return WindowMeasureOverride(availableSize);

			if (ItemsControl is DockContainer)
				return ContainerMeasureOverride(availableSize);

			return new Size(0, 0);
		}

		/// <summary>
		/// When implemented in a derived class, positions child elements and determines a size for a System.Windows.Controls.Panel derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns> The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Same dispatch order as measuring, since each arrange method consumes the
			// ArrangeRects stored by its measure counterpart.
			if (ItemsControl is DockControl)
				return DockControlArrangeOverride(finalSize);

			if (ItemsControl is DockWindowBase)
				return WindowArrangeOverride(finalSize);

			if (ItemsControl is DockContainer)
				return ContainerArrangeOverride(finalSize);

			return finalSize;
		}


		/// <summary>
		/// Implements the DockControlInstance.MeasureOverride handler.
		/// </summary>
		/// <param name="availableSize">The available size.</param>
		internal Size DockControlMeasureOverride(Size availableSize)
		{
			// The outer margin is one ItemSpacing on every side, e.g. 800x600 with spacing 4 gives
			// (4,4,792,592); Max(0) keeps the size from going negative when less than two spacings
			// are available.
			double spacing = currentInstance.ItemSpacing;
			CustomRect allowedRect = new CustomRect(spacing, spacing, Math.Max(0, availableSize.Width - spacing * 2), Math.Max(0, availableSize.Height - spacing * 2));
			// Reused as the slot of each child in turn before it is copied into that child's
			// ArrangeRect.
			Rect saveAllowedRect = Rect.Empty;

			List<DockElement> autoHideChildren = new List<DockElement>(InternalChildren.Count);
			List<DockElement> documentChildren = new List<DockElement>(InternalChildren.Count);
			List<DockElement> dockChildren = new List<DockElement>(InternalChildren.Count);

			// Get the children that are not hidden and seperate them by DockItemType.
			for (int i = 0; i < InternalChildren.Count; ++i)
			{
				DockElement dockElement = InternalChildren[i] as DockElement;
				if (dockElement != null)
				{
					// Collapsed children get an empty ArrangeRect so arranging gives them zero
					// size and they take no space; the lists keep InternalChildren order, which
					// sets docking priority.
					if (dockElement.IsCollapsed)
						dockElement.ArrangeRect = new Rect();
					else if (dockElement is AutoHideWindow)
						autoHideChildren.Add(dockElement);
					else if (dockElement is TabbedDocument)
						documentChildren.Add(dockElement);
					else
						dockChildren.Add(dockElement);
				}
			}


			// Reserve the AutoHideWindow rectangles.
			double left = 0, top = 0, right = 0, bottom = 0;
			// The widest header per edge is reserved, e.g. two left windows with header widths 20
			// and 24 reserve 24; each window is measured before its ActualHeaderSize is read.
			for (int i = 0; i < autoHideChildren.Count; ++i)
			{
				AutoHideWindow element = autoHideChildren[i] as AutoHideWindow;
				element.Measure(availableSize);
				Size desiredSize = element.ActualHeaderSize;

				if (element.Dock == Dock.Left && left < desiredSize.Width)
					left = desiredSize.Width;

				if (element.Dock == Dock.Top && top < desiredSize.Height)
					top = desiredSize.Height;

				if (element.Dock == Dock.Right && right < desiredSize.Width)
					right = desiredSize.Width;

				if (element.Dock == Dock.Bottom && bottom < desiredSize.Height)
					bottom = desiredSize.Height;
			}

			allowedRect.Left += left;
			allowedRect.Top += top;
			allowedRect.Width -= left + right;
			allowedRect.Height -= top + bottom;


			// Measure the AutoHideWindow's positions.
			double autoHideLeft = 0;
			double autoHideTop = 0;
			double autoHideRight = 0;
			double autoHideBottom = 0;

			for (int i = 0; i < autoHideChildren.Count; ++i)
			{
				AutoHideWindow element = autoHideChildren[i] as AutoHideWindow;
				Size desiredSize = element.ActualHeaderSize;

				// Windows with an empty header get no new slot and keep their previous
				// ArrangeRect.
				if (desiredSize.Width == 0 || desiredSize.Height == 0)
					continue;

				Size dockSize = new Size();
				// An open window covers header plus dock size plus one spacing, e.g. header 24,
				// dock width 200, spacing 4 gives 228; a closed one covers only its header.
				if (element.IsOpen)
				{
					dockSize = new Size(Math.Max(element.ActualDockWidth + spacing, 0), Math.Max(element.ActualDockHeight + spacing, 0));
					dockSize.Width += desiredSize.Width;
					dockSize.Height += desiredSize.Height;
				}
				else
					dockSize = desiredSize;

				// Headers on one edge are staggered through the Margin of each window's items
				// panel, each offset by the previous header lengths plus three spacings, e.g. a
				// first left header 80 high with spacing 4 puts the next at 92.
				Panel headerWrapper = DockHelpers.GetItemsPanel(element);

				if (element.Dock == Dock.Left)
				{
					// Left and top slots start at the panel edge (0), right and bottom slots end
					// at the available size's far edge, so they lie outside the outer margin.
					saveAllowedRect = new Rect(new Point(0, allowedRect.Top), new Size(dockSize.Width, allowedRect.Height));
					headerWrapper.Margin = new Thickness(0, autoHideLeft, 0, 0);
					autoHideLeft += desiredSize.Height + spacing * 3;
				}
				if (element.Dock == Dock.Top)
				{
					saveAllowedRect = new Rect(new Point(allowedRect.Left, 0), new Size(allowedRect.Width, dockSize.Height));
					headerWrapper.Margin = new Thickness(autoHideTop, 0, 0, 0);
					autoHideTop += desiredSize.Width + spacing * 3;
				}
				if (element.Dock == Dock.Right)
				{
					saveAllowedRect = new Rect(new Point(availableSize.Width - dockSize.Width, allowedRect.Top), new Size(dockSize.Width, allowedRect.Height));
					headerWrapper.Margin = new Thickness(0, autoHideRight, 0, 0);
					autoHideRight += desiredSize.Height + spacing * 3;
				}
				if (element.Dock == Dock.Bottom)
				{
					saveAllowedRect = new Rect(new Point(allowedRect.Left, availableSize.Height - dockSize.Height), new Size(allowedRect.Width, dockSize.Height));
					headerWrapper.Margin = new Thickness(autoHideBottom, 0, 0, 0);
					autoHideBottom += desiredSize.Width + spacing * 3;
				}

				// The slot overlays the dock area rather than being subtracted from it; only
				// header bands were reserved, so an open window covers docked panels, drawn above
				// them via ZIndex during arrange.
				element.ArrangeRect = saveAllowedRect;
			}

			// DockRect is the area after the header bands, before docked panels take their share.
			CurrentInstance.DockRect = allowedRect.Rect;


			// Arrange and measure the DockPanels.
			for (int i = 0; i < dockChildren.Count; ++i)
			{
				// Docked panels peel strips off in child order, like DockPanel: each takes a strip
				// from its Dock side and the allowed rect shrinks by the strip plus one spacing.
				DockElement element = dockChildren[i];

				// ContainerRect is set before GetHostContainerSize is read; its width and height
				// are kept free beyond this element, and its Left and Top serve as slot counts in
				// the overflow split.
				element.ContainerRect = allowedRect;
				CustomRect relativeRect = element.GetHostContainerSize();
				double minWidth = element.GetMinWidthBasedOnOrientation(Orientation.Horizontal);
				double minHeight = element.GetMinWidthBasedOnOrientation(Orientation.Vertical);

				// The stored dock size is used, but never below the element's minimums.
				Size dockSize = new Size(Math.Max(element.ActualDockWidth, minWidth), Math.Max(element.ActualDockHeight, minHeight));
				// On overflow, if the minimum still fits the element takes what the reserved width
				// leaves; else the width is split evenly into Left + columns slots with spacing
				// between, e.g. 300 wide, spacing 4, Left 1, columns 2 gives slots of 97.33 and a
				// width of 198.67.
				if (dockSize.Width + relativeRect.Width > allowedRect.Width)
				{
					if (minWidth + relativeRect.Width > allowedRect.Width)
					{
						int columns = element.GetItemsMaxNestingBasedOnOrientation(Orientation.Horizontal);
						int count = (int)(relativeRect.Left) + columns;
						double realWidth = (allowedRect.Width - (count - 1) * spacing) / count;
						dockSize.Width = Math.Max(0, realWidth * columns + (columns - 1) * spacing);
					}
					else
						dockSize.Width = Math.Max(0, allowedRect.Width - relativeRect.Width);
				}

				// Same overflow rule for height, using rows and the reserved Top count.
				if (dockSize.Height + relativeRect.Height > allowedRect.Height)
				{
					if (minHeight + relativeRect.Height > allowedRect.Height)
					{
						int rows = element.GetItemsMaxNestingBasedOnOrientation(Orientation.Vertical);
						int count = (int)(relativeRect.Top) + rows;
						double realHeight = (allowedRect.Height - (count - 1) * spacing) / count;
						dockSize.Height = Math.Max(0, realHeight * rows + (rows - 1) * spacing);
					}
					else
						dockSize.Height = Math.Max(0, allowedRect.Height - relativeRect.Height);
				}

				// Left and top strips move the origin forward; right and bottom strips are cut
				// from the far edge, so only the size shrinks.
				if (element.Dock == Dock.Left)
				{
					saveAllowedRect = new Rect(allowedRect.Left, allowedRect.Top, dockSize.Width, allowedRect.Height);
					allowedRect.Left += dockSize.Width + spacing;
					allowedRect.Width -= dockSize.Width + spacing;
				}
				if (element.Dock == Dock.Top)
				{
					saveAllowedRect = new Rect(allowedRect.Left, allowedRect.Top, allowedRect.Width, dockSize.Height);
					allowedRect.Top += dockSize.Height + spacing;
					allowedRect.Height -= dockSize.Height + spacing;
				}
				if (element.Dock == Dock.Right)
				{
					saveAllowedRect = new Rect(allowedRect.Right - dockSize.Width, allowedRect.Top, dockSize.Width, allowedRect.Height);
					allowedRect.Width -= dockSize.Width + spacing;
				}
				if (element.Dock == Dock.Bottom)
				{
					saveAllowedRect = new Rect(allowedRect.Left, allowedRect.Bottom - dockSize.Height, allowedRect.Width, dockSize.Height);
					allowedRect.Height -= dockSize.Height + spacing;
				}

				// The child is measured with exactly its slot size, and the same rect is replayed
				// when arranging.
				element.ArrangeRect = saveAllowedRect;
				element.Measure(saveAllowedRect.Size);
			}

			// FillRect is what remains after all docked panels, the area the documents share.
			CurrentInstance.FillRect = allowedRect.Rect;



			// Arrange and measure the DocumentPanels.
			double actualWidthSum = 0;
			// Documents share the fill area by their stored size along TabDocumentLayout, after
			// removing gaps, e.g. 600 wide, spacing 4, dock widths 100, 100 and 200 give 592 split
			// into 148, 148 and 296.
			double remainingWidth = Math.Max(0, allowedRect.Width - (documentChildren.Count - 1) * spacing);
			double remainingHeight = Math.Max(0, allowedRect.Height - (documentChildren.Count - 1) * spacing);

			// Calculate the actualwidth or actualheight of all given children.
			for (int i = 0; i < documentChildren.Count; ++i)
			{
				// In vertical layout this sum holds heights despite its name.
				if (currentInstance.TabDocumentLayout == Orientation.Horizontal)
					actualWidthSum += documentChildren[i].ActualDockWidth;
				else
					actualWidthSum += documentChildren[i].ActualDockHeight;
			}

			for (int i = 0; i < documentChildren.Count; ++i)
			{
				DockElement element = documentChildren[i];

				element.ContainerRect = allowedRect;
				CustomRect relativeRect = element.GetHostContainerSize();
				double minWidth = element.GetMinWidthBasedOnOrientation(Orientation.Horizontal);
				double minHeight = element.GetMinWidthBasedOnOrientation(Orientation.Vertical);

				// Shares come from the fixed remaining size while allowedRect shrinks, so each
				// percentage is of the original total; overflow then falls back as for docked
				// panels.
				if (currentInstance.TabDocumentLayout == Orientation.Horizontal)
				{
					double percentual = documentChildren[i].ActualDockWidth / actualWidthSum;
					double realWidth = Math.Max(minWidth, remainingWidth * percentual);
					if (realWidth + relativeRect.Width > allowedRect.Width)
					{
						if (minWidth + relativeRect.Width > allowedRect.Width)
						{
							int columns = element.GetItemsMaxNestingBasedOnOrientation(Orientation.Horizontal);
							int count = (int)(relativeRect.Left) + columns;
							double newWidth = (allowedRect.Width - (count - 1) * spacing) / count;
							realWidth = Math.Max(0, newWidth * columns + (columns - 1) * spacing);
						}
						else
							realWidth = Math.Max(0, allowedRect.Width - relativeRect.Width);
					}

					saveAllowedRect = new Rect(allowedRect.Left, allowedRect.Top, realWidth, allowedRect.Height);
					allowedRect.Left += realWidth + spacing;
					allowedRect.Width -= realWidth + spacing;
				}
				else
				{
					double percentual = documentChildren[i].ActualDockHeight / actualWidthSum;
					double realHeight = Math.Max(minHeight, remainingHeight * percentual);
					if (realHeight + relativeRect.Height > allowedRect.Height)
					{
						if (minHeight + relativeRect.Height > allowedRect.Height)
						{
							int rows = element.GetItemsMaxNestingBasedOnOrientation(Orientation.Vertical);
							int count = (int)(relativeRect.Top) + rows;
							double newHeight = (allowedRect.Height - (count - 1) * spacing) / count;
							realHeight = Math.Max(0, newHeight * rows + (rows - 1) * spacing);
						}
						else
							realHeight = Math.Max(0, allowedRect.Height - relativeRect.Height);
					}

					saveAllowedRect = new Rect(allowedRect.Left, allowedRect.Top, allowedRect.Width, realHeight);
					allowedRect.Top += realHeight + spacing;
					allowedRect.Height -= realHeight + spacing;
				}

				element.ArrangeRect = saveAllowedRect;
				element.Measure(saveAllowedRect.Size);
			}

			// The full available size is returned whatever the children need.
			return availableSize;
		}


		/// <summary>
		/// Implements the DockControlInstance.ArrangeOverride handler.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		internal Size DockControlArrangeOverride(Size finalSize)
		{
			for (int i = 0; i < InternalChildren.Count; ++i)
			{
				DockElement dockElement = InternalChildren[i] as DockElement;
				if (dockElement != null)
				{
					// AutoHideWindows get ZIndex 1 so their overlaid slots draw above docked
					// panels and documents.
					if (dockElement is AutoHideWindow)
						Panel.SetZIndex(dockElement, 1);

					dockElement.Arrange(dockElement.ArrangeRect);
				}
			}

			return finalSize;
		}


		/// <summary>
		/// Implements the WindowInstance.MeasureOverride handler.
		/// </summary>
		/// <param name="availableSize">The available size.</param>
		internal Size WindowMeasureOverride(Size availableSize)
		{
			// The result is the largest child size for DockWindow and TabbedDocument, or the sum
			// along the edge for AutoHideWindow.
			Size maxSize = new Size();

			if (ItemsControl is DockWindow)
			{
				// A DockWindow with one item measures nothing and desires 0x0; with several, each
				// gets an equal width share, e.g. 300 wide with 3 items gives 100 each.
				if (InternalChildren.Count > 1)
				{
					foreach (UIElement item in InternalChildren)
					{
						item.Measure(new Size(availableSize.Width / InternalChildren.Count, availableSize.Height));

						maxSize.Height = Math.Max(item.DesiredSize.Height, maxSize.Height);
						maxSize.Width = Math.Max(item.DesiredSize.Width, maxSize.Width);
					}
				}
			}

			if (ItemsControl is TabbedDocument)
			{
				foreach (UIElement item in InternalChildren)
				{
					item.Measure(new Size(availableSize.Width, availableSize.Height));

					maxSize.Height = Math.Max(item.DesiredSize.Height, maxSize.Height);
					maxSize.Width = Math.Max(item.DesiredSize.Width, maxSize.Width);
				}
			}

			if (ItemsControl is AutoHideWindow)
			{
				Dock dock = (ItemsControl as AutoHideWindow).Dock;

				foreach (UIElement item in InternalChildren)
				{
					item.Measure(new Size(availableSize.Width, availableSize.Height));

					if (dock == Dock.Left || dock == Dock.Right)
					{
						// Headers stack along the edge with a 1-unit gap after each, e.g. left
						// headers 60 and 80 high give 142.
						maxSize.Height += item.DesiredSize.Height + 1;
						maxSize.Width = Math.Max(item.DesiredSize.Width, maxSize.Width);
					}
					if (dock == Dock.Top || dock == Dock.Bottom)
					{
						maxSize.Height = Math.Max(item.DesiredSize.Height, maxSize.Height);
						maxSize.Width += item.DesiredSize.Width + 1;
					}
				}
			}

			return maxSize;
		}


		/// <summary>
		/// Implements the WindowInstance.ArrangeOverride handler.
		/// </summary>
		/// <param name="finalSize">The total arrangerect.</param>
		internal Size WindowArrangeOverride(Size finalSize)
		{
			// Running offset along the row or edge where the next item is placed.
			double width = 0;

			if (ItemsControl is DockWindow)
			{
				// Children are walked last to first, so the last one sits at offset 0; items are
				// bottom-aligned, and a lone item gets an empty rect so no tab shows.
				for (int i = InternalChildren.Count - 1; i >= 0; --i)
				{
					if (InternalChildren[i] is DockItem)
					{
						DockItem dockItem = InternalChildren[i] as DockItem;

						if (InternalChildren.Count > 1)
						{
							Size itemSize = dockItem.DesiredSize;

							dockItem.ArrangeRect = new Rect(new Point(width, finalSize.Height - itemSize.Height), itemSize);
							width += itemSize.Width;
						}
						else
							dockItem.ArrangeRect = new Rect(0, 0, 0, 0);

						dockItem.Arrange(dockItem.ArrangeRect);
					}
				}
			}

			if (ItemsControl is TabbedDocument)
			{
				for (int i = InternalChildren.Count - 1; i >= 0; --i)
				{
					if (InternalChildren[i] is DockItem)
					{
						DockItem dockItem = InternalChildren[i] as DockItem;
						Size itemSize = dockItem.DesiredSize;
						// Tabs are placed while they fit, the last child always; the test is per
						// item, so with 200 wide and widths 120, 100, 50 the 100 is dropped and
						// the 50 still lands at 120.
						if (width + itemSize.Width < finalSize.Width || i == InternalChildren.Count - 1)
						{
							dockItem.ArrangeRect = new Rect(new Point(width, 0), new Size(itemSize.Width, itemSize.Height));
							width += itemSize.Width;
						}
						else
							dockItem.ArrangeRect = new Rect(new Point(0, 0), new Size(0, 0));

						dockItem.Arrange(dockItem.ArrangeRect);
					}
				}
			}

			if (ItemsControl is AutoHideWindow)
			{
				// Same reverse order, stacked with the 1-unit gap that measuring summed; children
				// are arranged directly and their ArrangeRect is left unchanged.
				for (int i = InternalChildren.Count - 1; i >= 0; --i)
				{
					if (InternalChildren[i] is DockItem)
					{
						DockItem dockItem = InternalChildren[i] as DockItem;
						Size itemSize = dockItem.DesiredSize;
						Dock dock = (ItemsControl as AutoHideWindow).Dock;

						if (dock == Dock.Left || dock == Dock.Right)
						{
							dockItem.Arrange(new Rect(new Point(0, width), new Size(itemSize.Width, itemSize.Height)));
							width += itemSize.Height + 1;
						}

						if (dock == Dock.Top || dock == Dock.Bottom)
						{
							dockItem.Arrange(new Rect(new Point(width, 0), new Size(itemSize.Width, itemSize.Height)));
							width += itemSize.Width + 1;
						}
					}
				}
			}

			return finalSize;
		}


		/// <summary>
		/// Lays out a DockContainer's visible children in one row or column by its Orientation,
		/// sharing the size by stored dock sizes, as with documents but with no outer margin and no
		/// edge strips.
		/// </summary>
		internal Size ContainerMeasureOverride(Size availableSize)
		{
			List<DockElement> dockChildren = new List<DockElement>(InternalChildren.Count);

			// Get the children that aren't hidden.
			for (int i = 0; i < InternalChildren.Count; ++i)
			{
				DockElement dockElement = InternalChildren[i] as DockElement;
				if (dockElement != null)
				{
					if (dockElement.IsCollapsed)
						dockElement.ArrangeRect = new Rect();
					else
						dockChildren.Add(dockElement);
				}
			}

			// Read through the lazy property, since the field may still be null here.
			double spacing = CurrentInstance.ItemSpacing;
			CustomRect allowedRect = new CustomRect(0, 0, availableSize.Width, availableSize.Height);
			Rect saveAllowedRect = Rect.Empty;

			double actualWidthSum = 0;
			double remainingWidth = Math.Max(0, allowedRect.Width - (dockChildren.Count - 1) * spacing);
			double remainingHeight = Math.Max(0, allowedRect.Height - (dockChildren.Count - 1) * spacing);

			// Calculate the actualwidth or actualheight of all given children.
			for (int i = 0; i < dockChildren.Count; ++i)
			{
				DockElement element = dockChildren[i];
				if ((ItemsControl as DockContainer).Orientation == Orientation.Horizontal)
					actualWidthSum += element.ActualDockWidth;
				else
					actualWidthSum += element.ActualDockHeight;

			}

			for (int i = 0; i < dockChildren.Count; ++i)
			{
				DockElement element = dockChildren[i];

				element.ContainerRect = allowedRect;
				CustomRect relativeRect = element.GetHostContainerSize();
				double minWidth = element.GetMinWidthBasedOnOrientation(Orientation.Horizontal);
				double minHeight = element.GetMinWidthBasedOnOrientation(Orientation.Vertical);

				if ((ItemsControl as DockContainer).Orientation == Orientation.Horizontal)
				{
					double percentual = element.ActualDockWidth / actualWidthSum;
					double realWidth = Math.Max(minWidth, remainingWidth * percentual);
					if (realWidth + relativeRect.Width > allowedRect.Width)
					{
						if (minWidth + relativeRect.Width > allowedRect.Width)
						{
							int columns = element.GetItemsMaxNestingBasedOnOrientation(Orientation.Horizontal);
							int count = (int)(relativeRect.Left) + columns;
							double newWidth = (allowedRect.Width - (count - 1) * spacing) / count;
							realWidth = Math.Max(0, newWidth * columns + (columns - 1) * spacing);
						}
						else
							realWidth = Math.Max(0, allowedRect.Width - relativeRect.Width);
					}

					saveAllowedRect = new Rect(allowedRect.Left, allowedRect.Top, realWidth, allowedRect.Height);
					allowedRect.Left += realWidth + spacing;
					allowedRect.Width -= realWidth + spacing;
				}
				else
				{
					// E.g. 400 high, spacing 4, dock heights 100 and 300 leave 396, giving 99 and
					// 297, the second starting at 103.
					double percentual = element.ActualDockHeight / actualWidthSum;
					double realHeight = Math.Max(minHeight, remainingHeight * percentual);
					if (realHeight + relativeRect.Height > allowedRect.Height)
					{
						if (minHeight + relativeRect.Height > allowedRect.Height)
						{
							int rows = element.GetItemsMaxNestingBasedOnOrientation(Orientation.Vertical);
							int count = (int)(relativeRect.Top) + rows;
							double newHeight = (allowedRect.Height - (count - 1) * spacing) / count;
							realHeight = Math.Max(0, newHeight * rows + (rows - 1) * spacing);
						}
						else
							realHeight = Math.Max(0, allowedRect.Height - relativeRect.Height);
					}

					saveAllowedRect = new Rect(allowedRect.Left, allowedRect.Top, allowedRect.Width, realHeight);
					allowedRect.Top += realHeight + spacing;
					allowedRect.Height -= realHeight + spacing;
				}

				// Stored so ContainerArrangeOverride can replay the slot; the full available size
				// is returned.
				element.ArrangeRect = saveAllowedRect;
				element.Measure(saveAllowedRect.Size);
			}

			return availableSize;
		}

		internal Size ContainerArrangeOverride(Size finalSize)
		{
			// Replays the measured slots; collapsed children received an empty rect during
			// measure.
			for (int i = 0; i < InternalChildren.Count; ++i)
			{
				DockElement dockElement = InternalChildren[i] as DockElement;
				
				if (dockElement != null)
					dockElement.Arrange(dockElement.ArrangeRect);
			}

			return finalSize;
		}


		// Gets the first DockControl in the visual tree.
		internal DockControl CurrentInstance
		{
			get 
			{ 
				// Null results are not cached, so the tree is searched on each access until a
				// DockControl turns up; unlike OnVisualParentChanged, this path does not subscribe
				// to PropertyChanged.
				if (currentInstance != null)
					return currentInstance;

				DockControl dockControl = DockHelpers.FindDockControl(this);
				if (dockControl != null)
				{
					currentInstance = dockControl;
					return currentInstance;
				}

				return null; 
			}
		}

		// Gets the owning ItemsControl in the visual tree.
		internal ItemsControl ItemsControl
		{ 
			get 
			{
				// Cached like CurrentInstance; a null result leaves the field empty and the search
				// runs again next time.
				if (itemsControl != null)
					return itemsControl;

				ItemsControl parent = DockHelpers.FindOwnerItemsControl(this);
				if (parent != null)
				{
					itemsControl = parent;
					return itemsControl;
				}

				return null; 
			}
		}

	}

}
