using IxvoTran.Diagramming;
using System;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace IxvoTran.Diagramming.Controls
{
	/// <summary>
	/// A tab control for <see cref="DiagramView" />-s.
	/// </summary>
	public sealed partial class DiagramTabControl : Control
	{
		DiagramTabHeaderPresenter tabHeaders;

		public DiagramTabControl()
		{
			this.DefaultStyleKey = typeof(DiagramTabControl);
		}

		/// <summary>
		/// Called when <see cref="ShowTabs"/> changed.
		/// </summary>
		protected void OnShowTabsChanged(bool oldValue, bool newValue)
		{
			// Placement, rotation and tab visibility only change layout, so a new arrange pass is
			// enough.
			InvalidateArrange();
		}

		/// <summary>
		/// Called when <see cref="ShowTabCloseButtons"/> changed.
		/// </summary>
		protected void OnShowTabCloseButtonsChanged(bool oldValue, bool newValue)
		{
			// This and the other change handlers skip the headers until the template has
			// supplied PART_TabHeaders.
			if (tabHeaders == null)
				return;
			foreach (DiagramTabItem item in tabHeaders.Children)
			{
				item.ShowCloseButton = newValue;
			}
		}

		/// <summary>
		/// Called when <see cref="ShowCreateNewTab"/> changed.
		/// </summary>
		protected void OnShowCreateNewTabChanged(bool oldValue, bool newValue)
		{
			// The add button is optional in the header template, so a missing one is skipped.
			if (tabHeaders != null && tabHeaders.AddButton != null)
				tabHeaders.AddButton.Visibility = newValue ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Called when <see cref="ShowNavigationButtons"/> changed.
		/// </summary>
		protected void OnShowNavigationButtonsChanged(bool oldValue, bool newValue)
		{
			if (tabHeaders != null)
				tabHeaders.ShowNavigationButtons = newValue;
		}

		/// <summary>
		/// Called when TabStripPlacement changed.
		/// </summary>
		protected void OnTabStripPlacementChanged(ShowTabsInPlacement oldValue, ShowTabsInPlacement newValue)
		{
			InvalidateArrange();
		}

		/// <summary>
		/// Called when TabRotation changed.
		/// </summary>
		protected void OnTabRotationChanged(double oldValue, double newValue)
		{
			InvalidateArrange();
		}

		/// <summary>
		/// Called when <see cref="ScrollStep"/> changed.
		/// </summary>
		protected void OnScrollStepChanged(double oldValue, double newValue)
		{
			if (tabHeaders != null)
				tabHeaders.ScrollStep = newValue;
		}

		/// <summary>
		/// Called when the control template is loaded.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The template part is optional. When it is absent, tabHeaders stays null and measure
			// and arrange fall back to the base layout.
			tabHeaders = (DiagramTabHeaderPresenter)GetTemplateChild("PART_TabHeaders");
			if (tabHeaders != null)
			{
				tabHeaders.TabHost = this;
				// The strip placement is pushed once here; the header presenter does not read it
				// again from this control.
				tabHeaders.TabStripPlacement = TabStripPlacement;
				SetTabHeaders(tabHeaders);
			}
		}

		/// <summary>
		/// Returns an automation peer for this element.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new DiagramTabControlAutomationPeer(this);
		}

		/// <summary>
		/// Measures the content.
		/// </summary>
        protected override Size MeasureOverride(Size availableSize)
		{
			if (tabHeaders == null)
				return base.MeasureOverride(availableSize);

			if (TabStripPlacement == ShowTabsInPlacement.Left ||
				TabStripPlacement == ShowTabsInPlacement.Right)
			{
				// A side strip takes width away from the page. For example, an available size of
				// 800x600 with a header 120 wide leaves 680x600 for content and reports 800x600.
				tabHeaders.Measure(availableSize);

				Size contentSize = new Size(availableSize.Width - tabHeaders.DesiredSize.Width,
					availableSize.Height);

				base.MeasureOverride(contentSize);

				return new Size(
					tabHeaders.DesiredSize.Width + contentSize.Width,
					Math.Max(tabHeaders.DesiredSize.Height, contentSize.Height));
			}
			else
			{
				// A top or bottom strip takes height instead. For example, 800x600 with a header
				// 40 high leaves 800x560 for content.
				tabHeaders.Measure(availableSize);

				Size contentSize = new Size(availableSize.Width,
					availableSize.Height - tabHeaders.DesiredSize.Height);

				base.MeasureOverride(contentSize);

				return new Size(
					Math.Max(tabHeaders.DesiredSize.Width, contentSize.Width),
					tabHeaders.DesiredSize.Height + contentSize.Height);
			}
		}

		/// <summary>
		/// Lays out the tab control.
		/// </summary>
        protected override Size ArrangeOverride(Size finalSize)
		{
			if (tabHeaders == null)
				return base.ArrangeOverride(finalSize);

			// The page rectangle starts as the whole area and is shrunk on the side where the
			// header strip is docked.
			double pageTop = 0;
			double pageBottom = finalSize.Height;
			double pageLeft = 0;
			double pageRight = finalSize.Width;
			switch (TabStripPlacement)
			{
				case ShowTabsInPlacement.Top:
					pageTop = tabHeaders.DesiredSize.Height;
					tabHeaders.Arrange(new Rect(0, 0, finalSize.Width, tabHeaders.DesiredSize.Height));
					break;
				case ShowTabsInPlacement.Bottom:
					pageBottom = finalSize.Height - tabHeaders.DesiredSize.Height;
					tabHeaders.Arrange(new Rect(0, finalSize.Height - tabHeaders.DesiredSize.Height, finalSize.Width, tabHeaders.DesiredSize.Height));
					break;
				case ShowTabsInPlacement.Left:
					pageLeft = tabHeaders.DesiredSize.Width;
					tabHeaders.Arrange(new Rect(0, 0, tabHeaders.DesiredSize.Width, finalSize.Height));
					break;
				case ShowTabsInPlacement.Right:
					pageRight = finalSize.Width - tabHeaders.DesiredSize.Width;
					tabHeaders.Arrange(new Rect(finalSize.Width - tabHeaders.DesiredSize.Width, 0, tabHeaders.DesiredSize.Width, finalSize.Height));
					break;
			}

			// The header strip is arranged even when tabs are hidden. In that case the content
			// gets the full final size and is not offset by the strip.
			if (!ShowTabs)
			{
				base.ArrangeOverride(finalSize);
			}
			else
			{
				base.ArrangeOverride(new Size(pageRight - pageLeft, pageBottom - pageTop));
			}

			// The page size is returned, not finalSize. For example, 800x600 with a top strip 40
			// high returns 800x560.
			return new Size(pageRight - pageLeft, pageBottom - pageTop);
		}
	}

	/// <summary>
	/// A tab item for <see cref="DiagramTabControl" />-s
	/// </summary>
	public sealed partial class DiagramTabItem : ContentControl
	{
		/// <summary>
		/// Called when <see cref="ShowCloseButton"/> changed.
		/// </summary>
		protected void OnShowCloseButtonChanged(bool oldValue, bool newValue)
		{
			// The host is reached through the items control's Parent. A null host leaves the
			// close button untouched; otherwise it is shown only when the host allows close buttons.
			DiagramTabControl tabHost = ItemsControl.ItemsControlFromItemContainer(this)?.Parent as DiagramTabControl;
            if (tabHost != null)
			{
				if (closeButton != null)
					closeButton.Visibility = newValue && tabHost.ShowTabCloseButtons ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Called when the control template is applied.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Reinitialize styles
			TabStripPlacement = TabStripPlacement;
			TabRotation = TabRotation;

			// Template parts are looked up by fixed names. Any of them may be null if the template
			// omits it.
			AddButton = (ButtonBase)GetTemplateChild("PART_Add");
			ChoiceButton = (ButtonBase)GetTemplateChild("PART_Choice");
			RenameButton = (ButtonBase)GetTemplateChild("PART_Rename");
			RenameTextBox = (TextBox)GetTemplateChild("PART_RenameTextBox");

			closeButton = (ButtonBase)GetTemplateChild("PART_Close");

			// The close button is shown only when both the host allows close buttons and this
			// item's ShowCloseButton is true.
			DiagramTabControl tabHost = ItemsControl.ItemsControlFromItemContainer(this)?.Parent as DiagramTabControl;
            if (tabHost?.ShowTabCloseButtons == true)
			{
				if (closeButton != null)
					closeButton.Visibility = ShowCloseButton ? Visibility.Visible : Visibility.Collapsed;
			}
		}
	}

	/// <summary>
	/// Internal component used by <see cref="DiagramTabControl"/>.
	/// </summary>
	internal sealed partial class DiagramTabItemButton : Control
	{
		bool clicked;

		/// <summary>
		/// Called when <see cref="Clickable"/> changed.
		/// </summary>
		protected void OnClickableChanged(bool oldValue, bool newValue)
		{
			// The click handler is attached to the templated parent, not to this control. It only
			// works when the parent is a ButtonBase.
			if (newValue)
			{
				ButtonBase templateParent = TemplatedParent as ButtonBase;
				if (templateParent != null)
					templateParent.Click += OnTemplateParentClick;
			}
			else
			{
				ButtonBase templateParent = TemplatedParent as ButtonBase;
				if (templateParent != null)
					templateParent.Click -= OnTemplateParentClick;
			}
		}

		/// <summary>
		/// Called when the control template is loaded.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// A Clickable value set before the template loads has no templated parent yet, so the
			// handler is attached here as well.
			if (Clickable)
			{
				ButtonBase templateParent = TemplatedParent as ButtonBase;
				if (templateParent != null)
					templateParent.Click += OnTemplateParentClick;
			}
		}

		/// <summary>
		/// Resets the choice.
		/// </summary>
		public void Reset()
		{
			// clicked stays true after a click until Reset is called; nothing else clears it.
			clicked = false;
		}

        void OnTemplateParentClick(object sender, Windows.UI.Xaml.RoutedEventArgs args)
		{
			clicked = true;
		}
	}
}
