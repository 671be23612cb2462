using System.Collections;
using System.Collections.Generic;
#if WPF
using System.Windows;
#else
using Windows.Foundation;
#endif
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
    internal class VirtualFactory
      : IFactory
    {
        Dictionary<object, object> itemSet;
        Dictionary<VirtualNode, INode> nodeMap;
        NodeCollection nodes;
        Dictionary<VirtualLink, ILink> linkMap;
        LinkCollection links;
        List<IFactoryObject> pendingObjects;
        List<ILink> extraLinks;
        Dictionary<ILink, List<ILink>> splitLinks;

        public VirtualFactory(IEnumerable items)
        {
            if (items != null)
            {
                itemSet = new Dictionary<object, object>();
                foreach (object o in items)
                    itemSet.Add(o, o);
            }

            nodeMap = new Dictionary<VirtualNode, INode>();
            nodes = new NodeCollection();

            linkMap = new Dictionary<VirtualLink, ILink>();
            links = new LinkCollection();

            pendingObjects = new List<IFactoryObject>();
            extraLinks = new List<ILink>();
            splitLinks = new Dictionary<ILink, List<ILink>>();
        }

        public virtual INode __n2cc80beabc2f430b2bac018e(object item, bool ignoreLabels, bool ignoreGroupMembership, bool ignoreLinkPath, bool ignoreLayout, bool moveWhenResizing)
        {
            VirtualNode node = item as VirtualNode;
            if (node == null) return null;
            if (this.itemSet != null && !this.itemSet.ContainsKey(node)) return null;
            if (this.nodeMap.ContainsKey(node)) return this.nodeMap[node];

            VirtualFCNode fcNode = this.CreateNode();
            fcNode.fxp(node, ignoreLabels, ignoreGroupMembership, ignoreLinkPath, ignoreLayout, moveWhenResizing, this);
            this.nodes.Add(fcNode);
            this.nodeMap[node] = fcNode;
            this.pendingObjects.Add(fcNode);
            return fcNode;
        }

        protected virtual VirtualFCNode CreateNode()
        {
            return new VirtualFCNode();
        }

        public ILink __nbb951a866d9b4ec4e9b24c7b(object item, bool ignoreLabels, bool ignoreGroupMembership, bool ignoreLinkPath, bool ignoreLayout, bool moveWhenResizing)
        {
            VirtualLink link = item as VirtualLink;
            if (link == null) return null;
            if (this.itemSet != null)
            {
                if (!this.itemSet.ContainsKey(link)) return null;
                if (!this.itemSet.ContainsKey(link.haz)) return null;
                if (!this.itemSet.ContainsKey(link.hba)) return null;
            }
            if (this.linkMap.ContainsKey(link)) return this.linkMap[link];

            VirtualFCLink fcLink = this.CreateLink();
            fcLink.fyw(link, ignoreLabels, ignoreGroupMembership, ignoreLinkPath, ignoreLayout, moveWhenResizing, this);
            this.links.Add(fcLink);
            this.linkMap[link] = fcLink;
            this.pendingObjects.Add(fcLink);
            return fcLink;
        }

        protected virtual VirtualFCLink CreateLink()
        {
            return new VirtualFCLink();
        }

        public void __nd4efb4a237c4db5da321157c(bool splitCurves)
        {
            while (this.pendingObjects.Count > 0)
            {
                IFactoryObject[] iFactoryObjectArray = this.pendingObjects.ToArray();
                this.pendingObjects.Clear();
                for (int i = 0; i < iFactoryObjectArray.Length; i++)
                    iFactoryObjectArray[i].__n41f1205f05fa29770b205afe(this);
            }
        }

        public NodeCollection Nodes
        {
            get { return nodes; }
        }

        public LinkCollection Links
        {
            get { return links; }
        }

        public IDictionary<object, object> Items
        {
            get { return itemSet; }
        }

        public List<ILink> ExtraLinks
        {
            get { return this.extraLinks; }
        }

        public Dictionary<ILink, List<ILink>> SplitLinks
        {
            get { return this.splitLinks; }
        }
    }

    internal class StraightFactory
      : IFactory
    {
        Dictionary<object, object> itemSet;
        List<IFactoryObject> pendingObjects;
        Dictionary<DiagramNode, INode> nodeMap;
        NodeCollection nodes;
        Dictionary<DiagramLink, ILink> linkMap;
        LinkCollection links;
        List<ILink> extraLinks;
        Dictionary<ILink, List<ILink>> splitLinks;

        public StraightFactory(IEnumerable items)
        {
            if (items != null)
            {
                itemSet = new Dictionary<object, object>();
                foreach (object o in items)
                    itemSet.Add(o, o);
            }

            nodeMap = new Dictionary<DiagramNode, INode>();
            nodes = new NodeCollection();

            linkMap = new Dictionary<DiagramLink, ILink>();
            links = new LinkCollection();

            extraLinks = new List<ILink>();
            splitLinks = new Dictionary<ILink, List<ILink>>();

            pendingObjects = new List<IFactoryObject>();
        }

        public virtual INode __n2cc80beabc2f430b2bac018e(object item, bool ignoreLabels, bool ignoreGroupMembership, bool ignoreLinkPath, bool ignoreLayout, bool moveWhenResizing)
        {
            DiagramNode node = item as DiagramNode;
            if (node == null) return null;
            DiagramNode found = FCNode.fws(node, this.itemSet, this.nodeMap);
            if (ignoreLabels || (found is ContainerNode) && ignoreLayout)
            {
                if (found != null)
                    node = found;
            }
            if (node.gxn) return null;
            if (this.itemSet != null && !this.itemSet.ContainsKey(node)) return null;
            if (this.nodeMap.ContainsKey(node)) return this.nodeMap[node];

            FCNode fcNode = this.CreateNode();
            this.nodes.Add(fcNode);
            this.nodeMap[node] = fcNode;
            fcNode.fwt(node, ignoreLabels, ignoreGroupMembership, ignoreLinkPath, ignoreLayout, moveWhenResizing, this);
            this.pendingObjects.Add(fcNode);
            return fcNode;
        }

        protected virtual FCNode CreateNode()
        {
            return new FCNode();
        }

        public virtual ILink __nbb951a866d9b4ec4e9b24c7b(object item, bool ignoreLabels, bool ignoreGroupMembership, bool ignoreLinkPath, bool ignoreLayout, bool moveWhenResizing)
        {
            DiagramLink link = item as DiagramLink;
            if (link == null) return null;
            if (link.IgnoreLayout) return null;
            if (this.itemSet != null)
            {
                if (!this.itemSet.ContainsKey(link)) return null;
                if (!this.itemSet.ContainsKey(link.Origin)) return null;
                if (!this.itemSet.ContainsKey(link.Destination)) return null;
            }
            if (this.linkMap.ContainsKey(link)) return this.linkMap[link];

            FCLink fcLink = this.CreateLink();
            this.links.Add(fcLink);
            this.linkMap[link] = fcLink;
            fcLink.fyi(link, ignoreLabels, ignoreGroupMembership, ignoreLinkPath, ignoreLayout, moveWhenResizing, this);
            this.pendingObjects.Add(fcLink);
            return fcLink;
        }

        protected virtual FCLink CreateLink()
        {
            return new FCLink();
        }

        public void __nd4efb4a237c4db5da321157c(bool splitCurves)
        {
            while (this.pendingObjects.Count > 0)
            {
                IFactoryObject[] iFactoryObjectArray = this.pendingObjects.ToArray();
                this.pendingObjects.Clear();
                for (int i = 0; i < iFactoryObjectArray.Length; i++)
                    iFactoryObjectArray[i].__n41f1205f05fa29770b205afe(this);
            }

            if (splitCurves)
            {
                var curveLinks = new List<DiagramLink>(linkMap.Keys);
                foreach (DiagramLink l in curveLinks)
                {
                    if (l.Shape == LinkShape.PolyBezier)
                    {
                        GetCenter(l);
                        
                        ILink fcLink = linkMap[l];
                        FCNode mid0 = CreateNode();
                        mid0.fwu(l, 1);
                        FCNode mid1 = CreateNode();
                        mid1.fwu(l, 2);

                        var link0 = CreateLink();
                        link0.fyj(l, 0, fcLink.goa / 3, fcLink.goj as FCNode, mid0);
                        var link1 = CreateLink();
                        link1.fyj(l, 1, fcLink.goa / 3, mid0, mid1);
                        var link2 = CreateLink();
                        link2.fyj(l, 2, fcLink.goa / 3, mid1, fcLink.gok as FCNode);

                        nodes.Add(mid0);
                        nodes.Add(mid1);
                        links.Add(link0);
                        links.Add(link1);
                        links.Add(link2);

                        links.Remove(fcLink);
                        (fcLink.goj as FCNode).fxb(fcLink);
                        (fcLink.gok as FCNode).fwz(fcLink);
                    }
                }
            }
        }

        private static Point GetCenter(DiagramLink a)
        {
            var points = a.ControlPoints;
            Point p = points[0];
            double d = (p.X + points[points.Count - 1].X) / 2;
            p = points[0];
            double l = (p.Y + points[points.Count - 1].Y) / 2;

            return new Point(d, l);
        }

        public virtual NodeCollection Nodes
        {
            get { return nodes; }
        }

        public virtual LinkCollection Links
        {
            get { return links; }
        }

        public IDictionary<object, object> Items
        {
            get { return itemSet; }
        }

        public List<ILink> ExtraLinks
        {
            get { return this.extraLinks; }
        }

        public Dictionary<ILink, List<ILink>> SplitLinks
        {
            get { return this.splitLinks; }
        }
    }

    internal class ReversedFactory
      : StraightFactory
    {
        public ReversedFactory(IEnumerable items) : base(items) { }

        protected override FCNode CreateNode()
        {
            return new ReversedFCNode();
        }

        protected override FCLink CreateLink()
        {
            return new ReversedFCLink();
        }
    }

    internal class ReversedVirtualFactory
      : VirtualFactory
    {
        public ReversedVirtualFactory(IEnumerable items) : base(items) { }

        protected override VirtualFCNode CreateNode()
        {
            return new ReversedVirtualFCNode();
        }

        protected override VirtualFCLink CreateLink()
        {
            return new ReversedVirtualFCLink();
        }
    }
}
