using IxvoTran.Drawing;
#if !MAUI
using IxvoTran.Geometry.Geometry2D;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A handle that can be used to modify a shape connection point or function parameter.
	/// </summary>
	public class ShapeAdjustmentHandle : AdjustmentHandle
	{
		/// <summary>
		/// Initializes a new instance of the ShapeAdjustmentHandle class.
		/// </summary>
		/// <param name="controlPoint">The control point being modified by the handle.</param>
		/// <param name="formulaParam">The formula parameter being modified by the handle.</param>
		public ShapeAdjustmentHandle(
			ShapeControlPoint controlPoint,
			ShapeFormulaParam formulaParam)
		{
			// Neither argument is checked, so either may be null. Callers must test both
			// properties to learn whether the handle drives a control point, a formula parameter
			// or both.
			this.ControlPoint = controlPoint;
			this.FormulaParam = formulaParam;
		}

		/// <summary>
		/// Gets the connection point being modified by the handle.
		/// </summary>
		public ShapeControlPoint ControlPoint
		{
			get { return controlPoint; }
			set { controlPoint = value; }
		}
		private ShapeControlPoint controlPoint = null;

		/// <summary>
		/// Gets the formula parameter being modified by the handle.
		/// </summary>
		public ShapeFormulaParam FormulaParam
		{
			get { return formulaParam; }
			set { formulaParam = value; }
		}
		private ShapeFormulaParam formulaParam = null;
	}

}
