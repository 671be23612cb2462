/*
 * Arc geometry operator: it copies itself onto a new owner, takes its name from the string table,
 * writes type tag 1 and replays as ArcTo(X, Y, A).
 */
using IxvoTran.Vsx;
using System.IO;

namespace A
{
	internal class ZLV : GeometryOperator
	{
		internal ZLV(WLV owner) : base(owner)
		{
		}

		internal override GeometryStorage CQ(WLV owner)
		{
			ZLV copy = new ZLV(owner);
			copy.WQ(this);
			return copy;
		}

		internal override string ZQ()
		{
			return ELV.K(118);
		}

		internal override void TQ(BinaryWriter writer)
		{
			writer.Write((byte)1);
		}

		internal override void JQ(GeometryVisitor visitor)
		{
			visitor.ArcTo(X, Y, this.A);
		}
	}
}
