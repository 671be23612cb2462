/*
 * Designs a report section that can carry an optional page header and page footer band, stacking
 * the three vertically at one common width. Two designer verbs either add a band, created as a
 * DataRangeSection, or destroy it after confirmation, all inside a designer transaction; each
 * verb's Checked state shows whether its band exists. ArrangeSections restacks the bands after
 * load, when a view is created, when the report is resized, and when a band's size, location or
 * width changes. Hit testing, drawing and selection painting cover header, section and footer in
 * that order, plus a move glyph above the selected section.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Reporting;

  internal class HeaderFooterDesigner : ContainerDesigner
  {
    /// <summary>
    /// Created in Initialize and kept invisible; their Checked state tracks whether the header or
    /// footer exists.
    /// </summary>
    private DesignerVerb pageHeaderVerb;
    private DesignerVerb pageFooterVerb;
    /// <summary>
    /// Reentry guard for ArrangeSections, which is reached from OnComponentChanged and itself
    /// assigns Location and Size; a nested call while it runs returns at once.
    /// </summary>
    private bool ignoreTransform;

    public HeaderFooterDesigner()
      : base()
    {
      pageHeaderVerb = null;
      pageFooterVerb = null;
      ignoreTransform = false;
    }

    public override void Initialize(IComponent component)
    {
      base.Initialize(component);

      pageHeaderVerb = new DesignerVerb(DesignStrings.NODE_HEADER_SECTION, new EventHandler(OnHeaderSection), DesignerCommands.CommandTwo);
      pageHeaderVerb.Description = ToolboxStrings.NODE_PAGE_HEADER_DESC;
      pageHeaderVerb.Visible = false;
      Verbs.Add(pageHeaderVerb);

      pageFooterVerb = new DesignerVerb(DesignStrings.NODE_FOOTER_SECTION, new EventHandler(OnFooterSection), DesignerCommands.CommandThree);
      pageFooterVerb.Description = ToolboxStrings.NODE_PAGE_FOOTER_DESC;
      pageFooterVerb.Visible = false;
      Verbs.Add(pageFooterVerb);

      // Listening for removals lets a band deleted elsewhere be cleared from this section's
      // properties.
      IComponentChangeService cs = ComponentChangeService;
      if (cs != null)
        cs.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);

      IDesignerHost host = DesignerHost;
      // Layout and verb state wait for LoadComplete, when the header and footer properties have
      // been loaded.
      if (host != null)
        host.LoadComplete += new EventHandler(OnLoadComplete);
    }

    private void OnDesignerViewCreated(object sender, EventArgs e)
    {
      ArrangeSections(Component);
    }

    private void OnLoadComplete(object sender, EventArgs e)
    {
      IDesignerHost host = DesignerHost;
      // Unsubscribes so this setup runs only once.
      if (host != null)
        host.LoadComplete -= new EventHandler(OnLoadComplete);

      pageHeaderVerb.Checked = PageHeader != null;
      pageFooterVerb.Checked = PageFooter != null;

      ViewNotifier ns = NotifyService;
      // From now on every newly created view restacks the bands.
      if (ns != null)
        ns.ViewCreated += new EventHandler(OnDesignerViewCreated);

      ArrangeSections(Component);
    }

    protected override void Dispose(bool disposing)
    {
      // Detaches the handlers attached in Initialize and OnLoadComplete.
      if (disposing)
      {
        IDesignerHost host = DesignerHost;
        if (host != null)
          host.LoadComplete -= new EventHandler(OnLoadComplete);

        IComponentChangeService cs = ComponentChangeService;
        if (cs != null)
          cs.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);

        ViewNotifier ns = NotifyService;
        if (ns != null)
          ns.ViewCreated -= new EventHandler(OnDesignerViewCreated);
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The passed component is the anchor: its own Location is kept and the others stack around it.
    /// The first loop finds it among header, section and footer, then subtracts the heights of the
    /// non-null bands above it to get the top Y. Example: footer at Y 10, section height 4, header
    /// height 2 gives top 10-4-2=4, then header 4, section 6, footer 10. An anchor outside the
    /// three, or one without Location, leaves the start at Location.Empty.
    /// </summary>
    public void ArrangeSections(IComponent component)
    {
      if (ignoreTransform)
        return;

      ignoreTransform = true;

      List<IComponent> components =
        new List<IComponent>(new IComponent[] { PageHeader, Component, PageFooter });

      Location pos = Location.Empty;

      for (int i = 0; i < components.Count; i++)
      {
        if (components[i] == component)
        {
          PropertyDescriptor lp = GetPropertyDescriptor(components[i], "Location");
          if (lp == null)
            break;

          pos = (Location)lp.GetValue(components[i]);
          for (int k = i - 1; k >= 0; k--)
          {
            if (components[k] != null)
            {
              PropertyDescriptor hp = GetPropertyDescriptor(components[k], "Height");
              if (hp != null)
              {
                Dimension size = (Dimension)(hp.GetValue(components[k]) ?? Report.DefaultItemSize);
                pos.Y -= size.Height;
              }
            }
          }

          break;
        }
      }

      // The width of the passed component becomes the width of all three bands; if it has no
      // Height property the flag is cleared and nothing is laid out.
      PropertyDescriptor wpd = GetPropertyDescriptor(component, "Height");
      if (wpd == null)
      {
        ignoreTransform = false;
        return;
      }

      // A null Height counts as Report.DefaultItemSize here and in both loops.
      Dimension height = (Dimension)(wpd.GetValue(component) ?? Report.DefaultItemSize);

      // Each band gets the anchor's X and units, the running Y and the anchor's width; pos.Y then
      // grows by the band's height so the next band starts directly below.
      for (int i = 0; i < components.Count; i++)
      {
        IComponent c = components[i];

        PropertyDescriptor p = GetPropertyDescriptor(c, "Location");
        if (p != null)
        {
          Location l = (Location)p.GetValue(c);

          PropertyDescriptor hp = GetPropertyDescriptor(c, "Height");
          if (hp != null)
          {
            Dimension h = (Dimension)(hp.GetValue(c) ?? Report.DefaultItemSize);

            l.X = pos.X;
            l.XUnit = pos.XUnit;
            l.Y = pos.Y;
            l.YUnit = pos.YUnit;

            h.Width = height.Width;
            h.WidthUnit = height.WidthUnit;

            pos.Y += h.Height;

            (c as ReportItem).Location = l;
            // Height is unchanged.
            (c as ReportItem).Size = h;
          }
        }
      }

      // Cleared only after every assignment, so nested change notifications are ignored for the
      // whole pass.
      ignoreTransform = false;
    }

    internal override void OnComponentChanged(object sender, ComponentChangedEventArgs e)
    {
      base.OnComponentChanged(sender, e);

      ArrayList components = new ArrayList(new IComponent[] { PageHeader, Component, PageFooter });
      // A report Size change re-anchors on this section itself.
      if (e.Component == Report && e.Member != null && e.Member.Name == "Size")
        ArrangeSections(Component);

      if (components.Contains(e.Component))
      {
        if (e.Member != null)
        {
          if (e.Member.Name == "Size" || e.Member.Name == "Location" ||
            e.Member.Name == "Width" || e.Member.Name == "WidthUnit")
          {
            // Re-anchoring on the edited band keeps it where the user put it and moves the other
            // bands around it.
            ArrangeSections(e.Component as IComponent);
          }

          // Refreshes the verb checks when a band is assigned or cleared through its property.
          if (e.Member.Name == "PageHeader" || e.Member.Name == "PageFooter")
          {
            pageHeaderVerb.Checked = PageHeader != null;
            pageFooterVerb.Checked = PageFooter != null;
          }
        }
      }
    }

    private void OnComponentRemoved(object sender, ComponentEventArgs e)
    {
      // Clears the property that pointed at a removed band.
      if (e.Component == PageHeader)
        PageHeader = null;
      else if (e.Component == PageFooter)
        PageFooter = null;
    }

    /// <summary>
    /// Toggles the header: creates one if missing, otherwise asks to destroy it. Both paths restack
    /// the bands, and all changes are grouped in one designer transaction.
    /// </summary>
    private void OnHeaderSection(object sender, EventArgs e)
    {
      IDesignerHost host = DesignerHost;
      if (host == null)
        return;

      if (host.RootComponent == null)
        return;

      using (DesignerTransaction transaction = host.CreateTransaction())
      {
        IComponent component = PageHeader;
        if (component == null)
        {
          component = host.CreateComponent(typeof(DataRangeSection));
          PageHeader = component;
          ArrangeSections(Component);
        }
        else
        {
          IUIService uiSvc = UIService;

          // Defaults to Cancel, so without a UI service the header is never removed.
          DialogResult result = DialogResult.Cancel;
          if (uiSvc != null)
          {
            string strSvc = DrawingHelpers.GetProductName();
            result = uiSvc.ShowMessage(DesignStrings.REMOVE_HEADER_SECTION, strSvc, MessageBoxButtons.OKCancel);
          }

          if (result == DialogResult.OK)
          {
            // Remove section from document
            host.DestroyComponent(component);
            PageHeader = null;
            ArrangeSections(Component);
          }
        }

        // Committed even when the user cancels, in which case it holds no changes.
        transaction.Commit();
      }

      // The verb's check follows the outcome, including a cancelled removal.
      DesignerVerb dv = sender as DesignerVerb;
      if (dv != null)
        dv.Checked = PageHeader != null;
    }

    /// <summary>
    /// Same flow as OnHeaderSection, applied to the footer.
    /// </summary>
    private void OnFooterSection(object sender, EventArgs e)
    {
      IDesignerHost host = DesignerHost;
      if (host == null)
        return;

      if (host.RootComponent == null)
        return;

      using (DesignerTransaction transaction = host.CreateTransaction())
      {
        IComponent component = PageFooter;
        if (component == null)
        {
          component = host.CreateComponent(typeof(DataRangeSection));
          PageFooter = component;
          ArrangeSections(Component);
        }
        else
        {
          IUIService uiSvc = UIService;

          DialogResult result = DialogResult.Cancel;
          if (uiSvc != null)
          {
            string strSvc = DrawingHelpers.GetProductName();
            result = uiSvc.ShowMessage(DesignStrings.REMOVE_FOOTER_SECTION, strSvc, MessageBoxButtons.OKCancel);
          }

          if (result == DialogResult.OK)
          {
            // Remove section from document
            host.DestroyComponent(component);
            PageFooter = null;
            ArrangeSections(Component);
          }
        }

        transaction.Commit();
      }

      DesignerVerb dv = sender as DesignerVerb;
      if (dv != null)
        dv.Checked = PageFooter != null;
    }

    public override bool HitTest(HitTestContext e)
    {
      RectangleF box = this.BoundingBox;

      // Find a hit on the module's move marker
      if (this.IsSelected)
      {
        // If the move glyph is shown and we hit inside it, return true
        Image move = global::IxvoTran.Reporting.Design.Resources.Move;
        // Converting device points gives the size of 2 device pixels (swelling) and of the glyph
        // image (glyphOffset) in logical units. Example: with 2 pixels = 1 unit and a 16x16 image,
        // box (10,20,100,50) grows to (9,19,103,53) and the glyph sits at (13,15,8,8), centred on
        // the top edge.
        Location logLow = e.TransformPoint(new Point(0, 0));
        Location logTop = e.TransformPoint(new Point(2, 2));
        Location logBot = e.TransformPoint(new Point(move.Width, move.Height));

        SizeF swelling = new SizeF(logTop.X - logLow.X, logTop.Y - logLow.Y);
        SizeF glyphOffset = new SizeF(logBot.X - logLow.X, logBot.Y - logLow.Y);

        box.Inflate(swelling.Width, swelling.Height);
        box.Width += swelling.Width;
        box.Height += swelling.Height;

        RectangleF glyphBounds =
          new RectangleF(
            box.X + swelling.Width * 4,
            box.Y - glyphOffset.Height / 2,
            glyphOffset.Width,
            glyphOffset.Height);

        if (glyphBounds.Contains(e.X, e.Y))
        {
          e.HitElement = this.Component as ReportItem;

          // A locked section reports only the element, without the sentinel move glyph.
          if (!this.Locked)
            e.HitGlyph = ReportItemDesigner.SentinelObject;

          return true;
        }
      }

      List<ReportItemDesigner> controls =
        new List<ReportItemDesigner>(new ReportItemDesigner[] { this.PageHeaderDesigner, this, PageFooterDesigner });

      // Loop twice - first loop keep only
      // the elements that are selected
      List<IComponent> elements = new List<IComponent>();
      List<object> glyphs = new List<object>();

      for (int loop = 0; loop < 2; loop++)
      {
        // Each designer is tested in exactly one of the two passes, and the shared context is read
        // immediately after each test.
        for (int i = 0; i < controls.Count; i++)
        {
          ReportItemDesigner m = controls[i];
          if (m != null)
          {
            if (loop == 0 && !m.IsSelected)
              continue;

            if (loop == 1 && m.IsSelected)
              continue;

            if (m == this)
            {
              bool ret = base.HitTest(e);
              // Clears the sentinel on this section's own body so a move glyph comes only from the
              // glyph check above.
              if (e.HitElement == this.Component && e.HitGlyph == ReportItemDesigner.SentinelObject)
                e.HitGlyph = null;

              if (ret)
              {
                elements.Add(e.HitElement);
                glyphs.Add(e.HitGlyph);
              }
            }
            else
              if (m.HitTest(e))
              {
                elements.Add(e.HitElement);
                glyphs.Add(e.HitGlyph);
              }
          }
        }
      }

      if (elements.Count > 0)
      {
        // Check for selected glyphs
        for (int i = 0; i < elements.Count; i++)
        {
          ReportItemDesigner designer = DesignerHost.GetDesigner(elements[i]) as ReportItemDesigner;

          // Prefers a hit whose own designer is selected, such as a selected child found inside a
          // band.
          if (designer != null && designer.IsSelected)
          {
            e.HitElement = elements[i];
            e.HitGlyph = glyphs[i];
            return true;
          }
        }

        // Because selected designers are tested first, this first hit comes from a selected band
        // whenever one was hit.
        e.HitElement = elements[0];
        e.HitGlyph = glyphs[0];
        return true;
      }

      return false;
    }

    /// <summary>
    /// Paints header, then section, then footer, so the footer lands on top of any overlap; the
    /// section's dashed border and order number come after its own content.
    /// </summary>
    public override void DrawItem(Graphics graphics, DrawContext context)
    {
      ContainerDesigner hd = PageHeaderDesigner;
      if (hd != null)
        hd.DrawItem(graphics, context);

      base.DrawItem(graphics, context);

      IReportView designer = TransformService;
      if (designer == null)
        return;

      float penWidth = designer.ScaleSize(2);

      // The border is enlarged by the scaled pen width on both axes.
      SizeF size = this.BoundingBox.Size;
      size.Width += penWidth;
      size.Height += penWidth;

      DrawingHelper.DrawBorderRectangle(graphics, new RectangleF(this.BoundingBox.Location, size), Color.Black, ButtonBorderStyle.Dashed);

      DrawOrderNumber(graphics);

      ContainerDesigner fd = PageFooterDesigner;
      if (fd != null)
        fd.DrawItem(graphics, context);
    }

    public override void PaintSelection(Graphics graphics)
    {
      ContainerDesigner hd = PageHeaderDesigner;
      if (hd != null)
        hd.PaintSelection(graphics);

      base.PaintSelection(graphics);

      RectangleF box = this.BoundingBox;

      // Draw the move glyph
      if (!this.Locked && this.IsSelected)
      {
        // Draw the module move marker
        Image move = global::IxvoTran.Reporting.Design.Resources.Move;

        PointF[] points =
          new PointF[]{
          new PointF(0, 0),
          new PointF(2, 2),
          new PointF(move.Width, move.Height)};

        // TransformPoints takes the destination space first, so this converts device pixels into
        // world units, matching the geometry in HitTest.
        graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);

        SizeF swelling = new SizeF(points[1].X - points[0].X, points[1].Y - points[0].Y);
        SizeF glyphOffset = new SizeF(points[2].X - points[0].X, points[2].Y - points[0].Y);

        box.Inflate(swelling.Width, swelling.Height);
        box.Width += swelling.Width;
        box.Height += swelling.Height;

        PointF glyphPos = new PointF(
          box.X + swelling.Width * 4,
          box.Y - glyphOffset.Height / 2);

        PointF[] glyphPoint = new PointF[] { glyphPos };
        // Round-trips the glyph position through device space, truncating it to whole pixels
        // before converting back.
        graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, glyphPoint);
        glyphPoint[0].X = (int)glyphPoint[0].X;
        glyphPoint[0].Y = (int)glyphPoint[0].Y;
        graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, glyphPoint);

        graphics.DrawImage(
          move,
          glyphPoint[0].X, glyphPoint[0].Y,
          glyphOffset.Width, glyphOffset.Height);
      }

      ContainerDesigner fd = PageFooterDesigner;
      if (fd != null)
        fd.PaintSelection(graphics);
    }

    /// <summary>
    /// Read and written by reflection; a component without a PageHeader property reads as null and
    /// ignores assignments.
    /// </summary>
    private IComponent PageHeader
    {
      get
      {
        PropertyDescriptor p = GetPropertyDescriptor(this.Component, "PageHeader");
        if (p == null)
          return null;

        return p.GetValue(this.Component) as IComponent;
      }
      set
      {
        PropertyDescriptor p = GetPropertyDescriptor(this.Component, "PageHeader");
        if (p != null)
          p.SetValue(this.Component, value);
      }
    }

    /// <summary>
    /// Null when there is no host or no header, so callers skip the header band.
    /// </summary>
    private ContainerDesigner PageHeaderDesigner
    {
      get
      {
        IDesignerHost host = DesignerHost;
        if (host == null)
          return null;

        IComponent ph = PageHeader;
        if (ph == null)
          return null;

        return host.GetDesigner(ph) as ContainerDesigner;
      }
    }

    private IComponent PageFooter
    {
      get
      {
        PropertyDescriptor p = GetPropertyDescriptor(this.Component, "PageFooter");
        if (p == null)
          return null;

        return p.GetValue(this.Component) as IComponent;
      }
      set
      {
        PropertyDescriptor p = GetPropertyDescriptor(this.Component, "PageFooter");
        if (p != null)
          p.SetValue(this.Component, value);
      }
    }

    private ContainerDesigner PageFooterDesigner
    {
      get
      {
        IDesignerHost host = DesignerHost;
        if (host == null)
          return null;

        IComponent pf = PageFooter;
        if (pf == null)
          return null;

        return host.GetDesigner(pf) as ContainerDesigner;
      }
    }

    public override bool IsDescendantOf(IComponent component)
    {
      if (base.IsDescendantOf(component))
        return true;

      // Counts the header and footer as descendants so they are treated as part of this section.
      if (component == PageHeader || component == PageFooter)
        return true;

      return false;
    }

    /// <summary>
    /// Exposes the verbs to derived designers.
    /// </summary>
    protected DesignerVerb HeaderVerb
    {
      get { return pageHeaderVerb; }
    }

    protected DesignerVerb FooterVerb
    {
      get { return pageFooterVerb; }
    }
  }
