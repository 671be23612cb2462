using IxvoTran.Charting.Components;
using IxvoTran.Charting.WebForms;

namespace IxvoTran.Charting.WebForms
{
	/// <summary>
	/// Provides methods to create and to compose layouts
	/// from chart components.
	/// </summary>
	public class LayoutBuilder
	{
		/// <summary>
		/// Initializes a new LayoutBuilder instance.
		/// </summary>
		/// <param name="board">The <see cref="Dashboard"/> control that owns the components provided.</param>
		public LayoutBuilder(Dashboard board)
		{
			// All CreateAndAdd methods append their layouts to this board's LayoutPanel, so the
			// board must not be null when they run.
			this.board = board;
		}

		Dashboard board;

		// one (top) / two (bottom) two-row layout
		public StackPanel CreateAndAdd1By2RowLayout(Component row1, Component row2col1, Component row2col2)
		{
			// Builds the layout and appends it to the board's layout panel, after any layouts
			// added earlier.
			StackPanel layout = Create1By2RowLayout(row1, row2col1, row2col2);
			board.LayoutPanel.Children.Add(layout);
			return layout;
		}

		// two (top) / one (bottom) two-row layout
		public StackPanel CreateAndAdd2By1RowLayout(Component row1col1, Component row1col2, Component row2)
		{
			StackPanel layout = Create2By1RowLayout(row1col1, row1col2, row2);
			board.LayoutPanel.Children.Add(layout);
			return layout;
		}

		// two (left) / one (right) two-column layout
		public StackPanel CreateAndAdd2By1ColumnLayout(Component col1row1, Component col1row2, Component col2)
		{
			StackPanel layout = Create2By1ColumnLayout(col1row1, col1row2, col2);
			board.LayoutPanel.Children.Add(layout);
			return layout;
		}

		// one (left) / two (right) two-column layout
		public StackPanel CreateAndAdd1By2ColumnLayout(Component col1, Component col2row1, Component col2row2)
		{
			StackPanel layout = Create1By2ColumnLayout(col1, col2row1, col2row2);
			board.LayoutPanel.Children.Add(layout);
			return layout;
		}

		/// <summary>
		/// Rearranges 4 components in two columns and rows.
		/// </summary>
		/// <param name="row1col1">The top left component.</param>
		/// <param name="row1col2">The top right component.</param>
		/// <param name="row2col1">The bottom left component.</param>
		/// <param name="row2col2">The bottom right component.</param>
		public StackPanel CreateAndAdd2By2Layout(Component row1col1, Component row1col2, Component row2col1, Component row2col2)
		{
			StackPanel layout = Create2By2Layout(row1col1, row1col2, row2col1, row2col2);
			board.LayoutPanel.Children.Add(layout);
			return layout;
		}

		/// <summary>
		/// Creates a layout that arranges 4 components in two columns and rows.
		/// </summary>
		/// <param name="row1col1">The top left component.</param>
		/// <param name="row1col2">The top right component.</param>
		/// <param name="row2col1">The bottom left component.</param>
		/// <param name="row2col2">The bottom right component.</param>
		public StackPanel Create2By2Layout(Component row1col1, Component row1col2, Component row2col1, Component row2col2)
		{
			// Two rows of two components each; the third group is null, so no third row panel is
			// created.
			return CreateLayout(false, new Component[] { row1col1, row1col2 }, new Component[] { row2col1, row2col2 }, null);
		}

		/// <summary>
		/// Rearranges 3 components in two rows.
		/// </summary>
		/// <param name="row1">The top component.</param>
		/// <param name="row2col1">The bottom left component.</param>
		/// <param name="row2col2">The bottom right component.</param>
		public StackPanel Create1By2RowLayout(Component row1, Component row2col1, Component row2col2)
		{
			return CreateLayout(false, new Component[] { row1 }, new Component[] { row2col1, row2col2 }, null);
		}

		/// <summary>
		/// Rearranges 3 components in two rows.
		/// </summary>
		/// <param name="row1col1">The top left component.</param>
		/// <param name="row1col2">The top right component.</param>
		/// <param name="row2">The bottom component.</param>
		public StackPanel Create2By1RowLayout(Component row1col1, Component row1col2, Component row2)
		{
			return CreateLayout(false, new Component[] { row1col1, row1col2 }, new Component[] { row2 }, null);
		}

		/// <summary>
		/// Rearranges 3 components in two columns.
		/// </summary>
		/// <param name="col1row1">The top left component.</param>
		/// <param name="col1row2">The bottom left component.</param>
		/// <param name="col2">The right component.</param>
		public StackPanel Create2By1ColumnLayout(Component col1row1, Component col1row2, Component col2)
		{
			// Columns are requested with horizontal=true; the first column holds two components
			// stacked vertically.
			return CreateLayout(true, new Component[] { col1row1, col1row2 }, new Component[] { col2 }, null);
		}

		/// <summary>
		/// Rearranges 3 components in two columns.
		/// </summary>
		/// <param name="col1">The left component.</param>
		/// <param name="col2row1">The top right component.</param>
		/// <param name="col2row2">The bottom right component.</param>
		public StackPanel Create1By2ColumnLayout(Component col1, Component col2row1, Component col2row2)
		{
			// The single component goes in the left column and the two right components are
			// stacked inside the second column.
			return CreateLayout(true, new Component[] { col1 }, new Component[] { col2row1, col2row2 }, null);
		}

		/// <summary>
		/// Creates and registers a layout panel that arranges components or nested layouts
		/// either in columns or in rows. The nested layouts are arranged orthogonally
		/// to the main layout.
		/// </summary>
		/// <param name="horizontal">Determines whether to arrange components in columns or rows.</param>
		/// <param name="c1">First row or column.</param>
		/// <param name="c2">Second row or column.</param>
		/// <param name="c3">Third row or column.</param>
		/// <returns>A reference to the new layout root panel.</returns>
		public StackPanel CreateLayout(bool horizontal, Component[] c1, Component[] c2, Component[] c3)
		{
			// Root panel; its orientation is set at the end from horizontal, and each non-empty
			// group becomes one child panel laid out across it. For example, horizontal=true with
			// c1 of two and c2 of one gives two columns, the first holding two items stacked top
			// to bottom.
			StackPanel dashboard = new StackPanel();

			// A null or empty group gets no panel, so it adds no empty slot to the root and the
			// remaining groups close up in order.
			StackPanel p1 = c1 == null || c1.Length == 0 ? null : new StackPanel();
			StackPanel p2 = c2 == null || c2.Length == 0 ? null : new StackPanel();
			StackPanel p3 = c3 == null || c3.Length == 0 ? null : new StackPanel();

			// Groups are added in c1, c2, c3 order, which fixes their left-to-right or
			// top-to-bottom order in the root.
			if (p1 != null)
			{
				for (int i = 0; i < c1.Length; i++)
					p1.Children.Add(c1[i]);
				dashboard.Children.Add(p1);

				// Each group runs orthogonal to the root, so items inside a column stack
				// vertically and items inside a row run horizontally.
				if (horizontal) // the dashboard is in columns
					p1.Orientation = Components.Orientation.Vertical;
				else // the dashboard is in rows
					p1.Orientation = Components.Orientation.Horizontal;
			}

			if (p2 != null)
			{
				for (int i = 0; i < c2.Length; i++)
					p2.Children.Add(c2[i]);
				dashboard.Children.Add(p2);

				if (horizontal)
					p2.Orientation = Components.Orientation.Vertical;
				else
					p2.Orientation = Components.Orientation.Horizontal;
			}

			if (p3 != null)
			{
				for (int i = 0; i < c3.Length; i++)
					p3.Children.Add(c3[i]);
				dashboard.Children.Add(p3);

				if (horizontal)
					p3.Orientation = Components.Orientation.Vertical;
				else
					p3.Orientation = Components.Orientation.Horizontal;
			}

			if (horizontal)
				dashboard.Orientation = Components.Orientation.Horizontal;
			else
				dashboard.Orientation = Components.Orientation.Vertical;

			return dashboard;
		}

		#region CreateAndAddPlotAndAxes, CreatePlotAndAxes and variants

		#region CreateAndAddPlotAndAxes
		/// <summary>
		/// Creates and registers a layout that arranges a plot and axis renderers.
		/// </summary>
		/// <param name="plot">The plot to arrange.</param>
		/// <param name="top">The renderers for the top axes.</param>
		/// <param name="left">The renderers for the left axes.</param>
		/// <param name="bottom">The renderers for the bottom axes.</param>
		/// <param name="right">The renderers for the right axes.</param>
		/// <returns>A reference to the root grid panel of the layout.</returns>
		public GridPanel CreateAndAddPlotAndAxes(Plot2D plot, XAxisRenderer[] top, YAxisRenderer[] left,
			XAxisRenderer[] bottom, YAxisRenderer[] right)
		{
			GridPanel gp = CreatePlotAndAxes(plot, top, left, bottom, right);
			board.LayoutPanel.Children.Add(gp);
			return gp;
		}
		/// <summary>
		/// Rearranges a plot, a top and a left axis renderer in a grid. 
		/// </summary>
		/// <param name="plot">The plot to arrange.</param>
		/// <param name="top">The top axis renderer to arrange.</param>
		/// <param name="left">The left axis renderer to arrange.</param>
		public GridPanel CreateAndAddPlotWithTopAndLeftAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer left)
		{
			GridPanel gp = CreatePlotWithTopAndLeftAxes(plot, top, left);
			board.LayoutPanel.Children.Add(gp);
			return gp;
		}

		/// <summary>
		/// Rearranges a plot, a top and a right axis renderer in a grid. 
		/// </summary>
		/// <param name="plot">The plot to arrange.</param>
		/// <param name="top">The top axis renderer to arrange.</param>
		/// <param name="right">The right axis renderer to arrange.</param>
		public GridPanel CreateAndAddPlotWithTopAndRightAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer right)
		{
			GridPanel gp = CreatePlotWithTopAndRightAxes(plot, top, right);
			board.LayoutPanel.Children.Add(gp);
			return gp;
		}

		/// <summary>
		/// Rearranges a plot, a bottom and a right axis renderer in a grid. 
		/// </summary>
		/// <param name="plot">The plot to arrange.</param>
		/// <param name="bottom">The bottom axis renderer to arrange.</param>
		/// <param name="right">The right axis renderer to arrange.</param>
		public GridPanel CreateAndAddPlotWithBottomAndRightAxes(Plot2D plot, XAxisRenderer bottom, YAxisRenderer right)
		{
			GridPanel gp = CreatePlotWithBottomAndRightAxes(plot, bottom, right);
			board.LayoutPanel.Children.Add(gp);
			return gp;
		}

		/// <summary>
		/// Rearranges a plot, a bottom and a left axis renderer in a grid. 
		/// </summary>
		/// <param name="plot">The plot to arrange.</param>
		/// <param name="bottom">The bottom axis renderer to arrange.</param>
		/// <param name="left">The left axis renderer to arrange.</param>
		public GridPanel CreateAndAddPlotWithBottomAndLeftAxes(Plot2D plot, XAxisRenderer bottom, YAxisRenderer left)
		{
			GridPanel gp = CreatePlotWithBottomAndLeftAxes(plot, bottom, left);
			board.LayoutPanel.Children.Add(gp);
			return gp;
		}
		#endregion

		#region CreatePlotAndAxis
		/// <summary>
		/// Returns a layout that arranges a plot and axis renderers.
		/// </summary>
		/// <param name="plot">The plot to arrange.</param>
		/// <param name="top">The renderers for the top axes.</param>
		/// <param name="left">The renderers for the left axes.</param>
		/// <param name="bottom">The renderers for the bottom axes.</param>
		/// <param name="right">The renderers for the right axes.</param>
		/// <returns>A reference to the root grid panel.</returns>
		public GridPanel CreatePlotAndAxes(Plot2D plot, XAxisRenderer[] top, YAxisRenderer[] left,
			XAxisRenderer[] bottom, YAxisRenderer[] right)
		{
			// Builds a three by three grid; the plot always sits in the centre cell (row 1, column
			// 1) and the axis stacks surround it.
			GridPanel gp = new GridPanel();

			// add rows and columns
			for (int i = 0; i < 2; i++)
			{
				gp.Rows.Add(new GridRow());
				gp.Columns.Add(new GridColumn());
			}

			// add the plot in the middle
			plot.GridRow = 1;
			plot.GridColumn = 1;
			plot.VerticalAlignment = LayoutAlignment.Stretch;
			plot.HorizontalAlignment = LayoutAlignment.Stretch;
			gp.Children.Add(plot);

			// add the top axes
			if (top != null && top.Length > 0)
			{
				StackPanel stackPanel = new StackPanel();
				stackPanel.Orientation = Components.Orientation.Vertical;
				stackPanel.GridRow = 0;
				stackPanel.GridColumn = 1;
				for (int i = 0; i < top.Length; i++)
				{
					// Top axes are drawn for the upper side of the plot, so PlotBottomSide is set
					// false regardless of what the caller set.
					top[i].PlotBottomSide = false; // so as not to be called inverted
					stackPanel.Children.Add(top[i]);
				}

				gp.Children.Add(stackPanel);
			}
			else // set the height of the row to zero
				gp.Rows[0].Height = 0;

			// add the left axes
			if (left != null && left.Length > 0)
			{
				StackPanel stackPanel = new StackPanel();
				stackPanel.Orientation = Components.Orientation.Horizontal;
				stackPanel.GridColumn = 0;
				stackPanel.GridRow = 1;
				for (int i = 0; i < left.Length; i++)
				{
					// Left axes always plot on the left side; several left axes are stacked
					// horizontally next to one another in column 0.
					left[i].PlotLeftSide = true; // so as not to be called inverted
					stackPanel.Children.Add(left[i]);
				}
				gp.Children.Add(stackPanel);
			}
			else // set the width of the column to zero
				gp.Columns[0].Width = 0;

			// add the bottom axes
			if (bottom != null && bottom.Length > 0)
			{
				StackPanel stackPanel = new StackPanel();
				stackPanel.Orientation = Components.Orientation.Vertical;
				stackPanel.GridRow = 2;
				stackPanel.GridColumn = 1;
				for (int i = 0; i < bottom.Length; i++)
				{
					// Bottom axes go in row 2 below the plot and are forced to the bottom side.
					bottom[i].PlotBottomSide = true; // so as not to be called inverted
					stackPanel.Children.Add(bottom[i]);
				}
				gp.Children.Add(stackPanel);
			}
			else // set the height of the row to zero
				gp.Rows[2].Height = 0;

			// add the right axes
			if (right != null && right.Length > 0)
			{
				StackPanel stackPanel = new StackPanel();
				stackPanel.Orientation = Components.Orientation.Horizontal;
				stackPanel.GridColumn = 2;
				stackPanel.GridRow = 1;
				for (int i = 0; i < right.Length; i++)
				{
					// Right axes go in column 2 and are forced to the right side.
					right[i].PlotLeftSide = false; // so as not to be called inverted
					stackPanel.Children.Add(right[i]);
				}

				gp.Children.Add(stackPanel);
			}
			else // set the width of the column to zero
				gp.Columns[2].Width = 0;

			return gp;
		}
		#endregion

		#region CreatePlotWith variants
		/// <summary>
		/// Rearranges a plot, a top and a left axis renderer in a grid. 
		/// </summary>
		/// <param name="plot">The plot to arrange.</param>
		/// <param name="top">The top axis renderer to arrange.</param>
		/// <param name="left">The left axis renderer to arrange.</param>
		public GridPanel CreatePlotWithTopAndLeftAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer left)
		{
			// A null single axis becomes a null array, which the grid method treats as absent and
			// collapses that row or column.
			return CreatePlotAndAxes(plot, top == null ? null : new XAxisRenderer[] { top },
				left == null ? null : new YAxisRenderer[] { left }, null, null);
		}

		/// <summary>
		/// Rearranges a plot, a top and a right axis renderer in a grid. 
		/// </summary>
		/// <param name="plot">The plot to arrange.</param>
		/// <param name="top">The top axis renderer to arrange.</param>
		/// <param name="right">The right axis renderer to arrange.</param>
		public GridPanel CreatePlotWithTopAndRightAxes(Plot2D plot, XAxisRenderer top, YAxisRenderer right)
		{
			return CreatePlotAndAxes(plot, top == null ? null : new XAxisRenderer[] { top },
				null, null, right == null ? null : new YAxisRenderer[] { right });
		}

		/// <summary>
		/// Rearranges a plot, a bottom and a left axis renderer in a grid. 
		/// </summary>
		/// <param name="plot">The plot to arrange.</param>
		/// <param name="bottom">The bottom axis renderer to arrange.</param>
		/// <param name="left">The left axis renderer to arrange.</param>
		public GridPanel CreatePlotWithBottomAndLeftAxes(Plot2D plot, XAxisRenderer bottom, YAxisRenderer left)
		{
			return CreatePlotAndAxes(plot, null,
				left == null ? null : new YAxisRenderer[] { left }, bottom == null ? null : new XAxisRenderer[] { bottom }, null);
		}

		/// <summary>
		/// Rearranges a plot, a bottom and a right axis renderer in a grid. 
		/// </summary>
		/// <param name="plot">The plot to arrange.</param>
		/// <param name="bottom">The bottom axis renderer to arrange.</param>
		/// <param name="right">The right axis renderer to arrange.</param>
		public GridPanel CreatePlotWithBottomAndRightAxes(Plot2D plot, XAxisRenderer bottom, YAxisRenderer right)
		{
			return CreatePlotAndAxes(plot, null,
				null, bottom == null ? null : new XAxisRenderer[] { bottom }, right == null ? null : new YAxisRenderer[] { right });
		}
		#endregion

		#endregion

		#region Column layout methods

		#region Create and add column layout
		/// <summary>
		/// Create and Add column layout with the given renderers and plots.
		/// </summary>
		public StackPanel CreateAndAddColumnLayout(XAxisRenderer[] top, Plot2D[] plots, XAxisRenderer[] bottom)
		{
			StackPanel column = CreateColumnLayout(top, plots, bottom);
			board.LayoutPanel.Children.Add(column);
			return column;
		}
		/// <summary>
		/// Add column layout with the given plots.
		/// </summary>
		public StackPanel CreateAndAddColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2)
		{
			StackPanel column = CreateColumnLayout(top, plot1, plot2);
			board.LayoutPanel.Children.Add(column);
			return column;
		}
		/// <summary>
		/// Create and Add column layout with the given top renderer, plots and bottom renderer.
		/// </summary>
		public StackPanel CreateAndAddColumnLayout(XAxisRenderer top, Plot2D[] plots, XAxisRenderer bottom)
		{
			StackPanel column = CreateColumnLayout(top, plots, bottom);
			board.LayoutPanel.Children.Add(column);
			return column;
		}
		/// <summary>
		/// Create and Add column layout with the given top renderer, three plots and bottom renderer.
		/// </summary>
		public StackPanel CreateAndAddColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2, Plot2D plot3, XAxisRenderer bottom)
		{
			StackPanel column = CreateColumnLayout(top, plot1, plot2, plot3, bottom);
			board.LayoutPanel.Children.Add(column);
			return column;
		}
		#endregion

		#region Create column layout
		/// <summary>
		/// Creates vertical StackPanel with underlying data.
		/// </summary>
		/// <param name="top">
		/// It can be null
		/// </param>
		/// <param name="bottom">
		/// It can be null
		/// </param>
		public StackPanel CreateColumnLayout(XAxisRenderer[] top, Plot2D[] plots, XAxisRenderer[] bottom)
		{
			// Children are added top to bottom: top axes, then plots, then bottom axes, so the
			// vertical order follows argument order.
			StackPanel column = new StackPanel();
			column.Orientation = Components.Orientation.Vertical;
			column.HorizontalAlignment = LayoutAlignment.Stretch;
			column.VerticalAlignment = LayoutAlignment.Stretch;

			// Top and bottom may be null, but plots has no null check and must not be null.
			if (top != null)
				for (int r = 0; r < top.Length; r++)
				{
					// The side flag is overwritten to match the slot the renderer is placed in.
					top[r].PlotBottomSide = false;
					column.Children.Add(top[r]);
				}

			for (int p = 0; p < plots.Length; p++)
				column.Children.Add(plots[p]);

			if (bottom != null)
				for (int r = 0; r < bottom.Length; r++)
				{
					bottom[r].PlotBottomSide = true;
					column.Children.Add(bottom[r]);
				}

			return column;
		}

		public StackPanel CreateColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2)
		{
			// No bottom renderer slot in this overload; only a top axis and two plots are placed.
			return CreateColumnLayout(top == null ? null : new XAxisRenderer[] { top },
				new Plot2D[] { plot1, plot2 }, null);
		}

		public StackPanel CreateColumnLayout(XAxisRenderer top, Plot2D plot1, Plot2D plot2, Plot2D plot3, XAxisRenderer bottom)
		{
			return CreateColumnLayout(top == null ? null : new XAxisRenderer[] { top },
				new Plot2D[] { plot1, plot2, plot3 }, bottom == null ? null : new XAxisRenderer[] { bottom });
		}

		public StackPanel CreateColumnLayout(XAxisRenderer top, Plot2D[] plots, XAxisRenderer bottom)
		{
			return CreateColumnLayout(top == null ? null : new XAxisRenderer[] { top },
				plots, bottom == null ? null : new XAxisRenderer[] { bottom });
		}
		#endregion

		#endregion

		#region Row layout methods

		#region Create and add row layout
		/// <summary>
		/// Create and add row layout with the given renderers and plots.
		/// </summary>
		public StackPanel CreateAndAddRowLayout(YAxisRenderer[] left, Plot2D[] plots, YAxisRenderer[] right)
		{
			StackPanel rowLayout = CreateRowLayout(left, plots, right);
			board.LayoutPanel.Children.Add(rowLayout);
			return rowLayout;
		}
		/// <summary>
		/// Create and add row layout with the given plots.
		/// </summary>
		public StackPanel CreateAndAddRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2)
		{
			StackPanel rowLayout = CreateRowLayout(left, plot1, plot2);
			board.LayoutPanel.Children.Add(rowLayout);
			return rowLayout;
		}
		/// <summary>
		/// Create and add row layout with the given left renderer, three plots and right renderer.
		/// </summary>
		public StackPanel CreateAndAddRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2, Plot2D plot3, YAxisRenderer right)
		{
			StackPanel rowLayout = CreateRowLayout(left, plot1, plot2, plot3, right);
			board.LayoutPanel.Children.Add(rowLayout);
			return rowLayout;
		}
		/// <summary>
		/// Create and add row layout with the given left renderer, plots and right renderer.
		/// </summary>
		public void CreateAndAddRowLayout(YAxisRenderer left, Plot2D[] plots, YAxisRenderer right)
		{
			// This overload appends the row but does not return it, unlike the other CreateAndAdd
			// methods.
			StackPanel rowLayout = CreateRowLayout(left, plots, right);
			board.LayoutPanel.Children.Add(rowLayout);
		}
		#endregion

		#region Create row layout
		/// <summary>
		/// Creates horizontal layout with multiple charts and left and/or right axes renderers.
		/// </summary>
		/// <param name="left">
		/// It can be null.
		/// </param>
		/// <param name="right">
		/// It can be null.
		/// </param>
		public StackPanel CreateRowLayout(YAxisRenderer[] left, Plot2D[] plots, YAxisRenderer[] right)
		{
			// Children are added left to right: left axes, then plots, then right axes.
			StackPanel row = new StackPanel();
			row.Orientation = Components.Orientation.Horizontal;
			row.VerticalAlignment = LayoutAlignment.Stretch;
			row.HorizontalAlignment = LayoutAlignment.Stretch;

			// Left and right may be null, but plots has no null check and must not be null.
			if (left != null)
				for (int l = 0; l < left.Length; l++)
				{
					// The side flag is overwritten to match the slot the renderer is placed in.
					left[l].PlotLeftSide = true;
					row.Children.Add(left[l]);
				}

			for (int p = 0; p < plots.Length; p++)
				row.Children.Add(plots[p]);

			if (right != null)
				for (int r = 0; r < right.Length; r++)
				{
					right[r].PlotLeftSide = false;
					row.Children.Add(right[r]);
				}

			return row;
		}

		/// <summary>
		/// Create new horizontal StackPanel with two plots and an axis renderer.
		/// </summary>
		/// <param name="left">
		/// It can be null, but then don't use this method.
		/// </param>
		public StackPanel CreateRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2)
		{
			// This overload places no right axis; a null left yields a row of just the two plots.
			return CreateRowLayout(left == null ? null : new YAxisRenderer[] { left },
				new Plot2D[] { plot1, plot2 }, null);
		}
		/// <summary>
		/// Create new horizontal StackPanel with three plots and left and right axes renderer.
		/// </summary>
		/// <param name="left">
		/// It can be null but if left and right are null use the one with 2 plots.
		/// </param>
		/// <param name="right">
		/// It can be null but if left and right are null use the one with 2 plots.
		/// </param>
		public StackPanel CreateRowLayout(YAxisRenderer left, Plot2D plot1, Plot2D plot2, Plot2D plot3, YAxisRenderer right)
		{
			return CreateRowLayout(left == null ? null : new YAxisRenderer[] { left },
				new Plot2D[] { plot1, plot2, plot3 }, right == null ? null : new YAxisRenderer[] { right });
		}
		/// <summary>
		/// Create new horizontal StackPanel with two or more plots and left and right axes renderer.
		/// </summary>
		/// <param name="left">
		/// It can be null but if left and right are null use the one with 2 plots.
		/// </param>
		/// <param name="right">
		/// It can be null but if left and right are null use the one with 2 plots.
		/// </param>
		public StackPanel CreateRowLayout(YAxisRenderer left, Plot2D[] plots, YAxisRenderer right)
		{
			return CreateRowLayout(left == null ? null : new YAxisRenderer[] { left },
				plots, right == null ? null : new YAxisRenderer[] { right });
		}
		#endregion

		#endregion
	}
}
