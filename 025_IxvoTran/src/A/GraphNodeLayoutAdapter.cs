/*
 * Wraps a standalone graph node for the layout. The adapter keeps its own link lists, traits,
 * runtime data and a weight of 1 instead of reading them from a diagram. IMY stores the node and
 * flags. PLC then scans each link in K.Links and files those whose origin or destination is this
 * adapter into outLinks or inLinks, with allLinks holding their union. Bounds reads and writes go
 * straight to the wrapped node, and the adapter reports no master, no subordinates, and is never
 * frozen or ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Layout;
using IxvoTran.Geometry2D;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

namespace A
{
    /// <summary>
    /// Adapts a plain graph node for the layout.
    /// </summary>
    class GraphNodeLayoutAdapter : SKC
    {
        /// <summary>
        /// The wrapped node; Bounds reads and writes pass straight to it.
        /// </summary>
        HE node;

        /// <summary>
        /// Flags stored by IMY. Only objectsAttached is read here, where it makes InLinks and
        /// OutLinks return the combined list.
        /// </summary>
        bool objectsAttached;
        bool subordinatesAttached;
        bool omitTreeBranching;
        bool attachMasters;
        bool attachSubordinates;

        XW inLinks;
        XW outLinks;
        XW allLinks;

        IDictionary traits, runtimeData;
        /// <summary>
        /// Returned as Weight. The constructor sets it to 1, and nothing here changes it.
        /// </summary>
        double significance;

        /// <summary>
        /// The link lists exist from construction, so RMY through NMY work even before PLC runs.
        /// </summary>
        public GraphNodeLayoutAdapter()
        {
            inLinks = new XW();
            outLinks = new XW();
            allLinks = new XW();

            traits = new Dictionary<object, object>();
            runtimeData = new Dictionary<object, object>();
            significance = 1;
        }

        /// <summary>
        /// Only stores the node and the flags; K is not used.
        /// </summary>
        public void IMY(HE nn, bool subordinatesAttached, bool objectsAttached,
            bool attachMasters, bool attachSubordinates, bool omitTreeBranching, TFC K)
        {
            node = nn;
            this.subordinatesAttached = subordinatesAttached;
            this.objectsAttached = objectsAttached;
            this.attachMasters = attachMasters;
            this.attachSubordinates = attachSubordinates;
            this.omitTreeBranching = omitTreeBranching;
        }

        /// <summary>
        /// Files each link by comparing its ends with this adapter by reference, so a self-loop
        /// lands in both lists and twice in allLinks. inLinks and outLinks are appended to rather
        /// than cleared, while allLinks is rebuilt as their union.
        /// </summary>
        public override void PLC(TFC K)
        {
            foreach (VW dl in K.Links)
            {
                if (dl.Origin == this)
                    this.outLinks.Add(dl);

                if (dl.Destination == this)
                    this.inLinks.Add(dl);
            }

            this.allLinks = new XW();
            this.allLinks.AddRange(this.inLinks);
            this.allLinks.AddRange(this.outLinks);
        }

        /// <summary>
        /// Adds an incoming link once and mirrors it into allLinks; a link already present is
        /// ignored.
        /// </summary>
        public void RMY(VW link)
        {
            if (this.inLinks == null)
                return;

            if (this.inLinks.Contains(link))
                return;

            this.inLinks.Add(link);
            this.allLinks.Add(link);
        }

        /// <summary>
        /// Removes an incoming link from inLinks and allLinks; an absent link is ignored.
        /// </summary>
        public void VMY(VW link)
        {
            if (this.inLinks == null)
                return;

            if (!this.inLinks.Contains(link))
                return;

            this.inLinks.Remove(link);
            this.allLinks.Remove(link);
        }

        /// <summary>
        /// Adds an outgoing link once and mirrors it into allLinks.
        /// </summary>
        public void MMY(VW link)
        {
            if (this.outLinks == null)
                return;

            if (this.outLinks.Contains(link))
                return;

            this.outLinks.Add(link);
            this.allLinks.Add(link);
        }

        /// <summary>
        /// Removes an outgoing link from outLinks and allLinks; an absent link is ignored.
        /// </summary>
        public void NMY(VW link)
        {
            if (this.outLinks == null)
                return;

            if (!this.outLinks.Contains(link))
                return;

            this.outLinks.Remove(link);
            this.allLinks.Remove(link);
        }

        public override Rect Bounds
        {
            get { return this.node.Bounds; }
            set { this.node.Bounds = value; }
        }

        public override XW OutLinks
        {
            get { return this.objectsAttached ? this.allLinks : this.outLinks; }
        }

        public override XW InLinks
        {
            get { return this.objectsAttached ? this.allLinks : this.inLinks; }
        }

        public override DW Master
        {
            get { return null; }
        }

        public override PW Subordinates
        {
            get { return null; }
        }

        /// <summary>
        /// Computed from Bounds on each read, so it follows the node's current rectangle.
        /// </summary>
        public override Point Center
        {
            get
            {
                return new Point(
                        this.Bounds.X + this.Bounds.Width / 2.0,
                        this.Bounds.Y + this.Bounds.Height / 2.0);
            }
            // Moves the node so that value becomes its center while keeping its size.
            set
            {
                this.Bounds = new Rect(
                    value.X - this.Bounds.Width / 2.0,
                    value.Y - this.Bounds.Height / 2.0,
                    this.Bounds.Width,
                    this.Bounds.Height);
            }
        }

        public override IDictionary Traits
        {
            get { return this.traits; }
        }

        public override IDictionary RuntimeData
        {
            get { return this.runtimeData; }
        }

        public override double Weight
        {
            get { return this.significance; }
        }

        public override object Owner
        {
            get { return this.node; }
        }

        /// <summary>
        /// A plain graph node is never frozen or ignored by layout.
        /// </summary>
        public override bool IsFrozen
        {
            get { return false; }
        }

        public override bool IgnoreLayout
        {
            get { return false; }
        }

        /// <summary>
        /// Orders by DataItem when both are IComparable, otherwise by the nodes' hash codes. That
        /// fallback order is arbitrary, and a hash collision gives 0. other must be a
        /// GraphNodeLayoutAdapter or the cast throws.
        /// </summary>
        public override int CompareTo(DW other)
        {
            GraphNodeLayoutAdapter o = (GraphNodeLayoutAdapter)other;
            if (this.node == null || o.node == null) return 0;

            IComparable c1 = this.node.DataItem as IComparable;
            IComparable c2 = o.node.DataItem as IComparable;
            if (c1 != null && c2 != null)
                return c1.CompareTo(c2);

            int c1raw = this.node.GetHashCode();
            int c2raw = o.node.GetHashCode();
            return c1raw.CompareTo(c2raw);
        }

    }
}
