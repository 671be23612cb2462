/*
 * Draws a heatmap glow and bookmark markers for the diagram of DiagramView into the zu child
 * collection, on top of what the Overview base already provides. Changing any of the four
 * appearance properties rebuilds at once, while ScheduleRefresh debounces rebuilds through a
 * timer. Each rebuild clears zu, scores every node from its activity level and optional graph
 * metrics, and keeps the highest score per node. It then draws one radial-gradient ellipse per
 * scored node, followed by a border and a marker for each bookmark. Mouse-downs on bookmark
 * visuals are re-raised on zv as plain MouseDown events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using IxvoTran.Graphs;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a mini map.
    /// </summary>
    public class MiniMap : Overview
    {
        /// <summary>
        /// Overrides the default style key so WPF looks up a theme style keyed to MiniMap itself
        /// rather than the style inherited from Overview.
        /// </summary>
        static MiniMap()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(MiniMap),
                new FrameworkPropertyMetadata(typeof(MiniMap)));
        }


        /// <summary>
        /// Gets or sets whether the heatmap is displayed on the MiniMap.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowHeatmap
        {
            get { return (bool)GetValue(ShowHeatmapProperty); }
            set { SetValue(ShowHeatmapProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowHeatmap"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ShowHeatmapProperty =
            System.Windows.DependencyProperty.Register("ShowHeatmap", typeof(bool), typeof(MiniMap),
            new System.Windows.PropertyMetadata(true, OnShowHeatmapChanged));


        /// <summary>
        /// Rebuilds synchronously instead of going through ScheduleRefresh, so a property change
        /// shows up without the 50 ms delay.
        /// </summary>
        private static void OnShowHeatmapChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var map = (MiniMap)dependencyObject;
            map.RebuildVisuals();
        }


        /// <summary>
        /// Gets or sets whether bookmarks are displayed on the MiniMap.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowBookmarks
        {
            get { return (bool)GetValue(ShowBookmarksProperty); }
            set { SetValue(ShowBookmarksProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowBookmarks"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ShowBookmarksProperty =
            System.Windows.DependencyProperty.Register("ShowBookmarks", typeof(bool), typeof(MiniMap),
            new System.Windows.PropertyMetadata(true, OnShowBookmarksChanged));


        /// <summary>
        /// Hiding or showing bookmarks needs a full rebuild, because RebuildVisuals clears every
        /// child before drawing.
        /// </summary>
        private static void OnShowBookmarksChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var map = (MiniMap)dependencyObject;
            map.RebuildVisuals();
        }


        /// <summary>
        /// Gets or sets the active heatmap types.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(HeatmapMode.All)]
        public HeatmapMode HeatmapMode
        {
            get { return (HeatmapMode)GetValue(HeatmapModeProperty); }
            set { SetValue(HeatmapModeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="HeatmapMode"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty HeatmapModeProperty =
            System.Windows.DependencyProperty.Register("HeatmapMode", typeof(HeatmapMode), typeof(MiniMap),
            new System.Windows.PropertyMetadata(HeatmapMode.All, OnHeatmapModeChanged));


        /// <summary>
        /// HeatmapMode is read as bit flags in RebuildVisuals, so any change of flags can add or
        /// remove topology work.
        /// </summary>
        private static void OnHeatmapModeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var map = (MiniMap)dependencyObject;
            map.RebuildVisuals();
        }


        /// <summary>
        /// Gets or sets the appearance of bookmark markers on the MiniMap.
        /// </summary>
        [Category("Appearance")]
        public DataTemplate BookmarkTemplate
        {
            get { return (DataTemplate)GetValue(BookmarkTemplateProperty); }
            set { SetValue(BookmarkTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="BookmarkTemplate"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty BookmarkTemplateProperty =
            System.Windows.DependencyProperty.Register("BookmarkTemplate", typeof(DataTemplate), typeof(MiniMap),
            new System.Windows.PropertyMetadata(null, OnBookmarkTemplateChanged));


        /// <summary>
        /// The template is only consulted for bookmarks without an Icon, but the rebuild is
        /// unconditional.
        /// </summary>
        private static void OnBookmarkTemplateChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var map = (MiniMap)dependencyObject;
            map.RebuildVisuals();
        }


        /// <summary>
        /// Debounces rebuilds: each call restarts a 50 ms countdown, so calls at 0, 30 and 60 ms
        /// produce a single RebuildVisuals at about 110 ms.
        /// </summary>
        internal override void ScheduleRefresh()
        {
            base.ScheduleRefresh();

            // The timer is created lazily on first use and its Tick handler is attached only here,
            // so repeated calls never subscribe twice.
            if (refreshTimer == null)
            {
                refreshTimer = new DispatcherTimer();
                refreshTimer.Interval = System.TimeSpan.FromMilliseconds(50);
                refreshTimer.Tick += OnRefreshTimerTick;
            }

            // Stop followed by Start resets the elapsed interval; calling Start alone on a running
            // timer would not push the tick back.
            refreshTimer.Stop();
            refreshTimer.Start();
        }


        /// <summary>
        /// Clears and redraws every heatmap and bookmark visual from the current diagram state;
        /// nothing from a previous rebuild is kept.
        /// </summary>
        internal override void RebuildVisuals()
        {
            // Without zu there is nowhere to draw, so the method leaves early without touching
            // anything.
            if (zu == null)
                return;

            // Clearing happens before the diagram check so that detaching the view or diagram also
            // removes the stale visuals.
            zu.Children.Clear();

            if (this.DiagramView == null || this.DiagramView.Diagram == null)
                return;

            Diagram diagram = this.DiagramView.Diagram;

            // Both switches must allow it; HeatmapMode.None with ShowHeatmap true still draws no
            // heatmap.
            if (ShowHeatmap && HeatmapMode != HeatmapMode.None)
            {
                // Collect heatmap values for each node
                var nodeHeatmaps = new Dictionary<DiagramNode, double>();
                // Every node is seeded with 0 so the indexer reads inside the Math.Max calls below
                // never miss, and unscored nodes are filtered out at draw time.
                foreach (DiagramNode node in diagram.Nodes)
                    nodeHeatmaps[node] = 0.0;

                // Activity level contribution
                if ((HeatmapMode & HeatmapMode.ActivityLevel) != 0)
                {
                    foreach (DiagramNode node in diagram.Nodes)
                    {
                        // Scores from each source are combined by maximum, not sum: activity 0.4
                        // and normalized betweenness 0.8 leave the node at 0.8.
                        if (node.ActivityLevel > 0.0)
                            nodeHeatmaps[node] = Math.Max(nodeHeatmaps[node], node.ActivityLevel);
                    }
                }

                // Graph topology heatmaps (betweenness, fan-in/fan-out, articulation points)
                var needsTopology = (HeatmapMode & HeatmapMode.AllTopology) != 0;
                // The graph is only built when at least one topology flag is set and the diagram
                // has nodes, because building it is the costly step.
                if (needsTopology && diagram.Nodes.Count > 0)
                {
                    var nodeToVertex = new Dictionary<Vertex, DiagramNode>();
                    var linkToEdge = new System.Collections.Generic.Dictionary<Edge, DiagramLink>();
                    // Both dictionaries are passed in empty and read afterwards; lookups below go
                    // from a Vertex back to its DiagramNode.
                    var graph = GraphBuilder.FromDiagram(diagram, nodeToVertex, linkToEdge);

                    if ((HeatmapMode & HeatmapMode.BetweennessCentrality) != 0)
                    {
                        var betweenness = graph.GetBetweennessCentrality();
                        // Weights are scaled by the largest one so the top vertex gets 1.0:
                        // weights 2, 5 and 10 become 0.2, 0.5 and 1.0.
                        double maxBC = 0.0;
                        foreach (var v in betweenness)
                        {
                            if (v.Weight > maxBC)
                                maxBC = v.Weight;
                        }
                        // When the largest weight is 0.0001 or less, for example all zero,
                        // normalization is skipped entirely so nothing is divided by a near-zero
                        // value.
                        if (maxBC > 0.0001)
                        {
                            foreach (var v in betweenness)
                            {
                                double normalized = v.Weight / maxBC;
                                // Vertices with no matching node are ignored rather than throwing
                                // on the indexer.
                                if (nodeToVertex.ContainsKey(v))
                                {
                                    var node = nodeToVertex[v];
                                    nodeHeatmaps[node] = Math.Max(nodeHeatmaps[node], normalized);
                                }
                            }
                        }
                    }

                    if ((HeatmapMode & HeatmapMode.FanInFanOut) != 0)
                    {
                        // Fan-in/fan-out weights use the same max-normalization and near-zero
                        // guard as betweenness.
                        var fanBottlenecks = graph.GetFanInFanOutBottlenecks();
                        double maxFan = 0.0;
                        foreach (var v in fanBottlenecks)
                        {
                            if (v.Weight > maxFan)
                                maxFan = v.Weight;
                        }
                        if (maxFan > 0.0001)
                        {
                            foreach (var v in fanBottlenecks)
                            {
                                double normalized = v.Weight / maxFan;
                                if (nodeToVertex.ContainsKey(v))
                                {
                                    var node = nodeToVertex[v];
                                    nodeHeatmaps[node] = Math.Max(nodeHeatmaps[node], normalized);
                                }
                            }
                        }
                    }

                    if ((HeatmapMode & HeatmapMode.ArticulationPoints) != 0)
                    {
                        // Cut vertices get full intensity 1.0 with no scaling, so they always show
                        // the hottest colour.
                        var cutVertices = graph.CutVertices();
                        foreach (var v in cutVertices)
                        {
                            if (nodeToVertex.ContainsKey(v))
                            {
                                var node = nodeToVertex[v];
                                nodeHeatmaps[node] = Math.Max(nodeHeatmaps[node], 1.0);
                            }
                        }
                    }
                }

                // Draw heatmap overlays on the MiniMap
                foreach (var kvp in nodeHeatmaps)
                {
                    DiagramNode node = kvp.Key;
                    double intensity = kvp.Value;
                    // Nodes that stayed at 0 get no ellipse.
                    if (intensity <= 0)
                        continue;

                    Rect bounds = node.GetBounds();
                    Rect mappedBounds = zv != null ? zv.fzp(bounds) : bounds;

                    var circle = new Ellipse();
                    // Each half-size is 1.5 times the mapped extent with a floor of 15. A 20-wide
                    // node gives a half-width of 30 and a 60-wide ellipse, while a 4-wide node is
                    // raised to a half-width of 15 and a 30-wide ellipse.
                    double circleWidth = Math.Max(15, mappedBounds.Width * 1.5);
                    double circleHeight = Math.Max(15, mappedBounds.Height * 1.5);
                    circle.Width = circleWidth * 2;
                    circle.Height = circleHeight * 2;

                    circle.Fill = CreateHeatmapBrush(intensity);

                    Point center = Utilities.brp(mappedBounds);
                    // Offsetting by the half-size centres the ellipse, which is twice that size,
                    // on the point returned by brp.
                    Canvas.SetLeft(circle, center.X - circleWidth);
                    Canvas.SetTop(circle, center.Y - circleHeight);

                    zu.Children.Add(circle);
                }
            }

            // Draw Bookmarks
            if (ShowBookmarks && diagram.Bookmarks != null)
            {
                foreach (DiagramBookmark bookmark in diagram.Bookmarks)
                {
                    // Bookmarks whose target bounds are empty or have a non-positive width or
                    // height are skipped, so they get neither a border nor a marker.
                    if (bookmark.TargetBounds.IsEmpty || bookmark.TargetBounds.Width <= 0 || bookmark.TargetBounds.Height <= 0)
                        continue;

                    Rect mappedBounds = zv != null ? zv.fzp(bookmark.TargetBounds) : bookmark.TargetBounds;

                    var boundsBorder = new Border();
                    boundsBorder.Width = mappedBounds.Width;
                    boundsBorder.Height = mappedBounds.Height;
                    boundsBorder.ToolTip = bookmark.Title;

                    Brush strokeBrush = bookmark.Brush ?? Brushes.LightSkyBlue;
                    Brush fillBrush;

                    // The bookmark's brush is cloned before its Opacity is lowered to 0.15, so the
                    // stroke keeps full opacity and the bookmark's own brush, even if frozen, is
                    // not modified.
                    if (bookmark.Brush != null)
                    {
                        fillBrush = bookmark.Brush.Clone();
                        fillBrush.Opacity = 0.15;
                    }
                    else
                    {
                        fillBrush = new SolidColorBrush(Color.FromArgb(40, 135, 206, 250)); // LightSkyBlue with 15% Opacity
                    }

                    boundsBorder.BorderBrush = strokeBrush;
                    boundsBorder.BorderThickness = new Thickness(1);
                    boundsBorder.Background = fillBrush;
                    boundsBorder.PreviewMouseDown += OnBookmarkPreviewMouseDown;

                    Canvas.SetLeft(boundsBorder, mappedBounds.X);
                    Canvas.SetTop(boundsBorder, mappedBounds.Y);
                    zu.Children.Add(boundsBorder);

                    // Draw marker icon
                    double iconWidth = 16;
                    double iconHeight = 16;

                    FrameworkElement markerVisual;
                    // Marker choice order: the bookmark's Icon wins, then BookmarkTemplate with
                    // the bookmark as content, and otherwise a built-in pin path filled with the
                    // stroke brush plus a small white dot.
                    if (bookmark.Icon != null)
                    {
                        markerVisual = new System.Windows.Controls.Image
                        {
                            Source = bookmark.Icon,
                            Width = iconWidth,
                            Height = iconHeight,
                            Stretch = System.Windows.Media.Stretch.Uniform
                        };
                    }
                    else if (this.BookmarkTemplate != null)
                    {
                        markerVisual = new ContentPresenter
                        {
                            Content = bookmark,
                            ContentTemplate = this.BookmarkTemplate,
                            Width = iconWidth,
                            Height = iconHeight
                        };
                    }
                    else 
                    {
                        var markerPin = new System.Windows.Controls.Grid { Width = iconWidth, Height = iconHeight };
                        var pathVisuals = new System.Windows.Shapes.Path
                        {
                            Data = System.Windows.Media.Geometry.Parse("M 8,0 C 3.5817,0 -2.220446E-16,3.5817002 -8.8817842E-16,8 -8.8817842E-16,11.38409 8,16 8,16 8,16 16,11.38409 16,8 16,3.5817 12.4183,0 8,0 Z"),
                            Fill = strokeBrush,
                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center, 
                            VerticalAlignment = System.Windows.VerticalAlignment.Center
                        };
                        // The bottom margin of 8 lifts the 4 by 4 dot above the vertical centre of
                        // the 16 by 16 grid.
                        var ellipse = new Ellipse
                        {
                            Width = 4,
                            Height = 4,
                            Fill = System.Windows.Media.Brushes.White,
                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center, 
                            VerticalAlignment = System.Windows.VerticalAlignment.Center,
                            Margin = new Thickness(0, 0, 0, 8)
                        };

                        markerPin.Children.Add(pathVisuals);
                        markerPin.Children.Add(ellipse);
                        markerVisual = markerPin;
                    }

                    markerVisual.ToolTip = bookmark.Title;
                    // Both the border and the marker use the same handler, so a click on either is
                    // forwarded the same way.
                    markerVisual.PreviewMouseDown += OnBookmarkPreviewMouseDown;

                    Point center = Utilities.brp(mappedBounds);
                    // Shifting left by half the width and up by the full height puts the marker's
                    // bottom-centre on the point brp returns. For a point at (100, 50), the 16 by
                    // 16 marker spans 92–108 horizontally and 34–50 vertically.
                    Canvas.SetLeft(markerVisual, center.X - iconWidth / 2);
                    Canvas.SetTop(markerVisual, center.Y - iconHeight);

                    zu.Children.Add(markerVisual);
                }
            }
        }

        /// <summary>
        /// When zv is set, the click is re-raised there as a MouseDown event whose source is the
        /// clicked bookmark element. When zv is null the original event continues unchanged.
        /// </summary>
        private void OnBookmarkPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (zv != null)
            {
                // A new args object is built because a routed args instance that is already being
                // routed cannot be raised again as a different event.
                var args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton);
                args.RoutedEvent = Mouse.MouseDownEvent;
                args.Source = sender;
                zv.RaiseEvent(args);

                // Marking the original preview event handled stops it from continuing to route.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Maps intensity to colour in three bands. Below 0.33 the colour is green and its alpha
        /// rises from 0 to 120 (0.1 gives alpha 36). Up to 0.66 red rises toward yellow (0.5 gives
        /// R 131). Above that, green falls toward red (0.9 gives G 74, and 1.0 is pure red). The
        /// Math.Min clamp keeps intensities above 1 at pure red instead of wrapping the byte.
        /// </summary>
        private Brush CreateHeatmapBrush(double intensity)
        {
            // Simple color mapping for heatmap: Green -> Yellow -> Red
            Color c;
            if (intensity < 0.33)
            {
                double ratio = intensity / 0.33;
                c = Color.FromArgb((byte)(120 * ratio), 0, 255, 0);
            }
            else if (intensity < 0.66)
            {
                double ratio = (intensity - 0.33) / 0.33;
                c = Color.FromArgb(120, (byte)(255 * ratio), 255, 0);
            }
            else
            {
                double ratio = Math.Min(1.0, (intensity - 0.66) / 0.34);
                c = Color.FromArgb(120, 255, (byte)(255 * (1 - ratio)), 0);
            }

            // The gradient fades from the band colour at the centre to the same RGB at alpha 0 at
            // the edge, giving a soft glow rather than a solid disc.
            var rgbrush = new RadialGradientBrush();
            rgbrush.GradientStops.Add(new GradientStop(c, 0.0));
            rgbrush.GradientStops.Add(new GradientStop(Color.FromArgb(0, c.R, c.G, c.B), 1.0));
            return rgbrush;
        }

        /// <summary>
        /// Stopping on the first tick makes the timer one-shot, so each burst of ScheduleRefresh
        /// calls yields exactly one rebuild.
        /// </summary>
        private void OnRefreshTimerTick(object sender, System.EventArgs e)
        {
            refreshTimer.Stop();
            RebuildVisuals();
        }


        #region Fields

        /// <summary>
        /// Created on the first ScheduleRefresh call and reused afterwards; it stays null until
        /// then.
        /// </summary>
        private DispatcherTimer refreshTimer;

        #endregion
    }
}
