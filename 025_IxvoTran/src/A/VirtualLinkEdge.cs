/*
 * Layout edge for a GS item, with no diagram link behind it. LFR only stores the item and option
 * flags; PGQ then resolves both ends through the factory's BQ and either attaches the edge or
 * drops it as a repeat or self-link into the factory's ignored lists, as DiagramLinkEdge does. Its
 * points are the two end centers, recomputed on each read. Its traits, runtime data and weight of
 * 1.0 belong to the edge itself, and ACQ writes nothing back to the item.
 */
using IxvoTran.Geometry2D;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace A
{
    internal class VirtualLinkEdge : LayoutEdgeBase
    {
        private GS link;

        private bool keepGroups;

        private bool ignoreLinkDirection;

        private bool ignoreReflexiveLinks;

        private bool containersAsSingleNodes;

        private bool ignoreRepeatingLinks;

        private VirtualNodeVertex origin;

        private VirtualNodeVertex destination;

        /// <summary>
        /// Each edge gets its own empty dictionaries, returned by Traits and RuntimeData; nothing
        /// here fills them.
        /// </summary>
        private Dictionary<object, object> traits;

        private Dictionary<object, object> runtimeData;

        /// <summary>
        /// Set to 1.0 by the constructor; no member here changes it.
        /// </summary>
        private double weight;

        public VirtualLinkEdge()
        {
            this.traits = new Dictionary<object, object>();
            this.runtimeData = new Dictionary<object, object>();
            this.weight = 1.0;
        }

        /// <summary>
        /// Stores the item and flags; the ends stay null until PGQ resolves them.
        /// </summary>
        public void LFR(GS link, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, MJQ factory)
        {
            this.link = link;
            this.keepGroups = keepGroups;
            this.ignoreLinkDirection = ignoreLinkDirection;
            this.ignoreReflexiveLinks = ignoreReflexiveLinks;
            this.containersAsSingleNodes = containersAsSingleNodes;
            this.ignoreRepeatingLinks = ignoreRepeatingLinks;
        }

        public override void PGQ(MJQ factory)
        {
            // Ends come from BQ on the item's Origin and Destination; a result that is not a
            // VirtualNodeVertex leaves the field null, and later calls on it throw.
            this.origin = factory.BQ(this.link.Origin, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks) as VirtualNodeVertex;
            this.destination = factory.BQ(this.link.Destination, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks) as VirtualNodeVertex;
            bool ignore = false;
            YT duplicate = null;
            if (this.ignoreRepeatingLinks)
            {
                // Same repeat scans as DiagramLinkEdge.PGQ, but each attached edge is cast to
                // VirtualLinkEdge.
                foreach (YT outLink in this.origin.OutLinks)
                {
                    VirtualLinkEdge other = (VirtualLinkEdge)outLink;
                    if (other != this && other.Destination == this.destination)
                    {
                        ignore = true;
                        duplicate = other;
                        break;
                    }
                }
                if (this.ignoreLinkDirection)
                {
                    foreach (YT inLink in this.origin.InLinks)
                    {
                        VirtualLinkEdge other = (VirtualLinkEdge)inLink;
                        if (other != this && other.Origin == this.destination)
                        {
                            ignore = true;
                            duplicate = other;
                            break;
                        }
                    }
                }
            }
            // Unlike DiagramLinkEdge, this edge also drops links whose two ends are the same item.
            if (this.ignoreReflexiveLinks)
            {
                if (this.link.Origin == this.link.Destination)
                {
                    ignore = true;
                }
            }
            // A self-link that repeats nothing is recorded only in IgnoredLinks, because duplicate
            // stays null and no map entry is made.
            if (ignore)
            {
                factory.Links.Remove(this);
                this.origin.KFR(this);
                this.origin.DFR(this);
                this.destination.KFR(this);
                this.destination.DFR(this);
                factory.IgnoredLinks.Add(this);
                if (duplicate != null)
                {
                    List<YT> list = null;
                    if (factory.IgnoredLinksMap.ContainsKey(duplicate))
                    {
                        list = factory.IgnoredLinksMap[duplicate];
                    }
                    else
                    {
                        list = new List<YT>();
                        factory.IgnoredLinksMap.Add(duplicate, list);
                    }
                    list.Add(this);
                }
                return;
            }
            this.origin.TFR(this);
            this.destination.UFR(this);
        }

        public override void QJQ(ArrayList newPoints)
        {
            // Only forwards to the base; Points below does not keep the new route.
            base.QJQ(newPoints);
        }

        /// <summary>
        /// Both ACQ overloads and BJQ are empty, so nothing is read from or written to the item.
        /// </summary>
        public override void ACQ()
        {
        }

        public override void ACQ(double offsetX, double offsetY)
        {
        }

        public override void BJQ()
        {
        }

        public override TT RJQ(TT node)
        {
            // Compares against the fields, not the Origin and Destination properties; a node that
            // is neither end gets origin.
            if (node == this.origin)
            {
                return this.destination;
            }
            return this.origin;
        }

        public override bool CJQ(Rect rect)
        {
            // Hits when the rect overlaps the union of the two end bounds; an Empty union stays
            // empty after Intersect and never hits.
            Rect bounds = this.ECQ();
            bounds.Intersect(rect);
            return !bounds.IsEmpty;
        }

        public override TT Origin
        {
            get
            {
                return this.origin;
            }
        }

        public override TT Destination
        {
            get
            {
                return this.destination;
            }
        }

        public override KT Points
        {
            get
            {
                // Built new on each read: two points when both ends are set, fewer while PGQ has
                // not run or an end was not resolved.
                KT result = new KT();
                if (this.origin != null)
                {
                    result.Add(this.origin.Center);
                }
                if (this.destination != null)
                {
                    result.Add(this.destination.Center);
                }
                return result;
            }
            // Assigned routes are discarded.
            set
            {
            }
        }

        public override GP JJQ()
        {
            return null;
        }

        public override void NJQ(List<PointI> list, GP target, KT route)
        {
        }

        public override Rect ECQ()
        {
            // Union of the end bounds, either one alone, or Empty when both are null. Example:
            // (0,0,10,10) and (20,5,10,10) give (0,0,30,15).
            Rect result = Rect.Empty;
            if (this.origin != null)
            {
                result = this.origin.Bounds;
                if (this.destination != null)
                {
                    result.Union(this.destination.Bounds);
                }
            }
            else if (this.destination != null)
            {
                result = this.destination.Bounds;
            }
            return result;
        }

        public override IDictionary Traits
        {
            get
            {
                return this.traits;
            }
        }

        public override IDictionary RuntimeData
        {
            get
            {
                return this.runtimeData;
            }
        }

        public override double Weight
        {
            get
            {
                return this.weight;
            }
        }

        public override object Owner
        {
            get
            {
                return this.link;
            }
        }

        public override bool IsFrozen
        {
            get
            {
                return false;
            }
        }

        public override bool IgnoreLayout
        {
            get
            {
                // Always false; nothing is read from the item.
                return false;
            }
        }
    }

}
