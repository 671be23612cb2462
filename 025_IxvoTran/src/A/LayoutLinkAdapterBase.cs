/*
 * Abstract base for layout link adapters. It stores the bookkeeping state set on a link (virtual,
 * modified, mark and use counter) and leaves geometry, end points, traits and data access to
 * subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Layout;
using IxvoTran.Geometry2D;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

namespace A
{
    /// <summary>
    /// Provides an abstract base for links processed by the layout.
    /// </summary>
    abstract class LayoutLinkAdapterBase : VW, HV, WW, BFC
    {
        /// <summary>
        /// Plain state that this class only stores; nothing here reads it apart from the property
        /// getters.
        /// </summary>
        bool isVirtual;
        bool isModified;
        object mark;
        int useCounter;

        protected LayoutLinkAdapterBase()
        {
        }

        public abstract void PLC(TFC K);

        /// <summary>
        /// By default this only flags the link as modified and ignores list.
        /// </summary>
        public virtual void SFC(ArrayList list)
        {
            this.isModified = true;
        }

        public abstract void CFC(double deltaX, double deltaY);
        public abstract void YFC();

        public abstract DW FFC(DW point);
        public abstract bool KFC(Rect bounds);

        public abstract DW Origin { get; }
        public abstract DW Destination { get; }

        public abstract RW Points { get; set; }
        public abstract JV JFC();

        public abstract void HFC(List<PointI> points, JV angles, RW nodes);
        /// <summary>
        /// Applies the current geometry with a zero offset.
        /// </summary>
        public virtual void CFC() { CFC(0, 0); }
        public abstract Rect QFC();

        public bool IsVirtual
        {
            get { return this.isVirtual; }
            set { this.isVirtual = value; }
        }

        public bool IsModified
        {
            get { return this.isModified; }
            set { this.isModified = value; }
        }

        public int UseCounter
        {
            get { return useCounter; }
            set { this.useCounter = value; }
        }

        public object Mark
        {
            get { return this.mark; }
            set { this.mark = value; }
        }

        public abstract IDictionary Traits { get; }

        public abstract double Weight { get; }

        public abstract IDictionary RuntimeData { get; }

        public abstract object Owner { get; }

        public abstract bool IsFrozen { get; }
        public abstract bool IgnoreLayout { get; }

        /// <summary>
        /// Neither end is anchored unless a subclass overrides these properties.
        /// </summary>
        public virtual bool OriginAnchored
        {
            get { return false; }
        }

        public virtual bool DestinationAnchored
        {
            get { return false; }
        }
    }
}
