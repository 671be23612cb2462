using System.IO;
using IxvoTran.Vsx;

namespace A
{
	/// <summary>
	/// Line step. It writes tag byte 4 and replays as LineTo to its X and Y cells.
	/// </summary>
	internal class JFP : GeometryOperator
	{
		internal JFP(CFP evaluator)
			: base(evaluator)
		{ }

		internal override GeometryStorage RN(CFP evaluator)
		{
			JFP copy = new JFP(evaluator);
			copy.XN(this);
			return copy;
		}

		internal override string QN()
		{
			return ZAP.P(258);
		}

		internal override void IN(BinaryWriter writer)
		{
			writer.Write((byte)4);
		}

		internal override void LN(GeometryVisitor visitor)
		{
			visitor.LineTo(base.X, base.Y);
		}
	}
}
