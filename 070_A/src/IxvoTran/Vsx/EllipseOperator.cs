/*
 * Geometry operator for an ellipse. Clone copies its stored values onto a new instance bound to
 * the given evaluator. It is saved with type byte 2 and hands X, Y, A, B, C and D to the visitor.
 */
using System.IO;

namespace IxvoTran.Vsx
{
	internal class EllipseOperator : GeometryOperator
	{
		internal EllipseOperator(IFormulaEvaluator evaluator) : base(evaluator)
		{
		}

		internal override GeometryStorage Clone(IFormulaEvaluator evaluator)
		{
			EllipseOperator result = new EllipseOperator(evaluator);
			result.CopyFrom(this);
			return result;
		}

		internal override string GetGeometryType()
		{
			return "Ellipse";
		}

		internal override void SaveType(BinaryWriter writer)
		{
			writer.Write((byte)2);
		}

		internal override void Accept(GeometryVisitor geometryVisitor)
		{
			geometryVisitor.Ellipse(X, Y, A, B, C, D);
		}
	}
}
