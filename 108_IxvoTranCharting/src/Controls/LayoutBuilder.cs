using IxvoTran.Charting.Components;

namespace IxvoTran.Charting.Controls
{
    /// <summary>
    /// Provides helper methods for building complex layouts on <see cref="Dashboard"/>. 
    /// </summary>
    public class LayoutBuilder
    {
        /// <summary>
        /// Set once by the constructor; every CreateAndAdd method appends its result to this
        /// dashboard's LayoutPanel, so a null board fails only when one of those methods runs, not
        /// here.
        /// </summary>
        Dashboard board;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutBuilder"/> class.
        /// </summary>
        /// <param name="board">The target dashboard on which to create the layout.</param>
        public LayoutBuilder(Dashboard board)
        {
            this.board = board;
        }

        /// <summary>
        /// Creates a stack panel with a layout consisting of one component in the first row and two components in the second one.
        /// </summary>
        /// <param name="row1">The first row component.</param>
        /// <param name="row2col1">The first column component.</param>
        /// <param name="row2col2">The second column component.</param>
        /// <returns>The created stack panel.</returns>
        public StackPanel CreateAndAdd1By2RowLayout(Component row1, Component row2col1, Component row2col2)
        {
            // The panel is built first and then appended, so it lands after any children already
            // on the LayoutPanel; calling this twice adds two separate panels.
            var panel = Create1By2RowLayout(row1, row2col1, row2col2);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a layout with two components in the first row and one component in the second row.
        /// </summary>
        /// <param name="row1col1">The first row first column component.</param>
        /// <param name="row1col2">The first row second column component.</param>
        /// <param name="row2">The second row component.</param>
        public StackPanel CreateAndAdd2By1RowLayout(Component row1col1, Component row1col2, Component row2)
        {
            var panel = Create2By1RowLayout(row1col1, row1col2, row2);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a layout with two components in the first column and one component in the second column.
        /// </summary>
        /// <param name="col1row1">The first column first row component.</param>
        /// <param name="col1row2">The first column second row component.</param>
        /// <param name="col2">The second column component.</param>
        public StackPanel CreateAndAdd2By1ColumnLayout(Component col1row1, Component col1row2, Component col2)
        {
            var panel = Create2By1ColumnLayout(col1row1, col1row2, col2);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a layout with one component in the first column and two components in the second column.
        /// </summary>
        /// <param name="col1">The first column component.</param>
        /// <param name="col2row1">The second column first row component.</param>
        /// <param name="col2row2">The second column second row component.</param>
        public StackPanel CreateAndAdd1By2ColumnLayout(Component col1, Component col2row1, Component col2row2)
        {
            var panel = Create1By2ColumnLayout(col1, col2row1, col2row2);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a layout with two rows and two columns.
        /// </summary>
        /// <param name="row1col1">The first row first column component.</param>
        /// <param name="row1col2">The first row second column component.</param>
        /// <param name="row2col1">The second row first column component.</param>
        /// <param name="row2col2">The second row second column component.</param>
        public StackPanel CreateAndAdd2By2Layout(Component row1col1, Component row1col2, Component row2col1, Component row2col2)
        {
            var panel = Create2By2Layout(row1col1, row1col2, row2col1, row2col2);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a layout with two rows and two columns.
        /// </summary>
        /// <param name="row1col1">The first row first column component.</param>
        /// <param name="row1col2">The first row second column component.</param>
        /// <param name="row2col1">The second row first column component.</param>
        /// <param name="row2col2">The second row second column component.</param>
        public StackPanel Create2By2Layout(Component row1col1, Component row1col2, Component row2col1, Component row2col2)
        {
            // Passing false nests each array as a horizontal row inside a vertical parent, so the
            // first array becomes the top row and the second array the bottom row.
            return this.CreateLayout(false, new Component[] { row1col1, row1col2 }, new Component[] { row2col1, row2col2 }, null);
        }

        /// <summary>
        /// Creates a stack panel with a layout consisting of one component in the first row and two components in the second one.
        /// </summary>
        /// <param name="row1">The first row component.</param>
        /// <param name="row2col1">The first column component.</param>
        /// <param name="row2col2">The second column component.</param>
        /// <returns>The created stack panel.</returns>
        public StackPanel Create1By2RowLayout(Component row1, Component row2col1, Component row2col2)
        {
            return this.CreateLayout(false, new Component[] { row1 }, new Component[] { row2col1, row2col2 }, null);
        }

        /// <summary>
        /// Creates a layout with two components in the first row and one component in the second row.
        /// </summary>
        /// <param name="row1col1">The first row first column component.</param>
        /// <param name="row1col2">The first row second column component.</param>
        /// <param name="row2">The second row component.</param>
        public StackPanel Create2By1RowLayout(Component row1col1, Component row1col2, Component row2)
        {
            return this.CreateLayout(false, new Component[] { row1col1, row1col2 }, new Component[] { row2 }, null);
        }

        /// <summary>
        /// Creates a layout with two components in the first column and one component in the second column.
        /// </summary>
        /// <param name="col1row1">The first column first row component.</param>
        /// <param name="col1row2">The first column second row component.</param>
        /// <param name="col2">The second column component.</param>
        public StackPanel Create2By1ColumnLayout(Component col1row1, Component col1row2, Component col2)
        {
            // Passing true flips the nesting: each array becomes a vertical column inside a
            // horizontal parent, so col1row1 sits above col1row2 and col2 sits to their right.
            return this.CreateLayout(true, new Component[] { col1row1, col1row2 }, new Component[] { col2 }, null);
        }

        /// <summary>
        /// Creates a layout with one component in the first column and two components in the second column.
        /// </summary>
        /// <param name="col1">The first column component.</param>
        /// <param name="col2row1">The second column first row component.</param>
        /// <param name="col2row2">The second column second row component.</param>
        public StackPanel Create1By2ColumnLayout(Component col1, Component col2row1, Component col2row2)
        {
            return this.CreateLayout(true, new Component[] { col1 }, new Component[] { col2row1, col2row2 }, null);
        }

        /// <summary>
        /// Creates the layout.
        /// </summary>
        /// <param name="horizontal">if set to <c>true</c> [horizontal].</param>
        /// <param name="c1">The first component collection.</param>
        /// <param name="c2">The second component collection.</param>
        /// <param name="c3">The third collection.</param>
        public StackPanel CreateLayout(bool horizontal, Component[] c1, Component[] c2, Component[] c3)
        {
            // The horizontal flag sets the parent's direction, and each inner stack always takes
            // the opposite direction, so rows form from vertical stacking and columns from
            // horizontal stacking. For example, false with arrays of 2 and 1 gives a vertical
            // parent holding a two-item horizontal row, then a one-item row.
            var parent = new StackPanel();

            // A null or empty array gets no inner stack at all, so it leaves no empty slot in the
            // parent and the remaining groups move up in order.
            StackPanel stack1 = c1 != null && c1.Length > 0 ? new StackPanel() : null;
            StackPanel stack2 = c2 != null && c2.Length > 0 ? new StackPanel() : null;
            StackPanel stack3 = c3 != null && c3.Length > 0 ? new StackPanel() : null;

            if (stack1 != null)
            {
                for (int i = 0; i < c1.Length; ++i)
                {
                    stack1.Children.Add(c1[i]);
                }

                // Inner stacks are added in c1, c2, c3 order, and that order fixes their visual
                // order along the parent's direction.
                parent.Children.Add(stack1);

                if (horizontal)
                {
                    stack1.Orientation = Orientation.Vertical;
                }
                else
                {
                    stack1.Orientation = Orientation.Horizontal;
                }
            }

            if (stack2 != null)
            {
                for (int i = 0; i < c2.Length; ++i)
                {
                    stack2.Children.Add(c2[i]);
                }

                parent.Children.Add(stack2);

                if (horizontal)
                {
                    stack2.Orientation = Orientation.Vertical;
                }
                else
                {
                    stack2.Orientation = Orientation.Horizontal;
                }
            }

            if (stack3 != null)
            {
                for (int i = 0; i < c3.Length; ++i)
                {
                    stack3.Children.Add(c3[i]);
                }

                parent.Children.Add(stack3);

                if (horizontal)
                {
                    stack3.Orientation = Orientation.Vertical;
                }
                else
                {
                    stack3.Orientation = Orientation.Horizontal;
                }
            }

            if (horizontal)
            {
                parent.Orientation = Orientation.Horizontal;
            }
            else
            {
                parent.Orientation = Orientation.Vertical;
            }
            return parent;
        }

        /// <summary>
        /// Creates a grid panel with a plot and axes arranged by the given parameters.
        /// </summary>
        /// <param name="plot">The plot of the grid.</param>
        /// <param name="top">The top axes.</param>
        /// <param name="left">The left axes.</param>
        /// <param name="bottom">The bottom axes.</param>
        /// <param name="right">The right axes.</param>
        /// <returns>The created grid panel.</returns>
        public GridPanel CreateAndAddPlotAndAxes(Plot2D plot, XAxisRenderer[] top, YAxisRenderer[] left, XAxisRenderer[] bottom, YAxisRenderer[] right)
        {
            var grid = CreatePlotAndAxes(plot, top, left, bottom, right);
            this.board.LayoutPanel.Children.Add(grid);

            return grid;
        }

        /// <summary>
        /// Creates a grid panel with a plot and top side x-axis and left side y-axis.
        /// </summary>
        /// <param name="plot">The plot of the grid.</param>
        /// <param name="top">The x-axis.</param>
        /// <param name="left">The y-axis.</param>
        public GridPanel CreateAndAddPlotWithTopAndLeftAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer left)
        {
            var grid = CreatePlotWithTopAndLeftAxes(plot, top, left);
            this.board.LayoutPanel.Children.Add(grid);

            return grid;
        }

        /// <summary>
        /// Creates a grid panel with a plot and top side x-axis and right side y-axis.
        /// </summary>
        /// <param name="plot">The plot of the grid.</param>
        /// <param name="top">The x-axis.</param>
        /// <param name="right">The y-axis.</param>
        public GridPanel CreateAndAddPlotWithTopAndRightAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer right)
        {
            var grid = CreatePlotWithTopAndRightAxes(plot, top, right);
            this.board.LayoutPanel.Children.Add(grid);

            return grid;
        }

        /// <summary>
        /// Creates a grid panel with a plot and bottom side x-axis and right side y-axis.
        /// </summary>
        /// <param name="plot">The plot of the grid.</param>
        /// <param name="bottom">The x-axis.</param>
        /// <param name="right">The y-axis.</param>
        public GridPanel CreateAndAddPlotWithBottomAndRightAxes(Plot2D plot, XAxisRenderer bottom, YAxisRenderer right)
        {
            var grid = CreatePlotWithBottomAndRightAxes(plot, bottom, right);
            this.board.LayoutPanel.Children.Add(grid);

            return grid;
        }

        /// <summary>
        /// Creates a grid panel with a plot and bottom side x-axis and left side y-axis.
        /// </summary>
        /// <param name="plot">The plot of the grid.</param>
        /// <param name="bottom">The x-axis.</param>
        /// <param name="left">The y-axis.</param>
        public GridPanel CreateAndAddPlotWithBottomAndLeftAxes(Plot2D plot, XAxisRenderer bottom, YAxisRenderer left)
        {
            var grid = CreatePlotWithBottomAndLeftAxes(plot, bottom, left);
            this.board.LayoutPanel.Children.Add(grid);
            return grid;
        }

        /// <summary>
        /// Creates a grid panel with a plot, top and bottom side x axes and left and right side y axes.
        /// </summary>
        /// <param name="plot">The plot of the grid.</param>
        /// <param name="top">The top axes.</param>
        /// <param name="left">The left axes.</param>
        /// <param name="bottom">The bottom axes.</param>
        /// <param name="right">The right axes.</param>
        public GridPanel CreatePlotAndAxes(Plot2D plot, XAxisRenderer[] top, YAxisRenderer[] left, XAxisRenderer[] bottom, YAxisRenderer[] right)
        {
            // Builds a 3x3 grid with the plot in the center cell (1,1). Top and bottom axes go in
            // row 0 and row 2 of the middle column, and left and right axes go in column 0 and
            // column 2 of the middle row.
            var layout = new GridPanel();

            // Initialize rows and columns
            for (int i = 0; i < 3; ++i)
            {
                layout.Rows.Add(new GridRow());
                layout.Columns.Add(new GridColumn());
            }

            // The plot is placed before any axis panels, so the center cell is always occupied
            // even when every axis array is null or empty.
            plot.GridRow = 1;
            plot.GridColumn = 1;
            plot.VerticalAlignment = LayoutAlignment.Stretch;
            plot.HorizontalAlignment = LayoutAlignment.Stretch;
            layout.Children.Add(plot);

            if (top != null && top.Length > 0)
            {
                var topPanel = new StackPanel();
                topPanel.Orientation = Orientation.Vertical;
                topPanel.GridRow = 0;
                topPanel.GridColumn = 1;
                for (int i = 0; i < top.Length; i++)
                {
                    // Every axis in this panel is marked as drawn on its top side, whatever its
                    // earlier setting was, so the same renderer instance should not also be passed
                    // as a bottom axis.
                    top[i].PlotBottomSide = false;

                    topPanel.Children.Add(top[i]);
                }

                layout.Children.Add(topPanel);
            }
            else
            {
                // An empty top side collapses row 0 to zero height, so the plot reaches the top
                // edge. With no axes at all, only the center cell keeps any size.
                layout.Rows[0].Height = 0;
            }

            if (left != null && left.Length > 0)
            {
                var leftPanel = new StackPanel();
                // Several y-axes on one side are laid out side by side, while several x-axes on
                // one side are stacked vertically.
                leftPanel.Orientation = Orientation.Horizontal;
                leftPanel.GridColumn = 0;
                leftPanel.GridRow = 1;
                for (int i = 0; i < left.Length; i++)
                {
                    // Left axes are flagged to draw on their left side, and right axes are cleared
                    // to false further down; callers' existing flags are overwritten.
                    left[i].PlotLeftSide = true;

                    leftPanel.Children.Add(left[i]);
                }

                layout.Children.Add(leftPanel);
            }
            else
            {
                // The same collapse applies to columns: a missing left axis sets column 0 to zero
                // width.
                layout.Columns[0].Width = 0;
            }

            if (bottom != null && bottom.Length > 0)
            {
                var bottomPanel = new StackPanel();
                bottomPanel.Orientation = Orientation.Vertical;
                bottomPanel.GridRow = 2;
                bottomPanel.GridColumn = 1;
                for (int i = 0; i < bottom.Length; ++i)
                {
                    bottom[i].PlotBottomSide = true;

                    bottomPanel.Children.Add(bottom[i]);
                }

                layout.Children.Add(bottomPanel);
            }
            else
            {
                layout.Rows[2].Height = 0;
            }

            if (right != null && right.Length > 0)
            {
                var rightPanel = new StackPanel();
                rightPanel.Orientation = Orientation.Horizontal;
                rightPanel.GridColumn = 2;
                rightPanel.GridRow = 1;
                for (int i = 0; i < right.Length; ++i)
                {
                    right[i].PlotLeftSide = false;

                    rightPanel.Children.Add(right[i]);
                }

                layout.Children.Add(rightPanel);
            }
            else
            {
                layout.Columns[2].Width = 0;
            }

            return layout;
        }

        /// <summary>
        /// Creates a grid panel with the specified plot and a top and a left axes.
        /// </summary>
        /// <param name="plot">The plot of the grid.</param>
        /// <param name="top">The x-axis.</param>
        /// <param name="left">The y-axis.</param>
        public GridPanel CreatePlotWithTopAndLeftAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer left)
        {
            // A single null axis becomes a null array, which CreatePlotAndAxes treats as an empty
            // side and collapses that row or column.
            return CreatePlotAndAxes(plot, top != null ? new XAxisRenderer[] { top } : null, left != null ? new YAxisRenderer[] { left } : null, null, null);
        }

        /// <summary>
        /// Creates a grid panel with the specified plot and top and right axes.
        /// </summary>
        /// <param name="plot">The plot of the grid.</param>
        /// <param name="top">The x-axis.</param>
        /// <param name="right">The y-axis.</param>
        public GridPanel CreatePlotWithTopAndRightAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer right)
        {
            return CreatePlotAndAxes(plot, top != null ? new XAxisRenderer[] { top } : null, null, null, right != null ? new YAxisRenderer[] { right } : null);
        }

        /// <summary>
        /// Creates a grid panel with the specified plot and bottom and left axes.
        /// </summary>
        /// <param name="plot">The plot of the grid.</param>
        /// <param name="bottom">The x-axis.</param>
        /// <param name="left">The y-axis.</param>
        public GridPanel CreatePlotWithBottomAndLeftAxes(Plot2D plot, XAxisRenderer bottom, YAxisRenderer left)
        {
            return CreatePlotAndAxes(plot, null, left != null ? new YAxisRenderer[] { left } : null, bottom != null ? new XAxisRenderer[] { bottom } : null, null);
        }

        /// <summary>
        /// Creates a grid panel with the specified plot and bottom and right axes.
        /// </summary>
        /// <param name="plot">The plot of the grid.</param>
        /// <param name="bottom">The x-axis.</param>
        /// <param name="right">The y-axis.</param>
        public GridPanel CreatePlotWithBottomAndRightAxes(Plot2D plot, XAxisRenderer bottom, YAxisRenderer right)
        {
            return CreatePlotAndAxes(plot, null, null, bottom != null ? new XAxisRenderer[] { bottom } : null, right != null ? new YAxisRenderer[] { right } : null);
        }

        /// <summary>
        /// Creates a stack panel with a column layout of the passed components.
        /// </summary>
        /// <param name="top">The top axes.</param>
        /// <param name="plots">The column plots.</param>
        /// <param name="bottom">The bottom axes.</param>
        public StackPanel CreateAndAddColumnLayout(XAxisRenderer[] top, Plot2D[] plots, XAxisRenderer[] bottom)
        {
            var panel = CreateColumnLayout(top, plots, bottom);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a stack panel with a column layout of the passed components.
        /// </summary>
        /// <param name="top">The top axes.</param>
        /// <param name="plot1">The first column plot.</param>
        /// <param name="plot2">The second column plot.</param>
        public StackPanel CreateAndAddColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2)
        {
            var panel = CreateColumnLayout(top, plot1, plot2);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a stack panel with a column layout of the passed components.
        /// </summary>
        /// <param name="top">The top axis.</param>
        /// <param name="plots">The column plots.</param>
        /// <param name="bottom">The bottom axis.</param>
        public StackPanel CreateAndAddColumnLayout(XAxisRenderer top, Plot2D[] plots, XAxisRenderer bottom)
        {
            var panel = CreateColumnLayout(top, plots, bottom);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a stack panel with a column layout of the passed components.
        /// </summary>
        /// <param name="top">The top axis.</param>
        /// <param name="plot1">The first column plot.</param>
        /// <param name="plot2">The second column plot.</param>
        /// <param name="plot3">The third column plot.</param>
        /// <param name="bottom">The bottom axis.</param>
        public StackPanel CreateAndAddColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2, Plot2D plot3, XAxisRenderer bottom)
        {
            var panel = CreateColumnLayout(top, plot1, plot2, plot3, bottom);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a stack panel with a column layout of the passed components.
        /// </summary>
        /// <param name="top">The top axes.</param>
        /// <param name="plots">The column plots.</param>
        /// <param name="bottom">The bottom axes.</param>
        public StackPanel CreateColumnLayout(XAxisRenderer[] top, Plot2D[] plots, XAxisRenderer[] bottom)
        {
            // All tops, then all plots, then all bottoms are stacked vertically in that fixed
            // order. Unlike CreateLayout, null axis arrays are skipped here, but plots must not be
            // null because its Length is read without a check.
            var parent = new StackPanel();
            parent.Orientation = Orientation.Vertical;
            parent.HorizontalAlignment = LayoutAlignment.Stretch;
            parent.VerticalAlignment = LayoutAlignment.Stretch;

            if (top != null)
            {
                for (int i = 0; i < top.Length; ++i)
                {
                    // The side flag is overwritten on every top and bottom axis, so an axis object
                    // passed in both arrays keeps whichever setting was assigned last, which is
                    // the bottom setting.
                    top[i].PlotBottomSide = false;
                    parent.Children.Add(top[i]);
                }
            }

            for (int i = 0; i < plots.Length; ++i)
            {
                parent.Children.Add(plots[i]);
            }

            if (bottom != null)
            {
                for (int i = 0; i < bottom.Length; ++i)
                {
                    bottom[i].PlotBottomSide = true;
                    parent.Children.Add(bottom[i]);
                }
            }

            return parent;
        }

        /// <summary>
        /// Creates a stack panel with a column layout of the passed components.
        /// </summary>
        /// <param name="top">The top axis.</param>
        /// <param name="plot1">The first column plot.</param>
        /// <param name="plot2">The second column plot.</param>
        public StackPanel CreateColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2)
        {
            // This overload has no bottom axis; the null third argument simply leaves the bottom
            // out.
            return CreateColumnLayout(top != null ? new XAxisRenderer[] { top } : null, new Plot2D[] { plot1, plot2 }, null);
        }

        /// <summary>
        /// Creates a stack panel with a column layout of the passed components.
        /// </summary>
        /// <param name="top">The top axis.</param>
        /// <param name="plot1">The first column plot.</param>
        /// <param name="plot2">The second column plot.</param>
        /// <param name="plot3">The third column plot.</param>
        /// <param name="bottom">The bottom axis.</param>
        public StackPanel CreateColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2, Plot2D plot3, XAxisRenderer bottom)
        {
            return CreateColumnLayout(top != null ? new XAxisRenderer[] { top } : null, new Plot2D[] { plot1, plot2, plot3 }, bottom != null ? new XAxisRenderer[] { bottom } : null);
        }

        /// <summary>
        /// Creates a stack panel with a column layout of the passed components.
        /// </summary>
        /// <param name="top">The top axis.</param>
        /// <param name="plots">The column plots.</param>
        /// <param name="bottom">The bottom axis.</param>
        public StackPanel CreateColumnLayout(XAxisRenderer top, Plot2D[] plots, XAxisRenderer bottom)
        {
            return CreateColumnLayout(top != null ? new XAxisRenderer[] { top } : null, plots, bottom != null ? new XAxisRenderer[] { bottom } : null);
        }

        /// <summary>
        /// Creates a stack panel with a row layout of the passed components.
        /// </summary>
        /// <param name="left">The left axes.</param>
        /// <param name="plots">The row plots.</param>
        /// <param name="right">The right axes.</param>
        public StackPanel CreateAndAddRowLayout(YAxisRenderer[] left, Plot2D[] plots, YAxisRenderer[] right)
        {
            var panel = CreateRowLayout(left, plots, right);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a stack panel with a row layout of the passed components.
        /// </summary>
        /// <param name="left">The left axis.</param>
        /// <param name="plot1">The first row plot.</param>
        /// <param name="plot2">The second row plot.</param>
        public StackPanel CreateAndAddRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2)
        {
            var panel = CreateRowLayout(left, plot1, plot2);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a stack panel with a row layout of the passed components.
        /// </summary>
        /// <param name="left">The left axis.</param>
        /// <param name="plot1">The first row plot.</param>
        /// <param name="plot2">The second row plot.</param>
        /// <param name="plot3">The third row plot.</param>
        /// <param name="right">The right axis.</param>
        public StackPanel CreateAndAddRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2, Plot2D plot3, YAxisRenderer right)
        {
            var panel = CreateRowLayout(left, plot1, plot2, plot3, right);
            this.board.LayoutPanel.Children.Add(panel);

            return panel;
        }

        /// <summary>
        /// Creates a stack panel with a row layout of the passed components.
        /// </summary>
        /// <param name="left">The left axis.</param>
        /// <param name="plots">The row plots.</param>
        /// <param name="right">The right axis.</param>
        public void CreateAndAddRowLayout(YAxisRenderer left, Plot2D[] plots, YAxisRenderer right)
        {
            // Unlike its overloads, this method returns nothing, so the caller cannot get back the
            // panel it just added.
            var panel = CreateRowLayout(left, plots, right);
            this.board.LayoutPanel.Children.Add(panel);
        }

        /// <summary>
        /// Creates a stack panel with a row layout of the passed components.
        /// </summary>
        /// <param name="left">The left axes.</param>
        /// <param name="plots">The row plots.</param>
        /// <param name="right">The right axes.</param>
        public StackPanel CreateRowLayout(YAxisRenderer[] left, Plot2D[] plots, YAxisRenderer[] right)
        {
            var parent = new StackPanel();
            // This is the horizontal twin of CreateColumnLayout: left axes, then plots, then right
            // axes, laid out from left to right. A null plots array throws here as well.
            parent.Orientation = Orientation.Horizontal;
            parent.VerticalAlignment = LayoutAlignment.Stretch;
            parent.HorizontalAlignment = LayoutAlignment.Stretch;

            if (left != null)
            {
                for (int i = 0; i < left.Length; ++i)
                {
                    // Left-side placement is forced on every y-axis in the left array, and the
                    // right array below clears it.
                    left[i].PlotLeftSide = true;
                    parent.Children.Add(left[i]);
                }
            }

            for (int i = 0; i < plots.Length; ++i)
            {
                parent.Children.Add(plots[i]);
            }

            if (right != null)
            {
                for (int i = 0; i < right.Length; ++i)
                {
                    right[i].PlotLeftSide = false;
                    parent.Children.Add(right[i]);
                }
            }

            return parent;
        }

        /// <summary>
        /// Creates a stack panel with a row layout of the passed components.
        /// </summary>
        /// <param name="left">The left axis.</param>
        /// <param name="plot1">The first row plot.</param>
        /// <param name="plot2">The second row plot.</param>
        public StackPanel CreateRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2)
        {
            return CreateRowLayout(left != null ? new YAxisRenderer[] { left } : null, new Plot2D[] { plot1, plot2 }, null);
        }

        /// <summary>
        /// Creates a stack panel with a row layout of the passed components.
        /// </summary>
        /// <param name="left">The left axis.</param>
        /// <param name="plot1">The first row plot.</param>
        /// <param name="plot2">The second row plot.</param>
        /// <param name="plot3">The third row plot.</param>
        /// <param name="right">The right axis.</param>
        public StackPanel CreateRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2, Plot2D plot3, YAxisRenderer right)
        {
            return CreateRowLayout(left != null ? new YAxisRenderer[] { left } : null, new Plot2D[] { plot1, plot2, plot3 }, right != null ? new YAxisRenderer[] { right } : null);
        }

        /// <summary>
        /// Creates a stack panel with a row layout of the passed components.
        /// </summary>
        /// <param name="left">The left axis.</param>
        /// <param name="plots">The row plots.</param>
        /// <param name="right">The right axis.</param>
        public StackPanel CreateRowLayout(YAxisRenderer left, Plot2D[] plots, YAxisRenderer right)
        {
            return CreateRowLayout(left != null ? new YAxisRenderer[] { left } : null, plots, right != null ? new YAxisRenderer[] { right } : null);
        }

    }
}
