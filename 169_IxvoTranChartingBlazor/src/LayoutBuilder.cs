namespace IxvoTran.Charting.Blazor
{
	/// <summary>
	/// Provides functionality to easily create dashboard component layouts.
	/// </summary>
	public class LayoutBuilder
	{
		private Dashboard dashboard;
		/// <summary>
		/// Initializes a new instance of the LayoutBuilder class.
		/// </summary>
		/// <param name="board"></param>
		/// <remarks>
		/// To obtain an instance of this class do not call the constructor, 
		/// instead access the ILayout property off a Dashboard instance.
		/// </remarks>
		public LayoutBuilder(Dashboard board)
		{
			// Every CreateAndAdd method appends to this dashboard's LayoutPanel, so the builder
			// must not outlive or switch dashboards.
			dashboard = board;
		}

		#region LayoutInstantiation
		/// <summary>
		/// Creates a 1-column and 2-row layout and adds it to the dashboard layout panel.
		/// </summary>
		/// <param name="row1">May be null.</param>
		/// <param name="row2col1">May be null.</param>
		/// <param name="row2col2">May be null.</param>
		/// <returns></returns>
		public Components.StackPanel CreateAndAdd1By2RowLayout(
			Components.Component row1,
			Components.Component row2col1,
			Components.Component row2col2)
		{
			// Each CreateAndAdd method appends a new child on every call; calling it twice adds
			// the layout twice.
			Components.StackPanel comp = Create1By2RowLayout(
				row1, row2col1, row2col2);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}
	

		/// <summary>
		/// Creates a 2-column and 1-row layout and adds it to the dashboard layout panel.
		/// </summary>
		/// <param name="row1col1">May be null.</param>
		/// <param name="row1col2">May be null.</param>
		/// <param name="row2"></param>
		/// <returns></returns>
		public Components.StackPanel CreateAndAdd2By1RowLayout(
			Components.Component row1col1,
			Components.Component row1col2,
			Components.Component row2)
		{
			Components.StackPanel comp = Create2By1RowLayout(
				row1col1, row1col2, row2);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}

		/// <summary>
		/// Creates a 2-column and 1-row layout and adds it to the dashboard layout panel.
		/// </summary>
		/// <param name="col1row1"></param>
		/// <param name="col1row2"></param>
		/// <param name="col2">May be null.</param>
		/// <returns></returns>
		public Components.StackPanel CreateAndAdd2By1ColumnLayout(
			Components.Component col1row1,
			Components.Component col1row2,
			Components.Component col2)
		{
			Components.StackPanel comp = Create2By1ColumnLayout(
				col1row1, col1row2, col2);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}

		/// <summary>
		/// Creates a 1-column and 2-row layout and adds it to the dashboard layout panel.
		/// </summary>
		/// <param name="col1"></param>
		/// <param name="col2row1">May be null.</param>
		/// <param name="col2row2">May be null.</param>
		/// <returns></returns>
		public Components.StackPanel CreateAndAdd1By2ColumnLayout(
			Components.Component col1,
			Components.Component col2row1,
			Components.Component col2row2)
		{
			Components.StackPanel comp = Create1By2ColumnLayout(
				col1, col2row1, col2row2);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}

		/// <summary>
		/// Creates a 2-column and 2-row layout and adds it to the dashboard layout panel.
		/// </summary>
		/// <param name="row1col1">May be null.</param>
		/// <param name="row1col2">May be null.</param>
		/// <param name="row2col1">May be null.</param>
		/// <param name="row2col2">May be null.</param>
		/// <returns></returns>
		public Components.StackPanel CreateAndAdd2By2Layout(
			Components.Component row1col1,
			Components.Component row1col2,
			Components.Component row2col1,
			Components.Component row2col2)
		{
			Components.StackPanel comp = Create2By2Layout(
				row1col1, row1col2, row2col1, row2col2);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}
		#endregion

		/// <summary>
		/// Creates a 2-column and 2-row layout.
		/// </summary>
		/// <param name="row1col1">May be null.</param>
		/// <param name="row1col2">May be null.</param>
		/// <param name="row2col1">May be null.</param>
		/// <param name="row2col2">May be null.</param>
		/// <returns></returns>
		public Components.StackPanel Create2By2Layout(
			Components.Component row1col1,
			Components.Component row1col2,
			Components.Component row2col1,
			Components.Component row2col2)
		{
			// Two rows of two; with horizontal false the outer stack is vertical and each inner
			// stack horizontal.
			return CreateLayout(false,
				new Components.Component[2] { row1col1, row1col2 },
				new Components.Component[2] {row2col1, row2col2},
				null);
		}

		/// <summary>
		/// Creates a 1-column and 2-row layout.
		/// </summary>
		/// <param name="row1"></param>
		/// <param name="row2col1">May be null.</param>
		/// <param name="row2col2">May be null.</param>
		/// <returns></returns>
		public Components.StackPanel Create1By2RowLayout(
			Components.Component row1,
			Components.Component row2col1,
			Components.Component row2col2)
		{ 
			return CreateLayout(false,
				new Components.Component[1] { row1 },
				new Components.Component[2] { row2col1, row2col2 },
				null);
		}

		/// <summary>
		/// Creates a 2-column and 1-row layout.
		/// </summary>
		/// <param name="row1col1">May be null.</param>
		/// <param name="row1col2">May be null.</param>
		/// <param name="row2"></param>
		/// <returns></returns>
		public Components.StackPanel Create2By1RowLayout(
			Components.Component row1col1,
			Components.Component row1col2,
			Components.Component row2)
		{ 
			return CreateLayout(false,
				new Components.Component[2] { row1col1, row1col2 },
				new Components.Component[1] { row2 },
				null);
		}

		/// <summary>
		/// Creates a 2-column and 1-row layout.
		/// </summary>
		/// <param name="col1row1"></param>
		/// <param name="col1row2"></param>
		/// <param name="col2">May be null.</param>
		/// <returns></returns>
		public Components.StackPanel Create2By1ColumnLayout(
			Components.Component col1row1,
			Components.Component col1row2,
			Components.Component col2)
		{ 
			// With horizontal true the outer stack runs horizontally, so each array becomes a
			// vertical column: here the first column holds two components and the second one.
			return CreateLayout(true,
				new Components.Component[2] { col1row1, col1row2 },
				new Components.Component[1] { col2 },
				null);
		}

		/// <summary>
		/// Creates a 2-column and 1-row layout.
		/// </summary>
		/// <param name="col1"></param>
		/// <param name="col2row1">May be null.</param>
		/// <param name="col2row2">May be null.</param>
		/// <returns></returns>
		public Components.StackPanel Create1By2ColumnLayout(
			Components.Component col1,
			Components.Component col2row1,
			Components.Component col2row2)
		{ 
			return CreateLayout(true,
				new Components.Component[1] { col1 },
				new Components.Component[2] { col2row1, col2row2 },
				null);
		}

		/// <summary>
		/// Creates a dashboard component layout.
		/// </summary>
		/// <param name="horizontal">When true, the components are arranged along the horizontal axis.</param>
		/// <param name="c1">Components on the first dimension.</param>
		/// <param name="c2">Components on the second dimension.</param>
		/// <param name="c3">Components on the third dimension.</param>
		public Components.StackPanel CreateLayout(bool horizontal,
			Components.Component[] c1,
			Components.Component[] c2,
			Components.Component[] c3)
		{
			// Each non-empty array becomes one inner stack, placed in the order c1, c2, c3; a null
			// or empty array adds no stack at all.
			Components.StackPanel layout = new Components.StackPanel();
			Components.StackPanel stack1 = c1 == null || c1.Length == 0 ? 
					null : new Components.StackPanel();
			Components.StackPanel stack2 = c2 == null || c2.Length == 0 ? 
					null : new Components.StackPanel();
			Components.StackPanel stack3 = c3 == null || c3.Length == 0 ?
					null : new Components.StackPanel();

			if (stack1 != null)
			{
				for (int i = 0; i < c1.Length; i++)
					stack1.Children.Add(c1[i]);
				layout.Children.Add(stack1);
				
				// Inner stacks always run across the outer orientation, which is what produces the
				// grid shape.
				if (horizontal)	
					stack1.Orientation = Components.Orientation.Vertical;
				else
					stack1.Orientation = Components.Orientation.Horizontal;
			}

			if (stack2 != null)
			{
				for (int i = 0; i < c2.Length; i++)
					stack2.Children.Add(c2[i]);
				layout.Children.Add(stack2);
				
				if (horizontal)	
					stack2.Orientation = Components.Orientation.Vertical;
				else
					stack2.Orientation = Components.Orientation.Horizontal;
			}

			if (stack3 != null)
			{
				for (int i = 0; i < c3.Length; i++)
					stack3.Children.Add(c3[i]);
				layout.Children.Add(stack3);
				
				if (horizontal)	
					stack3.Orientation = Components.Orientation.Vertical;
				else
					stack3.Orientation = Components.Orientation.Horizontal;
			}

			// The outer orientation is set last, but as no layout pass runs here the order has no
			// effect.
			if (horizontal)
				layout.Orientation = Components.Orientation.Horizontal;
			else 
				layout.Orientation = Components.Orientation.Vertical;

			return layout;
		}

		#region GridLayout
		/// <summary>
		/// Creates a component layout, where a two-dimensional plot is encompassed 
		/// with axes drawn on each side.
		/// </summary>
		/// <param name="plot">Must not be null.</param>
		/// <param name="top">May be null.</param>
		/// <param name="left">May be null.</param>
		/// <param name="bottom">May be null.</param>
		/// <param name="right">May be null.</param>
		public Components.GridPanel CreateAndAddPlotAndAxes(Plot2D plot,
			XAxisRenderer[] top,
			YAxisRenderer[] left,
			XAxisRenderer[] bottom,
			YAxisRenderer[] right)
		{
			Components.GridPanel grid = CreatePlotAndAxes(plot, top, left, bottom, right);
			dashboard.LayoutPanel.Children.Add(grid);
			return grid;
		}

		/// <summary>
		/// Creates a component layout, where a two-dimensional plot is encompassed with axes 
		/// drawn on the top and left side.
		/// </summary>
		/// <param name="plot">Must not be null.</param>
		/// <param name="top">May be null.</param>
		/// <param name="left">May be null.</param>
		public Components.GridPanel CreateAndAddPlotWithTopAndLeftAxes(Plot2D plot,
			XAxisRenderer top,
			YAxisRenderer left)
		{
			Components.GridPanel grid = CreatePlotWithTopAndLeftAxes(plot, top, left);
			dashboard.LayoutPanel.Children.Add(grid);
			return grid;
		}

		/// <summary>
		/// Creates a component layout, where a two-dimensional plot is encompassed with axes 
		/// drawn on the top and right side.
		/// </summary>
		/// <param name="plot">Must not be null.</param>
		/// <param name="top">May be null.</param>
		/// <param name="right">May be null.</param>
		public Components.GridPanel CreateAndAddPlotWithTopAndRightAxes(Plot2D plot,
			XAxisRenderer top,
			YAxisRenderer right)
		{
			Components.GridPanel grid = CreatePlotWithTopAndRightAxes(plot, top, right);
			dashboard.LayoutPanel.Children.Add(grid);
			return grid;
		}

		/// <summary>
		/// Creates a component layout, where a two-dimensional plot is encompassed with axes 
		/// drawn on the bottom and right side.
		/// </summary>
		/// <param name="plot">Must not be null.</param>
		/// <param name="bottom">May be null.</param>
		/// <param name="right">May be null.</param>
		public Components.GridPanel CreateAndAddPlotWithBottomAndRightAxes(Plot2D plot,
			XAxisRenderer bottom,
			YAxisRenderer right)
		{
			Components.GridPanel grid = CreatePlotWithBottomAndRightAxes(plot, bottom, right);
			dashboard.LayoutPanel.Children.Add(grid);
			return grid;
		}

		/// <summary>
		/// Creates a component layout, where a two-dimensional plot is encompassed with axes 
		/// drawn on the bottom and left side.
		/// </summary>
		/// <param name="plot">Must not be null.</param>
		/// <param name="bottom">May be null.</param>
		/// <param name="left">May be null.</param>
		public Components.GridPanel CreateAndAddPlotWithBottomAndLeftAxes(Plot2D plot,
			XAxisRenderer bottom,
			YAxisRenderer left)
		{
			Components.GridPanel grid = CreatePlotWithBottomAndLeftAxes(plot, bottom, left);
			dashboard.LayoutPanel.Children.Add(grid);
			return grid;
		}

		/// <summary>
		/// Creates a component layout, where a two-dimensional plot is encompassed 
		/// with axes drawn on each side.
		/// </summary>
		/// <param name="plot">Must not be null.</param>
		/// <param name="top">May be null.</param>
		/// <param name="left">May be null.</param>
		/// <param name="bottom">May be null.</param>
		/// <param name="right">May be null.</param>
		public Components.GridPanel CreatePlotAndAxes(Plot2D plot,
			XAxisRenderer[] top,
			YAxisRenderer[] left,
			XAxisRenderer[] bottom,
			YAxisRenderer[] right)
		{
			// A 3 by 3 grid: the plot sits in the center cell and the four side cells hold the
			// axes.
			Components.GridPanel grid = new Components.GridPanel();
			
			// Rows and columns are created together, so both counts are always 3.
			for (int i = 0; i < 3; i++)
			{
				grid.Rows.Add(new Components.GridRow());
				grid.Columns.Add(new Components.GridColumn());
			}

			// Cell (1,1) is the center; the plot must not be null since it is written to directly.
			plot.GridRow = 1;
			plot.GridColumn = 1;
			plot.VerticalAlignment = Components.LayoutAlignment.Stretch;
			plot.HorizontalAlignment = Components.LayoutAlignment.Stretch;
			grid.Children.Add(plot);
			
			if (top != null && top.Length > 0)
			{
				Components.StackPanel hpanel = new Components.StackPanel();
				// Several top axes are stacked vertically, one above the other, over the plot
				// column.
				hpanel.Orientation = Components.Orientation.Vertical;
				hpanel.GridRow = 0;
				hpanel.GridColumn = 1;
				for (int i = 0; i < top.Length; i++)
				{
					// Top axes draw toward the plot below them, so their plot-facing side is the
					// bottom side set to false.
					top[i].PlotBottomSide = false;
					hpanel.Children.Add(top[i]);
				}
				grid.Children.Add(hpanel);
			}
			else
				grid.Rows[0].Height = 0;

			if (left != null && left.Length > 0)
			{
				Components.StackPanel vpanel = new Components.StackPanel();
				// Several left axes are placed side by side in the plot row.
				vpanel.Orientation = Components.Orientation.Horizontal;
				vpanel.GridColumn = 0;
				vpanel.GridRow = 1;
				for (int i = 0; i < left.Length; i++)
				{
					// Axes on the left are marked as lying on the plot's left side; right axes
					// below are marked false.
					left[i].PlotLeftSide = true;
					vpanel.Children.Add(left[i]);
				}
				grid.Children.Add(vpanel);
			}
			else
				grid.Columns[0].Width = 0;

			if (bottom != null && bottom.Length > 0)
			{
				Components.StackPanel hpanel = new Components.StackPanel();
				hpanel.Orientation = Components.Orientation.Vertical;
				hpanel.GridRow = 2;
				hpanel.GridColumn = 1;
				for (int i = 0; i < bottom.Length; i++)
				{
					// Bottom axes lie below the plot, the opposite of top axes.
					bottom[i].PlotBottomSide = true;
					hpanel.Children.Add(bottom[i]);
				}
				grid.Children.Add(hpanel);
			}
			else
				grid.Rows[2].Height = 0;

			if (right != null && right.Length > 0)
			{
				Components.StackPanel vpanel = new Components.StackPanel();
				vpanel.Orientation = Components.Orientation.Horizontal;
				vpanel.GridColumn = 2;
				vpanel.GridRow = 1;
				for (int i = 0; i < right.Length; i++)
				{
					right[i].PlotLeftSide = false;
					vpanel.Children.Add(right[i]);
				}
				grid.Children.Add(vpanel);
			}
			else
				grid.Columns[2].Width = 0;

			return grid;
		}

		/// <summary>
		/// Creates a component layout, where a two-dimensional plot is encompassed with axes 
		/// drawn on the top and left side.
		/// </summary>
		/// <param name="plot">Must not be null.</param>
		/// <param name="top">May be null.</param>
		/// <param name="left">May be null.</param>
		/// <returns>The dashboard GridPanel instance</returns>
		public Components.GridPanel CreatePlotWithTopAndLeftAxes(Plot2D plot,
			XAxisRenderer top,
			YAxisRenderer left)
		{
			// A single axis is wrapped in a one-element array; null becomes a null array, which
			// collapses that side.
			return CreatePlotAndAxes(plot,
				top != null ? new XAxisRenderer[] { top } : null,
				left != null ? new YAxisRenderer[] { left } : null,
				null, null);
		}

		/// <summary>
		/// Creates a component layout, where a two-dimensional plot is encompassed with axes 
		/// drawn on the top and right side.
		/// </summary>
		/// <param name="plot">Must not be null.</param>
		/// <param name="top">May be null.</param>
		/// <param name="right">May be null.</param>
		/// <returns>The dashboard GridPanel instance</returns>
		public Components.GridPanel CreatePlotWithTopAndRightAxes(Plot2D plot,
			XAxisRenderer top,
			YAxisRenderer right)
		{
			return CreatePlotAndAxes(plot,
				top != null ? new XAxisRenderer[] { top } : null,
				null, null,
				right != null ? new YAxisRenderer[] { right } : null);
		}

		/// <summary>
		/// Creates a component layout, where a two-dimensional plot is encompassed with axes 
		/// drawn on the bottom and left side.
		/// </summary>
		/// <param name="plot">Must not be null.</param>
		/// <param name="left">May be null.</param>
		/// <param name="bottom">May be null.</param>
		/// <returns>The dashboard GridPanel instance</returns>
		public Components.GridPanel CreatePlotWithBottomAndLeftAxes(Plot2D plot,
			XAxisRenderer bottom,
			YAxisRenderer left)
		{
			return CreatePlotAndAxes(plot,
				null,
				left != null ? new YAxisRenderer[] { left } : null,
				bottom != null ? new XAxisRenderer[] { bottom } : null,
				null);
		}

		/// <summary>
		/// Creates a component layout, where a two-dimensional plot is encompassed with axes 
		/// drawn on the bottom and right side.
		/// </summary>
		/// <param name="plot">Must not be null.</param>
		/// <param name="bottom">May be null.</param>
		/// <param name="right">May be null.</param>
		/// <returns>The dashboard GridPanel instance</returns>
		public Components.GridPanel CreatePlotWithBottomAndRightAxes(Plot2D plot,
			XAxisRenderer bottom,
			YAxisRenderer right)
		{
			return CreatePlotAndAxes(plot, null, null,
				bottom != null ? new XAxisRenderer[] { bottom } : null,
				right != null ? new YAxisRenderer[] { right } : null);
		}
		#endregion

		#region ColumnLayout
		/// <summary>
		/// Creates a column component layout, with specified x axes encompassing every plot 
		/// in the column and adds it to the dashboard layout panel.
		/// </summary>
		/// <param name="top">May be null.</param>
		/// <param name="plots">Must not be null.</param>
		/// <param name="bottom">May be null.</param>
		public Components.StackPanel CreateAndAddColumnLayout(
			XAxisRenderer[] top,
			Plot2D[] plots,
			XAxisRenderer[] bottom)
		{
			Components.StackPanel comp = CreateColumnLayout(top, plots, bottom);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}

		/// <summary>
		/// Creates a column component layout with two plots, with a single x axes encompassing
		/// the column and adds it to the dashboard layout panel.
		/// </summary>
		/// <param name="top">May be null.</param>
		/// <param name="plot1">Must not be null.</param>
		/// <param name="plot2">Must not be null.</param>
		public Components.StackPanel CreateAndAddColumnLayout(
			XAxisRenderer top,
			Plot2D plot1,
			Plot2D plot2)
		{
			Components.StackPanel comp = CreateColumnLayout(top, plot1, plot2);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}

		/// <summary>
		/// Creates a column component layout, with specified x axes encompassing every plot 
		/// in the column and adds it to the dashboard layout panel.
		/// </summary>
		/// <param name="top">May be null.</param>
		/// <param name="plots">Must not be null.</param>
		/// <param name="bottom">May be null.</param>
		public Components.StackPanel CreateAndAddColumnLayout(
			XAxisRenderer top,
			Plot2D[] plots,
			XAxisRenderer bottom)
		{
			Components.StackPanel comp = CreateColumnLayout(top, plots, bottom);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}

		/// <summary>
		/// Creates a column component layout containing three plots, with a single x axes encompassing
		/// the column and adds it to the dashboard layout panel.
		/// </summary>
		/// <param name="top">May be null.</param>
		/// <param name="plot1">Must not be null.</param>
		/// <param name="plot2">Must not be null.</param>
		/// <param name="plot3">Must not be null.</param>
		/// <param name="bottom">May be null.</param>
		public Components.StackPanel CreateAndAddColumnLayout(
			XAxisRenderer top,
			Plot2D plot1,
			Plot2D plot2,
			Plot2D plot3,
			XAxisRenderer bottom)
		{
			Components.StackPanel comp = CreateColumnLayout(top, plot1, plot2, plot3, bottom);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}

		/// <summary>
		/// Creates a column component layout, with specified x axes encompassing every plot in the column.
		/// </summary>
		/// <param name="top">May be null.</param>
		/// <param name="plots">Must not be null.</param>
		/// <param name="bottom">May be null.</param>
		public Components.StackPanel CreateColumnLayout(
			XAxisRenderer[] top,
			Plot2D[] plots,
			XAxisRenderer[] bottom)
		{
			// Children are added top to bottom: top axes, then plots, then bottom axes, so they
			// share the column width.
			Components.StackPanel layout = new Components.StackPanel();
			layout.Orientation = Components.Orientation.Vertical;
			layout.HorizontalAlignment = Components.LayoutAlignment.Stretch;
			layout.VerticalAlignment = Components.LayoutAlignment.Stretch;

			if (top != null)
				for (int i = 0; i < top.Length; i++)
				{
					// This flag is written on the caller's axis objects, so reusing an axis
					// elsewhere keeps the last value set.
					top[i].PlotBottomSide = false;
					layout.Children.Add(top[i]);
				}
			
			// plots must not be null; null entries inside it are added without a check.
			for (int i = 0; i < plots.Length; i++)
				layout.Children.Add(plots[i]);
			
			if (bottom != null)
				for (int i = 0; i < bottom.Length; i++)
				{
					bottom[i].PlotBottomSide = true;
					layout.Children.Add(bottom[i]);
				}

			return layout;
		}

		/// <summary>
		/// Creates a column component layout containing two plots, with a single x axes encompassing the column.
		/// </summary>
		/// <param name="top">May be null.</param>
		/// <param name="plot1">Must not be null.</param>
		/// <param name="plot2">Must not be null.</param>
		public Components.StackPanel CreateColumnLayout(
			XAxisRenderer top,
			Plot2D plot1,
			Plot2D plot2)
		{
			// This overload passes no bottom axis.
			return CreateColumnLayout(
				top != null ? new XAxisRenderer[] { top } : null,
				new Plot2D[] { plot1, plot2 },
				null);
		}

		/// <summary>
		/// Creates a column component layout containing three plots, with a single x axis encompassing the column.
		/// </summary>
		/// <param name="top">May be null.</param>
		/// <param name="plot1">Must not be null.</param>
		/// <param name="plot2">Must not be null.</param>
		/// <param name="plot3">Must not be null.</param>
		/// <param name="bottom">May be null.</param>
		public Components.StackPanel CreateColumnLayout(
			XAxisRenderer top,
			Plot2D plot1,
			Plot2D plot2,
			Plot2D plot3,
			XAxisRenderer bottom)
		{
			return CreateColumnLayout(
				top != null ? new XAxisRenderer[] { top } : null,
				new Plot2D[] { plot1, plot2, plot3 },
				bottom != null ? new XAxisRenderer[] { bottom } : null);
		}

		/// <summary>
		/// Creates a column component layout containing the specified plots.
		/// </summary>
		/// <param name="top">May be null.</param>
		/// <param name="plots">Must not be null.</param>
		/// <param name="bottom">May be null.</param>
		public Components.StackPanel CreateColumnLayout(
			XAxisRenderer top,
			Plot2D[] plots,
			XAxisRenderer bottom)
		{
			return CreateColumnLayout( 
				top != null ? new XAxisRenderer[] { top } : null,
				plots,
				bottom != null ? new XAxisRenderer[] { bottom } : null);
		}
		#endregion

		#region RowLayout
		/// <summary>
		/// Creates a row component layout containing specified y axes encompassing every plot 
		/// and adds it to the dashboard component layout.
		/// </summary>
		/// <param name="left">May be null.</param>
		/// <param name="plots">Must not be null.</param>
		/// <param name="right">May be null.</param>
		public Components.StackPanel CreateAndAddRowLayout(
			YAxisRenderer[] left,
			Plot2D[] plots,
			YAxisRenderer[] right)
		{
			Components.StackPanel comp = CreateRowLayout(left, plots, right);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}

		/// <summary>
		/// Creates a row component layout containing two plots, with a single y axes encompassing the row 
		/// and adds it to the dashboard component layout.
		/// </summary>
		/// <param name="left">May be null.</param>
		/// <param name="plot1">Must not be null.</param>
		/// <param name="plot2">Must not be null.</param>
		public Components.StackPanel CreateAndAddRowLayout(
			YAxisRenderer left,
			Plot2D plot1,
			Plot2D plot2)
		{
			Components.StackPanel comp = CreateRowLayout(left, plot1, plot2);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}

		/// <summary>
		/// Creates a row component layout containing three plots, with a single y axes encompassing the row
		/// and adds it to the dashboard component layout.
		/// </summary>
		/// <param name="left">May be null.</param>
		/// <param name="plot1">Must not be null.</param>
		/// <param name="plot2">Must not be null.</param>
		/// <param name="plot3">Must not be null.</param>
		/// <param name="right">May be null.</param>
		public Components.StackPanel CreateAndAddRowLayout(
			YAxisRenderer left,
			Plot2D plot1,
			Plot2D plot2,
			Plot2D plot3,
			YAxisRenderer right)
		{
			Components.StackPanel comp = CreateRowLayout(left,
				plot1, plot2, plot3,
				right);
			dashboard.LayoutPanel.Children.Add(comp);
			return comp;
		}

		/// <summary>
		/// Creates a row component layout containing specified y axes encompassing every plot.
		/// </summary>
		/// <param name="left">May be null.</param>
		/// <param name="plots">Must not be null.</param>
		/// <param name="right">May be null.</param>
		public void CreateAndAddRowLayout(
			YAxisRenderer left,
			Plot2D[] plots,
			YAxisRenderer right)
		{
			// This overload does not return the created layout, unlike the other CreateAndAdd
			// methods.
			Components.StackPanel comp = CreateRowLayout(left, plots, right);
			dashboard.LayoutPanel.Children.Add(comp);
		}

		/// <summary>
		/// Creates a row component layout containing specified y axes encompassing every plot.
		/// </summary>
		/// <param name="left">May be null.</param>
		/// <param name="plots">Must not be null.</param>
		/// <param name="right">May be null.</param>
		public Components.StackPanel CreateRowLayout(
			YAxisRenderer[] left,
			Plot2D[] plots,
			YAxisRenderer[] right)
		{
			// Children are added left to right: left axes, plots, then right axes, so the y axes
			// span the row height.
			Components.StackPanel layout = new Components.StackPanel();
			layout.Orientation = Components.Orientation.Horizontal;
			layout.VerticalAlignment = Components.LayoutAlignment.Stretch;
			layout.HorizontalAlignment = Components.LayoutAlignment.Stretch;

			if (left != null)
				for (int i = 0; i < left.Length; i++)
				{
					// The side flag is written on the caller's axis objects and stays set after
					// the call.
					left[i].PlotLeftSide = true;
					layout.Children.Add(left[i]);
				}

			// plots must not be null; its entries are added without checks.
			for (int i = 0; i < plots.Length; i++)
				layout.Children.Add(plots[i]);

			if (right != null)
				for (int i = 0; i < right.Length; i++)
				{
					right[i].PlotLeftSide = false;
					layout.Children.Add(right[i]);
				}

			return layout;
		}

		/// <summary>
		/// Creates a row component layout containing two plots, with a single y axes encompassing the row.
		/// </summary>
		/// <param name="left">May be null.</param>
		/// <param name="plot1">Must not be null.</param>
		/// <param name="plot2">Must not be null.</param>
		public Components.StackPanel CreateRowLayout(
			YAxisRenderer left,
			Plot2D plot1,
			Plot2D plot2)
		{
			// This overload passes no right axis.
			return CreateRowLayout(
				left != null ? new YAxisRenderer[] { left } : null,
				new Plot2D[] { plot1, plot2 },
				null);
		}

		/// <summary>
		/// Creates a row component layout containing three plots, with a single y axes encompassing the row.
		/// </summary>
		/// <param name="left">May be null.</param>
		/// <param name="plot1">Must not be null.</param>
		/// <param name="plot2">Must not be null.</param>
		/// <param name="plot3">Must not be null.</param>
		/// <param name="right">May be null.</param>
		public Components.StackPanel CreateRowLayout(
			YAxisRenderer left,
			Plot2D plot1,
			Plot2D plot2,
			Plot2D plot3,
			YAxisRenderer right)
		{
			return CreateRowLayout(
				left != null ? new YAxisRenderer[] { left } : null,
				new Plot2D[] { plot1, plot2, plot3 },
				right != null ? new YAxisRenderer[] { right } : null);
		}

		/// <summary>
		/// Creates a row component layout containing the specified plots.
		/// </summary>
		/// <param name="left">May be null.</param>
		/// <param name="plots">Must not be null.</param>
		/// <param name="right">May be null.</param>
		public Components.StackPanel CreateRowLayout(
			YAxisRenderer left,
			Plot2D[] plots,
			YAxisRenderer right)
		{
			return CreateRowLayout(
				left != null ? new YAxisRenderer[] { left } : null,
				plots,
				right != null ? new YAxisRenderer[] { right } : null);
		}
		#endregion
	}
}
