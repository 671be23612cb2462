/*
 * Holds a shape node's formula parameters keyed by string, with separate dirty flags for its text
 * and its geometry.
 */
using System.Collections.Generic;

using IxvoTran.Diagramming;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming
{
	public class ShapeNodeState : DiagramNodeState
	{
		internal Dictionary<string, ShapeFormulaParam> FormulaParams;
		internal bool IsTextDirty;

		internal bool IsGeometryDirty;
	}
}
