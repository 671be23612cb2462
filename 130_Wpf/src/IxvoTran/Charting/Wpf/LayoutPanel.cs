/*
 * Arranges a central plot area with other children stacked against its edges. Each non-plot child
 * carries the Dock attached property and is placed against its side in child order. Measure sizes
 * each child against the space earlier children left and sums their desired sizes per side into
 * dockMargins. Arrange reads those sums to size the plot area, then places each docked child in a
 * shrinking remaining rectangle, narrowed by its alignment. The plot area is both a dependency
 * property and a member of Children, and the property's change callback keeps the two in step.
 */
namespace IxvoTran.Charting.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>Represents a panel that can be used to arrange chart child element in Left, Right, Top, Bottom and in the middle.</summary>
    [ToolboxItem(false)]
    public class LayoutPanel : Panel
    {
        /// <summary>Identifies the DependencyProperty.Dock dependency property.</summary>
        public static readonly DependencyProperty DockProperty = DependencyProperty.RegisterAttached(StringResources.GetResource(11699), typeof(Dock), typeof(LayoutPanel), new PropertyMetadata(new PropertyChangedCallback(LayoutPanel.OnDockChanged)));

        /// <summary>Identifies the DependencyProperty.PlotArea dependency property.</summary>
        public static readonly DependencyProperty PlotAreaProperty = DependencyProperty.Register(StringResources.GetResource(11840), typeof(UIElement), typeof(LayoutPanel), new PropertyMetadata(null, new PropertyChangedCallback(LayoutPanel.OnPlotAreaChanged)));

        /// <summary>
        /// Holds PlotAreaProperty's value as a FrameworkElement; measure and arrange compare each
        /// child against it to keep the plot area out of docking.
        /// </summary>
        private FrameworkElement plotArea;

        /// <summary>Initializes static instance of the <see cref="LayoutPanel" /> class.</summary>
        static LayoutPanel()
        {
            // Overriding DefaultStyleKey makes a style keyed by the LayoutPanel type the default
            // style for this panel.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Wpf.LayoutPanel), new FrameworkPropertyMetadata(typeof(LayoutPanel)));
        }

        /// <summary>
        /// Runs whenever Dock changes on any element. Only when that element's visual parent is a
        /// LayoutPanel does the parent get invalidated, which brings a new measure and then a new
        /// arrange.
        /// </summary>
        private static void OnDockChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            LayoutPanel panel = VisualTreeHelper.GetParent(element) as LayoutPanel;
            if (panel != null)
            {
                panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// The old element is removed from Children before the new one is added, and the plotArea
        /// field follows each step. Setting the property to null only removes the old element.
        /// </summary>
        private static void OnPlotAreaChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            LayoutPanel panel = element as LayoutPanel;
            if (panel != null)
            {
                if (args.OldValue != null)
                {
                    panel.Children.Remove(args.OldValue as FrameworkElement);
                    panel.plotArea = null;
                }
                if (args.NewValue != null)
                {
                    panel.plotArea = args.NewValue as FrameworkElement;
                    panel.Children.Add(args.NewValue as FrameworkElement);
                }
            }
        }

        /// <summary>Sets the value of the Dock attached property to a given UIElement.</summary>
        public static void SetDock(UIElement element, Dock dock)
        {
            if (element == null)
            {
                throw new ArgumentNullException(StringResources.GetResource(11872));
            }
            element.SetValue(LayoutPanel.DockProperty, dock);
        }

        /// <summary>Gets the value of the Dock attached property to a given UIElement.</summary>
        public static Dock GetDock(UIElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(StringResources.GetResource(11784));
            }
            // Elements on which SetDock was never called read the property's default Dock value.
            return (Dock)element.GetValue(LayoutPanel.DockProperty);
        }

        /// <summary>Gets and sets the plot area.</summary>
        public FrameworkElement PlotArea
        {
            get
            {
                return this.plotArea;
            }
            set
            {
                // Only a first, non-null assignment gets through: once plotArea is set, or when
                // value is null, the setter does nothing. Replacing or clearing the plot area
                // takes SetValue on PlotAreaProperty, whose callback updates Children and the
                // field.
                if ((this.plotArea == null) && (this.plotArea != value))
                {
                    base.SetValue(LayoutPanel.PlotAreaProperty, value);
                }
            }
        }

        /// <summary>Calculates the desired size of the panel.</summary>
        /// <returns>The available size, with infinite dimensions reported as zero.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Infinite dimensions become 0, so under an unbounded parent the docked children and
            // the plot area are measured with no space on that axis.
            Size size = new Size(0.0, 0.0);
            if (!double.IsInfinity(availableSize.Width))
            {
                size.Width = availableSize.Width;
            }
            if (!double.IsInfinity(availableSize.Height))
            {
                size.Height = availableSize.Height;
            }
            Size remainingSize = size;
            // The margins are rebuilt from zero on every measure, and ArrangeOverride uses
            // whatever the latest measure left.
            this.dockMargins = new Thickness(0.0, 0.0, 0.0, 0.0);
            foreach (UIElement element in base.InternalChildren)
            {
                // Example: with 800 by 600 available, a Left child 100 wide is measured against
                // 800 by 600 and a following Top child 50 high against 700 by 600. The plot area
                // then gets 700 by 550, and the margins are 100 left and 50 top.
                if ((element != null) && (element != this.plotArea))
                {
                    element.Measure(remainingSize);
                    Size desiredSize = element.DesiredSize;
                    switch (LayoutPanel.GetDock(element))
                    {
                        case Dock.Left:
                            remainingSize.Width -= desiredSize.Width;
                            this.dockMargins.Left += desiredSize.Width;
                            continue;

                        case Dock.Top:
                            remainingSize.Height -= desiredSize.Height;
                            this.dockMargins.Top += desiredSize.Height;
                            continue;

                        case Dock.Right:
                            remainingSize.Width -= desiredSize.Width;
                            this.dockMargins.Right += desiredSize.Width;
                            continue;

                        case Dock.Bottom:
                            remainingSize.Height -= desiredSize.Height;
                            this.dockMargins.Bottom += desiredSize.Height;
                            continue;
                    }
                }
            }
            // The plot area is measured last, against whatever every docked child left.
            if (this.plotArea != null)
            {
                this.plotArea.Measure(remainingSize);
            }
            return size;
        }

        /// <summary>Arranges the docked controls.</summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Size.Empty has negative-infinite dimensions; it is returned as is and nothing is
            // arranged.
            if (finalSize == Size.Empty)
            {
                return finalSize;
            }
            // Truncation makes each margin a whole number, so 100.6 becomes 100 before the plot
            // rect is built.
            this.dockMargins.Left = (int)this.dockMargins.Left;
            this.dockMargins.Top = (int)this.dockMargins.Top;
            this.dockMargins.Right = (int)this.dockMargins.Right;
            this.dockMargins.Bottom = (int)this.dockMargins.Bottom;
            Rect plotRect = new Rect();
            // The plot rect is the final size less all four margins, clamped at 0 and offset by
            // the left and top margins. Example: 800 by 600 with margins 100 left, 50 top, 0 right
            // and 20 bottom puts it at (100, 50), 700 by 530.
            plotRect.Width = Math.Max(0.0, (finalSize.Width - this.dockMargins.Left) - this.dockMargins.Right);
            plotRect.Height = Math.Max(0.0, (finalSize.Height - this.dockMargins.Top) - this.dockMargins.Bottom);
            plotRect.X += this.dockMargins.Left;
            plotRect.Y += this.dockMargins.Top;
            Rect remainingRect = new Rect(new Point(0.0, 0.0), finalSize);
            Rect fullRect = new Rect(new Point(0.0, 0.0), finalSize);
            // The plot area is placed first, from the margins alone, not from the remaining rect
            // the loop below builds.
            if (this.plotArea != null)
            {
                this.plotArea.Arrange(plotRect);
            }
            for (int i = 0; i < base.InternalChildren.Count; i++)
            {
                // The direct cast needs every child to be a FrameworkElement; any other UIElement
                // throws InvalidCastException here.
                FrameworkElement element = (FrameworkElement)base.InternalChildren[i];
                Size desiredSize = element.DesiredSize;
                if ((element != null) && (element != this.plotArea))
                {
                    switch (LayoutPanel.GetDock(element))
                    {
                        // A Left child gets its desired width at the remaining rect's left edge
                        // and the full remaining height; the remaining rect then starts after it.
                        case Dock.Left:
                            this.ArrangeDockedElement(element, Dock.Left, new Rect(remainingRect.Left, remainingRect.Y, desiredSize.Width, remainingRect.Height));
                            remainingRect.X += desiredSize.Width;
                            remainingRect.Width -= desiredSize.Width;
                            continue;

                        case Dock.Top:
                            // Top and bottom children start at the remaining rect's X and take the
                            // remaining width, which already excludes earlier left and right
                            // children.
                            this.ArrangeDockedElement(element, Dock.Top, new Rect(remainingRect.X, remainingRect.Top, remainingRect.Width, desiredSize.Height));
                            remainingRect.Y += desiredSize.Height;
                            remainingRect.Height -= desiredSize.Height;
                            continue;

                        // Right and Bottom shrink the remaining rect first, so its new right or
                        // bottom edge is where the child starts. Example: remaining width 700 at X
                        // 100 and a child 80 wide leave width 620, and the child goes at X 720, 80
                        // wide.
                        case Dock.Right:
                            remainingRect.Width = remainingRect.Width - element.DesiredSize.Width;
                            this.ArrangeDockedElement(element, Dock.Right, new Rect(remainingRect.Right, remainingRect.Y, desiredSize.Width, remainingRect.Height));
                            continue;

                        case Dock.Bottom:
                            remainingRect.Height -= desiredSize.Height;
                            this.ArrangeDockedElement(element, Dock.Bottom, new Rect(remainingRect.X, remainingRect.Bottom, remainingRect.Width, desiredSize.Height));
                            continue;
                    }
                }
            }
            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Narrows the slot from the arrange loop to the element's desired size on the axis it does
        /// not dock along, according to its alignment. Any alignment not listed, such as Stretch,
        /// keeps the whole slot.
        /// </summary>
        private void ArrangeDockedElement(FrameworkElement element, Dock dock, Rect bounds)
        {
            Size desiredSize = element.DesiredSize;
            Rect arrangeRect = bounds;
            if ((dock == Dock.Left) || (dock == Dock.Right))
            {
                // Left and Right children keep the slot's width, and vertical alignment decides
                // where their desired height sits.
                switch (element.VerticalAlignment)
                {
                    case VerticalAlignment.Top:
                        arrangeRect = new Rect(bounds.X, bounds.Y, bounds.Width, desiredSize.Height);
                        break;

                    case VerticalAlignment.Center:
                        {
                            double height = bounds.Bottom - bounds.Top;
                            // Example: a slot from Y 0 to 400 and a desired height of 100 give y =
                            // 0 + 200 - 50 = 150.
                            double y = (bounds.Top + (height / 2.0)) - (desiredSize.Height / 2.0);
                            arrangeRect = new Rect(bounds.X, y, bounds.Width, desiredSize.Height);
                            break;
                        }
                    case VerticalAlignment.Bottom:
                        arrangeRect = new Rect(bounds.X, bounds.Bottom - desiredSize.Height, bounds.Width, desiredSize.Height);
                        break;
                }
            }
            else if ((dock == Dock.Top) || (dock == Dock.Bottom))
            {
                // Top and Bottom children keep the slot's height, and horizontal alignment decides
                // where their desired width sits.
                switch (element.HorizontalAlignment)
                {
                    case HorizontalAlignment.Stretch:
                        break;

                    case HorizontalAlignment.Left:
                        arrangeRect = new Rect(bounds.X, bounds.Y, desiredSize.Width, bounds.Height);
                        break;

                    case HorizontalAlignment.Center:
                        {
                            double width = bounds.Right - bounds.Left;
                            double x = (bounds.Left + (width / 2.0)) - (desiredSize.Width / 2.0);
                            arrangeRect = new Rect(x, bounds.Y, desiredSize.Width, bounds.Height);
                            break;
                        }
                    case HorizontalAlignment.Right:
                        // Example: a slot from X 100 to 700 and a desired width of 200 put the
                        // child at X 500.
                        arrangeRect = new Rect(bounds.Right - desiredSize.Width, bounds.Y, desiredSize.Width, bounds.Height);
                        break;
                }
            }
            element.Arrange(arrangeRect);
        }

        /// <summary>
        /// Holds the per-side sums of docked children's desired sizes from the last measure;
        /// arrange truncates them and fits the plot area inside them.
        /// </summary>
        private Thickness dockMargins = new Thickness(0.0, 0.0, 0.0, 0.0);
    }
}
