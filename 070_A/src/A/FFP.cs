using System.IO;
using IxvoTran.Vsx;

namespace A
{
	/// <summary>
	/// Arc drawing step. It writes tag byte 1 and replays as ArcTo using its X, Y and A cells.
	/// </summary>
	internal class FFP : GeometryOperator
	{
		internal FFP(CFP evaluator)
			: base(evaluator)
		{ }

		/// <summary>
		/// The copy is bound to the given evaluator, and XN is passed this instance.
		/// </summary>
		internal override GeometryStorage RN(CFP evaluator)
		{
			FFP copy = new FFP(evaluator);
			copy.XN(this);
			return copy;
		}

		internal override string QN()
		{
			return ZAP.P(118);
		}

		internal override void IN(BinaryWriter writer)
		{
			writer.Write((byte)1);
		}

		internal override void LN(GeometryVisitor visitor)
		{
			visitor.ArcTo(base.X, base.Y, A);
		}
	}
}
