namespace IxvoTran.DataViews.Wpf
{
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;

	/// <summary>
	/// A row of a <see cref="TreeGrid"/>: its number, then its cells, the first one indented by the
	/// item's level in the activity tree with a button that shows or hides the subactivities.
	/// </summary>
	public class TreeNode : GridRow
	{
		internal override void Build(DataGrid grid, object item)
		{
			base.Build(grid, item);
			TreeGrid tree = (TreeGrid)grid;
			StackPanel cells = (StackPanel)Child;
			cells.Children.Insert(0, new RowHeader(grid.Items.IndexOf(item) + 1));

			IActivityViewModel activity = item as IActivityViewModel;
			if (activity == null || cells.Children.Count < 2)
				return;

			int level = 0;
			for (IActivityViewModel parent = activity.Parent; parent != null; parent = parent.Parent)
				level++;

			// The first cell's content moves behind the indent and the expander.
			GridCell first = (GridCell)cells.Children[1];
			UIElement content = first.Child;
			first.Child = null;
			DockPanel panel = new DockPanel { Margin = new Thickness(level * 14, 0, 0, 0) };
			FrameworkElement expander = new FrameworkElement { Width = 14 };
			if (activity.Subactivities.Any())
			{
				ToggleButton toggle = new ToggleButton
				{
					Content = tree.IsExpanded(activity) ? "\u2212" : "+",
					IsChecked = tree.IsExpanded(activity),
					Focusable = false,
					Width = 14,
					Height = 14,
					Padding = new Thickness(0),
					FontSize = 9
				};
				toggle.Click += (s, e) => tree.ToggleExpanded(activity);
				expander = toggle;
			}
			DockPanel.SetDock(expander, Dock.Left);
			panel.Children.Add(expander);
			panel.Children.Add(content);
			first.Child = panel;
		}
	}
}
