extern alias common;
using System.Collections.Generic;
using System.Windows;
using common::IxvoTran.Animations;
using IxvoTran.Geometry2D;

namespace A
{
    /// <summary>
    /// Represents a node or a link in layout algorithms.
    /// </summary>
    abstract class NodeInfo : TB, SX, KB, IKQ
    {
        private int useCounter;
        private object mark; //This member stores any object that is to be used by a layout algorithm. Its type and semanthics are algorithm dependent.
        private bool isVirtual;
        /// <summary>
        /// Initializes a new instance of the NodeInfo class.
        /// </summary>
        protected NodeInfo()
        {
        }

        /// <summary>
        /// Prepares the NodeInfo for layout.
        /// </summary>
        /// <param name="nodes">List of NodeInfo objects to be layed out.</param>
        public virtual void FQQ(System.Collections.ArrayList nodes)
        {
            // Every node starts a layout run marked as modified; algorithms may clear the flag
            // later to skip writing back nodes they left alone.
            isModified = true;
        }
        /// <summary>
        /// Repositions the node within its container.
        /// </summary>
        public virtual void EQQ()
        {
            // Zero offsets write back the computed bounds exactly as they stand, with no extra
            // shift.
            EQQ(0,0);
        }

        /// <summary>
        /// Initializes NodeInfo from a link.
        /// </summary>
        /// <param name="graph">The layout graph.</param>
        public abstract void JCQ(AKQ graph);

        /// <summary>
        /// Assigns a new position to the node within its container.
        /// </summary>
        /// <param name="dx">The offset of the new location over the old one in horizontal direction.</param>
        /// <param name="dy">The offset of the new location over the old one in vertical direction.</param>
        public abstract void EQQ(double dx, double dy);

        /// <summary>
        /// Updates current layout-related node's attributes.
        /// </summary>
        public abstract void PQQ();

        /// <summary>
        /// Abstract; each subclass defines the CB result for the given node.
        /// </summary>
        public abstract CB SVQ(CB node);

        /// <summary>
        /// Tests the node for containment within bounds.
        /// </summary>
        /// <param name="rect">The rectangle bounds to test the node for containment within.</param>
        public abstract bool QVQ(System.Windows.Rect rect);

        /// <summary>
        /// The end that a link starts from; node-like subclasses may have no meaningful value here.
        /// </summary>
        public abstract CB Origin
        {
            get;
        }

        /// <summary>
        /// The end that a link arrives at; node-like subclasses may have no meaningful value here.
        /// </summary>
        public abstract CB Destination
        {
            get;
        }

        /// <summary>
        /// Gets or sets the link's control points.
        /// </summary>
        public abstract ZB Points
        {
            get;
            set;
        }

        /// <summary>
        /// Generates path within the interior of the node in which the links
        /// that are attached to the node can be straightened (if they are not
        /// attached to a control point).
        /// </summary>
        public abstract FM VVQ();

        /// <summary>
        /// Abstract; fills the given point list using the path and the link's current points.
        /// </summary>
        public abstract void NVQ(System.Collections.Generic.List<IxvoTran.Geometry2D.PointI> points, FM path, ZB linkPoints);

        /// <summary>
        /// Gets the link's bounding rectangle.
        /// </summary>
        public abstract System.Windows.Rect GQQ();

        /// <summary>
        /// Marks an entry that exists only for the algorithm, without a diagram item of its own.
        /// </summary>
        public bool IsVirtual
        {
            get { return isVirtual; }
            set { isVirtual = value; }
        }

        /// <summary>
        /// Determines whether the node has been modified by the layout algorithm.
        /// </summary>
        public bool IsModified
        {
            get { return isModified; }
            set { isModified = value; }
        }

        /// <summary>
        /// Gets or sets the counter that tells how many tree or cyclic substructures
        /// the node is part of. 
        /// </summary>
        public int UseCounter
        {
            // Algorithms count up and down as they assign the node to substructures; a value of
            // zero means it belongs to none.
            get { return useCounter; }
            set { useCounter = value; }
        }

        /// <summary>
        /// Gets or sets a place holder for storing any algorithm dependent information.
        /// </summary>
        public object Mark
        {
            // Lives only for one algorithm's run; its type depends on that algorithm, so cast it
            // only inside the algorithm that set it.
            get { return mark; }
            set { mark = value; }
        }

        /// <summary>
        /// Gets a dictionary containing per node layout settings.
        /// </summary>
        public abstract System.Collections.IDictionary Traits
        {
            get;
        }

        /// <summary>
        /// Gets the node's weight.
        /// </summary>
        public abstract double Weight
        {
            get;
        }

        /// <summary>
        /// Gets a disctionary containing arbitrary algorithm-dependend data.
        /// </summary>
        public abstract System.Collections.IDictionary RuntimeData
        {
            get;
        }

        /// <summary>
        /// Gets the object that the NodeInfo encapsulates.
        /// </summary>
        public abstract object Owner
        {
            get;
        }

        /// <summary>
        /// Determines if the layout of this node must not be changed.
        /// </summary>
        public abstract bool IsFrozen
        {
            get;
        }

        /// <summary>
        /// Determines whether the node is to be skipped by the bounds calculator or not. 
        /// Depending on the layout algorithm the user sets this property to true/false
        /// to avoid/include nodes for which he does not want to take into consideration 
        /// in the calculation of the new diagram layout.
        /// </summary>
        public abstract bool IgnoreLayout
        {
            get;
        }

        /// <summary>
        /// If true, physical positions of origin connections and corresponding link control points
        /// will be considered fixed whencalculating a new link layout.
        /// When calculating the layout of a link, procedures will be called to set the
        /// positions of node connections (see DiagramLink.SetOriginConnection)
        /// and of link control points (see DiagramLink.SetControlPoint)
        /// to their physical positions. The layout algorithm is expected to use these
        /// positions when calculating the new layout of the link.
        /// </summary>
        public virtual bool OriginAnchored
        {
            // Defaults to false, so link layouts may move origin connections unless a subclass
            // overrides this.
            get { return false; }
        }

        /// <summary>
        /// If true, physical positions of destination connections and corresponding link control points
        /// will be considered fixed whencalculating a new link layout.
        /// When calculating the layout of a link, procedures will be called to set the
        /// positions of node connections (see DiagramLink.SetDestinationConnection)
        /// and of link control points (see DiagramLink.SetControlPoint)
        /// to their physical positions. The layout algorithm is expected to use these
        /// positions when calculating the new layout of the link.
        /// </summary>
        public virtual bool DestinationAnchored
        {
            // Defaults to false, so link layouts may move destination connections unless a
            // subclass overrides this.
            get { return false; }
        }

        /// <summary>
        /// Set true by FQQ when a run begins; IsModified exposes it.
        /// </summary>
        private bool isModified;
    }
}
