using System;
using System.Linq;
using System.Collections.Generic;

using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a selectable item in a <see cref="DiagramTabBar"/> control.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class DiagramTabItem : ContentControl
	{
		#region Dependency properties

		/// <summary>
		/// Gets the <b>DependencyProperty</b> that represents the <see cref="Header"/> property.
		/// </summary>
		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
			"Header", typeof(object), typeof(DiagramTabItem), new PropertyMetadata(null));

		/// <summary>
		/// Gets the <b>DependencyProperty</b> that represents the <see cref="HeaderTemplate"/> property.
		/// </summary>
		public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register(
			"HeaderTemplate", typeof(DataTemplate), typeof(DiagramTabItem), new PropertyMetadata(null));

		/// <summary>
		/// Gets the <b>DependencyProperty</b> that represents the <see cref="IsSelected"/> property.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
			"IsSelected", typeof(bool), typeof(DiagramTabItem), new PropertyMetadata(false, OnIsSelectedChanged));

		/// <summary>
		/// Gets the <b>DependencyProperty</b> that represents the <see cref="TabStripPlacement"/> property.
		/// </summary>
		public static readonly DependencyProperty TabStripPlacementProperty = DependencyProperty.Register(
			"TabStripPlacement", typeof(Dock), typeof(DiagramTabItem), new PropertyMetadata(Dock.Top));

		/// <summary>
		/// Gets the <b>DependencyProperty</b> that represents the <see cref="TabRotation"/> property.
		/// </summary>
		public static readonly DependencyProperty TabRotationProperty = DependencyProperty.Register(
			"TabRotation", typeof(TabRotation), typeof(DiagramTabItem), new PropertyMetadata(TabRotation.None, OnTabRotationChanged));

		/// <summary>
		/// Gets the <b>DependencyProperty</b> that represents the <see cref="ShowAddButton"/> property.
		/// </summary>
		public static readonly DependencyProperty ShowAddButtonProperty = DependencyProperty.Register(
			"ShowAddButton", typeof(bool), typeof(DiagramTabItem), new PropertyMetadata(false));

		/// <summary>
		/// Gets the <b>DependencyProperty</b> that represents the <see cref="ShowCloseButton"/> property.
		/// </summary>
		public static readonly DependencyProperty ShowCloseButtonProperty = DependencyProperty.Register(
			"ShowCloseButton", typeof(bool), typeof(DiagramTabItem), new PropertyMetadata(false));

		/// <summary>
		/// Gets the <b>DependencyProperty</b> that represents the <see cref="IsDropTarget"/> property.
		/// </summary>
		public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.Register(
			"IsDropTarget", typeof(bool), typeof(DiagramTabItem), new PropertyMetadata(false));

		#endregion

		#region Events

		/// <summary>
		/// Raised when the Add button is clicked.
		/// </summary>
		public event EventHandler AddTab;

		/// <summary>
		/// Raised when the close button is clicked.
		/// </summary>
		public event EventHandler RemoveTab;

		/// <summary>
		/// Raised when the <see cref="IsSelected"/> property has changed.
		/// </summary>
		public event EventHandler IsSelectedChanged;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagramTabItem"/> class.
		/// </summary>
		public DiagramTabItem()
		{
			// Makes the control pick up the default style keyed by this type, which supplies the
			// template whose parts OnApplyTemplate looks up.
			this.DefaultStyleKey = typeof(DiagramTabItem);
		}

		internal TextBox titleEditor;
		// The row of the tab strip that TabHeaderPanel places the tab in.
		internal int line;
		private FrameworkElement buttonsPanel;

		/// <summary>
		/// Called when the template is customized.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The "as" casts leave these fields null when the template has no part with that name
			// and type.
			titleEditor = GetTemplateChild("TitleEditor") as TextBox;
			buttonsPanel = GetTemplateChild("ButtonsPanel") as FrameworkElement;

			// The tree is walked after base.OnApplyTemplate, because the template's elements exist
			// only once it has been applied. Every Button found at any depth gets OnClick.
			for (int i = 0; i < visualChildren.Count; i++)
			{
				var oldButton = visualChildren[i] as Button;
				if (oldButton != null)
					oldButton.Click -= OnClick;
			}
			visualChildren.Clear();
			GetVisualChildren(this);
			for (int i = 0; i < visualChildren.Count; i++)
			{
				var button = visualChildren[i] as Button;
				if (button == null)
					continue;

				button.Click += OnClick;
			}
		}

		/// <summary>
		/// Arranges the content and updates the tab rotation.
		/// </summary>
		/// <param name="finalSize">The final area available for the item.</param>
		/// <returns>The actual size used.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Rotation runs after arrange because its pivot depends on DesiredSize, which is only
			// valid once the item has been measured.
			Size size = base.ArrangeOverride(finalSize);
			UpdateTabRotation();
			return size;
		}

		private void OnClick(object sender, RoutedEventArgs e)
		{
			var button = sender as Button;
			// Buttons are told apart only by their x:Name. Any template button other than
			// AddButton and RemoveButton selects the tab.
			if (button.Name == "AddButton")
			{
				OnAddTab(EventArgs.Empty);
			}
			else if (button.Name == "RemoveButton")
			{
				OnRemoveTab(EventArgs.Empty);
			}
			else
			{
				this.IsSelected = true;
			}
		}

		/// <summary>
		/// Holds every element under this item, collected by GetVisualChildren.
		/// HandleCapturedRelease reuses it.
		/// </summary>
		List<FrameworkElement> visualChildren = new List<FrameworkElement>();

		private void GetVisualChildren(DependencyObject root)
		{
			// The direct children of root are added first, and then each child's subtree is
			// walked.
			var count = VisualTreeHelper.GetChildrenCount(root);
			for (int i = 0; i < count; i++)
				visualChildren.Add((FrameworkElement)VisualTreeHelper.GetChild(root, i));

			for (int i = 0; i < count; i++)
				GetVisualChildren(VisualTreeHelper.GetChild(root, i));
		}

		internal void EditHeader()
		{
			this.ParentStrip.EditTitle();
		}

		/// <summary>
		/// Releases the given pointer from every template button, so a press that began on a button
		/// does not leave it holding the capture.
		/// </summary>
		internal void HandleCapturedRelease(PointerRoutedEventArgs e)
		{
			for (int i = 0; i < visualChildren.Count; i++)
			{
				var button = visualChildren[i] as Button;
				if (button == null)
					continue;

				button.ReleasePointerCapture(e.Pointer);
			}
		}

		/// <summary>
		/// Raises the <see cref="AddTab"/> event.
		/// </summary>
		/// <param name="e">Not used.</param>
		protected virtual void OnAddTab(EventArgs e)
		{
			if (this.AddTab != null)
				AddTab(this, e);
		}

		/// <summary>
		/// Raises the <see cref="RemoveTab"/> event.
		/// </summary>
		/// <param name="e">Not used.</param>
		protected virtual void OnRemoveTab(EventArgs e)
		{
			if (this.RemoveTab != null)
				RemoveTab(this, e);
		}

		/// <summary>
		/// Raises the <see cref="IsSelectedChanged"/> event.
		/// </summary>
		/// <param name="e">Not used.</param>
		protected virtual void OnIsSelectedChanged(EventArgs e)
		{
			if (IsSelectedChanged != null)
				IsSelectedChanged(this, e);
		}

		/// <summary>
		/// Gets or sets an object that will be used as header.
		/// </summary>
		public object Header
		{
			get { return GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <b>DataTemplate</b> used to visualize <see cref="Header"/>.
		/// </summary>
		public DataTemplate HeaderTemplate
		{
			get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
			set { SetValue(HeaderTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the item is selected.
		/// </summary>
		public bool IsSelected
		{
			get { return  (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var item = d as DiagramTabItem;
			// Canvas.SetZIndex also orders children of other panels, so the selected tab draws
			// above its neighbours.
			if (item.IsSelected)
				Canvas.SetZIndex(item, 1);
			else
				Canvas.SetZIndex(item, 0);

			// The event fires for both true and false, after the z-order has been updated.
			item.OnIsSelectedChanged(EventArgs.Empty);
		}

		internal bool renameAllowed = true;
		
		/// <summary>
		/// Gets or sets the placement of the tab strip.
		/// </summary>
		public Dock TabStripPlacement
		{
			get { return (Dock)GetValue(TabStripPlacementProperty); }
			set { SetValue(TabStripPlacementProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating how the tabs are rotated.
		/// </summary>
		/// <remarks>
		/// When vertical tab strip is used, tabs can be rotated clockwise or
		/// counterclockwise, so that the text within them is always readable.
		/// </remarks>
		public TabRotation TabRotation
		{
			get { return (TabRotation)GetValue(TabRotationProperty); }
			set { SetValue(TabRotationProperty, value); }
		}
		
		private static void OnTabRotationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DiagramTabItem).UpdateTabRotation();
		}

		private void UpdateTabRotation()
		{
			RotateTransform transform = new RotateTransform();

			switch (TabRotation)
			{
				case TabRotation.None:
					transform.Angle = 0;
					break;

				// Pivoting at half the short side keeps the turned tab inside the origin corner.
				// For a 100×30 tab, turning 90° about (15,15) moves it to x 0..30, y 0..100.
				case TabRotation.Clockwise:
					double min = Math.Min(this.DesiredSize.Width, this.DesiredSize.Height);
					transform.CenterX = min / 2;
					transform.CenterY = min / 2;
					transform.Angle = 90;
					break;

				// Pivoting at half the long side gives the same box. For a 100×30 tab, turning
				// 270° about (50,50) also places it at x 0..30, y 0..100.
				case TabRotation.Counterclockwise:
					transform.Angle = 270;
					double max = Math.Max(this.DesiredSize.Width, this.DesiredSize.Height);
					transform.CenterX = max / 2;
					transform.CenterY = max / 2;
					break;
			}

			// A new transform replaces the old one each time, so earlier rotations never stack up.
			this.RenderTransform = transform;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Add button is visible.
		/// </summary>
		public bool ShowAddButton
		{
			get { return (bool)GetValue(ShowAddButtonProperty); }
			set { SetValue(ShowAddButtonProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Remove button is visible.
		/// </summary>
		public bool ShowCloseButton
		{
			get { return (bool)GetValue(ShowCloseButtonProperty); }
			set { SetValue(ShowCloseButtonProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether dragging process has entered this tab's area.
		/// </summary>
		public bool IsDropTarget
		{
			get { return (bool)GetValue(IsDropTargetProperty); }
			set { SetValue(IsDropTargetProperty, value); }
		}

		private int index;
		internal int Index
		{
			get { return index; }
			set { index = value; }
		}

		internal TabHeaderPanel ParentStrip
		{
			get
			{
				// The item is expected to sit directly inside a TabHeaderPanel.
				var panel = VisualTreeHelper.GetParent(this) as TabHeaderPanel;
				if (panel != null)
					return panel;

				// This property never returns null. Outside a TabHeaderPanel it returns a new
				// panel that is not attached to the item.
				return new TabHeaderPanel();
			}
		}
    }
}
