using System;
using System.Collections.Generic;
using IxvoTran.Layout;
#if WPF
using System.Windows;
#else
using Windows.Foundation;
#endif

namespace IxvoTran.Diagramming.Layout
{
    internal abstract class AbstractFCNode
      : INode, IElement, IFactoryObject
    {
        public abstract Rect hda { get; set; }
        public abstract LinkCollection hdb { get; }
        public abstract LinkCollection hdc { get; }
        public abstract Point hdd { get; set; }
        public abstract INode hde { get; }
        public abstract NodeCollection hdf { get; }
        public abstract IDictionary<Object, Object> hdg { get; }
        public virtual Boolean hdj 
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }
        public abstract Double hdh { get; }
        public abstract IDictionary<Object, Object> hdi { get; }
        public abstract Object hdk { get; }
        public abstract Boolean hdl { get; }
        public abstract Boolean hdm { get; }

        public abstract void __n41f1205f05fa29770b205afe(IFactory a);

        public void __nf5f5dfa21fe4b9119a22ef64()
        {
            this.__nf5f5dfa21fe4b9119a22ef64(false);
        }

        public virtual void __nf5f5dfa21fe4b9119a22ef64(Boolean a)
        {
        }

        public virtual void __n2ea3194cddcc1440ce9a69e7()
        {
        }

        public virtual Rect GetBounds()
        {
            return this.hda;
        }

        private Boolean enabled;

#if UWP
        // The engine's INode members are these hidden-named ones (as the WPF AbstractFCNode's
        // Bounds, OutLinks, InLinks, Traits, Weight and RuntimeData): the outgoing links are the
        // node's Links (all of them on an undirected graph), its layout data the engine's own.
        Rect INode.Bounds { get { return this.hda; } }
        LinkCollection INode.Links { get { return this.hdb; } }
        LinkCollection INode.Outgoing { get { return this.hdb; } }
        LinkCollection INode.Input { get { return this.hdc; } }
        LinkCollection INode.Incoming { get { return this.hdc; } }
        IDictionary<Object, Object> INode.Data { get { return this.hdg; } }
        Double INode.Weight { get { return this.hdh; } }
        IDictionary<Object, Object> INode.gob { get { return this.hdi; } }
        Object INode.this[Object key]
        {
            get { Object value; this.hdi.TryGetValue(key, out value); return value; }
            set { this.hdi[key] = value; }
        }
#endif
    }
}
