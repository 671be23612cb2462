using Microsoft.Maui.Graphics;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// A graphical node displayed when the user drags outside a <see cref="Diagram" />
    /// with her mouse.
    /// </summary>
    /// <seealso cref="DiagramItem" />
    public class DraggedNode : DraggedItem
    {
        public DraggedNode(DiagramNode node, Size size, string label)
            : base(node, size, label)
        { }

#if XAMARIN
        // The Xamarin.Forms NodeListView's entries: the list that holds them (the UWP renderer
        // reads it back as Parent) and their icon size in the list's units.
        public DraggedNode(object parent, DiagramNode node, Xamarin.Forms.Size size, string label = "")
            : base(node, size.ToSizeF(), label)
        {
            Parent = parent;
        }

        /// <summary>
        /// Gets the list view the item is shown in.
        /// </summary>
        public object Parent { get; private set; }

        /// <summary>
        /// Gets the rectangle of the item's icon, at its size.
        /// </summary>
        public Xamarin.Forms.Rectangle Bounds
        {
            get { return new Xamarin.Forms.Rectangle(0, 0, Size.Width, Size.Height); }
        }
#endif

        /// <summary>
        /// Gets the node the item was created for.
        /// </summary>
        public DiagramNode Node
        {
            get { return (DiagramNode)Item; }
        }
    }

    /// <summary>
    /// A class which determines how a link appears when it is dragged outside
    /// the owner diagram.
    /// </summary>
    /// <seealso cref="DiagramNode" />
    public class DraggedLink : DraggedItem
    {
        private bool autoConnectLinks = false;
        private int autoConnectDistance;
        private double baseShapeSize;
        private double headShapeSize;
        private Shape baseShape;
        private Shape headShape;
        private IxvoTran.Drawing.Pen headPen;

        public DraggedLink(DiagramLink link, Size size, string label)
            : base(link, size, label)
        {
            // The link's end shapes and head pen are saved at construction, so RestoreState can
            // undo UpdateState later.
            SaveState();
        }

         private void SaveState()
        {
            this.BaseShape = Link.BaseShape;
            this.BaseShapeSize = Link.BaseShapeSize;
            this.HeadShape = Link.HeadShape;
            this.HeadShapeSize = Link.HeadShapeSize;
            this.HeadPen = Link.HeadPen;
        }

        /// <summary>
        /// Makes the link end (origin or destination, depending on the <paramref name="destination"/> argument)
        /// more visible, indicating it could be connected.
        /// </summary>
        /// <param name="destination">Specifies which point of the link is highlighted.</param>
        /// <seealso cref="RestoreState"/>
        public void UpdateState(bool destination = false)
        {
            if (destination)
            {
                // An existing head shape is enlarged to 1.5 times the saved size, not the current
                // size, so calling this again does not keep growing it.
                if (Link.HeadShape != null)
                    Link.HeadShapeSize = (float)(this.HeadShapeSize * 1.5);
                else
                    Link.HeadShape = Shape.FromId("Circle");
                Link.HeadPen = new IxvoTran.Drawing.Pen(Color.Green);
            }
            else
            {
                if (Link.BaseShape != null)
                    Link.BaseShapeSize = (float)(this.BaseShapeSize * 1.5);
                else
                    Link.BaseShape = Shape.FromId("Circle");

                // The head pen is changed for both ends; RestoreState always puts back the saved
                // head pen for the same reason.
                Link.HeadPen = new IxvoTran.Drawing.Pen(Color.Green);
            }
        }

        /// <summary>
        /// Restores the appearance of the link end after a <see cref="UpdateState"/> call.
        /// </summary>
        /// <param name="destination">Specifies which point of the link is restored.</param>
        /// <seealso cref="UpdateState"/>
        public void RestoreState(bool destination = false)
        {
            if (destination)
            {
                Link.HeadShape = this.HeadShape;
                Link.HeadShapeSize = (float)this.HeadShapeSize;
            }
            else
            {
                Link.BaseShape = this.BaseShape;
                Link.BaseShapeSize = (float)this.BaseShapeSize;
            }

            Link.HeadPen = this.HeadPen;
        }

        /// <summary>
        /// Connects the specified link to objects at its current position.
        /// </summary>
        /// <param name="link">The link to connect.</param>
        /// <param name="point">Determines the origin point of the link.</param>
        public void Connect(DiagramLink link, Point point)
        {
            bool origin = false;
            bool destination = false;
            Connect(link, point, true, ref origin, ref destination);
        }

        /// <summary>
        /// Finds nodes that overlap link origin and destination points.
        /// </summary>
        /// <param name="link">The link to position.</param>
        /// <param name="point">Determines the origin point of the link.</param>
        /// <param name="doConnect">If true the method also updates the link.</param>
        /// <param name="origin">Specifies whether the origin point overlaps a node.</param>
        /// <param name="destination">Specifies whether the destination point overlaps a node.</param>
        public void Connect(
            DiagramLink link,
            Point point,
            bool doConnect,
            ref bool origin,
            ref bool destination)
        {
            // point is an offset added to the link's current endpoints, which places the dragged
            // link at its drop location.
            Point oPoint = new Point(link.StartPoint.X +
                point.X, link.StartPoint.Y + point.Y);
            DiagramNode oNode = null;
            // With auto-connect off, no node is searched for and the end goes to the diagram's
            // Dummy node, so that end never counts as connected.
            if (this.AutoConnectLinks)
                oNode = Link.Parent.GetNodeAt(oPoint, this.AutoConnectDistance);

            if (oNode != null)
                origin = true;
            else
                oNode = Link.Parent.Dummy;
            // The connection point is created even when doConnect is false; in that case it is
            // only used to report and constrain the positions.
            ConnectionPoint oConnPoint = oNode.CreateConnectionPoint(link, oPoint, false);
            if (oConnPoint != null)
                oPoint = oConnPoint.ResolvePoint(oPoint, true, true);

            Point dPoint = new Point(link.EndPoint.X +
                point.X, link.EndPoint.Y + point.Y);
            DiagramNode dNode = null;
            if (this.AutoConnectLinks)
                dNode = Link.Parent.GetNodeAt(dPoint, this.AutoConnectDistance);

            if (dNode != null)
                destination = true;
            else
                dNode = Link.Parent.Dummy;
            ConnectionPoint dConnPoint = dNode.CreateConnectionPoint(link, dPoint, true);
            if (dConnPoint != null)
                dPoint = dConnPoint.ResolvePoint(dPoint, true, true);

            // The anchors are set before the points are assigned, and SaveEndRelative runs before
            // UpdateFromPoints, so the stored relative offsets match the new positions.
            if (doConnect)
            {
                link.ReplaceOriginConnection(oConnPoint);
                link.ReplaceDestinationConnection(dConnPoint);
                link.StartPoint = oPoint;
                link.EndPoint = dPoint;

                // to 'calibrate' the link
                oConnPoint.SaveEndRelative();
                // Both connection points are used without a null check here, so this branch
                // assumes CreateConnectionPoint returned a value for both ends.
                dConnPoint.SaveEndRelative();

                link.UpdateFromPoints();

            }
        }

        /// <summary>
        /// Gets the <see cref="Diagramming.DiagramLink"/> the item was created for.
        /// </summary>
        public DiagramLink Link
        {
            get { return (DiagramLink)Item; }
        }

        /// <summary>
        /// If this property value is true, origin and destination points will connect
        /// to underlying nodes they are dropped over.
        /// </summary>
        public bool AutoConnectLinks
        {
            get { return this.autoConnectLinks; }
            set { this.autoConnectLinks = value; }
        }

        /// <summary>
        /// A value, in screen pixels, that defines how far from any object a link point
        /// must be so that it is connected automatically to the object.
        /// </summary>
        public int AutoConnectDistance
        {
            get { return this.autoConnectDistance; }
            set { this.autoConnectDistance = value; }
        }

        public double BaseShapeSize
        {
            get { return baseShapeSize; }
            set { baseShapeSize = value; }
        }

        public double HeadShapeSize
        {
            get { return headShapeSize; }
            set { headShapeSize = value; }
        }

        public Shape BaseShape
        {
            get { return this.baseShape; }
            set { this.baseShape = value; }
        }

        public Shape HeadShape
        {
            get { return this.headShape; }
            set { this.headShape = value; }
        }

        public IxvoTran.Drawing.Pen HeadPen
        {
            get { return this.headPen; }
            set { this.headPen = value; }
        }
    }

    /// <summary>
    /// Provides arguments for <see cref="Diagram.NodeCreating"/> and <see cref="Diagram.NodeCreated"/> events.
    /// </summary>
    public class DiagramNodeEventArgs : System.EventArgs
    {
        private DiagramNode node;
        private int index;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramNodeEventArgs" /> class.
        /// </summary>
        /// <param name="node">The data used to populate the event data.</param>
        /// <param name="index">Index at which the node will be added to the <b>Nodes</b> collection.</param>
        public DiagramNodeEventArgs(DiagramNode node, int index)
        {
            this.node = node;
            this.index = index;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramNodeEventArgs" /> class.
        /// </summary>
        /// <param name="node">The data used to populate the event data.</param>
        public DiagramNodeEventArgs(DiagramNode node)
            : this(node, -1)
        { }

        /// <summary>
        /// Gets the node that the event relates to.
        /// </summary>
        public DiagramNode Node
        {
            get { return node; }
        }

        /// <summary>
        /// Gets or sets the index at which the node will be added to the <b>Nodes</b> collection.
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
    }
}
