/*
 * Builds dashboard layouts from nested StackPanel and GridPanel containers and can attach them to
 * a dashboard. Each Create method only builds and returns a container. Each CreateAndAdd method
 * calls its Create counterpart with the same arguments, then appends the result to the dashboard's
 * LayoutPanel children. The convenience overloads wrap single components or axes into arrays,
 * turning a null argument into a null array. They then call one of four general builders:
 * CreateLayout for rows or columns of components, CreatePlotAndAxes for a plot framed by axes in a
 * grid, and CreateColumnLayout and CreateRowLayout for stacks of plots with axes at both ends.
 * Every axis passed in has its side flag overwritten to match where the builder places it.
 */
using IxvoTran.Charting.Components;

#pragma warning disable CS1587

namespace IxvoTran.Charting.WinForms
{
        /// <summary>
        /// Provides methods for easy creation and adding of common dashboard layouts.
        /// </summary>
        public class LayoutBuilder
        {
            /// <summary>
            /// Dashboard whose LayoutPanel receives every container built by a CreateAndAdd method;
            /// the plain Create methods never read it.
            /// </summary>
            private Dashboard board;
            /// <summary>
            /// Stores the dashboard without a check; a null board is only noticed when a
            /// CreateAndAdd method reads board.LayoutPanel and throws a NullReferenceException.
            /// </summary>
            public LayoutBuilder(Dashboard board)
            {
                this.board = board;
            }

            #region public methods
            /// <summary>
            /// Builds the layout first and adds it afterwards, so the returned panel is the same
            /// instance now held in the dashboard's LayoutPanel children and can still be adjusted
            /// by the caller.
            /// </summary>
            public StackPanel CreateAndAdd1By2RowLayout(Component row1, Component row2col1, Component row2col2)
            {
                StackPanel panel = Create1By2RowLayout(row1, row2col1, row2col2);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            public StackPanel CreateAndAdd2By1RowLayout(Component row1col1, Component row1col2, Component row2)
            {
                StackPanel panel = Create2By1RowLayout(row1col1, row1col2, row2);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            public StackPanel CreateAndAdd2By1ColumnLayout(Component col1row1, Component col1row2, Component col2)
            {
                StackPanel panel = Create2By1ColumnLayout(col1row1, col1row2, col2);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            public StackPanel CreateAndAdd1By2ColumnLayout(Component col1, Component col2row1, Component col2row2)
            {
                StackPanel panel = Create1By2ColumnLayout(col1, col2row1, col2row2);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            public StackPanel CreateAndAdd2By2Layout(Component row1col1, Component row1col2, Component row2col1, Component row2col2)
            {
                StackPanel panel = Create2By2Layout(row1col1, row1col2, row2col1, row2col2);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            /// <summary>
            /// Passes the two pairs as rows and null as the third row, so CreateLayout returns a
            /// vertical root holding two horizontal rows of two components each.
            /// </summary>
            public StackPanel Create2By2Layout(Component row1col1, Component row1col2, Component row2col1, Component row2col2)
            {
                return CreateLayout(false, new Component[] { row1col1, row1col2 }, new Component[] { row2col1, row2col2 }, null);
            }
            /// <summary>
            /// Example: (a, b, c) gives c1 = {a}, c2 = {b, c}, c3 = null, so the root is vertical
            /// with a row holding a alone above a row holding b and c side by side.
            /// </summary>
            public StackPanel Create1By2RowLayout(Component row1, Component row2col1, Component row2col2)
            {
                return CreateLayout(false, new Component[] { row1 }, new Component[] { row2col1, row2col2 }, null);
            }
            /// <summary>
            /// Mirror of Create1By2RowLayout: the row with two components comes first and the
            /// single full-width component sits below it.
            /// </summary>
            public StackPanel Create2By1RowLayout(Component row1col1, Component row1col2, Component row2)
            {
                return CreateLayout(false, new Component[] { row1col1, row1col2 }, new Component[] { row2 }, null);
            }

            /// <summary>
            /// Passing true makes the arrays columns: the first column stacks col1row1 above
            /// col1row2, the second column holds col2 alone, and the root lays the two columns side
            /// by side.
            /// </summary>
            public StackPanel Create2By1ColumnLayout(Component col1row1, Component col1row2, Component col2)
            {
                return CreateLayout(true, new Component[] { col1row1, col1row2 }, new Component[] { col2 }, null);
            }
            /// <summary>
            /// Example: (a, b, c) gives a left column holding only a and a right column stacking b
            /// above c.
            /// </summary>
            public StackPanel Create1By2ColumnLayout(Component col1, Component col2row1, Component col2row2)
            {
                return CreateLayout(true, new Component[] { col1 }, new Component[] { col2row1, col2row2 }, null);
            }

            /// <summary>
            /// Creates general dashboard layout of panels, each containing a collection of components
            /// </summary>
            /// <param name="horizontal">Controls the general layout orientation. If true, the layout has three columns and
            /// each of them contains one or more components. If false, the layout has three rows containing one or more components</param>
            /// <param name="c1">Collection of components for column 1 or row 1 depending on <b>horizontal</b>.</param>
            /// <param name="c2">Collection of components for column 2 or row 2 depending on <b>horizontal</b>.</param>
            /// <param name="c3">Collection of components for column 3 or row 3 depending on <b>horizontal</b>.</param>
            /// <returns>Root StackPanel container of the general layout</returns>
            public StackPanel CreateLayout(bool horizontal, Component[] c1, Component[] c2, Component[] c3)
            {
                // Root container returned to the caller; its orientation is set last, once all
                // inner panels have been added.
                StackPanel layout = new StackPanel();
                StackPanel panel1, panel2, panel3;
                // A null or empty array produces no panel, so that row or column is left out
                // rather than kept as an empty slot; the wrappers above rely on this when they
                // pass null for c3.
                panel1 = (c1 == null || c1.Length == 0) ? null : new StackPanel();
                panel2 = (c2 == null || c2.Length == 0) ? null : new StackPanel();
                panel3 = (c3 == null || c3.Length == 0) ? null : new StackPanel();
                if (panel1 != null)
                {
                    // Components keep their array order inside the panel, and a panel is added to
                    // the root only after it has been filled.
                    for (int i = 0; i < c1.Length; i++)
                    {
                        panel1.Children.Add(c1[i]);
                    }
                    layout.Children.Add(panel1);
                    // Inner panels run across the root's direction: in a horizontal layout each
                    // column stacks its components vertically, and in a vertical layout each row
                    // lines them up horizontally.
                    if (horizontal)
                    {
                        panel1.Orientation = IxvoTran.Charting.Components.Orientation.Vertical;
                    }
                    else
                    {
                        panel1.Orientation = IxvoTran.Charting.Components.Orientation.Horizontal;
                    }
                }
                if (panel2 != null)
                {
                    for (int i = 0; i < c2.Length; i++)
                    {
                        panel2.Children.Add(c2[i]);
                    }
                    layout.Children.Add(panel2);
                    if (horizontal)
                    {
                        panel2.Orientation = IxvoTran.Charting.Components.Orientation.Vertical;
                    }
                    else
                    {
                        panel2.Orientation = IxvoTran.Charting.Components.Orientation.Horizontal;
                    }
                }
                if (panel3 != null)
                {
                    for (int i = 0; i < c3.Length; i++)
                    {
                        panel3.Children.Add(c3[i]);
                    }
                    layout.Children.Add(panel3);
                    if (horizontal)
                    {
                        panel3.Orientation = IxvoTran.Charting.Components.Orientation.Vertical;
                    }
                    else
                    {
                        panel3.Orientation = IxvoTran.Charting.Components.Orientation.Horizontal;
                    }
                }

                // The root follows the horizontal flag, so panel1, panel2 and panel3 appear in
                // argument order, left to right when true and top to bottom when false.
                if (horizontal)
                {
                    layout.Orientation = IxvoTran.Charting.Components.Orientation.Horizontal;
                }
                else
                {
                    layout.Orientation = IxvoTran.Charting.Components.Orientation.Vertical;
                }
                return layout;
            }

            /// <summary>
            /// Accepts whole arrays of axes per side; any side given as null or empty is collapsed
            /// by CreatePlotAndAxes.
            /// </summary>
            public GridPanel CreateAndAddPlotAndAxes(Plot2D plot, XAxisRenderer[] top, YAxisRenderer[] left, XAxisRenderer[] bottom, YAxisRenderer[] right)
            {
                GridPanel panel = CreatePlotAndAxes(plot, top, left, bottom, right);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            public GridPanel CreateAndAddPlotWithTopAndLeftAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer left)
            {
                GridPanel panel = CreatePlotWithTopAndLeftAxes(plot, top, left);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            public GridPanel CreateAndAddPlotWithTopAndRightAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer right)
            {
                GridPanel panel = CreatePlotWithTopAndRightAxes(plot, top, right);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            public GridPanel CreateAndAddPlotWithBottomAndRightAxes(Plot2D plot, XAxisRenderer bottom, YAxisRenderer right)
            {
                GridPanel panel = CreatePlotWithBottomAndRightAxes(plot, bottom, right);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            public GridPanel CreateAndAddPlotWithBottomAndLeftAxes(Plot2D plot, XAxisRenderer bottom, YAxisRenderer left)
            {
                GridPanel panel = CreatePlotWithBottomAndLeftAxes(plot, bottom, left);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }

            /// <summary>
            /// Puts the plot in row 1, column 1 of a GridPanel and each side's axes in the
            /// neighbouring cell: top axes in row 0 and bottom axes in row 2, both in the plot's
            /// column, and left axes in column 0 and right axes in column 2, both in the plot's
            /// row.
            /// </summary>
            public GridPanel CreatePlotAndAxes(Plot2D plot, XAxisRenderer[] top, YAxisRenderer[] left, XAxisRenderer[] bottom, YAxisRenderer[] right)
            {
                GridPanel panel = new GridPanel();
                for (int i = 0; i < 2; i++)
                {
                    panel.Rows.Add(new GridRow());
                    panel.Columns.Add(new GridColumn());
                }
                plot.GridRow = 1;
                plot.GridColumn = 1;
                // Stretching both ways lets the plot fill whatever space the axis cells leave.
                plot.VerticalAlignment = LayoutAlignment.Stretch;
                plot.HorizontalAlignment = LayoutAlignment.Stretch;
                panel.Children.Add(plot);
                if (top != null && top.Length > 0)
                {
                    // Several top axes are stacked vertically in array order within the single
                    // cell above the plot.
                    StackPanel topPanel = new StackPanel();
                    topPanel.Orientation = IxvoTran.Charting.Components.Orientation.Vertical;
                    topPanel.GridRow = 0;
                    topPanel.GridColumn = 1;
                    for (int i = 0; i < top.Length; i++)
                    {
                        // Top axes always get PlotBottomSide false, whatever the caller set
                        // beforehand.
                        top[i].PlotBottomSide = false;
                        topPanel.Children.Add(top[i]);
                    }
                    panel.Children.Add(topPanel);
                }
                else
                {
                    // With no top axes the row height is set to 0 so the plot can take that space;
                    // null and an empty array are handled the same way.
                    panel.Rows[0].Height = 0;
                }
                if (left != null && left.Length > 0)
                {
                    // Several left axes sit side by side in array order within the single cell
                    // left of the plot.
                    StackPanel leftPanel = new StackPanel();
                    leftPanel.Orientation = IxvoTran.Charting.Components.Orientation.Horizontal;
                    leftPanel.GridColumn = 0;
                    leftPanel.GridRow = 1;
                    for (int i = 0; i < left.Length; i++)
                    {
                        // Left axes always get PlotLeftSide true and right axes false, so the flag
                        // follows placement rather than the caller's setting.
                        left[i].PlotLeftSide = true;
                        leftPanel.Children.Add(left[i]);
                    }
                    panel.Children.Add(leftPanel);
                }
                else
                {
                    // With no left axes the column width is set to 0 so the plot widens into it.
                    panel.Columns[0].Width = 0;
                }
                if (bottom != null && bottom.Length > 0)
                {
                    StackPanel bottomPanel = new StackPanel();
                    bottomPanel.Orientation = IxvoTran.Charting.Components.Orientation.Vertical;
                    bottomPanel.GridRow = 2;
                    bottomPanel.GridColumn = 1;
                    for (int i = 0; i < bottom.Length; i++)
                    {
                        // Bottom axes always get PlotBottomSide true, the opposite of the top
                        // side.
                        bottom[i].PlotBottomSide = true;
                        bottomPanel.Children.Add(bottom[i]);
                    }
                    panel.Children.Add(bottomPanel);
                }
                else
                {
                    // With no bottom axes the row height is set to 0.
                    panel.Rows[2].Height = 0;
                }
                if (right != null && right.Length > 0)
                {
                    StackPanel rightPanel = new StackPanel();
                    rightPanel.Orientation = IxvoTran.Charting.Components.Orientation.Horizontal;
                    rightPanel.GridColumn = 2;
                    rightPanel.GridRow = 1;
                    for (int i = 0; i < right.Length; i++)
                    {
                        right[i].PlotLeftSide = false;
                        rightPanel.Children.Add(right[i]);
                    }
                    panel.Children.Add(rightPanel);
                }
                else
                {
                    // With no right axes the column width is set to 0.
                    panel.Columns[2].Width = 0;
                }
                return panel;
            }
            /// <summary>
            /// Wraps a non-null axis in a one-element array and leaves a null axis as null.
            /// Example: (p, null, y) gives row 0 height 0, y in column 0, and row 2 height 0 and
            /// column 2 width 0 because both unused sides are null.
            /// </summary>
            public GridPanel CreatePlotWithTopAndLeftAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer left)
            {
                return CreatePlotAndAxes(plot, top != null ? new XAxisRenderer[] { top } : null,
                    left != null ? new YAxisRenderer[] { left } : null, null, null);
            }
            /// <summary>
            /// Same wrapping with the top and right sides; the left and bottom sides are passed as
            /// null and collapse to zero size.
            /// </summary>
            public GridPanel CreatePlotWithTopAndRightAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer right)
            {
                return CreatePlotAndAxes(plot, top != null ? new XAxisRenderer[] { top } : null,
                    null, null, right != null ? new YAxisRenderer[] { right } : null);
            }
            /// <summary>
            /// Same wrapping with the bottom and left sides; top and right collapse to zero size.
            /// </summary>
            public GridPanel CreatePlotWithBottomAndLeftAxes(Plot2D plot,  XAxisRenderer bottom, YAxisRenderer left)
            {
                return CreatePlotAndAxes(plot, null,
                    left != null ? new YAxisRenderer[] { left } : null, bottom != null ? new XAxisRenderer[] { bottom } : null, null);
            }
            /// <summary>
            /// Same wrapping with the bottom and right sides; top and left collapse to zero size.
            /// </summary>
            public GridPanel CreatePlotWithBottomAndRightAxes(Plot2D plot, XAxisRenderer bottom, YAxisRenderer right)
            {
                return CreatePlotAndAxes(plot, null,
                    null, bottom != null ? new XAxisRenderer[] { bottom } : null, right != null ? new YAxisRenderer[] { right } : null);
            }
            /// <summary>
            /// Adds a vertical stack of plots that share x axes above and below.
            /// </summary>
            public StackPanel CreateAndAddColumnLayout(XAxisRenderer[] top, Plot2D[] plots, XAxisRenderer[] bottom)
            {
                StackPanel panel = CreateColumnLayout(top, plots, bottom);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            /// <summary>
            /// Overload with a top axis only; no bottom axis is added after the two plots.
            /// </summary>
            public StackPanel CreateAndAddColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2)
            {
                StackPanel panel = CreateColumnLayout(top, plot1, plot2);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            public StackPanel CreateAndAddColumnLayout(XAxisRenderer top, Plot2D[] plots, XAxisRenderer bottom)
            {
                StackPanel panel = CreateColumnLayout(top, plots, bottom);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            public StackPanel CreateAndAddColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2, Plot2D plot3, XAxisRenderer bottom)
            {
                StackPanel panel = CreateColumnLayout(top, plot1, plot2, plot3, bottom);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            /// <summary>
            /// Stacks the top axes, then the plots, then the bottom axes vertically in one panel
            /// stretched both ways. top and bottom may be null, but plots must not be, since its
            /// Length is read without a check.
            /// </summary>
            public StackPanel CreateColumnLayout(XAxisRenderer[] top, Plot2D[] plots, XAxisRenderer[] bottom)
            {
                StackPanel panel = new StackPanel();
                panel.Orientation = IxvoTran.Charting.Components.Orientation.Vertical;
                panel.HorizontalAlignment = LayoutAlignment.Stretch;
                panel.VerticalAlignment = LayoutAlignment.Stretch;
                if (top != null)
                {
                    for (int i = 0; i < top.Length; i++)
                    {
                        // Same flag rule as in CreatePlotAndAxes: axes above the plots get
                        // PlotBottomSide false.
                        top[i].PlotBottomSide = false;
                        panel.Children.Add(top[i]);
                    }
                }
                // Plots keep their array order from top to bottom, between the two groups of axes.
                for (int i = 0; i < plots.Length; i++)
                {
                    panel.Children.Add(plots[i]);
                }

                if (bottom != null)
                {
                    for (int i = 0; i < bottom.Length; i++)
                    {
                        // Axes below the plots get PlotBottomSide true.
                        bottom[i].PlotBottomSide = true;
                        panel.Children.Add(bottom[i]);
                    }
                }
                return panel;
            }
            /// <summary>
            /// Only a top axis is taken and the bottom array is null. Example: (t, p1, p2) gives a
            /// vertical stack of t, p1, p2, or just p1, p2 when t is null.
            /// </summary>
            public StackPanel CreateColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2)
            {
                return CreateColumnLayout(top != null ? new XAxisRenderer[] { top } : null, new Plot2D[] { plot1, plot2 }, null);
            }
            /// <summary>
            /// Example: (t, p1, p2, p3, b) gives the vertical stack t, p1, p2, p3, b; a null axis
            /// is simply omitted.
            /// </summary>
            public StackPanel CreateColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2, Plot2D plot3, XAxisRenderer bottom)
            {
                return CreateColumnLayout(top != null ? new XAxisRenderer[] { top } : null, new Plot2D[] { plot1, plot2, plot3 },
                    bottom != null ? new XAxisRenderer[] { bottom } : null);
            }
            /// <summary>
            /// Wraps each single axis into a one-element array or null and passes the plots array
            /// through unchanged, so it must not be null.
            /// </summary>
            public StackPanel CreateColumnLayout(XAxisRenderer top, Plot2D[] plots, XAxisRenderer bottom)
            {
                return CreateColumnLayout(top != null ? new XAxisRenderer[] { top } : null, plots,
                    bottom != null ? new XAxisRenderer[] { bottom } : null);
            }
            /// <summary>
            /// Adds a horizontal row of plots that share y axes on their left and right.
            /// </summary>
            public StackPanel CreateAndAddRowLayout(YAxisRenderer[] left, Plot2D[] plots, YAxisRenderer[] right)
            {
                StackPanel panel = CreateRowLayout(left, plots, right);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            /// <summary>
            /// Overload with a left axis only; no right axis follows the two plots.
            /// </summary>
            public StackPanel CreateAndAddRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2)
            {
                StackPanel panel = CreateRowLayout(left, plot1, plot2);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            public StackPanel CreateAndAddRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2, Plot2D plot3, YAxisRenderer right)
            {
                StackPanel panel = CreateRowLayout(left, plot1, plot2, plot3, right);
                board.LayoutPanel.Children.Add(panel);
                return panel;
            }
            /// <summary>
            /// Unlike the other CreateAndAdd methods this one returns nothing, so the caller gets
            /// no reference to the panel it adds.
            /// </summary>
            public void CreateAndAddRowLayout(YAxisRenderer left, Plot2D[] plots, YAxisRenderer right)
            {
                StackPanel panel = CreateRowLayout(left, plots, right);
                board.LayoutPanel.Children.Add(panel);
            }
            /// <summary>
            /// Row counterpart of CreateColumnLayout: left axes, plots and right axes are placed
            /// side by side in that order in a panel stretched both ways. plots must not be null.
            /// </summary>
            public StackPanel CreateRowLayout(YAxisRenderer[] left, Plot2D[] plots, YAxisRenderer[] right)
            {
                StackPanel panel = new StackPanel();
                panel.Orientation = IxvoTran.Charting.Components.Orientation.Horizontal;
                panel.VerticalAlignment = LayoutAlignment.Stretch;
                panel.HorizontalAlignment = LayoutAlignment.Stretch;
                if (left != null)
                {
                    for (int i = 0; i < left.Length; i++)
                    {
                        // Axes before the plots get PlotLeftSide true, and axes after them get
                        // false.
                        left[i].PlotLeftSide = true;
                        panel.Children.Add(left[i]);
                    }
                }
                // Plots keep their array order from left to right, between the two groups of axes.
                for (int i = 0; i < plots.Length; i++)
                {
                    panel.Children.Add(plots[i]);
                }
                if (right != null)
                {
                    for (int i = 0; i < right.Length; i++)
                    {
                        right[i].PlotLeftSide = false;
                        panel.Children.Add(right[i]);
                    }
                }
                return panel;
            }
            /// <summary>
            /// Example: (y, p1, p2) gives the horizontal row y, p1, p2, with no right axis.
            /// </summary>
            public StackPanel CreateRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2)
            {
                return CreateRowLayout(left != null ? new YAxisRenderer[] { left } : null, new Plot2D[] { plot1, plot2 }, null);
            }
            /// <summary>
            /// Example: (l, p1, p2, p3, r) gives the row l, p1, p2, p3, r; a null axis is left out.
            /// </summary>
            public StackPanel CreateRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2, Plot2D plot3, YAxisRenderer right)
            {
                return CreateRowLayout(left != null ? new YAxisRenderer[] { left } : null, new Plot2D[] { plot1, plot2, plot3 }, 
                    right != null ? new YAxisRenderer[] { right } : null);
            }
            /// <summary>
            /// Wraps each single axis into a one-element array or null and passes plots through
            /// unchanged.
            /// </summary>
            public StackPanel CreateRowLayout(YAxisRenderer left, Plot2D[] plots, YAxisRenderer right)
            {
                return CreateRowLayout(left != null ? new YAxisRenderer[] { left } : null, plots,
                    right != null ? new YAxisRenderer[] { right } : null);
            }
            #endregion
        }
}
