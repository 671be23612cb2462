namespace IxvoTran.Reporting.Wpf
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>
    /// Represents a report.
    /// </summary>
    [ContentProperty(nameof(Pages))]
    public class Report : FrameworkElement
    {
        #region Events
        /// <summary>
        /// Occurs when the report content is created.
        /// </summary>
        public event EventHandler ReportRun;

        private EventHandler<QueryDetailsEventArgs> _queryDetails;
        /// <summary>
        /// Occurs when details are queried.
        /// </summary>
        public event EventHandler<QueryDetailsEventArgs> QueryDetails
        {
            // Lock-free subscribe. Delegate.Combine builds a new delegate and leaves prev as it
            // was, and CompareExchange stores it only if the field still holds prev. If another
            // thread changed the field in between, the loop retries on the fresh value, so neither
            // handler is lost.
            add
            {
                EventHandler<QueryDetailsEventArgs> prev;
                EventHandler<QueryDetailsEventArgs> curr = _queryDetails;
                do
                {
                    prev = curr;
                    var next = (EventHandler<QueryDetailsEventArgs>)Delegate.Combine(prev, value);
                    curr = System.Threading.Interlocked.CompareExchange(
                        ref _queryDetails, next, prev);
                }
                while (curr != prev);
            }

            // Lock-free unsubscribe, same retry loop as add. Removing a handler that is not
            // subscribed gives back the same list, so the exchange succeeds on the first pass.
            remove
            {
                EventHandler<QueryDetailsEventArgs> prev;
                EventHandler<QueryDetailsEventArgs> curr = _queryDetails;
                do
                {
                    prev = curr;
                    var next = (EventHandler<QueryDetailsEventArgs>)Delegate.Remove(prev, value);
                    curr = System.Threading.Interlocked.CompareExchange(
                        ref _queryDetails, next, prev);
                }
                while (curr != prev);
            }
        }

        private EventHandler<PrerenderEventArgs> _prerender;
        /// <summary>
        /// Occurs before an item is rendered.
        /// </summary>
        public event EventHandler<PrerenderEventArgs> Prerender
        {
            // Same compare-exchange retry loop as QueryDetails: another thread's add or remove is
            // never overwritten.
            add
            {
                EventHandler<PrerenderEventArgs> prev;
                EventHandler<PrerenderEventArgs> curr = _prerender;
                do
                {
                    prev = curr;
                    var next = (EventHandler<PrerenderEventArgs>)Delegate.Combine(prev, value);
                    curr = System.Threading.Interlocked.CompareExchange(
                        ref _prerender, next, prev);
                }
                while (curr != prev);
            }

            // Same compare-exchange retry loop as QueryDetails: another thread's add or remove is
            // never overwritten.
            remove
            {
                EventHandler<PrerenderEventArgs> prev;
                EventHandler<PrerenderEventArgs> curr = _prerender;
                do
                {
                    prev = curr;
                    var next = (EventHandler<PrerenderEventArgs>)Delegate.Remove(prev, value);
                    curr = System.Threading.Interlocked.CompareExchange(
                        ref _prerender, next, prev);
                }
                while (curr != prev);
            }
        }
        #endregion

        #region Dependency properties

        private static readonly Type s_ownerType = typeof(Report);

        /// <summary>
        /// Identifies the Pages dependency property.
        /// </summary>
        public static readonly DependencyProperty PagesProperty =
            DependencyProperty.Register(
                nameof(Pages),
                typeof(PageCollection),
                s_ownerType,
                new PropertyMetadata(OnPageChanged));

        /// <summary>
        /// Inherited attached property: set once on the report root, it is readable from any item
        /// below it.
        /// </summary>
        internal static readonly DependencyProperty ReportProperty =
            DependencyProperty.RegisterAttached(
                nameof(Report),
                typeof(Report),
                s_ownerType,
                new FrameworkPropertyMetadata(
                    null,     // Default value.
                    FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Swapping the Pages collection unhooks the old pages from the logical tree and drops the
        /// change handler. Later edits to a discarded collection then no longer touch this report.
        /// </summary>
        private static void OnPageChanged(object target, DependencyPropertyChangedEventArgs e)
        {
            Report report = target as Report;

            if (e.OldValue != null)
            {
                PageCollection oldPages = e.OldValue as PageCollection;

                foreach (Page old in oldPages)
                    report.RemoveLogicalChild(old);

                oldPages.CollectionChanged -= report.OnPageCollectionChanged;
            }

            if (e.NewValue != null)
            {
                PageCollection newPages = e.NewValue as PageCollection;
                foreach (Page page in newPages)
                    report.AddPage(page);

                newPages.CollectionChanged += report.OnPageCollectionChanged;
            }
        }

        /// <summary>
        /// Added pages go through AddPage so they get the same DataContext treatment. Removed pages
        /// only leave the logical tree. A notification that carries neither list, such as Reset,
        /// changes no logical children.
        /// </summary>
        private void OnPageCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (Page page in e.NewItems)
                    AddPage(page);

            if (e.OldItems != null)
                foreach (Page page in e.OldItems)
                    RemoveLogicalChild(page);
        }

        private void AddPage(Page page)
        {
            // A page still holding ReportItem.DefaultDataContext loses that local value, so the
            // DataContext inherited from the report applies to it instead.
            if (page.DataContext == ReportItem.DefaultDataContext)
                page.ClearValue(DataContextProperty);

            AddLogicalChild(page);
        }

        /// <summary>
        /// Gets the report item that has the specified name.
        /// </summary>
        /// <param name="name">The name of item to get.</param>
        /// <returns>
        /// A <see cref="ReportItem"/> where <see cref="Name"/> equals the 
        /// specified name, or null if no such item exists.
        /// </returns>
        public ReportItem FindItem(string name)
        {
            // Pages are searched in collection order. An empty collection returns null.
            foreach (var page in Pages)
            {
                ReportItem found = FindItem(page, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Depth-first, parent before children, in item order. The first match wins, so with
        /// duplicate names the earliest one in page order is returned. A null name matches an item
        /// whose Name is null.
        /// </summary>
        private ReportItem FindItem(ReportItem inside, string name)
        {
            if (inside.Name == name)
                return inside;

            if (inside is ItemWithChildren)
                foreach (ReportItem child in ((ItemWithChildren)inside).Items)
                {
                    ReportItem found = FindItem(child, name);
                    if (found != null)
                        return found;
                }
            return null;
        }

        /// <summary>
        /// Gets the number of logical child elements that belong to this element.
        /// </summary>
        protected override int VisualChildrenCount
        {
            // Pages double as the visual children. This count must stay in step with the index
            // range accepted by GetVisualChild.
            get
            {
                if (Pages == null)
                    return 0;

                return Pages.Count;
            }
        }

        /// <summary>
        /// Returns a child visual at the specified position.
        /// </summary>
        /// <param name="index">The index used to identify the child.</param>
        /// <returns>The specified child.</returns>
        protected override Visual GetVisualChild(int index)
        {
            // With no collection there are no children, matching the zero count above.
            if (Pages == null)
                return null;

            return Pages[index];
        }

        internal static Report GetReport(DependencyObject target)
        {
            return target.GetValue(ReportProperty) as Report;
        }

        internal static void SetReport(DependencyObject target, Report value)
        {
            target.SetValue(ReportProperty, value);
        }

        /// <summary>
        /// Identifies the MeasureUnit dependency property.
        /// </summary>
        public static readonly DependencyProperty MeasureUnitProperty =
            DependencyProperty.RegisterAttached(
                nameof(MeasureUnit),
                typeof(GraphicsUnit),
                s_ownerType,
                new FrameworkPropertyMetadata(
                    GraphicsUnit.WpfPoint,     // Default value.
                    FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Gets or sets the unit to measure dimensions in.
        /// </summary>
        public GraphicsUnit MeasureUnit
        {
            get { return GetMeasureUnit(this); }
            set { SetMeasureUnit(this, value); }
        }

        /// <summary>
        /// Gets the <see cref="MeasureUnit"/> property from the specified object.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>The current value of <see cref="MeasureUnit"/>.</returns>
        public static GraphicsUnit GetMeasureUnit(DependencyObject target)
        {
            return (GraphicsUnit)target.GetValue(MeasureUnitProperty);
        }

        /// <summary>
        /// Sets the <see cref="MeasureUnit"/> property to the specified value.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        public static void SetMeasureUnit(DependencyObject target, GraphicsUnit value)
        {
            target.SetValue(MeasureUnitProperty, value);
        }

        /// <summary>
        /// Identifies the FontFamily dependency property.
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty =
            DependencyProperty.RegisterAttached(
                nameof(FontFamily),
                typeof(FontFamily),
                s_ownerType,
                new FrameworkPropertyMetadata(
                    new FontFamily("Segoe UI"),     // Default value.
                    FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Gets or sets the font family for elements in this report.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return GetFontFamily(this); }
            set { SetFontFamily(this, value); }
        }

        /// <summary>
        /// Gets the <see cref="FontFamily"/> property from the specified object.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>The current value of <see cref="FontFamily"/>.</returns>
        public static FontFamily GetFontFamily(DependencyObject target)
        {
            // A value that is not a FontFamily comes back as null.
            return target.GetValue(FontFamilyProperty) as FontFamily;
        }

        /// <summary>
        /// Sets the <see cref="FontFamily"/> property to the specified value.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        public static void SetFontFamily(DependencyObject target, FontFamily value)
        {
            target.SetValue(FontFamilyProperty, value);
        }

        /// <summary>
        /// Identifies the FontSize dependency property.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.RegisterAttached(
                nameof(FontSize),
                typeof(double),
                s_ownerType,
                new FrameworkPropertyMetadata(
                    10.0,     // Default value.
                    FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Gets or sets the font size for elements in this report.
        /// </summary>
        public double FontSize
        {
            get { return GetFontSize(this); }
            set { SetFontSize(this, value); }
        }

        /// <summary>
        /// Gets the <see cref="FontSize"/> property from the specified object.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>The current value of <see cref="FontSize"/>.</returns>
        public static double GetFontSize(DependencyObject target)
        {
            return (double)target.GetValue(FontSizeProperty);
        }

        /// <summary>
        /// Sets the <see cref="FontSize"/> property to the specified value.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        public static void SetFontSize(DependencyObject target, double value)
        {
            target.SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// Identifies the FontWeight dependency property.
        /// </summary>
        public static readonly DependencyProperty FontWeightProperty =
            DependencyProperty.RegisterAttached(
                nameof(FontWeight),
                typeof(FontWeight),
                s_ownerType,
                new FrameworkPropertyMetadata(
                    FontWeights.Normal,     // Default value.
                    FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Gets or sets the font weight for elements in this report.
        /// </summary>
        public FontWeight FontWeight
        {
            get { return GetFontWeight(this); }
            set { SetFontWeight(this, value); }
        }

        /// <summary>
        /// Gets the <see cref="FontWeight"/> property from the specified object.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>The current value of <see cref="FontWeight"/>.</returns>
        public static FontWeight GetFontWeight(DependencyObject target)
        {
            return (FontWeight)target.GetValue(FontWeightProperty);
        }

        /// <summary>
        /// Sets the <see cref="FontWeight"/> property to the specified value.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        public static void SetFontWeight(DependencyObject target, FontWeight value)
        {
            target.SetValue(FontWeightProperty, value);
        }

        /// <summary>
        /// Identifies the FontStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty FontStyleProperty =
            DependencyProperty.RegisterAttached(
                nameof(FontStyle),
                typeof(FontStyle),
                s_ownerType,
                new FrameworkPropertyMetadata(
                    FontStyles.Normal,     // Default value.
                    FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Gets or sets the font style for elements in this report.
        /// </summary>
        public FontStyle FontStyle
        {
            get { return GetFontStyle(this); }
            set { SetFontStyle(this, value); }
        }

        /// <summary>
        /// Gets the <see cref="FontStyle"/> property from the specified object.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>The current value of <see cref="FontStyle"/>.</returns>
        public static FontStyle GetFontStyle(DependencyObject target)
        {
            return (FontStyle)target.GetValue(FontStyleProperty);
        }

        /// <summary>
        /// Sets the <see cref="FontStyle"/> property to the specified value.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        public static void SetFontStyle(DependencyObject target, FontStyle value)
        {
            target.SetValue(FontStyleProperty, value);
        }

        /// <summary>
        /// Identifies the CultureInfo dependency property.
        /// </summary>
        public static readonly DependencyProperty CultureInfoProperty =
            DependencyProperty.Register(
                nameof(CultureInfo),
                typeof(CultureInfo),
                s_ownerType,
                new PropertyMetadata(CultureInfo.InvariantCulture));

        /// <summary>
        /// Gets or sets the culture information that formats produced by 
        /// expressions are based on.
        /// </summary>
        public CultureInfo CultureInfo
        {
            get { return (CultureInfo)GetValue(CultureInfoProperty); }
            set { SetValue(CultureInfoProperty, value); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public Report()
        {
            // Gives the report a non-null DataContext, which pages without their own value
            // inherit.
            DataContext = new object();

            Pages = new PageCollection();

            _parameters = new List<ReportParameter>();

            // ReportProperty is inherited, so once the report points at itself every descendant
            // can reach it through GetReport.
            Report.SetReport(this, this);

            // Stores the unit as a local value on the report, although it equals the registered
            // default.
            MeasureUnit = GraphicsUnit.WpfPoint;
        }
        #endregion

        #region State
        /// <summary>
        /// Null until Run is called; IsRun and Layout depend on this.
        /// </summary>
        private IList<Page> _rendered;

        /// <summary>
        /// Reads a report template from a XAML file stored on disk.
        /// </summary>
        /// <param name="filePath">Path of the XAML file with report template.
        /// </param>
        /// <param name="key">
        /// The key of the report template in the object dictionary.
        /// If this parameter is null, then the root object in the object tree
        /// is returned. The root object is expected to be a report instance or
        /// a resource dictionary that contains report instances.
        /// </param>
        /// <returns>
        /// A report instance, or null if the object extracted
        /// from the specified location is not a report.
        /// </returns>
        public static Report FromFile(string filePath, string key)
        {
            // The using block closes the file once parsing finishes, even when FromStream throws.
            using (var stream = File.OpenRead(filePath))
                return FromStream(stream, key);
        }

        /// <summary>
        /// Reads a report template from a resource dictionary 
        /// stored in a XAML file on disk.
        /// </summary>
        /// <param name="uri">Uri of the XAML file with report template.
        /// </param>
        /// <param name="key">
        /// The key of the report template in the object dictionary.
        /// If this parameter is null, then the root object in the object tree
        /// is returned. The root object is expected to be a report instance or
        /// a resource dictionary that contains report instances.
        /// </param>
        /// <returns>
        /// A report instance, or null if the object extracted
        /// from the specified location is not a report.
        /// </returns>
        public static Report FromDictionary(Uri uri, string key)
        {
            // A ResourceDictionary root is looked up by key. Any other root that is not a Report
            // gives null, and so does a dictionary entry that is not a Report.
            object content = Application.LoadComponent(uri);

            if (content is ResourceDictionary)
                return (content as ResourceDictionary)[key] as Report;

            return content as Report;
        }

        /// <summary>
        /// Reads a report template from a stream.
        /// </summary>
        /// <param name="key">
        /// The key of the report template in the object dictionary.
        /// If this parameter is null, then the root object in the object tree
        /// is returned. The root object is expected to be a report instance or
        /// a resource dictionary that contains report instances.
        /// </param>
        /// <param name="stream">The stream to read from.</param>
        /// <returns>
        /// A report instance, or null if the object extracted
        /// from the specified location is not a report.
        /// </returns>
        public static Report FromStream(Stream stream, string key)
        {
            // The whole XAML object tree is built here. The stream is left open; the caller owns
            // it.
            object content = System.Windows.Markup.XamlReader.Load(stream);

            if (content is ResourceDictionary)
                return (content as ResourceDictionary)[key] as Report;

            return content as Report;
        }

        /// <summary>
        /// Renders report content, using current values from report bindings and datasource.
        /// </summary>
        public void Run()
        {
            // Each run replaces the previous results. IsRun becomes true here, before any page has
            // been rendered.
            _rendered = new List<Page>();

            RenderContext context = new RenderContext(this);
            // Report-level unit, data and font values are pushed as one scope. That scope is
            // popped once every page has been rendered.
            context.PushScope();
            context.MeasureUnit = MeasureUnit;

            context.DataContext = DataContext;
            context.FontFamily = FontFamily;
            context.FontSize = FontSize;
            context.FontStyle = FontStyle;
            context.FontWeight = FontWeight;

            foreach (Page p in Pages)
            {
                // Rendered pages go to _rendered. Layout reads only that list and never Pages.
                Page rendered = p.CopyFor(context) as Page;
                // Each rendered page gets the report's DataContext as a local value.
                rendered.DataContext = DataContext;

                _rendered.Add(rendered);
            }

            context.PopScope();

            // Raised only after all pages have been rendered and the scope has been popped.
            OnReportRun(EventArgs.Empty);
        }

        /// <summary>
        /// Applies page layout and splits the content into pages.
        /// </summary>
        /// <param name="paperSize">The paper size to layout on.</param>
        /// <param name="margin">The margin size to leave unfilled.</param>
        /// <param name="defaultOrientation">The page orientation.</param>
        /// <returns>Layout information for the report.</returns>
        public ReportLayout Layout(
            Size paperSize, 
            Thickness margin,
            PageOrientation defaultOrientation)
        {
            // Layout works only on the output of Run.
            if (_rendered == null)
                throw new InvalidOperationException("Call Run() first.");

            // Every rendered page adds its layout under one shared ReportNode root, in page order.
            LayoutNode areaProvider = GetPageAreaProvider(margin, defaultOrientation);

            ReportLayout layout = new ReportLayout(this, areaProvider);
            // A fresh LayoutContext per call, so one Run can be laid out several times, for
            // example for different paper sizes.
            LayoutContext context = new LayoutContext();
            layout.LayoutPages(paperSize, context);

            return layout;
        }

        private LayoutNode GetPageAreaProvider(
            Thickness paperMargin, 
            PageOrientation defaultOrientation)
        {
            ReportNode provider = new ReportNode(this);

            foreach (Page p in _rendered)
                p.CreateLayout(provider, paperMargin, defaultOrientation);

            return provider;
        }

        /// <summary>
        /// dataskip becomes the event sender and dataentry travels inside the args. Whatever the
        /// handlers leave in Details is returned.
        /// </summary>
        internal IEnumerable GetEnumerableContext(object dataskip, object dataentry)
        {
            QueryDetailsEventArgs args = new QueryDetailsEventArgs(dataentry);
            this.OnQueryDetails(dataskip, args);

            return args.Details;
        }

        /// <summary>
        /// All handlers share one args object, so each sees the RootVisual and SkipRender left by
        /// the previous one. replace always receives the final RootVisual, even when nobody changed
        /// it. The method returns false only when SkipRender ends up set.
        /// </summary>
        internal bool TryPrerender(ReportItem sender, UIElement root, Size size, out UIElement replace)
        {
            PrerenderEventArgs args = new PrerenderEventArgs()
            {
                Item = sender,
                RootVisual = root,
                Size = size
            };

            OnPrerender(sender, args);

            replace = args.RootVisual;

            return !args.SkipRender;
        }
        #endregion

        #region Event Firing
        /// <summary>
        /// Raised when details are queried.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Additional event details.</param>
        protected virtual void OnQueryDetails(object sender, QueryDetailsEventArgs e)
        {
            // The caller's sender is passed through unchanged.
            if (_queryDetails != null)
                _queryDetails(sender, e);
        }

        /// <summary>
        /// Raises the <see cref="Prerender"/> event.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Additional event details.</param>
        protected virtual void OnPrerender(object sender, PrerenderEventArgs e)
        {
            // The sender argument is not forwarded; handlers always receive the report as sender.
            if (_prerender != null)
                _prerender(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ReportRun"/> event.
        /// </summary>
        /// <param name="args">
        /// A <see cref="EventArgs"/> instance containing information about the event.
        /// </param>
        protected virtual void OnReportRun(EventArgs args)
        {
            if (ReportRun != null)
                ReportRun(this, args);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the collection of pages in this report.
        /// </summary>
        public PageCollection Pages
        {
            get
            {
                // Null if Pages was explicitly set to null; VisualChildrenCount and GetVisualChild
                // allow for that.
                return GetValue(PagesProperty) as PageCollection;
            }

            set
            {
                SetValue(PagesProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the report is run.
        /// </summary>
        public bool IsRun
        {
            get { return _rendered != null; }
        }

        /// <summary>
        /// Created once in the constructor. Parameters hands out this same list, so callers add and
        /// remove entries on it directly.
        /// </summary>
        private List<ReportParameter> _parameters;

        /// <summary>
        /// Gets the report parameters.
        /// </summary>
        public List<ReportParameter> Parameters
        {
            get { return _parameters; }
        }
        #endregion
    }
}
