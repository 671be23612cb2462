/*
 * Wraps a ScrollViewer in a dependency property so its scroll position can be set by binding,
 * style or animation; the constructor fixes the viewer and whether the horizontal or vertical
 * offset is driven.
 */
using System.Windows;
using System.Windows.Controls;

namespace A
{
	internal class ScrollOffsetMediator : DependencyObject
	{
		private ScrollViewer scrollViewer;
		private bool horizontal;

		public ScrollOffsetMediator(ScrollViewer scrollViewer, bool horizontal)
		{
			this.scrollViewer = scrollViewer;
			this.horizontal = horizontal;
		}

		public static DependencyProperty I = DependencyProperty.Register(LZJ.J(22372), typeof(double), typeof(ScrollOffsetMediator),
			new PropertyMetadata(0.0, new PropertyChangedCallback(OnOffsetChanged)));

		/// <summary>
		/// WPF raises this only when the value actually changes, so setting Offset to its current
		/// value does not scroll the viewer.
		/// </summary>
		private static void OnOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ScrollOffsetMediator mediator = d as ScrollOffsetMediator;

			if (mediator.horizontal)
				mediator.scrollViewer.ScrollToHorizontalOffset((double)e.NewValue);
			else
				mediator.scrollViewer.ScrollToVerticalOffset((double)e.NewValue);
		}

		public double Offset
		{
			get
			{
				return (double)GetValue(ScrollOffsetMediator.I);
			}
			set
			{
				SetValue(ScrollOffsetMediator.I, value);
			}
		}

	}
}
