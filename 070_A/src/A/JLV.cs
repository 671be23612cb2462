/*
 * Elliptical-arc geometry operator: it copies itself onto a new owner, takes its name from the
 * string table, writes type tag 3 and replays itself through the visitor.
 */
using IxvoTran.Vsx;
using System.IO;

namespace A
{
	internal class JLV : GeometryOperator
	{
		internal JLV(WLV owner) : base(owner)
		{
		}

		internal override GeometryStorage CQ(WLV owner)
		{
			JLV copy = new JLV(owner);
			copy.WQ(this);
			return copy;
		}

		internal override string ZQ()
		{
			return ELV.K(172);
		}

		internal override void TQ(BinaryWriter writer)
		{
			writer.Write((byte)3);
		}

		internal override void JQ(GeometryVisitor visitor)
		{
			visitor.EllipticalArcTo(this.A, B, X, Y, C, D);
		}
	}
}
