using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using ValmeZo;
using ValmeZo.Language;

namespace DorsaVel.Controls
{
    /// <summary>
    /// An editable list of items: the list's commands (New…) in a bar above it, each item's
    /// commands (edit, delete…) in its context menu. Subclasses create and edit the items.
    /// </summary>
    public abstract class ListViewBase<T> : Control where T : class
    {
        protected static readonly DependencyPropertyKey ItemTemplatePropertyKey = DependencyProperty.RegisterReadOnly(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListViewBase<T>), new FrameworkPropertyMetadata());
        public static readonly DependencyProperty ItemTemplateProperty = ItemTemplatePropertyKey.DependencyProperty;
        public DataTemplate ItemTemplate => (DataTemplate)GetValue(ItemTemplateProperty);

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(ObservableCollection<T>), typeof(ListViewBase<T>),
            new FrameworkPropertyMetadata((d, e) => ((ListViewBase<T>)d).OnItemsChanged((ObservableCollection<T>)e.OldValue, (ObservableCollection<T>)e.NewValue)));
        public ObservableCollection<T> Items { get => (ObservableCollection<T>)GetValue(ItemsProperty); set => SetValue(ItemsProperty, value); }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(T), typeof(ListViewBase<T>));
        public T SelectedItem { get => (T)GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public Comando[] ListViewCommands { get; set; }
        public Comando[] ItemCommands { get; set; }
        public Comando ItemDoubleClickCommand { get; set; }

        public Comando NewItemCommand { get; }
        public Comando EditCommand { get; }
        public Comando DeleteCommand { get; }

        public abstract string Caption { get; }
        public virtual string ButtonNewCaption => Literals.NewItem;

        /// <summary>
        /// Sets the list's look (caption, command bar, items with their context menu) as the
        /// default template of a subclass.
        /// </summary>
        protected static void OverrideTemplate(Type type)
        {
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            var caption = new FrameworkElementFactory(typeof(TextBlock));
            caption.SetValue(DockPanel.DockProperty, Dock.Top);
            caption.SetBinding(TextBlock.TextProperty, new Binding(nameof(Caption)) { RelativeSource = RelativeSource.TemplatedParent });
            var bar = new FrameworkElementFactory(typeof(ItemsControl));
            bar.SetValue(DockPanel.DockProperty, Dock.Top);
            bar.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ListViewCommands)) { RelativeSource = RelativeSource.TemplatedParent });
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            bar.SetValue(ItemsControl.ItemsPanelProperty, new ItemsPanelTemplate(panel));
            var button = new FrameworkElementFactory(typeof(Button));
            button.SetBinding(Button.CommandProperty, new Binding());
            button.SetBinding(ContentControl.ContentProperty, new Binding(nameof(Comando.Name)));
            bar.SetValue(ItemsControl.ItemTemplateProperty, new DataTemplate { VisualTree = button });
            var list = new FrameworkElementFactory(typeof(ListBox));
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(Items)) { RelativeSource = RelativeSource.TemplatedParent });
            list.SetBinding(ItemsControl.ItemTemplateProperty, new Binding(nameof(ItemTemplate)) { RelativeSource = RelativeSource.TemplatedParent });
            list.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(SelectedItem)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            dock.AppendChild(caption);
            dock.AppendChild(bar);
            dock.AppendChild(list);
            TemplateProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(new ControlTemplate(type) { VisualTree = dock }));
        }

        protected ListViewBase()
        {
            NewItemCommand = new Comando(ButtonNewCaption, _ => NewItem());
            EditCommand = new Comando(Literals.Properties, i => Edit((T)i), i => i is T);
            DeleteCommand = new Comando(Literals.Delete, i => Delete((T)i), i => i is T);
            ListViewCommands = new[] { NewItemCommand };
            ItemCommands = new[] { EditCommand, DeleteCommand };
            ItemDoubleClickCommand = EditCommand;
            Items = new ObservableCollection<T>();
            ContextMenuOpening += (s, e) => ContextMenu = ItemContextMenu();
            MouseDoubleClick += (s, e) => { if (SelectedItem != null && ItemDoubleClickCommand.CanExecute(SelectedItem)) ItemDoubleClickCommand.Execute(SelectedItem); };
        }

        ContextMenu ItemContextMenu()
        {
            if (SelectedItem == null) return null;
            var menu = new ContextMenu();
            foreach (var c in ItemCommands) menu.Items.Add(new MenuItem { Header = c.Name, Command = c, CommandParameter = SelectedItem });
            return menu;
        }

        void OnItemsChanged(ObservableCollection<T> oldItems, ObservableCollection<T> newItems)
        {
            if (oldItems != null) oldItems.CollectionChanged -= OnCollectionChanged;
            if (newItems != null) newItems.CollectionChanged += OnCollectionChanged;
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => OnItemsCollectionChanged();

        /// <summary>
        /// Called after an item is added, replaced or removed.
        /// </summary>
        public virtual void OnItemsCollectionChanged() { }

        /// <summary>
        /// Makes a new item; null adds nothing.
        /// </summary>
        protected abstract T CreateNewItem();

        /// <summary>
        /// Edits an item; a non-null result replaces it in the list.
        /// </summary>
        protected abstract T EditItem(T item);

        public void NewItem()
        {
            var item = CreateNewItem();
            if (item == null) return;
            if (Items == null) Items = new ObservableCollection<T>();
            Items.Add(item);
            SelectedItem = item;
        }

        public void Edit(T item)
        {
            var edited = EditItem(item);
            var i = Items?.IndexOf(item) ?? -1;
            if (edited == null || i < 0) return;
            if (ReferenceEquals(edited, item)) OnItemsCollectionChanged();
            else Items[i] = edited;
        }

        public virtual void Delete(T item)
        {
            if (item != null && UserInteraction.Question(string.Format(Literals.AskDeleteParameterBetweenQuotes, item)))
                Items.Remove(item);
        }
    }
}
