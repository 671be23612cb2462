/*
 * Geometry operator that moves the current point without drawing. Clone copies its stored values
 * onto a new instance bound to the given evaluator. It is saved with type byte 5 and passes X, Y
 * to the visitor.
 */
using System.IO;

namespace IxvoTran.Vsx
{
	internal class MoveToOperator : GeometryOperator
	{
		internal MoveToOperator(IFormulaEvaluator evaluator) : base(evaluator)
		{
		}

		internal override GeometryStorage Clone(IFormulaEvaluator evaluator)
		{
			MoveToOperator result = new MoveToOperator(evaluator);
			result.CopyFrom(this);
			return result;
		}

		internal override string GetGeometryType()
		{
			return "MoveTo";
		}

		internal override void SaveType(BinaryWriter writer)
		{
			writer.Write((byte)5);
		}

		internal override void Accept(GeometryVisitor geometryVisitor)
		{
			geometryVisitor.MoveTo(X, Y);
		}
	}
}
