/*
 * Lays out its children as one horizontal row of tabs, showing only the ones that fit from a
 * scroll position. FirstTab encodes that position: a non-negative value makes that index the
 * leftmost tab. A negative value makes tab -FirstTab the rightmost one that fits; the row is
 * filled leftward from it, then rightward. MeasureOverride stores firstVisible and visibleCount,
 * which ArrangeOverride and the Move and ShowTab methods read, so those values come from the
 * latest measure pass. Changing FirstTab triggers a new measure through AffectsMeasure.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf.Presentation
{
	internal class LogicalTabView : Panel
	{
		public static readonly DependencyProperty FirstTabProperty =
			DependencyProperty.Register("FirstTab", typeof(int), typeof(LogicalTabView),
				new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public int FirstTab
		{
			get { return (int)GetValue(FirstTabProperty); }
			set { SetValue(FirstTabProperty, value); }
		}

		private int firstVisible;
		private int visibleCount;

		static LogicalTabView()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(LogicalTabView),
				new FrameworkPropertyMetadata(typeof(LogicalTabView)));
		}

		public LogicalTabView()
		{
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			double width = 0;
			double height = 0;
			visibleCount = 0;

			if (FirstTab >= 0)
			{
				firstVisible = FirstTab;

				// Only tabs that fit whole are counted. The tab that overflows is measured but not
				// counted, and the width is clamped: for widths 40, 40, 40 in 100, the count is 2
				// and the width is 100.
				for (int i = FirstTab; i < InternalChildren.Count; i++)
				{
					UIElement child = InternalChildren[i];
					child.Measure(availableSize);

					Size childSize = child.DesiredSize;
					if (height < childSize.Height)
						height = childSize.Height;

					width += childSize.Width;
					if (width > availableSize.Width)
					{
						width = availableSize.Width;
						break;
					}
					else
						visibleCount = i - FirstTab + 1;
				}
			}
			else
			{
				// With widths of 30 in 100 and FirstTab -5, tabs 5, 4 and 3 fit (width 90), and
				// tab 2 would reach 120, so its width is removed; this gives firstVisible 3 and a
				// count of 3.
				firstVisible = -FirstTab;
				for (int i = -FirstTab; i >= 0; i--)
				{
					// An anchor past the last child stops this walk with nothing counted.
					if (i >= InternalChildren.Count)
						break;

					UIElement child = InternalChildren[i];
					child.Measure(availableSize);

					Size childSize = child.DesiredSize;
					if (height < childSize.Height)
						height = childSize.Height;

					width += childSize.Width;
					if (width > availableSize.Width)
					{
						width -= childSize.Width;
						break;
					}
					else
					{
						firstVisible = i;
						visibleCount = -FirstTab - i + 1;
					}
				}

				// Whatever width is left after the leftward walk is filled with tabs to the right
				// of the anchor.
				for (int i = firstVisible + visibleCount; i < InternalChildren.Count; i++)
				{
					UIElement child = InternalChildren[i];
					child.Measure(availableSize);

					Size childSize = child.DesiredSize;
					if (height < childSize.Height)
						height = childSize.Height;

					width += childSize.Width;
					if (width > availableSize.Width)
					{
						width = availableSize.Width;
						break;
					}
					else
						visibleCount++;
				}
			}

			return new Size(width, height);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			double x = 0;

			for (int i = 0; i < InternalChildren.Count; i++)
			{
				UIElement child = (UIElement)InternalChildren[i];
				// Children from firstVisible through firstVisible + visibleCount + 1 are placed
				// side by side at the panel's desired height; all others get an empty Rect.
				if (i < firstVisible || i > firstVisible + visibleCount + 1)
					child.Arrange(new Rect());
				else
				{
					Size childSize = new Size(child.DesiredSize.Width,
						this.DesiredSize.Height);

					child.Arrange(new Rect(x, 0, childSize.Width, childSize.Height));

					x += childSize.Width;
				}
			}

			return finalSize;
		}

		public void MoveFirst()
		{
			FirstTab = 0;
		}

		public void MovePrev()
		{
			// This works from firstVisible, so it also steps correctly after a negative FirstTab.
			if (firstVisible > 0)
				FirstTab = firstVisible - 1;
		}

		public void MoveNext()
		{
			if (firstVisible + visibleCount < InternalChildren.Count)
				FirstTab = firstVisible + 1;
		}

		public void MoveLast()
		{
			// Anchors the last tab as the rightmost visible one; with a single child this is -0,
			// the same as MoveFirst.
			FirstTab = -(InternalChildren.Count - 1);
		}

		public void ShowTab(int index)
		{
			// A tab left of the view becomes the first tab, and a tab right of the view becomes
			// the right-hand anchor through a negative FirstTab.
			if (index < firstVisible)
				FirstTab = index;

			if (index >= firstVisible + visibleCount)
				FirstTab = -index;
		}
	}
}
