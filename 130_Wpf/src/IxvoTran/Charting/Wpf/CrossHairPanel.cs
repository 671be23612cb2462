/*
 * Panel that stacks its children in rows from the top. It skips any child presenting an AxesSeries
 * whose Visibility is not Visible, so hidden series are neither measured nor given a row. Both
 * passes claim all the space offered.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Charting.Wpf
{
	public class CrossHairPanel : Panel
	{
		protected override Size MeasureOverride(Size availableSize)
		{
			foreach (UIElement child in this.Children)
			{
				if (child is ContentPresenter && (child as ContentPresenter).Content is AxesSeries)
				{
					var series = (child as ContentPresenter).Content as AxesSeries;
					if (series.Visibility != System.Windows.Visibility.Visible)
					{
						continue;
					}
				}
				child.Measure(availableSize);
			}

			return availableSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			int itemOffset = 0;
			foreach (UIElement child in this.Children)
			{
				if (child is ContentPresenter)
				{
					if (((child as ContentPresenter).Content is AxesSeries))
					{
						var series = (child as ContentPresenter).Content as AxesSeries;
						if (series.Visibility != System.Windows.Visibility.Visible)
						{
							continue;
						}
					}
				}

				Size desiredSize = child.DesiredSize;
				// Row y is the row index times the child's own height, so 20-unit children land at
				// 0, 20, 40; skipped children do not advance the index.
				child.Arrange(new Rect(0, itemOffset * desiredSize.Height, desiredSize.Width, desiredSize.Height));
				itemOffset++;
			}

			return finalSize;
		}
	}
}
