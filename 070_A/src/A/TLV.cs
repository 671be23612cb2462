/*
 * Ellipse geometry operator: it copies itself onto a new owner, takes its name from the string
 * table, writes type tag 2 and replays as an Ellipse call on the visitor.
 */
using IxvoTran.Vsx;
using System.IO;

namespace A
{
	internal class TLV : GeometryOperator
	{
		internal TLV(WLV owner) : base(owner)
		{
		}

		internal override GeometryStorage CQ(WLV owner)
		{
			TLV copy = new TLV(owner);
			copy.WQ(this);
			return copy;
		}

		internal override string ZQ()
		{
			return ELV.K(157);
		}

		internal override void TQ(BinaryWriter writer)
		{
			writer.Write((byte)2);
		}

		internal override void JQ(GeometryVisitor visitor)
		{
			visitor.Ellipse(X, Y, this.A, B, C, D);
		}
	}
}
