/*
 * Lays out tabs in one horizontal row and shows only the run that fits. FirstTab picks that run: a
 * value of zero or more is the index of the leftmost tab, and a negative value is the negated
 * index of a tab pinned to the right edge. Changing FirstTab invalidates measure. MeasureOverride
 * then records the run in lastVisible (its first index) and last (how many tabs fully fit).
 * ArrangeOverride and the navigation methods read those two fields, so they reflect the latest
 * measure pass.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Custom Panel that arranges child control in one horizontal row
	/// starting with a specified position.
	/// </summary>
	internal class TabsPresenter : Panel
	{
		static TabsPresenter()
		{
			DefaultStyleKeyProperty.OverrideMetadata(
				typeof(TabsPresenter),
				new FrameworkPropertyMetadata(typeof(TabsPresenter)));
		}

		public TabsPresenter()
		{
		}

		public static readonly DependencyProperty FirstTabProperty =
			DependencyProperty.Register(
				nameof(FirstTab), typeof(int), typeof(TabsPresenter),
				new FrameworkPropertyMetadata(
					0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Example: with 100-wide tabs, 250 of width and FirstTab 1, tabs 1 and 2 are counted, then
		/// tab 3 overflows, so the width clamps to 250 and last is 2.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			double totalWidth = 0;
			double maxHeight = 0;
			last = 0;

			if (FirstTab >= 0)
			{
				lastVisible = FirstTab;
				for (int i = FirstTab; i < InternalChildren.Count; i++)
				{
					var child = InternalChildren[i];
					child.Measure(availableSize);

					Size desiredChildSize = child.DesiredSize;
					if (maxHeight < desiredChildSize.Height)
						maxHeight = desiredChildSize.Height;

					totalWidth += desiredChildSize.Width;
					if (totalWidth > availableSize.Width)
					{
						totalWidth = availableSize.Width;
						break;
					}

					last = i - FirstTab + 1;
				}
			}
			else
			{
				// Walks left from the pinned tab while tabs fit, then fills leftover space to the
				// right. With FirstTab -3 and the same widths, tabs 2 and 3 fit, giving
				// lastVisible 2 and last 2, and tab 4 then overflows the right-side fill.
				lastVisible = -FirstTab;
				for (int i = -FirstTab; i >= 0; i--)
				{
					if (i >= InternalChildren.Count)
						break;

					var child = InternalChildren[i];
					child.Measure(availableSize);

					Size desiredChildSize = child.DesiredSize;
					if (maxHeight < desiredChildSize.Height)
						maxHeight = desiredChildSize.Height;

					totalWidth += desiredChildSize.Width;
					if (totalWidth > availableSize.Width)
					{
						totalWidth -= desiredChildSize.Width;
						break;
					}

					lastVisible = i;
					last = -FirstTab - i + 1;
				}

				for (int i = lastVisible + last; i < InternalChildren.Count; i++)
				{
					var child = InternalChildren[i];
					child.Measure(availableSize);

					Size desiredChildSize = child.DesiredSize;
					if (maxHeight < desiredChildSize.Height)
						maxHeight = desiredChildSize.Height;

					totalWidth += desiredChildSize.Width;
					if (totalWidth > availableSize.Width)
					{
						totalWidth = availableSize.Width;
						break;
					}

					last++;
				}
			}

			return new Size(totalWidth, maxHeight);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			double posX = 0;

			for (int i = 0; i < InternalChildren.Count; i++)
			{
				var child = InternalChildren[i];
				// The upper bound is inclusive, so the first tab past the counted run is also
				// placed, giving a partly fitting tab a slot at the right edge; every placed tab
				// takes the panel's measured height.
				if (i < lastVisible || i > lastVisible + last)
				{
					child.Arrange(new Rect());
				}
				else
				{
					Size childSize = new Size(
						child.DesiredSize.Width, DesiredSize.Height);

					child.Arrange(
						new Rect(posX, 0, childSize.Width, childSize.Height));

					posX += childSize.Width;
				}
			}

			return finalSize;
		}

		public void First()
		{
			FirstTab = 0;
		}

		public void Previous()
		{
			if (lastVisible > 0)
				FirstTab = lastVisible - 1;
		}

		public void Next()
		{
			// Advances only while an index at or past the end of the counted run exists, and
			// switches FirstTab to left-anchored mode one tab right of the current start.
			if (lastVisible + last < InternalChildren.Count)
				FirstTab = lastVisible + 1;
		}

		public void Last()
		{
			FirstTab = -(InternalChildren.Count - 1);
		}

		/// <summary>
		/// A tab left of the run becomes the first tab; one at or past the end of the counted run
		/// is pinned to the right edge instead.
		/// </summary>
		public void EnsureVisible(int i)
		{
			if (i < lastVisible)
				FirstTab = i;

			if (i >= lastVisible + last)
				FirstTab = -i;
		}

		public int FirstTab
		{
			get { return (int)GetValue(FirstTabProperty); }
			set { SetValue(FirstTabProperty, value); }
		}

		private int lastVisible;
		private int last;
	}
}
