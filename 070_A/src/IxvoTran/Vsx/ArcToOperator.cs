/*
 * Geometry operator for an arc segment. Clone copies its stored values onto a new instance bound
 * to the given evaluator. It is saved with type byte 1 and passes X, Y and A to the visitor.
 */
using System.IO;

namespace IxvoTran.Vsx
{
	internal class ArcToOperator : GeometryOperator
	{
		internal ArcToOperator(IFormulaEvaluator evaluator) : base(evaluator)
		{
		}

		internal override GeometryStorage Clone(IFormulaEvaluator evaluator)
		{
			ArcToOperator result = new ArcToOperator(evaluator);
			result.CopyFrom(this);
			return result;
		}

		internal override string GetGeometryType()
		{
			return "ArcTo";
		}

		internal override void SaveType(BinaryWriter writer)
		{
			writer.Write((byte)1);
		}

		internal override void Accept(GeometryVisitor geometryVisitor)
		{
			geometryVisitor.ArcTo(X, Y, A);
		}
	}
}
