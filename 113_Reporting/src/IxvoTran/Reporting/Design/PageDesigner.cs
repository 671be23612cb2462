/*
 * Design-time support for a report page made of a content section, with an optional header section
 * above it and an optional footer section below it; each section draws and hit-tests through its
 * own PageSectionDesigner. Header and footer are reached through the page component's "Header" and
 * "Footer" properties by property descriptor, and edits go through designer transactions and the
 * component-change service. Layout stacks the three sections vertically, each below a title strip
 * of HeaderSize. It runs again when a section's geometry or expansion changes, when the zoom or
 * view changes, and after loading. Verbs add or remove the header and footer and build a DataRange
 * from a data source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using IxvoTran.Reporting;
using WinForms = System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxvoTran.Reporting.Design
{
    /// <summary>
    /// Designs Report Page objects.
    /// 
    /// The outline of the report page may consist of a page header, a page content 
    /// and a page footer.
    /// </summary>
    internal class PageDesigner : PageSectionDesigner
	{
        /// <summary>
        /// Kept so their Checked state can be refreshed whenever a header or footer is assigned or
        /// removed.
        /// </summary>
        DesignerVerb pageHeaderVerb;
        DesignerVerb pageFooterVerb;
        DesignerVerb createDataRangeVerb;

        /// <summary>
        /// Re-entrancy guard. Layout writes section bounds, which raise component-changed events
        /// that call Layout again; while this is set, those nested calls return SizeF.Empty at
        /// once.
        /// </summary>
        bool layouting;

        /// <summary>
        /// Vertical offset of the content section without its title strip; BoundingBox adds
        /// HeaderSize to it.
        /// </summary>
        float position;
        /// <summary>
        /// Design-time content size in report units; it is rescaled when the report's MeasureUnit
        /// changes.
        /// </summary>
        SizeF contentSize;

        public PageDesigner()
            : base()
        {
            Title = "Page contents";
            IncludeName = true;

            position = 0;
            contentSize = new SizeF(210, 297);

            layouting = false;
        }

		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties (properties);
            
			// Exposes the designer-owned Position and ContentSize in the component's property set.
			// ContentSize goes in under the key ContentSize_Design, so it does not overwrite an
			// entry keyed ContentSize.
			properties["Position"] = TypeDescriptor.CreateProperty(
                GetType(), "Position", typeof(float));

            properties["ContentSize_Design"] = TypeDescriptor.CreateProperty(
                GetType(), "ContentSize", typeof(SizeF));
        }
        
        public override void Initialize(IComponent component)
        {
            // Section designers are not wired here. Layout returns early while the host is
            // loading, so positioning waits for OnLoadComplete.
            base.Initialize(component);

            createDataRangeVerb = new DesignerVerb(
                "&Create DataRange from Data Source...",
                new EventHandler(OnCreateDataRangeFromDataSource),
                MenuCommands.CreateDataRange);
            createDataRangeVerb.Properties["Image"] = Resources.DataSource;
            createDataRangeVerb.Description = "Automate the creation of a DataRange from an existing data source.";
            Verbs.Add(createDataRangeVerb);

            pageHeaderVerb = new DesignerVerb(
                "&Header",
				new EventHandler(OnPageHeaderVerb),
                MenuCommands.PageHeader);
            pageHeaderVerb.Properties["Image"] = Resources.Header;
            pageHeaderVerb.Description = "Add or remove the page header.";
            pageHeaderVerb.Visible = false;
            Verbs.Add(pageHeaderVerb);

            pageFooterVerb = new DesignerVerb(
                "&Footer",
				new EventHandler(OnPageFooterVerb),
                MenuCommands.PageFooter);
            pageFooterVerb.Properties["Image"] = Resources.Footer;
            pageFooterVerb.Description = "Add or remove the page footer.";
            pageFooterVerb.Visible = false;
            Verbs.Add(pageFooterVerb);

            // subscribe for tracking the removal of header/footer
            if (ComponentChangeService != null)
            {
                ComponentChangeService.ComponentRemoved +=
                    new ComponentEventHandler(OnComponentRemoved);
            }
            // re-layout the page after load completes
            if (DesignerHost != null)
                DesignerHost.LoadComplete += new EventHandler(OnLoadComplete);
        }

        /// <summary>
        /// Subscribed in OnLoadComplete; a new view needs the sections placed again.
        /// </summary>
        void OnViewCreated(object sender, EventArgs e)
        {
            Layout(null);
        }

        /// <summary>
        /// Runs once, because it unsubscribes itself first. Attaching gives the section designers
        /// their titles and HeaderMoving handlers before any layout. Layout(null) then stacks the
        /// sections without touching widths. Layout(Component) gives header and footer the content
        /// width and trims the header's height so it meets the content's title strip.
        /// </summary>
        void OnLoadComplete(object sender, EventArgs e)
        {
            if (DesignerHost != null)
                DesignerHost.LoadComplete -= new EventHandler(OnLoadComplete);

            AttachPageHeader();
            AttachPageFooter();

            pageHeaderVerb.Checked = GetHeader() != null;
            pageFooterVerb.Checked = GetFooter() != null;

            if (NotifyService != null)
            {
                NotifyService.ZoomFactorChanged += new EventHandler(OnZoomFactorChanged);
                NotifyService.ViewCreated += new EventHandler(OnViewCreated);
            }

            Layout(null);
            Layout(Component);
        }

        protected override void Dispose(bool disposing)
        {
            // Removes every subscription made in Initialize and OnLoadComplete; LoadComplete may
            // already be gone if loading finished.
            if (disposing)
            {
                // cancel the load completed subscription if the check doesn't occur
                if (DesignerHost != null)
                    DesignerHost.LoadComplete -= new EventHandler(OnLoadComplete);

                // cancel the component removed subscription
                if (ComponentChangeService != null)
                    ComponentChangeService.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);

                if (NotifyService != null)
                {
                    NotifyService.ViewCreated -= new EventHandler(OnViewCreated);
                    NotifyService.ZoomFactorChanged -= new EventHandler(OnZoomFactorChanged);
                }

                // cancel header/footer handlers
                DetachPageHeader();
                // Both detach methods only remove HeaderMoving handlers and do nothing when the
                // section has no designer.
                DetachPageFooter();
            }
            base.Dispose (disposing);
        }

        /// <summary>
        /// Computes the total size of the page, including header and footer.
        /// </summary>
        public SizeF GetTotalSize()
        {
            // Union of the content box with the header and footer boxes, if those exist.
            RectangleF bbox = BoundingBox;

            PageSectionDesigner headerDesigner = GetHeaderDesigner();
            if (headerDesigner != null)
                bbox = RectangleF.Union(bbox, headerDesigner.BoundingBox);

            PageSectionDesigner footerDesigner = GetFooterDesigner();
            if (footerDesigner != null)
                bbox = RectangleF.Union(bbox, footerDesigner.BoundingBox);
            
            // The size is measured from the origin. For example, a union at X 5 with Width 100
            // becomes X 0 with Width 105, and the same applies to Y and Height.
            if (bbox.X != 0)
            {
                bbox.Width = bbox.Right;
                bbox.X = 0;
            }

            if (bbox.Y != 0)
            {
                bbox.Height = bbox.Bottom;
                bbox.Y = 0;
            }

            return bbox.Size;
        }

        /// <summary>
        /// Re-computes the positions of the header, content and footer.
        /// </summary>
        public SizeF Layout(IComponent changed)
        {
            // With ignoreWidth false, the width of the changed section is copied to every section.
            return Layout(changed, false);
        }

        /// <summary>
        /// Stacks header, content and footer from top to bottom. When changed is given, its
        /// BoundingBox and HeaderSize are read by descriptor, and the section just above it is
        /// trimmed to end where changed's title strip starts. Unless ignoreWidth is set, every
        /// section also takes changed's width. The result is the widest width and the total height.
        /// It returns SizeF.Empty when skipped: during loading, on re-entry, when a property is
        /// missing, or when changed is not one of the three sections.
        /// </summary>
        public SizeF Layout(IComponent changed, bool ignoreWidth)
        {
            // avoid infinite looping if Layout is called
            // while it's parent call is still executing
            if (DesignerHost == null || DesignerHost.Loading)
                return SizeF.Empty;

            if (layouting)
                return SizeF.Empty;

            layouting = true;

            // Fixed order header, content, footer. Absent sections stay in the list as null
            // entries, so the content is always at index 1.
            List<IComponent> components = new List<IComponent>(new IComponent[] {
                GetHeader(),
                Component,
                GetFooter()
            });

            RectangleF changedBbox = RectangleF.Empty;
            float changedHeaderSize = 0;
            if (changed != null)
            {
                PropertyDescriptor boundingBoxProp = GetProperty(changed, "BoundingBox");
                if (boundingBoxProp == null)
                {
                    // Every early exit after the guard is set must clear it again, or all later
                    // Layout calls would return at once.
                    layouting = false;
                    return SizeF.Empty;
                }
                changedBbox = (RectangleF)boundingBoxProp.GetValue(changed);

                PropertyDescriptor headerSizeProp = GetProperty(changed, "HeaderSize");
                if (headerSizeProp == null)
                {
                    layouting = false;
                    return SizeF.Empty;
                }
                changedHeaderSize = (float)headerSizeProp.GetValue(changed);
            }

            // detect changed
            int changedIndex = -1;
            if (changed != null)
            {
                // A component that is not one of the three sections is not laid out.
                changedIndex = components.IndexOf(changed);
                if (changedIndex == -1)
                {
                    layouting = false;
                    return SizeF.Empty;
                }
            }

            // change previous height
            if (changedIndex > 0)
            {
                IComponent previous = components[changedIndex - 1];
                PropertyDescriptor prop = GetProperty(previous, "BoundingBox");
                if (prop != null)
                {
                    RectangleF prevBbox = (RectangleF)prop.GetValue(previous);
                    // Example: changed at Y 120 with header size 20, and the previous section at Y
                    // 20. The previous height becomes 120 - 20 - 20 = 80, so it ends at the
                    // changed title strip. A negative result is clamped to 0.
                    prevBbox.Height = changedBbox.Y - changedHeaderSize - prevBbox.Y;
                    if (prevBbox.Height < 0)
                        prevBbox.Height = 0;
                    prop.SetValue(previous, prevBbox);
                }
            }

            // y is the running top edge; maxWidth tracks the widest section for the returned size.
            float y = 0;
            float maxWidth = 0;

            // layout all components
            for (int i = 0; i < components.Count; i++)
            {
                // get header size
                IComponent component = components[i];
                // Components without an Expanded property are skipped and add no height.
                PropertyDescriptor expandedProp = GetProperty(component, "Expanded");
                if (expandedProp != null)
                {
                    bool expanded = (bool)expandedProp.GetValue(component);

                    PropertyDescriptor boundingBoxProp = GetProperty(component, "BoundingBox");
                    if (boundingBoxProp != null)
                    {
                        RectangleF bbox = (RectangleF)boundingBoxProp.GetValue(component);
                        // Every section uses this page designer's HeaderSize. Example with
                        // HeaderSize 20, an expanded header of height 30 and content of height
                        // 200: the header lands at Y 20, the content at Y 70 and the footer at Y
                        // 290.
                        y += HeaderSize;
                        bbox.Y = y;
                        if (!ignoreWidth && changed != null)
                            bbox.Width = changedBbox.Width;
                        maxWidth = Math.Max(maxWidth, bbox.Width);

                        // A collapsed section adds only its title strip.
                        if (expanded)
                            y += bbox.Height;

                        // Report items are placed through Location and Size. Other components get
                        // BoundingBox written only when it differs, so unchanged sections are left
                        // alone.
                        if (component is ReportItem)
                        {
                            (component as ReportItem).Location = new Location(bbox.X, bbox.Y);
                            (component as ReportItem).Size = new Dimension(bbox.Width, bbox.Height);
                        }
                        else
                        {
                            RectangleF old = (RectangleF)boundingBoxProp.GetValue(component);
                            if (!Utilities.SameRectangles(old, bbox))
                            {
                                boundingBoxProp.SetValue(component, bbox);
                            }
                        }
                    }
                }
            }
            
            layouting = false;
            return new SizeF(maxWidth, y);
        }

        internal override void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // Only changes to the three sections, or to the report's MeasureUnit, matter here.
            base.OnComponentChanged (sender, e);

            ArrayList components = new ArrayList(
                new IComponent[]
                {
                    GetHeader(),
                    Component,
                    GetFooter()
                });

            if (components.Contains(e.Component))
            {
                if (e.Member != null)
                {
                    // Geometry or expansion changes start a Layout anchored on that section, so
                    // its width spreads and the section above is trimmed to meet it.
                    if (e.Member.Name == "BoundingBox" || e.Member.Name == "Size" ||
                        e.Member.Name == "Expanded"   || e.Member.Name == "ContentSize")
                    {
                        Layout(e.Component as IComponent);
                    }

                    if (e.Member.Name == "Header" || e.Member.Name == "Footer")
                    {
                        pageHeaderVerb.Checked = GetHeader() != null;
                        pageFooterVerb.Checked = GetFooter() != null;
                    }
                }
            }
            else if (e.Component == Report && e.Member != null &&
                e.Member.Name == "MeasureUnit")
            {
                // Converts the stored size from the old unit to the new one so the page keeps its
                // physical size; the old and new values must be GraphicsUnit or the casts throw.
                contentSize = new SizeF(
                    ConvertHelper.Convert(contentSize.Width, (GraphicsUnit)e.OldValue, (GraphicsUnit)e.NewValue),
                    ConvertHelper.Convert(contentSize.Height, (GraphicsUnit)e.OldValue, (GraphicsUnit)e.NewValue));
                Layout(null);
            }
        }

        private void OnComponentRemoved(object sender, ComponentEventArgs e)
        {
            // Clears the page's reference when a section component is destroyed, so Header or
            // Footer does not keep pointing at it.
            if (e.Component == GetHeader())
            {
                SetHeader(null);
            }
            else if (e.Component == GetFooter())
            {
                SetFooter(null);
            }
        }

        private void OnZoomFactorChanged(object sender, EventArgs e)
        {
            Layout(null);
        }

        /// <summary>
        /// Adding or removing happens in one designer transaction, so it undoes as a single step.
        /// </summary>
        private void OnPageHeaderVerb(object sender, EventArgs e)
        {
            IDesignerHost host = (IDesignerHost)DesignerHost;
            if (host == null)
                return;

            if (host.RootComponent == null)
                return;

            using (DesignerTransaction t = host.CreateTransaction())
            {
                IComponent header = GetHeader();

                if (header == null)
                {
                    header = host.CreateComponent(typeof(PageSection));
                    SetHeader(header);
                    AttachPageHeader();
                    // First the header is placed with its own width kept (ignoreWidth true). Then
                    // laying out from the content gives the header the content width and trims its
                    // height to meet the content.
                    Layout(header, true);
                    Layout(Component);
                }
                else
                {
                    IUIService uiService = UIService;
                    // Without a UI service the result stays Cancel, so the header is never removed
                    // without confirmation.
                    DialogResult result = DialogResult.Cancel;
                    if (uiService != null)
                    {
                        result = uiService.ShowMessage(
                            "Are you sure you want to remove the page header?",
                            Utilities.GetExecutingAssemblyName(),
                            MessageBoxButtons.OKCancel);
                    }

                    if (result == DialogResult.OK)
                    {
                        // Detach must come before destroy and SetHeader(null). The header designer
                        // is found through the Header property and could not be found afterwards.
                        DetachPageHeader();

                        // remove page header component
                        host.DestroyComponent(header);
                        SetHeader(null);

                        Layout(Component);
                    }
                }

                t.Commit();
            }

            DesignerVerb verb = sender as DesignerVerb;
            if (verb != null)
                verb.Checked = (GetHeader() != null);
        }

        /// <summary>
        /// Inserts or removes page footer component of the page report item.
        /// </summary>
        private void OnPageFooterVerb(object sender, EventArgs e)
        {
            // Mirrors the header verb. A new footer needs only Layout(Component), which sets the
            // footer below the content and gives it the content width. After removal, Layout(null)
            // restacks the sections without changing widths.
            IDesignerHost host = (IDesignerHost)DesignerHost;
            if (host == null)
                return;

            if (host.RootComponent == null)
                return;

            using (DesignerTransaction t = host.CreateTransaction())
            {
                IComponent footer = GetFooter();

                if (footer == null)
                {
                    // create new page footer
                    footer = host.CreateComponent(typeof(PageSection));
                    SetFooter(footer);

                    AttachPageFooter();

                    Layout(Component);
                }
                else
                {
                    IUIService uiService = UIService;
                    DialogResult result = DialogResult.Cancel;
                    if (uiService != null)
                    {
                        result = uiService.ShowMessage(
                            "Are you sure you want to remove the page footer?",
                            Utilities.GetExecutingAssemblyName(),
                            MessageBoxButtons.OKCancel);
                    }

                    if (result == DialogResult.OK)
                    {
                        DetachPageFooter();

                        // remove page footer component
                        host.DestroyComponent(footer);
                        SetFooter(null);

                        Layout(null);
                    }
                }

                t.Commit();
            }

            DesignerVerb verb = sender as DesignerVerb;
            if (verb != null)
                verb.Checked = (GetFooter() != null);
        }

        /// <summary>
        /// Allows choosing a system object data source and
        /// puts a data range linked to the source on the page.
        /// </summary>
        private void OnCreateDataRangeFromDataSource(object sender, EventArgs e)
        {
            // Needs the UI, host and change services and quietly does nothing without any of them.
            if (UIService == null)
                return;

            IDesignerHost host = (IDesignerHost)DesignerHost;
            if (host == null)
                return;

            IComponentChangeService changeSvc = ComponentChangeService;
            if (changeSvc == null)
                return;

            using (SelectDataSourceDialog sourcePicker = new SelectDataSourceDialog(host))
            if (sourcePicker.ShowDialog(UIService.GetDialogOwnerWindow()) == DialogResult.OK)
            {
                PropertyDescriptor pdItems = GetProperty("Items");
                if (pdItems == null)
                    return;

                using (DesignerTransaction transaction =
                    host.CreateTransaction("Create DataRange"))
                {
                    IList<ReportItem> items = pdItems.GetValue(Component) as IList<ReportItem>;

                    // create the data range in any Z position
                    DataRange range = sourcePicker.CreateFromSelection(GridSizeInReportUnits);

					if (range != null)
					{
						// The list is changed directly, so Changing and Changed are raised around
						// the insert to let change listeners such as undo and serialization see
						// it.
						changeSvc.OnComponentChanging(Component, pdItems);
						items.Add(range);
						changeSvc.OnComponentChanged(Component, pdItems, null, null);

						transaction.Commit();
					}
					else
					{
						transaction.Cancel();
					}
                }
            }
        }

        protected override void OnHeaderMoving(ConfirmEventArgs e)
        {
            // The base handler runs first. Dragging the content's title strip is then vetoed
            // unless a header exists and is expanded.
            base.OnHeaderMoving (e);
            
            IComponent headerComponent = GetHeader();
            if (headerComponent == null)
            {
                e.Confirm = false;
                return;
            }

            PropertyDescriptor expandedProp = GetProperty(headerComponent, "Expanded");
            if (expandedProp == null)
            {
                e.Confirm = false;
                return;
            }

            if (!(bool)expandedProp.GetValue(headerComponent))
                e.Confirm = false;
        }

        private void AttachPageHeader()
        {
            PageSectionDesigner headerDesigner = GetHeaderDesigner();
            if (headerDesigner == null)
                return;
            headerDesigner.Title = "Header";
            // Gives the header section its title and a handler that locks its title strip.
            headerDesigner.HeaderMoving += new EventHandler<ConfirmEventArgs>(OnHeaderHeaderMoving);
        }

        void OnHeaderHeaderMoving(object sender, ConfirmEventArgs e)
        {
            // Always vetoes, because the header is the top section.
            e.Confirm = false;
        }

        private void DetachPageHeader()
        {
            PageSectionDesigner headerDesigner = GetHeaderDesigner();
            if (headerDesigner == null)
                return;
            // Removing needs the same designer instance the handler was attached to, so this must
            // run while the Header property still holds the component.
            headerDesigner.HeaderMoving -= new EventHandler<ConfirmEventArgs>(OnHeaderHeaderMoving);
        }

        private void AttachPageFooter()
        {
            PageSectionDesigner footerDesigner = GetFooterDesigner();
            if (footerDesigner == null)
                return;
            // Gives the footer section its title and a handler that checks the content above it.
            footerDesigner.Title = "Footer";
            footerDesigner.HeaderMoving += new EventHandler<ConfirmEventArgs>(OnFooterHeaderMoving);
        }

        void OnFooterHeaderMoving(object sender, ConfirmEventArgs e)
        {
            // The footer's title strip can be dragged only while the content section above it is
            // expanded.
            PropertyDescriptor expandedProp = GetProperty(Component, "Expanded");
            if (expandedProp == null)
            {
                e.Confirm = false;
                return;
            }

            if (!(bool)expandedProp.GetValue(Component))
                e.Confirm = false;
        }

        private void DetachPageFooter()
        {
            PageSectionDesigner footerDesigner = GetFooterDesigner();
            if (footerDesigner == null)
                return;
            footerDesigner.HeaderMoving -= new EventHandler<ConfirmEventArgs>(OnFooterHeaderMoving);
        }

        protected override IComponent GetPreviousComponent(IComponent current)
        {
            // Builds the upward chain footer → content → header. The header, and any other
            // component, has no predecessor and gets null.
            if (current == Component)
                return GetHeader();
            if (current == GetFooter())
                return Component;
            return null;
        }

        /// <summary>
        /// Allows the designer to intercept mouse messages sent to the host window, allowing selecting header/footer by clicking them.
        /// </summary>
        public override bool HitTest(HitTestInfo info)
        {
            // Tests header, then content, then footer. A section that misses but still sets
            // info.HitElement ends the search with false, so later sections are not tested.
            PageSectionDesigner headerDesigner = GetHeaderDesigner();
            if (headerDesigner != null)
            {
                if (headerDesigner.HitTest(info))
                    return true;
                else if (info.HitElement != null)
                    return false;
            }

            if (base.HitTest(info))
                return true;
            else if (info.HitElement != null)
                return false;

            PageSectionDesigner footerDesigner = GetFooterDesigner();
            if (footerDesigner != null)
            {
                if (footerDesigner.HitTest(info))
                    return true;
                else if (info.HitElement != null)
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Draws the header/footer and content parts of the design-time representation of the page contents.
        /// </summary>
        public override void DrawDesign(Graphics graphics, DrawContext context)
        {
            // draw the header
            PageSectionDesigner headerDesigner = GetHeaderDesigner();
            // Drawn in stacked order: header, content, footer.
            if (headerDesigner != null)
                headerDesigner.DrawDesign(graphics, context);

            base.DrawDesign (graphics, context);

            // draw the footer
            PageSectionDesigner footerDesigner = GetFooterDesigner();
            if (footerDesigner != null)
                footerDesigner.DrawDesign(graphics, context);
        }

        public override void DrawAdornments(Graphics graphics)
        {
            // draw the header
            PageSectionDesigner headerDesigner = GetHeaderDesigner();
            // Adornments are drawn in a separate pass in the same order, after all the section
            // designs.
            if (headerDesigner != null)
                headerDesigner.DrawAdornments(graphics);

            base.DrawAdornments(graphics);

            // draw the footer
            PageSectionDesigner footerDesigner = GetFooterDesigner();
            if (footerDesigner != null)
                footerDesigner.DrawAdornments(graphics);
        }

        #region Helper Methods

        /// <summary>
        /// Helper method to get the header component of the page report item.
        /// </summary>
        private IComponent GetHeader()
        {
            // Returns null when the component has no Header property or the value is not an
            // IComponent.
            PropertyDescriptor headerProp = GetProperty(Component, "Header");
            if (headerProp != null)
                return headerProp.GetValue(Component) as IComponent;
            return null;
        }

        /// <summary>
        /// Helper method to set the header component of the page report item.
        /// </summary>
        private void SetHeader(IComponent header)
        {
            PropertyDescriptor headerProp = GetProperty(Component, "Header");
            // Does nothing when the component has no Header property.
            if (headerProp != null)
            {
                headerProp.SetValue(Component, header);
            }
        }

        /// <summary>
        /// Helper method to get <see cref="PageSectionDesigner"/> associated
        /// with the header component of the report page.
        /// </summary>
        /// <returns>PageSectionDesigner object or null if no designer found.</returns>
        private PageSectionDesigner GetHeaderDesigner()
        {
            IDesignerHost host = (IDesignerHost)DesignerHost;
            if (host == null)
                return null;

            IComponent headerComponent = GetHeader();
            if (headerComponent == null)
                return null;

            // Null when there is no host or header, or when the header's designer is not a
            // PageSectionDesigner.
            return host.GetDesigner(headerComponent) as PageSectionDesigner;
        }

        /// <summary>
        /// Helper method to get the footer component of the page report item.
        /// </summary>
        private IComponent GetFooter()
        {
            // Returns null when the component has no Footer property or the value is not an
            // IComponent.
            PropertyDescriptor footerProp = GetProperty(Component, "Footer");
            if (footerProp != null)
                return footerProp.GetValue(Component) as IComponent;
            return null;
        }

        /// <summary>
        /// Helper method to set the footer component of the page report item.
        /// </summary>
        private void SetFooter(IComponent footer)
        {
            // Does nothing when the component has no Footer property.
            PropertyDescriptor footerProp = GetProperty(Component, "Footer");
            if (footerProp != null)
            {
                footerProp.SetValue(Component, footer);
            }
        }

        /// <summary>
        /// Helper method to get <see cref="PageSectionDesigner"/> associated
        /// with the footer component of the report page.
        /// </summary>
        /// <returns>PageSectionDesigner object or null if no designer found.</returns>
        private PageSectionDesigner GetFooterDesigner()
        {
            IDesignerHost host = (IDesignerHost)DesignerHost;
            if (host == null)
                return null;

            IComponent footerComponent = GetFooter();
            if (footerComponent == null)
                return null;

            // Null when there is no host or footer, or when the footer's designer is not a
            // PageSectionDesigner.
            return host.GetDesigner(footerComponent) as PageSectionDesigner;
        }

        #endregion

        [DesignOnly(true), Browsable(false)]
        public float Position
        {
            get { return position; }
            set
            {
                // Assigns directly with no change notification; layout moves the content through
                // BoundingBox instead.
                if (position == value)
                    return;
                position = value;
            }
        }

        [Description("The design-time size of this page contents.")]
        [DesignOnly(true), Browsable(true)]
        [Category("Layout")]
        public SizeF ContentSize
        {
            get { return contentSize; }
            set
            {
                // Unlike BoundingBox, this setter raises no change notification, so it does not
                // trigger a Layout.
                if (contentSize == value)
                    return;
                contentSize = value;
            }
        }

        public override RectangleF BoundingBox
        {
            get
            {
                float heightHeader = HeaderSize;
                // The content box always starts at X 0, just below its own title strip.
                return new RectangleF(0, position + heightHeader, contentSize.Width, contentSize.Height);
            }
            set
            {
                float heightHeader = HeaderSize;

                RectangleF oldBounds = BoundingBox;
                // Example: HeaderSize 20 and value.Y 70 give position 50. The new box is rebuilt
                // at X 0, so a change of X alone counts as no change.
                float y = value.Y - heightHeader;
                SizeF size = value.Size;
                RectangleF newBounds = new RectangleF(0, y + heightHeader, size.Width, size.Height);

                if (oldBounds != newBounds)
                {
                    IComponentChangeService changeSvc = ComponentChangeService;
                    PropertyDescriptor syncProp = GetProperty(Component, "BoundingBox");
                    // Reported on the component under member BoundingBox. OnComponentChanged
                    // answers with a Layout, which the layouting guard cuts short when this setter
                    // is called from Layout itself.
                    changeSvc.OnComponentChanging(Component, syncProp);

                    contentSize = value.Size;
                    position = value.Y - heightHeader;

                    changeSvc.OnComponentChanged(Component, syncProp, oldBounds, newBounds);
                }
            }
        }
    }
}
