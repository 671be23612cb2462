namespace IxvoTran.DataViews.Wpf
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The table side of a chart: a row per item with its number and a cell per column, the first
	/// cell indented to show the activity tree, whose branches open and close. Without columns of its
	/// own it makes one for each simple property of the rows' data items.
	/// </summary>
	public class TreeGrid : DataGrid
	{
		private readonly HashSet<object> collapsed = new HashSet<object>();

		public TreeGrid()
		{
		}

		/// <summary>Occurs when a row's subactivities were shown or hidden.</summary>
		public event EventHandler ExpandedChanged;

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			if (ScrollViewer != null)
				ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
		}

		/// <summary>Gets whether an item's subactivities are shown.</summary>
		public bool IsExpanded(object item)
		{
			return !collapsed.Contains(item);
		}

		/// <summary>Shows or hides an item's subactivities.</summary>
		public void ToggleExpanded(object item)
		{
			if (!collapsed.Remove(item))
				collapsed.Add(item);
			ExpandedChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
		{
			base.OnItemsSourceChanged(oldValue, newValue);
			if (Columns.Count == 0 && newValue != null)
			{
				object first = newValue.Cast<object>().FirstOrDefault();
				if (first != null)
					GenerateColumns(first);
			}
		}

		/// <summary>
		/// Makes a column for each readable property of a simple type (text, number, date, enum) of
		/// the item's data item (its Model, for a view model), as wide as its ColumnWidth attribute says.
		/// </summary>
		private void GenerateColumns(object item)
		{
			PropertyInfo modelProperty = item.GetType().GetProperty("Model");
			object data = modelProperty != null ? modelProperty.GetValue(item, null) ?? item : item;
			string prefix = data != item ? "Model." : "";
			foreach (PropertyInfo property in data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
				if (!property.CanRead || property.GetIndexParameters().Length > 0 || !(type.IsPrimitive || type.IsEnum ||
					type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan)))
					continue;
				ColumnWidthAttribute width = (ColumnWidthAttribute)Attribute.GetCustomAttribute(property, typeof(ColumnWidthAttribute)) ?? new ColumnWidthAttribute();
				DisplayNameAttribute name = (DisplayNameAttribute)Attribute.GetCustomAttribute(property, typeof(DisplayNameAttribute));
				Columns.Add(new GridColumn
				{
					Header = name != null ? name.DisplayName : property.Name,
					Width = width.Width,
					BindingPath = prefix + property.Name,
					StringFormat = type == typeof(DateTime) ? "g" : null
				});
			}
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new TreeNode();
		}
	}
}
