using System.IO;
using IxvoTran.Vsx;

namespace A
{
	/// <summary>
	/// Elliptical arc step. It writes tag byte 3 and passes A and B before X and Y, then C and D.
	/// </summary>
	internal class BFP : GeometryOperator
	{
		internal BFP(CFP evaluator)
			: base(evaluator)
		{ }

		internal override GeometryStorage RN(CFP evaluator)
		{
			BFP copy = new BFP(evaluator);
			copy.XN(this);
			return copy;
		}

		internal override string QN()
		{
			return ZAP.P(172);
		}

		internal override void IN(BinaryWriter writer)
		{
			writer.Write((byte)3);
		}

		internal override void LN(GeometryVisitor visitor)
		{
			visitor.EllipticalArcTo(A, B, base.X, base.Y, C, D);
		}
	}
}
