/*
 * Geometry operator for a move to X, Y. XE builds a new instance on the given evaluator and passes
 * this one to its IE. FE writes the single tag byte 5, and UE hands X and Y to the visitor's
 * MoveTo.
 */
using System.IO;

namespace IxvoTran.Vsx
{
    internal class MoveToOperator : GeometryOperator
    {
        internal MoveToOperator(
            IExpressionEvaluator evaluator)
            : base(evaluator)
        {
        }

        internal override GeometryStorage XE(IExpressionEvaluator evaluator)
        {
            MoveToOperator copy = new MoveToOperator(evaluator);
            copy.IE(this);
            return copy;
        }

        internal override string QE()
        {
            return UCM.U(1110);
        }

        internal override void FE(BinaryWriter writer)
        {
            writer.Write((byte)5);
        }

        internal override void UE(GeometryVisitor visitor)
        {
            visitor.MoveTo(X, Y);
        }
    }
}
