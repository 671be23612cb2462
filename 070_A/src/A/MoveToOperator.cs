/*
 * Geometry operator for a move: RN makes a new instance on the given evaluator and passes this one
 * to XN, IN writes only a tag byte, and LN passes X and Y to the visitor's MoveTo.
 */
using IxvoTran.Vsx;
using System.IO;
namespace A
{
	internal class MoveToOperator : GeometryOperator
	{
		internal MoveToOperator(IEvaluator evaluator) : base(evaluator)
		{
		}
		internal override GeometryStorage RN(IEvaluator evaluator)
		{
			MoveToOperator copy = new MoveToOperator(evaluator);
			copy.XN(this);
			return copy;
		}
		internal override string QN()
		{
			return "MoveTo";
		}
		internal override void IN(BinaryWriter writer)
		{
			writer.Write((byte)5);
		}
		internal override void LN(GeometryVisitor visitor)
		{
			visitor.MoveTo(X, Y);
		}
	}
}
