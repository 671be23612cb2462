/*
 * Hosts one vertical ScrollBar over a tree view node and keeps the two in sync both ways. The node
 * raises request events, and the overlay answers by handing its scroll bar to the node's DoUpdate
 * methods, so the node decides the bar's values. User scrolling flows back into
 * node.ScrollPosition. Both layout passes place the bar using the rectangle the node reports.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;

namespace IxvoTran.Diagramming.Wpf
{
	internal class TreeViewOverlay : FrameworkElement
	{
		TreeViewNode node;
		ScrollBar scrollBar;

		public TreeViewOverlay(TreeViewNode node)
		{
			this.node = node;
			// Each of these handlers returns early while scrollBar is null, so they do nothing
			// until AddScrollBar has created the bar.
			node.RequestUpdateScrollLargeChange += OnRequestUpdateScrollLargeChange;
			node.RequestUpdateScrollbar += OnRequestUpdateScrollbar;
			node.RequestUpdateScrollbarWidth += OnRequestUpdateScrollbarWidth;
			node.ScrollChanged += OnScrollChanged;

			AddScrollBar();
		}

		void OnRequestUpdateScrollLargeChange(object sender, EventArgs e)
		{
			if (scrollBar == null)
				return;

			node.DoUpdateScrollLargeChange(scrollBar);
		}

		void OnRequestUpdateScrollbar(object sender, EventArgs e)
		{
			if (scrollBar == null)
				return;

			node.DoUpdateScrollBar(scrollBar);
		}

		void OnRequestUpdateScrollbarWidth(object sender, EventArgs e)
		{
			if (scrollBar == null)
				return;

			node.DoUpdateScrollbarWidth(scrollBar);
		}

		/// <summary>
		/// Copies a position change made on the node side onto the bar; setting Value does not
		/// raise the bar's Scroll event, so this does not loop back into scrollBar_Scroll.
		/// </summary>
		void OnScrollChanged(object sender, EventArgs e)
		{
			if (scrollBar != null)
				scrollBar.Value = node.ScrollPosition;
		}

		/// <summary>
		/// Always exactly one visual child, the scroll bar; GetVisualChild ignores the index.
		/// </summary>
		protected override int VisualChildrenCount 
		{
			get { return 1; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return scrollBar;
		}

		protected override Size MeasureOverride(Size constraint)
		{
			// The bar is measured at the size of the node's rectangle rather than the given
			// constraint, while the overlay itself reports the base result.
			if (scrollBar != null)
				scrollBar.Measure(node.GetVScrollBarRect().Size);

			return base.MeasureOverride(constraint);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			base.ArrangeOverride(finalSize);

			if (scrollBar != null)
				scrollBar.Arrange(node.GetVScrollBarRect());

			return finalSize;
		}

		private void AddScrollBar()
		{
			if (scrollBar != null)
				return;

			scrollBar = new ScrollBar();
			scrollBar.Orientation = System.Windows.Controls.Orientation.Vertical;
			scrollBar.Visibility = System.Windows.Visibility.Visible;

			if (node.Parent != null)
			{
				// The factor is one WPF point expressed in the parent's measure unit, and the bar
				// is render-scaled by it on both axes.
				double dScale = GraphicsUnit.WpfPoint.Convert(1, node.Parent.MeasureUnit);
				scrollBar.RenderTransform = new ScaleTransform(dScale, dScale);
			}

			AttachScrollBarEvents();
			AddVisualChild(scrollBar);
		}

		private void AttachScrollBarEvents()
		{
			if (scrollBar == null)
				return;

			scrollBar.Scroll += scrollBar_Scroll;
			scrollBar.PreviewMouseDown += scrollBar_MouseDown;
			scrollBar.PreviewMouseUp += scrollBar_MouseUp;
		}

		private void DetachScrollBarEvents() 
		{
			if (scrollBar == null)
				return;

			scrollBar.Scroll -= scrollBar_Scroll;
			scrollBar.PreviewMouseDown -= scrollBar_MouseDown;
			scrollBar.PreviewMouseUp -= scrollBar_MouseUp;
		}

		void scrollBar_MouseDown(object sender, MouseButtonEventArgs e)
		{
			node.HandleScrollBarMouseDown();
		}

		void scrollBar_MouseUp(object sender, MouseButtonEventArgs e)
		{
			node.HandleScrollBarMouseUp();
		}

		/// <summary>
		/// Scroll events change the node's position only while node.isMouseDown is true; the
		/// preview mouse handlers above tell the node when a press starts and ends.
		/// </summary>
		void scrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			if (node.isMouseDown)
				node.ScrollPosition = e.NewValue;
		}
	}
}
