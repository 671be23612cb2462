using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections;

namespace A
{
    /// <summary>
    /// Represents a table item in layout algorithms.
    /// </summary>
    class TableNodeInfo : LayoutNodeInfo
    {
        /// <summary>
        /// Bounds are read and written straight on the item, so there is no oldBounds and no
        /// separate write-back step.
        /// </summary>
        private OR item;
        private bool outer, undirected, ignoreSelfLoops, containersAsOne, extraOption;

        private WB inLinks, outLinks, allLinks;
        
        private System.Collections.IDictionary traits, runtimeData;

        private double weight;

        /// <summary>
        /// Initializes a new instance of the TableNodeInfo class.
        /// </summary>
        public TableNodeInfo()
        {
            // Link lists, traits and runtime data belong to this entry alone and start empty; the
            // weight is fixed at 1.
            inLinks = new WB();
            outLinks = new WB();
            allLinks = new WB();
            traits = new System.Collections.Generic.Dictionary<object,object>();
            runtimeData = new System.Collections.Generic.Dictionary<object,object>();
            weight = 1;
        }

        /// <summary>
        /// Initializes TableNodeInfo from a table item.
        /// </summary>
        /// <param name="item">The item to convert.</param>
        /// <param name="outer">True if node and subordinate group nodes should
        /// be treated as one during layout calculation, false otherwise.</param>
        /// <param name="undirected">True if incoming and outgoing links should
        /// not be distinguished during layout calculation, false otherwise.</param>
        public void QWV(OR item, bool outer, bool undirected, bool ignoreSelfLoops, bool containersAsOne, bool extraOption, AKQ graph)
        {
            // The flags are only stored; links are added later by JCQ.
            this.item = item;
            this.outer = outer;
            this.undirected = undirected;
            this.ignoreSelfLoops = ignoreSelfLoops;
            this.containersAsOne = containersAsOne;
            this.extraOption = extraOption;  
        }

        /// <summary>
        /// Collects the links of the layout graph that start or end at this item.
        /// </summary>
        public override void JCQ(AKQ graph)
        {
            // Links are matched by reference to this entry, so the graph must already hold its TB
            // entries pointing at it. Calling JCQ twice adds every link a second time.
            foreach(TB l in graph.Links)
            {
                if (ignoreSelfLoops && l.Origin == this && l.Destination == this)
                    continue;

				if(l.Origin == this)
                    outLinks.Add(l);

                if (l.Destination == this)
                    inLinks.Add(l);
            }

            // allLinks is rebuilt, so whatever HWV or CWV added earlier shows up here only if it
            // is also in inLinks or outLinks.
            allLinks = new WB();
            allLinks.AddRange(inLinks);
            allLinks.AddRange(outLinks);
        }

        /// <summary>
        /// Adds a reference to an incoming link.
        /// </summary>
        public void HWV(TB linkInfo)
        {
            if (inLinks == null || inLinks.Contains(linkInfo))
                return;

            inLinks.Add(linkInfo);
            allLinks.Add(linkInfo);
        }

        /// <summary>
        /// Removes a reference to an incoming link.
        /// </summary>
        public void KWV(TB linkInfo)
        {
            if (inLinks == null || !inLinks.Contains(linkInfo))
                return;

            inLinks.Remove(linkInfo);
            allLinks.Remove(linkInfo);
        }

        /// <summary>
        /// Adds a reference to an outgoing link.
        /// </summary>
        public void CWV(TB linkInfo)
        {
            if (outLinks == null || outLinks.Contains(linkInfo))
                return;

            outLinks.Add(linkInfo);
            allLinks.Add(linkInfo);
        }

        /// <summary>
        /// Removes a reference to an outgoing link.
        /// </summary>
        public void ZWV(TB linkInfo)
        {
            if (outLinks == null || !outLinks.Contains(linkInfo))
                return;

            outLinks.Remove(linkInfo);
            allLinks.Remove(linkInfo);
        }



        /// <summary>
        /// Accessor for the item's actual bounds.
        /// </summary>

        public override System.Windows.Rect Bounds
        {
            get
            {
                return item.Bounds;
            }

            set
            {
                item.Bounds = value;
            }
        }

        /// <summary>
        /// Gets the collection of outgoing links.
        /// </summary>
        public override WB OutLinks
        {
            get
            {
                if (undirected)
                    return allLinks;

                return outLinks;
            }
        }

        /// <summary>
        /// Gets the collection of incoming links.
        /// </summary>
        public override WB InLinks
        {
            get
            {
                if (undirected)
                    return allLinks;

                return inLinks;
            }
        }

        public override CB Master
        {
            // Table items take no part in groups or containers.
            get { return null; }
        }

        public override BB Subordinates
        {
            get { return null; }
        }

        public override System.Windows.Point Center
        {
            get 
            {
                Rect bounds = Bounds;
                return new System.Windows.Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            }

            set
            {
                // Keeps the size and moves the centre, writing straight to the item's bounds.
                Bounds = new Rect(value.X - Bounds.Width / 2, value.Y - Bounds.Height / 2, Bounds.Width, Bounds.Height);
            }
        }

        public override System.Collections.IDictionary Traits
        {
            get { return traits; }
        }

        public override System.Collections.IDictionary RuntimeData
        {
            get { return runtimeData; }
        }

        public override double Weight
        {
            get { return weight; }
        }

        public override object Owner
        {
            get { return item; }
        }

        /// <summary>
        /// Table items are never frozen or skipped, so every one of them is always laid out.
        /// </summary>
        public override bool IsFrozen
        {
            get { return false; }
        }

        public override bool IgnoreLayout
        {
            get { return false; }
        }

        public override int CompareTo(CB other)
        {
            TableNodeInfo info = (TableNodeInfo)other;
            if (item == null || info.item == null)
                return 0;

            // Data items that can be compared decide the order; otherwise the order follows hash
            // codes, which stays fixed within a run but does not carry any meaning.
            System.IComparable o1 = item.DataItem as System.IComparable;
            System.IComparable o2 = info.item.DataItem as System.IComparable;

            if (o1 != null && o2 != null)
                return o1.CompareTo(o2);

            int hash1 = item.GetHashCode();
            return hash1.CompareTo(info.item.GetHashCode());
        }
    }
}
