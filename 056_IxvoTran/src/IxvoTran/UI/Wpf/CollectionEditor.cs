/*
 * Edits the items of an array, list or dictionary held in SelectedObject, inside a templated WPF
 * control. OnApplyTemplate finds the named template parts, wires their events and then calls
 * FillTypeCombo. That method decides whether the object is a collection, offers the element types
 * that can be created, and rebuilds the item list. Add and Remove change the collection in place;
 * arrays are instead replaced by a new array one element longer or shorter. Choosing a list entry
 * shows that item in the property grid, and losing focus in the grid's value box writes parsed
 * primitive values back into a list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;


namespace IxvoTran.UI.Wpf
{
	public class CollectionEditor : Control
	{
		/// <summary>
		/// Registered in the static constructor with a null default and SelectedObjectChanged as
		/// its change callback.
		/// </summary>
		public static readonly DependencyProperty SelectedObjectProperty;

		/// <summary>
		/// While true, SelectedObjectChanged skips FillTypeCombo; only the object-taking
		/// constructor sets it.
		/// </summary>
		private bool ignoreChanged = false;
		/// <summary>
		/// Becomes true at the end of OnApplyTemplate; until then FillTypeCombo returns at once
		/// because the template parts are not yet known.
		/// </summary>
		private bool initialized = false;

		private ListBox listItems;
		private ComboBox cbTypes;
		private PropertyGrid propGrid;
		private Button btnAdd;
		private Button btnRemove;
		private Button btnOK;
		private Button btnCancel;

		/// <summary>
		/// Element type found by FillTypeCombo; it is the base for the subclass search that fills
		/// the type combo.
		/// </summary>
		private Type itemType = null;
		/// <summary>
		/// These four settings are copied onto the property grid only in OnApplyTemplate, so they
		/// must be set before the template is applied.
		/// </summary>
		internal PropertyDisplayType DisplayType;
		internal bool ShowReadOnly = false;
		internal List<Type> FilterTypes = null;
		internal PropertySortType SortType;


		public CollectionEditor()
		{
		}
		/// <summary>
		/// The placeholder is stored without running FillTypeCombo, so the second assignment always
		/// counts as a change and fires the callback, even when selectedObject is null.
		/// </summary>
		public CollectionEditor(object selectedObject)
		{
			ignoreChanged = true;
			SelectedObject = new object();
			ignoreChanged = false;
			SelectedObject = selectedObject;
		}
		/// <summary>
		/// DefaultStyleKey is overridden so the control picks up the template registered for its
		/// own type.
		/// </summary>
		static CollectionEditor()
		{
			SelectedObjectProperty = DependencyProperty.Register("SelectedObject", typeof(object), typeof(CollectionEditor),
				new PropertyMetadata(null, SelectedObjectChanged));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(CollectionEditor),
				new FrameworkPropertyMetadata(typeof(CollectionEditor)));
		}

		/// <summary>
		/// A part that is missing leaves its field null and its handlers unwired, but FillTypeCombo
		/// and FillItemsList use cbTypes and listItems directly, so those two parts are needed
		/// whenever SelectedObject is a collection.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			listItems = GetTemplateChild("PART_ListItems") as ListBox;
			cbTypes = GetTemplateChild("PART_TypesBox") as ComboBox;
			propGrid = GetTemplateChild("PART_PropGrid") as PropertyGrid;
			btnAdd = GetTemplateChild("PART_Button1") as Button;
			btnRemove = GetTemplateChild("PART_Button2") as Button;
			btnOK = GetTemplateChild("PART_ButtonOk") as Button;
			btnCancel = GetTemplateChild("PART_ButtonCancel") as Button;


			if (propGrid != null)
			{
				propGrid.PropertyDisplayType = DisplayType;
				propGrid.ShowReadOnlyProperties = ShowReadOnly;
				propGrid.FilterTypeList = FilterTypes;
				propGrid.PropertySortType = SortType;
				propGrid.ValueBoxLostFocus += new EventHandler<LostFocusEventArgs>(propGrid_ValueBoxLostFocus);
			}
			if (btnAdd != null)
			{
				btnAdd.Click += new RoutedEventHandler(btnAdd_Click);
			}
			if (btnRemove != null)
			{
				btnRemove.Click += new RoutedEventHandler(btnRemove_Click);
			}
			if (listItems != null)
			{
				listItems.SelectionChanged += new SelectionChangedEventHandler(listItems_SelectionChanged);
			}
			if (btnOK != null)
			{
				btnOK.Click += new RoutedEventHandler(btnOK_Click);
			}
			if (btnCancel != null)
			{
				btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
			}

			// Set before FillTypeCombo, which would otherwise return without doing anything.
			initialized = true;

			FillTypeCombo();
		}

		/// <summary>
		/// Runs only when the object has one of the collection interfaces checked below. It builds
		/// the list of creatable types, refreshes the items and selects the first type, which Add
		/// later reads from the combo.
		/// </summary>
		private void FillTypeCombo()
		{
			if (!initialized || SelectedObject == null) return;

			List<Type> interfaces = new List<Type>(SelectedObject.GetType().GetInterfaces());

			bool isCombo = false;
			foreach (Type i in interfaces)
			{
				// Collection:
				if (i == typeof(IDictionary) || i == typeof(ICollection) || i == typeof(IList) || i.Name == "IControlCollection" || i.Name == "ITracedCollection")
				{
					isCombo = true;
					break;
				}
			}

			if (isCombo)
			{
				List<Type> list = new List<Type>();

				// For arrays the element type is the only choice offered; no subclass search is
				// made.
				if (SelectedObject.GetType().IsArray)
				{
					itemType = SelectedObject.GetType().GetElementType();
					list.Add(itemType);
				}
				else
				{
					// Types offered must be public and concrete, and either have a parameterless
					// constructor or be primitive, string or enum, because Add can only create
					// values of those kinds.
					PropertyInfo info = SelectedObject.GetType().GetProperty("ItemType");
					if (info != null)
					{
						itemType = info.PropertyType;
						if (itemType.IsPublic && !itemType.IsAbstract && (itemType.GetConstructor(Type.EmptyTypes) != null || itemType.IsPrimitive || itemType == typeof(string) || itemType.IsEnum))
						{
							list.Add(itemType);
						}
					}
					else
					{
						// No type derives from bool, so without an ItemType property the combo
						// ends up with no entries.
						itemType = typeof(bool);
					}

					// Candidates come from the item type's assembly, this assembly and each
					// assembly it references. The same assembly can appear more than once, so a
					// type can be found twice, which the Contains check below absorbs.
					AssemblyName assemblyName = itemType.Assembly.GetName();
					AssemblyName name = Assembly.GetExecutingAssembly().GetName();
					AssemblyName[] names = Assembly.GetExecutingAssembly().GetReferencedAssemblies();
					List<Type> types = new List<Type>();
					types.AddRange(Assembly.Load(assemblyName).GetTypes());
					types.AddRange(Assembly.Load(name).GetTypes());
					foreach (AssemblyName name1 in names)
					{
						types.AddRange(Assembly.Load(name1).GetTypes());
					}
					foreach (Type t in types)
					{
						// The four excluded brush types are skipped even though they pass the
						// public, concrete and subclass tests.
						if (t.IsPublic && !t.IsAbstract && t.IsSubclassOf(itemType))
						{
							if (t != typeof(System.Windows.Media.DrawingBrush) && t != typeof(System.Windows.Media.ImageBrush)
							&& t != typeof(System.Windows.Media.VisualBrush) && t != typeof(System.Windows.Media.TileBrush))
							{
								if (t.GetConstructor(Type.EmptyTypes) != null || t.IsPrimitive || t == typeof(string) || t.IsEnum)
								{
									if (!list.Contains(t))
									{
										list.Add(t);
									}
								}
							}
						}
					}
				}

				// The first entry added is selected, so ItemType itself is the default choice
				// whenever it qualified.
				FillItemsList();

				cbTypes.Items.Clear();
				foreach (Type t in list)
				{
					cbTypes.Items.Add(t);
				}
				cbTypes.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Dictionary entries show the value's type and keep the key/value pair in Tag; other items
		/// keep the item itself in Tag. Both Remove and listItems_SelectionChanged find dictionary
		/// entries by their position in Keys, which matches the order used here.
		/// </summary>
		private void FillItemsList()
		{
			if (SelectedObject == null) return;

			// Saved because clearing the items drops the selection.
			int idx = listItems.SelectedIndex;

			listItems.Items.Clear();

			List<Type> interfaces = new List<Type>(SelectedObject.GetType().GetInterfaces());

			if (interfaces.Contains(typeof(IDictionary)))
			{

				foreach (object key in ((IDictionary)SelectedObject).Keys)
				{
					object o = ((IDictionary)SelectedObject)[key];
					string tip = "Key: " + key.ToString() + "     Value: " + o.ToString();
					listItems.Items.Add(new ListBoxItem() { ToolTip = tip, Content = o.GetType(), Tag = new object[] { key, o } });
				}
			}
			else
			{
				foreach (object o in ((IEnumerable)SelectedObject))
				{
					listItems.Items.Add(new ListBoxItem() { Content = o.GetType(), Tag = o, ToolTip = o.GetType() });
				}
			}

			// Reselects the entry at the same position, so after an edit the same slot is shown
			// again through listItems_SelectionChanged.
			listItems.SelectedIndex = idx;
		}


		/// <summary>
		/// Creates one value of the type chosen in the combo and adds it, for dictionaries under a
		/// key typed by the user. Primitives, strings and enums get a zero, empty or fixed enum
		/// value; other types use their parameterless constructor.
		/// </summary>
		private void Add()
		{
			if (SelectedObject == null) return;

			// Nothing selected in the combo means nothing is added.
			Type t = (Type)cbTypes.SelectedItem;
			if (t == null) return;

			if (SelectedObject.GetType().IsArray)
			{
				// Arrays are fixed size, so a copy one longer is built: for a 3-element array cnt
				// is 4, indexes 0 to 2 are copied and index 3 gets the new value.
				int cnt = ((IList)SelectedObject).Count + 1;
				Array a = Array.CreateInstance(SelectedObject.GetType().GetElementType(), cnt);
				for (int n = 0; n < cnt; n++)
				{
					if (n < cnt - 1)
					{
						a.SetValue(((IList)SelectedObject)[n], n);
					}
					else if (t.IsPrimitive || t == typeof(string) || t.IsEnum)
					{
						if (t == typeof(bool))
						{
							a.SetValue(false, n);
						}
						if (t == typeof(string))
						{
							a.SetValue("", n);
						}
						if (t == typeof(double))
						{
							a.SetValue(0.0, n);
						}
						if (t == typeof(char))
						{
							a.SetValue('\0', n);
						}
						if (t == typeof(short))
						{
							a.SetValue((short)0, n);
						}
						if (t == typeof(int))
						{
							a.SetValue(0, n);
						}
						if (t == typeof(long))
						{
							a.SetValue(0, n);
						}
						if (t == typeof(ushort))
						{
							a.SetValue((ushort)0, n);
						}
						if (t == typeof(uint))
						{
							a.SetValue((uint)0, n);
						}
						if (t == typeof(ulong))
						{
							a.SetValue((ulong)0, n);
						}
						// The enum value used is that of the last field GetFields returns.
						if (t.IsEnum)
						{
							FieldInfo[] fields = t.GetFields();
							object o = fields[fields.Length - 1].GetValue(t);
							a.SetValue(o, n);
						}
					}
					else
					{
						object o = null;
						try
						{
							// If construction fails, the method returns before assigning the new
							// array, so SelectedObject keeps the old one and the list is not
							// refreshed.
							o = t.GetConstructor(Type.EmptyTypes).Invoke(null);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
							return;
						}
						a.SetValue(o, n);
					}
				}
				// This is a new array object, so a caller must read SelectedObject back to see the
				// added element; the assignment also reruns FillTypeCombo through the change
				// callback.
				SelectedObject = a;
			}
			else if (t.IsPrimitive || t == typeof(string) || t.IsEnum)
			{
				// For dictionaries the value is stored under the key typed in the prompt;
				// cancelling adds nothing, and an existing key has its value replaced by the
				// indexer.
				List<Type> interfaces = new List<Type>(SelectedObject.GetType().GetInterfaces());

				if (interfaces.Contains(typeof(IDictionary)))
				{
					TextBox tb = new System.Windows.Controls.TextBox() { Margin = new Thickness(4.0) };
					if (PromptForName(tb).ShowDialog() == true)
					{
						if (t == typeof(bool))
						{
							((IDictionary)SelectedObject)[tb.Text] = false;
						}
						if (t == typeof(string))
						{
							((IDictionary)SelectedObject)[tb.Text] = "";
						}
						if (t == typeof(double))
						{
							((IDictionary)SelectedObject)[tb.Text] = 0.0;
						}
						if (t == typeof(char))
						{
							((IDictionary)SelectedObject)[tb.Text] = "";
						}
						if (t == typeof(short))
						{
							((IDictionary)SelectedObject)[tb.Text] = 0;
						}
						if (t == typeof(int))
						{
							((IDictionary)SelectedObject)[tb.Text] = 0;
						}
						if (t == typeof(long))
						{
							((IDictionary)SelectedObject)[tb.Text] = 0;
						}
						if (t == typeof(ushort))
						{
							((IDictionary)SelectedObject)[tb.Text] = 0;
						}
						if (t == typeof(uint))
						{
							((IDictionary)SelectedObject)[tb.Text] = 0;
						}
						if (t == typeof(ulong))
						{
							((IDictionary)SelectedObject)[tb.Text] = 0;
						}
						if (t.IsEnum)
						{
							FieldInfo[] fields = t.GetFields();
							object o = fields[fields.Length - 1].GetValue(t);
							((IDictionary)SelectedObject)[tb.Text] = o;
						}
					}
				}
				else
				{
					// For lists the default value is appended with IList.Add; the integer types
					// all add a boxed int 0.
					if (t == typeof(bool))
					{
						((IList)SelectedObject).Add(false);
					}
					if (t == typeof(string))
					{
						((IList)SelectedObject).Add("");
					}
					if (t == typeof(double))
					{
						((IList)SelectedObject).Add(0.0);
					}
					if (t == typeof(char))
					{
						((IList)SelectedObject).Add("");
					}
					if (t == typeof(short))
					{
						((IList)SelectedObject).Add(0);
					}
					if (t == typeof(int))
					{
						((IList)SelectedObject).Add(0);
					}
					if (t == typeof(long))
					{
						((IList)SelectedObject).Add(0);
					}
					if (t == typeof(ushort))
					{
						((IList)SelectedObject).Add(0);
					}
					if (t == typeof(uint))
					{
						((IList)SelectedObject).Add(0);
					}
					if (t == typeof(ulong))
					{
						((IList)SelectedObject).Add(0);
					}
					if (t.IsEnum)
					{
						FieldInfo[] fields = t.GetFields();
						object o = fields[fields.Length - 1].GetValue(t);
						((IList)SelectedObject).Add(o);
					}
				}
			}
			else if (t.GetConstructor(Type.EmptyTypes) != null)
			{
				// Non-primitive types need a parameterless constructor; dictionaries get a key
				// prompt, lists an Add, and any other collection gets a message.
				List<Type> interfaces = new List<Type>(SelectedObject.GetType().GetInterfaces());

				if (interfaces.Contains(typeof(IDictionary)))
				{
					TextBox tb = new System.Windows.Controls.TextBox() { Margin = new Thickness(4.0) };
					if (PromptForName(tb).ShowDialog() == true)
					{
						try
						{
							object o = t.GetConstructor(Type.EmptyTypes).Invoke(null);
							((IDictionary)SelectedObject)[tb.Text] = o;
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
						}
					}
				}
				else if (interfaces.Contains(typeof(IList)))
				{
					try
					{
						object o = t.GetConstructor(Type.EmptyTypes).Invoke(null);
						((IList)SelectedObject).Add(o);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
				}
				else
				{
					MessageBox.Show("Cannot create object");
				}

			}
			else
			{
				MessageBox.Show("Cannot create object");
			}

			// In the array case this runs a second time, after the change callback has already
			// refilled the list.
			FillItemsList();
		}

		/// <summary>
		/// Builds a small modal window: a Key label and the caller's TextBox in the first row, OK
		/// and Cancel in the second. The caller shows it with ShowDialog and reads tb.Text when the
		/// result is true.
		/// </summary>
		private Window PromptForName(TextBox tb)
		{
			Grid grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.RowDefinitions.Add(new RowDefinition());
			grid.RowDefinitions.Add(new RowDefinition());

			TextBlock tbk = new TextBlock() { Text = "Key:", VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
			grid.Children.Add(tbk);

			Grid.SetColumn(tb, 1);
			grid.Children.Add(tb);

			Button okButton = new Button() { Content = "OK", Margin = new Thickness(4.0) };
			Grid.SetColumn(okButton, 0);
			Grid.SetRow(okButton, 1);
			grid.Children.Add(okButton);
			// grid.Parent is the Window because the grid becomes that window's Content; setting
			// DialogResult closes the dialog.
			okButton.Click += delegate (object s, RoutedEventArgs re)
			{
				(grid.Parent as Window).DialogResult = true;
			};
			Button cancelButton = new Button() { Content = "Cancel", Margin = new Thickness(4.0) };
			Grid.SetColumn(cancelButton, 1);
			Grid.SetRow(cancelButton, 1);
			grid.Children.Add(cancelButton);
			cancelButton.Click += delegate (object s, RoutedEventArgs re)
			{
				(grid.Parent as Window).DialogResult = false;
			};


			Window w = new Window()
			{
				WindowStyle = WindowStyle.ToolWindow,
				ResizeMode = ResizeMode.NoResize,
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
				ShowInTaskbar = false,

				Width = 180,
				Height = 90,
				Content = grid
			};
			return w;
		}

		/// <summary>
		/// Arrays always lose their last element, whatever is selected. Dictionaries and lists lose
		/// the selected entry, or the last one when no valid entry is selected, and an empty
		/// collection is left unchanged.
		/// </summary>
		private void Remove()
		{
			if (SelectedObject == null) return;
			if (SelectedObject.GetType().IsArray)
			{
				if (((IList)SelectedObject).Count > 0)
				{
					// For a 4-element array cnt is 3, so elements 0 to 2 are kept in a new array
					// that replaces SelectedObject.
					int cnt = ((IList)SelectedObject).Count - 1;
					Array a = Array.CreateInstance(SelectedObject.GetType().GetElementType(), cnt);
					for (int n = 0; n < cnt; n++)
					{
						a.SetValue(((IList)SelectedObject)[n], n);
					}
					SelectedObject = a;
				}
			}
			else
			{
				List<Type> interfaces = new List<Type>(SelectedObject.GetType().GetInterfaces());
				if (interfaces.Contains(typeof(IDictionary)))
				{
					// IDictionary has no index, so the selected position is matched by counting
					// keys in enumeration order, the same order FillItemsList uses.
					if (listItems.SelectedIndex >= 0 && listItems.SelectedIndex < ((IDictionary)SelectedObject).Count)
					{
						int i = -1;
						foreach (object key in ((IDictionary)SelectedObject).Keys)
						{
							i++;
							if (i == listItems.SelectedIndex)
							{
								try
								{
									((IDictionary)SelectedObject).Remove(key);
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message);
								}
								// Leaves the loop right after Remove, so the Keys enumeration does
								// not continue over the changed dictionary.
								break;
							}
						}
					}
					else if (((IDictionary)SelectedObject).Count > 0)
					{
						int i = -1;
						foreach (object key in ((IDictionary)SelectedObject).Keys)
						{
							i++;
							if (i == ((IDictionary)SelectedObject).Keys.Count - 1)
							{
								try
								{
									((IDictionary)SelectedObject).Remove(key);
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message);
								}
								break;
							}
						}
					}
				}
				else if (interfaces.Contains(typeof(IList)))
				{
					if (listItems.SelectedIndex >= 0 && listItems.SelectedIndex < ((IList)SelectedObject).Count)
					{
						try
						{
							((IList)SelectedObject).RemoveAt(listItems.SelectedIndex);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
						}
					}
					else if (((IList)SelectedObject).Count > 0)
					{
						try
						{
							((IList)SelectedObject).Remove(((IList)SelectedObject)[((IList)SelectedObject).Count - 1]);
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
						}
					}
				}
				else
				{
					MessageBox.Show("Cannot Remove");
				}
			}


			FillItemsList();
		}

		/// <summary>
		/// Writes the text or choice from the grid's value box back into the selected list element.
		/// The branch is chosen by the element's current runtime type: bool and enum values come
		/// from a ComboBox, the others from a TextBox. It needs listItems to have a valid
		/// selection.
		/// </summary>
		private void propGridValueChanged(LostFocusEventArgs e)
		{
			if (!(SelectedObject is IList)) return;

			// If the element is an int and the box holds "42", int.Parse stores a boxed 42 at that
			// index; a parse failure shows the message and leaves the element unchanged.
			Type t = ((IList)SelectedObject)[listItems.SelectedIndex].GetType();

			if (t == typeof(bool))
			{
				((IList)SelectedObject)[listItems.SelectedIndex] = (e.Sender as ComboBox).SelectedItem;
			}

			try
			{
			if (t == typeof(double))
			{
				((IList)SelectedObject)[listItems.SelectedIndex] = double.Parse((e.Sender as TextBox).Text);
			}

			if (t == typeof(char))
			{
				((IList)SelectedObject)[listItems.SelectedIndex] = char.Parse((e.Sender as TextBox).Text);
			}
			if (t == typeof(short))
			{
				((IList)SelectedObject)[listItems.SelectedIndex] = short.Parse((e.Sender as TextBox).Text);
			}
			if (t == typeof(int))
			{
				((IList)SelectedObject)[listItems.SelectedIndex] = int.Parse((e.Sender as TextBox).Text);
			}
			if (t == typeof(long))
			{
				((IList)SelectedObject)[listItems.SelectedIndex] = long.Parse((e.Sender as TextBox).Text);
			}
			if (t == typeof(ushort))
			{
				((IList)SelectedObject)[listItems.SelectedIndex] = ushort.Parse((e.Sender as TextBox).Text);
			}
			if (t == typeof(uint))
			{
				((IList)SelectedObject)[listItems.SelectedIndex] = uint.Parse((e.Sender as TextBox).Text);
			}
			if (t == typeof(ulong))
			{
				((IList)SelectedObject)[listItems.SelectedIndex] = ulong.Parse((e.Sender as TextBox).Text);
			}
			if (t == typeof(string))
			{
				((IList)SelectedObject)[listItems.SelectedIndex] = (e.Sender as TextBox).Text;
			}
			if (t.IsEnum)
			{
				object o = Enum.Parse(t, (e.Sender as ComboBox).SelectedItem.ToString(), false);
				((IList)SelectedObject)[listItems.SelectedIndex] = o;
			}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

		}

		public object SelectedObject
		{
			get { return GetValue(SelectedObjectProperty); }
			set { SetValue(SelectedObjectProperty, value); }
		}
		/// <summary>
		/// FillTypeCombo itself also returns early until the template has been applied.
		/// </summary>
		private static void SelectedObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			CollectionEditor ctrl = d as CollectionEditor;
			if (!ctrl.ignoreChanged) ctrl.FillTypeCombo();
		}

		private void propGrid_ValueBoxLostFocus(object sender, LostFocusEventArgs e)
		{
			propGridValueChanged(e);
		}

		private void btnAdd_Click(object sender, RoutedEventArgs e)
		{
			Add();
		}

		private void btnRemove_Click(object sender, RoutedEventArgs e)
		{
			Remove();
		}


		/// <summary>
		/// Puts the item at the selected position into the property grid, finding it by index for
		/// lists and by walking keys or items for dictionaries and other collections.
		/// </summary>
		private void listItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			List<Type> interfaces = new List<Type>(SelectedObject.GetType().GetInterfaces());
			if (interfaces.Contains(typeof(IDictionary)))
			{
				if (listItems.SelectedIndex >= 0 && listItems.SelectedIndex < ((IDictionary)SelectedObject).Count)
				{
					int i = -1;
					foreach (object key in ((IDictionary)SelectedObject).Keys)
					{
						i++;
						if (i == listItems.SelectedIndex)
						{
							// Brush values are replaced by a clone before display; a clone of a
							// frozen brush can be modified, so the grid can edit it.
							if (((IDictionary)SelectedObject)[key] is System.Windows.Media.Brush)
							{
								System.Windows.Media.Brush b = (((IDictionary)SelectedObject)[key] as System.Windows.Media.Brush).Clone();
								((IDictionary)SelectedObject)[key] = b;
							}

							propGrid.SelectedObject = ((IDictionary)SelectedObject)[key];
							break;
						}
					}
				}
			}
			else if (interfaces.Contains(typeof(IList)))
			{
				if (listItems.SelectedIndex >= 0 && listItems.SelectedIndex < ((IList)SelectedObject).Count)
				{
					propGrid.SelectedObject = ((IList)SelectedObject)[listItems.SelectedIndex];
				}
			}
			else if (interfaces.Contains(typeof(ICollection)))
			{
				if (listItems.SelectedIndex >= 0 && listItems.SelectedIndex < ((ICollection)SelectedObject).Count)
				{
					int i = 0;
					foreach (object o in (ICollection)SelectedObject)
					{
						if (i == listItems.SelectedIndex)
						{
							propGrid.SelectedObject = o;
							break;
						}
						i++;
					}
				}
			}
			else
			{
				// As a last resort, a public Count property bounds the index and the item is taken
				// from the Tag stored by FillItemsList.
				PropertyInfo info = SelectedObject.GetType().GetProperty("Count");
				if (info != null)
				{
					int cnt = (int)info.GetValue(SelectedObject, null);
					if (listItems.SelectedIndex >= 0 && listItems.SelectedIndex < cnt)
					{
						propGrid.SelectedObject = (listItems.SelectedItem as ListBoxItem).Tag;
					}
				}
			}

			if (listItems.SelectedItem != null)
			{
				propGrid.Header = (listItems.SelectedItem as ListBoxItem).Tag.GetType().ToString();
			}
			else
			{
				// Reached when the selection is cleared, for example while FillItemsList empties
				// the list, so the grid shows nothing.
				propGrid.Header = "";
				propGrid.SelectedObject = null;
			}
		}

		/// <summary>
		/// The control must be the direct content of a Window; setting DialogResult closes a window
		/// shown with ShowDialog and tells the caller whether to accept the edits.
		/// </summary>
		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			(Parent as Window).DialogResult = true;
		}
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			(Parent as Window).DialogResult = false;
		}
	}
}
