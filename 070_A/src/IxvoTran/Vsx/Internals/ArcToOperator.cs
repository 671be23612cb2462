/*
 * Defines the arc-to path operator. GetEvaluated copies this operator's settings into a new
 * instance bound to another evaluator. The other members write the operator's text code and its
 * one-byte tag, and pass X, Y and A to the visitor's ArcTo.
 */
namespace IxvoTran.Vsx.Internals
{
	using System.IO;

	using IxvoTran.Vsx;

	internal class ArcToOperator : GeometryOperator
	{
		internal ArcToOperator(ShapeEvaluator cont)
			: base(cont)
		{
		}

		internal override GeometryStorage GetEvaluated(ShapeEvaluator ctxt)
		{
			var evaluated = new ArcToOperator(ctxt);
			evaluated.ConfigureFromEx(this);
			return evaluated;
		}

		internal override string GetCode()
		{
			return "1;arc";
		}

		internal override void WriteOperator(BinaryWriter writer)
		{
			writer.Write((byte)0x1);
		}

		internal override void WritePath(GeometryVisitor writer)
		{
			writer.ArcTo(this.X, this.Y, this.A);
		}
	}
}
