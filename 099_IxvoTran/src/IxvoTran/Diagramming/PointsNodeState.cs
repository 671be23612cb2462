/*
 * Adds a list of points to DiagramNodeState; it holds data only, with no logic.
 */
using System.Drawing;
using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	internal class PointsNodeState : DiagramNodeState
	{
		internal List<PointF> Points;
	}
}
