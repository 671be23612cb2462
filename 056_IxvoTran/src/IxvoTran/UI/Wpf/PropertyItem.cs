using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// One row of a <see cref="PropertyGrid"/>: the name of a property and a value box bound to it
	/// (a combo box for enums and booleans, a button that opens the collection editor for
	/// collections, a text box otherwise). A property whose value has properties of its own, and a
	/// category row, expand into nested rows one level deeper. A row without a property edits the
	/// grid's whole object, a simple value.
	/// </summary>
	internal class PropertyItem : Control
	{
		const double Indent = 12;

		StackPanel root;
		Grid row;
		ToggleButton expander;
		TextBlock header;
		StackPanel contentPanel;
		FrameworkElement valueBox;
		Binding binding;
		bool built;

		public PropertyItem()
		{
			header = new TextBlock { VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis };
			expander = new ToggleButton { Content = "+", Width = 14, Height = 14, Padding = new Thickness(0),
				VerticalAlignment = VerticalAlignment.Center, Visibility = Visibility.Hidden };
			expander.Checked += (s, e) => IsExpanded = true;
			expander.Unchecked += (s, e) => IsExpanded = false;

			StackPanel name = new StackPanel { Orientation = Orientation.Horizontal };
			name.Children.Add(expander);
			name.Children.Add(header);

			row = new Grid();
			row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			row.ColumnDefinitions.Add(new ColumnDefinition());
			row.Children.Add(name);

			contentPanel = new StackPanel { Visibility = Visibility.Collapsed };
			root = new StackPanel();
			root.Children.Add(row);
			root.Children.Add(contentPanel);
			AddVisualChild(root);

			Loaded += (s, e) => Build();
		}

		#region Data set by the grid

		internal bool IsMainItem { get; set; }
		internal bool IsCategoryItem { get; set; }
		internal int Level { get; set; }
		internal PropertyInfo Info { get; set; }
		internal object Component { get; set; }
		internal PropertySortType PropertySortType { get; set; }
		internal PropertyDisplayType PropertyDisplayType { get; set; }
		internal string PropertyDescription { get; set; }
		internal string PropertyCategory { get; set; }
		internal bool ShowReadOnlyProperties { get; set; }
		internal List<Type> FilterTypeList { get; set; }
		internal List<string> FilterNameList { get; set; }

		/// <summary>
		/// The binding of the value box to the property.
		/// </summary>
		internal Binding Binding
		{
			get { return binding; }
			set { binding = value; }
		}

		/// <summary>
		/// The binding of the name column's width, shared by all rows of the grid.
		/// </summary>
		internal Binding SplitBinding
		{
			set { (row.Children[0] as FrameworkElement).SetBinding(FrameworkElement.WidthProperty, value); }
		}

		#endregion

		/// <summary>
		/// Gets the text block showing the property name.
		/// </summary>
		internal TextBlock Header
		{
			get { return header; }
		}

		/// <summary>
		/// Gets the panel of the nested rows.
		/// </summary>
		internal StackPanel ContentPanel
		{
			get { return contentPanel; }
		}

		/// <summary>
		/// Gets or sets whether the nested rows are shown.
		/// </summary>
		internal bool IsExpanded
		{
			get { return contentPanel.Visibility == Visibility.Visible; }
			set
			{
				Build();
				contentPanel.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
				expander.IsChecked = value;
				expander.Content = value ? "-" : "+";
			}
		}

		/// <summary>
		/// Occurs when the row is clicked or its value box gets the focus.
		/// </summary>
		internal event EventHandler Active;

		/// <summary>
		/// Occurs when the value box loses the focus.
		/// </summary>
		internal event EventHandler<LostFocusEventArgs> ValueBoxLostFocus;

		/// <summary>
		/// Occurs when the collection editor opened from this row or a nested one closes.
		/// </summary>
		internal event EventHandler CollectionEditorClosed;

		#region Building

		/// <summary>
		/// Builds the name, the value box and the nested rows once the grid has set the data.
		/// </summary>
		private void Build()
		{
			if (built)
				return;
			built = true;

			header.Margin = new Thickness(Level * Indent, 0, 4, 0);
			if (IsCategoryItem)
			{
				header.Text = PropertyCategory;
				header.FontWeight = FontWeights.Bold;
				AddChildren(Component, info => PropertyCategoryOf(info) == PropertyCategory);
				return;
			}

			header.Text = Info != null ? Info.Name : (Component != null ? Component.GetType().Name : "");
			Type type = Info != null ? Info.PropertyType : (Component != null ? Component.GetType() : typeof(object));
			valueBox = CreateValueBox(type);
			Grid.SetColumn(valueBox, 1);
			row.Children.Add(valueBox);

			// A value with properties of its own expands into rows for them.
			if (Info != null && IsExpandable(type))
			{
				object value = Info.GetValue(Component, null);
				if (value != null)
					AddChildren(value, info => true);
			}
		}

		private static bool IsExpandable(Type type)
		{
			return !type.IsPrimitive && !type.IsEnum && type != typeof(string) && type != typeof(decimal)
				&& !typeof(Brush).IsAssignableFrom(type) && !Utilities.IsCollection(type);
		}

		private FrameworkElement CreateValueBox(Type type)
		{
			FrameworkElement box;
			DependencyProperty valueProperty;

			if (type.IsEnum || type == typeof(bool))
			{
				ComboBox combo = new ComboBox();
				combo.ItemsSource = type.IsEnum ? Enum.GetValues(type).Cast<object>().ToArray() : new object[] { true, false };
				box = combo;
				valueProperty = Selector.SelectedItemProperty;
			}
			else if (Info != null && Utilities.IsCollection(type))
			{
				Button button = new Button { Content = "(" + type.Name + ")", HorizontalContentAlignment = HorizontalAlignment.Left };
				button.Click += (s, e) => EditCollection();
				return button;
			}
			else
			{
				box = new TextBox { BorderThickness = new Thickness(0) };
				valueProperty = TextBox.TextProperty;
			}

			if (binding != null)
				box.SetBinding(valueProperty, binding);
			else
				box.SetValue(valueProperty, type.IsEnum || type == typeof(bool) ? Component : Convert.ToString(Component));

			if (Info != null && !Utilities.IsPropertyEnabled(Info))
				box.IsEnabled = false;

			box.GotFocus += (s, e) => RaiseActive();
			box.LostFocus += (s, e) =>
			{
				if (ValueBoxLostFocus != null)
					ValueBoxLostFocus(this, new LostFocusEventArgs(box));
			};
			return box;
		}

		/// <summary>
		/// Adds a nested row for each shown property of the value that the filter accepts, in the
		/// grid's order and with its filters.
		/// </summary>
		private void AddChildren(object value, Func<PropertyInfo, bool> filter)
		{
			if (value == null)
				return;

			PropertyInfo[] infos = PropertyDisplayType == PropertyDisplayType.All ?
				value.GetType().GetProperties() :
				value.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);

			foreach (PropertyInfo info in infos.OrderBy(i => i.Name))
			{
				if (info.GetIndexParameters().Length > 0 || !filter(info))
					continue;
				if (!Utilities.IsPropertyEnabled(info) && !ShowReadOnlyProperties)
					continue;
				if (FilterTypeList != null && FilterTypeList.Contains(info.PropertyType))
					continue;
				if (FilterNameList != null && FilterNameList.Contains(info.Name))
					continue;
				BrowsableAttribute browsable = info.GetCustomAttributes(typeof(BrowsableAttribute), true).FirstOrDefault() as BrowsableAttribute;
				if (browsable != null && !browsable.Browsable)
					continue;

				Utilities.CloneFrozenObject(info, value);
				PropertyItem item = new PropertyItem
				{
					Level = Level + 1,
					Info = info,
					Component = value,
					PropertyDisplayType = PropertyDisplayType,
					PropertySortType = PropertySortType,
					PropertyDescription = DescriptionOf(info),
					PropertyCategory = PropertyCategoryOf(info),
					ShowReadOnlyProperties = ShowReadOnlyProperties,
					FilterTypeList = FilterTypeList,
					FilterNameList = FilterNameList,
					Binding = new Binding(info.Name)
					{
						Source = value,
						Mode = info.CanWrite ? BindingMode.TwoWay : BindingMode.OneWay,
						Converter = binding != null ? binding.Converter : new BindingConverter(),
						ConverterParameter = info.PropertyType
					}
				};
				BindingExpression split = BindingOperations.GetBindingExpression(row.Children[0], FrameworkElement.WidthProperty);
				if (split != null)
					item.SplitBinding = split.ParentBinding;
				item.Active += (s, e) => { if (Active != null) Active(s, e); };
				item.ValueBoxLostFocus += (s, e) => { if (ValueBoxLostFocus != null) ValueBoxLostFocus(s, e); };
				item.CollectionEditorClosed += (s, e) => RaiseCollectionEditorClosed(e);
				contentPanel.Children.Add(item);
			}

			expander.Visibility = contentPanel.Children.Count > 0 ? Visibility.Visible : Visibility.Hidden;
		}

		private static string DescriptionOf(PropertyInfo info)
		{
			DescriptionAttribute attribute = info.GetCustomAttributes(typeof(DescriptionAttribute), true).LastOrDefault() as DescriptionAttribute;
			return attribute != null ? attribute.Description : "";
		}

		private static string PropertyCategoryOf(PropertyInfo info)
		{
			CategoryAttribute attribute = info.GetCustomAttributes(typeof(CategoryAttribute), true).LastOrDefault() as CategoryAttribute;
			return attribute != null ? attribute.Category : "";
		}

		/// <summary>
		/// Edits the collection in a collection editor window, with this row's display settings.
		/// </summary>
		private void EditCollection()
		{
			RaiseActive();
			CollectionEditor editor = new CollectionEditor(Info.GetValue(Component, null))
			{
				DisplayType = PropertyDisplayType,
				SortType = PropertySortType,
				ShowReadOnly = ShowReadOnlyProperties,
				FilterTypes = FilterTypeList
			};
			Window window = new Window
			{
				Content = editor,
				Title = Info.Name,
				Width = 480,
				Height = 360,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				Owner = Window.GetWindow(this)
			};
			window.ShowDialog();
			RaiseCollectionEditorClosed(EventArgs.Empty);
		}

		#endregion

		private void RaiseActive()
		{
			if (Active != null)
				Active(this, EventArgs.Empty);
		}

		private void RaiseCollectionEditorClosed(EventArgs e)
		{
			if (CollectionEditorClosed != null)
				CollectionEditorClosed(this, e);
		}

		protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);
			RaiseActive();
		}

		#region Visual tree

		protected override int VisualChildrenCount
		{
			get { return 1; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return root;
		}

		protected override Size MeasureOverride(Size constraint)
		{
			root.Measure(constraint);
			return root.DesiredSize;
		}

		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			root.Arrange(new Rect(arrangeBounds));
			return arrangeBounds;
		}

		#endregion
	}
}
