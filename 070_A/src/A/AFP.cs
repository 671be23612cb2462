using System.IO;
using IxvoTran.Vsx;

namespace A
{
	/// <summary>
	/// Ellipse drawing step. It writes tag byte 2 and replays as Ellipse from X, Y and cells A to
	/// D.
	/// </summary>
	internal class AFP : GeometryOperator
	{
		internal AFP(CFP evaluator)
			: base(evaluator)
		{ }

		internal override GeometryStorage RN(CFP evaluator)
		{
			AFP copy = new AFP(evaluator);
			copy.XN(this);
			return copy;
		}

		internal override string QN()
		{
			return ZAP.P(157);
		}

		internal override void IN(BinaryWriter writer)
		{
			writer.Write((byte)2);
		}

		internal override void LN(GeometryVisitor visitor)
		{
			visitor.Ellipse(base.X, base.Y, A, B, C, D);
		}
	}
}
