using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
	internal class DockHelper
	{
		public DockHelper()
		{
		}

		internal static DockElement GetDockElement(object item, ItemsControl itemsControl)
		{
			if (!(item is DockElement))
			{
				return itemsControl.ItemContainerGenerator.ContainerFromItem(item) as DockElement;
			}
			return item as DockElement;
		}

		internal static void GetDockWindows(ItemsControl itemsControl, List<DockWindowBase> windows)
		{
			if (itemsControl is DockControl)
			{
				foreach (object current in itemsControl.Items)
				{
					if (!(itemsControl.ItemContainerGenerator.ContainerFromItem(current) is DockElement element))
					{
						continue;
					}
					DockHelper.GetDockWindows(element, windows);
				}
				foreach (Window window in System.Windows.Application.Current.Windows)
				{
					if (window is FloatingWindow && (window as FloatingWindow).DockControl == itemsControl)
					{
						DockHelper.GetDockWindows((window as FloatingWindow).FloatContainer, windows);
					}
				}
				return;
			}
			foreach (object current2 in itemsControl.Items)
			{
				if (itemsControl.ItemContainerGenerator.ContainerFromItem(current2) is DockElement element2)
				{
					DockHelper.GetDockWindows(element2, windows);
				}
			}
			if (itemsControl is DockWindowBase dockWindowBase && (dockWindowBase is DockWindow || dockWindowBase is TabbedDocument) && !dockWindowBase.AnimationInProgress)
			{
				windows.Add(dockWindowBase);
			}
		}

		internal static void GetVisibleWindows(ItemsControl itemsControl, List<DockWindowBase> windows, bool includeCollapsed)
		{
			if (!(includeCollapsed || (!(itemsControl is DockElement) || !(itemsControl as DockElement).IsCollapsed)))
			{
				return;
			}
			if (itemsControl is DockWindowBase)
			{
				windows.Add(itemsControl as DockWindowBase);
				return;
			}
			for (int i = 0; i < itemsControl.Items.Count; i++)
			{
				if (itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]) is DockElement element)
				{
					DockHelper.GetVisibleWindows(element, windows, includeCollapsed);
				}
			}
		}

		internal static void GetDockItems(ItemsControl itemsControl, List<DockItem> items)
		{
			foreach (object item in itemsControl.Items)
			{
				if (item is DockItem)
				{
					items.Add(item as DockItem);
				}
				else if (item is DockElement)
				{
					DockHelper.GetDockItems(item as DockElement, items);
				}
				else
				{
					object container = itemsControl.ItemContainerGenerator.ContainerFromItem(item);
					if (container is DockItem)
					{
						items.Add(container as DockItem);
					}
					else if (container is DockElement)
					{
						DockHelper.GetDockItems(container as ItemsControl, items);
					}
				}
			}
		}

		internal static void GetTabbedDocuments(ItemsControl itemsControl, List<TabbedDocument> documents)
		{
			foreach (object item in itemsControl.Items)
			{
				if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is TabbedDocument document)
				{
					documents.Add(document);
				}
			}
		}

		internal static void GetAutoHideWindows(ItemsControl itemsControl, List<AutoHideWindow> windows)
		{
			foreach (object item in itemsControl.Items)
			{
				AutoHideWindow window = ((!(item is AutoHideWindow)) ? (itemsControl.ItemContainerGenerator.ContainerFromItem(item) as AutoHideWindow) : (item as AutoHideWindow));
				if (window != null)
				{
					windows.Add(window);
				}
			}
		}

		internal static Dock GetActualDock(DockElement element)
		{
			if (element == null)
			{
				return Dock.Left;
			}
			FrameworkElement frameworkElement = element;
			do
			{
				if (!(frameworkElement.Parent is FrameworkElement parent))
				{
					break;
				}
				if (parent is DockControl)
				{
					return (frameworkElement as DockElement).Dock;
				}
				frameworkElement = parent;
			}
			while (!(frameworkElement is DockControl));
			return Dock.Right;
		}

		internal static System.Windows.Rect GetContainerBounds(DockElement element, Visual ancestor)
		{
			if (ancestor == null)
			{
				return new System.Windows.Rect(DockHelper.GetItemsPanel(element.ItemsControl).PointToScreen(new System.Windows.Point(element.ContainerRect.Left, element.ContainerRect.Top)), new System.Windows.Size(element.ContainerRect.Width, element.ContainerRect.Height));
			}
			return DockHelper.GetItemsPanel(element.ItemsControl).TransformToAncestor(ancestor).TransformBounds(element.ContainerRect.Rect);
		}

		internal static System.Windows.Point GetPosition(FrameworkElement element, Visual ancestor)
		{
			return element.TransformToAncestor(ancestor).Transform(new System.Windows.Point(0.0, 0.0));
		}

		internal static System.Windows.Rect GetBounds(FrameworkElement element, Visual ancestor)
		{
			if (ancestor == null)
			{
				return new System.Windows.Rect(element.PointToScreen(new System.Windows.Point(0.0, 0.0)), new System.Windows.Size(element.ActualWidth, element.ActualHeight));
			}
			return new System.Windows.Rect(DockHelper.GetPosition(element, ancestor), new System.Windows.Size(element.ActualWidth, element.ActualHeight));
		}

		internal static System.Windows.Rect GetSplitterBounds(DockElement element, Visual ancestor)
		{
			System.Windows.Rect result = System.Windows.Rect.Empty;
			if (element.CurrentInstance == null || element is AutoHideWindow || element.IsCollapsed)
			{
				return result;
			}
			System.Windows.Rect rect = DockHelper.GetBounds(element, ancestor);
			double itemSpacing = element.CurrentInstance.ItemSpacing;
			if (element.ItemsControl is DockControl)
			{
				if (element is TabbedDocument)
				{
					int tabbedDocumentCount = 0;
					foreach (object item in element.ItemsControl.Items)
					{
						if (item is TabbedDocument)
						{
							tabbedDocumentCount++;
						}
					}
					if (tabbedDocumentCount > 1)
					{
						result = ((element.CurrentInstance.TabDocumentLayout == Orientation.Horizontal) ? new System.Windows.Rect(rect.Right, rect.Top, itemSpacing, rect.Height) : new System.Windows.Rect(rect.Left, rect.Bottom, rect.Width, itemSpacing));
					}
				}
				else
				{
					if (element.Dock == Dock.Left)
					{
						result = new System.Windows.Rect(rect.Right, rect.Top, itemSpacing, rect.Height);
					}
					if (element.Dock == Dock.Top)
					{
						result = new System.Windows.Rect(rect.Left, rect.Bottom, rect.Width, itemSpacing);
					}
					if (element.Dock == Dock.Right)
					{
						result = new System.Windows.Rect(rect.Left - itemSpacing, rect.Top, itemSpacing, rect.Height);
					}
					if (element.Dock == Dock.Bottom)
					{
						result = new System.Windows.Rect(rect.Left, rect.Top - itemSpacing, rect.Width, itemSpacing);
					}
				}
			}
			if (element.ItemsControl is DockContainer && element.ItemsControl.Items.Count > 1)
			{
				result = ((!((element.ItemsControl as DockContainer).Orientation == Orientation.Horizontal)) ? new System.Windows.Rect(rect.Left, rect.Bottom, rect.Width, itemSpacing) : new System.Windows.Rect(rect.Right, rect.Top, itemSpacing, rect.Height));
			}
			return result;
		}

		internal static DockElement GetNextFillElement(DockElement element)
		{
			if (element.ItemsControl == null)
			{
				return null;
			}
			ItemsControl itemsControl = element.ItemsControl;
			object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
			int itemIndex = itemsControl.Items.IndexOf(item);
			if (itemsControl is DockControl)
			{
				for (int i = itemIndex + 1; i < itemsControl.Items.Count; i++)
				{
					if (itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]) is DockElement dockElement && !dockElement.IsCollapsed && dockElement is TabbedDocument)
					{
						return dockElement;
					}
				}
			}
			if (itemsControl is DockContainer)
			{
				for (int j = itemIndex + 1; j < element.ItemsControl.Items.Count; j++)
				{
					if (!(itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[j]) is DockElement dockElement2))
					{
						continue;
					}
					if (!dockElement2.IsCollapsed)
					{
						return dockElement2;
					}
				}
			}
			return null;
		}

		internal static System.Windows.Size GetContainerDockSize(DockElement element)
		{
			System.Windows.Size result = new System.Windows.Size(0.0, 0.0);
			ItemsControl itemsControl = element.ItemsControl;
			object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
			int startIndex = ((!(itemsControl is DockContainer)) ? itemsControl.Items.IndexOf(item) : 0);
			Orientation orientation = ((!(itemsControl is DockContainer)) ? (itemsControl as DockControl).TabDocumentLayout : (itemsControl as DockContainer).Orientation);
			for (int i = startIndex; i < itemsControl.Items.Count; i++)
			{
				if (!(itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]) is DockElement dockElement))
				{
					continue;
				}
				if (!dockElement.IsCollapsed && (itemsControl is DockContainer || dockElement is TabbedDocument))
				{
					if (orientation == Orientation.Horizontal)
					{
						result.Width += dockElement.ActualDockWidth;
						double actualDockHeight = dockElement.ActualDockHeight;
						if (result.Height < actualDockHeight)
						{
							result.Height = actualDockHeight;
						}
					}
					else
					{
						result.Height += dockElement.ActualDockHeight;
						double actualDockWidth = dockElement.ActualDockWidth;
						if (result.Width < actualDockWidth)
						{
							result.Width = actualDockWidth;
						}
					}
				}
			}
			return result;
		}

		internal static System.Windows.Size GetContainerItemSize(DockElement element)
		{
			System.Windows.Size result = new System.Windows.Size(0.0, 0.0);
			ItemsControl itemsControl = element.ItemsControl;
			object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
			int startIndex = ((!(itemsControl is DockContainer)) ? itemsControl.Items.IndexOf(item) : 0);
			Orientation orientation = ((!(itemsControl is DockContainer)) ? (itemsControl as DockControl).TabDocumentLayout : (itemsControl as DockContainer).Orientation);
			for (int i = startIndex; i < itemsControl.Items.Count; i++)
			{
				if (!(itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]) is DockElement dockElement))
				{
					continue;
				}
				if (!dockElement.IsCollapsed && (itemsControl is DockContainer || dockElement is TabbedDocument))
				{
					if (orientation == Orientation.Horizontal)
					{
						result.Width += dockElement.ActualWidth;
						double actualHeight = dockElement.ActualHeight;
						if (result.Height < actualHeight)
						{
							result.Height = actualHeight;
						}
					}
					else
					{
						result.Height += dockElement.ActualHeight;
						double actualWidth = dockElement.ActualWidth;
						if (result.Width < actualWidth)
						{
							result.Width = actualWidth;
						}
					}
				}
			}
			return result;
		}

		internal static void RemoveElement(DockElement element)
		{
			ItemsControl itemsControl = element.ItemsControl;
			if (itemsControl == null)
			{
				return;
			}
			Window window = System.Windows.Window.GetWindow(itemsControl);
			List<DockWindowBase> visibleWindows = new List<DockWindowBase>();
			DockHelper.GetVisibleWindows(itemsControl, visibleWindows, !(window is FloatingWindow));
			bool noOtherVisibleWindow = visibleWindows.Count == 0 || (visibleWindows.Count == 1 && visibleWindows[0] == element);
			if (window is FloatingWindow && noOtherVisibleWindow)
			{
				(window as FloatingWindow).Dismiss();
			}
			else
			{
				if (element.SuspendAnimation)
				{
					element.SuspendAnimation = false;
					if (element.PendingCollapsed)
					{
						element.PendingCollapsed = false;
						element.IsCollapsed = true;
						if (element is DockWindowBase)
						{
							(element as DockWindowBase).SelectedItem = null;
						}
					}
					else
					{
						DockHelper.RemoveFromItems(itemsControl, element);
					}
				}
				else
				{
					DockHelper.AnimateRemove(element);
				}
				if (itemsControl is DockContainer && !(itemsControl is RootDockContainer))
				{
					DockContainer dockContainer = itemsControl as DockContainer;
					if (dockContainer.Items.Count <= 1)
					{
						if (dockContainer.Items.Count == 1)
						{
							object remainingItem = dockContainer.Items[0];
							if (dockContainer.ItemContainerGenerator.ContainerFromItem(dockContainer.Items[0]) is DockElement dockElement)
							{
								dockElement.DockSize = dockContainer.DockSize;
								dockElement.Dock = dockContainer.Dock;
							}
							ItemsControl parent = dockContainer.ItemsControl;
							int index = parent.Items.IndexOf(dockContainer);
							dockContainer.Items.Remove(remainingItem);
							parent.Items.Insert(index, remainingItem);
						}
						DockHelper.RemoveElement(dockContainer);
					}
				}
			}
			if (element.CurrentInstance != null)
			{
				element.CurrentInstance.UpdateControl();
			}
		}

		internal static void AnimateRemove(DockElement element)
		{
			IxvoTran.UI.Wpf.DockControl dockControl = element.CurrentInstance;
			if (dockControl != null && dockControl.EnableAnimations && element is DockWindowBase)
			{
				element.AnimationInProgress = true;
				System.Windows.Media.Animation.DoubleAnimation widthAnimation = new System.Windows.Media.Animation.DoubleAnimation(element.ActualWidth, element.ActualWidth * 0.7, (System.Windows.Duration)System.TimeSpan.FromSeconds(0.3), System.Windows.Media.Animation.FillBehavior.Stop);
				System.Windows.Media.Animation.DoubleAnimation heightAnimation = new System.Windows.Media.Animation.DoubleAnimation(element.ActualHeight, element.ActualHeight * 0.7, (System.Windows.Duration)System.TimeSpan.FromSeconds(0.3), System.Windows.Media.Animation.FillBehavior.Stop);
				System.Windows.Media.Animation.DoubleAnimation opacityAnimation = new System.Windows.Media.Animation.DoubleAnimation(1.0, 0.0, (System.Windows.Duration)System.TimeSpan.FromSeconds(0.3), System.Windows.Media.Animation.FillBehavior.Stop);
				System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
				System.Windows.Media.Animation.Storyboard.SetTarget(widthAnimation, element);
				System.Windows.Media.Animation.Storyboard.SetTargetProperty(widthAnimation, new System.Windows.PropertyPath(FrameworkElement.WidthProperty));
				System.Windows.Media.Animation.Storyboard.SetTarget(heightAnimation, element);
				System.Windows.Media.Animation.Storyboard.SetTargetProperty(heightAnimation, new System.Windows.PropertyPath(FrameworkElement.HeightProperty));
				System.Windows.Media.Animation.Storyboard.SetTarget(opacityAnimation, element);
				System.Windows.Media.Animation.Storyboard.SetTargetProperty(opacityAnimation, new System.Windows.PropertyPath(UIElement.OpacityProperty));
				storyboard.Children.Add(widthAnimation);
				storyboard.Children.Add(heightAnimation);
				storyboard.Children.Add(opacityAnimation);
				storyboard.DecelerationRatio = 0.6;
				storyboard.Completed += delegate(object sender, EventArgs e)
				{
					element.AnimationInProgress = false;
					element.SuspendAnimation = true;
					DockHelper.RemoveElement(element);
					storyboard.Stop();
					storyboard.Children.Clear();
				};
				storyboard.Begin();
				return;
			}
			DockHelper.RemoveFromItems(element.ItemsControl, element);
		}

		private static void RemoveFromItems(ItemsControl itemsControl, DockElement element)
		{
			object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
			if (item == DependencyProperty.UnsetValue)
			{
				itemsControl.Items.Remove(element);
			}
			else
			{
				itemsControl.Items.Remove(item);
			}
		}

		internal static void ShowFloatingWindow(FloatingWindow floatingWindow)
		{
			floatingWindow.Opacity = 0.0;
			floatingWindow.Show();
			IxvoTran.UI.Wpf.DockControl dockControl = floatingWindow.DockControl;
			if (dockControl != null && dockControl.EnableAnimations && floatingWindow.RootElement != null)
			{
				ScaleTransform renderTransform = new System.Windows.Media.ScaleTransform
				{
					CenterX = floatingWindow.Width / 2.0,
					CenterY = floatingWindow.Height / 2.0
				};
				floatingWindow.RootElement.RenderTransform = renderTransform;
				floatingWindow.AnimationInProgress = true;
				Duration duration = new System.Windows.Duration(System.TimeSpan.FromSeconds(0.3));
				System.Windows.Media.Animation.DoubleAnimation doubleAnimation = new System.Windows.Media.Animation.DoubleAnimation(0.7, 1.0, duration, System.Windows.Media.Animation.FillBehavior.Stop);
				System.Windows.Media.Animation.DoubleAnimation doubleAnimation2 = new System.Windows.Media.Animation.DoubleAnimation(0.7, 1.0, duration, System.Windows.Media.Animation.FillBehavior.Stop);
				System.Windows.Media.Animation.DoubleAnimation doubleAnimation3 = new System.Windows.Media.Animation.DoubleAnimation(0.0, 1.0, duration, System.Windows.Media.Animation.FillBehavior.Stop);
				System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard
				{
					DecelerationRatio = 0.6
				};
				DockHelper.AddAnimation(storyboard, doubleAnimation, floatingWindow.RootElement, new System.Windows.PropertyPath(StringTable.Get(347)));
				DockHelper.AddAnimation(storyboard, doubleAnimation2, floatingWindow.RootElement, new System.Windows.PropertyPath(StringTable.Get(450)));
				DockHelper.AddAnimation(storyboard, doubleAnimation3, floatingWindow.RootElement, new System.Windows.PropertyPath(UIElement.OpacityProperty));
				storyboard.Completed += delegate(object sender, EventArgs e)
				{
					storyboard.Stop();
					storyboard.Children.Clear();
					floatingWindow.AnimationInProgress = false;
					floatingWindow.RaiseShown(EventArgs.Empty);
					storyboard = null;
				};
				storyboard.Begin();
			}
			else
			{
				floatingWindow.RaiseShown(EventArgs.Empty);
			}
			floatingWindow.Opacity = 1.0;
		}

		internal static void CloseFloatingWindow(FloatingWindow floatingWindow)
		{
			IxvoTran.UI.Wpf.DockControl dockControl = floatingWindow.DockControl;
			if (dockControl != null && dockControl.EnableAnimations && floatingWindow.RootElement != null)
			{
				ScaleTransform renderTransform = new System.Windows.Media.ScaleTransform
				{
					CenterX = floatingWindow.Width / 2.0,
					CenterY = floatingWindow.Height / 2.0
				};
				floatingWindow.RootElement.RenderTransform = renderTransform;
				floatingWindow.AnimationInProgress = true;
				Duration duration = new System.Windows.Duration(System.TimeSpan.FromSeconds(0.3));
				System.Windows.Media.Animation.DoubleAnimation doubleAnimation = new System.Windows.Media.Animation.DoubleAnimation(1.0, 0.7, duration, System.Windows.Media.Animation.FillBehavior.Stop);
				System.Windows.Media.Animation.DoubleAnimation doubleAnimation2 = new System.Windows.Media.Animation.DoubleAnimation(1.0, 0.7, duration, System.Windows.Media.Animation.FillBehavior.Stop);
				System.Windows.Media.Animation.DoubleAnimation doubleAnimation3 = new System.Windows.Media.Animation.DoubleAnimation(1.0, 0.0, duration, System.Windows.Media.Animation.FillBehavior.Stop);
				System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard
				{
					DecelerationRatio = 0.6
				};
				DockHelper.AddAnimation(storyboard, doubleAnimation, floatingWindow.RootElement, new System.Windows.PropertyPath(StringTable.Get(347)));
				DockHelper.AddAnimation(storyboard, doubleAnimation2, floatingWindow.RootElement, new System.Windows.PropertyPath(StringTable.Get(450)));
				DockHelper.AddAnimation(storyboard, doubleAnimation3, floatingWindow.RootElement, new System.Windows.PropertyPath(UIElement.OpacityProperty));
				storyboard.Completed += delegate(object sender, EventArgs e)
				{
					storyboard.Stop();
					storyboard.Children.Clear();
					System.Windows.Window window = DockHelper.GetOwnerWindow(dockControl);
					if (window != null)
					{
						window.Activate();
					}
					if (floatingWindow.RootElement != null)
					{
						floatingWindow.RootElement.Effect = null;
					}
					floatingWindow.AnimationInProgress = false;
					floatingWindow.Content = null;
					floatingWindow.Close();
					floatingWindow.RaiseClosed(EventArgs.Empty);
				};
				storyboard.Begin();
				return;
			}
			System.Windows.Application.Current.MainWindow.Activate();
			if (floatingWindow.RootElement != null)
			{
				floatingWindow.RootElement.Effect = null;
			}
			floatingWindow.Content = null;
			floatingWindow.Close();
			floatingWindow.RaiseClosed(EventArgs.Empty);
		}

		internal static void AddAnimation(System.Windows.Media.Animation.Storyboard storyboard, System.Windows.Media.Animation.Timeline timeline, DependencyObject target, System.Windows.PropertyPath path)
		{
			storyboard.Children.Add(timeline);
			System.Windows.Media.Animation.Storyboard.SetTarget(timeline, target);
			System.Windows.Media.Animation.Storyboard.SetTargetProperty(timeline, path);
		}

		internal static ItemsControl GetItemsControl(DependencyObject element)
		{
			if (element == null)
			{
				return null;
			}
			DependencyObject dependencyObject = element;
			do
			{
				if (dependencyObject == null)
				{
					break;
				}
				DependencyObject parent = null;
				if (dependencyObject is FrameworkElement)
				{
					parent = (dependencyObject as FrameworkElement).Parent;
				}
				if (parent == null)
				{
					parent = VisualTreeHelper.GetParent(dependencyObject);
				}
				dependencyObject = parent;
			}
			while (!(dependencyObject is ItemsControl));
			return dependencyObject as ItemsControl;
		}

		internal static Panel GetItemsPanel(DependencyObject itemsControl)
		{
			ItemsPresenter visualChild = DockHelper.GetVisualChild<ItemsPresenter>(itemsControl);
			if (visualChild != null)
			{
				return VisualTreeHelper.GetChild(visualChild, 0) as Panel;
			}
			return null;
		}

		internal static IxvoTran.UI.Wpf.DockControl GetCurrentInstance(DependencyObject element)
		{
			if (element == null)
			{
				return null;
			}
			DependencyObject dependencyObject = element;
			do
			{
				if (dependencyObject == null)
				{
					break;
				}
				dependencyObject = ((DependencyObject)VisualTreeHelper.GetParent(dependencyObject) ?? ((DependencyObject)(dependencyObject as FrameworkElement).Parent));
				if (dependencyObject is FloatingWindow)
				{
					dependencyObject = (dependencyObject as FloatingWindow).DockControl;
				}
			}
			while (!(dependencyObject is IxvoTran.UI.Wpf.DockControl));
			return dependencyObject as IxvoTran.UI.Wpf.DockControl;
		}

		internal static Panel GetCurrentInstancePanel(DependencyObject element)
		{
			ItemsControl currentInstance = DockHelper.GetCurrentInstance(element);
			if (currentInstance == null)
			{
				return null;
			}
			return DockHelper.GetItemsPanel(currentInstance);
		}

		private static T GetVisualChild<T>(DependencyObject parent) where T : Visual
		{
			T val = null;
			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				Visual visual = (Visual)VisualTreeHelper.GetChild(parent, i);
				val = visual as T;
				if (val == null)
				{
					val = DockHelper.GetVisualChild<T>(visual);
				}
				if (val != null)
				{
					break;
				}
			}
			return val;
		}

		internal static System.Windows.Point FromDevice(System.Windows.Point point, Visual visual)
		{
			PresentationSource presentationSource = PresentationSource.FromVisual(visual);
			if (presentationSource == null)
			{
				return point;
			}
			return presentationSource.CompositionTarget.TransformFromDevice.Transform(point);
		}

		internal static System.Windows.Rect FromDevice(System.Windows.Rect rect, Visual visual)
		{
			PresentationSource presentationSource = System.Windows.PresentationSource.FromVisual(visual);
			if (presentationSource == null)
			{
				return rect;
			}
			System.Windows.Media.Matrix matrix = presentationSource.CompositionTarget.TransformFromDevice;
			System.Windows.Point topLeft = matrix.Transform(rect.TopLeft);
			System.Windows.Point bottomRight = matrix.Transform(rect.BottomRight);
			return new System.Windows.Rect(topLeft, bottomRight);
		}

		internal static System.Windows.Window GetOwnerWindow(UIElement element)
		{
			System.Windows.Window window = System.Windows.Window.GetWindow(element);
			if (window == null)
			{
				window = System.Windows.Application.Current.MainWindow;
			}
			return window;
		}
	}

	[System.Diagnostics.DebuggerNonUserCode]
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	internal class LocalResources
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal LocalResources()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new System.Resources.ResourceManager(StringTable.Get(10955), typeof(LocalResources).Assembly);
				}
				return resourceMan;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
	}
}
