/*
 * Defines an abstract report item that owns a collection of child report items. The collection is
 * exposed as the Items dependency property and serves as the XAML content property. A private
 * roots list is kept in step with whatever collection Items holds. The static property callback
 * moves the entries and the CollectionChanged subscription when the collection is replaced, and
 * the instance handler adds or removes entries as the collection is edited. During layout the
 * children are re-sorted by z-order before the base layout runs. During Accept each child computes
 * its clip area against the same clipping node before the base class handles this item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using ReportLayout2;
using System.Collections.Specialized;
using System.ComponentModel;

namespace IxvoTran.Reporting.Silverlight
{
    /// <include file='IxvoTran.Reporting.Silverlight.doc.xml' path='ReportingAPIDocs/Class[@name="ItemWithChildren"]/ClassDoccomment/*'/>
    [ContentProperty("Items")]
    [Description("A report item, which can hold other report items.")]
    public abstract class ItemWithChildren
        : ReportItem
    {
        /// <summary>
        /// Mirror of the current Items contents, filled and emptied only through AddChild and
        /// RemoveChild.
        /// </summary>
        private List<ReportItem> roots;

        protected ItemWithChildren()
            : base()
        {
            // Setting Items fires OnItemsChanged; the new collection is empty, so nothing is added
            // to roots, which is created on the next line.
            Items = new ReportItemCollection();
            roots = new List<ReportItem>();
        }

        internal ItemWithChildren(ItemWithChildren source)
            : base(source)
        {
            // Starts with its own empty collection; the source's children are not carried over
            // here.
            Items = new ReportItemCollection();
            roots = new List<ReportItem>();
        }

        static ItemWithChildren()
        {
            type = typeof(ItemWithChildren);
            // Registration passes type as the owner, so it must be assigned on the line above
            // first.
            ItemsProperty = DependencyProperty.Register("Items", typeof(ReportItemCollection), type, new PropertyMetadata(new PropertyChangedCallback(OnItemsChanged)));
        }

        private static readonly Type type = null;

        /// <include file='IxvoTran.Reporting.Silverlight.doc.xml' path='ReportingAPIDocs/Property[@name="ItemWithChildren.Items"]/FieldDoccomment/*'/>
        public static readonly DependencyProperty ItemsProperty;

        internal override void Accept(LayoutNode clipping)
        {
            if (this.Items != null)
            {
                foreach (ReportItem item in this.Items)
                {
                    // The returned node is not used; the call is made for each child before the
                    // base handles this item.
                    LayoutNode c = item.ClipArea(clipping);
                }
            }

            base.Accept(clipping);
        }

        /// <summary>
        /// Sorts this item's own children by z-order before the base layout runs.
        /// </summary>
        internal override void ApplyLayout(ReportItem parent, FrameStack offset)
        {
            fixup();
            base.ApplyLayout(parent, offset);
        }

        void fixup()
        {
            ReportItemCollection coll = Items;

            // Records each item's position before sorting; if the same item appears twice, the
            // later index overwrites the earlier one.
            Dictionary<ReportItem, int> map = new Dictionary<ReportItem, int>();
            for (int i = 0; i < coll.Count; i++)
                map[coll[i]] = i;

            coll.sortZorder(new OriginalIndexComparer(coll, map));
        }

        internal void AddChild(ReportItem ri)
        {
            this.roots.Add(ri);
        }

        internal void RemoveChild(ReportItem ri)
        {
            this.roots.Remove(ri);
        }

        /// <include file='IxvoTran.Reporting.Silverlight.doc.xml' path='ReportingAPIDocs/Property[@name="ItemWithChildren.Items"]/Property/*'/>
        public ReportItemCollection Items
        {
            get { return base.GetValue(ItemsProperty) as ReportItemCollection; }
            set { base.SetValue(ItemsProperty, value); }
         }

         /// <exclude/>
        public virtual bool ShouldSerializeItems()
        {
            // Always true, so Items is serialized even when the collection is empty.
            return true;
        }
        /// <exclude/>
        private static void OnItemsChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ItemWithChildren ctrl = sender as ItemWithChildren;
             if (e.OldValue != null)
             {
                ReportItemCollection coll = e.OldValue as ReportItemCollection;
                foreach(ReportItem ri in coll)
                    ctrl.RemoveChild(ri);
                // Unsubscribing keeps later edits to the detached collection from changing this
                // item's roots.
                coll.CollectionChanged -= new NotifyCollectionChangedEventHandler(ctrl.OnItemsChanged);
            }
            if (e.NewValue != null)
            {
                ReportItemCollection coll = e.NewValue as ReportItemCollection;
                foreach (ReportItem ri in coll)
                    ctrl.AddChild(ri);
                coll.CollectionChanged += new NotifyCollectionChangedEventHandler(ctrl.OnItemsChanged);
            }
         }
        /// <exclude/>
         private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
         {
             if (e.NewItems != null)
             {
                 foreach (ReportItem ri in e.NewItems)
                     AddChild(ri);
             }
             // A Replace notification carries both lists, so the new items are added before the
             // old ones are removed.
             if (e.OldItems != null)
             {
                 foreach (ReportItem ri in e.OldItems)
                     RemoveChild(ri);
             }
         }

    }
}
