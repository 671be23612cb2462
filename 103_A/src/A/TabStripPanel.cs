/*
 * Lays tabs out in a single horizontal row and shows only as many as fit, starting from the scroll
 * position in FirstTab. MeasureOverride turns FirstTab into firstIndex and visibleCount.
 * ArrangeOverride and the scroll methods then read those two fields, so they act on the result of
 * the last measure pass. The scroll methods change only FirstTab, and because that property
 * affects measure, each change triggers a new measure and arrange.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    internal class TabStripPanel : Panel
    {
        /// <summary>
        /// A value n of zero or more makes tab n the leftmost tab. A negative value -n makes tab n
        /// the anchor from which the row is filled leftwards, so that tab stays visible even when
        /// earlier tabs do not fit.
        /// </summary>
        public static readonly DependencyProperty FirstTabProperty =
            DependencyProperty.Register(LKR.U(36239), typeof(int), typeof(TabStripPanel),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        private int firstIndex;
        private int visibleCount;

        static TabStripPanel()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TabStripPanel),
                new FrameworkPropertyMetadata(typeof(TabStripPanel)));
        }

        public TabStripPanel()
        {
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            double desired = 0;
            double height = 0;
            visibleCount = 0;

            if (FirstTab >= 0)
            {
                firstIndex = FirstTab;
                for (int i = FirstTab; i < InternalChildren.Count; i++)
                {
                    var child = InternalChildren[i];
                    child.Measure(availableSize);
                    var desiredSize = child.DesiredSize;

                    if (height < desiredSize.Height)
                        height = desiredSize.Height;

                    desired += desiredSize.Width;
                    // The tab that overflows is not counted in visibleCount. Example: with width
                    // 100 and tabs 40 wide, desired goes 40, 80, then 120, so it is clamped to 100
                    // and visibleCount is 2.
                    if (desired > availableSize.Width)
                    {
                        desired = availableSize.Width;
                        break;
                    }

                    visibleCount = i - FirstTab + 1;
                }
            }
            else
            {
                // Here the local FirstTab is the positive anchor index taken from the negated
                // property.
                int FirstTab = -this.FirstTab;
                firstIndex = FirstTab;
                for (int i = FirstTab; i >= 0; i--)
                {
                    if (i >= InternalChildren.Count)
                        break;

                    var child = InternalChildren[i];
                    child.Measure(availableSize);
                    var desiredSize = child.DesiredSize;

                    if (height < desiredSize.Height)
                        height = desiredSize.Height;

                    desired += desiredSize.Width;
                    if (desired > availableSize.Width)
                    {
                        // Unlike the forward case, the overflowing tab's width is subtracted,
                        // leaving only the tabs that fit wholly.
                        desired -= desiredSize.Width;
                        break;
                    }

                    firstIndex = i;
                    visibleCount = FirstTab - i + 1;
                }

                // Spare width is then filled with tabs to the right of the anchor. Example: anchor
                // 5, tabs 30 wide, width 100. Tabs 5, 4 and 3 fit (90) and tab 2 overflows, so
                // firstIndex is 3 and visibleCount is 3. Tab 6 then overflows, and desired is
                // clamped to 100.
                for (int i = firstIndex + visibleCount; i < InternalChildren.Count; i++)
                {
                    var child = InternalChildren[i];
                    child.Measure(availableSize);
                    var desiredSize  = child.DesiredSize;

                    if (height < desiredSize.Height)
                        height = desiredSize.Height;

                    desired += desiredSize.Width;
                    if (desired > availableSize.Width)
                    {
                        desired = availableSize.Width;
                        break;
                    }

                    visibleCount++;
                }
                
            }

            return new Size(desired, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double width = 0;
            for (int k = 0; k < InternalChildren.Count; k++)
            {
                var child = InternalChildren[k];
                // Tabs outside the range get an empty rect so they draw nothing. The range reaches
                // one slot past the visible count, so a clipped tab still shows.
                if (k < firstIndex || k > firstIndex + visibleCount)
                {
                    child.Arrange(new Rect());
                }
                else
                {
                    // Each shown tab takes its own desired width and the panel's measured height,
                    // and tabs are placed left to right from x = 0.
                    var size = new Size(child.DesiredSize.Width, DesiredSize.Height);
                    child.Arrange(new Rect(width, 0, size.Width, size.Height));
                    width += size.Width;
                }
            }

            return finalSize;
        }

        public void ScrollToFirst()
        {
            FirstTab = 0;
        }

        public void ScrollPrevious()
        {
            // Switches to left-anchored mode one tab before the current first tab; nothing happens
            // at tab 0.
            if (this.firstIndex > 0)
                FirstTab = this.firstIndex - 1;

        }

        public void ScrollNext()
        {
            // Moves only while some tab lies past the visible range.
            if (firstIndex + visibleCount < InternalChildren.Count)
                FirstTab = this.firstIndex + 1;
        }

        public void ScrollToLast()
        {
            // Anchors the last tab so the row fills leftwards from it.
            FirstTab = -(InternalChildren.Count - 1);
        }

        public void ScrollIntoView(int index)
        {
            // A tab left of the range becomes the first tab. A tab at or past the end of the range
            // becomes the anchor, so it is shown with as many preceding tabs as fit.
            if (index < this.firstIndex)
                FirstTab = index;
            if (index >= this.firstIndex + visibleCount)
                FirstTab = -index;
        }


        public int FirstTab
        {
            get { return (int)GetValue(FirstTabProperty); }
            set { SetValue(FirstTabProperty, value); }
        }

    }
}
