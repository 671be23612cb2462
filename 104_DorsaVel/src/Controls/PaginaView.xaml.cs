/*
 * A page list control that flattens its Items into ActualItems. Directly declared PaginaViewItem
 * entries are added at once. Each PaginaViewGroupItem is instead copied into the templated
 * "Customs" panel. There the copy generates containers from the source group's items and, once
 * they exist and the copy is loaded, inserts the pages found inside them at the group's position.
 * SelectedPage and SelectedItem are kept in step with each other, and ItemsLoaded fires once the
 * number of pages reaches the expected total. UpdateItems rebuilds everything and runs when the
 * template is applied, when Items change and when the DataContext changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.WindowsUI;
using ValmeZo.Language;
using Sydadex.Sql;

namespace DorsaVel.Controls
{
    public partial class PaginaView : ItemsControl
    {
        /// <summary>
        /// Raised from RaiseItemsLoadedIfShould after every rebuild and every group insertion, so
        /// it can fire more than once.
        /// </summary>
        public event EventHandler ItemsLoaded;

        /// <summary>
        /// Found by name in OnApplyTemplate and null before that; while null, UpdateItems creates
        /// no group copies, so no group pages reach ActualItems.
        /// </summary>
        private VirtualizingStackPanel CustomItemsControl;

        public static readonly DependencyProperty SelectedPageProperty = DependencyProperty.Register("SelectedPage", typeof(PaginaViewItem), typeof(PaginaView), new FrameworkPropertyMetadata(new PropertyChangedCallback((DependencyObject a, DependencyPropertyChangedEventArgs b) => OnSelectedPagePropertyChanged((PaginaView)a, b))));

        public PaginaViewItem SelectedPage
        {
            get
            {
                return (PaginaViewItem)GetValue(SelectedPageProperty);
            }
            set
            {
                SetValue(SelectedPageProperty, value);
            }
        }

        /// <summary>
        /// A page maps to its DataContext when that is non-null and differs from the view's own,
        /// and otherwise to the page itself. Group pages get their container's data as DataContext,
        /// so selecting one sets SelectedItem to that data object. Setting SelectedPage to null
        /// leaves SelectedItem unchanged.
        /// </summary>
        private static void OnSelectedPagePropertyChanged(PaginaView pv, DependencyPropertyChangedEventArgs e)
        {
            if (pv.SelectedPage != null)
            {
                object s = pv.SelectedPage;

                if (pv.SelectedPage.DataContext != pv.DataContext && pv.SelectedPage.DataContext != null) s = pv.SelectedPage.DataContext;
                pv.SelectedItem = s;
            }
        }

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(PaginaView),
            new FrameworkPropertyMetadata(new PropertyChangedCallback((DependencyObject a, DependencyPropertyChangedEventArgs b) =>
            {
                OnSelectedItemPropertyChanged((PaginaView)a, b);
            })));

        public object SelectedItem
        {
            get
            {
                return GetValue(SelectedItemProperty);
            }
            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }

        /// <summary>
        /// Maps a selected value back to a page. A value that matches no page in ActualItems is
        /// reset to null, so a selection made before its group has inserted its pages is dropped.
        /// Clearing SelectedItem does not clear SelectedPage.
        /// </summary>
        private static void OnSelectedItemPropertyChanged(PaginaView pv, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                // Both tests compare references, so a distinct but equal data object does not
                // match.
                PaginaViewItem si = pv.ActualItems.EmptyIfNull().FirstOrDefault(item => (object)item == e.NewValue || (item.DataContext != null && item.DataContext == e.NewValue));

                if (si == null)
                {
                    pv.SelectedItem = null;
                }
                else
                {
                    // Without this check the two callbacks would keep setting each other; setting
                    // SelectedPage leads back here, finds the same page and stops.
                    if (si != pv.SelectedPage) pv.SelectedPage = si;
                }
            }
        }

        /// <summary>
        /// Read-only key, so only this class and subclasses can replace the collection; the
        /// constructor creates it once and later code changes it in place.
        /// </summary>
        private static readonly DependencyPropertyKey ActualItemsPropertyKey = DependencyProperty.RegisterReadOnly("ActualItems", typeof(ObservableCollection<PaginaViewItem>), typeof(PaginaView), new FrameworkPropertyMetadata());

        public static readonly DependencyProperty ActualItemsProperty = ActualItemsPropertyKey.DependencyProperty;

        public ObservableCollection<PaginaViewItem> ActualItems
        {
            get
            {
                return (ObservableCollection<PaginaViewItem>)GetValue(ActualItemsProperty);
            }
            protected set
            {
                SetValue(ActualItemsPropertyKey, value);
            }
        }

        public PaginaView()
        {
            DataContextChanged += (sender, e) => UpdateItems();
            // Created before InitializeComponent, because items added from XAML call
            // OnItemsChanged and then UpdateItems, which clears this collection.
            this.ActualItems = new ObservableCollection<PaginaViewItem>();
            InitializeComponent();
        }

        /// <summary>
        /// Any change to Items, of any kind, rebuilds the whole page list before the base handling
        /// runs.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            UpdateItems();
            base.OnItemsChanged(e);
        }

        /// <summary>
        /// Example: Items hold one page and a group with 3 items, so the total is 4. The event
        /// fires only after the group has inserted its 3 pages.
        /// </summary>
        private void RaiseItemsLoadedIfShould()
        {
            if (ActualItems.Count == TotalItemCount()) ItemsLoaded?.Invoke(this, EventArgs.Empty);
        }

        public static readonly DependencyProperty HeadersWidthProperty = DependencyProperty.Register("HeadersWidth", typeof(double), typeof(PaginaView), new FrameworkPropertyMetadata(250.0));

        public double HeadersWidth
        {
            get
            {
                return (double)GetValue(HeadersWidthProperty);
            }
            set
            {
                SetValue(HeadersWidthProperty, value);
            }
        }

        public static readonly DependencyProperty ContentMinWidthProperty = DependencyProperty.Register("ContentMinWidth", typeof(double), typeof(PaginaView));

        public double ContentMinWidth
        {
            get
            {
                return (double)GetValue(ContentMinWidthProperty);
            }
            set
            {
                SetValue(ContentMinWidthProperty, value);
            }
        }

        public static readonly DependencyProperty ContentHorizontalAlignmentProperty = DependencyProperty.Register("ContentHorizontalAlignment", typeof(HorizontalAlignment), typeof(PaginaView), new FrameworkPropertyMetadata(HorizontalAlignment.Stretch));

        public HorizontalAlignment ContentHorizontalAlignment
        {
            get
            {
                return (HorizontalAlignment)GetValue(ContentHorizontalAlignmentProperty);
            }
            set
            {
                SetValue(ContentHorizontalAlignmentProperty, value);
            }
        }

        public static readonly DependencyProperty SeparatorMarginProperty = DependencyProperty.Register("SeparatorMargin", typeof(Thickness), typeof(PaginaView), new FrameworkPropertyMetadata(new Thickness(30, 0, 10, 0)));

        public Thickness SeparatorMargin
        {
            get
            {
                object sm = GetValue(SeparatorMarginProperty);
                if (sm == null)
                {
                    return new Thickness();
                }
                return (Thickness)sm;
            }
            set
            {
                SetValue(SeparatorMarginProperty, value);
            }
        }

        public static readonly DependencyProperty HeadersItemsPaddingProperty = DependencyProperty.Register("HeadersItemsPadding", typeof(Thickness?), typeof(PaginaView));

        public Thickness? HeadersItemsPadding
        {
            get
            {
                return (Thickness?)GetValue(HeadersItemsPaddingProperty);
            }
            set
            {
                SetValue(HeadersItemsPaddingProperty, value);
            }
        }

        public static readonly DependencyProperty AnimationTypeProperty = DependencyProperty.Register("AnimationType", typeof(AnimationType), typeof(PaginaView), new FrameworkPropertyMetadata(AnimationType.None));

        public AnimationType AnimationType
        {
            get
            {
                return (AnimationType)GetValue(AnimationTypeProperty);
            }
            set
            {
                SetValue(AnimationTypeProperty, value);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The cast throws if the element named "Customs" is not a VirtualizingStackPanel; if
            // it is absent, FindName returns null and groups are skipped.
            CustomItemsControl = (VirtualizingStackPanel)Template.FindName("Customs", this);
            UpdateItems();
        }

        /// <summary>
        /// Rebuilds from Items in order. Plain pages go straight into ActualItems. Each group gets
        /// a fresh copy in the panel, and that copy inserts its pages later through
        /// InsertPaginaViewGroupItems. Other IPaginaViewItem entries are skipped, and any other
        /// object throws.
        /// </summary>
        internal void UpdateItems()
        {
            object selectedItem = SelectedItem;

            ActualItems.Clear();
            // Old group copies are discarded on each rebuild, so their pages vanish from
            // ActualItems until the new copies insert them again.
            if (CustomItemsControl != null) CustomItemsControl.Children.Clear();

            foreach (object item in Items)
            {
                if (item is PaginaViewGroupItem)
                {
                    if (CustomItemsControl != null) CustomItemsControl.Children.Add(new PaginaViewGroupItem((PaginaViewGroupItem)item, this));
                }
                else if (item is PaginaViewItem)
                {
                    ActualItems.Add((PaginaViewItem)item);
                }
                else if (!(item is IPaginaViewItem))
                {
                    throw new Exception(Literals.OnlyPaginaViewItemAndPaginaViewGroupItemAreAllowed);
                }
            }

            SelectedItem = selectedItem;
            RaiseItemsLoadedIfShould();
        }

        /// <summary>
        /// Replaces the pages of one group copy in ActualItems. The insertion index comes from
        /// Items order. For example, with Items = [page A, group G with 2 items, page B], the index
        /// is 1, so ActualItems goes from [A, B] to [A, G1, G2, B]. Earlier pages of the same
        /// source group are removed first, and the method remembers whether the selected page was
        /// among them. A copy whose source group is no longer in Items gets index -1 and is
        /// ignored.
        /// </summary>
        internal void InsertPaginaViewGroupItems(PaginaViewGroupItem group)
        {
            int index = DisplayItemIndex(group.SourceGroup);

            if (index >= 0)
            {
                object SelectedItemOld = SelectedItem;
                bool SelectedSubItem = false;

                foreach (var o in (from pvi in ActualItems where pvi.SourceGroup == @group.SourceGroup select pvi).ToList())
                {
                    if (SelectedPage == o) SelectedSubItem = true;
                    ActualItems.Remove(o);
                }

                // Fewer pages than items means some containers were not realized or yielded no
                // page. The group copy is then rebuilt once instead of inserting a partial set.
                if (!group.Refrecado && group.Paginas().ToList().Count < group.Items.Count)
                {
                    RefrecarGrupo(group);
                }
                else
                {
                    // The index counts every item of the groups before this one, even if their
                    // pages are not inserted yet. For example, with Items = [G1 with 3 items, G2],
                    // if G2 loads first its index is 3 while ActualItems is empty, so its pages go
                    // in at 0.
                    if (index > ActualItems.Count) index = ActualItems.Count;
                    foreach (PaginaViewItem item in group.Paginas())
                    {
                        // Clearing first ensures DataContextChanged fires even when the
                        // container's data equals the current value.
                        item.DataContext = null;
                        // The cast assumes each page sits in a template whose templated parent is
                        // a FrameworkElement.
                        item.DataContext = ((FrameworkElement)item.TemplatedParent).DataContext;
                        // Tagging with the source group lets the next insertion of that group find
                        // and remove these pages.
                        item.SourceGroup = group.SourceGroup;
                        ActualItems.Insert(index, item);
                        index += 1;
                    }
                }

                if (SelectedSubItem) SelectedItem = SelectedItemOld;
                RaiseItemsLoadedIfShould();
            }
        }

        /// <summary>
        /// Assigning ItemsSource on the removed copy overrides its one-way binding, so it stops
        /// following the source group.
        /// </summary>
        private void RefrecarGrupo(PaginaViewGroupItem group)
        {
            CustomItemsControl.Children.Remove(group);
            group.ItemsSource = null;
            CustomItemsControl.Children.Add(new PaginaViewGroupItem(group.SourceGroup, this) { Refrecado = true });
        }

        /// <summary>
        /// Counts one per non-group item plus each group's item count. This assumes each group item
        /// yields one page.
        /// </summary>
        private int TotalItemCount()
        {
            int result = 0;

            foreach (object item in Items)
            {
                if (item is PaginaViewGroupItem)
                {
                    result += ((PaginaViewGroupItem)item).Items.Count;
                }
                else
                {
                    result += 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Position in ActualItems where the group's pages start, counting plain pages as 1 and
        /// earlier groups by their item count, or -1 if the group is not in Items.
        /// </summary>
        private int DisplayItemIndex(PaginaViewGroupItem group)
        {
            int result = 0;

            foreach (object item in Items)
            {
                if (item == group) return result;

                if (item is PaginaViewItem)
                {
                    result += 1;
                }
                else if (item is PaginaViewGroupItem)
                {
                    result += ((PaginaViewGroupItem)item).Items.Count;
                }
            }

            return -1;
        }
    }

    /// <summary>
    /// Declared in PaginaView.Items as a group of pages. PaginaView builds a copy per declared
    /// group that binds to it and pushes its generated pages back to the view.
    /// </summary>
    public class PaginaViewGroupItem : ItemsControl, IPaginaViewItem
    {
        /// <summary>
        /// Set only by the copying constructor; the parameterless constructor leaves it null.
        /// </summary>
        internal PaginaView PaginaView;

        internal PaginaViewGroupItem SourceGroup;

        internal bool Refrecado;

        public PaginaViewGroupItem()
        {
            Loaded += (sender, e) => SendItemsToPaginaView();
            DataContextChanged += (sender, e) => SendItemsToPaginaView();
        }

        public PaginaViewGroupItem(PaginaViewGroupItem source, PaginaView pv)
        {
            Loaded += (sender, e) => SendItemsToPaginaView();
            DataContextChanged += (sender, e) => SendItemsToPaginaView();
            PaginaView = pv;
            SourceGroup = source;
            // One-way bindings to the declared group, so changes to its DataContext, ItemsSource
            // or ItemTemplate flow into this copy.
            SetBinding(DataContextProperty, new Binding("DataContext") { Source = source, Mode = BindingMode.OneWay });
            SetBinding(ItemsSourceProperty, new Binding("ItemsSource") { Source = source, Mode = BindingMode.OneWay });
            SetBinding(ItemTemplateProperty, new Binding("ItemTemplate") { Source = source, Mode = BindingMode.OneWay });

            ItemContainerGenerator.StatusChanged += (sender, e) => SendItemsToPaginaView();
        }

        /// <summary>
        /// Set when generation is seen in progress and cleared once an insertion is queued, so each
        /// generation pass queues at most one insertion.
        /// </summary>
        private bool ItemsHaveChanges;

        /// <summary>
        /// Called from Loaded, DataContextChanged and generator status changes, so whichever of
        /// them arrives last after generation starts the insertion. The insertion is queued at
        /// Render priority instead of running inside the event.
        /// </summary>
        private void SendItemsToPaginaView()
        {
            if (ItemsHaveChanges && ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated && IsLoaded)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => PaginaView.InsertPaginaViewGroupItems(this)));
                ItemsHaveChanges = false;
            }
            else
            {
                if (ItemContainerGenerator.Status == GeneratorStatus.GeneratingContainers) ItemsHaveChanges = true;
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // Removals and moves go straight to the view when containers already exist, without
            // waiting for the generator path.
            if ((e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Move) && ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated) PaginaView.InsertPaginaViewGroupItems(this);
        }

        /// <summary>
        /// Lazily walks the generated containers, skipping items without one, and yields every page
        /// beneath each container, which may be none or several. It is walked twice during an
        /// insertion.
        /// </summary>
        internal IEnumerable<PaginaViewItem> Paginas()
        {
            foreach (object item in Items)
            {
                DependencyObject container = ItemContainerGenerator.ContainerFromItem(item);
                if (container == null) continue;

                foreach (var pvi in container.VisualTreeDescendants<PaginaViewItem>())
                {
                    yield return pvi;
                }
            }
        }
    }

    public class PaginaViewItem : ContentControl, IPaginaViewItem
    {
        /// <summary>
        /// Stays null for pages declared directly in PaginaView.Items.
        /// </summary>
        internal PaginaViewGroupItem SourceGroup;

        public PaginaViewItem()
        {
        }

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(PaginaViewItem));

        public string Caption
        {
            get
            {
                return (string)GetValue(CaptionProperty);
            }
            set
            {
                SetValue(CaptionProperty, value);
            }
        }

        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(PaginaViewItem));

        public string Description
        {
            get
            {
                return (string)GetValue(DescriptionProperty);
            }
            set
            {
                SetValue(DescriptionProperty, value);
            }
        }

        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(PaginaViewItem));

        public ImageSource Image
        {
            get
            {
                return (ImageSource)GetValue(ImageProperty);
            }
            set
            {
                SetValue(ImageProperty, value);
            }
        }

        public static readonly DependencyProperty ShowTitleOnViewProperty = DependencyProperty.Register("ShowTitleOnView", typeof(bool), typeof(PaginaViewItem));

        public bool ShowTitleOnView
        {
            get
            {
                return (bool)GetValue(ShowTitleOnViewProperty);
            }
            set
            {
                SetValue(ShowTitleOnViewProperty, value);
            }
        }
    }
}
