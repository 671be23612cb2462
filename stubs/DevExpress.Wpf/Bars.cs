// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Bars
{
    public class BarItem : FrameworkContentElement, ICommandSource
    {
        /// <summary>
        /// Whether the item's links are drawn with the light templates (off where a program
        /// registers its own link controls).
        /// </summary>
        public bool UseLightweightTemplates { get; set; } = true;
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(nameof(Content), typeof(object), typeof(BarItem));
        public static readonly DependencyProperty GlyphProperty = DependencyProperty.Register(nameof(Glyph), typeof(ImageSource), typeof(BarItem));
        public static readonly DependencyProperty LargeGlyphProperty = DependencyProperty.Register(nameof(LargeGlyph), typeof(ImageSource), typeof(BarItem));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(BarItem));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(BarItem));
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(BarItem), new PropertyMetadata(true));
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(nameof(IsEnabled), typeof(bool), typeof(BarItem), new PropertyMetadata(true));

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ImageSource Glyph { get => (ImageSource)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
        public ImageSource LargeGlyph { get => (ImageSource)GetValue(LargeGlyphProperty); set => SetValue(LargeGlyphProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public IInputElement CommandTarget => null;
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

        public event ItemClickEventHandler ItemClick;

        /// <summary>
        /// Raises ItemClick and runs the command, as a click on the item's link does.
        /// </summary>
        public void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item) => Item = item;
        public BarItem Item { get; }
        public BarItemLinkBase Link { get; set; }
    }

    public class BarButtonItem : BarItem { }

    public class BarItemSeparator : BarItem { }

    public class BarStaticItem : BarItem { }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(BarCheckItem), new PropertyMetadata(false));
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    }

    public class BarLinkContainerItem : BarItem
    {
        public CommonBarItemCollection Items { get; } = new CommonBarItemCollection();
    }

    public class CommonBarItemCollection : System.Collections.ObjectModel.ObservableCollection<BarItem>
    {
        public void AddRange(System.Collections.Generic.IEnumerable<BarItem> items)
        {
            foreach (var item in items) Add(item);
        }
    }

    public class BarSubItem : BarLinkContainerItem { }

    /// <summary>
    /// A bar item as one bar or menu shows it.
    /// </summary>
    public class BarItemLinkBase : FrameworkContentElement { }
    public class BarItemLink : BarItemLinkBase { }
    public class BarSubItemLink : BarItemLink { }
    public class BarSplitButtonItemLink : BarItemLink { }

    /// <summary>
    /// The control that shows one link of an item on a bar or menu.
    /// </summary>
    public interface IBarItemLinkControl
    {
        BarItemLinkBase Link { get; }
        BarItem Item { get; }
    }

    public class BarItemLinkControl : Control, IBarItemLinkControl
    {
        public BarItemLinkBase Link { get; set; }
        public BarItem Item { get; set; }
    }

    public class BarSubItemLinkControl : BarItemLinkControl { }

    public class BarSplitButtonItemLinkControl : BarItemLinkControl
    {
        public BarSplitButtonItem SplitButtonItem => Item as BarSplitButtonItem;
    }

    /// <summary>
    /// How a link control answers the mouse; each handler tells whether it handled the event.
    /// </summary>
    public class BarItemLinkControlStrategy
    {
        public BarItemLinkControlStrategy(IBarItemLinkControl instance) => Owner = instance;
        protected IBarItemLinkControl Owner { get; }
        public BarItem Item => Owner?.Item;
        public BarItemLinkBase Link => Owner?.Link;
        public virtual bool OnMouseEnter(MouseEventArgs args) => false;
        public virtual bool OnPreviewMouseLeftButtonDown(MouseButtonEventArgs args) => false;
        public virtual bool OnMouseLeftButtonUp(MouseButtonEventArgs args) => false;
        public virtual bool OnMouseRightButtonUp(MouseButtonEventArgs args) => false;
    }

    public class BarSubItemLinkControlStrategy : BarItemLinkControlStrategy
    {
        public BarSubItemLinkControlStrategy(IBarItemLinkControl instance) : base(instance) { }
    }

    public class BarSplitButtonItemLinkControlStrategy : BarItemLinkControlStrategy
    {
        public BarSplitButtonItemLinkControlStrategy(IBarItemLinkControl instance) : base(instance) { }
        public BarSplitButtonItem SplitButtonItem => Item as BarSplitButtonItem;

        /// <summary>
        /// Opens the item's popup control, when it is a context menu, under the link control.
        /// </summary>
        public void ShowPopup()
        {
            if (SplitButtonItem?.PopupControl is ContextMenu menu)
            {
                menu.PlacementTarget = Owner as UIElement;
                menu.IsOpen = true;
            }
        }
    }

    /// <summary>
    /// Which class of link, link control or strategy an item or link type is shown through.
    /// </summary>
    public abstract class BarObjectCreator
    {
        readonly System.Collections.Generic.Dictionary<Type, Func<object, object>> creators = new System.Collections.Generic.Dictionary<Type, Func<object, object>>();

        public void RegisterObject(Type ownerType, Type objectType, Func<object, object> create) => creators[ownerType] = create;

        /// <summary>
        /// The object registered for the owner's type or its nearest base type; null if none.
        /// </summary>
        public object Create(Type ownerType, object arg)
        {
            for (var t = ownerType; t != null; t = t.BaseType)
                if (creators.TryGetValue(t, out var create)) return create(arg);
            return null;
        }
    }

    public class BarItemLinkCreator : BarObjectCreator { public static BarItemLinkCreator Default { get; } = new BarItemLinkCreator(); }
    public class BarItemLinkControlCreator : BarObjectCreator { public static BarItemLinkControlCreator Default { get; } = new BarItemLinkControlCreator(); }
    public class BarItemLinkControlStrategyCreator : BarObjectCreator { public static BarItemLinkControlStrategyCreator Default { get; } = new BarItemLinkControlStrategyCreator(); }

    public class BarSplitButtonItem : BarItem
    {
        public static readonly DependencyProperty PopupControlProperty = DependencyProperty.Register(nameof(PopupControl), typeof(object), typeof(BarSplitButtonItem));
        public object PopupControl { get => GetValue(PopupControlProperty); set => SetValue(PopupControlProperty, value); }
    }

    public class BarSplitCheckItem : BarSplitButtonItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(BarSplitCheckItem), new PropertyMetadata(false));
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    }

    /// <summary>
    /// A context menu of bar items: each BarItem shows as a menu item with its content, glyph and
    /// command; a click raises the item's ItemClick and runs its command.
    /// </summary>
    public class PopupMenu : ContextMenu
    {
        public new event EventHandler Closed;

        protected override void OnClosed(RoutedEventArgs e)
        {
            base.OnClosed(e);
            Closed?.Invoke(this, EventArgs.Empty);
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (item is BarItem b && element is MenuItem m)
            {
                m.Header = b.Content;
                m.Icon = b.Glyph == null ? null : new Image { Source = b.Glyph, Width = 16, Height = 16 };
                m.IsEnabled = b.IsEnabled && (b.Command?.CanExecute(b.CommandParameter) ?? true);
                m.Visibility = b.IsVisible ? Visibility.Visible : Visibility.Collapsed;
                if (b is BarLinkContainerItem c)
                    m.ItemsSource = c.Items;
                else
                    m.Click += (s, e) => { if (e.OriginalSource == m) b.PerformClick(); };
            }
        }
    }

    /// <summary>
    /// Items shown as a grid of pictures, in groups.
    /// </summary>
    public class Gallery : FrameworkContentElement
    {
        public System.Collections.ObjectModel.ObservableCollection<GalleryItemGroup> Groups { get; } = new System.Collections.ObjectModel.ObservableCollection<GalleryItemGroup>();
    }

    public class GalleryItemGroup : FrameworkContentElement
    {
        public System.Collections.ObjectModel.ObservableCollection<GalleryItem> Items { get; } = new System.Collections.ObjectModel.ObservableCollection<GalleryItem>();
    }

    public class GalleryItem : FrameworkContentElement
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(GalleryItem));
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    }

    public class BarManager : Control
    {
        /// <summary>
        /// Whether bar items must have unique names.
        /// </summary>
        public static bool CheckBarItemNames { get; set; } = true;

        /// <summary>
        /// The popup menu an element shows on a right click (also set as its ContextMenu).
        /// </summary>
        public static readonly DependencyProperty DXContextMenuProperty = DependencyProperty.RegisterAttached("DXContextMenu", typeof(ContextMenu), typeof(BarManager),
            new PropertyMetadata(null, (d, e) => { if (d is FrameworkElement f) f.ContextMenu = (ContextMenu)e.NewValue; }));

        public static ContextMenu GetDXContextMenu(DependencyObject d) => (ContextMenu)d.GetValue(DXContextMenuProperty);

        public static void SetDXContextMenu(DependencyObject d, ContextMenu value) => d.SetValue(DXContextMenuProperty, value);
    }
}
