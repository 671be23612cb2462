/*
 * ReportItem is the base for elements placed on a report page. It keeps layout and appearance
 * settings as WPF dependency properties, including read-only page and data-range counters that
 * only ApplyLayout fills in during a layout pass. ComputeBounds turns the stored Location and
 * Size, which may be in percent, physical or document units, into a rectangle in WPF points. An
 * internal copy constructor and the abstract CopyFor produce per-render copies. GetDataContext
 * falls back to the render context's data when the item still holds the shared sentinel.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Reporting.Wpf
{
    /// <summary>
    /// Base class for report entities with a physical appearance on the report, such as text boxes, rectangles, images, etc.
    /// </summary>
    public abstract class ReportItem : FrameworkElement
    {
        /// <summary>
        /// Gets or sets the report containing the current element.
        /// </summary>
        internal Report Report
        {
            // The value is not kept in a field of this item; both directions go through the static
            // accessors on Report with this element as the key.
            get { return Report.GetReport(this); }
            set { Report.SetReport(this, value); }
        }

        /// <summary>
        /// Gets or sets the location of the item.
        /// </summary>
        [Category("Layout")]
        [Description("The position of the item.")]
        public Location Location
        {
            get { return (Location)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the item.
        /// </summary>
        [Category("Layout")]
        [Description("The size of the item.")]
        public Dimension Size
        {
            get { return (Dimension)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        /// <summary>
        /// Gets the current page this element is displayed on.
        /// </summary>
        [Category("Layout")]
        [Description("The index of the page this item is laid out on.")]
        public int PageCurrent
        {
            get { return (int)GetValue(PageCurrentProperty); }
            // The setter writes through the read-only key, so code outside this assembly can read
            // the page number but only layout code can change it.
            internal set { SetValue(PageCurrentKey, value); }
        }

        /// <summary>
        /// Gets the total amount of pages in the report this element is a part of.
        /// </summary>
        [Category("Layout")]
        [Description("The total number of pages in the report this item belongs to.")]
        public int PageCount
        {
            get { return (int)GetValue(PageCountProperty); }
            internal set { SetValue(PageCountKey, value); }
        }

        /// <summary>
        /// Gets the current data item (if this element is a child element of a range item).
        /// </summary>
        [Category("Layout")]
        [Description("The index of this item within a data range, if the item is contained in a data range.")]
        public int RangeItemCurrent
        {
            get { return (int)GetValue(RangeItemCurrentProperty); }
            internal set { SetValue(RangeItemCurrentKey, value); }
        }

        /// <summary>
        /// Gets the total amount of data items (if this element is a child element of a range item).
        /// </summary>
        [Category("Layout")]
        [Description("The total number of items within a data range, if the item is contained in a data range.")]
        public int RangeItemCount
        {
            get { return (int)GetValue(RangeItemCountProperty); }
            internal set { SetValue(RangeItemCountKey, value); }
        }

        /// <summary>
        /// Gets or sets whether this item's design-time order takes precedence over its vertical position when determining the layout order.
        /// </summary>
        [Category("Layout")]
        [Description("Specifies whether this item's design-time order will take precedence over the item's vertical position within the page design when determining the layout order.")]
        public bool UseDesignOrder
        {
            get { return (bool)GetValue(UseDesignOrderProperty); }
            set { SetValue(UseDesignOrderProperty, value); }
        }

        /// <summary>
        /// Gets an object used to set element's background.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to fill the background of this item.")]
        public Brush Background
        {
            // The as-cast yields null when no brush has been set, because the property is
            // registered with a null default.
            get { return GetValue(BackgroundProperty) as Brush; }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets an object used to paint the element border.
        /// </summary>
        [Category("Appearance")]
        [Description("The brush used to paint the border of this item.")]
        public Brush BorderBrush
        {
            get { return GetValue(BorderBrushProperty) as Brush; }
            set { SetValue(BorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets an object that contains the widths of the element borders.
        /// </summary>
        [Category("Appearance")]
        [Description("The thickness of the border around this item.")]
        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the .NET internal name of this item.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string InternalName
        {
            // This is a second handle on FrameworkElement.Name; reading or writing either one
            // affects the other.
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// This follows the ShouldSerialize naming pattern that designers and serializers look for,
        /// and returning false keeps InternalName out of serialized output.
        /// </summary>
        private bool ShouldSerializeInternalName()
        {
            return false;
        }

        /// <summary>
        /// This single shared object marks a DataContext that was never set by the user.
        /// GetDataContext tests for it by reference, and a newly created object can never equal any
        /// user-supplied data.
        /// </summary>
        internal static readonly object DefaultDataContext = new object();

        /// <summary>
        /// The copy constructor uses this to read each property's metadata as registered for
        /// ReportItem rather than for the runtime subclass.
        /// </summary>
        private static readonly System.Type Type = typeof(ReportItem);

        /// <summary>
        /// Identifies the Location dependency property.
        /// </summary>
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(Location), typeof(ReportItem), new PropertyMetadata(new Location(0, MeasureUnit.Document, 0, MeasureUnit.Document)));
        /// <summary>
        /// Identifies the Size dependency property.
        /// </summary>
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(Dimension), typeof(ReportItem), new PropertyMetadata(new Dimension(144, MeasureUnit.Document, 57.599999999999994, MeasureUnit.Document)));

        /// <summary>
        /// The default of -1 remains until ApplyLayout writes a 1-based page number, so -1 means
        /// this item has not been laid out yet.
        /// </summary>
        internal static readonly DependencyPropertyKey PageCurrentKey = DependencyProperty.RegisterReadOnly("PageCurrent", typeof(int), typeof(ReportItem), new PropertyMetadata(-1));

        /// <summary>
        /// Identifies the <see cref="PageCurrent">PageCurrent</see> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageCurrentProperty = PageCurrentKey.DependencyProperty;
        internal static readonly DependencyPropertyKey PageCountKey = DependencyProperty.RegisterReadOnly("PageCount", typeof(int), typeof(ReportItem), new PropertyMetadata(-1));

        /// <summary>
        /// Identifies the <see cref="PageCount">PageCount</see> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = PageCountKey.DependencyProperty;
        internal static readonly DependencyPropertyKey RangeItemCurrentKey = DependencyProperty.RegisterReadOnly("RangeItemCurrent", typeof(int), typeof(ReportItem), new PropertyMetadata(-1));

        /// <summary>
        /// Identifies the <see cref="RangeItemCurrent">RangeItemCurrent</see> dependency property.
        /// </summary>
        public static readonly DependencyProperty RangeItemCurrentProperty = RangeItemCurrentKey.DependencyProperty;
        internal static readonly DependencyPropertyKey RangeItemCountKey = DependencyProperty.RegisterReadOnly("RangeItemCount", typeof(int), typeof(ReportItem), new PropertyMetadata(-1));

        /// <summary>
        /// Identifies the <see cref="RangeItemCount">RangeItemCount</see> dependency property.
        /// </summary>
        public static readonly DependencyProperty RangeItemCountProperty = RangeItemCountKey.DependencyProperty;
        /// <summary>
        /// Identifies the UseDesignOrder dependency property.
        /// </summary>
        public static readonly DependencyProperty UseDesignOrderProperty = DependencyProperty.Register("UseDesignOrder", typeof(bool), typeof(ReportItem), new PropertyMetadata(false));
        /// <summary>
        /// Identifies the <see cref="Background">Background</see> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(ReportItem), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the <see cref="BorderBrush">BorderBrush</see> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(ReportItem), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the <see cref="BorderThickness">BorderThickness</see> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register("BorderThickness", typeof(Thickness), typeof(ReportItem), new PropertyMetadata(new Thickness(0)));

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected ReportItem()
        {
            // Setting DataContext locally stops WPF from inheriting a parent's DataContext into
            // this item, and the sentinel lets GetDataContext tell that nothing real was assigned.
            DataContext = DefaultDataContext;
        }

        internal ReportItem(ReportItem other)
        {
            DataContext = DefaultDataContext;

            // Only values set locally on other are enumerated, and only those whose metadata is
            // FrameworkPropertyMetadata with Inherits true are copied. Properties with plain
            // PropertyMetadata give a null flag and are skipped.
            var it = other.GetLocalValueEnumerator();
            while (it.MoveNext())
            {
                // Because this loop runs after the sentinel is assigned, an inheritable local
                // value on other, such as its DataContext, replaces the sentinel on the copy.
                var inherits = (it.Current.Property.GetMetadata(Type) as FrameworkPropertyMetadata)?.Inherits;
                if (inherits != null && inherits.Value)
                    SetValue(it.Current.Property, other.GetValue(it.Current.Property));
            }

            // The remaining state is copied property by property; values that this list and the
            // loop above both miss stay at their defaults on the copy.
            Name = other.Name;
            Style = other.Style;
            HorizontalAlignment = other.HorizontalAlignment;
            VerticalAlignment = other.VerticalAlignment;
            Margin = other.Margin;
            RenderTransform = other.RenderTransform;
            Effect= other.Effect;
            Location = other.Location;
            Size = other.Size;
            Visibility = other.Visibility;
            // These four go through the internal setters, so the copy starts with the same page
            // and range counters as the source until its own layout pass overwrites them.
            PageCurrent = other.PageCurrent;
            PageCount = other.PageCount;
            RangeItemCurrent = other.RangeItemCurrent;
            RangeItemCount = other.RangeItemCount;
            UseDesignOrder = other.UseDesignOrder;
            Background = other.Background;
            BorderBrush = other.BorderBrush;
            BorderThickness = other.BorderThickness;
        }

        /// <summary>
        /// Subclasses draw themselves into the given rectangle; this base class does no drawing.
        /// </summary>
        internal abstract void Render(Rect size, RenderTargetContext context);

        /// <summary>
        /// By default this does nothing. Subclasses can override it to pull state from another item
        /// when a render context is available.
        /// </summary>
        internal virtual void InitializeFrom(ReportItem target, RenderContext context)
        {
        }

        internal virtual LayoutNode BeginLayout(LayoutNode context)
        {
            // A collapsed item produces no layout node and takes up no space. A Hidden item still
            // gets a node and so still reserves its area.
            if (Visibility == Visibility.Collapsed) return null;
            // Every item that is not collapsed gets a RotatedReportItemLayoutNode tied to this
            // item and the parent node.
            return new RotatedReportItemLayoutNode(this, context);
        }

        /// <summary>
        /// By default nothing happens when the item's layout finishes; overrides can finish work
        /// begun in BeginLayout.
        /// </summary>
        internal virtual void EndLayout(LayoutNode context)
        {
        }

        /// <summary>
        /// Each concrete item supplies its own copy for a render context, typically by way of the
        /// internal copy constructor above.
        /// </summary>
        internal abstract ReportItem CopyFor(RenderContext context);

        internal virtual void ApplyLayout(LayoutPass context)
        {
            // Adding 1 turns the index returned by the pass into a 1-based number, so an index of
            // 0 shows as page 1. The same shift applies to RangeItemCurrent, while the two counts
            // are stored unchanged.
            PageCurrent = context.GetPageIndex(this) + 1;
            PageCount = context.PageCount;
            RangeItemCurrent = context.GetSectionIndex(this) + 1;
            RangeItemCount = context.GetSectionCount(this);
        }

        /// <summary>
        /// Null means the item reports no size of its own content. Overrides return a measured size
        /// when they have one.
        /// </summary>
        internal virtual Size? GetContentSize(Rect availableSize)
        {
            return null;
        }

        internal virtual Rect ComputeBounds(Size availableSize)
        {
            // Values in Document units are read in the report's measure unit, or in WPF points
            // when the report gives none.
            var unit = IxvoTran.Reporting.Wpf.Report.GetMeasureUnit(this) ?? GraphicsUnit.WpfPoint;

            // The cast keeps the raw numbers. Each switch below rescales one axis to WPF points,
            // and a unit that no case lists leaves its value unchanged.
            var location = (Point)Location;
            switch (Location.XUnit)
            {
                // On the X axis both percent kinds take a share of the available width: with a
                // width of 600 and X = 25, the item starts at 150.
                case MeasureUnit.Percent:
                case MeasureUnit.PercentRemainder:
                    location.X = (availableSize.Width * location.X) / 100;
                    break;
                case MeasureUnit.Inch:
                    location.X = GraphicsUnit.Inch.Convert(location.X, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Millimeter:
                    location.X = GraphicsUnit.Millimeter.Convert(location.X, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Point:
                    location.X = GraphicsUnit.Point.Convert(location.X, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Pixel:
                    location.X = GraphicsUnit.Pixel.Convert(location.X, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Document:
                    location.X = unit.Convert(location.X, GraphicsUnit.WpfPoint);
                    break;
            }
            // On the Y axis, Percent and PercentRemainder are not taken as a share of any height.
            // They go through the document unit like Document, so Y = 10 in Percent becomes 10
            // document units.
            switch (Location.YUnit)
            {
                case MeasureUnit.Document:
                case MeasureUnit.Percent:
                case MeasureUnit.PercentRemainder:
                    location.Y = unit.Convert(location.Y, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Inch:
                    location.Y = GraphicsUnit.Inch.Convert(location.Y, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Millimeter:
                    location.Y = GraphicsUnit.Millimeter.Convert(location.Y, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Point:
                    location.Y = GraphicsUnit.Point.Convert(location.Y, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Pixel:
                    location.Y = GraphicsUnit.Pixel.Convert(location.Y, GraphicsUnit.WpfPoint);
                    break;
            }

            // Width can depend on the X computed above, so location has to be resolved before
            // size.
            var size = (Size)Size;
            switch (Size.WidthUnit)
            {
                case MeasureUnit.Percent:
                    size.Width = (availableSize.Width * size.Width) / 100;
                    break;
                // PercentRemainder takes a share of the width left to the right of the item: with
                // an available width of 600, X = 200 and 50, the width is 200. When X lies beyond
                // the available width, the Max clamps the result to 0.
                case MeasureUnit.PercentRemainder:
                    size.Width = System.Math.Max(0, ((availableSize.Width - location.X) * size.Width) / 100);
                    break;
                case MeasureUnit.Document:
                    size.Width = System.Math.Max(0, unit.Convert(size.Width, GraphicsUnit.WpfPoint));
                    break;
                case MeasureUnit.Inch:
                    size.Width = System.Math.Max(0, GraphicsUnit.Inch.Convert(size.Width, GraphicsUnit.WpfPoint));
                    break;
                case MeasureUnit.Millimeter:
                    size.Width = System.Math.Max(0, GraphicsUnit.Millimeter.Convert(size.Width, GraphicsUnit.WpfPoint));
                    break;
                case MeasureUnit.Point:
                    size.Width = System.Math.Max(0, GraphicsUnit.Point.Convert(size.Width, GraphicsUnit.WpfPoint));
                    break;
                case MeasureUnit.Pixel:
                    size.Width = System.Math.Max(0, GraphicsUnit.Pixel.Convert(size.Width, GraphicsUnit.WpfPoint));
                    break;
            }
            // Height is treated like Y, so both percent kinds are read as document units, and
            // unlike width no case clamps the result at zero.
            switch (Size.HeightUnit)
            {
                case MeasureUnit.Document:
                case MeasureUnit.Percent:
                case MeasureUnit.PercentRemainder:
                    size.Height = unit.Convert(size.Height, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Inch:
                    size.Height = GraphicsUnit.Inch.Convert(size.Height, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Millimeter:
                    size.Height = GraphicsUnit.Millimeter.Convert(size.Height, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Point:
                    size.Height = GraphicsUnit.Point.Convert(size.Height, GraphicsUnit.WpfPoint);
                    break;
                case MeasureUnit.Pixel:
                    size.Height = GraphicsUnit.Pixel.Convert(size.Height, GraphicsUnit.WpfPoint);
                    break;
            }

            return new Rect(location, size);
        }

        /// <summary>
        /// Returns the item's own DataContext, which is the default sentinel unless it has been
        /// changed. The render context's value is used when DataContext is null or the sentinel.
        /// </summary>
        internal object GetDataContext(RenderContext e)
        {
            // The != on object compares references, so the sentinel is recognised only as that
            // exact shared instance.
            if (DataContext != null && DataContext != DefaultDataContext) return DataContext;
            return e.DataContext;
        }
    }

}
