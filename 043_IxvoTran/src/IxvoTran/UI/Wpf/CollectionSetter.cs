/*
 * Builds an editor for an array or IList held in Data. When the template is applied, a header
 * shows the data's type names, the items are copied into the Array property, and each element gets
 * a 25-pixel row with a text box, combo box, check box or button chosen by the element type. Edits
 * go into Array rather than Data. When the hosting PopupWindow closes with Add or Remove, Array is
 * replaced by a longer or shorter copy and the rows are rebuilt. Buttons for nested collections
 * open a child CollectionSetter and buttons for other objects open a PropertyGrid, each in a
 * PopupWindow placed in templateGrid, with at most one open at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using System.Windows.Media;
using System.Windows.Input;
using System.Reflection;
using System.Collections;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Represents collection and single object editor control. 
    /// </summary>
    internal class CollectionSetter : Control
    {
        /// <summary>
        /// Identifies the <see cref="Array"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ArrayProperty = DependencyProperty.Register("Array", typeof(Array), typeof(CollectionSetter), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the <see cref="Data"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(object), typeof(CollectionSetter), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="SelectedObject"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register(
            "SelectedObject",
            typeof(object),
            typeof(CollectionSetter),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="TitleFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleFontSizeProperty =
            DependencyProperty.Register(
            "TitleFontSize",
            typeof(double),
            typeof(CollectionSetter),
            new PropertyMetadata(13.0));

        /// <summary>
        /// Identifies the <see cref="HeaderHeight "/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderHeightProperty =
            DependencyProperty.Register(
            "HeaderHeight",
            typeof(double),
            typeof(CollectionSetter),
            new PropertyMetadata(50.0));
        /// <summary>
        /// Identifies the <see cref="HeaderSpacing "/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderSpacingProperty =
            DependencyProperty.Register(
            "HeaderSpacing",
            typeof(double),
            typeof(CollectionSetter),
            new PropertyMetadata(15.0));

        /// <summary>
        /// Template parts looked up in OnApplyTemplate: mainGrid receives the header and the value
        /// rows, and templateGrid hosts the child popups. Either is null when the template has no
        /// part of that name, and a null mainGrid makes Initialize return without doing anything.
        /// </summary>
        private Grid mainGrid;
        private Grid templateGrid;

        /// <summary>
        /// True while a child popup opened by this setter is shown. The button handlers check it,
        /// so further clicks open nothing until that popup closes with Add or Cancel.
        /// </summary>
        private bool popup;

        /// <summary>
        /// Type used to create resized arrays and to pick the editor for each row. For arrays it is
        /// the array's element type. For lists it is the first generic argument, else the runtime
        /// type of the first item, else the type of the Item indexer.
        /// </summary>
        private Type elementType;
       
        static CollectionSetter()
        { 
            // Points the default style key at this type, so the control uses the style and
            // template defined for CollectionSetter in the theme resources.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CollectionSetter), new FrameworkPropertyMetadata(typeof(CollectionSetter)));
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionSetter" /> class.
        /// </summary>
        public CollectionSetter()
        {
            this.SnapsToDevicePixels = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionSetter" /> class.
        /// </summary>
        public CollectionSetter(object info)
        {
            this.SnapsToDevicePixels = true;
            // Data must be set before the template is applied, because OnApplyTemplate calls
            // Initialize, which reads Data's type for the header and copies its items into Array.
            Data = info;
        }

        /// <summary>
        /// Called when the System.Windows.Controls.Control.Template property changes.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            mainGrid = GetTemplateChild("mainGrid") as Grid;
            templateGrid = GetTemplateChild("templateGrid") as Grid;

            // The first build copies the items from Data. Later rebuilds pass false, so the edited
            // Array is kept.
            Initialize(true);

            // When the setter sits directly in a PopupWindow, that window's Close event drives
            // adding and removing elements. The handler is removed before it is added, so applying
            // the template again still leaves only one subscription.
            if (Parent is PopupWindow)
            { 
                (Parent as PopupWindow).Close-=new EventHandler<PopupEventArgs>(CollectionSetter_Close);
                (Parent as PopupWindow).Close+=new EventHandler<PopupEventArgs>(CollectionSetter_Close);
            }
        }

        /// <summary>
        /// Handles Close from the hosting popup. Add appends one element and Remove drops the last
        /// one; each builds a new array of elementType and then rebuilds the rows. Any other state
        /// leaves Array unchanged.
        /// </summary>
        void CollectionSetter_Close(object sender, PopupEventArgs e)
        {
            if (e.State == PopupCloseState.Add)
            {
                // Any failure while growing the array is swallowed. Array is only assigned after
                // the new last slot is filled, so a failure such as a missing parameterless
                // constructor leaves Array as it was.
                try
                {
                   
                    // Example: with three elements, a new array of length 4 is made, indexes 0 to
                    // 2 are copied, and index 3 is filled below.
                    Array newArray = Array.CreateInstance(elementType, Array.Length+1);
                    for (int i = 0; i < newArray.Length-1; i++)
                    { 
                        newArray.SetValue(Array.GetValue(i), i);
                    }
                    // Value types already default to zero in a new array, and nested arrays stay
                    // null until their button is pressed. Strings start empty. Other reference
                    // types get a new instance, which needs a public parameterless constructor.
                    if (elementType == typeof(string))
                    {
                        newArray.SetValue(string.Empty, newArray.Length - 1);
                    }
                    else if (!elementType.IsValueType && !elementType.IsArray)
                    {
                        newArray.SetValue(elementType.GetConstructor(System.Type.EmptyTypes).Invoke(null), newArray.Length - 1);
                    }
                    Array = newArray;
                    Initialize(false);
                    
                }
                catch
                {
                    
                }
            }
            else if (e.State == PopupCloseState.Remove)
            {
                // An empty array is left as it is.
                if (Array.Length > 0)
                {
                    // Example: with three elements, a new array of length 2 receives indexes 0 and
                    // 1, so the last element is the one removed.
                    Array newArray = Array.CreateInstance(elementType, Array.Length - 1);
                    for (int i = 0; i < newArray.Length; i++)
                    {
                        newArray.SetValue(Array.GetValue(i), i);
                    }
                    
                    Array = newArray;
                    Initialize(false);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole editor. It adds the header, then refills Array from Data when
        /// fillCollection is true, then adds one row per element. Until mainGrid exists it returns
        /// at once, so calls made before the template is applied do nothing.
        /// </summary>
        void Initialize(bool fillCollection)
        {
            if (mainGrid == null)
            {
                return;
            }

            // Old rows and their event handlers are discarded, because each call adds every
            // control again.
            mainGrid.Children.Clear();
            

            // For an int[] the title reads "Int32[]", the short type name, and the subtitle reads
            // "System.Int32[]", the full name. A null Data throws here when the type is read.
            TextBlock title = new TextBlock()
            { 
                Text=Data.GetType().Name,
                Foreground=new SolidColorBrush(Colors.White),
                FontWeight= FontWeights.Bold,
                FontSize=TitleFontSize,
                VerticalAlignment=VerticalAlignment.Bottom,
                HorizontalAlignment=HorizontalAlignment.Center,
                Tag="title"
                
            };
             
            TextBlock subTitle = new TextBlock()
            {
                Text = Data.GetType().ToString(),
                Foreground = new SolidColorBrush(Colors.White),
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Center,
                Tag = "subTitle"
            };
            

            // The header has two equal rows. The title sits in row 0 aligned to the bottom and the
            // subtitle in row 1 aligned to the top, so the two meet in the middle of the header.
            Grid.SetRow(subTitle, 1);

            Grid header = new Grid()
            { 
                Margin=new Thickness(0,0,0,HeaderSpacing),
                Height=HeaderHeight
            };
            header.RowDefinitions.Add(new RowDefinition());
            header.RowDefinitions.Add(new RowDefinition());

            header.Children.Add(title);
            header.Children.Add(subTitle);

            // The header takes row 0 of mainGrid across two columns, and the value grid goes into
            // row 1.
            Grid.SetColumnSpan(header, 2);
            mainGrid.Children.Add(header);
            
            if (fillCollection)
            {
                // Arrays are cloned, so editing changes the copy in Array and not Data itself.
                // Clone is shallow, so nested arrays, lists and objects are still shared with
                // Data.
                if (Data.GetType().IsArray)
                {
                    Array = (Data as Array).Clone() as Array;
                    elementType = Array.GetType().GetElementType();
                }
                else
                {
                    // Data that is neither an array nor an IList leaves Array with its previous
                    // value, and the row loop below reads that value.
                    List<System.Type> inter = new List<Type>(Data.GetType().GetInterfaces());

                    if (inter.Contains(typeof(IList)))
                    {
                        // The element type is found in three steps: the first generic argument
                        // (List<int> gives int), else the runtime type of the first item, else the
                        // return type of the Item indexer when a non-generic list is empty.
                        Type type = typeof(object);
                        List<System.Type> l = new List<Type>(Data.GetType().GetGenericArguments());
                        if (l.Count > 0)
                        {
                            type = l[0];
                        }
                        else if ((Data as IList).Count > 0)
                        {
                            type = (Data as IList)[0].GetType();
                        }
                        else
                        {
                            type = Data.GetType().GetProperty("Item").PropertyType;
                        }

                        // Items are copied into an object[], so Array holds the list's items in an
                        // array of object while elementType carries the inferred type. Array only
                        // becomes a typed array once an Add rebuilds it with elementType.
                        List<object> vals = new List<object>();
                        for (int i = 0; i < (Data as IList).Count; i++)
                        { 
                            vals.Add((Data as IList)[i]);
                        }
                        
                        Array = vals.ToArray().Clone() as Array;

                        elementType = type;
                    }
                }
            }
            
            // The value grid goes into row 1 of mainGrid, below the header.
            Grid valueGrid = new Grid();
            valueGrid.Tag = "valueGrid";
            Grid.SetRow(valueGrid, 1);
            mainGrid.Children.Add(valueGrid);

            // Each element gets a 25-pixel row, so five elements take 125 pixels. The editor is
            // chosen from elementType in this order: the text types listed, enums, bool, IList
            // types (every array type is one), then any other type.
            for (int i = 0; i < Array.Length; i++)
            {
                RowDefinition rowDef = new RowDefinition();
                rowDef.Height = new GridLength(25);
                valueGrid.RowDefinitions.Add(rowDef);
                List<System.Type> inter = new List<Type>(elementType.GetInterfaces());


                if (elementType == typeof(double) ||
                   elementType == typeof(float) ||
                   elementType == typeof(short) ||
                   elementType == typeof(int) ||
                   elementType == typeof(long) ||
                   elementType == typeof(ushort) ||
                   elementType == typeof(uint) ||
                   elementType == typeof(ulong) ||
                   elementType == typeof(byte) ||
                   elementType == typeof(sbyte) ||
                   elementType == typeof(string) ||
                   elementType == typeof(char))
                {

                    // Tag keeps the element index so the handlers read and write the right slot.
                    // Convert.ToString shows a null element as an empty string.
                    TextBox textBox = new TextBox()
                    {
                        Text = Convert.ToString(Array.GetValue(i)),
                        Tag = i,
                        Margin = new Thickness(15, 1, 15, 1)
                    };

                    Grid.SetRow(textBox, i);
                    valueGrid.Children.Add(textBox);

                    // Focus reloads the stored value, so text left over from a rejected edit is
                    // replaced by what Array really holds. All of it is then selected so typing
                    // replaces it.
                    textBox.GotFocus += new RoutedEventHandler((ss, ee) =>
                    {
                        textBox.Text = Convert.ToString(Array.GetValue((int)textBox.Tag));
                        textBox.SelectAll();

                    });

                    // Leaving the box commits the text. If parsing fails, the stored value is put
                    // back: typing "abc" over a stored 5 in an int array restores "5".
                    textBox.LostFocus += new RoutedEventHandler((ss, ee) =>
                    {
                        Grid g = (textBox.Parent as Grid).Tag as Grid;
                        try
                        {
                            
                            SetSimpleValue(elementType, textBox.Text, (int)textBox.Tag);
                            
                        }
                        catch
                        {
                            textBox.Text = Array.GetValue((int)textBox.Tag).ToString(); 
                        }

                    });

                    // Pressing Enter commits the text the same way as losing focus, but focus
                    // stays in the box.
                    textBox.KeyDown += new KeyEventHandler((ss, ee) =>
                    {
                        if (ee.Key == Key.Enter)
                        {
                            Grid g = (textBox.Parent as Grid).Tag as Grid;
                            try
                            {
                                SetSimpleValue(elementType, textBox.Text, (int)textBox.Tag);
                            }
                            catch
                            {
                                textBox.Text = Array.GetValue((int)textBox.Tag).ToString(); 
                            }
                        }

                    });
                }
                else if(elementType.IsEnum)
                {  
                    // For enums, each literal field of the element's type is one named member.
                    // Every member is listed, and the one whose name matches the current value is
                    // selected.
                    ComboBox cBox = new ComboBox()
                    {  
                        Tag=i,
                        Margin=new Thickness(15,1,15,1)
                    };

                    Grid.SetRow(cBox, i);
                    valueGrid.Children.Add(cBox);

                    FieldInfo[] info = Array.GetValue(i).GetType().GetFields();
                    foreach (FieldInfo f in info)
                    {
                        if (f.IsLiteral)
                        {
                            // Literal fields are static, so the object passed to GetValue has no
                            // effect on the result.
                            object enumValue=f.GetValue(Array.GetValue(i).GetType());

                            cBox.Items.Add(enumValue);
                            if (enumValue.ToString() == Array.GetValue(i).ToString())
                            {
                                cBox.SelectedItem = enumValue;
                            }
                        }
                    }

                    // The choice is written back only when the drop-down closes, by parsing the
                    // selected member's name into the element's enum type. With nothing selected
                    // the call throws, the error is ignored and the value stays unchanged.
                    cBox.DropDownClosed+=new EventHandler((ss,ee)=>
                    {
                        try
                        {
                            Array.SetValue(Enum.Parse(Array.GetValue((int)cBox.Tag).GetType(), cBox.SelectedItem.ToString(), false), (int)cBox.Tag);
                        }
                        catch
                        { 
                        }
                    });
                }
                else if (elementType == typeof(bool))
                {
                    // The caption repeats the value as "True" or "False", and the handlers below
                    // keep it in step.
                    CheckBox cBox = new CheckBox()
                    {
                        IsChecked = (bool)Array.GetValue(i),
                        Content = Array.GetValue(i).ToString(),
                        Foreground = new SolidColorBrush(Colors.White),
                        Tag = i,
                        Margin = new Thickness(15, 1, 15, 1),
                        VerticalAlignment=VerticalAlignment.Center
                    };

                    Grid.SetRow(cBox, i);
                    valueGrid.Children.Add(cBox);

                    // Checking and unchecking write the new value into Array at once; the sender's
                    // Tag gives the index.
                    cBox.Checked += new RoutedEventHandler((ss, ee) => 
                    {
                        Array.SetValue(true, (int)(ss as CheckBox).Tag);
                        (ss as CheckBox).Content = Array.GetValue((int)(ss as CheckBox).Tag).ToString();

                    });

                    cBox.Unchecked += new RoutedEventHandler((ss, ee) => 
                    {
                        Array.SetValue(false, (int)(ss as CheckBox).Tag);
                        (ss as CheckBox).Content = Array.GetValue((int)(ss as CheckBox).Tag).ToString();
                    });
                }
                else if (inter.Contains(typeof(IList)))
                {
                    // Button for a nested array or list, labelled with the element's runtime type
                    // name or "null".
                    Button vBut = new Button()
                    {
                        Tag = i,
                        Margin = new Thickness(15, 1, 15, 1)
                    };

                    try
                    {
                        string name=Array.GetValue(i) == null ? "null" : Array.GetValue(i).GetType().ToString();
                        vBut.Content = name;
                    }
                    catch
                    {
                        vBut.Content = "<unknown>";
                    }

                    Grid.SetRow(vBut, i);
                    valueGrid.Children.Add(vBut);

                    // The first click on a null element only creates an empty value and relabels
                    // the button. A later click opens the nested editor.
                    vBut.Click += new RoutedEventHandler((s, e) =>
                    {
                        int tag = (int)vBut.Tag;
                        if (Array.GetValue(tag) == null)
                        {
                            // A null nested element is first replaced by an empty array of the
                            // inner element type, or by a new instance when elementType is a list.
                            object arr = elementType.IsArray ? (object)Array.CreateInstance(elementType.GetElementType(), 0) : Activator.CreateInstance(elementType);
                            Array.SetValue(arr, tag);
                            vBut.Content = Array.GetValue(tag).GetType().ToString();
                        }
                        else
                        { 
                            // Only one child popup may be open at a time; clicks while one is open
                            // do nothing.
                            if(!popup)
                            {
                                popup = true;
                                // The child setter gets the element as its Data and clones it into
                                // its own Array when its template is applied. Edits made in the
                                // child therefore stay there until the handler below writes them
                                // back.
                                CollectionSetter setter = new CollectionSetter(Array.GetValue(tag));

                                // IsCollectionContent marks this popup as holding a collection
                                // editor, which the PropertyGrid popup below does not set.
                                PopupWindow win = new PopupWindow()
                                {
                                    Content = setter,
                                    IsCollectionContent = true
                                };

                                templateGrid.Children.Add(win);

                                // On Add, the child's Array is written back. On Add or Cancel, the
                                // label is refreshed, the popup is removed and popup is cleared.
                                // Any other state, such as Remove, keeps the popup open.
                                win.Close += new EventHandler<PopupEventArgs>((ss, ee) =>
                                {
                                    if (ee.State == PopupCloseState.Add)
                                    {
                                        // An array element is replaced by the child's array. A
                                        // list element keeps its own instance and is cleared and
                                        // refilled item by item from the child's Array.
                                        if (Array.GetValue(tag).GetType().IsArray)
                                        {
                                            Array.SetValue(setter.Array, tag);
                                        }
                                        else
                                        {
                                            List<System.Type> inters = new List<Type>(Array.GetValue(tag).GetType().GetInterfaces());
                                            if (inters.Contains(typeof(IList)))
                                            {
                                                (Array.GetValue(tag) as IList).Clear();
                                                for (int k = 0; k < setter.Array.Length; k++)
                                                {
                                                    (Array.GetValue(tag) as IList).Add(setter.Array.GetValue(k));
                                                }
                                            }
                                        }
                                    }
                                    if (ee.State == PopupCloseState.Add || ee.State == PopupCloseState.Cancel)
                                    {
                                        vBut.Content = Array.GetValue(tag).GetType().ToString();
                                        templateGrid.Children.Remove(win);
                                        popup = false;
                                    }
                                });
                                
                            }
                        }
                    });
                }
                else 
                {
                    // Button for any other element type, labelled with its runtime type name or
                    // "null". A click either creates the element or opens a PropertyGrid on it.
                    Button vBut = new Button()
                    {
                        Tag = i,
                        Margin = new Thickness(15, 1, 15, 1)
                    };

                    try
                    {
                        string name = Array.GetValue(i) == null ? "null" : Array.GetValue(i).GetType().ToString();
                        vBut.Content = name;
                    }
                    catch
                    {
                        vBut.Content = "<unknown>";
                    }

                    Grid.SetRow(vBut, i);
                    valueGrid.Children.Add(vBut);

                    vBut.Click += new RoutedEventHandler((s, e) =>
                    {
                        int tag = (int)vBut.Tag;
                        if (Array.GetValue(tag) == null)
                        {
                            // A null element is created with the public parameterless constructor
                            // of elementType. It stays null when no such constructor exists.
                            if (elementType.IsAbstract || elementType.GetConstructor(System.Type.EmptyTypes) == null)
                            {
                                return;
                            }
                            object newElement = elementType.GetConstructor(System.Type.EmptyTypes).Invoke(null);
                            Array.SetValue(newElement, tag);
                            vBut.Content = Array.GetValue(tag).GetType().ToString();
                        }
                        else
                        {
                            if (!popup)
                            {
                                popup = true;
                                // The PropertyGrid edits the element object taken from Array.
                                PropertyGrid pGrid = new PropertyGrid()
                                {
                                    SelectedObject = Array.GetValue(tag)
                                };
                                PopupWindow win = new PopupWindow()
                                {
                                    Content = pGrid
                                };

                                templateGrid.Children.Add(win);

                                win.Close += new EventHandler<PopupEventArgs>((ss, ee) =>
                                {
                                    // Only value-type elements are written back. GetValue hands
                                    // out a boxed copy of them, so edits would otherwise be lost.
                                    // Reference-type elements keep the same reference in the
                                    // array.
                                    if (ee.State == PopupCloseState.Add)
                                    {
                                        if (Array.GetValue(tag).GetType().IsValueType)
                                        {
                                            Array.SetValue(pGrid.SelectedObject, tag);
                                        }
                                    }
                                    if (ee.State == PopupCloseState.Add || ee.State == PopupCloseState.Cancel)
                                    {
                                        vBut.Content = Array.GetValue(tag).GetType().ToString();
                                        templateGrid.Children.Remove(win);
                                        popup = false;
                                    }
                                });

                            }
                        }
                    });
                }
            }
            
        }

      
        /// <summary>
        /// Parses text into the given type and stores it at index. The tests are separate ifs, but
        /// only the one equal to elementType runs. Parsing uses the current culture. Bad format,
        /// overflow ("300" for a byte) or empty text for a char throws to the caller, which
        /// restores the old text.
        /// </summary>
        void SetSimpleValue(Type elementType, string value, int index)
        {
             if(elementType == typeof(short))
            {
                Array.SetValue(short.Parse(value), index);
             }
             if(elementType == typeof(int))
            {
                Array.SetValue(int.Parse(value), index);
             }
             if(elementType == typeof(long))
            {
                Array.SetValue(long.Parse(value), index);
             }
             if(elementType == typeof(ushort))
            {
                Array.SetValue(ushort.Parse(value), index);
             }
             if(elementType == typeof(uint))
            {
                Array.SetValue(uint.Parse(value), index);
             }
             if(elementType == typeof(ulong))
            {
                Array.SetValue(ulong.Parse(value), index);
             }
             if(elementType == typeof(double))
             {
                Array.SetValue(double.Parse(value), index);
             }
             if (elementType == typeof(float))
             {
                 Array.SetValue(float.Parse(value), index);
             }
             if (elementType == typeof(byte))
             {
                 Array.SetValue(byte.Parse(value), index);
             }
             if(elementType == typeof(sbyte))
            {
                Array.SetValue(sbyte.Parse(value), index);
             }
             if(elementType == typeof(string))
             {
                 Array.SetValue(value, index);
             }
             if(elementType == typeof(char))
             {
                 // A char keeps only the first character typed: "xyz" stores 'x'.
                 Array.SetValue(value[0], index);
             }
         }
        
        /// <summary>
        /// Tells callers whether a child popup of this setter is open.
        /// </summary>
        internal bool Popup
        {
            get
            {
                return popup;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Array" /> array which is used to build the editor.
        /// </summary>
        public Array Array
        {
            // The working copy that every editor reads and writes. Initialize(true) fills it from
            // Data, and the Close handlers replace it with resized arrays.
            get { return (Array)GetValue(ArrayProperty); }
            set { SetValue(ArrayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the object which is used to build the editor.
        /// </summary>
        public object Data
        {
            // Read only when the header is built and when Initialize(true) fills Array, so later
            // changes show after the next full initialization.
            get { return (object)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>
        /// Gets or sets the object for which a <see cref="CollectionSetter" /> is shown.
        /// </summary> 
        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        } 

        /// <summary>
        /// Gets or sets the size of Title font.
        /// </summary> 
        public double TitleFontSize
        {
            // Read only when the header is built, so a change shows after the next Initialize.
            // Defaults to 13.
            get { return (double)GetValue(TitleFontSizeProperty); }
            set { SetValue(TitleFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height of the header.
        /// </summary> 
        public double HeaderHeight
        {
            // Fixed height of the header grid, 50 pixels by default, read on each rebuild.
            get { return (double)GetValue(HeaderHeightProperty); }
            set { SetValue(HeaderHeightProperty, value); }
        }


        /// <summary>
        /// Gets or sets the size of the space between header and single elements.
        /// </summary> 
        public double HeaderSpacing
        {
            // Bottom margin below the header, 15 pixels by default, read on each rebuild.
            get { return (double)GetValue(HeaderSpacingProperty); }
            set { SetValue(HeaderSpacingProperty, value); }
        }
    }
}
