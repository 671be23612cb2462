/*
 * Builds a Gantt-style bar chart on a lane-based diagram panel from activity and relationship
 * sources. Refresh drives everything in a fixed order inside one BeginInit/EndInit batch. First it
 * creates a bar node per visible activity, with optional label panels and successor lists, and
 * group header nodes. It then asks the resolved arrangement rules for a lane per bar, sizes the
 * grid rows and moves bars and headers into them. Last it draws styled relationship links between
 * bars and places the data-date line. The rows that already exist when bars are added are recorded
 * so that every bar lane is offset past them.
 */
using Microsoft.Practices.Unity;
using Drarotro.Look.Components.Artifacts;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Lanes;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.Components.Panels;
using Drarotro.Look.Constants;
using Drarotro.Look.Domain;
using Drarotro.Look.Domain.GanttOptions;
using Drarotro.Look.Domain.Utilities;
using Drarotro.Look.Infrastructure.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Data;
using SizeF = System.Drawing.SizeF;
using Relationship = Drarotro.Look.Domain.Relationship;

namespace Drarotro.Look.Components.Diagram
{
    public class BarContainerOnDiagram : BarContainerBase
    {
        #region Private - Fields
        /// <summary>
        /// Row count of the lane grid before any bars are added; every lane number from the
        /// arrangement rules is shifted by this amount. For example, with 2 existing rows, rule
        /// lane 0 becomes grid row 2. It is also where the first group header goes and where the
        /// data-date line starts.
        /// </summary>
        int MaximumAxisLane;
        /// <summary>
        /// Shared by reference with every LabelContainerPanel.AddLabel call during one refresh, so
        /// label line heights carry across all bars; it is reset to NaN before the bars are built.
        /// </summary>
        double MaximumLabelLineHeight;
        /// <summary>
        /// Cached template links, one per relationship category, built lazily by GetFormattedLink
        /// and cleared at the start and end of CreateRelationships.
        /// </summary>
        IxvoTran.Diagramming.Wpf.DiagramLink _drivingLink, _criticalLink, _normalLink;       

        #endregion Private - Fields
        #region Static Constructor
        /// <summary>
        /// Points the default style key at this type so the style defined for BarContainerOnDiagram
        /// is applied, not the base class's.
        /// </summary>
        static BarContainerOnDiagram()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(BarContainerOnDiagram),
                new FrameworkPropertyMetadata(typeof(BarContainerOnDiagram)));
        }

        #endregion Static Constructor

        #region Private - Methods
        public override void Reset()
        {
            base.Reset();
        }

        #endregion Private - Methods

        /// <summary>
        /// Rebuilds the whole chart. The order matters: elements and groups must exist before the
        /// rules can assign lanes, lanes before rows can be sized, bars must be placed before links
        /// join them, and the data-date line reads the final row layout. EndInit runs in finally so
        /// the batch is always closed even if a step throws.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();

            BeginInit();

            try
            {
                AddActivitiesAndRelationships();

                if (DomainRepository.Container != null)
                {
                    // The rules come from the shared container. When there is no container or no
                    // registered rules, LanesSource keeps its previous value and no arrangement
                    // happens in this refresh.
                    IActivityArrangementRules rules = DomainRepository.Container.Resolve<IActivityArrangementRules>();
                    if (rules != null)
                    {
                        // The rules receive the move-up limit before computing lanes; the result
                        // is keyed by the bar keys stored in each adapter's Tag.
                        rules.MaxLanesToMoveUp = this.MaximumLanesToMoveUp;
                        this.LanesSource = rules.GetActivityLaneAssignments(this.ElementsCollectionView, this.Placement, this.ToleranceForBarPlacement);
                        this.ArrangeActivities();
                    }
                }
                CreateRelationships();
                AddDataDateLine();

            }
            finally
            {
                EndInit();
            }
        }

        /// <summary>
        /// Adds the data-date line as a non-obstacle node stretched vertically over the bar rows.
        /// Its x position is the time between the scale origin and the data date, converted to
        /// diagram units. It needs MainDiagram and DataDateLine to be set, and it hides the node
        /// rather than removing it when the date or rows are out of range.
        /// </summary>
        public void AddDataDateLine()
        {
            if (MainDiagram == null)
                return;
            if (this.DataDateLine == null)
                return;

            DataDateLine.DataContext = DataContext;
            DataDateLine.ApplyTemplate();

            // Registering the line as a logical child lets it inherit resources and data context
            // through the logical tree.
            AddLogicalChild(DataDateLine);

            DiagramNodeAdapter adapter =
                new DiagramNodeAdapter(MainDiagram, DataDateLine);
            adapter.Tag = "datadateline";
            // A non-obstacle node does not block routed links, so relationships can cross the
            // line.
            adapter.Obstacle = false;

            MainDiagram.Nodes.Add(adapter);

            DateTime dataDate = DataDateLine.GetDataDate(DataDateLine);
            DateTime originalDate = BarContainerOnDiagram.GetTimeScaleOrigin(this);
            // Offset in diagram units: for example, a data date 2 days after the origin is 172800
            // seconds, and at 0.0005 units per second that gives 86.4.
            double lineLeft = (dataDate - originalDate).TotalSeconds *
                Convert.ToDouble(GetValue(GanttBase.UnitsPerSecondProperty));
            // A data date before the scale origin gives a negative offset, so the node is added
            // but kept hidden.
            adapter.Visible = lineLeft >= 0;

            if (lineLeft < 0)
                return;

            // The line runs from the bottom of the row just above the first bar lane (or the top of
            // the first lane when there is no such row) to the bottom of the last row, so it spans
            // only the bar area.
            if ((MaximumAxisLane < 0) || (MaximumAxisLane >= MainDiagram.LaneGrid.RowCount))
            {
                // When MaximumAxisLane is not a valid row index, for instance when no rows were
                // recorded, the line has no rows to span and stays hidden.
                adapter.Visible = false;
                return;
            }
            
            double lineTop = (MaximumAxisLane > 0)
                ? MainDiagram.LaneGrid.GetHeaderBounds(MainDiagram.LaneGrid.RowHeaders[MaximumAxisLane - 1], false).Bottom
                : MainDiagram.LaneGrid.GetHeaderBounds(MainDiagram.LaneGrid.RowHeaders[0], false).Top;
            // The bottom of the last grid row is the lower end of the line.
            Rect endLaneMeasure = MainDiagram.LaneGrid.GetHeaderBounds(MainDiagram.LaneGrid.RowHeaders[MainDiagram.LaneGrid.RowCount - 1], false);

            // Measuring with unlimited space gives the template's natural width, which becomes the
            // node width; the height comes from the rows instead.
            DataDateLine.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            adapter.Bounds =
                new Rect(lineLeft, lineTop, DataDateLine.DesiredSize.Width, endLaneMeasure.Bottom - lineTop);           
        }

        /// <summary>
        /// Typed view of MainPanel. The explicit cast throws if MainPanel is some other panel type,
        /// and returns null when MainPanel is null.
        /// </summary>
        public IxvoTran.Diagramming.Wpf.Diagram MainDiagram
        {
            get
            {
                return (IxvoTran.Diagramming.Wpf.Diagram)this.MainPanel;
            }
        }

        /// <summary>
        /// Sizes grid rows from the lane assignments, then moves group headers and bars vertically
        /// into their rows. With visible group captions it walks the group tree so each group
        /// header gets its own row ahead of its bars. Otherwise each bar's lane height is simply
        /// the tallest bar in it. It assumes the diagram is a GanttDiagramPanel and that
        /// GroupElements holds a node for every group in the current view.
        /// </summary>
        public override void ArrangeActivities()
        {
            IxvoTran.Diagramming.Wpf.Diagram diagram = (IxvoTran.Diagramming.Wpf.Diagram)this.MainPanel;
            if (diagram == null)
                return;

            if ((this.LanesSource == null))
                return;

            SizeF BarPrintableSize = (MainDiagram as GanttDiagramPanel).PrintableSize;                                    

            if (this.LanesSource.Count > 0)
            {
                int groupStartLane = 0;
                // Keyed by absolute grid row. Sorted order lets the row loop below visit rows top
                // to bottom, which the page-break adjustment needs because it pads the previously
                // visited row.
                SortedDictionary<int?, double> laneHeights =
                    new SortedDictionary<int?, double>();

                // Marks which rows hold a group header; those rows get no extra line spacing.
                SortedDictionary<int?, CollectionViewGroup> groupLaneAssignments =
                                    new SortedDictionary<int?, CollectionViewGroup>();

                if (this.ShowGroupCaptions && (this.ElementsCollectionView.Groups != null))
                {
                    foreach (CollectionViewGroup aGroup in this.ElementsCollectionView.Groups)
                        ProcessGroup(aGroup, ref groupStartLane, laneHeights, groupLaneAssignments);
                }
                else
                {
                    foreach (BarNodeAdapter abar in this.ElementsCollectionView)
                        SetupOneLane(laneHeights, abar);
                }

                int prevheader = -1;
                foreach (var item in laneHeights)
                {
                    // Adds zero-width headers until the grid has this row, so any row index from
                    // the rules can be used.
                    while (item.Key.Value >= diagram.LaneGrid.RowCount)
                    {
                        diagram.LaneGrid.RowHeaders.Add(new Header()
                        {
                            Width = 0
                        });
                    }

                    if (!groupLaneAssignments.ContainsKey(item.Key))
                    {
                        // Normal lane (not a group)
                        diagram.LaneGrid.RowHeaders[item.Key.Value].Height = item.Value + LineSpacing;

                        // Bar rows get the tallest bar-plus-labels height plus LineSpacing, half
                        // of which ends up above the bar (see the Move below).
                        AdjustHeightForPageBreak(diagram.LaneGrid.RowHeaders[item.Key.Value], false, prevheader, BarPrintableSize);
                    }
                    else
                    {
                        // A group row is exactly as tall as its header node measured in
                        // CreateGroupHeader.
                        diagram.LaneGrid.RowHeaders[item.Key.Value].Height = item.Value;

                        AdjustHeightForPageBreak(diagram.LaneGrid.RowHeaders[item.Key.Value], true, prevheader, BarPrintableSize);
                    }                   
                    // Remembers the row just sized so the next row can push page breaks onto it.
                    prevheader = item.Key.Value;
                }

            foreach (var item in groupLaneAssignments)
            {
                int theLane = item.Key.Value;
                // Each group header node is moved to the top of its own row, keeping its x
                // position.
                Rect bounds = MainDiagram.LaneGrid.GetHeaderBounds(MainDiagram.LaneGrid.RowHeaders[theLane], false);
                DiagramNode adapter = this.GroupElements[item.Value];
                adapter.Move(adapter.Bounds.X, bounds.Y);
                adapter.Obstacle = false;
            }

            foreach (BarNodeAdapter abar in this.ElementsCollectionView)
            {
                // Bars are looked up by the key stored in their Tag; a bar whose lane is null
                // keeps its current position.
                int? myLane = this.LanesSource[(int)abar.Tag];
                if (myLane.HasValue)
                {
                    myLane = myLane + this.MaximumAxisLane;
                    Rect bounds = diagram.LaneGrid.GetHeaderBounds(diagram.LaneGrid.RowHeaders[myLane.Value], false);
                    // Bar top = row top + half the line spacing + the height of its top label
                    // panel, so the top labels sit inside the row above the bar. For example, a
                    // row at y 120 with spacing 8 and a 14-high top panel puts the bar at 138.
                    abar.Move(abar.Bounds.X, bounds.Y + this.LineSpacing / 2 + abar.TopPanelHeight);
                    // Placed bars become obstacles so routed links go around them.
                    abar.Obstacle = true;
                }
            }
        }
        }

        /// <summary>
        /// Keeps a row from straddling a printed page break by growing the row before it, which
        /// pushes this row down to start on the next page. It does nothing when page-break
        /// adjustment is off, for the first row, or when the row is at least a page tall, since
        /// such a row cannot fit on one page anyway.
        /// </summary>
        private void AdjustHeightForPageBreak(Header header, bool isGroup, int prevHeader, SizeF printSize)
        {
            if (!(MainDiagram as GanttDiagramPanel).AdjustPageBreaks)
                return;

            if (prevHeader == -1)
                return;

            Rect thebounds = MainDiagram.LaneGrid.GetHeaderBounds(header, false);

            if (thebounds.Height >= printSize.Height)
            {
                return;
            }

            double nextPageBreak = GetNextPageBreak(thebounds, printSize);

            // For example, with a page height of 1000 and a row at y 950 that is 100 high, the
            // next break is 1000 and 1050 > 1000. The previous row grows by 50, so this row starts
            // at 1000.
            if (thebounds.Y + thebounds.Height > nextPageBreak)
            {
                (MainDiagram as GanttDiagramPanel).LaneGrid.RowHeaders[prevHeader].Height =
                    (MainDiagram as GanttDiagramPanel).LaneGrid.RowHeaders[prevHeader].Height + nextPageBreak - thebounds.Y;
            }           
        }        

        private double GetNextPageBreak(Rect bounds, SizeF printSize)
        {
            // Rounds the row's top up to a whole number of page heights; a row starting exactly on
            // a break returns that same break, so any padding added is zero.
            var retPageBreak = printSize.Height * (Math.Ceiling(bounds.Y / printSize.Height));

            return retPageBreak;
        }
        
        /// <summary>
        /// Records the height a bar needs in its lane. Several bars can share a lane, so the lane
        /// keeps the largest TotalHeight, which includes the label panels. Bars with no lane, or an
        /// empty lane list, are left out.
        /// </summary>
        private void SetupOneLane(SortedDictionary<int?, double> laneHeights, BarNodeAdapter abar)
        {
            if (this.LanesSource.Count == 0)
                return;
            int? currentLane = this.LanesSource[(int)abar.Tag];
            if (!currentLane.HasValue)
                return;
            // Shifts the rule's lane past the rows that existed before the bars (see
            // MaximumAxisLane).
            currentLane = currentLane + this.MaximumAxisLane;
            if (laneHeights.ContainsKey(currentLane))
            {
                laneHeights[currentLane] =
                    Math.Max(laneHeights[currentLane], abar.TotalHeight);
            }
            else
            {
                laneHeights.Add(currentLane, abar.TotalHeight);
            }
        }

        /// <summary>
        /// Reserves one row for a group header directly below the highest row used so far, then
        /// recurses into subgroups or registers the bars of a bottom-level group. Because the next
        /// row is always the current maximum plus one, the Add calls never meet an existing key.
        /// groupStartLane is passed by reference so the caller sees the row of the last header
        /// placed.
        /// </summary>
        private void ProcessGroup(CollectionViewGroup aGroup, ref int groupStartLane, SortedDictionary<int?, double> laneHeights,
                SortedDictionary<int?, CollectionViewGroup> groupLaneAssignments)
        {
            // The first group of the chart starts at the first bar row. For example, if the
            // highest used row is 5, the next header goes to row 6.
            groupStartLane = (laneHeights.Count == 0) ? this.MaximumAxisLane : laneHeights.Keys.Max().Value + 1;

            // The header node must already exist, created by ProcessGroups; a missing group throws
            // KeyNotFoundException.
            DiagramNode groupAdapter = GroupElements[aGroup];
            laneHeights.Add(groupStartLane, groupAdapter.Bounds.Height);
            groupLaneAssignments.Add(groupStartLane, aGroup);

            if (!aGroup.IsBottomLevel)
            {
                foreach (CollectionViewGroup subGroup in aGroup.Items)
                {
                    ProcessGroup(subGroup, ref groupStartLane, laneHeights, groupLaneAssignments);
                }
            }
            else
            {
                foreach (BarNodeAdapter abar in aGroup.Items)
                    this.SetupOneLane(laneHeights, abar);
            }
        }

        /// <summary>
        /// Creates the bar nodes for a refresh. It does nothing when the time scale has zero length
        /// or there is no diagram. With no activity source it adds a single placeholder node built
        /// from the template with the container's own DataContext, at a fixed 100 by 100 size.
        /// Otherwise it builds one node per visible activity, then successor lists, the collection
        /// view and group headers, in that order, because grouping reads the finished Elements.
        /// </summary>
        private void AddActivitiesAndRelationships()
        {
            if (this.TimeScaleEnd == this.TimeScaleOrigin)
                return;

            if (this.MainDiagram == null)
                return;

            if (this.ActivitySource == null)
            {
                Control abar = CreateControlFromTemplate(this.DataContext);
                DiagramNodeAdapter adapter = new DiagramNodeAdapter(MainDiagram, abar);
                adapter.Bounds = new Rect(10, 10,
                                        100, 100);
                this.MainDiagram.Nodes.Add(adapter);
                this.Elements.Add(adapter);
                return;
            }

            IxvoTran.Diagramming.Wpf.Diagram diagram = (IxvoTran.Diagramming.Wpf.Diagram)MainPanel;
            // Captured before any bar is added, so bar rows come after the rows already in the
            // grid.
            MaximumAxisLane = diagram.LaneGrid.RowCount;
            MaximumLabelLineHeight = Double.NaN;

            Dictionary<int, BarNodeAdapter> bars = new Dictionary<int, BarNodeAdapter>();

            // Add bar for each activity record
            foreach (BarLabelBase item in this.Labels)
            {
                // Label definitions share the container's data context.
                item.DataContext = this.DataContext;
            }

            // Activities whose bar panel ends up not Visible get no node, so relationships to them
            // are dropped later.
            foreach (Activity anactivity in this.ActivitySource)
            {
                BarContainerPanel ColorPanel = CreateControlFromTemplate(anactivity);
                if (ColorPanel.Visibility == Visibility.Visible)
                {
                    int? barKey = BarContainerBase.GetActivityKey(ColorPanel);

                    Rect bounds = new Rect(0, 0, 0, 0);
                    double myLeft = (double)ColorPanel.GetValue(Canvas.LeftProperty);
                    // Width falls back to the rendered width when none is set, and to one second
                    // of scale width when it is zero, so a zero-length activity still shows as a
                    // small bar.
                    double myWidth = double.IsNaN(ColorPanel.Width) ? ColorPanel.ActualWidth : ColorPanel.Width;
                    if (myWidth == 0)
                        myWidth = this.UnitsPerSecond;

                    BarNodeAdapter adapter;
                    adapter = new BarNodeAdapter(this.MainDiagram, ColorPanel);
                    // The y position starts at 0; ArrangeActivities sets the real row position
                    // later.
                    adapter.Bounds = new Rect(myLeft, bounds.Y, myWidth, ColorPanel.Height);                    
                    adapter.Tag = barKey;
                    // Movement is locked while the node is added and anchors are set, then only
                    // vertical moves are allowed, so a bar can change lanes but not dates.
                    adapter.Constraints.MoveDirection =
                        DirectionConstraint.None;
                    this.MainDiagram.Nodes.Add(adapter);

                    CreateAnchorPoints(adapter);

                    adapter.TotalWidth = adapter.Bounds.Width;
                    // These are bar-only sizes; CreateLabels replaces them with sizes that include
                    // the label panels when captions are shown.
                    adapter.TotalHeight = adapter.Bounds.Height;
                    adapter.Constraints.MoveDirection = DirectionConstraint.Vertical;
                    adapter.EnabledHandles = AdjustmentHandles.Move;
                    adapter.Obstacle = (MainDiagram as GanttDiagramPanel).BarNodesAsObstacle;
                    adapter.Weight = (MainDiagram as GanttDiagramPanel).BarNodeWeight;

                    this.Elements.Add(adapter);
                    // Dictionary.Add throws on a repeated key, so visible activities must have
                    // distinct keys; bars without a key cannot take part in relationships.
                    if (barKey != null)
                    {
                        bars.Add((int)barKey, adapter);
                    }

                    adapter.ZTop();

                    if (ShowCaptions)
                    {
                        // Draw the Labels..
                        CreateLabels(anactivity, adapter);
                    }
                }
            }

            // Now create the "successor" list.
            if (DrawRelationships)
            {
                // Needs the full key-to-bar map, so it runs only after every bar exists.
                CreateSuccessorList(bars);
            }

            // The view must be built after Elements is filled and before ProcessGroups, which
            // reads its Groups.
            CreateCollectionView();
            ProcessGroups();
        }

        /// <summary>
        /// Adds each relationship to its predecessor bar's Successors list, paired with the
        /// successor bar. Relations with either end missing from the visible bars are skipped. The
        /// Value reads of both activity ids throw if an id is null.
        /// </summary>
        private void CreateSuccessorList(Dictionary<int, BarNodeAdapter> bars)
        {
            if (this.RelationshipSource == null)
                return;

            foreach (Relationship relation in this.RelationshipSource)
            {
                // Under CriticalOnly, relations whose Driving flag is explicitly false are
                // skipped; those with no Driving value are kept.
                if (DrawRelationshipsOption == DrawRelationship.CriticalOnly)
                {
                    if (relation.Driving != null)
                        if (!relation.Driving.Value)
                            continue;
                }

                BarNodeAdapter predecessorAdapter = null;
                bars.TryGetValue(relation.PredecessorActivityObjectId.Value, out predecessorAdapter);
                BarNodeAdapter successorAdapter = null;
                bars.TryGetValue(relation.SuccessorActivityObjectId.Value, out successorAdapter);
                if (predecessorAdapter != null && successorAdapter != null)
                    predecessorAdapter.Successors.Add(
                        new KeyValuePair<IBarNodeAdapter, Relationship>(successorAdapter, relation));
            }
        }

        /// <summary>
        /// Rebuilds the group header nodes from scratch on every refresh. Nothing is created when
        /// there is no header template, when captions are hidden, or when the view is not grouped.
        /// Top-level groups start at level 0 and recursion handles nested ones.
        /// </summary>
        private void ProcessGroups()
        {
            this.GroupElements.Clear();
            if (this.GroupHeader == null)
                return;
            if (!this.ShowGroupCaptions)
                return;
            if (this.ElementsCollectionView.Groups == null)
                return;

            foreach (CollectionViewGroup aGroup in this.ElementsCollectionView.Groups)
            {
                CreateGroupHeader(aGroup, 0);
            }
        }

        /// <summary>
        /// Grab the GroupFieldInfo for the specified level
        /// </summary>
        /// <param name="level">The level in the GroupByField that the CollectionViewGroup
        /// is at relative to 0 (no group).</param>
        private GroupSortFieldInfo GetGroupFieldInfoForLevel(int level)
        {
            // Counts only the visible group fields. ElementAt throws ArgumentOutOfRangeException
            // when the level is not below that count.
            GroupSortFieldInfo info = (from anInfo in this.GroupFields where anInfo.Visible == true select anInfo).ElementAt(level);
            return info;
        }

        /// <summary>
        /// Creates the header node for one group and, recursively, for its subgroups. The node gets
        /// a copy of GroupHeader's template and fonts, the group field info for its level as data
        /// context, and the group name as caption. It is as wide as the whole time scale and as
        /// tall as the template's measured height, and each node is stored in GroupElements for row
        /// layout.
        /// </summary>
        private void CreateGroupHeader(CollectionViewGroup aGroup, int level)
        {
            GroupHeader.DataContext = DataContext;
            System.Windows.Controls.Control CtlGroup = new System.Windows.Controls.Control();
            CtlGroup.Template = GroupHeader.Template;
            CtlGroup.FontSize = GroupHeader.FontSize;
            CtlGroup.FontFamily = GroupHeader.FontFamily;
            CtlGroup.FontWeight = GroupHeader.FontWeight;
            CtlGroup.FontStyle = GroupHeader.FontStyle;
            CtlGroup.FontStretch = GroupHeader.FontStretch;
            CtlGroup.DataContext = GetGroupFieldInfoForLevel(level);
            if (aGroup.Name != null)
            {
                // A group with a null name leaves the caption unset.
                CtlGroup.SetValue(BarContainerBase.GroupCaptionProperty, aGroup.Name.ToString());
            }
            CtlGroup.ApplyTemplate();


            DiagramNodeAdapter anode = new DiagramNodeAdapter(MainDiagram, CtlGroup);
            MainDiagram.Nodes.Add(anode);

            CtlGroup.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // Width in diagram units: for example, a 30-day scale is 2592000 seconds, and at
            // 0.0001 units per second that is 259.2.
            double myWidth = (this.TimeScaleEnd - this.TimeScaleOrigin).TotalSeconds * this.UnitsPerSecond;
            double myHeight = CtlGroup.DesiredSize.Height;
            anode.Bounds = new Rect(0, 0, myWidth, myHeight);


            // Sent to the back so bars and labels draw over the header band.
            anode.ZBottom();

            this.GroupElements.Add(aGroup, anode);
            if (!aGroup.IsBottomLevel)
            {
                level = level + 1;
                foreach (CollectionViewGroup subGroup in aGroup.Items)
                {
                    CreateGroupHeader(subGroup, level);
                }
            }
        }

        /// <summary>
        /// Maps each group in the current view to its header node; written by CreateGroupHeader and
        /// read by ProcessGroup and ArrangeActivities, and cleared at the start of ProcessGroups.
        /// </summary>
        public IDictionary<CollectionViewGroup, DiagramNode> GroupElements = new Dictionary<CollectionViewGroup, DiagramNode>();

        /// <summary>
        /// Builds the label panels for one bar: at most one above and one below, each holding all
        /// visible labels for its side. Each label control copies the definition's template, fonts
        /// and wrapping settings and binds its caption to the source field through the label's
        /// formatter. The panels become locked nodes attached to the bar. The bar's TotalWidth and
        /// TotalHeight are then widened to include them, which later sets the lane height.
        /// </summary>
        private void CreateLabels(Activity item, BarNodeAdapter anode)
        {
            Rect bounds = anode.Bounds;

            double LabelWidth = bounds.Width;
            double TotalLabelHeight = 0;

            LabelContainerPanel panelTop = null, panelBottom = null;
            foreach (BarLabelBase thelabel in this.Labels)
            {
                if (!thelabel.Show)
                    continue;

                System.Windows.Controls.Control LabelCtl = new System.Windows.Controls.Control();

                LabelCtl.DataContext = item;
                LabelCtl.Template = thelabel.Template;
                LabelCtl.FontFamily = thelabel.FontFamily;
                LabelCtl.FontSize = thelabel.FontSize;
                LabelCtl.FontStyle = thelabel.FontStyle;
                LabelCtl.FontWeight = thelabel.FontWeight;

                // Copy over the attached wrapping properties
                bool wordWrap = LabelContainerPanel.GetWrapLabels(thelabel);
                // Wrapping settings are attached properties on the definition, so they are copied
                // onto the new control for the panel to read.
                int numberOfLines = LabelContainerPanel.GetWrapTextLinesLimit(thelabel);
                double labelCharactersLimit = LabelContainerPanel.GetLabelCharactersLimit(thelabel);

                LabelContainerPanel.SetWrapLabels(LabelCtl, wordWrap);
                LabelContainerPanel.SetWrapTextLinesLimit(LabelCtl, numberOfLines);
                LabelContainerPanel.SetLabelCharactersLimit(LabelCtl, labelCharactersLimit);

                FieldTypeEnum fieldType = BarContainerBase.GetFieldType(thelabel);
                IValueConverter converter = BarContainerBase.GetFieldFormatter(thelabel);
                // With no source field the caption stays unbound.
                if (!String.IsNullOrEmpty(thelabel.SourceField))
                    LabelCtl.SetBinding(BarLabelBase.CaptionProperty,
                        new Binding(thelabel.SourceField) { Converter = converter, ConverterParameter = fieldType });

                LabelCtl.ApplyTemplate();


                // Only the four corner positions are placed; a label with any other position gets
                // a control that is never added to a panel.
                switch (thelabel.LabelPosition)
                {
                    case LabelPositions.BottomLeft:
                    case LabelPositions.BottomRight:
                        // Panels are created lazily, so a bar with no labels on a side gets no
                        // panel or node for it.
                        if (panelBottom == null)
                        {
                            panelBottom = new LabelContainerPanel()
                            {
                                Style = this.LabelContainerStyle
                            };

                            panelBottom.MainBarWidth = anode.Bounds.Width;
                            panelBottom.ApplyTemplate();
                            AddLogicalChild(panelBottom);
                        }
                        // The shared MaximumLabelLineHeight is updated by the panel through the
                        // ref argument.
                        panelBottom.AddLabel(LabelCtl, thelabel.LabelPosition,
                            ref MaximumLabelLineHeight);
                        break;

                    case LabelPositions.TopRight:
                    case LabelPositions.TopLeft:
                        if (panelTop == null)
                        {
                            panelTop = new LabelContainerPanel()
                            {
                                Style = this.LabelContainerStyle
                            };

                            panelTop.MainBarWidth = anode.Bounds.Width;
                            panelTop.ApplyTemplate();
                            AddLogicalChild(panelTop);
                        }
                        panelTop.AddLabel(LabelCtl, thelabel.LabelPosition,
                            ref MaximumLabelLineHeight);
                        break;

                    default:
                        break;
                }

            }

            //Attach the created panelTop and PanelBottom to their bars            

            if (panelTop != null)
            {
                // The panel is arranged first so its Width and Height are known for the node
                // bounds.
                panelTop.Arrange();

                DiagramNode labelNode;

                labelNode = new DiagramNodeAdapter(MainDiagram, panelTop);

                if (this.TruncateLabels)
                {
                    // With truncation on, the panel is cut at the end of the time scale. For
                    // example, with a scale end at 500, a bar at 450 and a panel 80 wide, the
                    // panel becomes 50 wide.
                    TimeSpan span = TimeScaleEnd - TimeScaleOrigin;
                    double endPosition = span.TotalSeconds * UnitsPerSecond;
                    Rect endBounds = anode.Bounds;
                    if (endBounds.Left + panelTop.Width > endPosition)
                        panelTop.Width = endPosition - anode.Bounds.Left;
                }

                // The top panel sits directly above the bar, its bottom edge on the bar's top
                // edge.
                labelNode.Bounds = new Rect(anode.Bounds.X,
                        anode.Bounds.Top - panelTop.Height, panelTop.Width, panelTop.Height);

                MainDiagram.Nodes.Add(labelNode);
                // Attaching makes the label node follow the bar when the bar is moved between
                // lanes.
                labelNode.AttachTo(anode, AttachToNode.TopLeft);

                // width and height
                LabelWidth = Math.Max(LabelWidth, panelTop.Width);
                TotalLabelHeight += panelTop.Height;

                // ArrangeActivities adds this height when placing the bar, leaving room for the
                // panel inside the row.
                anode.TopPanelHeight = panelTop.Height;
                anode.TopLabelPanel = panelTop;

                // Set z-order
                labelNode.ZTop();

                // Set obstacle
                labelNode.Obstacle = (MainDiagram as GanttDiagramPanel).LabelNodesAsObstacle;
                // Obstacle and weight come from the diagram panel's settings, as for bars.
                labelNode.Weight = (MainDiagram as GanttDiagramPanel).LabelNodeWeight;
                labelNode.Locked = true;
            }

            if (panelBottom != null)
            {
                // Same steps as the top panel, but the node sits at the bar's bottom edge and is
                // attached at the bottom right.
                panelBottom.Arrange();
                DiagramNode labelNode;

                labelNode = new DiagramNodeAdapter(MainDiagram, panelBottom);

                if (this.TruncateLabels)
                {                    
                    double endPosition = (TimeScaleEnd - TimeScaleOrigin).TotalSeconds * UnitsPerSecond;                    
                    {
                        Rect endBounds = anode.Bounds;
                        if (endBounds.Left + panelBottom.Width > endPosition)
                            panelBottom.Width = endPosition - anode.Bounds.Left;
                    }
                }

                labelNode.Bounds = new Rect(anode.Bounds.X,
                        anode.Bounds.Bottom, panelBottom.Width, panelBottom.Height);

                MainDiagram.Nodes.Add(labelNode);
                labelNode.AttachTo(anode, AttachToNode.BottomRight);

                LabelWidth = Math.Max(LabelWidth, panelBottom.Width);
                TotalLabelHeight += panelBottom.Height;

                anode.BottomLabelPanel = panelBottom;

                labelNode.ZTop();

                labelNode.Obstacle = (MainDiagram as GanttDiagramPanel).LabelNodesAsObstacle;
                labelNode.Weight = (MainDiagram as GanttDiagramPanel).LabelNodeWeight;

                // The bottom label node cannot be moved or resized on its own.
                labelNode.Constraints.MoveDirection = DirectionConstraint.None;
                labelNode.EnabledHandles = AdjustmentHandles.None;
                labelNode.Locked = true;
            }

            anode.TotalWidth = LabelWidth;
            // Total height is bar plus both panels; for example, a 16-high bar with a 14-high top
            // panel and a 12-high bottom panel needs 42, before LineSpacing.
            anode.TotalHeight = TotalLabelHeight + anode.Bounds.Height;
        }

        /// <summary>
        /// Defines eight anchor points, four with x 0 (indices 0–3) and four with x 100 (indices
        /// 4–7), each set in the same y order. CreateRelationships picks links by these indices:
        /// start-based ends use 0–3, finish-based ends use 4–7. Critical links use indices 2, 3, 6
        /// and 7, so they attach at different y positions than the others.
        /// </summary>
        private void CreateAnchorPoints(DiagramNode anode)
        {
            anode.AnchorPattern = new AnchorPattern();
            anode.AnchorPattern.Points.Add(new IxvoTran.Diagramming.Wpf.AnchorPoint(0, 50, false, true, IxvoTran.Diagramming.Wpf.MarkStyle.None));

            anode.AnchorPattern.Points.Add(new IxvoTran.Diagramming.Wpf.AnchorPoint(0, 75, true, false, IxvoTran.Diagramming.Wpf.MarkStyle.None));
            anode.AnchorPattern.Points.Add(new IxvoTran.Diagramming.Wpf.AnchorPoint(0, 750.0 / 20, false, true, IxvoTran.Diagramming.Wpf.MarkStyle.None));
            anode.AnchorPattern.Points.Add(new IxvoTran.Diagramming.Wpf.AnchorPoint(0, 1750.0 / 20, true, false, IxvoTran.Diagramming.Wpf.MarkStyle.None));

            anode.AnchorPattern.Points.Add(new IxvoTran.Diagramming.Wpf.AnchorPoint(100, 50, false, true, IxvoTran.Diagramming.Wpf.MarkStyle.None));
            anode.AnchorPattern.Points.Add(new IxvoTran.Diagramming.Wpf.AnchorPoint(100, 75, true, false, IxvoTran.Diagramming.Wpf.MarkStyle.None));
            anode.AnchorPattern.Points.Add(new IxvoTran.Diagramming.Wpf.AnchorPoint(100, 750.0 / 20, false, true, IxvoTran.Diagramming.Wpf.MarkStyle.None));
            anode.AnchorPattern.Points.Add(new IxvoTran.Diagramming.Wpf.AnchorPoint(100, 1750.0 / 20, true, false, IxvoTran.Diagramming.Wpf.MarkStyle.None));
        }

        /// <summary>
        /// See Domain.Constants.RelationType for relationship type explanation
        /// </summary>
        private void CreateRelationships()
        {

            // Clearing the templates first makes this refresh build new ones from the current line
            // styles.
            _drivingLink = null;
            _criticalLink = null;
            _normalLink = null;
            foreach (IxvoTran.Diagramming.Wpf.DiagramNode theNode in this.ElementsCollectionView)
            {
                BarNodeAdapter fromActivity = theNode as BarNodeAdapter;

                if (fromActivity == null)
                    return; // We don't handle Labels as obstacle therefore

                foreach (KeyValuePair<IBarNodeAdapter, Relationship> item in fromActivity.Successors)
                {

                    Relationship aRelation = item.Value;

                    IxvoTran.Diagramming.Wpf.DiagramLink link = GetFormattedLink(aRelation);

                    IxvoTran.Diagramming.Wpf.DiagramLink linkToUse =
                    new IxvoTran.Diagramming.Wpf.DiagramLink(link, theNode,
                                                               item.Key as BarNodeAdapter);

                    // Set OriginAnchor and TargetAnchor
                    {
                        // Driving or critical relations both use the alternate anchor pair. A
                        // relation type outside the four cases keeps the link's default anchors.
                        bool critical = (aRelation.Driving == true) || (aRelation.Critical == true);
                        switch (aRelation.Type)
                        {
                            case RelationType.PR_FS:
                                // Finish-to-start: for example, a non-critical link goes from
                                // anchor 4 (x 100) on the predecessor to anchor 1 (x 0) on the
                                // successor.
                                linkToUse.OriginAnchor = critical ? 6 : 4;
                                linkToUse.DestinationAnchor = critical ? 3 : 1;
                                break;

                            case RelationType.PR_FF:
                                linkToUse.OriginAnchor = critical ? 6 : 4;
                                linkToUse.DestinationAnchor = critical ? 7 : 5;
                                break;

                            case RelationType.PR_SS:
                                linkToUse.OriginAnchor = critical ? 2 : 0;
                                linkToUse.DestinationAnchor = critical ? 3 : 1;
                                break;

                            case RelationType.PR_SF:
                                linkToUse.OriginAnchor = critical ? 2 : 0;
                                linkToUse.DestinationAnchor = critical ? 7 : 5;
                                break;
                        }
                    }

                    // The relationship is kept in the Tag so the drawn link can be traced back to
                    // its data.
                    linkToUse.Tag = aRelation;
                    linkToUse.ZBottom();

                    // Without auto-routing, links are drawn as three horizontal-first segments.
                    if (!linkToUse.AutoRoute)
                    {
                        linkToUse.SegmentCount = 3;
                        linkToUse.CascadeOrientation = IxvoTran.Diagramming.Wpf.Orientation.Horizontal;
                    }

                    MainDiagram.Links.Add(linkToUse);
                }
            }

            // Avoid the issue about same brush/pen being used in multiple UIElements...
            _drivingLink = null;
            _criticalLink = null;
            _normalLink = null;
        }

        /// <summary>
        /// Builds the base link shared by all categories. Arrow sizes scale with the square root of
        /// the bar height; for example, BarHeight 16 gives a head of 8 and intermediate marks of 4.
        /// Both ends are fixed to their anchors, and crossings and auto-routing follow the diagram
        /// panel's settings.
        /// </summary>
        private IxvoTran.Diagramming.Wpf.DiagramLink CreateBasicLink()
        {                        
            var retLink = new IxvoTran.Diagramming.Wpf.DiagramLink(MainDiagram)
            {
                HeadShape = ArrowHeads.Triangle,
                HeadShapeSize = Math.Sqrt(BarHeight) * 2,
                IntermediateShape = ArrowHeads.Triangle,
                IntermediateShapeSize = Math.Sqrt(BarHeight),
                DrawCrossings = (MainDiagram as GanttDiagramPanel).DrawCrossings,
                AutoRoute = (MainDiagram as GanttDiagramPanel).EnableAutoRoute,
                AllowMoveEnd = false,
                AllowMoveStart = false
            };
            return retLink;
        }

        /// <summary>
        /// Returns the cached template link for the relation's category, creating it on first use
        /// and applying the matching line style if one is set. Critical takes precedence over
        /// Driving, so a relation that is both gets the critical style. Any relation that is
        /// neither, including null flags, gets the normal style.
        /// </summary>
        private IxvoTran.Diagramming.Wpf.DiagramLink GetFormattedLink(Relationship aRelation)
        {
            if (aRelation.Critical != null && aRelation.Critical.Value)
            {
                if (_criticalLink == null)
                {
                    this._criticalLink = CreateBasicLink();

                    if (this.CriticalLineStyle != null)
                    {
                        // Set the other properties as desired
                        _criticalLink.StrokeThickness =
                            this.CriticalLineStyle.StrokeThickness;
                        _criticalLink.Stroke = this.CriticalLineStyle.LineColor;
                        _criticalLink.Brush = this.CriticalLineStyle.LineColor;
                        // The arrow head uses the same color as the line.
                        _criticalLink.HeadPen.Brush = this.CriticalLineStyle.LineColor;

                        _criticalLink.StrokeStartLineCap =
                            this.CriticalLineStyle.StrokeStartLineCap;
                        _criticalLink.StrokeEndLineCap =
                            this.CriticalLineStyle.StrokeEndLineCap;
                        _criticalLink.StrokeDashCap =
                            this.CriticalLineStyle.StrokeDashCap;
                        // Dash offset 0 starts every dash pattern at the link origin.
                        _criticalLink.StrokeDashStyle =
                            new DashStyle(CriticalLineStyle.DashCollection, 0);
                    }
                }
                return _criticalLink;
            }
            else if (aRelation.Driving != null && aRelation.Driving.Value)
            {
                if (_drivingLink == null)
                {
                    this._drivingLink = CreateBasicLink();
                    if (this.DrivingLineStyle != null)
                    {
                        // Set the other properties as desired
                        _drivingLink.StrokeThickness =
                            this.DrivingLineStyle.StrokeThickness;
                        _drivingLink.Stroke = this.DrivingLineStyle.LineColor;
                        _drivingLink.Brush = this.DrivingLineStyle.LineColor;
                        _drivingLink.HeadPen.Brush = this.DrivingLineStyle.LineColor;

                        _drivingLink.StrokeStartLineCap =
                            this.DrivingLineStyle.StrokeStartLineCap;
                        _drivingLink.StrokeEndLineCap =
                            this.DrivingLineStyle.StrokeEndLineCap;
                        _drivingLink.StrokeDashCap = this.DrivingLineStyle.StrokeDashCap;
                        _drivingLink.StrokeDashStyle =
                            new DashStyle(DrivingLineStyle.DashCollection, 0);
                    }
                }
                return _drivingLink;
            }
            else
            {
                if (_normalLink == null)
                {
                    this._normalLink = CreateBasicLink();

                    if (this.NormalLineStyle != null)
                    {
                        // Set the other properties as desired
                        _normalLink.StrokeThickness =
                            this.NormalLineStyle.StrokeThickness;
                        _normalLink.Stroke = this.NormalLineStyle.LineColor;
                        _normalLink.Brush = this.NormalLineStyle.LineColor;
                        _normalLink.HeadPen.Brush = this.NormalLineStyle.LineColor;

                        _normalLink.StrokeStartLineCap =
                            this.NormalLineStyle.StrokeStartLineCap;
                        _normalLink.StrokeEndLineCap =
                            this.NormalLineStyle.StrokeEndLineCap;
                        _normalLink.StrokeDashCap =
                            this.NormalLineStyle.StrokeDashCap;
                        _normalLink.StrokeDashStyle =
                            new DashStyle(NormalLineStyle.DashCollection, 0);
                    }
                }
                return _normalLink;
            }
        }

        /// <summary>
        /// Builds the bar panel for one data item. The panel is given the bar container template,
        /// added as a logical child, and filled with one control from each bar definition, using
        /// the bar height and the panel's units-per-second. Definitions that return no control are
        /// skipped. After arranging, it binds start date, finish date and activity key from the
        /// configured paths; the key binding is what GetActivityKey reads in
        /// AddActivitiesAndRelationships.
        /// </summary>
        private BarContainerPanel CreateControlFromTemplate(object item)
        {
            BarContainerPanel ControlContainer =
                new BarContainerPanel()
                {
                    DataContext = item,
                    Template = this.BarContainerTemplate
                };
            ControlContainer.ApplyTemplate();
            AddLogicalChild(ControlContainer);

            foreach (BarBase thebar in this.Bars)
            {
                System.Windows.Controls.Control BarControl =
                    thebar.CreateControl(ControlContainer, this.BarHeight,
                        ControlContainer.DataContext,
                        Convert.ToDouble(ControlContainer.GetValue(GanttBase.UnitsPerSecondProperty)));

                if (BarControl != null)
                    ControlContainer.AddBar(BarControl, thebar);
            }


            // Arranged after all bar controls are added, so its size reflects every bar.
            ControlContainer.Arrange();


            if (this.StartDatePath != null)
            {
                ControlContainer.SetBinding(BarContainerBase.StartDateProperty, new Binding(this.StartDatePath));
            }

            if (this.FinishDatePath != null)
            {
                ControlContainer.SetBinding(BarContainerBase.FinishDateProperty, new Binding(this.FinishDatePath));
            }

            if (this.ActivityKeyPath != null)
            {
                ControlContainer.SetBinding(BarContainerBase.ActivityKeyProperty, new Binding(this.ActivityKeyPath));
            }

            return ControlContainer;
        }
    }
}
