using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Holds dock elements side by side (horizontal) or one above the other (vertical), sharing its
    /// space in proportion to their dock sizes.
    /// </summary>
    public class DockContainer : DockElement
    {
        static DockContainer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DockContainer), new FrameworkPropertyMetadata(typeof(DockContainer)));
            ItemsPanelProperty.OverrideMetadata(typeof(DockContainer), new FrameworkPropertyMetadata(
                new ItemsPanelTemplate(new FrameworkElementFactory(typeof(DockItemsPanel)))));
        }

        /// <summary>
        /// Identifies the Orientation dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(DockContainer),
            new PropertyMetadata(Orientation.Horizontal, OnDockPropertyChanged));

        /// <summary>
        /// Gets or sets the direction in which the elements are placed.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <inheritdoc/>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DockElement;
        }

        /// <inheritdoc/>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DockWindow();
        }

        /// <inheritdoc/>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (CurrentInstance != null)
                CurrentInstance.UpdateControl();
        }

        /// <summary>
        /// Gets the number of elements that lie next to each other in the specified direction,
        /// counting those of nested containers.
        /// </summary>
        internal int GetItemCount(Orientation orientation)
        {
            int count = 0;
            foreach (object item in Items)
            {
                DockElement element = DockHelpers.GetDockElement(item, this);
                if (element == null || element.IsCollapsed)
                    continue;

                int elementCount = element is DockContainer ? (element as DockContainer).GetItemCount(orientation) : 1;
                count = orientation == Orientation ? count + elementCount : Math.Max(count, elementCount);
            }
            return count;
        }

        /// <summary>
        /// Along its orientation the elements' slots add up; across it the largest counts.
        /// </summary>
        internal override int GetItemsMaxNestingBasedOnOrientation(Orientation orientation)
        {
            if (IsCollapsed)
                return 0;

            int result = 0;
            foreach (object item in Items)
            {
                DockElement element = DockHelpers.GetDockElement(item, this);
                if (element == null)
                    continue;

                int nesting = element.GetItemsMaxNestingBasedOnOrientation(orientation);
                result = orientation == Orientation ? result + nesting : Math.Max(result, nesting);
            }
            return Math.Max(result, 1);
        }

        /// <summary>
        /// Along its orientation the elements' minimum sizes add up with the spacing between them;
        /// across it the largest counts.
        /// </summary>
        internal override double GetMinWidthBasedOnOrientation(Orientation orientation)
        {
            if (IsCollapsed || CurrentInstance == null)
                return 0;

            double spacing = CurrentInstance.ItemSpacing;
            double result = 0;
            int count = 0;
            foreach (object item in Items)
            {
                DockElement element = DockHelpers.GetDockElement(item, this);
                if (element == null || element.IsCollapsed)
                    continue;

                double min = element.GetMinWidthBasedOnOrientation(orientation);
                result = orientation == Orientation ? result + min : Math.Max(result, min);
                count++;
            }
            if (orientation == Orientation && count > 1)
                result += (count - 1) * spacing;
            return Math.Max(result, base.GetMinWidthBasedOnOrientation(orientation));
        }

        internal override DockElement CreateClone()
        {
            DockContainer container = new DockContainer();
            CopyFrom(container);
            return container;
        }

        internal override void CopyFrom(DockElement target)
        {
            base.CopyFrom(target);
            (target as DockContainer).Orientation = Orientation;
        }
    }
}
