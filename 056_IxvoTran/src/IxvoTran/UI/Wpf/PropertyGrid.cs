using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Control that fills PART_PropertyHolder with one PropertyItem per shown property, per
	/// category, or for the whole object when it is a simple value. It rebuilds everything from
	/// scratch whenever the selected object or a display option changes.
	/// </summary>
	public class PropertyGrid : Control
	{
		#region Static Fields

		public static readonly DependencyProperty SelectedObjectProperty;
		public static readonly DependencyProperty PropertyDisplayTypeProperty;
		public static readonly DependencyProperty PropertySortTypeProperty;
		public static readonly DependencyProperty ShowReadOnlyPropertiesProperty;
		public static readonly DependencyProperty FilterTypeListProperty;
		public static readonly DependencyProperty FilterNameListProperty;
		public static readonly DependencyProperty CornerRadiusProperty;
		public static readonly DependencyProperty SectionBackgroundProperty;
		public static readonly DependencyProperty SectionBorderBrushProperty;
		public static readonly DependencyProperty SectionBorderThicknessProperty;
		public static readonly DependencyProperty SectionCornerRadiusProperty;
		public static readonly DependencyProperty SectionMarginProperty;
		public static readonly DependencyProperty DescriptionProperty;
		public static readonly DependencyProperty DescriptionVisibilityProperty;
		public static readonly DependencyProperty HeaderProperty;
		public static readonly DependencyProperty HeaderSpaceProperty;

		#endregion

		#region Fields

		event EventHandler<LostFocusEventArgs> valueBoxLostFocus;
		event EventHandler collectionEditorClosed;
		internal static object nullMarker;
		StackPanel propertyHolder;
		bool loaded = false;
		bool columnWidthDefined = false;
		Grid gridRoot;
		TextBox searchBox;
		ScrollViewer scrollViewer;
		bool scrolled = false;
		Grid descriptionGrid = null;

		#endregion

		#region Constructors

        /// <summary>
        /// Initializes the <see cref="PropertyGrid"/> class.
        /// </summary>
        static PropertyGrid()
        {
            // Changing the object or any display or filter option triggers a full rebuild. The
            // styling properties below have no callback and affect only the template.
            SelectedObjectProperty = DependencyProperty.Register("SelectedObject", typeof(object), typeof(PropertyGrid), new System.Windows.PropertyMetadata(null, new System.Windows.PropertyChangedCallback(OnObject) as PropertyChangedCallback));
            PropertyDisplayTypeProperty = DependencyProperty.Register("PropertyDisplayType", typeof(PropertyDisplayType), typeof(PropertyGrid), new System.Windows.PropertyMetadata(PropertyDisplayType.All, OnProperty));
            PropertySortTypeProperty = DependencyProperty.Register("PropertySortType", typeof(PropertySortType), typeof(PropertyGrid), new System.Windows.PropertyMetadata(PropertySortType.Alphabetically, OnProperty));
            ShowReadOnlyPropertiesProperty = DependencyProperty.Register("ShowReadOnlyProperties", typeof(bool), typeof(PropertyGrid), new System.Windows.PropertyMetadata(true, OnProperty));
            // Mutating the list in place does not raise the callback; only assigning a new list
            // rebuilds the items.
            FilterTypeListProperty = DependencyProperty.Register("FilterTypeList", typeof(List<Type>), typeof(PropertyGrid), new System.Windows.PropertyMetadata(null, OnProperty));
            FilterNameListProperty = DependencyProperty.Register("FilterNameList", typeof(List<string>), typeof(PropertyGrid), new System.Windows.PropertyMetadata(null, OnProperty));
            CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(PropertyGrid), new System.Windows.PropertyMetadata(new CornerRadius(0)));

            SectionBackgroundProperty = DependencyProperty.Register("SectionBackground", typeof(Brush), typeof(PropertyGrid), new System.Windows.PropertyMetadata((PropertyChangedCallback)null));
            SectionBorderBrushProperty = DependencyProperty.Register("SectionBorderBrush", typeof(Brush), typeof(PropertyGrid), new System.Windows.PropertyMetadata((PropertyChangedCallback)null));
            SectionBorderThicknessProperty = DependencyProperty.Register("SectionBorderThickness", typeof(Thickness), typeof(PropertyGrid), new System.Windows.PropertyMetadata(new Thickness(0, 1, 0, 0), null));
            SectionCornerRadiusProperty = DependencyProperty.Register("SectionCornerRadius", typeof(CornerRadius), typeof(PropertyGrid), new System.Windows.PropertyMetadata(new CornerRadius(0), null));
            SectionMarginProperty = DependencyProperty.Register("SectionMargin", typeof(Thickness), typeof(PropertyGrid), new System.Windows.PropertyMetadata(new Thickness(2), null));

            DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(PropertyGrid), new System.Windows.PropertyMetadata(""));
            DescriptionVisibilityProperty = DependencyProperty.Register("DescriptionVisibility", typeof(Visibility), typeof(PropertyGrid), new System.Windows.PropertyMetadata(Visibility.Visible, ChangeDescriptionVisibility));
            HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(PropertyGrid), new System.Windows.PropertyMetadata(""));
            // NaN means the default header space is used. Otherwise the value is a fraction from 0
            // to 1.
            HeaderSpaceProperty = DependencyProperty.Register("HeaderSpace", typeof(double), typeof(PropertyGrid), new System.Windows.PropertyMetadata(double.NaN));

            // Kept null; it is a shared static that is not tied to any one grid.
            nullMarker = null;

            DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGrid), new FrameworkPropertyMetadata(typeof(PropertyGrid)));
        }

        /// <summary>
        /// Called when [apply template].
        /// </summary>
        public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			descriptionGrid = GetTemplateChild("PART_DescriptionGrid") as Grid;

			if (descriptionGrid != null)
			{
				if (DescriptionVisibility == Visibility.Visible)
				{
					// The template must define at least four rows in PART_DescriptionGrid. Row 3
					// is 50 px tall when the description is shown and sizes to content when it is
					// hidden.
					descriptionGrid.RowDefinitions[3].Height = new GridLength(50);
				}
				else
				{
					descriptionGrid.RowDefinitions[3].Height = GridLength.Auto;
				}
			}

			// Get a reference to the button which selects properties order by category if it exists inside the template
			Button categorized_button = GetTemplateChild("PART_ToggleButtonCategorized") as Button;

			// Set the source of the image inside the button
			if (categorized_button != null)
			{
				(categorized_button.Content as Image).Source = new BitmapImage(
					new Uri("PropertyGrid/Resources/Categorized.ico", UriKind.RelativeOrAbsolute));

				// Add a handler to the click event of the button
				categorized_button.Click += new RoutedEventHandler((a, b)=> PropertySortType = PropertySortType.ByCategory);
			}

			// Get a reference to the button which selects properties order alphabetically if it exists inside the template
			Button alphabetically_button = GetTemplateChild("PART_ToggleButtonAlphabetically") as Button;

			// Set the source of the image inside the button
			if (alphabetically_button != null)
			{
				(alphabetically_button.Content as Image).Source = new BitmapImage(
					new Uri("PropertyGrid/Resources/Alphabetically.ico", UriKind.RelativeOrAbsolute));

				// Add a handler to the click event of the button
				alphabetically_button.Click += new RoutedEventHandler((a, b) => PropertySortType = PropertySortType.Alphabetically);
			}

			// Get a reference to the combo box that selects property display type if it exists inside the template
			ComboBox combo = GetTemplateChild("PART_ComboBoxDisplayType") as ComboBox;

			if (combo != null)
			{
                combo.ItemsSource = Enum.GetValues(typeof(PropertyDisplayType)).Cast<PropertyDisplayType>();

                Binding selectedItemsourceBinding = new Binding() { Source = this, Path = new System.Windows.PropertyPath("PropertyDisplayType") };
				combo.SetBinding(ComboBox.SelectedItemProperty, selectedItemsourceBinding);

				combo.SelectionChanged += new SelectionChangedEventHandler((a, b) =>
				{
					// Index 0 maps to All and every other index to DeclaredOnly. This relies on
					// All being the first value returned by Enum.GetValues.
					if ((a as ComboBox).SelectedIndex == 0)
					{
						PropertyDisplayType = PropertyDisplayType.All;
					}
					else
					{
						PropertyDisplayType = PropertyDisplayType.DeclaredOnly;
					}
				});
			}

			// Get a reference to the stack panel which contains the property items inside the 
			// template
			propertyHolder = GetTemplateChild("PART_PropertyHolder") as StackPanel;

			// Get a reference to the main grid of the control
			gridRoot = GetTemplateChild("PART_LayoutRoot") as Grid;

			// Get a referenec to the text box for the quick search
			searchBox = GetTemplateChild("PART_SearchBox") as TextBox;

			// Get a reference to the scroll viewer which contains the property items holder
			scrollViewer = GetTemplateChild("PART_PropertyScrollViewer") as ScrollViewer;

			// Scroll to the searched property when the quick search text changes
			if (searchBox != null)
			{
				searchBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler((a, b) =>
				{
					// The flag is reset on every keystroke so each new text searches again. Once
					// set, it stops the recursion at the first match.
					scrolled = false;
					ScrollToSelectedProperty(propertyHolder, searchBox.Text.ToLower(), 0);
				});
			}

			// Subscribe to the size changed event of the main grid
			if (gridRoot != null)
			{
				gridRoot.SizeChanged += new SizeChangedEventHandler((a, b) =>
				{
					// Make the property split the available space of the main grid
					gridRoot.ColumnDefinitions[0].MaxWidth = Math.Max(0, gridRoot.ActualWidth - 20);

					// Initializa the main grid column width when the control loads
					if (!columnWidthDefined)
					{
						columnWidthDefined = true;
						// Runs only once, at the first size change: the name column starts at half
						// the grid width. Later resizes keep the user's split.
						gridRoot.ColumnDefinitions[0].Width = new GridLength(gridRoot.ActualWidth / 2);
					}

					// Prevent an invalid initialization of the main grid column width
					if (gridRoot.ColumnDefinitions[0].Width.Value > gridRoot.ActualWidth - 25)
					{
						// Example: the grid shrinks to 290 while the name column is 280. Since 280
						// > 265, the column becomes 265. The width never goes below 25 even when
						// the grid itself is narrower.
						gridRoot.ColumnDefinitions[0].Width = new GridLength(Math.Max(25, gridRoot.ActualWidth - 25));
					}
				});
			}

			// This must be set before RefreshContent. Property changes that arrive before the
			// template is applied return early in RefreshContent, and this call then builds the
			// items once.
			loaded = true;

			// Initialize the selected object if there is one
			RefreshContent();
		}

		/// <summary>
		/// Depth-first search for the first item whose header starts with the text. level counts
		/// every item visited so far, nested ones included, and serves as a row index. With an
		/// empty text every header matches, so it stops at the first item. Returns the count
		/// after the panel's items, so the caller's rows continue from there.
		/// </summary>
		int ScrollToSelectedProperty(StackPanel panel, string text, int level)
		{
			if (scrolled)
			{
				return level;
			}

			foreach (PropertyItem element in panel.Children)
			{
				level++;

				if (element.Header.Text.ToLower().StartsWith(text))
				{
					if (!scrolled)
					{
						// Do the scroll to the selected property
                        var h = element.ActualHeight;
                        // Example: with rows 20 high, a match as the 5th visited row and a
                        // viewport 60 high, the offset is 20 * 5 - 60 = 40. This puts the matched
                        // row at the bottom of the view. The value assumes all rows share the
                        // matched row's height.
                        scrollViewer.ScrollToVerticalOffset(h * level - scrollViewer.ViewportHeight);

						scrolled = true;
						return level;
					}
				}

				if (element.ContentPanel.Children.Count > 0 && !scrolled)
				{
					// Items with children are expanded before their children are searched, even
					// when nothing inside them matches. A search can therefore leave several
					// groups open.
					element.IsExpanded = true;

					level = ScrollToSelectedProperty(element.ContentPanel, text, level);
				}
			}

			return level;
		}

		/// <summary>
		/// Refreshes the properties grid contents.
		/// </summary>
		void RefreshContent()
		{
			// Clear any existing items in the property grid
			if (propertyHolder is not null)
				propertyHolder.Children.Clear();

			// The panel is cleared before this check, so a null SelectedObject leaves the grid
			// empty rather than showing the previous object. Until OnApplyTemplate has set loaded,
			// no items are built.
			if (SelectedObject is null || propertyHolder is null || !loaded)
        {
				return;
			}

			var componentType = SelectedObject.GetType();

			BindingConverter binding_converter = new BindingConverter();

			// Check if the type is primitive or a collection
			if (componentType.IsPrimitive || Utilities.IsCollection(componentType) ||
				SelectedObject is Brush || SelectedObject is string || componentType.IsEnum)
			{
				// Check if the type is in searched space
				if (FilterTypeList != null && FilterTypeList.Contains(componentType))
				{
					return;
				}

				// Create a new property item
				PropertyItem propertyItem = new PropertyItem();

				// Set the item data
				propertyItem.IsMainItem = true;
				propertyItem.Level = 0;
				propertyItem.Info = null;
				propertyItem.Component = SelectedObject;
				propertyItem.PropertySortType = PropertySortType;
				propertyItem.PropertyDisplayType = PropertyDisplayType;
				propertyItem.ShowReadOnlyProperties = ShowReadOnlyProperties;
                propertyItem.FilterTypeList = FilterTypeList;
                propertyItem.FilterNameList = FilterNameList;

				// Add an event handler for the item events if there is any
				propertyItem.Active += new EventHandler((a, b) =>
				{
					PropertyItem item = a as PropertyItem;
					// Selecting an item shows its description in the panel. Items built without a
					// description show an empty text.
					Description = item.PropertyDescription;
				});

				propertyItem.ValueBoxLostFocus += new EventHandler<LostFocusEventArgs>((a, b) => OnValueBoxLostFocus(a, b));
                propertyItem.CollectionEditorClosed += new EventHandler((a, b) => OnCollectionEditorClosed(b));

                // Create a binding to bind the item width to the main grid first column width
                Binding splitBinding = new Binding("ActualWidth");
				// Every item binds to the name column's actual width two-way, so dragging the
				// splitter in one row moves it in all rows. gridRoot must exist here; the template
				// has to provide PART_LayoutRoot.
				splitBinding.Source = gridRoot.ColumnDefinitions[0];
				splitBinding.Mode = BindingMode.TwoWay;

				propertyItem.SplitBinding = splitBinding;

				// Add the control to the stack panel
				propertyHolder.Children.Add(propertyItem);
			}
			else
			{
				PropertyInfo[] infos = null;

				// Check the way the properties to be fetched
				if (PropertyDisplayType == PropertyDisplayType.All)
				{
					// Fetch all properties including the inherited ones
					infos = componentType.GetProperties();
				}
				else
				{
					// Fetch the type declared properties only
					infos = componentType.GetProperties(BindingFlags.Instance |
						BindingFlags.Public | BindingFlags.DeclaredOnly);
				}

				// Create hash table to store properties as key value pairs
				ResourceDictionary resDictionary = new ResourceDictionary();

				// Create a list which will store the properties
				List<string> items = new List<string>();

				// Populate the list with properties
				for (int i = 0; i < infos.Length; i++)
				{
					// Clone the object here in order for the application to work correctly
					// with the collection properties
					Utilities.CloneFrozenObject(infos[i], SelectedObject);

					// Copy the property name in the list
					items.Add(infos[i].Name);

					// Copy the actual property in the hash table
					resDictionary[infos[i].Name] = infos[i];
				}

				// Sort the properties list alphabetically
				items.Sort();

				// Check the type of properties order
				if (PropertySortType == PropertySortType.Alphabetically)
				{
					foreach (string name in items)
					{
						PropertyInfo info = resDictionary[name] as PropertyInfo;

						// Filters apply in this order: read-only, then type, then name. A property
						// is hidden by the first one that matches.
						if (!Utilities.IsPropertyEnabled(info) && !ShowReadOnlyProperties)
						{
							continue;
						}

						if (FilterTypeList != null && FilterTypeList.Contains(info.PropertyType))
						{
							continue;
						}

						if (FilterNameList != null && FilterNameList.Contains(info.Name))
						{
							continue;
						}

						object[] attributes = info.GetCustomAttributes(true);
						// This flag is set when a BrowsableAttribute says false, and such
						// properties are skipped. Properties with no BrowsableAttribute are shown.
						bool isBrowsable = false;
						string description = "";
						string category = "";

						foreach (object attr in attributes)
						{
							if (attr is Attribute)
							{
								Attribute a = attr as Attribute;

								if (a is System.ComponentModel.DescriptionAttribute)
								{
									// If several attributes of one kind are present, the last one
									// enumerated wins.
									description = (a as System.ComponentModel.DescriptionAttribute).Description;
								}

								if (a is System.ComponentModel.CategoryAttribute)
								{
									category = (a as System.ComponentModel.CategoryAttribute).Category;
								}

								if (a is System.ComponentModel.BrowsableAttribute)
								{
									if ((a as System.ComponentModel.BrowsableAttribute).Browsable == false)
									{
										isBrowsable = true;
									}
								}
							}

						}

						if (isBrowsable)
						{
							continue;
						}

						// Create a property item	
						PropertyItem propertyItem = new PropertyItem();

						// Set the property item data
						propertyItem.IsMainItem = true;
						propertyItem.Level = 0;
						propertyItem.Info = info;
						propertyItem.Component = SelectedObject;
						propertyItem.PropertyDisplayType = PropertyDisplayType;
						propertyItem.PropertySortType = PropertySortType;
						propertyItem.PropertyDescription = description;
						propertyItem.PropertyCategory = category;

						propertyItem.ShowReadOnlyProperties = ShowReadOnlyProperties;
                        propertyItem.FilterTypeList = FilterTypeList;
                        propertyItem.FilterNameList = FilterNameList;

						// Add a handler to the item events if there is any
						propertyItem.Active += new EventHandler((a, b) =>
						{
							PropertyItem item = a as PropertyItem;
							Description = item.PropertyDescription;
						});
						propertyItem.ValueBoxLostFocus += new EventHandler<LostFocusEventArgs>((a, b) => OnValueBoxLostFocus(a, b));
                        propertyItem.CollectionEditorClosed += new EventHandler((a, b) => OnCollectionEditorClosed(b));

						// Create a binding to connect the value box 
						// with the correct property
						Binding objectBinding = new Binding(info.Name);
						objectBinding.Source = SelectedObject;

						// Set the binding type depending on the write status of the property
						if (info.CanWrite)
						{
							// Read-only properties get a one-way binding, because a two-way
							// binding would try to write back through a missing setter.
							objectBinding.Mode = BindingMode.TwoWay;
						}
						else
						{
							objectBinding.Mode = BindingMode.OneWay;
						}

						objectBinding.Converter = binding_converter;
						// The property type is passed so the shared converter can convert the
						// edited text back to that type.
						objectBinding.ConverterParameter = info.PropertyType;

						propertyItem.Binding = objectBinding;

						// Create a binding to bind the item width to the main grid first column width
						Binding splitBinding = new Binding("ActualWidth");
						splitBinding.Source = gridRoot.ColumnDefinitions[0];
						splitBinding.Mode = BindingMode.TwoWay;

						propertyItem.SplitBinding = splitBinding;

						// Add the control to the stack panel
						propertyHolder.Children.Add(propertyItem);
					}
				}
				else
					// The order by category is selected
				{
					// Create a list which will contains the available categories
					List<string> categories = new List<string>();

					bool no_category_found = false;

					// Populate the categories list with distinct categories taken from the
					// properties custom attributes
					foreach (string name in items)
					{
						PropertyInfo info = resDictionary[name] as PropertyInfo;

						if (!Utilities.IsPropertyEnabled(info) && !ShowReadOnlyProperties)
						{
							continue;
						}

						if (FilterTypeList != null && FilterTypeList.Contains(info.PropertyType))
						{
							continue;
						}

						if (FilterNameList != null && FilterNameList.Contains(info.Name))
						{
							continue;
						}

						// This pass only collects category names. Descriptions are read but not
						// kept here, and the category items are built below without per-property
						// data.
						object[] attributes = info.GetCustomAttributes(true);

						bool isBrowsable = false;
						bool found_category_attribute = false;
						string property_category = null;

						foreach (object attr in attributes)
						{
							if (attr is Attribute)
							{
								Attribute a = attr as Attribute;

								if (a is System.ComponentModel.DescriptionAttribute)
								{
									string description = (a as System.ComponentModel.DescriptionAttribute).Description;
								}

								if (a is System.ComponentModel.CategoryAttribute)
								{
									property_category = (a as System.ComponentModel.CategoryAttribute).Category;

									found_category_attribute = true;
								}

								if (a is System.ComponentModel.BrowsableAttribute)
								{
									if ((a as System.ComponentModel.BrowsableAttribute).Browsable == false)
									{
										isBrowsable = true;
									}
								}
							}

						}

						if (isBrowsable)
						{
							continue;
						}

						if (found_category_attribute && !categories.Contains(property_category))
						{
							categories.Add(property_category);
						}

						// One visible property without a CategoryAttribute is enough to add an
						// unnamed category.
						if (found_category_attribute == false && isBrowsable == false)
						{
							no_category_found = true;
						}
					}

					// Add a new category 
					if (no_category_found)
					{
						// The unnamed category always goes last, after all named ones, whatever
						// the name order.
						categories.Add("");
					}

					// Add a group of property items accorsding to the categories
					foreach (string category in categories)
					{
						// Create a property item 
						PropertyItem main_item = new PropertyItem();

						// Set the property item data
						main_item.IsMainItem = true;
						// Category items have no Info. They carry the category name and the same
						// filter settings as the grid, so the properties listed under them can be
						// filtered the same way.
						main_item.IsCategoryItem = true;
						main_item.Level = 0;
						main_item.Info = null;
						main_item.Component = SelectedObject;
						main_item.PropertyDisplayType = PropertyDisplayType;
						main_item.PropertySortType = PropertySortType;
						main_item.PropertyCategory = category;

						main_item.ShowReadOnlyProperties = ShowReadOnlyProperties;
						main_item.FilterTypeList = FilterTypeList;
						main_item.FilterNameList = FilterNameList;

						// Add an event handler for the item events if there is any
						main_item.Active += new EventHandler((a, b) =>
						{
							PropertyItem item = a as PropertyItem;
							Description = item.PropertyDescription;
						});
						main_item.ValueBoxLostFocus += new EventHandler<LostFocusEventArgs>((a, b) => OnValueBoxLostFocus(a, b));
                        main_item.CollectionEditorClosed += new EventHandler((a, b) => OnCollectionEditorClosed(b));

                        // Create a binding to bind the item width to the main grid first column width
                        Binding splitBinding = new Binding("ActualWidth");
						splitBinding.Source = gridRoot.ColumnDefinitions[0];
						splitBinding.Mode = BindingMode.TwoWay;

						main_item.SplitBinding = splitBinding;

						// Add the property item to the stack panel
						propertyHolder.Children.Add(main_item);
					}
				}
			}
		}

		void OnValueBoxLostFocus(object sender, LostFocusEventArgs e)
		{
			RaiseValueBoxLostFocus(e);
		}
		#endregion

		#region Methods

		#region Dependency Properties

		/// <summary>
		/// Gets or sets the selected object of the property grid.
		/// </summary>
		/// <value>The selected object.</value>
		public object SelectedObject
		{
			get { return GetValue(SelectedObjectProperty); }
			set
			{
				SetValue(SelectedObjectProperty, value);
			}
		}

		static void OnObject(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// No rebuild happens while the brush type drop-down is open. Without this check, a
			// selection made inside that editor would clear and recreate the items that host it.
			if (BrushEditor.isBrushTypeDropDownOpen == false)
			{
				(d as PropertyGrid).RefreshContent();
			}
		}

		/// <summary>
		/// Gets or sets the display type of the property grid. 
		/// By default is set to all, 
		/// which shows all properties including the inherited ones.   
		/// </summary>
		/// <value>The display type of the property.</value>
		public PropertyDisplayType PropertyDisplayType
		{
			get { return (PropertyDisplayType)GetValue(PropertyDisplayTypeProperty); }
			set
			{
				SetValue(PropertyDisplayTypeProperty, value);
			}
		}

		static void OnProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as PropertyGrid).RefreshContent();
		}

		/// <summary>
		/// Gets or sets the sort type of the property grid. By default is set to
		/// Alphabetically, which shows the properties in alphabetical order.
		/// </summary>
		/// <value>The sort type of the property.</value>
		public PropertySortType PropertySortType
		{
			get { return (PropertySortType)GetValue(PropertySortTypeProperty); }
			set { SetValue(PropertySortTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets if the property grid shows the read only properties's values. 
		/// By default is set to true.
		/// </summary>
		/// <value>Bool</value>
		public bool ShowReadOnlyProperties
		{
			get { return (bool)GetValue(ShowReadOnlyPropertiesProperty); }
			set { SetValue(ShowReadOnlyPropertiesProperty, value); }
		}

		/// <summary>
		/// Gets or sets a list with filters which defines the property type that will not be able to be modified 
		/// from the property grid.
		/// </summary>
		public List<Type> FilterTypeList
		{
			get { return (List<Type>)GetValue(FilterTypeListProperty); }
			set { SetValue(FilterTypeListProperty, value); }
		}

        /// <summary>
        /// Gets or sets a list with filters which define property names that will not be able to be modified 
        /// from the property grid.
        /// </summary>
        public List<string> FilterNameList
        {
            get { return (List<string>)GetValue(FilterNameListProperty); }
            set { SetValue(FilterNameListProperty, value); }
        }

		/// <summary>
		/// Get or sets the control corner radius
		/// </summary>
		public CornerRadius CornerRadius
		{
			get { return (CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>
		/// Gets or sets the property section background.
		/// </summary>
		/// <value>The property section background.</value>
		public Brush SectionBackground
		{
			get { return (Brush)GetValue(SectionBackgroundProperty); }
			set { SetValue(SectionBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets the property section border brush.
		/// </summary>
		/// <value>The property section border brush.</value>
		public Brush SectionBorderBrush
		{
			get { return (Brush)GetValue(SectionBorderBrushProperty); }
			set { SetValue(SectionBorderBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the property section border thickness.
		/// </summary>
		/// <value>The section border thickness.</value>
		public Thickness SectionBorderThickness
		{
			get { return (Thickness)GetValue(SectionBorderThicknessProperty); }
			set { SetValue(SectionBorderThicknessProperty, value); }
		}

		/// <summary>
		/// Gets or sets the property section corner radius.
		/// </summary>
		/// <value>The property section corner radius.</value>
		public CornerRadius SectionCornerRadius
		{
			get { return (CornerRadius)GetValue(SectionCornerRadiusProperty); }
			set { SetValue(SectionCornerRadiusProperty, value); }
		}

		/// <summary>
		/// Gets or sets the property section margin.
		/// </summary>
		/// <value>The property section margin.</value>
		public Thickness SectionMargin
		{
			get { return (Thickness)GetValue(SectionMarginProperty); }
			set { SetValue(SectionMarginProperty, value); }
		}

		/// <summary>
		/// Gets or sets the text used for describing a selected property.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return (string)GetValue(DescriptionProperty); }
			set { SetValue(DescriptionProperty, value); }
		}

		/// <summary>
		/// Gets or sets the description visibility.
		/// </summary>
		/// <value>The description visibility.</value>
		public Visibility DescriptionVisibility
		{
			get { return (Visibility)GetValue(DescriptionVisibilityProperty); }
			set { SetValue(DescriptionVisibilityProperty, value); }
		}

		static void ChangeDescriptionVisibility(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PropertyGrid grid = d as PropertyGrid;

			if (grid.descriptionGrid != null)
			{
				if (grid.DescriptionVisibility == Visibility.Visible)
				{
					// Same row sizing as in OnApplyTemplate, repeated so that changes made after
					// the template is applied take effect. Before the template is applied,
					// descriptionGrid is null and nothing changes.
					grid.descriptionGrid.RowDefinitions[3].Height = new GridLength(50);
				}
				else
				{
					grid.descriptionGrid.RowDefinitions[3].Height = GridLength.Auto;
				}
			}
		}

		/// <summary>
		/// Gets or sets the text shown into the header.
		/// </summary>
		/// <value>The header.</value>
		public string Header
		{
			get { return (string)GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the header space value. The value is in percentages - from 0 to 1. If the value is NaN the default
		/// space is used.
		/// </summary>
		public double HeaderSpace
		{
			get { return (double)GetValue(HeaderSpaceProperty); }
			set { SetValue(HeaderSpaceProperty, value); }
		}

		#endregion

		#region Routed Events

		/// <summary>
		/// Occurs when value box lost focus.
		/// </summary>
		internal event EventHandler<LostFocusEventArgs> ValueBoxLostFocus
		{
			add { valueBoxLostFocus += value; }
			remove { valueBoxLostFocus -= value; }
		}

		/// <summary>
		/// Raises the <see cref="E:ValueBoxLostFocus"/> event.
		/// </summary>
		/// <param name="e">The <see cref="LostFocusEventArgs"/> instance containing the event data.</param>
		void RaiseValueBoxLostFocus(LostFocusEventArgs e)
		{
			// This copy of the event has no subscribers until an internal consumer attaches one.
			if (valueBoxLostFocus != null)
			{
				valueBoxLostFocus(this, e);
			}
		}

        internal event EventHandler CollectionEditorClosed
        {
            add { collectionEditorClosed += value; }
            remove { collectionEditorClosed -= value; }
        }

		/// <summary>
		/// Public so that items can forward a collection editor closing to the grid's subscribers.
		/// The event args are passed through unchanged.
		/// </summary>
		public void OnCollectionEditorClosed(EventArgs e)
        {
            if (collectionEditorClosed != null)
            {
                collectionEditorClosed(this, e);
            }
        }

        #endregion

        #endregion
    }
}
