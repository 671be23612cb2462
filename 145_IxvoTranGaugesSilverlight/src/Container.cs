using System;
using System.Windows;
using System.Windows.Controls;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Grid that mirrors its ActualWidth and ActualHeight into dependency properties, so bindings
	/// get a change notification when the panel resizes.
	/// </summary>
	public class Container : Grid
	{
		public Container()
		{
			// Runs after each layout pass that changes the size. Until the first one, both
			// properties keep their default of 0.
			SizeChanged += (s, e) =>
			{
				ActualContainerWidth = ActualWidth;
				ActualContainerHeight = ActualHeight;
			};
		}

		private static readonly Type ClassType = typeof(Container);

		public static readonly DependencyProperty ActualContainerWidthProperty =
			DependencyProperty.Register("ActualContainerWidth", typeof(System.Double), ClassType,
				new PropertyMetadata(0d));

		public double ActualContainerWidth
		{
			get => (double)GetValue(ActualContainerWidthProperty);
			set => SetValue(ActualContainerWidthProperty, value);
		}

		public static readonly DependencyProperty ActualContainerHeightProperty =
			DependencyProperty.Register("ActualContainerHeight", typeof(System.Double), ClassType,
				new PropertyMetadata(0d));

		public double ActualContainerHeight
		{
			get => (double)GetValue(ActualContainerHeightProperty);
			set => SetValue(ActualContainerHeightProperty, value);
		}
	}
}
