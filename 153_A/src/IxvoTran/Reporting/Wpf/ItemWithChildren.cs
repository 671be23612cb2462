using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace IxvoTran.Reporting.Wpf
{
    /// <summary>
    /// Represents a report item, which can hold other report items.
    /// </summary>
    [ContentProperty("Items")]
    [Description("A report item, which can hold other report items.")]
    public abstract class ItemWithChildren : ReportItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemWithChildren"/> class.
        /// </summary>
        protected ItemWithChildren()
        {
            // The new collection is empty, so the OnItemsChanged callback adds no child before the
            // list below exists; it only subscribes to the collection's changes.
            Items = new ReportItemCollection();
            items = new List<ReportItem>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemWithChildren"/> class.
        /// </summary>
        /// <param name="source">The report item copy.</param>
        internal ItemWithChildren(ItemWithChildren source)
            : base(source)
        {
            // A copy starts with an empty child collection; the source's children are not carried
            // over here.
            Items = new ReportItemCollection();
            items = new List<ReportItem>();
        }

        /// <summary>
        /// Completes the layout of the item, starting the layout of its child items first.
        /// </summary>
        /// <param name="context">Layout node.</param>
        internal override void EndLayout(LayoutNode context)
        {
            // Each child begins its layout under this item's node before base completes this
            // item's own layout.
            if (this.Items != null)
            {
                foreach (var item in this.Items)
                    item.BeginLayout(context);
            }
            base.EndLayout(context);
        }

        /// <summary>
        /// Initializes the item from the specified source item.
        /// </summary>
        /// <param name="source">Report item, used as data source.</param>
        /// <param name="context">Render context.</param>
        internal override void InitializeFrom(ReportItem source, RenderContext context)
        {
            // The source is expected to be an ItemWithChildren. Its children are sorted in place
            // before base initialization, so that step sees them in comparer order.
            var child = source as ItemWithChildren;
            child.SortItems();
            base.InitializeFrom(source, context);
        }

        #region Collection Helper Methods

        private void SortItems()
        {
            var collection = this.Items;

            // Records each item's position before sorting and hands it to the comparer. An item
            // listed twice keeps its last index.
            var indices = new Dictionary<ReportItem, int>();
            for (int i = 0; i < collection.Count; i++)
                indices[collection[i]] = i;

            var isorted = new ReportItemComparer(collection, indices);
            collection.Sort(isorted);
        }

        internal void AddChild(ReportItem child)
        {
            // A child holding only the shared default data context loses that local value, so its
            // DataContext can come from the tree rather than the default.
            if (child.DataContext == ReportItem.DefaultDataContext)
                child.ClearValue(DataContextProperty);

            // This list backs the visual children, so its order is the visual child order.
            items.Add(child);

            this.AddLogicalChild(child);
        }

        internal void RemoveChild(ReportItem child)
        {
            // The child leaves both the visual list and the logical tree, matching AddChild.
            items.Remove(child);

            this.RemoveLogicalChild(child);
        }

        /// <summary>
        /// Overridden to provide child visual objects.
        /// </summary>
        /// <param name="index">Index of the child in the parent's collection of child visual objects.</param>
        /// <returns>
        /// The child at the specified index position.
        /// </returns>
        protected override Visual GetVisualChild(int index)
        {
            // Guards the window during construction before the list is assigned.
            if (items == null)
                return null;

            return items[index];
        }

        /// <summary>
        /// Gets the number of visual child elements within this element.
        /// </summary>
        /// <returns>The number of visual child elements for this element.</returns>
        protected override int VisualChildrenCount
        {
            get { return items == null ? 0 : items.Count; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Identifies the <see cref="Items"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty
            = DependencyProperty.Register(
                    "Items",
                    typeof(ReportItemCollection),
                    typeof(ItemWithChildren),
                    new PropertyMetadata(new PropertyChangedCallback(OnItemsChanged)));

        /// <summary>
        /// Gets or sets the child items collection for this item.
        /// </summary>
        /// <value>The items.</value>
        public ReportItemCollection Items
        {
            get
            {
                return GetValue(ItemsProperty) as ReportItemCollection;
            }

            set
            {
                this.SetValue(ItemsProperty, value);
            }
        }

        /// <summary>
        /// Determine if a value source should be serialized for a dependency property.
        /// </summary>
        /// <returns>True if the property should be serialized.</returns>
        public virtual bool ShouldSerializeItems()
        {
            return true;
        }

        /// <summary>
        /// The old collection's children are detached and its handler removed, so later edits to it
        /// no longer reach this item. The new collection's current items are added before
        /// subscribing, so none is added twice.
        /// </summary>
        private static void OnItemsChanged(object control, DependencyPropertyChangedEventArgs args)
        {
            var item = control as ItemWithChildren;

            if (args.OldValue != null)
            {
                var items = args.OldValue as ReportItemCollection;
                foreach (var it in items)
                    item.RemoveChild(it);
                item.collectionItems.Clear();
                items.CollectionChanged -= item.OnCollectionChanged;
            }

            if (args.NewValue != null)
            {
                var items = args.NewValue as ReportItemCollection;
                foreach (var it in items)
                    item.AddChild(it);
                item.collectionItems.AddRange(items);
                items.CollectionChanged += item.OnCollectionChanged;
            }
        }

        /// <summary>
        /// Visual children: the entries of Items plus any header and footer added by derived items.
        /// </summary>
        private List<ReportItem> items;

        /// <summary>
        /// Children added from the entries of Items, so a reset can detach them.
        /// </summary>
        private List<ReportItem> collectionItems = new List<ReportItem>();
        #endregion

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // A move changes no membership, so it is skipped. The visual list keeps its earlier
            // order.
            if (args.Action == NotifyCollectionChangedAction.Move)
                return;

            // A reset carries no old items, so the tracked children are detached and the
            // collection's current entries are added again.
            if (args.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var child in collectionItems)
                    this.RemoveChild(child);
                collectionItems.Clear();
                var collection = sender as ReportItemCollection;
                if (collection != null)
                {
                    foreach (var child in collection)
                        this.AddChild(child);
                    collectionItems.AddRange(collection);
                }
                return;
            }

            // Additions run before removals, so a replace adds the new item, then removes the old
            // one.
            if (args.NewItems != null)
            {
                foreach (object ov in args.NewItems)
                {
                    this.AddChild(ov as ReportItem);
                    collectionItems.Add(ov as ReportItem);
                }
            }
            if (args.OldItems != null)
            {
                foreach (object ov in args.OldItems)
                {
                    this.RemoveChild(ov as ReportItem);
                    collectionItems.Remove(ov as ReportItem);
                }
            }
        }
    }
}
