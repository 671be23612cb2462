/*
 * Elliptical-arc geometry operator. VC copies it through LC for a new evaluator, QC returns its
 * stored name, EC writes type byte 3, and TC passes six values to the visitor.
 */
using IxvoTran.Vsx;
using System.IO;

namespace A
{
	/// <summary>
	/// Геометричен оператор, който изчертава елиптична дъга.
	/// </summary>
	internal class WES : GeometryOperator
	{
		internal WES(YES evaluator) : base(evaluator)
		{
		}

		internal override GeometryStorage VC(YES evaluator)
		{
			var selg = new WES(evaluator);
			selg.LC(this);

			return selg;
		}

		internal override string QC()
		{
			return SDS.V(1214);
		}

		internal override void EC(BinaryWriter writer)
		{
			writer.Write((byte)3);
		}

		internal override void TC(GeometryVisitor visitor)
		{
			visitor.EllipticalArcTo(A, B, X, Y, C, D);
		}
	}
}
