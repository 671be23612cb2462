/*
 * Geometry operator for a straight segment to its X, Y point. CQ builds a copy bound to another
 * evaluator through WQ. ZQ names the operator "LineTo", TQ writes tag byte 5, and JQ forwards the
 * point to the visitor.
 */
using System.IO;
using IxvoTran.Vsx;

namespace A
{
	internal class LineToOperator : GeometryOperator
	{
		// Constructor
		internal LineToOperator(ExpressionEvaluator evaluator) : base(evaluator)
		{
		}

		// Methods

		internal override GeometryStorage CQ(ExpressionEvaluator evaluator)
		{
			LineToOperator result = new LineToOperator(evaluator);
			result.WQ(this);
			return result;
		}

		internal override string ZQ()
		{
			return "LineTo";
		}

		internal override void TQ(BinaryWriter writer)
		{
			writer.Write((byte)5);
		}

		internal override void JQ(GeometryVisitor visitor)
		{
			visitor.LineTo(X, Y);
		}
	}
}
