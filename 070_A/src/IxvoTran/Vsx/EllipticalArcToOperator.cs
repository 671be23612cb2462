/*
 * Geometry operator for an elliptical arc segment. Clone copies its stored values onto a new
 * instance bound to the given evaluator. It is saved with type byte 3, and the visitor receives A
 * and B ahead of X and Y, followed by C and D.
 */
using System.IO;

namespace IxvoTran.Vsx
{
	internal class EllipticalArcToOperator : GeometryOperator
	{
		internal EllipticalArcToOperator(IFormulaEvaluator evaluator) : base(evaluator)
		{
		}

		internal override GeometryStorage Clone(IFormulaEvaluator evaluator)
		{
			EllipticalArcToOperator result = new EllipticalArcToOperator(evaluator);
			result.CopyFrom(this);
			return result;
		}

		internal override string GetGeometryType()
		{
			return "EllipticalArcTo";
		}

		internal override void SaveType(BinaryWriter writer)
		{
			writer.Write((byte)3);
		}

		internal override void Accept(GeometryVisitor geometryVisitor)
		{
			geometryVisitor.EllipticalArcTo(A, B, X, Y, C, D);
		}
	}
}
