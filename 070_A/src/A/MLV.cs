/*
 * Line geometry operator: it copies itself onto a new owner, takes its name from the string table,
 * writes type tag 4 and replays as LineTo(X, Y).
 */
using IxvoTran.Vsx;
using System.IO;

namespace A
{
	internal class MLV : GeometryOperator
	{
		internal MLV(WLV owner) : base(owner)
		{
		}

		internal override GeometryStorage CQ(WLV owner)
		{
			MLV copy = new MLV(owner);
			copy.WQ(this);
			return copy;
		}

		internal override string ZQ()
		{
			return ELV.K(258);
		}

		internal override void TQ(BinaryWriter writer)
		{
			writer.Write((byte)4);
		}

		internal override void JQ(GeometryVisitor visitor)
		{
			visitor.LineTo(X, Y);
		}
	}
}
