/*
 * Places TabItem children in rows along the tab strip: Wrap mode breaks them into extra rows,
 * while Scroll mode keeps one row shifted by ScrollOffset. Measure gives every tab a Row number,
 * then renumbers the rows so the selected tab's row lies next to the content, and sets z-indexes
 * so that rows nearer the content and the selected tab draw on top. Arrange reads the maxRow field
 * and each tab's Row, so it depends on the Measure before it, and places each row by TabAlignment
 * with a 3-unit overlap between rows. Children that are not TabItems are neither measured nor
 * arranged.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf
{
    public class TabHeaderPanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            // For Top and Bottom, totalSpace is the running width of the current row,
            // horizontalSpace the lowest edge reached so far and verticalSpace the top of the
            // current row. For Left and Right, horizontalSpace is the running height of the
            // current column, and totalSpace with horizontalOffset track the widths.
            double totalSpace = 0;
            double horizontalSpace = 0;
            double verticalSpace = 0;
            double horizontalOffset = 0;
            // maxRow is reset here and counts wraps; in Scroll mode nothing wraps, so every tab
            // ends up in row 0.
            maxRow = 0;

            foreach (UIElement child in this.Children)
            {
                if (child is TabItem)
                {
                    TabItem tab = child as TabItem;
                    // Each tab is measured against the panel's whole available size, not against
                    // the space left in its row.
                    tab.Measure(availableSize);

                    if (TabStripPlacement == Dock.Left ||
                        TabStripPlacement == Dock.Right)
                    {
                        totalSpace = System.Math.Max((horizontalOffset + tab.DesiredSize.Width), totalSpace);
                        // A tab that would pass the available height starts a new column, placed
                        // to the right of the widest extent reached so far.
                        if (TabLayoutMode == TabLayoutMode.Wrap)
                            if (horizontalSpace + tab.DesiredSize.Height > availableSize.Height)
                            {
                                horizontalSpace = 0;
                                maxRow += 1;
                                horizontalOffset = totalSpace;
                                totalSpace = totalSpace + tab.DesiredSize.Width;
                            }
                        horizontalSpace = horizontalSpace + tab.DesiredSize.Height;
                    }
                    if (TabStripPlacement == Dock.Top ||
                        TabStripPlacement == Dock.Bottom)
                    {
                        horizontalSpace = System.Math.Max((verticalSpace + tab.DesiredSize.Height), horizontalSpace);
                        // Example: with 200 of width and three tabs 80 wide and 25 high, the first
                        // two fill 160 and the third would reach 240, so it starts row 1,
                        // verticalSpace becomes 25 and horizontalSpace 50. A first tab wider than
                        // 200 wraps at once and leaves row 0 empty.
                        if (TabLayoutMode == TabLayoutMode.Wrap)
                            if (totalSpace + tab.DesiredSize.Width > availableSize.Width)
                            {
                                totalSpace = 0;
                                maxRow += 1;
                                verticalSpace = horizontalSpace;
                                horizontalSpace = horizontalSpace + tab.DesiredSize.Height;
                            }
                        totalSpace = totalSpace + tab.DesiredSize.Width;
                    }

                    tab.Row = maxRow;
                    // selectedRow keeps the value from the last measure, limited to maxRow, if no
                    // tab is selected.
                    if (tab.IsSelected) selectedRow = tab.Row;
                }
            }
            // Clamps a selectedRow kept from an earlier measure that had more rows, so the
            // renumbering below moves a row that exists.
            if (selectedRow > maxRow) selectedRow = maxRow;

            foreach (UIElement child in this.Children)
            {
                if (child is TabItem)
                {
                    TabItem tab = child as TabItem;

                    // Top and Left move the selected row to maxRow, the row arranged last and so
                    // next to the content, and shift the rows after it up by one. Example: with
                    // maxRow 2 and selectedRow 0, rows 0, 1 and 2 become 2, 0 and 1.
                    if (TabStripPlacement == Dock.Top ||
                        TabStripPlacement == Dock.Left)
                    {
                        if (tab.Row == selectedRow) tab.Row = maxRow;
                        else if (tab.Row > selectedRow) tab.Row -= 1;

                        // The z-index is twice the row, plus one for the selected tab, so the
                        // selected tab sits above its row neighbours and each row sits above the
                        // rows before it.
                        if (tab.IsSelected) SetZIndex(tab, (tab.Row * 2) + 1);
                        else SetZIndex(tab, tab.Row * 2);

                    }
                    else
                    {
                        // Bottom and Right mirror this: the selected row becomes row 0, which is
                        // arranged first and lies next to the content, rows before it shift down
                        // by one, and the z-index counts down from maxRow so that row 0 draws on
                        // top.
                        if (tab.Row == selectedRow) tab.Row = 0;
                        else if (tab.Row < selectedRow) tab.Row += 1;

                        if (tab.IsSelected) SetZIndex(tab, ((maxRow- tab.Row) * 2) + 1);
                        else SetZIndex(tab, ((maxRow - tab.Row) * 2));
                    }
                }
            }

            // Both totals are capped at the available size. For Top and Bottom the width returned
            // is the running width of the last row, and each extra row takes 3 off the height to
            // match the overlap Arrange applies; the 50-high example with one wrap gives 47.
            totalSpace = System.Math.Min(totalSpace, availableSize.Width);
            horizontalSpace = System.Math.Min(horizontalSpace, availableSize.Height);
            if (TabStripPlacement == Dock.Top ||
                    TabStripPlacement == Dock.Bottom)
                return new Size(totalSpace, System.Math.Max(0,
                    horizontalSpace - (maxRow * 3)));
            else return new Size(System.Math.Max(0, totalSpace - (maxRow * 3)), horizontalSpace);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // These hold the running position: one of them advances along a row, and the other
            // steps across rows by each row's largest tab.
            double horizontalSpace = 0;
            double verticalSpace = 0;

            // Walks rows 0 to maxRow from the last Measure. A row with no tabs gets an empty list
            // and adds no space.
            for (int rowIndex = 0; rowIndex <= maxRow; rowIndex++)
            {
                List<TabItem> tabs = GetTabItemRow(rowIndex);

                double maxSize = 0;
                double itemsSize = 0;

                foreach (TabItem tab in tabs)
                {
                    if (TabStripPlacement == Dock.Top ||
                        TabStripPlacement == Dock.Bottom)
                    {
                        itemsSize += tab.DesiredSize.Width;
                        maxSize = System.Math.Max(maxSize, tab.DesiredSize.Height);
                    }
                    else
                    {
                        itemsSize += tab.DesiredSize.Height;
                        maxSize = System.Math.Max(maxSize, tab.DesiredSize.Width);
                    }
                }

                if (TabLayoutMode == TabLayoutMode.Scroll)
                {
                    if (TabStripPlacement == Dock.Top ||
                        TabStripPlacement == Dock.Bottom)
                    {
                        // scrStep is the most negative offset allowed, and it is zero when the row
                        // fits. ScrollOffset is clamped into that range and written back: a 300
                        // strip holding 500 of tabs allows offsets down to -200, so -250 becomes
                        // -200 and 10 becomes 0. The property system runs the change callback, and
                        // with it RefreshTabItems, only when the clamped value differs.
                        double scrStep = System.Math.Min(finalSize.Width - itemsSize, 0);
                        double scrolAmounth = System.Math.Min(System.Math.Max(ScrollOffset,
                            scrStep), 0);
                        ScrollOffset = scrolAmounth;
                        horizontalSpace = scrolAmounth;
                    }
                    else 
                    {
                        // Same clamp along the height for Left and Right.
                        double scrStep = System.Math.Min(finalSize.Height - itemsSize, 0);
                        double scrolAmounth = System.Math.Min(System.Math.Max(ScrollOffset,
                            scrStep), 0);
                        ScrollOffset = scrolAmounth;
                        verticalSpace = scrolAmounth;
                    }
                }

                for (int tabIndex = 0; tabIndex < tabs.Count; tabIndex++)
                {
                    TabItem tab = tabs[tabIndex];

                    if (TabStripPlacement == Dock.Top ||
                        TabStripPlacement == Dock.Bottom)
                    {
                        // For Stretch, each tab gets an equal whole-unit share of the row's
                        // leftover space, and the last tab takes the remainder. Example: a width
                        // of 305 holding two tabs with 200 of width gives a share of (int)52.5 =
                        // 52, and the last tab gets 52 + (105 - 104) = 53.
                        double width = (int) ((finalSize.Width - itemsSize) / tabs.Count);
                        if (tabs.IndexOf(tab) == tabs.Count - 1)
                            width = width +
                                (finalSize.Width - itemsSize - (width * tabs.Count));

                        // Near starts at the running offset, Far shifts the whole row by the
                        // leftover space and Center by half of it. In Scroll mode the running
                        // offset already holds the clamped scroll.
                        if (TabAlignment == TabAlignment.Near)
                        {
                            // Each row is lifted 3 units per row index, so rows overlap by the
                            // same 3 units that Measure subtracted.
                            tab.Arrange(new Rect(horizontalSpace, verticalSpace - (rowIndex * 3), tab.DesiredSize.Width, maxSize));
                            horizontalSpace = horizontalSpace + tab.DesiredSize.Width;
                        }
                        if (TabAlignment == TabAlignment.Far)
                        {
                            tab.Arrange(new Rect(finalSize.Width - itemsSize + horizontalSpace, verticalSpace - (rowIndex * 3), tab.DesiredSize.Width, maxSize));
                            horizontalSpace = horizontalSpace + tab.DesiredSize.Width;
                        }
                        if (TabAlignment == TabAlignment.Center)
                        {
                            tab.Arrange(new Rect(horizontalSpace + (finalSize.Width - itemsSize) / 2,
                                verticalSpace - (rowIndex * 3),
                                tab.DesiredSize.Width, maxSize));
                            horizontalSpace = horizontalSpace + tab.DesiredSize.Width;
                        }
                        if (TabAlignment == TabAlignment.Stretch)
                        {
                            tab.Arrange(new Rect(horizontalSpace, verticalSpace - (rowIndex * 3), tab.DesiredSize.Width + width, maxSize));
                            horizontalSpace = horizontalSpace + tab.DesiredSize.Width + width;
                        }
                    }
                    else
                    {
                        // In the vertical case the leftover height is shared out the same way, and
                        // rows become columns moved 3 units left per index.
                        double height = (int)((finalSize.Height - itemsSize) / tabs.Count);
                        if (tabs.IndexOf(tab) == tabs.Count - 1)
                            height = height +
                                (finalSize.Height - itemsSize - (height * tabs.Count));

                        if (TabAlignment == TabAlignment.Near)
                        {
                            tab.Arrange(new Rect(horizontalSpace - (rowIndex * 3), verticalSpace, maxSize, tab.DesiredSize.Height));
                            verticalSpace = verticalSpace + tab.DesiredSize.Height;
                        }
                        if (TabAlignment == TabAlignment.Far)
                        {
                            tab.Arrange(new Rect(horizontalSpace - (rowIndex * 3), finalSize.Height - itemsSize + verticalSpace, maxSize, tab.DesiredSize.Height));
                            verticalSpace = verticalSpace + tab.DesiredSize.Height;
                        }
                        if (TabAlignment == TabAlignment.Center)
                        {
                            tab.Arrange(new Rect(horizontalSpace - (rowIndex * 3), verticalSpace + (finalSize.Height - itemsSize) / 2, maxSize, tab.DesiredSize.Height));
                            verticalSpace = verticalSpace + tab.DesiredSize.Height;
                        }
                        if (TabAlignment == TabAlignment.Stretch)
                        {
                            tab.Arrange(new Rect(horizontalSpace - (rowIndex * 3), verticalSpace, maxSize, tab.DesiredSize.Height + height));
                            verticalSpace = verticalSpace + tab.DesiredSize.Height + height;
                        }
                    }
                }

                // After each row, the position along the strip resets to zero and the position
                // across the strip moves on by the row's largest tab.
                if (TabStripPlacement == Dock.Top ||
                        TabStripPlacement == Dock.Bottom)
                {
                    horizontalSpace = 0;
                    verticalSpace = verticalSpace + maxSize;
                }

                else
                {
                    verticalSpace = 0;
                    horizontalSpace = horizontalSpace + maxSize;
                }
            }
            return finalSize;
        }

        /// <summary>
        /// Returns the TabItems whose Row equals rowIndex, in child order. Each call rescans all
        /// children, so Arrange scans them once per row.
        /// </summary>
        private List<TabItem> GetTabItemRow(int rowIndex)
        {
            List<TabItem> temp = new List<TabItem>();

            foreach (UIElement element in this.Children)
                if ((element is TabItem) && (element as TabItem).Row == rowIndex)
                    temp.Add(element as TabItem);

            return temp;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the index of the selected tab item.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Shared by every registered property except ButtonSize and ButtonMargin. Layout reads
        /// each tab's IsSelected rather than SelectedIndex, so a change of index only refreshes the
        /// tabs and invalidates layout.
        /// </summary>
        private static void selectedIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TabHeaderPanel).RefreshTabItems();
        }

        /// <summary>
        /// Gets or sets the dock position for the tab strip.
        /// </summary>
        public Dock TabStripPlacement
        {
            get { return (Dock)GetValue(TabStripPlacementProperty); }
            set { SetValue(TabStripPlacementProperty, value); }
        }

        /// <summary>
        /// Gets or sets the alignment of the tab items.
        /// </summary>
        public TabAlignment TabAlignment
        {
            get { return (TabAlignment)GetValue(TabAlignmentProperty); }
            set { SetValue(TabAlignmentProperty, value); }
        }

        public TabRotation TabRotation
        {
            get { return (TabRotation)GetValue(TabRotationProperty); }
            set { SetValue(TabRotationProperty, value); }
        }

        public Visibility AddButtonVisibility
        {
            get { return (Visibility)GetValue(AddButtonVisibilityProperty); }
            set { SetValue(AddButtonVisibilityProperty, value); }
        }

        public Visibility RemoveButtonVisibility
        {
            get { return (Visibility)GetValue(RemoveButtonVisibilityProperty); }
            set { SetValue(RemoveButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Offset of the tab row in Scroll mode, which is zero or negative once Arrange has clamped
        /// it; setting it refreshes the tabs and re-runs layout.
        /// </summary>
        public double ScrollOffset
        {
            get { return (double)GetValue(ScrollOffsetProperty); }
            set { SetValue(ScrollOffsetProperty, value); }
        }

        public TabLayoutMode TabLayoutMode
        {
            get { return (TabLayoutMode)GetValue(TabLayoutModeProperty); }
            set { SetValue(TabLayoutModeProperty, value); }
        }

        public double ButtonSize
        {
            get { return (double)GetValue(ButtonSizeProperty); }
            set { SetValue(ButtonSizeProperty, value); }
        }

        public Thickness ButtonMargin
        {
            get { return (Thickness)GetValue(ButtonMarginProperty); }
            set { SetValue(ButtonMarginProperty, value); }
        }

        #endregion

        #region Dependency properties

        /// <summary>
        /// Identifies the SelectedIndex dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
            "SelectedIndex", typeof(int), typeof(TabHeaderPanel), new PropertyMetadata(0, selectedIndexPropertyChanged));

        /// <summary>
        /// Identifies the TabStripPlacement dependency property.
        /// </summary>
        public static readonly DependencyProperty TabStripPlacementProperty = DependencyProperty.Register(
            "TabStripPlacement", typeof(Dock), typeof(TabHeaderPanel), new PropertyMetadata(Dock.Top, selectedIndexPropertyChanged));

        /// <summary>
        /// Identifies the TabAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty TabAlignmentProperty = DependencyProperty.Register(
            "TabAlignment", typeof(TabAlignment), typeof(TabHeaderPanel), new PropertyMetadata(TabAlignment.Near, selectedIndexPropertyChanged));

        /// <summary>
        /// Identifies the TabRotation dependency property.
        /// </summary>
        public static readonly DependencyProperty TabRotationProperty = DependencyProperty.Register(
            "TabRotation", typeof(TabRotation), typeof(TabHeaderPanel), new PropertyMetadata(TabRotation.None, selectedIndexPropertyChanged));

        /// <summary>
        /// Identifies the AddButtonVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty AddButtonVisibilityProperty = DependencyProperty.Register(
            "AddButtonVisibility", typeof(Visibility), typeof(TabHeaderPanel), new PropertyMetadata(Visibility.Collapsed, selectedIndexPropertyChanged));

        /// <summary>
        /// Identifies the RemoveButtonVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty RemoveButtonVisibilityProperty = DependencyProperty.Register(
            "RemoveButtonVisibility", typeof(Visibility), typeof(TabHeaderPanel), new PropertyMetadata(Visibility.Collapsed, selectedIndexPropertyChanged));

        /// <summary>
        /// Identifies the ScrollOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollOffsetProperty = DependencyProperty.Register(
            "ScrollOffset", typeof(double), typeof(TabHeaderPanel), new PropertyMetadata(0.0, selectedIndexPropertyChanged));

        /// <summary>
        /// Identifies the TabLayoutMode dependency property.
        /// </summary>
        public static readonly DependencyProperty TabLayoutModeProperty = DependencyProperty.Register(
            "TabLayoutMode", typeof(TabLayoutMode), typeof(TabHeaderPanel), new PropertyMetadata(TabLayoutMode.Wrap, selectedIndexPropertyChanged));

        /// <summary>
        /// Registered without a change callback, as is ButtonMargin, so setting either one neither
        /// refreshes the tabs nor invalidates this panel.
        /// </summary>
        public static readonly DependencyProperty ButtonSizeProperty = DependencyProperty.Register(
            "ButtonSize", typeof(double), typeof(TabHeaderPanel), new PropertyMetadata((double)15));

        public static readonly DependencyProperty ButtonMarginProperty = DependencyProperty.Register(
            "ButtonMargin", typeof(Thickness), typeof(TabHeaderPanel), new PropertyMetadata(new Thickness(5)));
        #endregion

        /// <summary>
        /// Both are written by MeasureOverride and read by ArrangeOverride; maxRow is the highest
        /// row index in use after wrapping.
        /// </summary>
        int selectedRow;
        int maxRow;
        List<List<TabItem>> rows = new List<List<TabItem>>();

        /// <summary>
        /// Resets every TabItem child's opacity to 1, copies placement and button visibility into
        /// it, runs UpdateLayout on it and then sets its rotation; the panel is invalidated
        /// afterwards so rows and z-order are rebuilt. Because it is internal, other code in the
        /// assembly can call it directly.
        /// </summary>
        internal void RefreshTabItems()
        {
            foreach (object o in this.Children)
                if (o is TabItem)
                {
                    (o as TabItem).Opacity = 1;
                    (o as TabItem).TabStripPlacement = TabStripPlacement;
                    (o as TabItem).AddButtonVisibility = AddButtonVisibility;
                    (o as TabItem).RemoveButtonVisibility = RemoveButtonVisibility;
                    (o as TabItem).UpdateLayout();
                    (o as TabItem).TabRotation = TabRotation;
                }

            base.InvalidateMeasure();
            base.InvalidateArrange();
        }
    }
}
