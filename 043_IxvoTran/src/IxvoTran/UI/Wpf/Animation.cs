/*
 * Shows the public properties of any object as an editable two-column WPF grid: names on the left,
 * type-specific editors on the right, under a header with the type's short and full names. Setting
 * SelectedObject, DeclaringTypeOnly or the header metrics reruns Arrange, which clears every child
 * of the template's mainGrid and builds the layout again from scratch. Settable simple properties
 * bind two-way to the object, while collection and other object properties open a PopupWindow
 * inside templateGrid. The popup flag allows one such window at a time and also stops column
 * resizing while it is open. A small converter from Color to SolidColorBrush sits alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
    internal class PropertyGrid : System.Windows.Controls.Control
    {
        /// <summary>
        /// Points the default style key at this type, so WPF looks up a style for PropertyGrid
        /// instead of using Control's; the template found there supplies the mainGrid and
        /// templateGrid parts.
        /// </summary>
        static PropertyGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGrid), new FrameworkPropertyMetadata(typeof(PropertyGrid)));
        }

        public PropertyGrid()
        {
            this.SnapsToDevicePixels = true;
        }

        /// <summary>
        /// Replacing the object triggers a full rebuild through OnChanged; null clears the grid and
        /// leaves it empty.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register("SelectedObject", typeof(object), typeof(PropertyGrid), new PropertyMetadata(null, new PropertyChangedCallback(OnChanged)));

        public object SelectedObject
        {
            get { return (object)GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        /// <summary>
        /// Shared change callback for every property that affects layout; the cast holds because
        /// only this class registers it.
        /// </summary>
        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PropertyGrid).Arrange();
        }

        /// <summary>
        /// When true, only properties whose DeclaringType equals the object's runtime type are
        /// listed, so inherited ones are dropped; when false every public property is listed.
        /// </summary>
        public static readonly DependencyProperty DeclaringTypeOnlyProperty =
            DependencyProperty.Register("DeclaringTypeOnly", typeof(bool), typeof(PropertyGrid), new PropertyMetadata(false, new PropertyChangedCallback(OnChanged)));

        public bool DeclaringTypeOnly
        {
            get { return (bool)GetValue(DeclaringTypeOnlyProperty); }
            set { SetValue(DeclaringTypeOnlyProperty, value); }
        }

        /// <summary>
        /// CornerRadius and the Grid* brush and thickness properties have no change callback, so
        /// changing them does not rebuild the rows.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(PropertyGrid), new PropertyMetadata(new CornerRadius(3)));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

		public static readonly DependencyProperty GridBackgroundProperty =
            DependencyProperty.Register("GridBackground", typeof(Brush), typeof(PropertyGrid), new PropertyMetadata(new SolidColorBrush(Colors.Gray)));

        public Brush GridBackground
        {
            get { return (Brush)GetValue(GridBackgroundProperty); }
            set { SetValue(GridBackgroundProperty, value); }
        }

        public static readonly DependencyProperty GridBorderBrushProperty =
            DependencyProperty.Register("GridBorderBrush", typeof(Brush), typeof(PropertyGrid), new PropertyMetadata(new SolidColorBrush(Colors.Gray)));

        public Brush GridBorderBrush
        {
            get { return (Brush)GetValue(GridBorderBrushProperty); }
            set { SetValue(GridBorderBrushProperty, value); }
        }

        public static readonly DependencyProperty GridBorderThicknessProperty =
            DependencyProperty.Register("GridBorderThickness", typeof(Thickness), typeof(PropertyGrid), new PropertyMetadata(new Thickness(0)));

        public Thickness GridBorderThickness
        {
            get { return (Thickness)GetValue(GridBorderThicknessProperty); }
            set { SetValue(GridBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Read only when Arrange builds the title, so the callback reruns Arrange to make a new
        /// size visible.
        /// </summary>
        public static readonly DependencyProperty TitleFontSizeProperty =
            DependencyProperty.Register("TitleFontSize", typeof(double), typeof(PropertyGrid), new PropertyMetadata(13.0, new PropertyChangedCallback(OnChanged)));

        public double TitleFontSize
        {
            get { return (double)GetValue(TitleFontSizeProperty); }
            set { SetValue(TitleFontSizeProperty, value); }
        }

        /// <summary>
        /// Fixed height of the header grid that holds the two title lines; default 50.
        /// </summary>
        public static readonly DependencyProperty HeaderHeightProperty =
            DependencyProperty.Register("HeaderHeight", typeof(double), typeof(PropertyGrid), new PropertyMetadata(50.0, new PropertyChangedCallback(OnChanged)));

        public double HeaderHeight
        {
            get { return (double)GetValue(HeaderHeightProperty); }
            set { SetValue(HeaderHeightProperty, value); }
        }

        /// <summary>
        /// Bottom margin of the header, separating it from the property rows; default 15.
        /// </summary>
        public static readonly DependencyProperty HeaderSpacingProperty =
            DependencyProperty.Register("HeaderSpacing", typeof(double), typeof(PropertyGrid), new PropertyMetadata(15.0, new PropertyChangedCallback(OnChanged)));

        public double HeaderSpacing
        {
            get { return (double)GetValue(HeaderSpacingProperty); }
            set { SetValue(HeaderSpacingProperty, value); }
        }
        

        /// <summary>
        /// down is true while the column divider is being dragged; a press near the divider sets it
        /// and any left release clears it. popup is true while a PopupWindow opened by a row button
        /// is shown, and it blocks both a second popup and divider dragging.
        /// </summary>
        bool down = false;
        bool popup = false;
        internal bool Popup { get { return popup; } }

        /// <summary>
        /// Both come from the template by name and stay null until OnApplyTemplate runs; Arrange
        /// returns early while mainGrid is null.
        /// </summary>
        System.Windows.Controls.Grid mainGrid;
        System.Windows.Controls.Grid templateGrid;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            mainGrid = this.GetTemplateChild("mainGrid") as System.Windows.Controls.Grid;
            templateGrid = this.GetTemplateChild("templateGrid") as System.Windows.Controls.Grid;

            // An object set before the template existed made Arrange return early, so its rows are
            // built here.
            if (SelectedObject != null)
                Arrange();
            
        }

        protected override void OnPreviewMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            // A left press grabs the divider only within 5 px either side of column 0's right
            // edge; with a 120 px name column, X strictly between 115 and 125 qualifies. Capture
            // on mainGrid keeps move events arriving if the pointer leaves the control mid-drag.
            Point pos = e.GetPosition(mainGrid);
            double width = mainGrid.ColumnDefinitions[0].ActualWidth;
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left && pos.X > width - 5 && pos.X < width + 5 && !popup)
            {
                down = true;
                mainGrid.CaptureMouse();
            }
        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // While dragging, column 0's width becomes the pointer X clamped to 0..mainGrid width:
            // X = -20 gives 0, and X = 900 in a 400 px grid gives 400. Otherwise the same ±5 px
            // band picks the resize cursor. Nothing happens while a popup is open.
            Point pos = e.GetPosition(mainGrid);
            double col0Width = mainGrid.ColumnDefinitions[0].ActualWidth;

            if (!this.popup)
            {
                if (down)
                    mainGrid.ColumnDefinitions[0].Width = new GridLength(Math.Min(Math.Max(pos.X, 0), mainGrid.ActualWidth));
                else
                {
                    if (pos.X > col0Width - 5 && pos.X < col0Width + 5)
                        this.Cursor = System.Windows.Input.Cursors.SizeWE;
                    else
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                }
            }
        }

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // Runs on every left release, not only after a drag, so down is reset and capture
            // released each time.
            down = false;
            mainGrid.ReleaseMouseCapture();
        }

        /// <summary>
        /// Adds the header spanning both columns, then a name grid in column 0 and a value grid in
        /// column 1, both in row 2. Each of the two grids gets one 27 px row per listed property,
        /// in the same order, so the name in row i lines up with its editor in row i.
        /// </summary>
        private void Arrange()
        {
            if (mainGrid == null) return;

            mainGrid.Children.Clear();

            if (SelectedObject == null) return;

            // GetProperties returns public instance and static properties. The filter compares
            // with the exact runtime type, so with DeclaringTypeOnly a property declared on a base
            // class is left out.
            System.Reflection.PropertyInfo[] allInfos = SelectedObject.GetType().GetProperties();
            List<System.Reflection.PropertyInfo> infos = new List<System.Reflection.PropertyInfo>();
            foreach (System.Reflection.PropertyInfo info in allInfos)
                if (info.DeclaringType == SelectedObject.GetType() || !DeclaringTypeOnly)
                    infos.Add(info);

            System.Windows.Controls.TextBlock txtTitle = new System.Windows.Controls.TextBlock()
                {
                    Text = SelectedObject.GetType().Name,
                    Foreground = this.Foreground,
                    FontWeight = FontWeights.Bold,
                    FontSize = TitleFontSize,
                    VerticalAlignment = VerticalAlignment.Bottom,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Tag = "title"
                };

            System.Windows.Controls.TextBlock txtSubTitle = new System.Windows.Controls.TextBlock()
                {
                    Text = SelectedObject.GetType().ToString(),
                    Foreground = this.Foreground,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Tag = "subTitle"
                };
            System.Windows.Controls.Grid.SetRow(txtSubTitle, 1);

            System.Windows.Controls.Grid titleGrid = new System.Windows.Controls.Grid()
                {
                    Margin = new Thickness(0, 0, 0, HeaderSpacing),
                    Height = HeaderHeight
                };
            titleGrid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            titleGrid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
            titleGrid.Children.Add(txtTitle);
            titleGrid.Children.Add(txtSubTitle);

            System.Windows.Controls.Grid.SetColumnSpan(titleGrid, 2);

            mainGrid.Children.Add(titleGrid);

            System.Windows.Controls.Grid nameGrid = new System.Windows.Controls.Grid();
            nameGrid.Tag = "nameGrid";

            System.Windows.Controls.Grid.SetRow(nameGrid, 2);
            System.Windows.Controls.Grid.SetColumn(nameGrid, 0);

            mainGrid.Children.Add(nameGrid);

            // Count - 1 is the index of the row just added, which keeps each name in step with its
            // row.
            foreach (System.Reflection.PropertyInfo info in infos)
            {
                System.Windows.Controls.RowDefinition rowDef = new System.Windows.Controls.RowDefinition() { Height = new GridLength(27) };
                nameGrid.RowDefinitions.Add(rowDef);

                System.Windows.Controls.TextBlock block = new System.Windows.Controls.TextBlock()
                    {
                        Text = info.Name,
                        Foreground = this.Foreground,
                        VerticalAlignment = System.Windows.VerticalAlignment.Center,
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                        TextAlignment = System.Windows.TextAlignment.Center,
                        Margin = new Thickness(10, 0, 0, 0)
                    };
                System.Windows.Controls.Grid.SetRow(block, nameGrid.RowDefinitions.Count - 1);

                nameGrid.Children.Add(block);
            }

            System.Windows.Controls.Grid valueGrid = new System.Windows.Controls.Grid();
            valueGrid.Tag = "valueGrid";

            System.Windows.Controls.Grid.SetRow(valueGrid, 2);
            System.Windows.Controls.Grid.SetColumn(valueGrid, 1);

            mainGrid.Children.Add(valueGrid);

            foreach (System.Reflection.PropertyInfo info in infos)
            {
                System.Windows.Controls.RowDefinition rowDef = new System.Windows.Controls.RowDefinition() { Height = new GridLength(27) };
                valueGrid.RowDefinitions.Add(rowDef);

                FrameworkElement propInput = null;

                // One binding per property, by name, two-way against SelectedObject; it is
                // attached only to editors whose property has a public setter.
                System.Windows.Data.Binding binding = new System.Windows.Data.Binding(info.Name) { Source = SelectedObject, Mode = System.Windows.Data.BindingMode.TwoWay };

                // Gathered up front for the IList test below; arrays and List<T> both implement
                // IList and so reach the collection branch.
                List<Type> interfaces = new List<Type>(info.PropertyType.GetInterfaces());
                // Types are compared exactly, so decimal, nullable numbers and anything else not
                // listed fall through to the later branches.
                if (info.PropertyType == typeof(Double) ||
                    info.PropertyType == typeof(float) ||
                    info.PropertyType == typeof(short) ||
                    info.PropertyType == typeof(int) ||
                    info.PropertyType == typeof(long) ||
                    info.PropertyType == typeof(ushort) ||
                    info.PropertyType == typeof(uint) ||
                    info.PropertyType == typeof(ulong) ||
                    info.PropertyType == typeof(byte) ||
                    info.PropertyType == typeof(sbyte) ||
                    info.PropertyType == typeof(string) ||
                    info.PropertyType == typeof(char))
                {
                    System.Windows.Controls.TextBox box = new System.Windows.Controls.TextBox();
                    try
                    {
                        // A null value or a throwing getter shows "<unknown>". For a settable
                        // property, the binding set below then replaces this text with the bound
                        // value.
                        box.Text = info.GetValue(SelectedObject, null).ToString();
                    }
                    catch
                    {
                        box.Text = "<unknown>";
                    }
                    if (info.GetSetMethod() != null)
                    {
                        box.SetBinding(System.Windows.Controls.TextBox.TextProperty, binding);
                        // Reads the property through the PropertyInfo in Tag, which is assigned at
                        // the end of the loop, before any focus event can fire. Convert.ToString
                        // turns null into an empty string, and SelectAll lets typing replace the
                        // old value.
                        box.GotFocus += new RoutedEventHandler((s, e) =>
                        {
                            box.Text = System.Convert.ToString((box.Tag as System.Reflection.PropertyInfo).GetValue(SelectedObject, null));
                            box.SelectAll();
                        });
                        box.LostFocus += new RoutedEventHandler((s, e) =>
                        {
                            // After the binding has pushed the text on focus loss, the box is
                            // reloaded from the property, so the text shows what the object
                            // actually holds.
                            box.Text = System.Convert.ToString((box.Tag as System.Reflection.PropertyInfo).GetValue(SelectedObject, null));
                        });
                        box.KeyDown += new System.Windows.Input.KeyEventHandler((s, e) =>
                            {
                                // Turning IsEnabled off and on drops keyboard focus, which makes
                                // the TextBox binding (updated on lost focus by default) write the
                                // typed text. Focus then returns the caret, and GotFocus selects
                                // the text again.
                                if (e.Key == System.Windows.Input.Key.Return)
                                {
                                    box.IsEnabled = false;
                                    box.IsEnabled = true;
                                    box.Focus();
                                }
                                    
                            });
                    }
                    else box.IsEnabled = false;
                    
                    propInput = box;
                }
                else if (info.PropertyType == typeof(bool))
                {
                    // A throwing getter leaves the box unchecked; a read-only property gets a
                    // disabled box.
                    propInput = new System.Windows.Controls.CheckBox 
                                { 
                                    Foreground = this.Foreground,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center
                                };
                    try
                    {
                        (propInput as System.Windows.Controls.CheckBox).IsChecked = (bool)info.GetValue(SelectedObject, null);
                    }
                    catch 
                    {
                        (propInput as System.Windows.Controls.CheckBox).IsChecked = false;
                    }
                    if (info.GetSetMethod() != null)
                    {
                        // The same binding drives both the check state and the Content, so the
                        // box's label shows the current value beside it.
                        propInput.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, binding);
                        propInput.SetBinding(System.Windows.Controls.ContentControl.ContentProperty, binding);
                    }
                    else (propInput as System.Windows.Controls.CheckBox).IsEnabled = false;
                }
                else if (info.PropertyType.IsEnum)
                {
                    System.Windows.Controls.ComboBox box = new System.Windows.Controls.ComboBox();
                    // GetFields also returns the enum's instance value field; IsLiteral keeps only
                    // the named constants, and each is added as a boxed enum value.
                    foreach(System.Reflection.FieldInfo enumInfo in info.PropertyType.GetFields())
                    {
                        if(enumInfo.IsLiteral)
                        {
                            object enumObj = enumInfo.GetValue(info.PropertyType);
                            box.Items.Add(enumObj);

                            try
                            {
                                // Values are matched by name text, so a value that is not a single
                                // named member, such as a flags combination, selects nothing. If
                                // the getter throws, the catch selects each item in turn, and the
                                // last constant stays selected.
                                if (enumObj.ToString() == info.GetValue(SelectedObject, null).ToString())
                                    box.SelectedItem = enumObj;
                            }
                            catch
                            {
                                box.SelectedItem = enumObj;
                            }
                        }
                    }

                    // The value is written only when the drop-down closes. It is parsed from the
                    // item's name, case-sensitive, and a closed list with no selection writes
                    // nothing.
                    box.DropDownClosed += new EventHandler((s, e) =>
                        {
                            if (box.SelectedItem == null) return;
                            System.Reflection.PropertyInfo myInfo = box.Tag as System.Reflection.PropertyInfo;
                            myInfo.SetValue(SelectedObject, 
                                Enum.Parse(myInfo.PropertyType, box.SelectedItem.ToString(), false), 
                                null);
                        });
                    // A read-only enum property gets a disabled box, so its drop-down cannot open
                    // and the handler above never writes.
                    if (info.GetSetMethod() == null)
                        box.IsEnabled = false;
                    propInput = box;
                }
                else if (interfaces.Contains(typeof(System.Collections.IList)))
                {
                    // The button shows "null" or the property's type name; a throwing getter shows
                    // "<unknown>".
                    System.Windows.Controls.Button button = new System.Windows.Controls.Button()
                    {
                        HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center,
                        VerticalContentAlignment = System.Windows.VerticalAlignment.Center
                    };
                    try
                    {
                        button.Content = info.GetValue(SelectedObject, null) == null ? "null" : info.PropertyType.Name;
                    }
                    catch
                    {
                        button.Content = "<unknown>";
                    }
                    button.Click += new RoutedEventHandler((s, e) =>
                    {
                        System.Reflection.PropertyInfo myInfo = (button).Tag as System.Reflection.PropertyInfo;
                        // A null collection is created through a public parameterless constructor
                        // and assigned. For a type without one, such as an array, the call throws
                        // inside the try and the click does nothing.
                        if (myInfo.GetValue(SelectedObject, null) == null)
                        {
                            try
                            {
                                object createdValue = myInfo.PropertyType.GetConstructor(System.Type.EmptyTypes).Invoke(new object[] { });
                                myInfo.SetValue(SelectedObject, createdValue, null);
                                button.Content = (myInfo.GetValue(SelectedObject, null) == null ? "null" : myInfo.PropertyType.Name);
                            }
                            catch { }
                        }
                        else if (!popup)
                        {
                            // A non-null collection is shown in a CollectionSetter built from its
                            // current value, inside a PopupWindow in templateGrid. The popup flag
                            // holds other popups and the divider until the window closes.
                            popup = true;
                            CollectionSetter setter = new CollectionSetter((myInfo).GetValue(SelectedObject, null));
                            PopupWindow window = new PopupWindow() { Content = setter, IsCollectionContent = true };
                            templateGrid.Children.Add(window);
                            window.Close += new EventHandler<PopupEventArgs>((ss, ee) =>
                            {
                                // On Ok, an array property is replaced by setter.Array; any other
                                // IList is emptied and refilled from setter.Array in place, so the
                                // object keeps its own list instance. Cancel writes nothing. Ok
                                // and Cancel both remove the window and clear popup, while a close
                                // in any other state leaves the window shown.
                                if (ee.State == PopupCloseState.Ok)
                                {
                                    if (myInfo.PropertyType.IsArray)
                                        myInfo.SetValue(SelectedObject, setter.Array, null);
                                    else
                                    {
                                        List<Type> types = new List<Type>(myInfo.PropertyType.GetInterfaces());
                                        if (types.Contains(typeof(System.Collections.IList)))
                                        {
                                            (myInfo.GetValue(SelectedObject, null) as System.Collections.IList).Clear();
                                            for (int i = 0; i < setter.Array.Length; i++)
                                            {
                                                (myInfo.GetValue(SelectedObject, null) as System.Collections.IList).Add(setter.Array.GetValue(i));
                                            }
                                        }
                                    }

                                }
                                if (ee.State == PopupCloseState.Ok || ee.State == PopupCloseState.Cancel)
                                {
                                    templateGrid.Children.Remove(window);
                                    popup = false;
                                }
                            });
                        }
                    });

                    propInput = button;
                }
                else
                {
                    // Any other type also gets a button. A null value is created through a
                    // parameterless constructor on click; otherwise a nested PropertyGrid edits
                    // the current value in a popup.
                    System.Windows.Controls.Button button = new System.Windows.Controls.Button()
                    {
                        HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center,
                        VerticalContentAlignment = System.Windows.VerticalAlignment.Center
                    };
                    try
                    {
                        button.Content = info.GetValue(SelectedObject, null) == null ? "null" : info.PropertyType.Name;
                    }
                    catch
                    {
                        button.Content = "<unknown>";
                    }
                    button.Click += new RoutedEventHandler((s, e) =>
                    {
                        System.Reflection.PropertyInfo myInfo = (s as System.Windows.Controls.Button).Tag as System.Reflection.PropertyInfo;
                        if (myInfo.GetValue(SelectedObject, null) == null)
                        {
                            try
                            {
                                object createdValue = myInfo.PropertyType.GetConstructor(System.Type.EmptyTypes).Invoke(new object[] { });
                                myInfo.SetValue(SelectedObject, createdValue, null);
                                button.Content = (myInfo.GetValue(SelectedObject, null) == null ? "null" : myInfo.PropertyType.Name);
                            }
                            catch { }
                        }
                        else if (!popup)
                        {
                            popup = true;
                            PropertyGrid pGrid = new PropertyGrid()
                            {
                                SelectedObject = (myInfo).GetValue(SelectedObject, null)
                            };
                            PopupWindow window = new PopupWindow() { Content = pGrid };
                            templateGrid.Children.Add(window);
                            window.Close += new EventHandler<PopupEventArgs>((ss, ee) =>
                            {
                                // For a value type, GetValue returned a boxed copy, so the nested
                                // grid's edits reach the object only through this write on Ok. A
                                // reference-type value was edited in place. On Ok or Cancel the
                                // button text is re-read from the property.
                                if (ee.State == PopupCloseState.Ok && myInfo.PropertyType.IsValueType)
                                    myInfo.SetValue(SelectedObject, pGrid.SelectedObject, null);
                                if (ee.State == PopupCloseState.Ok || ee.State == PopupCloseState.Cancel)
                                {
                                    button.Content = (myInfo.GetValue(SelectedObject, null) == null ? "null" : myInfo.PropertyType.Name);
                                    templateGrid.Children.Remove(window);
                                    popup = false;
                                }
                            });
                        }
                    });
                    propInput = button;
                }

                if (propInput != null)
                {
                    // Tag carries the PropertyInfo that the editors' event handlers read back; the
                    // row is the value grid's newest row, matching the name grid.
                    propInput.Margin = new Thickness(1, 1, 10, 1);
                    propInput.Tag = info;
                    System.Windows.Controls.Grid.SetRow(propInput, valueGrid.RowDefinitions.Count - 1);
                    valueGrid.Children.Add(propInput);

                }
            }
        }
    }

    /// <summary>
    /// One-way converter that builds a new SolidColorBrush from a Color. A value that is not a
    /// Color fails the cast, and ConvertBack throws NotSupportedException.
    /// </summary>
    public class ColorToBrushConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Color c = (Color)value;
            return new SolidColorBrush(c);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
