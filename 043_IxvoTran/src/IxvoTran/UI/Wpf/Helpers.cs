/*
 * Static helpers for a docking layout built from DockControl, DockContainer and DockElement
 * containers. Recursive walks over generated item containers collect windows, documents, auto-hide
 * windows and items. Other helpers compute screen- or ancestor-relative bounds, splitter gap
 * strips and summed child sizes, and remove elements with optional shrink-and-fade animations,
 * dissolving containers left with one child. RemoveContainer and DoCloseAnimation call each other:
 * the first pass starts the animation, and its completion sets SuspendAnimation and re-enters
 * RemoveContainer to do the real removal, while AnimationInProgress hides the element from
 * GetAllContainers meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows;
using System.ComponentModel;
using System.Windows.Automation;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// A collection of static helper methods for DockControl.
	/// </summary>
	static class Helpers
	{
		#region DockElement Helpers
		//----------------------------------------------------------------------
		internal static DockElement GetContainer(object item, ItemsControl itemsControl)
		{
			DockElement result;
			// An item that is itself a DockElement is its own container; otherwise the generator
			// is asked, which yields null for items that have no generated DockElement container.
			if (item is DockElement)
				result = item as DockElement;
			else
				result = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as DockElement;
			return result;
		}
		//----------------------------------------------------------------------

		internal static void GetAllContainers(ItemsControl container, List<DockWindowBase> result)
		{
			// At the DockControl root the walk covers docked children and then the float
			// containers of owned floating windows; nested calls take the else branch.
			if (container is DockControl)
			{
				foreach (object child in container.Items)
				{
					DockElement item = container.ItemContainerGenerator.ContainerFromItem(child) as DockElement;
					if (item != null)
						GetAllContainers(item, result);
				}
				// floating containers
				foreach (Window window in Application.Current.Windows)
				{
					// Only DockWindow instances whose DockControl is this root contribute, so
					// floating windows of other dock controls are not collected.
					if (window is DockWindow && (window as DockWindow).DockControl == container)
						GetAllContainers((window as DockWindow).FloatContainer, result);
				}
			}
			else // recursive call
			{
				// Children are visited before the container itself is considered, so nested
				// windows appear in the result ahead of their parents.
				foreach (object child in container.Items)
				{
					DockElement item = container.ItemContainerGenerator.ContainerFromItem(child) as DockElement;
					if (item != null)
						GetAllContainers(item, result);
				}
				if (container is DockWindowBase)
				{
					DockWindowBase containerBase = container as DockWindowBase;
					// Only DockWindow and TabbedDocument are collected, and not while a close
					// animation runs, so elements being removed are left out.
					if ((containerBase is DockWindow || containerBase is TabbedDocument) &&
						!containerBase.AnimationInProgress)
					{
						result.Add(containerBase);
					}
				}
			}
		}
		//----------------------------------------------------------------------

		internal static void GetChildContainers(ItemsControl container, List<DockWindowBase> result, bool ignoreExpanded)
		{
			// Containers that are not DockElements, such as the DockControl root, count as
			// expanded.
			bool parentExpanded = !(container is DockElement) || !(container as DockElement).IsCollapsed;
			// When ignoreExpanded is false, a collapsed element prunes its whole subtree,
			// including itself if it is a window.
			if (ignoreExpanded || parentExpanded)
			{
				// A DockWindowBase is a leaf: it is added without descending into its own items.
				if (container is DockWindowBase)
				{
					result.Add(container as DockWindowBase);
				}
				else
				{
					for (int i = 0; i < container.Items.Count; i++)
					{
						DockElement item = container.ItemContainerGenerator.ContainerFromItem(container.Items[i]) as DockElement;
						if (item != null)
							GetChildContainers(item, result, ignoreExpanded);
					}
				}
			}
		}
		//----------------------------------------------------------------------

		internal static void GetAllItems(ItemsControl container, List<DockItem> result)
		{
			// A child may be a DockItem, a DockElement added directly, or a data item whose
			// generated container is examined instead.
			foreach (object child in container.Items)
			{
				if (child is DockItem)
					result.Add(child as DockItem);
				else if (child is DockElement)
					GetAllItems(child as DockElement, result);
				else
				{
					// Containers not yet generated come back null and are skipped.
					object item = container.ItemContainerGenerator.ContainerFromItem(child);
					if (item is DockItem)
						result.Add(item as DockItem);
					else if (item is DockElement)
						GetAllItems(item as ItemsControl, result);
				}
			}
		}
		//----------------------------------------------------------------------

		internal static void GetAllDocuments(ItemsControl container, List<TabbedDocument> result)
		{
			// Only direct children are scanned; documents nested in DockContainers are not found
			// here.
			foreach (object child in container.Items)
			{
				TabbedDocument item = container.ItemContainerGenerator.ContainerFromItem(child) as TabbedDocument;
				if (item != null)
					result.Add(item);
			}
		}
		//----------------------------------------------------------------------

		internal static void GetAllAutoHideWindows(ItemsControl container, List<AutoHideWindow> result)
		{
			foreach (object child in container.Items)
			{
				// Accepts either an AutoHideWindow added directly as an item or one generated as
				// the container of a data item.
				AutoHideWindow item = (child is AutoHideWindow) ? 
					child as AutoHideWindow : container.ItemContainerGenerator.ContainerFromItem(child) as AutoHideWindow;
				if (item != null)
					result.Add(item);
			}
		}
		//----------------------------------------------------------------------

		internal static Dock GetActualDock(DockElement element)
		{
			// A null element reports Left.
			if (element == null)
				return Dock.Left;
			FrameworkElement result = element;
			do
			{
				FrameworkElement parent = result.Parent as FrameworkElement;
				// If the logical parent chain ends before any DockControl, the loop exits and
				// Right is returned.
				if (parent == null)
					break;
				// Returns the Dock of the top-level ancestor directly under the DockControl. For
				// example, a TabbedDocument in a DockContainer whose Dock is Bottom reports
				// Bottom.
				if (parent is DockControl)
					return (result as DockElement).Dock;
				result = parent;
			}
			while (!(result is DockControl));
			return Dock.Right;
		}
		#endregion // DockElement Helpers
		//----------------------------------------------------------------------

		#region Layout Helpers
		internal static Rect GetBounds(DockElement element, Visual ancestor)
		{
			// ItemsPresenter is the actual parent of the items.
			// Because it is empty, we have to perform the transformation on its child
			// to get relevant values. However, since they are transformed,
			// the values are relative to the child and not to the presenter.
			// For this reason we manually transform the child's position.
			if (ancestor == null)
			{
				// ContainerRect is relative to the items panel, so only its top-left is moved to
				// screen coordinates; width and height are taken from ContainerRect unchanged.
				Panel panel = GetItemsPanel(element.ItemsControl);
				Point pos = panel.PointToScreen(new Point(element.ContainerRect.Left, element.ContainerRect.Top));
				return new Rect(pos, new Size(element.ContainerRect.Width, element.ContainerRect.Height));
			}
			else
			{
				Panel panel = GetItemsPanel(element.ItemsControl);
				// With an ancestor, the whole rectangle goes through the transform, so any scale
				// between the panel and the ancestor also affects the size.
				GeneralTransform trans = panel.TransformToAncestor(ancestor);
				Rect bounds = trans.TransformBounds(element.ContainerRect.Rect);
				return bounds;
			}
		}

		//----------------------------------------------------------------------

		internal static Point GetTransformedPos(FrameworkElement element, Visual ancestor)
		{
			// Maps the element origin into ancestor space; TransformToAncestor throws if ancestor
			// is not a visual ancestor of element.
			GeneralTransform trans = element.TransformToAncestor(ancestor);
			Point pos = trans.Transform(new Point(0, 0));
			return pos;
		}

		//----------------------------------------------------------------------
		internal static Rect GetBounds(FrameworkElement element, Visual ancestor)
		{
			if(ancestor == null)
			{
				// With no ancestor, the position is in screen coordinates and the size is
				// ActualWidth by ActualHeight.
				Point pos = element.PointToScreen(new Point(0, 0));
				return new Rect(pos, new Size(element.ActualWidth, element.ActualHeight));
			}
			else
			{
				// Only the top-left is transformed; the size stays in the element's own units.
				Point pos = GetTransformedPos(element, ancestor);
				return new Rect(pos, new Size(element.ActualWidth, element.ActualHeight));
			}
		}
		//----------------------------------------------------------------------

		internal static Rect GetDockBounds(DockElement dockElement, Visual ancestor)
		{
			// Result is the strip of width ItemSpacing beside the element where a splitter sits,
			// or Rect.Empty when there is none.
			Rect spaceRect = Rect.Empty;
			// Elements without a DockControl, auto-hide windows and collapsed elements get no gap.
			if (dockElement.CurrentInstance == null || dockElement is AutoHideWindow)
				return spaceRect;
			// skip collapsed
			if (dockElement.IsCollapsed)
				return spaceRect;
			Rect elementRect = Helpers.GetBounds((FrameworkElement)dockElement, ancestor);
			double itemSpacing = dockElement.CurrentInstance.ItemSpacing;
			// For top-level elements of the DockControl, the gap side depends on the element type
			// and its Dock.
			if (dockElement.ItemsControl is DockControl)
			{
				if (dockElement is TabbedDocument)
				{
					// Counts every TabbedDocument among the DockControl's items, this one
					// included; a lone document gets no gap.
					int count = 0;
					foreach (object o in dockElement.ItemsControl.Items)
					{
						if (o is TabbedDocument)
							count++;
					}
					if (count > 1)
					{
						// Horizontal layout puts the strip after the right edge. For example,
						// element (100,0,200,300) with spacing 4 gives (300,0,4,300).
						if (dockElement.CurrentInstance.TabDocumentLayout == Orientation.Horizontal)
							spaceRect = new Rect(elementRect.Right, elementRect.Top, itemSpacing, elementRect.Height);
						else
							spaceRect = new Rect(elementRect.Left, elementRect.Bottom, elementRect.Width, itemSpacing);
					}
				}
				else
				{
					// The strip faces the centre: Left gives the right edge, Top the bottom edge,
					// and Right and Bottom give strips before the element. For example, Right at X
					// 500 with spacing 4 gives a strip at X 496. Other Dock values leave the
					// result empty.
					if (dockElement.Dock == Dock.Left)
						spaceRect = new Rect(elementRect.Right, elementRect.Top, itemSpacing, elementRect.Height);
					if (dockElement.Dock == Dock.Top)
						spaceRect = new Rect(elementRect.Left, elementRect.Bottom, elementRect.Width, itemSpacing);
					if (dockElement.Dock == Dock.Right)
						spaceRect = new Rect(elementRect.Left - itemSpacing, elementRect.Top, itemSpacing, elementRect.Height);
					if (dockElement.Dock == Dock.Bottom)
						spaceRect = new Rect(elementRect.Left, elementRect.Top - itemSpacing, elementRect.Width, itemSpacing);
				}
			}
			// Inside a DockContainer with two or more children, the strip follows the element
			// along the container's orientation, whatever its position among its siblings.
			if (dockElement.ItemsControl is DockContainer)
			{
				if (dockElement.ItemsControl.Items.Count > 1)
				{
					Orientation orientation = (dockElement.ItemsControl as DockContainer).Orientation;
					if (orientation == Orientation.Horizontal)
						spaceRect = new Rect(elementRect.Right, elementRect.Top, itemSpacing, elementRect.Height);
					else
						spaceRect = new Rect(elementRect.Left, elementRect.Bottom, elementRect.Width, itemSpacing);
				}
			}
			return spaceRect;
		}
		//----------------------------------------------------------------------

		#endregion Layout helpers
		//----------------------------------------------------------------------

		#region Fill Helpers
		internal static DockElement GetNextFillElement(DockElement element)
		{
			// Finds the next non-collapsed sibling after element; at DockControl level only
			// TabbedDocuments qualify.
			if (element.ItemsControl == null)
				return null;
			ItemsControl itemsControl = element.ItemsControl;
			object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
			// If element is not known to the generator, IndexOf gives -1, so the search starts at
			// the first item.
			int index = itemsControl.Items.IndexOf(item);
			if (itemsControl is DockControl)
			{
				for (int i = index + 1; i < itemsControl.Items.Count; i++)
				{
					DockElement next = itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]) as DockElement;
					if (next != null)
					{
						if (!next.IsCollapsed && next is TabbedDocument)
							return next;
					}
				}
			}
			if(itemsControl is DockContainer)
			{
				// Inside a DockContainer any non-collapsed DockElement qualifies.
				for (int i = index + 1; i < element.ItemsControl.Items.Count; i++)
				{
					DockElement next = itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]) as DockElement;
					if (next != null)
					{
						if (!next.IsCollapsed)
							return next;
					}
				}
			}
			return null;
		}
		//----------------------------------------------------------------------
		#endregion Fill helpers

		#region Container size Helpers
		internal static Size GetContainerDockSize(DockElement element)
		{
			// Sums sizes along the orientation and takes the maximum across it. In a DockContainer
			// all children count, starting at index 0; in a DockControl the sum starts at
			// element's own index and includes only TabbedDocuments.
			Size result = new Size(0, 0);
			ItemsControl itemsControl = element.ItemsControl;
			object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
			int index = (itemsControl is DockContainer) ? 0 : itemsControl.Items.IndexOf(item);
			// Any parent that is not a DockContainer is treated as a DockControl here, and its
			// TabDocumentLayout supplies the orientation.
			Orientation orientation = (itemsControl is DockContainer) ? (itemsControl as DockContainer).Orientation :
							(itemsControl as DockControl).TabDocumentLayout;
			for (int i = index; i < itemsControl.Items.Count; i++)
			{
				DockElement child = itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]) as DockElement;
				if (child != null)
				{
					if (!child.IsCollapsed)
					{
						// In a DockContainer all children count. In a DockControl the sum is
						// restricted to TabbedDocuments.
						if (itemsControl is DockContainer || child is TabbedDocument)
						{
							// Horizontal example: children of 100x50 and 200x80 give 300x80;
							// Vertical gives 200x130.
							if (orientation == Orientation.Horizontal)
							{
								result.Width += child.ActualDockWidth;
								double height = child.ActualDockHeight;
								if (result.Height < height)
									result.Height = height;
							}
							else
							{
								result.Height += child.ActualDockHeight;
								double width = child.ActualDockWidth;
								if (result.Width < width)
									result.Width = width;
							}
						}
					}
				}
			}
			return result;
		}
		//----------------------------------------------------------------------

		internal static Size GetContainerItemSize(DockElement element)
		{
			// Same walk as GetContainerDockSize, but uses the rendered ActualWidth and
			// ActualHeight instead of ActualDockWidth and ActualDockHeight.
			Size result = new Size(0, 0);
			ItemsControl itemsControl = element.ItemsControl;
			object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
			int index = (itemsControl is DockContainer) ? 0 : itemsControl.Items.IndexOf(item);
			Orientation orientation = (itemsControl is DockContainer) ? (itemsControl as DockContainer).Orientation :
							(itemsControl as DockControl).TabDocumentLayout;
			for (int i = index; i < itemsControl.Items.Count; i++)
			{
				DockElement child = itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]) as DockElement;
				if (child != null)
				{
					if (!child.IsCollapsed)
					{
						if (itemsControl is DockContainer || child is TabbedDocument)
						{
							if (orientation == Orientation.Horizontal)
							{
								result.Width += child.ActualWidth;
								double height = child.ActualHeight;
								if (result.Height < height)
									result.Height = height;
							}
							else
							{
								result.Height += child.ActualHeight;
								double width = child.ActualWidth;
								if (result.Width < width)
									result.Width = width;
							}
						}
					}
				}
			}
			return result;
		}
		//----------------------------------------------------------------------

		#endregion // Container size Helpers
		//----------------------------------------------------------------------

		#region Animations
		static internal void RemoveContainer(DockElement element)
		{
			ItemsControl itemsControl = element.ItemsControl;
			if (itemsControl == null)
				return;
			// check count after removing - close animated
			Window window = Window.GetWindow(itemsControl);
			List<DockWindowBase> remaining = new List<DockWindowBase>();
			// Inside a VSDockWindow collapsed windows are not counted as remaining; elsewhere
			// every window counts.
			Helpers.GetChildContainers(itemsControl, remaining, !(window is VSDockWindow));
			// Hide when nothing remains or the only remaining window is the one being removed.
			bool hide = remaining.Count == 0 || (remaining.Count == 1 && remaining[0] == element);

			// An emptied VSDockWindow is hidden as a whole; element stays in its items.
			if (window is VSDockWindow && hide == true)
			{
				(window as VSDockWindow).Hide();
			}
			else
			{
				// SuspendAnimation marks the second pass, set by the close animation's completion.
				// The flag is cleared and the element is either collapsed, if PendingCollapsed, or
				// removed.
				if (element.SuspendAnimation == true)
				{
					element.SuspendAnimation = false;
					if (element.PendingCollapsed == true)
					{
						element.PendingCollapsed = false;
						// Collapsing keeps the element in Items, and its selection is cleared.
						element.IsCollapsed = true;
						// unselect
						if (element is DockWindowBase)
							(element as DockWindowBase).SelectedItem = null;
					}
					else
						RemoveFromItems(itemsControl, element);
				}
				else
					DoCloseAnimation(element);
				// remove empty containers;
				if (itemsControl is DockContainer)
				{
					// skip containers that are going to be removed - they are in VSDockContainer, and the floating one, and since we cannot bind ElementsCount to x:DynamicResource we have to check
					if (!(itemsControl is VSDockContainer))
					{
						DockContainer container = itemsControl as DockContainer;
						// A plain DockContainer with at most one item is dissolved: a single
						// remaining item is moved into the parent, then the container itself goes
						// through RemoveContainer.
						if (container.Items.Count <= 1)
						{
							if (container.Items.Count == 1)
							{
								// if we have parent doc v/h control replace the container with the item, so we get rid of the redundant container
								object sibling = container.Items[0];
								DockElement siblingElement = container.ItemContainerGenerator.ContainerFromItem(container.Items[0]) as DockElement;
								if (siblingElement != null)
								{
									// The promoted item inherits the container's DockSize and Dock
									// so it occupies the same slot.
									siblingElement.DockSize = container.DockSize;
									siblingElement.Dock = container.Dock;
								}
								ItemsControl parent = container.ItemsControl;
								int index = parent.Items.IndexOf(container);
								// The item is removed from the container before it is inserted,
								// because an element can belong to only one Items collection at a
								// time. For example, a container at parent index 2 holding A ends
								// with A at index 2.
								container.Items.Remove(sibling);
								parent.Items.Insert(index, sibling);
							}
							// The recursive call applies the same rules to the container: it may
							// hide a VSDockWindow, animate or remove.
							RemoveContainer(container);
						}
					}
				}
			}
			// Layout is refreshed after every pass, including when only an animation was started.
			if (element.CurrentInstance != null)
				element.CurrentInstance.UpdateControl();
		}
		//----------------------------------------------------------------------

		static internal void DoCloseAnimation(DockElement element)
		{
			DockControl currInstance = element.CurrentInstance;
			if (currInstance != null)
			{
				// Only DockWindowBase elements animate, and only when the DockControl enables
				// animations; everything else is removed at once.
				if (currInstance.EnableAnimations == true && element is DockWindowBase)
				{
					// Animate docking
					element.AnimationInProgress = true;
					// Width, height and opacity shrink to 70% and to zero over 0.3 s. For example,
					// a 400-wide window ends at 280. FillBehavior.Stop drops the animated values
					// at the end.
					DoubleAnimation widthAnimation = new DoubleAnimation(element.ActualWidth, element.ActualWidth * 0.7,
										(Duration)TimeSpan.FromSeconds(0.3), FillBehavior.Stop);
					DoubleAnimation heightAnimation = new DoubleAnimation(element.ActualHeight, element.ActualHeight * 0.7,
										(Duration)TimeSpan.FromSeconds(0.3), FillBehavior.Stop);
					DoubleAnimation opacityAnimation = new DoubleAnimation(1, 0, (Duration)TimeSpan.FromSeconds(0.3),
										FillBehavior.Stop);
					Storyboard story = new Storyboard();
					Storyboard.SetTarget(widthAnimation, element);
					Storyboard.SetTargetProperty(widthAnimation, new PropertyPath(FrameworkElement.WidthProperty));
					Storyboard.SetTarget(heightAnimation, element);
					Storyboard.SetTargetProperty(heightAnimation, new PropertyPath(FrameworkElement.HeightProperty));
					Storyboard.SetTarget(opacityAnimation, element);
					Storyboard.SetTargetProperty(opacityAnimation, new PropertyPath(FrameworkElement.OpacityProperty));
					story.Children.Add(widthAnimation);
					story.Children.Add(heightAnimation);
					story.Children.Add(opacityAnimation);
					story.DecelerationRatio = 0.6;
					story.Completed += delegate(object sender, EventArgs e)
					{
						// Setting SuspendAnimation makes the re-entered RemoveContainer remove or
						// collapse the element instead of animating again.
						element.AnimationInProgress = false;
						element.SuspendAnimation = true;
						RemoveContainer(element);
						// Stopping the storyboard and clearing its children detaches the
						// animations once the removal has run.
						story.Stop();
						story.Children.Clear();
					};
					story.Begin();
					return;
				}
			}
			// Reached without animation; RemoveContainer has already checked that ItemsControl is
			// not null.
			RemoveFromItems(element.ItemsControl as ItemsControl, element);
		}
		//----------------------------------------------------------------------
		private static void RemoveFromItems(ItemsControl itemsControl, DockElement element)
		{
			// If the generator does not report a data item for element (UnsetValue), element is
			// removed as an item; otherwise the item it was generated for is removed.
			object parentItem = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
			if (parentItem == DependencyProperty.UnsetValue)
				itemsControl.Items.Remove(element);
			else
				itemsControl.Items.Remove(parentItem);
		}
		//----------------------------------------------------------------------
		static internal void SetStoryboardParams(Storyboard story, Timeline animation, DependencyObject target, PropertyPath path)
		{
			// Adds the animation to the storyboard and binds its target and property path; this
			// must happen before Begin.
			story.Children.Add(animation);
			Storyboard.SetTarget(animation, target);
			Storyboard.SetTargetProperty(animation, path);
		}

		static internal void SetFocusedWindow(VSDockWindow window)
		{
			// The window is shown at opacity 0 so it is not seen before the open animation is set
			// up.
			window.Opacity = 0;
			window.Show();
			DockControl dockControl = window.DockControl;
			if (dockControl != null && dockControl.EnableAnimations && window.RootElement != null)
			{
				// Scaling is centred on the window, so the content grows from 0.7 to full size
				// around its middle while its opacity goes from 0 to 1.
				ScaleTransform transform = new ScaleTransform();
				transform.CenterX = window.Width / 2;
				transform.CenterY = window.Height / 2;
				window.RootElement.RenderTransform = transform;
				window.AnimationInProgress = true;
				Duration dur = new Duration(TimeSpan.FromSeconds(0.3));
				DoubleAnimation deltaX = new DoubleAnimation(0.7, 1, dur, FillBehavior.Stop);
				DoubleAnimation deltaY = new DoubleAnimation(0.7, 1, dur, FillBehavior.Stop);
				DoubleAnimation opacity = new DoubleAnimation(0, 1, dur, FillBehavior.Stop);
				Storyboard story = new Storyboard();
				story.DecelerationRatio = 0.6;
				// scale
				SetStoryboardParams(story, deltaX, window.RootElement,
					new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleX)"));
				SetStoryboardParams(story, deltaY, window.RootElement,
					new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleY)"));
				// opacity
				SetStoryboardParams(story, opacity, window.RootElement, 
					new PropertyPath(FrameworkElement.OpacityProperty));
				// On completion the animations are released and Shown is raised.
				story.Completed += delegate(object sender, EventArgs e)
				{
					story.Stop();
					story.Children.Clear();
					window.AnimationInProgress = false;
					// Shown is raised only after the animation ends when animations run.
					window.RaiseShown(EventArgs.Empty);
					story = null;
				};
				story.Begin();
			}
			else
				window.RaiseShown(EventArgs.Empty);
			// Runs right after Begin, so the window becomes opaque while RootElement's own opacity
			// animation fades the content in.
			window.Opacity = 1;
		}
		//----------------------------------------------------------------------

		static internal void HideFocusedWindow(VSDockWindow window)
		{
			// The reverse of SetFocusedWindow: content shrinks to 0.7 and fades out, then the
			// window closes.
			DockControl dockControl = window.DockControl;
			if (dockControl != null)
			{
				if (dockControl.EnableAnimations)
				{
					if (window.RootElement != null)
					{
						ScaleTransform transform = new ScaleTransform();
						transform.CenterX = window.Width / 2;
						transform.CenterY = window.Height / 2;
						window.RootElement.RenderTransform = transform;
						window.AnimationInProgress = true;
						Duration dur = new Duration(TimeSpan.FromSeconds(0.3));
						DoubleAnimation deltaX = new DoubleAnimation(1, 0.7, dur, FillBehavior.Stop);
						DoubleAnimation deltaY = new DoubleAnimation(1, 0.7, dur, FillBehavior.Stop);
						DoubleAnimation opacity = new DoubleAnimation(1, 0, dur, FillBehavior.Stop);
						Storyboard story = new Storyboard();
						story.DecelerationRatio = 0.6;
						// scale
						SetStoryboardParams(story, deltaX, window.RootElement,
							new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleX)"));
						SetStoryboardParams(story, deltaY, window.RootElement,
							new PropertyPath("(UIElement.RenderTransform).(ScaleTransform.ScaleY)"));
						// opacity
						SetStoryboardParams(story, opacity, window.RootElement, 
							new PropertyPath(FrameworkElement.OpacityProperty));
						// Teardown order: the main window is activated before this one closes, the
						// Effect is cleared, Content is detached, then the window is closed and
						// Closed is raised.
						story.Completed += delegate(object sender, EventArgs e)
						{
							story.Stop();
							story.Children.Clear();
							Application.Current.MainWindow.Activate();
							if (window.RootElement != null)
								window.RootElement.Effect = null;
							window.AnimationInProgress = false;
							window.Content = null;
							window.Close();
							window.RaiseClosed(EventArgs.Empty);
						};
						story.Begin();
						// Returning skips the immediate teardown below; the completion handler
						// does it instead.
						return;
					}
				}
			}
			// Same teardown, run synchronously when there is no DockControl, animations are off or
			// there is no RootElement.
			Application.Current.MainWindow.Activate();
			if (window.RootElement != null)
				window.RootElement.Effect = null;
			window.Content = null;
			window.Close();
			window.RaiseClosed(EventArgs.Empty);
		}
		//----------------------------------------------------------------------

		#endregion Animations
		//----------------------------------------------------------------------

		/// <summary>
		/// Searches parent hierarchy until an item container is found
		/// </summary>
		internal static ItemsControl GetItemsControl(DependencyObject element)
		{
			// The element itself is never returned, because the loop moves up before testing. The
			// logical Parent is preferred, falling back to the visual parent, and null is returned
			// at the top of the tree.
			if (element == null)
				return null;
			DependencyObject parent = element;

			do
			{
				if (parent == null)
					break;
				DependencyObject next = null;
				if (parent is FrameworkElement)
					next = (parent as FrameworkElement).Parent;
				if (next == null)
					next = VisualTreeHelper.GetParent(parent);
				parent = next;
			}
			while (!(parent is ItemsControl));
			return parent as ItemsControl;
		}

		//----------------------------------------------------------------------
		internal static Panel GetItemsPanel(DependencyObject itemsControl)
		{
			// Uses the first ItemsPresenter found depth-first and returns its first visual child
			// if it is a Panel. The result is null when no presenter exists, for example before
			// the template is applied.
			ItemsPresenter presenter = GetVisualChild<ItemsPresenter>(itemsControl);
			if (presenter != null)
			{
				Panel panel = VisualTreeHelper.GetChild(presenter, 0) as Panel;
				return panel;
			}
			return null;
		}
		//----------------------------------------------------------------------
		
		internal static DockControl GetCurrentInstance(DependencyObject element)
		{
			// Walks up preferring the visual parent, falling back to the logical one.
			if (element == null)
				return null;
			DependencyObject parent = element;
			do
			{
				if (parent == null)
					break;
				DependencyObject next = VisualTreeHelper.GetParent(parent);
				if (next == null)
					next = (parent as FrameworkElement).Parent;
				parent = next;
				// A VSDockWindow jumps to its owning DockControl, so content hosted in one
				// resolves to that control.
				if (parent is VSDockWindow)
					parent = (parent as VSDockWindow).DockControl;
			}
			while (!(parent is DockControl));
			return parent as DockControl;
		}
		//----------------------------------------------------------------------

		internal static Panel GetCurrentInstancePanel(DependencyObject element)
		{
			// Null when element has no DockControl above it; otherwise the DockControl's items
			// panel, which can still be null.
			ItemsControl instance = Helpers.GetCurrentInstance(element);
			if (instance == null)
				return null;
			return GetItemsPanel(instance);
		}
		//----------------------------------------------------------------------
		private static T GetVisualChild<T>(DependencyObject parent) where T : Visual
		{
			// Depth-first search: each child's subtree is searched before its later siblings, and
			// the first match wins.
			T child = default(T);
			int visualChildrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < visualChildrenCount; i++)
			{
				Visual visualChild = (Visual)VisualTreeHelper.GetChild(parent, i);
				child = visualChild as T;
				if (child == null)
					child = GetVisualChild<T>(visualChild);
				if (child != null)
					break;
			}
			return child;
		}
		//----------------------------------------------------------------------

		internal static Point FromDeviceToLogical(Point point, Visual visual)
		{
			// An element not connected to a presentation source is returned unchanged.
			PresentationSource source = PresentationSource.FromVisual(visual);
			if (source == null)
				return point;
			// Converts device pixels to device-independent units. For example, at a scale of 1.5,
			// the point (300,150) becomes (200,100).
			return source.CompositionTarget.TransformFromDevice.Transform(point);
		}
		
	
		//----------------------------------------------------------------------
		internal static Rect FromDeviceToLogical(Rect rect, Visual visual)
		{
			PresentationSource source = PresentationSource.FromVisual(visual);
			if (source == null)
				return rect;
			Matrix matrix = source.CompositionTarget.TransformFromDevice;
			// Both corners are converted, so the size scales as well as the position.
			Point topLeft = matrix.Transform(rect.TopLeft);
			Point bottomRight = matrix.Transform(rect.BottomRight);
			return new Rect(topLeft, bottomRight);
		}
		//----------------------------------------------------------------------

	}
}
