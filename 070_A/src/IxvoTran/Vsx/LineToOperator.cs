/*
 * Geometry operator for a straight line segment. Clone copies its stored values onto a new
 * instance bound to the given evaluator. It is saved with type byte 4 and passes the end point X,
 * Y to the visitor.
 */
using System.IO;

namespace IxvoTran.Vsx
{
	internal class LineToOperator : GeometryOperator
	{
		internal LineToOperator(IFormulaEvaluator evaluator) : base(evaluator)
		{
		}

		internal override GeometryStorage Clone(IFormulaEvaluator evaluator)
		{
			LineToOperator result = new LineToOperator(evaluator);
			result.CopyFrom(this);
			return result;
		}

		internal override string GetGeometryType()
		{
			return "LineTo";
		}

		internal override void SaveType(BinaryWriter writer)
		{
			writer.Write((byte)4);
		}

		internal override void Accept(GeometryVisitor geometryVisitor)
		{
			geometryVisitor.LineTo(X, Y);
		}
	}
}
