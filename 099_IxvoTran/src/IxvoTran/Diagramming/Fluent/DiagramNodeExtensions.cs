using System.Drawing;

namespace IxvoTran.Diagramming.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="DiagramNode"/>.
    /// </summary> 
    public static class DiagramNodeExtensions
    {
        /// <summary>
        /// Sets the <see cref="DiagramNode.HandlesStyle"/> property.
        /// </summary>
        public static DiagramNode HandlesStyle(this DiagramNode diagramNode, Diagramming.HandlesStyle value) 
        {
            // Unlike most helpers, this one returns DiagramNode rather than the generic T, so the
            // subclass type is lost from here on in the chain.
            diagramNode.HandlesStyle = value;
            return diagramNode;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramNode.IncomingLinks"/> property.
        /// </summary>
        public static T IncomingLinks<T>(this T diagramNode, DiagramLinkCollection value) where T : DiagramNode
        {
            // This replaces the whole link collection with the one passed in; it does not add to
            // the existing collection.
            diagramNode.IncomingLinks = value;
            return diagramNode;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramNode.OutgoingLinks"/> property.
        /// </summary>
        public static T OutgoingLinks<T>(this T diagramNode, DiagramLinkCollection value) 
            where T : DiagramNode
        {
            diagramNode.OutgoingLinks = value;
            return diagramNode;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramNode.AllowIncomingLinks"/> property.
        /// </summary>
        public static T AllowIncomingLinks<T>(this T diagramNode, bool value) 
            where T : DiagramNode
        {
            diagramNode.AllowIncomingLinks = value;
            return diagramNode;
        }
            
        /// <summary>
        /// Sets the <see cref="DiagramNode.AllowOutgoingLinks"/> property.
        /// </summary>
        public static T AllowOutgoingLinks<T>(this T diagramNode, bool value) 
            where T : DiagramNode
        {
            diagramNode.AllowOutgoingLinks = value;
            return diagramNode;
        }

        /// <summary>
        /// Sets the <see cref="DiagramNode.Expandable"/> property.
        /// </summary>
        public static T Expandable<T>(this T diagramNode, bool value) where T : DiagramNode
        {
            diagramNode.Expandable = value;
            return diagramNode;
        }

        /// <summary>
        /// Sets the <see cref="DiagramNode.Expanded"/> property.
        /// </summary>
        public static T Expanded<T>(this T diagramNode, bool value) where T : DiagramNode
        {
            // Expanded is assigned independently of Expandable; setting it does not change
            // Expandable.
            diagramNode.Expanded = value;
            return diagramNode;
        }

        /// <summary>
        /// Sets the <see cref="DiagramNode.Obstacle"/> property.
        /// </summary>
        public static T Obstacle<T>(this T diagramNode, bool value) where T : DiagramNode
        {
            diagramNode.Obstacle = value;
            return diagramNode;
        }        

        /// <summary>
        /// Sets the <see cref="DiagramNode.Bounds"/> property.
        /// </summary>
        public static T Bounds<T>(this T diagramNode, RectangleF value) where T : DiagramNode
        {
            // Bounds holds position and size together, e.g. new RectangleF(10, 10, 40, 30) puts
            // the node at (10,10) with a 40 by 30 size.
            diagramNode.Bounds = value;
            return diagramNode;
        }

        /// <summary>
        /// Sets the <see cref="DiagramNode.RotationAngle"/> property.
        /// </summary>
        public static T RotationAngle<T>(this T diagramNode, float value) where T : DiagramNode
        {
            diagramNode.RotationAngle = value;
            return diagramNode;
        }

        /// <summary>
        /// Sets the <see cref="DiagramNode.AnchorPattern"/> property.
        /// </summary>
        public static T AnchorPattern<T>(this T diagramNode, Diagramming.AnchorPattern value) 
            where T : DiagramNode
        {
            diagramNode.AnchorPattern = value;
            return diagramNode;
        }

        /// <summary>
        /// Sets the <see cref="DiagramNode.Constraints"/> property.
        /// </summary>
        public static T Constraints<T>(this T diagramNode, NodeConstraints value) where T : DiagramNode
        {
            diagramNode.Constraints = value;
            return diagramNode;
        }

        /// <summary>
        /// Sets the <see cref="DiagramNode.EnabledHandles"/> property.
        /// </summary>
        public static T EnabledHandles<T>(this T diagramNode, AdjustmentHandles value) where T : DiagramNode
        {
            diagramNode.EnabledHandles = value;
            return diagramNode;
        }
    }
}
