/*
 * Provides the design-time behaviour of a report page that can have an optional header section and
 * footer section attached through properties of the page component. The three are stacked
 * vertically in header, page, footer order, with a header strip of HeaderSize above each one;
 * LayoutSections recomputes their boxes whenever one of them changes, the zoom changes or a view
 * is created. Designer verbs add or remove the header and footer inside designer transactions, and
 * another verb appends a data range. Hit testing, drawing and selection painting go to the header
 * designer, then this one, then the footer designer. Layout is suppressed until the host's
 * LoadComplete event has run.
 */
using IxvoTran.Reporting;
using IxvoTran.Reporting.Design;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Generic;
using Resources = IxvoTran.Reporting.Design.Resources;
using System.Windows.Forms.Design;
using System.Windows.Forms;

internal class PageDesigner : SectionHeaderDesigner
{
    /// <summary>
    /// Verbs kept as fields so their Checked state can be synced with whether a header or footer
    /// section exists.
    /// </summary>
    DesignerVerb showHeader;
    DesignerVerb showFooter;
    DesignerVerb showDataSource;
    /// <summary>
    /// Design-time vertical offset of the page contents, excluding the header strip; BoundingBox
    /// adds HeaderSize to it.
    /// </summary>
    float position;
    /// <summary>
    /// Design-time size of the page contents, rescaled when the report's measuring unit changes.
    /// </summary>
    SizeF contentSize;
    /// <summary>
    /// Re-entrancy guard: LayoutSections writes section boxes, which raise component-changed events
    /// that call back into RefreshLayout.
    /// </summary>
    bool arranging;

    public PageDesigner()
    {
        this.Title = ResourceStrings.ahd(11289);
        this.IncludeName = true;
        this.position = 0;
        this.contentSize = new SizeF(210, 297);
        this.arranging = false;
    }

    /// <summary>
    /// Allows a designer to filter the set of properties that it exposes 
    /// through the <see cref="T:System.ComponentModel.TypeDescriptor"/>.
    /// </summary>
    /// <param name="properties">A dictionary containing the properties that the 
    /// designer is about to expose for the current component.</param>
    protected override void PreFilterProperties(System.Collections.IDictionary properties)
    {
        // The base filter runs first so the two entries added below are not replaced by it.
        base.PreFilterProperties(properties);

        // Declare two alternate properties, Position and ContentSize.
        properties[ResourceStrings.ahd(11376)] = TypeDescriptor.CreateProperty(
            this.GetType(), ResourceStrings.ahd(11376), typeof(float));
        properties[ResourceStrings.ahd(11080)] = TypeDescriptor.CreateProperty(
            this.GetType(), ResourceStrings.ahd(11099), typeof(SizeF));
    }

    /// <summary>
    /// Initializes designer.
    /// </summary>
    public override void Initialize(IComponent component)
    {
        base.Initialize(component);

        // The header and footer verbs are added hidden, but their Checked state is still
        // maintained below and in the verb handlers.
        this.showDataSource = new DesignerVerb(ResourceStrings.ahd(10425), new EventHandler(this.OnShowDataSource), DesignerCommands.CommandFive);
        this.showDataSource.Properties[ResourceStrings.ahd(10484)] = Resources.DataSource;
        this.showDataSource.Description = ResourceStrings.ahd(10490);
        this.Verbs.Add(this.showDataSource);

        this.showHeader = new DesignerVerb(ResourceStrings.ahd(10301), new EventHandler(this.OnShowHeader), DesignerCommands.CommandTwo);
        this.showHeader.Properties[ResourceStrings.ahd(10484)] = Resources.Header;
        this.showHeader.Description = ResourceStrings.ahd(10348);
        this.showHeader.Visible = false;
        this.Verbs.Add(this.showHeader);

        this.showFooter = new DesignerVerb(ResourceStrings.ahd(10334), new EventHandler(this.OnShowFooter), DesignerCommands.CommandThree);
        this.showFooter.Properties[ResourceStrings.ahd(10484)] = Resources.Footer;
        this.showFooter.Description = ResourceStrings.ahd(10737);
        this.showFooter.Visible = false;
        this.Verbs.Add(this.showFooter);

        IComponentChangeService cs = this.ComponentChangeService;
        if (cs != null)
        {
            // Lets a header or footer deleted by other means be detached from the page property.
            cs.ComponentRemoved += new ComponentEventHandler(this.OnComponentRemoved);
        }

        IDesignerHost dh = this.DesignerHost;
        if (dh != null)
        {
            // Section designers and layout are only set up once loading finishes, because
            // LayoutSections returns empty while the host is loading.
            dh.LoadComplete += new EventHandler(this.OnLoadComplete);
        }
    }

    private void OnViewCreated(object sender, System.EventArgs e)
    {
        // A null item means sections are restacked vertically without changing their widths.
        RefreshLayout(null);
    }

    /// <summary>
    /// Ends the designer's initialization.
    /// </summary>
    private void OnLoadComplete(object sender, System.EventArgs e)
    {
        IDesignerHost dh = this.DesignerHost;
        if (dh != null)
        {
            // Unsubscribing makes this setup run once per designer.
            dh.LoadComplete -= new System.EventHandler(this.OnLoadComplete);
        }

        this.SetupPageHeader();
        this.SetupPageFooter();
        this.showHeader.Checked = this.HeaderSection != null;
        this.showFooter.Checked = this.FooterSection != null;

        // Track zoom factor changes
        ViewNotifier ns = this.NotifyService;
        if (ns != null)
        {
            ns.ZoomFactorChanged += new System.EventHandler(this.OnZoomFactorChanged);
            ns.ViewCreated += new System.EventHandler(this.OnViewCreated);
        }

        // The first pass stacks the sections; the second passes the page itself, so its width is
        // copied to the header and footer and the header's height is stretched to reach the page.
        this.RefreshLayout(null);
        this.RefreshLayout(this.Component);
    }

    /// <summary>
    /// Disposes the designer.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            IDesignerHost dh = this.DesignerHost;
            if (dh != null)
            {
                // Also removed here in case loading never completed and OnLoadComplete never
                // unsubscribed.
                dh.LoadComplete -= new System.EventHandler(this.OnLoadComplete);
            }

            IComponentChangeService cs = this.ComponentChangeService;
            if (cs != null)
            {
                cs.ComponentRemoved -= new ComponentEventHandler(this.OnComponentRemoved);
            }

            ViewNotifier ns = this.NotifyService;
            if (ns != null)
            {
                ns.ViewCreated -= new System.EventHandler(this.OnViewCreated);
                ns.ZoomFactorChanged -= new System.EventHandler(this.OnZoomFactorChanged);
            }

            // Child designers are reached through the section properties, so their handlers are
            // detached while those sections are still attached.
            this.TeardownPageHeader();
            this.TeardownPageFooter();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Gets the size needed by the page contents plus the sections attached to
    /// it. Calculate the contents size as the area spanning the bounding boxes
    /// of the sections and the bounding box of the page. Discard any empty space
    /// above the sections and at the left of them.
    /// </summary>
    public SizeF GetTotalSize()
    {
        // Union of the page box and any header or footer boxes, which BoundingBox places at X 0.
        RectangleF area = this.BoundingBox;

        SectionHeaderDesigner header = this.HeaderDesigner;
        if (header != null)
        {
            area = RectangleF.Union(area, header.BoundingBox);
        }

        SectionHeaderDesigner footer = this.FooterDesigner;
        if (footer != null)
        {
            area = RectangleF.Union(area, footer.BoundingBox);
        }

		// The width is extended back to the origin: an area at X 10 with width 200 becomes X 0,
		// width 210; the height is handled the same way.
		if (area.X != 0)
		{
			area.Width = area.Right;
			area.X = 0;
		}

		if (area.Y != 0)
		{
			area.Height = area.Bottom;
			area.Y = 0;
		}

        return area.Size;
    }

    public SizeF RefreshLayout(IComponent itemChanged)
    {
        // Keeps widths in sync with the changed item whenever one is given.
        return this.LayoutSections(itemChanged, false);
    }

    /// <summary>
    /// Arranges items in page and moves sections to match size of their container.
    /// </summary>
    /// <returns>Size needed by page items.</returns>
    public SizeF LayoutSections(IComponent itemChanged, bool noWidthChange)
    {
        // Returns SizeF.Empty while loading or re-entered; callers then get no size, not a stale
        // one.
        if (this.DesignerHost == null || this.DesignerHost.Loading)
            return System.Drawing.SizeF.Empty;

        if (this.arranging)
            return System.Drawing.SizeF.Empty;

        // The fixed order header, page, footer sets the vertical stacking; an absent header or
        // footer stays in the list as a null entry.
        List<IComponent> sections = new List<IComponent>(
            new IComponent[]{ this.HeaderSection, this.Component, this.FooterSection });

        RectangleF pageBox = RectangleF.Empty;
        float pageTop = 0;

        // With a changed item, its box and top value drive the width of every section and the
        // height of the section above it.
        if (itemChanged != null)
        {
            // Get the page bounding box
            PropertyDescriptor pageBoxProp = GetPropertyDescriptor(itemChanged, ResourceStrings.ahd(10544));
            if (pageBoxProp == null)
                return System.Drawing.SizeF.Empty;

            pageBox = (RectangleF)pageBoxProp.GetValue(itemChanged);

            PropertyDescriptor pageTopProp = GetPropertyDescriptor(itemChanged, ResourceStrings.ahd(9761));
            if (pageTopProp == null)
                return System.Drawing.SizeF.Empty;

            pageTop = (float)pageTopProp.GetValue(itemChanged);
        }

        int pageIdx = -1;
        if (itemChanged != null)
        {
            // An item that is not one of the three sections is ignored.
            pageIdx = sections.IndexOf(itemChanged);
            if (pageIdx == -1)
                return System.Drawing.SizeF.Empty;
        }

        // Every path after this point resets the flag before returning.
        this.arranging = true;

        // if the page is not the first section, adjust the
        // height of the previous section so that they line up
        if (pageIdx > 0)
        {
            IComponent prev = sections[pageIdx-1];

            PropertyDescriptor prevBoxProp = GetPropertyDescriptor(prev, ResourceStrings.ahd(10544));
            if (prevBoxProp != null)
            {
                RectangleF prevBox = (RectangleF)prevBoxProp.GetValue(prev);
                // The previous section grows or shrinks to end where the changed one starts. For
                // example, changed box Y 130, top value 5, previous box Y 5 gives height 120; a
                // negative result is clamped to 0.
                prevBox.Height = (pageBox.Y - pageTop) - prevBox.Y;
                if (prevBox.Height < 0)
                    prevBox.Height = 0;

                prevBoxProp.SetValue(prev, prevBox);
            }
        }

        float max_width = 0;  // max width of an item
        float top = 0;
        for (int i = 0; i < sections.Count; i++)
        {
            IComponent item = sections[i];
            PropertyDescriptor showProp = GetPropertyDescriptor(item, ResourceStrings.ahd(9772));
            if (showProp != null)
            {
                bool show = (bool)showProp.GetValue(item);
                PropertyDescriptor pbProp = GetPropertyDescriptor(item, ResourceStrings.ahd(10544));
                if (pbProp != null)
                {
                    RectangleF sectionBox = (RectangleF)pbProp.GetValue(item);
                    // Every section, shown or hidden, gets a header strip of HeaderSize. For
                    // example, with HeaderSize 5, a shown header of height 20 and a page of height
                    // 100, the header lands at Y 5, the page at Y 30 and the footer at Y 135.
                    top += this.HeaderSize;
                    sectionBox.Y = top;

                    // if the page size has changed, resize the sections as well
                    if (!noWidthChange && itemChanged != null)
                        sectionBox.Width = pageBox.Width;

                    max_width = System.Math.Max(max_width, sectionBox.Width);
                    // A hidden section contributes only its header strip to the running height.
                    if (show)
                        top += sectionBox.Height;

                    // Report items take the box as Location and Size; other sections have the box
                    // written back only when it differs, which avoids a needless change event.
                    if (item is ReportItem)
                    {
                        (item as ReportItem).Location = new Location(sectionBox.X, sectionBox.Y);
                        (item as ReportItem).Size = new Dimension(sectionBox.Width, sectionBox.Height);
                    }
                    else if (!DrawingHelpers.RectanglesEqual((RectangleF)pbProp.GetValue(item), sectionBox))
                        pbProp.SetValue(item, sectionBox);
                }
            }
        }


        this.arranging = false;

        // Width of the widest section and the total stacked height, including header strips.
        return new SizeF(max_width, top);
    }

    /// <summary>
    /// Notifies the designer that a property has been changed.
    /// </summary>
    internal override void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
    {
        // The base handling runs first, before the layout is recomputed.
        base.OnComponentChanged(sender, ce);

        ArrayList sections = new ArrayList(new IComponent[]{ this.HeaderSection, this.Component, this.FooterSection });
        if (sections.Contains(ce.Component))
        {
            if (ce.Member != null)
            {
                // if the bounds of a section has changed, update the sizes of other sections
                if (ResourceStrings.ahd(10141) == ce.Member.Name || ResourceStrings.ahd(10064) == ce.Member.Name ||
                    ResourceStrings.ahd(10069) == ce.Member.Name || ResourceStrings.ahd(9388) == ce.Member.Name)
                {
                    // The changed section becomes the reference item, so its width and top drive
                    // the other sections.
                    RefreshLayout(ce.Component as IComponent);
                }

                if (ce.Member.Name == ResourceStrings.ahd(9295) || ce.Member.Name == ResourceStrings.ahd(16301))
                {
                    // Keeps the verbs' checked marks in step when the header or footer property is
                    // reassigned.
                    this.showHeader.Checked = this.HeaderSection != null;
                    this.showFooter.Checked = this.FooterSection != null;
                }
            }
        }
        else if ((ce.Component == this.Report) &&
            ce.Member != null && ce.Member.Name == ResourceStrings.ahd(16310))
        {
            // Convert the design-time size to the new measuring units
            contentSize = new SizeF(
                UnitConverter.ConvertSingle(contentSize.Width, (GraphicsUnit)ce.OldValue, (GraphicsUnit)ce.NewValue),
                UnitConverter.ConvertSingle(contentSize.Height, (GraphicsUnit)ce.OldValue, (GraphicsUnit)ce.NewValue));

            // No reference item and no width change: the sections are only restacked.
            LayoutSections((IComponent)null, true);
        }
    }

    private void OnComponentRemoved(object sender, ComponentEventArgs e)
    {
        // Clears the page's reference when the attached section component is removed from the
        // host.
        if (e.Component == this.HeaderSection)
            this.SetupPageHeader(null);
        else if (e.Component == this.FooterSection)
            this.SetupPageFooter(null);
    }

    private void OnZoomFactorChanged(object sender, System.EventArgs e)
    {
        // Zoom changes only restack; widths are left as they are.
        RefreshLayout((IComponent)null);
    }

    private void OnShowHeader(object sender, System.EventArgs e)
    {
        IDesignerHost dh = this.DesignerHost;
        if (dh == null)
            return;

        // Neither toggle runs without a root component, so sections are only created or destroyed
        // inside a loaded design.
        if (dh.RootComponent == null)
            return;

        // Creating or removing the section and updating the page property form one undoable
        // transaction.
        using (DesignerTransaction transaction = dh.CreateTransaction())
        {
            IComponent header = this.HeaderSection;
            if (header == null)
            {
                header = dh.CreateComponent(typeof(PageSection));
                // The section is attached before its designer is configured, because
                // HeaderDesigner finds the designer through the page property.
                this.SetupPageHeader(header);
				this.SetupPageHeader();

                // The new header's own box is used as reference with widths kept, then the page is
                // used as reference so the header is widened to the page and stretched down to it.
                this.LayoutSections(header, true);
                this.RefreshLayout(this.Component);
            }
            else
            {
                // Without a UI service the result stays Cancel, so the header is kept.
                DialogResult result = DialogResult.Cancel;
                IUIService uiService = this.UIService;
                if (uiService != null)
                    result = uiService.ShowMessage(ResourceStrings.ahd(15644), DrawingHelpers.GetProductName(), MessageBoxButtons.OKCancel);

                if (result == DialogResult.OK)
                {
                    // The move handler is detached while HeaderDesigner can still reach the
                    // section's designer.
                    this.TeardownPageHeader();
                    dh.DestroyComponent(header);
                    this.SetupPageHeader(null);
                    this.RefreshLayout(this.Component);
                }
            }

            // The transaction is committed even when the user declined, in which case it holds no
            // changes.
            transaction.Commit();
        }

        // The verb's check mark reflects the final state, whatever branch ran.
        DesignerVerb dv = sender as DesignerVerb;
        if (dv != null)
            dv.Checked = this.HeaderSection != null;
    }

    private void OnShowFooter(object sender, System.EventArgs e)
    {
        IDesignerHost dh = this.DesignerHost;
        if (dh == null)
            return;

        if (dh.RootComponent == null)
            return;

        using (DesignerTransaction transaction = dh.CreateTransaction())
        {
            IComponent footer = this.FooterSection;
            if (footer == null)
            {
                footer = dh.CreateComponent(typeof(PageSection));
                this.SetupPageFooter(footer);
                // Sets the footer designer's title and vetoes its header drag unless the page's
                // flag allows it.
                this.SetupPageFooter();

                this.RefreshLayout(this.Component);
            }
            else
            {
                // The same confirmation rule as for the header: no UI service means no removal.
                DialogResult result = DialogResult.Cancel;
                IUIService uiService = this.UIService;
                if (uiService != null)
                    result = uiService.ShowMessage(ResourceStrings.ahd(15693), DrawingHelpers.GetProductName(), MessageBoxButtons.OKCancel);

                if (result == DialogResult.OK)
                {
                    this.TeardownPageFooter();
                    dh.DestroyComponent(footer);
                    this.SetupPageFooter(null);
                    this.RefreshLayout(null);
                }
            }

            transaction.Commit();
        }

        DesignerVerb dv = sender as DesignerVerb;
        if (dv != null)
            dv.Checked = this.FooterSection != null;
    }

    private void OnShowDataSource(object sender, System.EventArgs e)
    {
        IUIService uis = this.UIService;
        if (uis == null)
            return;

        IDesignerHost dh = this.DesignerHost;
        if (dh == null)
            return;

        IComponentChangeService cs = this.ComponentChangeService;
        if (cs == null)
            return;

        // The dialog is disposed whether or not it was accepted; only OK goes on to change the
        // page.
        using (DataSourceForm form = new DataSourceForm(dh))
        if (form.ShowDialog(uis.GetDialogOwnerWindow()) == DialogResult.OK)
        {
            PropertyDescriptor dataSources = GetComponentProperty(ResourceStrings.ahd(15038));
            if (dataSources == null)
                return;

            using (DesignerTransaction transaction = dh.CreateTransaction(ResourceStrings.ahd(14980)))
            {
                // The page's data-source collection is changed in place, so the property
                // descriptor is only used to read it and to notify.
                IList<ReportItem> list = dataSources.GetValue(this.Component) as IList<ReportItem>;
                // The range is built in report units from the grid size; a null result cancels the
                // transaction so nothing is recorded.
                DataRange dr = form.BuildDataRange(this.GridSizeInReportUnits);

                if (dr != null)
                {
                    // The changing and changed notifications around the Add let undo and
                    // serialization see the new entry.
                    cs.OnComponentChanging(this.Component, dataSources);
                    list.Add(dr);
                    cs.OnComponentChanged(this.Component, dataSources, null, null);
                    transaction.Commit();
                }
                else
                    transaction.Cancel();
            }
        }
    }

    /// <summary>
	/// Prevents the page from being moved unless it has a movable header section.
	/// </summary>
	protected override void OnHeaderMoving(ConfirmEventArgs e)
	{
		// The base handler runs first; each check below can only veto the move.
		base.OnHeaderMoving (e);

        IComponent header = this.HeaderSection;
        if (header == null)
        {
            e.Confirm = false;
            return;
        }

        // Moving the page's header strip is allowed only when the header section exists and this
        // flag on it is true.
        PropertyDescriptor pd = GetPropertyDescriptor(header, ResourceStrings.ahd(15072));
        if (pd == null)
        {
            e.Confirm = false;
            return;
        }

        if (!((bool)pd.GetValue(header)))
        {
            e.Confirm = false;
            return;
        }
	}

	/// <summary>
	/// Needs the header section already attached to the page, since the designer is found through
	/// the page property.
	/// </summary>
	private void SetupPageHeader()
	{
		SectionHeaderDesigner psd = this.HeaderDesigner;
		if (psd != null)
		{
			psd.Title = ResourceStrings.ahd(14882);
			// Paired with TeardownPageHeader; each setup must be matched by a teardown before the
			// section goes away.
			psd.HeaderMoving += new System.EventHandler<ConfirmEventArgs>(this.OnChildHeaderMoving);
		}			
	}

	private void OnChildHeaderMoving(object sender, ConfirmEventArgs e)
	{
		// The header section's own header strip can never be dragged.
		e.Confirm = false;
	}

	private void TeardownPageHeader()
	{
		SectionHeaderDesigner psd = this.HeaderDesigner;
		if (psd != null)
		{
			psd.HeaderMoving -= new System.EventHandler<ConfirmEventArgs>(this.OnChildHeaderMoving);
		}			
	}

	private void SetupPageFooter()
	{
		SectionHeaderDesigner psd = this.FooterDesigner;
		if (psd != null)
		{
			psd.Title = ResourceStrings.ahd(14896);
			psd.HeaderMoving += new System.EventHandler<ConfirmEventArgs>(this.OnChildFooterMoving);
		}			
	}

	/// <summary>
	/// The footer's header strip is dragged only when the page exposes the named flag and it is
	/// true.
	/// </summary>
	private void OnChildFooterMoving(object sender, ConfirmEventArgs e)
    {

        PropertyDescriptor pd = GetPropertyDescriptor(this.Component, ResourceStrings.ahd(14903));
        if (pd == null)
        {
            e.Confirm = false;
            return;
        }

        if (!((bool)pd.GetValue(this.Component)))
        {
            e.Confirm = false;
            return;
        }
    }

	private void TeardownPageFooter()
	{
		SectionHeaderDesigner psd = this.FooterDesigner;
		if (psd != null)
		{
			psd.HeaderMoving -= new System.EventHandler<ConfirmEventArgs>(this.OnChildFooterMoving);
		}			
	}

    /// <summary>
    /// Gets the component whose header precedes the specified section.
    /// </summary>
    /// <param name="section">The section to look up.</param>
    /// <returns>The preceding component, or null.</returns>
    protected override IComponent GetOwningHeaderComponent(IComponent section)
    {
        // Each section's header strip belongs to the component above it: the page's to the header,
        // the footer's to the page; the header and other components have none.
        if(section == this.Component)
            return this.HeaderSection;
        else if(section == this.FooterSection)
            return this.Component;
        else
            return null;
    }

    /// <summary>
    /// Gets a value indicating whether the designer handled the item.
    /// </summary>
    public override bool HitTest(HitTestContext point)
    {
        SectionHeaderDesigner psd = this.HeaderDesigner;

        if (psd != null)
        {
            // A hit on the header designer wins first.
            if (psd.HitTest(point))
                return true;

            // A hit element set without a true result stops the search, so a section underneath
            // does not also claim the point.
            if (point.HitElement != null)
                return false;
        }
        
        if (base.HitTest(point))
            return true;

        // Same rule for the page's own hit test before falling through to the footer.
        if (point.HitElement != null)
            return false;

        psd = this.FooterDesigner;

        if (psd != null)
        {
            if (psd.HitTest(point))
                return true;

			return false;
        }

        return false;
    }

    /// <summary>
    /// Draws the design-time appearance of the item, but not its children.
    /// </summary>
    public override void DrawItem(System.Drawing.Graphics gr, DrawContext c)
    {
        // Painting runs top to bottom so the page is drawn over the header and the footer over the
        // page.
        SectionHeaderDesigner psd = this.HeaderDesigner;
        if (psd != null)
            psd.DrawItem(gr, c);

        base.DrawItem (gr, c);
        
        psd = this.FooterDesigner;
        if (psd != null)
            psd.DrawItem(gr, c);
    }

    /// <summary>
    /// Draws the selection mark of the item.
    /// </summary>
    public override void PaintSelection(System.Drawing.Graphics gr)
    {
        // Selection marks follow the same header, page, footer order as drawing.
        SectionHeaderDesigner psd = this.HeaderDesigner;
        if (psd != null)
            psd.PaintSelection(gr);

        base.PaintSelection (gr);
        
        psd = this.FooterDesigner;
        if (psd != null)
            psd.PaintSelection(gr);
    }

    #region Attached components
    /// <summary>
    /// Read through a property descriptor looked up on the page component; null when the property
    /// is absent or unset.
    /// </summary>
    IComponent HeaderSection
    {
        get
        {
            PropertyDescriptor pd = this.GetPropertyDescriptor(this.Component, ResourceStrings.ahd(14848));
            if (pd != null)
                return pd.GetValue(this.Component) as IComponent;
            return null;
        }
    }

    /// <summary>
    /// Writes the page's header reference; passing null detaches it. This overload does not
    /// configure the section's designer.
    /// </summary>
    void SetupPageHeader(IComponent value)
    {
        PropertyDescriptor pd = this.GetPropertyDescriptor(this.Component, ResourceStrings.ahd(14855));
        if (pd != null)
            pd.SetValue(this.Component, value);
    }

    /// <summary>
    /// Null when there is no host, no header section, or its designer is not a
    /// SectionHeaderDesigner.
    /// </summary>
    SectionHeaderDesigner HeaderDesigner
    {
        get
        {
            IDesignerHost dh = this.DesignerHost;
            if (dh == null)
                return null;

            IComponent component = this.HeaderSection;
            if (component == null)
                return null;

            return dh.GetDesigner(component) as SectionHeaderDesigner;
        }
    }

    IComponent FooterSection
    {
        get
        {
            PropertyDescriptor pd = this.GetPropertyDescriptor(this.Component, ResourceStrings.ahd(14862));
            if (pd != null)
                return pd.GetValue(this.Component) as IComponent;
            return null;
        }
    }

    /// <summary>
    /// Writes the page's footer reference; null detaches it.
    /// </summary>
    void SetupPageFooter(IComponent value)
    {
        PropertyDescriptor pd = this.GetPropertyDescriptor(this.Component, ResourceStrings.ahd(14869));
        if (pd != null)
            pd.SetValue(this.Component, value);
    }

    /// <summary>
    /// Null when there is no host, no footer section, or its designer is not a
    /// SectionHeaderDesigner.
    /// </summary>
    SectionHeaderDesigner FooterDesigner
    {
        get
        {
            IDesignerHost dh = this.DesignerHost;
            if (dh == null)
                return null;

            IComponent component = this.FooterSection;
            if (component == null)
                return null;

            return dh.GetDesigner(component) as SectionHeaderDesigner;
        }
    }
    #endregion

    #region Custom Properties

    /// <summary>
    /// Gets or sets the vertical location of the item from its parent's content area. Units are report.
    /// </summary>
    /// <value>
    /// A <see cref="float"/> representing the vertical location of the item.
    /// </value>
    [Browsable(false), DesignOnly(true)]
    public float Position
    {
        get { return position; }
        set
        {
            // Set directly with no change notification, unlike the BoundingBox setter.
            if (position == value)
                return;

            position = value;
        }
    }

    /// <summary>
    /// Gets or sets the amount of space needed by the contents of the page (not including its sections).
    /// </summary>
    [Browsable(true),
    Description("The design-time size of this page contents."),
    Category("Layout"),
    DesignOnly(true)]
    public SizeF ContentSize
    {
        get { return this.contentSize; }
        set
        {
            // Like Position, this stores the value without raising component-change events.
            if (contentSize == value)
                return;

            contentSize = value;
        }
    }

    /// <summary>
    /// Gets or sets the bounding box of the item.
    /// This bounding box is offset by the height of the page header.
    /// </summary>
    public override RectangleF BoundingBox
    {
        get
        {
            // X is always 0; Y is the stored position below the header strip.
            float hs = this.HeaderSize;
            return new RectangleF(0, position + hs, contentSize.Width, contentSize.Height);
        }
        set
        {
            float hs = this.HeaderSize;

            RectangleF before = this.BoundingBox;
            // The stored position drops the header strip, so the getter returns the same Y: with
            // HeaderSize 5 and value.Y 30, position becomes 25 and the box is read back at Y 30.
            // The X of value is ignored.
            float pos = value.Y - hs;
            SizeF size = value.Size;
            RectangleF after = new RectangleF(0, pos + hs, size.Width, size.Height);

            // Unchanged boxes raise no events, which avoids a feedback loop with
            // OnComponentChanged.
            if (before != after)
            {
                IComponentChangeService cs = this.ComponentChangeService;
                PropertyDescriptor boxProp = this.GetPropertyDescriptor(this.Component, ResourceStrings.ahd(14876));

                // The change is bracketed by changing and changed events, with the old and new
                // boxes passed as the old and new values.
                cs.OnComponentChanging(this.Component, boxProp);
                this.contentSize = value.Size;
                this.position = value.Y - hs;
                cs.OnComponentChanged(this.Component, boxProp, before, after);
            }
        }
    }

    #endregion
}
