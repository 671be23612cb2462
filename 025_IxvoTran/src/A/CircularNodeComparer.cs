using System;
using System.Collections.Generic;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Graphs;
using IxvoTran.Geometry2D;

namespace A
{
    /// <summary>
    /// Implements a comparer that orders nodes clockwise around a center.
    /// </summary>
    class CircularNodeComparer : IComparer<JK>
    {
        private Set<JK> nodes;
        private JK edge;
        private System.Windows.Point center;

        /// <summary>
        /// Creates a new CircularNodeComparer instance.
        /// </summary>
        /// <param name="nodes">The nodes whose edges will be compared.</param>
        /// <param name="edge">The comparison edge.</param>
        public CircularNodeComparer(Set<JK> nodes, JK edge)
        {
            this.nodes = nodes;
            this.edge = edge;

            // The pivot starts at the first point of the comparison edge and is then pulled along
            // its first segment toward Points[1].
            center = edge.Points[0];

            double angle = 0, radius = 0;
            IxvoTran.Geometry2D.Convert.CartesianToPolar(
                edge.Points[1], center, ref angle, ref radius);

            // The new distance is measured from Points[1]: a 60-unit segment gives max(20, 50) =
            // 50, so the pivot sits 10 units in from Points[0]; a 12-unit segment gives max(4, 2)
            // = 4.
            radius = Math.Max(radius / 3, radius - 10);
            center = IxvoTran.Geometry2D.Convert.PolarToCartesian(edge.Points[1], angle, radius);
        }

        /// <summary>
        /// Compares two edges nodes around center.
        /// </summary>
        /// <param name="a">The first edge to compare.</param>
        /// <param name="b">The second edge to compare.</param>
        public int Compare(JK a, JK b)
        {
            // Edges in the set are measured at their last point and the rest at their first point,
            // so each edge is placed by its far end from the set.
            bool cf = nodes.Contains(a); //leaving
            bool bf = nodes.Contains(b);

            System.Windows.Point pt1 = cf ? a.Points[a.Points.Count - 1] : a.Points[0];
            System.Windows.Point pt2 = bf ? b.Points[b.Points.Count - 1] : b.Points[0];

            //compute angles between center and each node
            double phi1 = 0, phi2 = 0;
            // Only the angles are used; the distance is written twice and discarded.
            double rho = 0;
            IxvoTran.Geometry2D.Convert.CartesianToPolar(
                center, pt1, ref phi1, ref rho);
            IxvoTran.Geometry2D.Convert.CartesianToPolar(
                center, pt2, ref phi2, ref rho);

            //normalize angles in [0...360]
            while(phi1 < 0) phi1 += 360;
            while(phi2 < 0) phi2 += 360;
            // The loops above leave angles non-negative; the modulo folds values of 360 or more
            // back into [0, 360).
            phi1 %= 360;
            phi2 %= 360;

            // Handles pairs that straddle 0 degrees: 350 against 10 becomes 350 against 370, so
            // the small angle sorts after the large one.
            if(phi1 > 270 && phi2 < 90)
                phi2 += 360;
            if(phi2 > 270 && phi1 < 90)
                phi1 += 360;

            return phi1.CompareTo(phi2);
        }
    }
}
