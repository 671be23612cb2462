/*
 * A straight-line step: it clones itself into another Evaluator by copying its state and passes X
 * and Y to the visitor's LineTo.
 */
using System.IO;

namespace IxvoTran.Vsx
{
	internal class GeometryLine :
		GeometryOperator
	{
		internal GeometryLine(Evaluator context)
			:
			base(context)
		{}

		internal override GeometryStorage CloneInContext(Evaluator context)
		{
			GeometryLine l = new GeometryLine(context);
			l.CopyFrom(this);
			return l;
		}

		internal override string GetName()
		{
			return "L";
		}

		internal override void Save(BinaryWriter writer)
		{
			// Writes only the tag byte, no coordinates.
			writer.Write((byte)4);
		}

		internal override void Accept(GeometryVisitor visitor)
		{
			visitor.LineTo(X, Y);
		}
	}
}
