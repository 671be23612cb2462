/*
 * Defines the elliptical-arc-to path operator. It copies itself into a new instance for another
 * evaluator, writes its text code and one-byte tag, and passes A, B, X, Y, C and D, in that order,
 * to the visitor's EllipticalArcTo.
 */
namespace IxvoTran.Vsx.Internals
{
	using System.IO;

	using IxvoTran.Vsx;

	internal class EllipticalArcToOperator : GeometryOperator
	{
		internal EllipticalArcToOperator(ShapeEvaluator cont)
			: base(cont)
		{
		}

		internal override GeometryStorage GetEvaluated(ShapeEvaluator ctxt)
		{
			var evaluated = new EllipticalArcToOperator(ctxt);
			evaluated.ConfigureFromEx(this);
			return evaluated;
		}

		internal override string GetCode()
		{
			return "3;ellipticalarc";
		}

		internal override void WriteOperator(BinaryWriter writer)
		{
			writer.Write((byte)0x3);
		}

		internal override void WritePath(GeometryVisitor writer)
		{
			writer.EllipticalArcTo(this.A, B, X, Y, C, D);
		}
	}
}
