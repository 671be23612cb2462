/*
 * Splits a dock area into two child dock panels separated by one DockSplitter, along a vertical or
 * horizontal axis. Added DockPanel children become the first or second side according to their
 * ControlPosition. Invalidate re-docks them with WinForms docking so one side keeps a size and the
 * other fills the rest. Two passes share the same sizing rules: DoMeasure computes measure sizes
 * and locations, DoLayout sets real control sizes, and both RefreshMeasures and RecalculateLayout
 * recurse into the two children after this level. With FixedPanel.None, the split follows the
 * DockSize values of the panels PassMeasure collects on each side, and dragging the splitter moves
 * size between the two panels that border it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using IxvoTran.UI.WinForms;

[ToolboxItem(false)]
class SplitDockPanel : DockPanel
{
    /// <summary>
    /// Vertical places the panels side by side with the first side on the left. The default,
    /// Horizontal, stacks them top to bottom.
    /// </summary>
    private Orientation orientation;
    /// <summary>
    /// Set by OnControlAdded, and null until a DockPanel for that side is added. DoMeasure,
    /// DoLayout and Invalidate do nothing until both sides exist.
    /// </summary>
    private DockPanel panel1, panel2;
    /// <summary>
    /// Chooses which side keeps its DockSize when the split resizes. None, the default, divides the
    /// space by the DockSize ratio of the panels on each side.
    /// </summary>
    private FixedPanel fixedPanel;
    private DockSplitter splitNode;
    /// <summary>
    /// The first side's share of the summed DockSize along the axis, for example 0.4. It is -1
    /// until DoMeasure or DoLayout computes it under FixedPanel.None.
    /// </summary>
    internal float splitRatio;

    /// <summary>
    /// Raised when Invalidate couldn't re-dock yet, so the next RecalculateLayout retries it.
    /// </summary>
    private bool needInvalidate;
    /// <summary>
    /// The splitter's coordinate along the axis at mouse down. OnSplitMoved subtracts it from the
    /// new coordinate to get the drag distance.
    /// </summary>
    private int moveSplitPos = 0;

    /// <summary>
    /// The splitter is added as a child here. OnControlAdded ignores it because it isn't a
    /// DockPanel.
    /// </summary>
    public SplitDockPanel(DockControl parent)
        : base(parent)
    {
        splitNode = new DockSplitter();
        splitNode.SplitterMoving += new SplitterEventHandler(OnSplitMoving);
        splitNode.SplitterMoved += new SplitterEventHandler(OnSplitMoved);
        splitNode.MouseDown += new MouseEventHandler(OnMouseClicked);

        splitRatio = -1f;
        Controls.Add(splitNode);
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);

        if (e.Control is DockPanel)
        {
            // Any position other than Left counts as the second side. A later Left panel replaces
            // panel1, and Invalidate then removes the earlier one from Controls.
            if ((e.Control as DockPanel).ControlPosition == DockControlPosition.Left)
                panel1 = e.Control as DockPanel;
            else
                panel2 = e.Control as DockPanel;

            Invalidate();
        }
    }

    /// <summary>
    /// Runs on MouseDown, so the starting position and drag limits are in place before
    /// SplitterMoved fires.
    /// </summary>
    private void OnMouseClicked(object sender, MouseEventArgs e)
    {
        if (orientation == Orientation.Vertical)
            moveSplitPos = splitNode.Location.X;
        else
            moveSplitPos = splitNode.Location.Y;

        // Only the free-ratio mode limits the drag to the two bordering panels. In fixed modes the
        // splitter keeps its current MinSize and MinExtra.
        if (fixedPanel == FixedPanel.None)
        {
            Point p = PointToScreen(splitNode.Location);
            List<DockPanel> tempPanel1 = new List<DockPanel>();
            List<DockPanel> tempPanel2 = new List<DockPanel>();
            DockControl.PassMeasure(tempPanel1, panel1, orientation);
            DockControl.PassMeasure(tempPanel2, panel2, orientation);
            // The last panel of the first list and the first panel of the second list are the ones
            // whose DockSize OnSplitMoved changes. Their screen rectangles, inset by 25 pixels,
            // bound the drag.
            Point p1 = tempPanel1[tempPanel1.Count - 1].PointToScreen(new Point(0, 0));
            Point p2 = tempPanel2[0].PointToScreen(new Point(0, 0));

            p1 = new Point(p1.X + 25, p1.Y + 25);
            p2 = new Point(p2.X + tempPanel2[0].Width - 25, p2.Y + tempPanel2[0].Height - 25);

            p.X = Math.Min(p2.X, Math.Max(p1.X, p.X));
            p.Y = Math.Min(p2.Y, Math.Max(p1.Y, p.Y));

            p1 = PointToClient(p1);
            p2 = PointToClient(p2);

            // Example: Width 600, a first-side panel starting at client x 100, and a second-side
            // panel spanning 300..600. MinSize is max(20, 125) = 125 and MinExtra is min(575, 600
            // - 575) = 25, which keeps the splitter 25 pixels inside both panels.
            if (orientation == Orientation.Vertical)
            {
                splitNode.MinSize = Math.Max(20, p1.X);
                splitNode.MinExtra = Math.Min(Width - 25, Width - p2.X);
            }
            else
            {
                splitNode.MinSize = Math.Max(20, p1.Y);
                splitNode.MinExtra = Math.Min(Height - 25, Height - p2.Y);
            }
        }

        splitNode.Refresh();
    }

    private void OnSplitMoving(object sender, SplitterEventArgs e)
    {
    }

    /// <summary>
    /// Applies a finished drag to the stored sizes and lays the split out again.
    /// </summary>
    private void OnSplitMoved(object sender, SplitterEventArgs e)
    {
        if (fixedPanel == FixedPanel.None)
        {
            List<DockPanel> tempPanel1 = new List<DockPanel>();
            List<DockPanel> tempPanel2 = new List<DockPanel>();
            DockControl.PassMeasure(tempPanel1, panel1, orientation);
            DockControl.PassMeasure(tempPanel2, panel2, orientation);

            if (orientation == Orientation.Vertical)
            {
                // Drag distance example: moveSplitPos 200 and a new X of 230 give 30. The
                // bordering widths 200 and 300 become 230 and 270, so their sum is unchanged.
                int newPos = splitNode.Location.X - moveSplitPos;
                tempPanel1[tempPanel1.Count - 1].DockSize = new SizeF(tempPanel1[tempPanel1.Count - 1].DockSize.Width + newPos, tempPanel1[tempPanel1.Count - 1].DockSize.Height);
                tempPanel2[0].DockSize = new SizeF(tempPanel2[0].DockSize.Width - newPos, tempPanel2[0].DockSize.Height);
            }
            else
            {
                int newPos = splitNode.Location.Y - moveSplitPos;
                tempPanel1[tempPanel1.Count - 1].DockSize = new SizeF(tempPanel1[tempPanel1.Count - 1].DockSize.Width, tempPanel1[tempPanel1.Count - 1].DockSize.Height + newPos);
                tempPanel2[0].DockSize = new SizeF(tempPanel2[0].DockSize.Width, tempPanel2[0].DockSize.Height - newPos);
            }

            RecalculateLayout();
        }
        else
        {
            // In fixed modes, the sizes the splitter left on the controls become the stored sizes.
            // The tabbed document panel is skipped and keeps its own.
            if (panel1 != DockControl.TabbedDocument)
            {
                panel1.DockSize = panel1.Size;
                panel1.TempSize = panel1.Size;
            }

            if (panel2 != DockControl.TabbedDocument)
            {
                panel2.DockSize = panel2.Size;
                panel2.TempSize = panel2.Size;
            }

            panel1.RecalculateLayout();
            panel2.RecalculateLayout();
        }

        DockControl.SuspendParentLayout();
    }

    internal override void RecalculateLayout()
    {
        // Layout waits while the dock control suspends parent layout, or until this panel has a
        // parent.
        if (DockControl.parentLayoutSuspended || Parent == null)
            return;

        // Performs a re-dock that Invalidate had to defer.
        if (needInvalidate)
            Invalidate();

        int splitsize = DockControl.SplitterSize;
        // Lays out only when the parent is larger than one splitter in both directions.
        if (Parent != null && Parent.Width > splitsize && Parent.Height > splitsize)
        {
            DoLayout();

            panel1.RecalculateLayout();
            panel2.RecalculateLayout();
        }
    }

    internal override void InvalidateLayout()
    {
        DoLayout();

        panel1.InvalidateLayout();
        panel2.InvalidateLayout();
    }

    /// <summary>
    /// This split's division is computed before each child measures, so every child's MeasureSize
    /// is set here before it is used.
    /// </summary>
    internal override void RefreshMeasures()
    {
        DoMeasure();

        panel1.RefreshMeasures();
        panel2.RefreshMeasures();
    }

    /// <summary>
    /// Computes each side's MeasureSize and MeasureLocation from this panel's MeasureSize and
    /// TempMeasureSize, without touching real control bounds.
    /// </summary>
    private void DoMeasure()
    {
        if (panel1 == null || panel2 == null)
            return;

        if (orientation == Orientation.Vertical)
            splitNode.Width = DockControl.SplitterSize;
        else
            splitNode.Height = DockControl.SplitterSize;

        int s = DockControl.SplitterSize;
        int mPanel1 = DockControl.PanelSize(panel1, orientation);
        int mPanel2 = DockControl.PanelSize(panel2, orientation);

        int size = orientation == Orientation.Vertical ? MeasureSize.Width : MeasureSize.Height;

        // When the two minimum sizes don't fit, each is scaled by its share. For example, minimums
        // of 300 and 200 in 400 pixels become 240 and 160.
        if (mPanel1 + mPanel2 > size)
        {
            int ratio = mPanel1 + mPanel2;
            double k1 = (double)mPanel1 / ratio;
            double k2 = (double)mPanel2 / ratio;

            mPanel1 = (int)(size * k1);
            mPanel2 = (int)(size * k2);
        }

        // With Panel1 or None, the first side gets the computed size and the second takes the
        // remainder. With Panel2 the roles swap, so sizable is panel2.
        DockPanel sizable = (fixedPanel == FixedPanel.Panel1 ||
            fixedPanel == FixedPanel.None) ? panel1 : panel2;

        DockPanel fixpanel = (fixedPanel == FixedPanel.Panel1 ||
            fixedPanel == FixedPanel.None) ? panel2 : panel1;

        Size s1 = orientation == Orientation.Vertical ? new Size(0, MeasureSize.Height) : new Size(MeasureSize.Width, 0);
        if (fixedPanel == FixedPanel.None)
        {
            List<DockPanel> tempPanel1 = new List<DockPanel>();
            List<DockPanel> tempPanel2 = new List<DockPanel>();
            DockControl.PassMeasure(tempPanel1, panel1, orientation);
            DockControl.PassMeasure(tempPanel2, panel2, orientation);
            float panel1width = 0;
            foreach (DockPanel dockWindow in tempPanel1)
            {
                panel1width = (orientation == Orientation.Vertical) ? panel1width + (dockWindow.DockSize.Width) : panel1width + (dockWindow.DockSize.Height);
            }

            float panel2width = 0;
            foreach (DockPanel dockWindow in tempPanel2)
            {
                panel2width = (orientation == Orientation.Vertical) ? panel2width + (dockWindow.DockSize.Width) : panel2width + (dockWindow.DockSize.Height);
            }

            float sum = (panel1width + panel2width);
            // Example: DockSize sums of 200 and 300 give a ratio of 0.4. A TempMeasureSize width
            // of 600 splits into 240 and 360. With a 4-pixel splitter and a MeasureSize width of
            // 600, the first side measures 238 and the second 600 - 238 - 4 = 358.
            splitRatio = panel1width / sum;

            if (orientation == Orientation.Vertical)
            {
                panel1.TempMeasureSize = new SizeF(TempMeasureSize.Width * splitRatio, TempMeasureSize.Height);
                panel2.TempMeasureSize = new SizeF(TempMeasureSize.Width - panel1.TempMeasureSize.Width, TempMeasureSize.Height);
                s1.Width = (int)Math.Round((double)panel1.TempMeasureSize.Width) - s / 2;
            }
            else
            {
                panel1.TempMeasureSize = new SizeF(TempMeasureSize.Width, TempMeasureSize.Height * splitRatio);
                panel2.TempMeasureSize = new SizeF(TempMeasureSize.Width, TempMeasureSize.Height - panel1.TempMeasureSize.Height);
                s1.Height = (int)Math.Round((double)panel1.TempMeasureSize.Height) - s / 2;
            }
        }
        // A fixed first side keeps its DockSize, clamped between its minimum and the space that
        // leaves the second side its minimum plus the splitter. For example, width 500, minimums
        // 100 and 150, splitter 4 and DockSize 400 give min(346, 400) = 346.
        if (fixedPanel == FixedPanel.Panel1)
        {
            if (orientation == Orientation.Vertical)
                s1.Width = Math.Max(mPanel1, Math.Min(MeasureSize.Width - mPanel2 - s, (int)panel1.DockSize.Width));
            else
                s1.Height = Math.Max(mPanel1, Math.Min(MeasureSize.Height - mPanel2 - s, (int)panel1.DockSize.Height));
        }
        // Mirror case: s1 here is the second side's size because sizable is panel2.
        if (fixedPanel == FixedPanel.Panel2)
        {
            if (orientation == Orientation.Vertical)
                s1.Width = Math.Max(mPanel2, Math.Min(MeasureSize.Width - mPanel1 - s, (int)panel2.DockSize.Width));
            else
                s1.Height = Math.Max(mPanel2, Math.Min(MeasureSize.Height - mPanel1 - s, (int)panel2.DockSize.Height));
        }
        sizable.MeasureSize = s1;

        // In both orientations the second side starts right after the first side plus the
        // splitter.
        if (orientation == Orientation.Vertical)
        {
            fixpanel.MeasureSize = new Size(MeasureSize.Width - sizable.MeasureSize.Width - s, MeasureSize.Height);

            panel1.MeasureLocation = MeasureLocation;
            panel2.MeasureLocation = new Point(MeasureLocation.X + panel1.MeasureSize.Width + s, MeasureLocation.Y);
        }
        else
        {
            fixpanel.MeasureSize = new Size(MeasureSize.Width, MeasureSize.Height - sizable.MeasureSize.Height - s);

            panel1.MeasureLocation = MeasureLocation;
            panel2.MeasureLocation = new Point(MeasureLocation.X, MeasureLocation.Y + panel1.MeasureSize.Height + s);
        }
        // Copies the clamped measures into TempMeasureSize so the two stay in step in fixed modes.
        if (fixedPanel != FixedPanel.None)
        {
            panel1.TempMeasureSize = panel1.MeasureSize;
            panel2.TempMeasureSize = panel2.MeasureSize;
        }
    }

    /// <summary>
    /// Applies the same sizing rules as DoMeasure to real control bounds, through Size, TempSize
    /// and Width or Height.
    /// </summary>
    private void DoLayout()
    {
        if (panel1 == null || panel2 == null || DockControl.parentLayoutSuspended)
            return;

        if (orientation == Orientation.Vertical)
            splitNode.Width = DockControl.SplitterSize;
        else
            splitNode.Height = DockControl.SplitterSize;

        int splittersize = DockControl.SplitterSize;
        int minpanel1 = DockControl.PanelSize(panel1, orientation);
        int minpanel2 = DockControl.PanelSize(panel2, orientation);

        int size = (orientation == Orientation.Vertical) ? Size.Width : Size.Height;

        if (minpanel1 + minpanel2 > size)
        {
            int ratio = minpanel1 + minpanel2;
            double ratio1 = (double)minpanel1 / (double)ratio;
            double ratio2 = (double)minpanel2 / (double)ratio;

            minpanel1 = (int)(size * ratio1);
            minpanel2 = (int)(size * ratio2);
        }

        if (fixedPanel == FixedPanel.None)
        {
            List<DockPanel> tempPanel1 = new List<DockPanel>();
            List<DockPanel> tempPanel2 = new List<DockPanel>();
            DockControl.PassMeasure(tempPanel1, panel1, orientation);
            DockControl.PassMeasure(tempPanel2, panel2, orientation);
            float panel1width = 0;
            foreach (DockPanel dockWindow in tempPanel1)
            {
                panel1width = (orientation == Orientation.Vertical) ? panel1width + (dockWindow.DockSize.Width) : panel1width + (dockWindow.DockSize.Height);
            }

            float panel2width = 0;
            foreach (DockPanel dockWindow in tempPanel2)
            {
                panel2width = (orientation == Orientation.Vertical) ? panel2width + (dockWindow.DockSize.Width) : panel2width + (dockWindow.DockSize.Height);
            }

            float sum = (panel1width + panel2width);
            splitRatio = panel1width / sum;

            if (orientation == Orientation.Vertical)
            {
                panel1.TempSize = new SizeF(TempSize.Width * splitRatio, TempSize.Height);
                panel2.TempSize = new SizeF(TempSize.Width - panel1.TempSize.Width, TempSize.Height);
                // Only the first side gets an explicit size here. panel2 is docked Fill by
                // Invalidate and takes what remains after the splitter, and subtracting half the
                // splitter centres it on the ratio point.
                panel1.Width = (int)Math.Round((double)panel1.TempSize.Width) - splittersize / 2;
            }
            else
            {
                panel1.TempSize = new SizeF(TempSize.Width, TempSize.Height * splitRatio);
                panel2.TempSize = new SizeF(TempSize.Width, TempSize.Height - panel1.TempSize.Height);
                panel1.Height = (int)Math.Round((double)panel1.TempSize.Height) - splittersize / 2;
            }
        }
        if (fixedPanel == FixedPanel.Panel1)
        {
            if (orientation == Orientation.Vertical)
                panel1.Width = Math.Max(minpanel1, Math.Min(Width - minpanel2 - splittersize, (int)panel1.DockSize.Width));
            else
                panel1.Height = Math.Max(minpanel1, Math.Min(Height - minpanel2 - splittersize, (int)panel1.DockSize.Height));
        }
        if (fixedPanel == FixedPanel.Panel2)
        {
            if (orientation == Orientation.Vertical)
                panel2.Width = Math.Max(minpanel2, Math.Min(Width - minpanel1 - splittersize, (int)panel2.DockSize.Width));
            else
                panel2.Height = Math.Max(minpanel2, Math.Min(Height - minpanel1 - splittersize, (int)panel2.DockSize.Height));
        }

        // Writes the resulting real sizes back as the stored sizes, skipping the tabbed document
        // panel.
        if (fixedPanel != FixedPanel.None)
        {
            if (panel1 != DockControl.TabbedDocument)
            {
                panel1.DockSize = panel1.Size;
                panel1.TempSize = panel1.Size;
                panel1.TempMeasureSize = panel1.Size;
            }

            if (panel2 != DockControl.TabbedDocument)
            {
                panel2.DockSize = panel2.Size;
                panel2.TempSize = panel2.Size;
                panel2.TempMeasureSize = panel2.Size;
            }
        }
    }

    /// <summary>
    /// Re-docks both sides and the splitter for the current Orientation and FixedPanel, then lays
    /// them out.
    /// </summary>
    private void Invalidate()
    {
        // The flag is raised first, so an early return below leaves the work for
        // RecalculateLayout.
        needInvalidate = true;

        if (panel1 == null || panel2 == null || DockControl.parentLayoutSuspended || Parent == null)
            return;

        needInvalidate = false;

        // Walks backwards because removing a control shifts later indexes. Anything other than the
        // two sides and the splitter is dropped.
        for (int i = Controls.Count - 1; i >= 0; i--)
        {
            Control ctrl = Controls[i];

            if (ctrl != panel1 && ctrl != panel2 && ctrl != splitNode)
                Controls.Remove(ctrl);
        }

        if (orientation == Orientation.Vertical)
        {
            if (fixedPanel == FixedPanel.Panel1 ||
                fixedPanel == FixedPanel.None)
            {
                panel1.Dock = DockStyle.Left;
                panel2.Dock = DockStyle.Fill;
                splitNode.Dock = DockStyle.Left;
            }
            else
            {
                panel1.Dock = DockStyle.Fill;
                panel2.Dock = DockStyle.Right;
                splitNode.Dock = DockStyle.Right;
            }
        }
        else
        {
            if (fixedPanel == FixedPanel.Panel1 ||
                fixedPanel == FixedPanel.None)
            {
                panel1.Dock = DockStyle.Top;
                panel2.Dock = DockStyle.Fill;
                splitNode.Dock = DockStyle.Top;
            }
            else
            {
                panel1.Dock = DockStyle.Fill;
                panel2.Dock = DockStyle.Bottom;
                splitNode.Dock = DockStyle.Bottom;
            }
        }

        // WinForms docks children from the highest index down. The edge panel at index 2 is placed
        // first, the splitter at index 1 next to it, and the Fill panel at index 0 last, in the
        // space left over.
        if (fixedPanel == FixedPanel.Panel1 ||
            fixedPanel == FixedPanel.None)
        {
            Controls.SetChildIndex(panel2, 0);
            Controls.SetChildIndex(splitNode, 1);
            Controls.SetChildIndex(panel1, 2);
        }
        else
        {
            Controls.SetChildIndex(panel1, 0);
            Controls.SetChildIndex(splitNode, 1);
            Controls.SetChildIndex(panel2, 2);
        }

        // DockWindow sides also record which edge they sit on.
        if (panel1 is DockWindow)
            panel1.DockStyle = (orientation == Orientation.Vertical) ? DockStyle.Left : DockStyle.Top;
        if (panel2 is DockWindow)
            panel2.DockStyle = (orientation == Orientation.Vertical) ? DockStyle.Right : DockStyle.Bottom;

        // Sizes are applied immediately against the new docking.
        DoLayout();
    }

    /// <summary>
    /// Gets the child panel of the split which is not the specified panel.
    /// </summary>
    /// <param name="panel">A DockPanel</param>
    /// <returns>the other child panel, or null if the split does not have both panels</returns>
    public DockPanel GetSiblingPanel(DockPanel panel)
    {
        if (panel1 == null || panel2 == null)
            return null;

        // A panel that is neither side also yields panel1.
        return panel == panel1 ? panel2 : panel1;
    }

    public Orientation Orientation
    {
        get { return orientation; }
        // Setting the current value does nothing. Any change re-docks through Invalidate.
        set
        {
            if (orientation == value)
                return;

            orientation = value;
            Invalidate();
        }
    }

    public FixedPanel FixedPanel
    {
        get { return fixedPanel; }
        // Setting the current value does nothing. Any change re-docks, swapping which side fills.
        set
        {
            if (fixedPanel == value)
                return;

            fixedPanel = value;
            Invalidate();
        }
    }

    /// <summary>
    /// Null until a DockPanel with ControlPosition Left is added.
    /// </summary>
    public DockPanel Panel1
    {
        get { return panel1; }
    }

    /// <summary>
    /// Null until a DockPanel with a position other than Left is added.
    /// </summary>
    public DockPanel Panel2
    {
        get { return panel2; }
    }
}
