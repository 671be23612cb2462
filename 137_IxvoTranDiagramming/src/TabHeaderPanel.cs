/*
 * Lays out the headers of a diagram tab control in one or more lines along any side, and supplies
 * a border thickness that matches that side. MeasureOverride gives every DiagramTabItem child a
 * line number, starting a new line in Wrap mode when the next tab would overflow. It then
 * renumbers the lines so the selected tab's line sits at one end, and sets the z-order.
 * ArrangeOverride reads those numbers back through GetItemsInLine and places each line, so arrange
 * depends on the line values and localLines left by the latest measure. All dependency properties
 * share one change callback that copies TabRotation and TabStripPlacement onto the items and
 * invalidates both passes, and TabThicknessConverter maps a Dock value to a Thickness that leaves
 * the side opposite the dock open.
 */
namespace IxvoTran.Diagramming
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.Foundation;
    using Windows.UI.Xaml.Data;

    /// <summary>
    /// Represents the panel that contains and arranges the headers of a diagram tab control.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TabHeaderPanel : Panel
    {
        /// <summary>Identifies the <see cref="SelectedIndex"/> dependency property.</summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
            "SelectedIndex",
            typeof(int),
            typeof(TabHeaderPanel),
            new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>Identifies the <see cref="TabStripPlacement"/> dependency property.</summary>
        public static readonly DependencyProperty TabStripPlacementProperty = DependencyProperty.Register(
            "TabStripPlacement",
            typeof(Dock),
            typeof(TabHeaderPanel),
            new PropertyMetadata(Dock.Top, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>Identifies the <see cref="TabAlignment"/> dependency property.</summary>
        public static readonly DependencyProperty TabAlignmentProperty = DependencyProperty.Register(
            "TabAlignment",
            typeof(TabAlignment),
            typeof(TabHeaderPanel),
            new PropertyMetadata(TabAlignment.Near, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>Identifies the <see cref="TabRotation"/> dependency property.</summary>
        public static readonly DependencyProperty TabRotationProperty = DependencyProperty.Register(
            "TabRotation",
            typeof(TabRotation),
            typeof(TabHeaderPanel),
            new PropertyMetadata(TabRotation.None, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>Identifies the <see cref="ScrollOffset"/> dependency property.</summary>
        public static readonly DependencyProperty ScrollOffsetProperty = DependencyProperty.Register(
            "ScrollOffset",
            typeof(double),
            typeof(TabHeaderPanel),
            new PropertyMetadata(0d, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>Identifies the <see cref="TabLayoutMode"/> dependency property.</summary>
        public static readonly DependencyProperty TabLayoutModeProperty = DependencyProperty.Register(
            "TabLayoutMode",
            typeof(TabLayoutMode),
            typeof(TabHeaderPanel),
            new PropertyMetadata(TabLayoutMode.Wrap, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// Row of the selected item as found by the first measure pass, before the rows are
        /// reordered. If no item is selected it keeps its previous value, limited to the last row.
        /// </summary>
        int selectedTabLine = 0;
        int localLines = 0;

        List<List<DiagramTabItem>> Lines = new List<List<DiagramTabItem>>();

        /// <summary>
        /// Initializes a new instance of the TabHeaderPanel class.
        /// </summary>
        public TabHeaderPanel()
        {
        }

        /// <summary>
        /// Opens the in-place title editor of the selected tab, holding its page's title.
        /// </summary>
        internal void EditTitle()
        {
            // Every selected item that has a title editor is opened, so if several items report
            // IsSelected each one shows its editor and focus ends on the last.
            foreach (UIElement element in Children)
            {
                DiagramTabItem item = element as DiagramTabItem;
                // Children that are not DiagramTabItem become null through the as-cast and are
                // skipped.
                if (item != null && item.IsSelected && item.titleEditor != null)
                {
                    // The editor starts from the title of the DiagramPage held as the item's
                    // content, and SelectAll follows Focus so typing replaces the whole title.
                    item.titleEditor.Text = (item.Content as DiagramPage).Title;
                    item.titleEditor.Visibility = Visibility.Visible;
                    item.titleEditor.Focus(FocusState.Programmatic);
                    item.titleEditor.SelectAll();
                }
            }
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(Size availableSize)
        {
            // totalWidth and localHeight track the panel's extent on the two axes; prevWidth or
            // prevHeight hold the cross extent of the lines already finished, so the current
            // line's thickness is measured from there.
            double totalWidth = 0;
            double prevHeight = 0;
            double prevWidth = 0;
            double localHeight = 0;

            // Line numbering restarts at 0 on every measure, and each item's line is rewritten
            // below, so numbers from an earlier pass do not carry over.
            localLines = 0;

            foreach (UIElement element in Children)
            {
                if (element is DiagramTabItem)
                {
                    DiagramTabItem item = element as DiagramTabItem;
                    // Items are measured against the full available size, so a tab is not given a
                    // narrower space here.
                    item.Measure(availableSize);

                    // Left and Right stack tabs downward: localHeight runs along the current
                    // column and totalWidth spans all columns so far. An unrotated tab adds its
                    // Height along the column and its Width across it; a rotated tab swaps the
                    // two.
                    if (TabStripPlacement == Dock.Left ||
                        TabStripPlacement == Dock.Right)
                    {
                        if (item.TabRotation == TabRotation.None)
                        {
                            totalWidth = Math.Max(prevWidth + item.DesiredSize.Width, totalWidth);

                            if (TabLayoutMode == TabLayoutMode.Wrap)
                            {
                                // Wrap starts a new column when this tab would pass the available
                                // height, even when the column is still empty, so a tab taller
                                // than the space moves to a new column on its own. Example: with
                                // an available height of 100 and tabs 40 tall, the third tab gives
                                // 80 + 40 > 100 and goes to column 1.
                                if (localHeight + item.DesiredSize.Height > availableSize.Height)
                                {
                                    localHeight = 0;
                                    localLines++;

                                    // The new column begins at the width reached so far, and this
                                    // tab's width is added on top of it.
                                    prevWidth = totalWidth;
                                    totalWidth += item.DesiredSize.Width;
                                }
                            }

                            localHeight += item.DesiredSize.Height;
                        }
                        else
                        {
                            totalWidth = Math.Max(prevWidth + item.DesiredSize.Height, totalWidth);

                            if (TabLayoutMode == TabLayoutMode.Wrap)
                            {
                                if (localHeight + item.DesiredSize.Width > availableSize.Height)
                                {
                                    localHeight = 0;
                                    localLines++;

                                    prevWidth = totalWidth;
                                    totalWidth += item.DesiredSize.Height;
                                }
                            }

                            localHeight += item.DesiredSize.Width;
                        }
                    }

                    // Top and Bottom apply the same logic turned a quarter: totalWidth runs along
                    // the current row, localHeight spans all rows so far, and prevHeight marks
                    // where the current row starts.
                    if (TabStripPlacement == Dock.Top ||
                        TabStripPlacement == Dock.Bottom)
                    {
                        if (item.TabRotation == TabRotation.None)
                        {
                            localHeight = Math.Max(prevHeight + item.DesiredSize.Height, localHeight);

                            if (TabLayoutMode == TabLayoutMode.Wrap)
                            {
                                // Example: with an available width of 250 and tabs 100 wide, the
                                // third tab gives 200 + 100 > 250, so totalWidth resets to 0 and
                                // the tab lands on row 1; adding its width then leaves totalWidth
                                // at 100.
                                if (totalWidth + item.DesiredSize.Width > availableSize.Width)
                                {
                                    totalWidth = 0;
                                    localLines++;

                                    prevHeight = localHeight;
                                    localHeight += item.DesiredSize.Height;
                                }
                            }

                            totalWidth += item.DesiredSize.Width;
                        }
                        else
                        {
                            localHeight = Math.Max(prevHeight + item.DesiredSize.Width, localHeight);

                            if (TabLayoutMode == TabLayoutMode.Wrap)
                            {
                                if (totalWidth + item.DesiredSize.Height > availableSize.Width)
                                {
                                    totalWidth = 0;
                                    localLines++;

                                    prevHeight = localHeight;
                                    localHeight += item.DesiredSize.Width;
                                }
                            }

                            totalWidth += item.DesiredSize.Height;
                        }
                    }

                    // The raw line number is stored on the item for the renumbering below and for
                    // GetItemsInLine, and the selected tab's line is remembered for the reorder.
                    item.line = localLines;
                    if (item.IsSelected)
                        selectedTabLine = item.line;
                }
            }
            // When no item is selected, selectedTabLine keeps its earlier value, which can exceed
            // the current last line once there are fewer lines, so it is capped here.
            if (selectedTabLine > localLines)
                selectedTabLine = localLines;

            foreach (UIElement element in Children)
            {
                if (element is DiagramTabItem)
                {
                    DiagramTabItem item = element as DiagramTabItem;
                    if (TabStripPlacement == Dock.Top ||
                        TabStripPlacement == Dock.Left)
                    {
                        if (item.line == selectedTabLine)
                        {
                            item.line = localLines;
                        }
                        else if (item.line > selectedTabLine)
                        {
                            item.line = item.line - 1;
                        }

                        // The z-index doubles the line number so each line draws above
                        // lower-numbered lines, and the selected tab takes the odd slot above its
                        // neighbours; because arrange overlaps lines by 3 pixels, this order
                        // decides which edge shows.
                        if (item.IsSelected)
                            Canvas.SetZIndex(item, (item.line * 2) + 1);
                        else
                            Canvas.SetZIndex(item, item.line * 2);
                    }
                    else
                    {
                        if (item.line == selectedTabLine)
                        {
                            item.line = 0;
                        }
                        else if (item.line < selectedTabLine)
                        {
                            item.line = item.line + 1;
                        }

                        if (item.IsSelected)
                            Canvas.SetZIndex(item, ((localLines - item.line) * 2) + 1);
                        else
                            Canvas.SetZIndex(item, (localLines - item.line) * 2);
                    }
                }
            }

            // The extent is capped to the available size, so a wrapped or scrolled strip asks for
            // no more than it was offered.
            totalWidth = Math.Min(totalWidth, availableSize.Width);
            localHeight = Math.Min(localHeight, availableSize.Height);

            if (TabStripPlacement == Dock.Top ||
                TabStripPlacement == Dock.Bottom)
            {
                // Each line after the first overlaps the one before by 3 pixels, so the cross size
                // shrinks by 3 per extra line. Example: three rows 30 high give localHeight 90 and
                // localLines 2, so the height returned is 90 - 6 = 84; Math.Max keeps it from
                // going below 0.
                return new Size(totalWidth, Math.Max(0, localHeight - (localLines * 3)));
            }
            else
            {
                // Left and Right apply the same 3-pixel overlap per extra line to the width.
                return new Size(Math.Max(0, totalWidth - (localLines * 3)), localHeight);
            }
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // position is the x coordinate and offset the y coordinate; one runs along a line and
            // is reset after it, and the other steps across lines by each line's thickness.
            double offset = 0;
            double position = 0;
            int count = 0;

            while (count <= localLines)
            {
                List<DiagramTabItem> lineItems = GetItemsInLine(count);
                double totalSize = 0;
                double maxSize = 0;

                // totalSize is the line's length along the strip and maxSize its thickness across
                // it, and rotated tabs swap DesiredSize.Width and Height as in measure.
                foreach (DiagramTabItem lineItem in lineItems)
                {
                    if (TabStripPlacement == Dock.Top ||
                        TabStripPlacement == Dock.Bottom)
                    {
                        if (lineItem.TabRotation == TabRotation.None)
                        {
                            totalSize = totalSize + lineItem.DesiredSize.Width;
                            maxSize = Math.Max(maxSize, lineItem.DesiredSize.Height);
                        }
                        else
                        {
                            totalSize = totalSize + lineItem.DesiredSize.Height;
                            maxSize = Math.Max(maxSize, lineItem.DesiredSize.Width);
                        }
                    }
                    else
                    {
                        if (lineItem.TabRotation == TabRotation.None)
                        {
                            totalSize = totalSize + lineItem.DesiredSize.Height;
                            maxSize = Math.Max(maxSize, lineItem.DesiredSize.Width);
                        }
                        else
                        {
                            totalSize = totalSize + lineItem.DesiredSize.Width;
                            maxSize = Math.Max(maxSize, lineItem.DesiredSize.Height);
                        }
                    }
                }

                // In Scroll mode the offset is clamped between the overflow and 0, then written
                // back so the stored value stays in range, and it becomes the start coordinate of
                // the line. Example: a final width of 300 and a 500-long line give a limit of
                // -200, so -250 becomes -200 and 10 becomes 0.
                if (TabLayoutMode == TabLayoutMode.Scroll)
                {
                    if (TabStripPlacement == Dock.Top ||
                        TabStripPlacement == Dock.Bottom)
                    {
                        double max = Math.Min(finalSize.Width - totalSize, 0);
                        double value = Math.Min(Math.Max(ScrollOffset, max), 0);
                        // Writing ScrollOffset runs the shared change callback when the value
                        // differs, which invalidates measure and arrange again.
                        ScrollOffset = value;

                        position = value;
                    }
                    else
                    {
                        double max = Math.Min(finalSize.Height - totalSize, 0);
                        double value = Math.Min(Math.Max(ScrollOffset, max), 0);
                        ScrollOffset = value;

                        offset = value;
                    }
                }

                for (int i = 0; i < lineItems.Count; i++)
                {
                    DiagramTabItem lineItem = lineItems[i] as DiagramTabItem;

                    if (TabStripPlacement == Dock.Top ||
                        TabStripPlacement == Dock.Bottom)
                    {
                        // fSize is the spare length shared equally and truncated to whole pixels,
                        // and the last tab of the line takes the remainder. Example: a width of
                        // 300 with three tabs totalling 200 gives each 33 and the last 33 + 1 =
                        // 34. When the tabs are longer than the space, fSize is negative and
                        // Stretch shrinks them.
                        double fSize = (int)((finalSize.Width - totalSize) / lineItems.Count);
                        if (lineItems.IndexOf(lineItem) == lineItems.Count - 1)
                            fSize += ((finalSize.Width - totalSize) - (fSize * lineItems.Count));

                        if (lineItem.TabRotation == TabRotation.None)
                        {
                            // Each line is raised 3 pixels per line number so neighbouring rows
                            // overlap; Far starts the line after the spare space, Center after
                            // half of it, and Near and Stretch at the scroll start.
                            if (TabAlignment == TabAlignment.Near)
                            {
                                lineItem.Arrange(new Rect(position, offset - (count * 3),
                                    lineItem.DesiredSize.Width, maxSize));
                                position = position + lineItem.DesiredSize.Width;
                            }

                            if (TabAlignment == TabAlignment.Far)
                            {
                                lineItem.Arrange(new Rect(finalSize.Width - totalSize + position, offset - (count * 3),
                                    lineItem.DesiredSize.Width, maxSize));
                                position = position + lineItem.DesiredSize.Width;
                            }

                            if (TabAlignment == TabAlignment.Center)
                            {
                                lineItem.Arrange(new Rect(position + ((finalSize.Width - totalSize) / 2),
                                    offset - (count * 3),
                                    lineItem.DesiredSize.Width, maxSize));
                                position = position + lineItem.DesiredSize.Width;
                            }

                            if (TabAlignment == TabAlignment.Stretch)
                            {
                                lineItem.Arrange(new Rect(position, offset - (count * 3),
                                    lineItem.DesiredSize.Width + fSize, maxSize));
                                position = position + lineItem.DesiredSize.Width + fSize;
                            }
                        }
                        else
                        {
                            // A rotated tab is given the line's full thickness as its width and
                            // its own Height as its length; a counterclockwise tab is moved down
                            // by maxSize minus its own Width.
                            double adjust = 0;
                            if (lineItem.TabRotation == TabRotation.Counterclockwise)
                                adjust = maxSize - lineItem.DesiredSize.Width;

                            if (TabAlignment == TabAlignment.Near)
                            {
                                lineItem.Arrange(new Rect(position, offset - (count * 3) + adjust,
                                    maxSize, lineItem.DesiredSize.Height));
                                position = position + lineItem.DesiredSize.Height;
                            }

                            if (TabAlignment == TabAlignment.Far)
                            {
                                lineItem.Arrange(new Rect(finalSize.Width - totalSize + position, offset - (count * 3) + adjust,
                                    maxSize, lineItem.DesiredSize.Height));
                                position = position + lineItem.DesiredSize.Height;
                            }

                            if (TabAlignment == TabAlignment.Center)
                            {
                                lineItem.Arrange(new Rect(position + ((finalSize.Width - totalSize) / 2),
                                    offset - (count * 3) + adjust,
                                    maxSize, lineItem.DesiredSize.Height));
                                position = position + lineItem.DesiredSize.Height;
                            }

                            if (TabAlignment == TabAlignment.Stretch)
                            {
                                // Under Stretch a clockwise tab is moved along by fSize without
                                // the adjust, while a counterclockwise tab keeps its start and
                                // uses the adjust; both grow by fSize.
                                if (lineItem.TabRotation == TabRotation.Clockwise)
                                    lineItem.Arrange(new Rect(position + fSize, offset - (count * 3),
                                        maxSize, lineItem.DesiredSize.Height + fSize));
                                else
                                    lineItem.Arrange(new Rect(position, offset - (count * 3) + adjust,
                                        maxSize, lineItem.DesiredSize.Height + fSize));
                                position = position + lineItem.DesiredSize.Height + fSize;
                            }
                        }
                    }
                    else
                    {
                        // Left and Right mirror the same steps on the other axis: offset runs down
                        // the column, position minus 3 per line number places the column, and
                        // fSize shares the spare height.
                        double fSize = (int)((finalSize.Height - totalSize) / lineItems.Count);
                        if (lineItems.IndexOf(lineItem) == lineItems.Count - 1)
                            fSize += ((finalSize.Height - totalSize) - (fSize * lineItems.Count));

                        if (lineItem.TabRotation == TabRotation.None)
                        {
                            if (TabAlignment == TabAlignment.Near)
                            {
                                lineItem.Arrange(new Rect(position - (count * 3), offset,
                                    maxSize, lineItem.DesiredSize.Height));
                                offset = offset + lineItem.DesiredSize.Height;
                            }

                            if (TabAlignment == TabAlignment.Far)
                            {
                                lineItem.Arrange(new Rect(position - (count * 3),  finalSize.Height - totalSize + offset,
                                    maxSize, lineItem.DesiredSize.Height));
                                offset = offset + lineItem.DesiredSize.Height;
                            }

                            if (TabAlignment == TabAlignment.Center)
                            {
                                lineItem.Arrange(new Rect(position - (count * 3), offset + ((finalSize.Height - totalSize) / 2),
                                    maxSize, lineItem.DesiredSize.Height));
                                offset = offset + lineItem.DesiredSize.Height;
                            }

                            if (TabAlignment == TabAlignment.Stretch)
                            {
                                lineItem.Arrange(new Rect(position - (count * 3), offset,
                                    maxSize, lineItem.DesiredSize.Height + fSize));
                                offset = offset + lineItem.DesiredSize.Height + fSize;
                            }
                        }
                        else
                        {
                            // In a column a rotated tab's thickness comes from DesiredSize.Height,
                            // so a counterclockwise tab is shifted right by maxSize minus its
                            // Height.
                            double adjust = 0;
                            if (lineItem.TabRotation == TabRotation.Counterclockwise)
                                adjust = maxSize - lineItem.DesiredSize.Height;

                            if (TabAlignment == TabAlignment.Near)
                            {
                                lineItem.Arrange(new Rect(position - (count * 3) + adjust, offset,
                                    lineItem.DesiredSize.Width, maxSize));
                                offset = offset + lineItem.DesiredSize.Width;
                            }

                            if (TabAlignment == TabAlignment.Far)
                            {
                                lineItem.Arrange(new Rect(position - (count * 3) + adjust,  finalSize.Height - totalSize + offset,
                                    lineItem.DesiredSize.Width, maxSize));
                                offset = offset + lineItem.DesiredSize.Width;
                            }

                            if (TabAlignment == TabAlignment.Center)
                            {
                                lineItem.Arrange(new Rect(position - (count * 3) + adjust, offset + ((finalSize.Height - totalSize) / 2),
                                    lineItem.DesiredSize.Width, maxSize));
                                offset = offset + lineItem.DesiredSize.Width;
                            }

                            if (TabAlignment == TabAlignment.Stretch)
                            {
                                // Under Stretch the clockwise tab keeps its start, while the
                                // counterclockwise tab is moved down by fSize and right by the
                                // adjust.
                                if (lineItem.TabRotation == TabRotation.Clockwise)
                                    lineItem.Arrange(new Rect(position - (count * 3),  offset,
                                        lineItem.DesiredSize.Width + fSize, maxSize));
                                else
                                    lineItem.Arrange(new Rect(position - (count * 3) + adjust, offset + fSize,
                                        lineItem.DesiredSize.Width + fSize, maxSize));

                                offset = offset + lineItem.DesiredSize.Width + fSize;
                            }
                        }
                    }
                }

                // After a row, Top and Bottom restart x at 0 and move y past the row's thickest
                // tab; after a column, Left and Right restart y at 0 and move x past it. In Scroll
                // mode the reset is replaced by ScrollOffset at the next line.
                if (TabStripPlacement == Dock.Top ||
                    TabStripPlacement == Dock.Bottom)
                {
                    position = 0;
                    offset = offset + maxSize;
                }
                else
                {
                    offset = 0;
                    position = position + maxSize;
                }

                count++;
            }

            // The panel takes the full final size, whatever its tabs occupy.
            return finalSize;
        }

        /// <summary>
        /// Returns the tabs whose stored line equals the given number, in child order, which sets
        /// their order along the line; other child types are left out.
        /// </summary>
        private List<DiagramTabItem> GetItemsInLine(int line)
        {
            List<DiagramTabItem> lineItems = new List<DiagramTabItem>();
            foreach (UIElement element in Children)
            {
                if (element is DiagramTabItem)
                {
                    if ((element as DiagramTabItem).line == line)
                        lineItems.Add(element as DiagramTabItem);
                }
            }
            return lineItems;
        }

        /// <summary>
        /// Copies the panel's TabRotation and TabStripPlacement onto every tab, so the per-item
        /// rotation that measure reads follows the panel, updates each item's layout, then
        /// invalidates measure and arrange so the lines are rebuilt.
        /// </summary>
        internal void OnPropertyChanged()
        {
            foreach (UIElement element in Children)
            {
                if (element is DiagramTabItem)
                {
                    DiagramTabItem item = element as DiagramTabItem;
                    item.TabRotation = TabRotation;
                    item.TabStripPlacement = TabStripPlacement;
                    item.UpdateLayout();
                }
            }
            InvalidateMeasure();
            InvalidateArrange();
        }

        /// <summary>
        /// Gets or sets index of the selected header in the tab control.
        /// </summary>
        /// <inheritdoc cref="DependencyProperty" path="*" />
        public int SelectedIndex
        {
            // This panel never reads SelectedIndex, since measure finds the selection through each
            // item's IsSelected, so a change here only runs the shared relayout callback.
            get
            {
                return (int)GetValue(SelectedIndexProperty);
            }
            set
            {
                SetValue(SelectedIndexProperty, value);
            }
        }

        /// <summary>
        /// Shared change callback for every dependency property registered above; each is
        /// registered on this panel type, so the cast hands the change to the instance method.
        /// </summary>
        static private void OnPropertyChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            (s as TabHeaderPanel).OnPropertyChanged();
        }

        /// <summary>
        /// Gets or sets which sides of the tab header row the tabs are placed against.
        /// </summary>
        /// <inheritdoc cref="DependencyProperty" path="*" />
        public Dock TabStripPlacement
        {
            get
            {
                return (Dock)GetValue(TabStripPlacementProperty);
            }
            set
            {
                SetValue(TabStripPlacementProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets alignment of the tabs in the tab header row.
        /// </summary>
        /// <inheritdoc cref="DependencyProperty" path="*" />
        public TabAlignment TabAlignment
        {
            get
            {
                return (TabAlignment)GetValue(TabAlignmentProperty);
            }
            set
            {
                SetValue(TabAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets how the tab items are rotated in the tab header row.
        /// </summary>
        /// <inheritdoc cref="DependencyProperty" path="*" />
        public TabRotation TabRotation
        {
            get
            {
                return (TabRotation)GetValue(TabRotationProperty);
            }
            set
            {
                SetValue(TabRotationProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the distance that headers are scrolled horizontally with <see cref="TabLayoutMode.Scroll"/>
        /// or vertically with <see cref="TabLayoutMode.Scroll"/> and <see cref="TabStripPlacement"/> set to
        /// <see cref="Dock.Left"/> or <see cref="Dock.Right"/>.
        /// </summary>
        /// <inheritdoc cref="DependencyProperty" path="*" />
        public double ScrollOffset
        {
            // After an arrange in Scroll mode the value is 0 or negative because ArrangeOverride
            // clamps it; Wrap mode leaves it unused.
            get
            {
                return (double)GetValue(ScrollOffsetProperty);
            }
            set
            {
                SetValue(ScrollOffsetProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the way to layout the tab header items when their total size exceeds
        /// the allowed size in the arrange direction.
        /// </summary>
        /// <inheritdoc cref="DependencyProperty" path="*" />
        public TabLayoutMode TabLayoutMode
        {
            get
            {
                return (TabLayoutMode)GetValue(TabLayoutModeProperty);
            }
            set
            {
                SetValue(TabLayoutModeProperty, value);
            }
        }
    }

    /// <summary>
    /// Converts sides to parts that evaluates margins of <see cref="DiagramTabItem"/>.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class TabThicknessConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // The value is unboxed as a Dock; the parameter "Min" selects 1-pixel edges, and any
            // other parameter selects 2-pixel edges.
            Dock dock = (Dock)value;
            if (parameter != null && (string)parameter == "Min")
            {
                // The side opposite the dock gets 0, in Thickness order left, top, right, bottom:
                // Left leaves the right edge open, Top the bottom, Right the left and Bottom the
                // top.
                if (dock == Dock.Left)
                    return new Thickness(1, 1, 0, 1);

                if (dock == Dock.Top)
                    return new Thickness(1, 1, 1, 0);

                if (dock == Dock.Right)
                    return new Thickness(0, 1, 1, 1);

                if (dock == Dock.Bottom)
                    return new Thickness(1, 0, 1, 1);
            }
            else
            {
                if (dock == Dock.Left)
                    return new Thickness(2, 2, 0, 2);

                if (dock == Dock.Top)
                    return new Thickness(2, 2, 2, 0);

                if (dock == Dock.Right)
                    return new Thickness(0, 2, 2, 2);

                if (dock == Dock.Bottom)
                    return new Thickness(2, 0, 2, 2);
            }

            // A value that matches none of the four sides gives a zero thickness on every edge.
            return new Thickness(0);
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // Only one-way conversion is supported, so a two-way binding through this converter
            // throws.
            throw new NotSupportedException();
        }
    }
}
