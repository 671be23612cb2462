/*
 * Displays a document's diagram pages stacked one below another inside a Repeater, with this
 * control acting as the repeater's item source. The repeater asks it for the page count, each
 * page's size at the current zoom, and a DiagramView for each page. The control listens to the
 * page collection and to each page's property changes, so it can reset the repeater, raise
 * ScrollRangeChanged or refresh the title label. A navigation bar and a title label sit in the
 * repeater's scrollbar area, and the label can be swapped for a text box to rename the first
 * visible page. View settings are kept in fields, pushed to the views already shown, and copied
 * into each new view when it is created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using IxvoTran.Common.WinForms;
using IxvoTran.Geometry;
using IxvoTran.Drawing;
using System.Collections.Specialized;
using IxvoTran.Diagramming.Components;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Represents a control that displays the pages of a DiagramDocument.
	/// </summary>
	[Description("Represents a view that displays the pages of a DiagramDocument."), ToolboxBitmap(typeof(PagedDiagramView), "PagedDiagramView"),
	DefaultProperty("Document")]
	public class PagedDiagramView : Control, RepeaterSource, IZoomTarget
	{
		/// <summary>
		/// Initializes new instance of the <b>PagedDiagramView</b> class.
		/// </summary>
		public PagedDiagramView()
			: base()
		{
            // Optimized double buffering paints through an off-screen buffer, which reduces
            // flicker while pages are redrawn.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // The control starts with a one-page document so that _document is never null.
            // Assigning it through the property hooks the page's events, although the repeater has
            // no items source yet at this point.
            DiagramDocument document = new DiagramDocument();
			DiagramPage page = new DiagramPage();
			page.Title = "First";
			document.Pages.Add(page);
            Document = document;

            repeater.Dock = DockStyle.Fill;
            // From here on the repeater pulls counts, sizes and page views from this control
            // through the explicit RepeaterSource members.
            repeater.ItemsSource = this;
            repeater.Scroll += new EventHandler(repeater_Scroll);
            // The navigation bar and title label are sized from the scrollbar height, so changes
            // to that height are tracked.
            repeater.HScrollBar.SizeChanged += new EventHandler(HScrollBar_SizeChanged);
            Controls.Add(repeater);

            // The cached height lets HScrollBar_SizeChanged skip size changes that leave the
            // height the same.
            vscrollHeight = repeater.HScrollBar.Height;

            navBar.Height = repeater.HScrollBar.Height;
            // Buttons are square, so the width is the height times the button count. For example,
            // a 17 px height with 4 buttons gives a width of 68 px.
            navBar.Width = navBar.Height * navBar.ButtonCount();
            repeater.NavigationBar = navBar;


            navBar.NavigateFirst += new EventHandler(navBar_NavigateFirst);
            navBar.NavigatePrevious += new EventHandler(navBar_NavigatePrevious);
            navBar.NavigateNext += new EventHandler(navBar_NavigateNext);
            navBar.NavigateLast += new EventHandler(navBar_NavigateLast);
            navBar.AddClicked += new EventHandler(navBar_AddClicked);
            navBar.RemoveClicked += new EventHandler(navBar_RemoveClicked);

            titleBar.Height = repeater.HScrollBar.Height;
            titleBar.Width = 120;
            titleBar.Font = new Font(Font.Name, 8);
            titleBar.Text = page.Title;
            titleBar.DoubleClick += new EventHandler(titleBar_DoubleClick);

            repeater.TitleBar = titleBar;

            // When the rename text box loses focus, the edit is committed (see editor_LostFocus).
            editor.LostFocus += new EventHandler(editor_LostFocus);
		}

        /// <summary>
        /// SizeChanged also fires for width-only changes; comparing against the cached height means
        /// only a height change resizes the bar and the label.
        /// </summary>
        private void HScrollBar_SizeChanged(object sender, EventArgs e)
        {
            if (vscrollHeight != repeater.HScrollBar.Height)
            {
                vscrollHeight = repeater.HScrollBar.Height;
                int height = repeater.HScrollBar.Height;
                navBar.Size = new Size(height*navBar.ButtonCount(), height);
                titleBar.Height = repeater.HScrollBar.Height;
            }
        }

        #region publics

        /// <summary>
        /// Represents the document displayed by the control.
        /// </summary>	
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public DiagramDocument Document
		{
			get { return _document; }
			set 
			{ 
				// Assigning the same instance returns early, so handlers are not detached and
				// reattached and the repeater is not reset.
				if (_document == value)
					return;

				// A null value is rejected so that _document stays non-null. The RepeaterSource
				// members and the navigation handlers dereference it without checks.
				if (value == null)
					throw new ArgumentNullException("Document is null");

                // Handlers are detached from the old collection and from every old page; otherwise
                // those pages would keep raising ScrollRangeChanged and title refreshes for this
                // view.
                if (_document != null)
                {
                    _document.Pages.CollectionChanged -= Pages_CollectionChanged;
                    foreach (DiagramPage page in _document.Pages)
                        page.PropertyChanged -= new PropertyChangedEventHandler(page_PropertyChanged);
                }

                _document = value;

                if (_document != null)
                {
                    _document.Pages.CollectionChanged += Pages_CollectionChanged;
                    foreach (DiagramPage page in _document.Pages)
                        page.PropertyChanged += new PropertyChangedEventHandler(page_PropertyChanged);
                }

                // Resetting the repeater drops the old page views. scrolledTo then shows the title
                // of the new document's first visible page.
                repeater.Reset();
                scrolledTo();
            }
		}
        
        /// <summary>
        /// Represents the zoom factor used to scale up or down the diagram pages.
        /// </summary>
        [Category("Appearance"), DefaultValue(100f), 
        Description("Specifies the zoom factor used to scale up or down the diagram pages.")] 
		public float ZoomFactor
		{
			get { return _zoom; }
			set 
			{
				// The check runs on the raw value, so an out-of-range value that clamps to the
				// current zoom still re-raises the events below.
				if (_zoom == value)
					return;

				_zoom = value;

                // The zoom is kept between 1 and 1500 percent. For example, 0.5 becomes 1 and 2000
                // becomes 1500.
                if (_zoom < 1f)
                    _zoom = 1f;
                else if (_zoom > 1500f)
                    _zoom = 1500f;

				// Page sizes from ScrollRange and MeasureControl scale with the zoom, so listeners
				// of the RepeaterSource ScrollRangeChanged event are told before the views are
				// updated.
				if (ScrollRangeChanged != null)
					ScrollRangeChanged(this, EventArgs.Empty);

                // Only views the repeater currently holds are updated; views created later get the
                // zoom in CreateControl. The cast holds because CreateControl only returns
                // DiagramView instances.
                foreach (Control c in repeater.VisibleControls)
                    ((DiagramView)c).ZoomFactor = _zoom;

                OnZoomLevelChanged(EventArgs.Empty);
			}
		}

        [Category("Layout")]
        [DefaultValue(0f)]
		public float ScrollX
        {
            get { return repeater.ScrollX; }
            // The value is capped at the total scroll width and then truncated to int. For
            // example, 350.7 with a range width of 300 becomes 300.
            set { value = Math.Min(((RepeaterSource)this).ScrollRange.Width, value); repeater.ScrollX = (int)value; }
        }

        [Category("Layout")]
        [DefaultValue(0f)]
        public float ScrollY
		{
            get { return repeater.ScrollY; }
            // This works the same way as ScrollX, using the summed page height as the upper bound.
            set { value = Math.Min( ((RepeaterSource)this).ScrollRange.Height, value); repeater.ScrollY = (int)value; }
		}

        /// <summary>
        /// Specifies the distance between page edges.
        /// </summary>
        [Category("Layout"), DefaultValue(20), 
        Description("Specifies the distance between page edges.")]
        public int PageSpacing
        {
            get { return repeater.Spacing; }
            set { repeater.Spacing = value; }
        }

        protected override void OnPaddingChanged(EventArgs e)
        {
            base.OnPaddingChanged(e);
            // The padding is forwarded so that the margin around the stacked pages follows the
            // control's own Padding.
            repeater.Padding = Padding;
        }

        /// <summary>
        /// Specifies the horizontal alignment of pages.
        /// </summary>
        [Category("Layout"), DefaultValue(typeof(Alignment), "Center"),
        Description("Specifies the horizontal alignment of pages.")]
        public Alignment PageAlignment
        {
            get { return repeater.HorizontalItemAlignment; }
            set { repeater.HorizontalItemAlignment = value; }
        }

        /// <summary>
        /// Specifies the color of page borders.
        /// </summary>
        [Category("Appearance"), DefaultValue(typeof(Color), "Black"), 
        Description("Specifies the color of page borders.")]
        public Color PageBorderColor
        {
            get { return borderColor; }
            set
            {
                if (borderColor == value)
                    return;

                // The stored color reaches pages created later through CreateControl; views
                // already visible are updated directly.
                borderColor = value;
                foreach (Control c in repeater.VisibleControls)
                    ((DiagramView)c).BorderColor = borderColor;
            }
        }

        /// <summary>
        /// Specifies the thickness of page borders.
        /// </summary>
        [Category("Appearance"), DefaultValue(0), 
        Description("Specifies the thickness of page borders.")]
        public int PageBorderWidth
        {
            get { return borderWidth; }
            set
            {
                if (borderWidth == value)
                    return;

                // This follows the same pattern as PageBorderColor: the value is stored for new
                // views and pushed to visible ones.
                borderWidth = value;
                foreach (Control c in repeater.VisibleControls)
                    ((DiagramView)c).BorderWidth = borderWidth;
            }
        }

        /// <summary>
        /// Specifies whether the navigation bar should display an Add icon.
        /// </summary>
        [Category("Appearance"), DefaultValue(false),
        Description("Specifies whether the navigation bar should display an Add icon.")]
        public bool ShowAddButton
        {
            get { return navBar.ShowAddButton; }
            set 
            { 
                // Showing or hiding a button changes ButtonCount, so the square-button width is
                // recomputed.
                if (navBar.ShowAddButton != value)
                {
                    navBar.ShowAddButton = value;
                    navBar.Width = navBar.Height * navBar.ButtonCount();
                }
            }
        }

        /// <summary>
        /// Specifies whether the navigation bar should display a Remove icon.
        /// </summary>
        [Category("Appearance"), DefaultValue(false),
        Description("Specifies whether the navigation bar should display a Remove icon.")]
        public bool ShowRemoveButton
        {
            get { return navBar.ShowRemoveButton; }
            set
            {
                if (navBar.ShowRemoveButton != value)
                {
                    navBar.ShowRemoveButton = value;
                    navBar.Width = navBar.Height * navBar.ButtonCount();
                }
            }
        }

        /// <summary>
        /// Specifies the color of the Add icon.
        /// </summary>
        [Category("Appearance"), DefaultValue(typeof(Color), "Green"),
        Description("Specifies the color of the Add icon.")]
        public Color AddButtonColor 
        {
            get { return navBar.AddButtonColor; }
            set { navBar.AddButtonColor = value; }
        }

        /// <summary>
        /// Specifies the color of the Remove icon.
        /// </summary>
        [Category("Appearance"), DefaultValue(typeof(Color), "Red"),
        Description("Specifies the color of the Remove icon.")]
        public Color RemoveButtonColor
        {
            get { return navBar.RemoveButtonColor; }
            set { navBar.RemoveButtonColor = value; }
        }
       

        /// <summary>
        /// Specifies the color of navigation icons.
        /// </summary>
        [Category("Appearance"), DefaultValue(typeof(Color), "Black"),
        Description("Specifies the color of navigation icons.")]
        public Color NavigationButtonColor
        {
            get { return navBar.ForeColor; }
            set { navBar.ForeColor = value; }
        }

        /// <summary>
        /// Specifies whether DiagramPage titles can be renamed interactively.
        /// </summary>
        [Category("Behavior"), DefaultValue(true), 
        Description("Specifies whether DiagramPage titles can be renamed interactively.")]
        public bool AllowRenamePages
        {
            get { return _allowRenamePages; }
            set { _allowRenamePages = value; }
        }

        /// <summary>
        /// Print settings.
        /// </summary>
        [Category("Printing"), TypeConverterAttribute(typeof(ExpandableObjectConverter)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Print settings."), Browsable(true)]
        public PrintOptions PrintOptions
        {
            get { return _printOptions; }
        }

        /// <summary>
        /// The designer finds ShouldSerializePrintOptions and ResetPrintOptions by naming
        /// convention; together they decide whether PrintOptions is written and how it is reset.
        /// </summary>
        private bool ShouldSerializePrintOptions()
        {
            return _printOptions.ShouldSerialize();
        }

        private void ResetPrintOptions()
        {
            _printOptions.Reset();
        }

        /// <summary>
        /// Occurs when a new DiagramPage is being added to the Document via the Add button
        /// of the navigation bar.
        /// </summary>
        public event EventHandler<DiagramPageValidationEventArgs> PageAdding;

        /// <summary>
        /// Occurs after a DiagramPage has been added to the Document via the Add button
        /// of the navigation bar.
        /// </summary>
        public event EventHandler<DiagramPageEventArgs> PageAdded;

        /// <summary>
        /// Occurs when a current DiagramPage is being removed from the Document via the 
        /// Remove button of the navigation bar.
        /// </summary>
        public event EventHandler<DiagramPageValidationEventArgs> PageRemoving;

        /// <summary>
        /// Occurs after a DiagramPage has been removed from the Document via the Remove button
        /// of the navigation bar.
        /// </summary>
        public event EventHandler<DiagramPageEventArgs> PageRemoved;

        /// <summary>
        /// Occurs after a DiagramPage has been renamed interactively.
        /// </summary>
        public event EventHandler<PageRenamedEventArgs> PageRenamed;

        /// <summary>
        /// Prints pages of document controlled by the view.
        /// </summary>
        public void Print()
        {
            // Each call builds a new printer from the current document and the shared PrintOptions
            // instance.
            new DiagramDocumentPrinter() 
            { 
                Document = _document, 
                PrintOptions = PrintOptions
            }.Print();
        }

        /// <summary>
        /// Previews pages of document controlled by the view.
        /// </summary>
        public void PrintPreview()
        {
            new DiagramDocumentPrinter()
            {
                Document = _document,
                PrintOptions = PrintOptions
            }.PrintPreview();
        }

        /// <summary>
        /// This is like PrintPreview, but the caller supplies the form that hosts the preview.
        /// </summary>
        public void PrintPreviewEx(Form previewForm)
        {
            new DiagramDocumentPrinter()
            {
                Document = _document,
                PrintOptions = PrintOptions
            }.PrintPreviewEx(previewForm);
        }
        #endregion

        #region IZoomTarget
        /// <summary>
        /// Specifies whether inplace text editing can be activated by double clicking.
        /// </summary>
        [Category("Inplace text editing"), DefaultValue(false),
        Description("Allows activating inplace editing mode by double clicking.")]
        public bool AllowInplaceEdit 
        {
            get { return allowInplaceEdit; }
            set
            {
                if (allowInplaceEdit == value)
                    return;

                // This follows the same pattern as the other view settings: the value is stored
                // for new views and applied to visible ones.
                allowInplaceEdit = value;
                foreach (Control c in repeater.VisibleControls)
                    ((DiagramView)c).AllowInplaceEdit = allowInplaceEdit;
            }
        }


		/// <summary>
		/// Specifies how the control responds to users actions with the mouse.
		/// </summary>
        [Category("Behavior"), DefaultValue(typeof(Behavior), "LinkShapes"),
        Description("Specifies how the control responds to users actions with the mouse.")]
        public Behavior Behavior
		{
			get { return behavior; }
            set
            {
                if (behavior == value)
                    return;

                // The mouse behavior is applied to each visible page view; pages shown later get
                // it in CreateControl.
                behavior = value;
                foreach (Control c in repeater.VisibleControls)
                    ((DiagramView)c).Behavior = behavior;
            }
        }

        /// <summary>
        /// The repeater creates one item per page in the document.
        /// </summary>
        int RepeaterSource.Count
        {
            get
            {
                return _document.Pages.Count;
            }
        }

        /// <summary>
        /// The width is that of the widest page and the height is the sum of all page heights, in
        /// device pixels at the current zoom; spacing and padding are not added here. For example,
        /// pages of 800x600 and 600x1000 px at 100% give 800x1600, and at zoom 50 they give
        /// 400x800.
        /// </summary>
        Size RepeaterSource.ScrollRange
        {
            get
            {
                int width = 0; 
                int height = 0;

                // Graphics created from this control supply the device resolution that the
                // document-to-device conversion uses.
                using (GdiGraphics g = new GdiGraphics(CreateGraphics()))
                {
                    foreach (DiagramPage page in _document.Pages)
                    {
                        // The transform is reset for each page because each page applies its own
                        // measure unit; without the reset, units and scales would compound across
                        // pages.
                        g.ResetTransform();
                        page.MeasureUnit.ApplyTo(g);

                        // ZoomFactor is a percentage, so 150 becomes a scale of 1.5.
                        float scale = ZoomFactor / 100f;
                        g.ScaleTransform(scale, scale);

                        Rectangle bounds = Utilities.DocToDevice(g, page.Bounds);
                        width = Math.Max(width, bounds.Width);
                        height += bounds.Height;
                    }
                }

                return new Size(width, height);
            }
        }

        /// <summary>
        /// This uses the same conversion as ScrollRange, but for the single page at index i, so
        /// item sizes add up to the reported range.
        /// </summary>
        Size RepeaterSource.MeasureControl(int i)
        {
            DiagramPage page = _document.Pages[i];

            using (GdiGraphics g = new GdiGraphics(CreateGraphics()))
            {
                g.ResetTransform();
                page.MeasureUnit.ApplyTo(g);

                float scale = ZoomFactor / 100f;
                g.ScaleTransform(scale, scale);

                Rectangle bounds = Utilities.DocToDevice(g, page.Bounds);
                return bounds.Size;
            }
        }

        /// <summary>
        /// Builds a view for page i from the current settings. Its scroll origin is the page's
        /// bounds origin, so the view starts at the page's top-left corner. The view's own
        /// scrolling is turned off because the repeater scrolls.
        /// </summary>
        Control RepeaterSource.CreateControl(int i)
        {
            DiagramPage page = _document.Pages[i];

            return new DiagramView(page)
            {
                Behavior = behavior,
                ZoomFactor = ZoomFactor,
                ScrollX = page.Bounds.X,
                ScrollY = page.Bounds.Y,
                AutoScroll = false,
                AllowInplaceEdit = allowInplaceEdit,
                ShowScrollbars = false,
                BorderColor = borderColor,
                BorderWidth = borderWidth
            };
        }

        void RepeaterSource.DisposeControl(Control c, int i)
        {            
        }

        /// <summary>
        /// Subscribers are forwarded to the private ScrollRangeChanged event, which is raised by
        /// ZoomFactor changes and by page Bounds changes.
        /// </summary>
        event EventHandler RepeaterSource.ScrollRangeChanged
        {
            add { this.ScrollRangeChanged += value; }
            remove { this.ScrollRangeChanged -= value; }
        }

        float IZoomTarget.GetZoomLevel()
        {
            return ZoomFactor;
        }

        void IZoomTarget.SetZoomLevel(float zoom)
        {
            // Values below 1 are raised to 1 here, and the ZoomFactor setter clamps the result
            // again to the range 1 to 1500.
            ZoomFactor = Math.Max(zoom, 1);
        }

        void IZoomTarget.SetScrollX(float x)
        {
            ScrollX = x;
        }

        float IZoomTarget.GetScrollX()
        {
            return ScrollX;
        }

        void IZoomTarget.SetScrollY(float y)
        {
            ScrollY = y;
        }

        float IZoomTarget.GetScrollY()
        {
            return ScrollY;
        }

        void IZoomTarget.ScrollTo(float x, float y)
        {
            ((IZoomTarget)this).SetScrollX(x);
            ((IZoomTarget)this).SetScrollY(y);
        }

        /// <summary>
        /// Starts the specified <see cref="ViewAnimation"/>.
        /// </summary>
        public void Animate(ViewAnimation animation)
        {
            // The animation is bound to this control before it starts, so it drives this view.
            animation.DiagramView = this;
            animation.Start();
        }

        event EventHandler IZoomTarget.ZoomLevelChanged
        {
            add { this.zoomLevelChanged += value; }
            remove { this.zoomLevelChanged -= value; }
        }

        private void OnZoomLevelChanged(EventArgs e)
        {
            // This event is raised at the end of the ZoomFactor setter, after clamping, so
            // handlers read the final zoom.
            if (zoomLevelChanged != null)
                zoomLevelChanged(this, e);
        }

        event EventHandler IZoomTarget.ViewChanged
        {
            add { this.viewChanged += value; }
            remove { this.viewChanged -= value; }
        }

        private void OnViewChanged(EventArgs e)
        {
            if (viewChanged != null)
                viewChanged(this, e);
        }

        bool IZoomTarget.IsDrawing
        {
            get { return isDrawing; }
            set { isDrawing = value; }
        }

        #endregion

        #region Events
        private event EventHandler ScrollRangeChanged;
        private event EventHandler zoomLevelChanged;
        private event EventHandler viewChanged;
        #endregion

        #region members
        private void Pages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<DiagramPage> e)
        {
            // Any change to the page list resets the repeater so that counts and sizes are
            // requested again. Handlers are then moved from removed pages to added pages, so that
            // only pages in the document report changes.
            repeater.Reset();

            if (e.OldItems != null)
            {
                foreach (DiagramPage page in e.OldItems)
                    page.PropertyChanged -= new PropertyChangedEventHandler(page_PropertyChanged);
            }
                
            if (e.NewItems != null)
            {
                foreach (DiagramPage page in e.NewItems)
                    page.PropertyChanged += new PropertyChangedEventHandler(page_PropertyChanged);
            }
        }

        private void page_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to Bounds alters a page's size and therefore the scroll range. A change to
            // Title refreshes the label in case the renamed page is the first visible one.
            if (e.PropertyName == "Bounds" && ScrollRangeChanged != null)
                ScrollRangeChanged(this, EventArgs.Empty);

            if (e.PropertyName == "Title")
                scrolledTo();
        }

        protected virtual void OnPageAdding(DiagramPageValidationEventArgs e)
        {
            // Handlers can set Cancel on the validation arguments; navBar_AddClicked checks it
            // after this call returns.
            if (PageAdding != null)
                PageAdding(this, e);
        }

        protected virtual void OnPageAdded(DiagramPageEventArgs e)
        {
            if (PageAdded != null)
                PageAdded(this, e);
        }

        protected virtual void OnPageRemoving(DiagramPageValidationEventArgs e)
        {
            // Handlers can set Cancel here to keep the page; navBar_RemoveClicked checks it after
            // this call returns.
            if (PageRemoving != null)
                PageRemoving(this, e);
        }

        protected virtual void OnPageRemoved(DiagramPageEventArgs e)
        {
            if (PageRemoved != null)
                PageRemoved(this, e);
        }

        protected virtual void OnPageRenamed(PageRenamedEventArgs e)
        {
            // This is raised by editor_LostFocus with the page and its old and new titles.
            if (PageRenamed != null)
                PageRenamed(this, e);
        }

        private void repeater_Scroll(object sender, EventArgs e)
        {
            scrolledTo();
        }
        
        private void scrolledTo()
        {
            // The label follows the first visible page. An index below zero or past the last page
            // leaves the label unchanged.
            int index = repeater.FirstVisibleControl();
            if (index >= 0)
            {
                if (index < _document.Pages.Count)
                {
                    DiagramPage page = _document.Pages[index];
                    titleBar.Text = page.Title;
                }
            }
        }

        /// <summary>
        /// Gets the diagram page currently display by the control.
        /// </summary>
        public DiagramPage CurrentPage
        {
            get
            {
                // The same index rules as scrolledTo apply here, and null is returned when the
                // index is out of range.
                int index = repeater.FirstVisibleControl();
                if (index >= 0)
                {
                    if (index < _document.Pages.Count)
                    {
                        return _document.Pages[index];
                    }
                }

                return null;
            }
        }

        private void titleBar_DoubleClick(object sender, EventArgs e)
        {
            if (AllowRenamePages == false)
                return;

            int index = repeater.FirstVisibleControl();
            if (index >= 0)
            {
                if (index < _document.Pages.Count)
                {
                    // The page is saved here because scrolling could change the first visible page
                    // before the edit is committed.
                    currentPage = _document.Pages[index];

                    // The text box takes the label's size and font so the swap does not shift the
                    // layout. It replaces the label in the repeater until it loses focus.
                    editor.Width = titleBar.Width;
                    editor.Height = titleBar.Height;
                    editor.Font = titleBar.Font;
                    editor.Text = currentPage.Title;
                    repeater.TitleBar = editor;

                    editor.SelectAll();
                    editor.Focus();
                }
            }
        }

        private void editor_LostFocus(object sender, EventArgs e)
        {
            // The empty default only matters when no page was saved, and in that case no event is
            // raised.
            string oldTitle = "";

            if (currentPage != null)
            {
                oldTitle = currentPage.Title;
                // The page title is set before the label is restored. This also raises the page's
                // PropertyChanged, which leads to scrolledTo.
                currentPage.Title = editor.Text;
            }

            titleBar.Text = editor.Text;
            repeater.TitleBar = titleBar;

            if(currentPage != null)
                OnPageRenamed(new PageRenamedEventArgs(currentPage, oldTitle, currentPage.Title));
        }

        private void navBar_NavigateFirst(object sender, EventArgs e)
        {
            // Navigation works with page indices. Keeping the index in range, such as -1 from
            // Previous on the first page, is left to repeater.ScrollTo.
            repeater.ScrollTo(0);
        }

        private void navBar_NavigatePrevious(object sender, EventArgs e)
        {
            repeater.ScrollTo( repeater.FirstVisibleControl() - 1 );
        }

        private void navBar_NavigateNext(object sender, EventArgs e)
        {
            repeater.ScrollTo(repeater.FirstVisibleControl() + 1);
        }

        private void navBar_NavigateLast(object sender, EventArgs e)
        {
            repeater.ScrollTo( _document.Pages.Count - 1 );
        }

        private void navBar_AddClicked(object sender, EventArgs e)
        {
            // The arguments carry a null page because the new page does not exist yet. Cancelling
            // stops before anything is created.
            DiagramPageValidationEventArgs ea = new DiagramPageValidationEventArgs(null);
            OnPageAdding(ea);

            if (ea.Cancel)
                return;

            DiagramPage page = new DiagramPage();
            
            // Picks the lowest free "Page n" title, compared without regard to case. For example,
            // with "Page 1" and "page 2" present it picks "Page 3"; with only "Page 2" it picks
            // "Page 1". The loop ends because there are only finitely many pages.
            for (int i = 1; ; ++i)
            {
                string title = string.Format("Page {0}", i);
                if (_document.Pages.FirstOrDefault( (p) => 
                        title.Equals(p.Title, StringComparison.InvariantCultureIgnoreCase)) == null)
                { 
                    page.Title = title;
                    break;
                }
            }
            
            // Adding the page raises the collection change, which resets the repeater and hooks
            // the page; only then is the new last page scrolled into view.
            _document.Pages.Add(page);
            repeater.ScrollTo(_document.Pages.Count - 1);

            OnPageAdded(new DiagramPageEventArgs(page));
        }

        private void navBar_RemoveClicked(object sender, EventArgs e)
        {
            // The page to remove is the first visible one, and PageRemoving can cancel the
            // removal. The collection change that follows resets the repeater and unhooks the
            // page.
            int index = repeater.FirstVisibleControl();
            if (index >= 0)
            {
                if (index < _document.Pages.Count)
                {
                    DiagramPage page = _document.Pages[index];

                    DiagramPageValidationEventArgs ea = new DiagramPageValidationEventArgs(page);
                    OnPageRemoving(ea);
                    
                    if (ea.Cancel)
                        return;

                    _document.Pages.Remove(page);

                    OnPageRemoved(new DiagramPageEventArgs(page));
                }
            }       
        }
        #endregion

        #region fields
        /// <summary>
        /// These defaults match the DefaultValue attributes on the corresponding properties.
        /// </summary>
        private bool allowInplaceEdit = false;
        private Behavior behavior = Behavior.LinkShapes;
        private float _zoom = 100;

        private Color borderColor = Color.Black;
        private int borderWidth = 0;

        /// <summary>
        /// Spacing 20 matches PageSpacing's DefaultValue of 20.
        /// </summary>
        private Repeater repeater = new Repeater()
        {
            Spacing = 20,
            Padding = new Padding(20)
        };
        private NavigationBar navBar = new NavigationBar();
        private Label titleBar = new Label();
        private TextBox editor = new TextBox();
        private bool _allowRenamePages = true;

        /// <summary>
        /// This holds the last seen scrollbar height, which HScrollBar_SizeChanged compares
        /// against.
        /// </summary>
        private int vscrollHeight;
        private bool isDrawing;
        private DiagramDocument _document;
        /// <summary>
        /// This is the page being renamed: it is set on a title double click and read when the
        /// editor loses focus.
        /// </summary>
        private DiagramPage currentPage;
        private PrintOptions _printOptions = new PrintOptions();
#endregion
    }
}
