/*
 * A move step: it clones itself into another Evaluator by copying its state and passes X and Y to
 * the visitor's MoveTo.
 */
using System.IO;

namespace IxvoTran.Vsx
{
	internal class GeometryMove :
		GeometryOperator
	{
		internal GeometryMove(Evaluator context)
			:
			base(context)
		{}

		internal override GeometryStorage CloneInContext(Evaluator context)
		{
			GeometryMove m = new GeometryMove(context);
			m.CopyFrom(this);
			return m;
		}

		internal override string GetName()
		{
			return "M";
		}

		internal override void Save(BinaryWriter writer)
		{
			// Writes only the tag byte, no coordinates.
			writer.Write((byte)5);
		}

		internal override void Accept(GeometryVisitor visitor)
		{
			visitor.MoveTo(X, Y);
		}
	}
}
