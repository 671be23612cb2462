/*
 * Holds a link's control points and its cascade starting orientation.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
    internal class LinkSegmentsState
    {
        public PointCollection ControlPoints;
        public bool CascadeStartHorizontal;
    }
}
