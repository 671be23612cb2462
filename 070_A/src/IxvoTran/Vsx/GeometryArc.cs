/*
 * An arc step: it clones itself into another Evaluator by copying its state and passes X, Y and A
 * to the visitor's ArcTo.
 */
using System.IO;
using IxvoTran.Scripting.Expressions;

namespace IxvoTran.Vsx
{
	internal class GeometryArc :
		GeometryOperator
	{
		internal GeometryArc(Evaluator context)
			:
			base(context)
		{}

		internal override GeometryStorage CloneInContext(Evaluator context)
		{
			GeometryArc arc = new GeometryArc(context);
			arc.CopyFrom(this);
			return arc;
		}

		internal override string GetName()
		{
			return "A";
		}

		internal override void Save(BinaryWriter writer)
		{
			// Writes only the tag byte, no coordinates.
			writer.Write((byte)1);
		}

		internal override void Accept(GeometryVisitor visitor)
		{
			visitor.ArcTo(X, Y, A);
		}
	}
}
