/*
 * Sends a polyline segment to a geometry visitor, taking its points from a POLYLINE formula held
 * in ARaw. LN parses the formula once and caches the coordinates, and HN clears that cache so the
 * next LN parses again. When either leading flag is zero, the coordinates are scaled by theme
 * values read through the evaluator's context.
 */
using IxvoTran.Vsx;
using System;
using System.Globalization;
using System.IO;
namespace A
{
	internal class PolylineToOperator : GeometryOperator
	{
		private double[] points;
		internal PolylineToOperator(IEvaluator evaluator) : base(evaluator)
		{
		}
		internal override GeometryStorage RN(IEvaluator evaluator)
		{
			PolylineToOperator copy = new PolylineToOperator(evaluator);
			copy.XN(this);
			return copy;
		}
		internal override string QN()
		{
			return "PolyLineTo";
		}
		internal override void IN(BinaryWriter writer)
		{
			writer.Write((byte)6);
		}
		internal override void LN(GeometryVisitor visitor)
		{
			// Any unparsable form leaves points null and returns before the visitor is called, so
			// nothing is drawn and the next call tries again.
			if (points == null)
			{
				object aRaw = ARaw;
				string text = string.Empty;
				if (aRaw is KFP)
				{
					text = ((KFP)aRaw).Expression;
				}
				if (string.IsNullOrEmpty(text))
				{
					return;
				}
				if (!text.StartsWith("POLYLINE", StringComparison.InvariantCultureIgnoreCase))
				{
					return;
				}
				// Skips the first nine characters (POLYLINE plus one more) and the last one, then
				// splits on commas. For example, POLYLINE(0,1,0.5,0.25,1,1) yields two flags
				// followed by four coordinates.
				string[] array = text.Substring(9, text.Length - 10).Split(new char[]
				{
					','
				}, StringSplitOptions.RemoveEmptyEntries);
				CultureInfo invariantCulture = CultureInfo.InvariantCulture;
				if (array.Length < 2)
				{
					return;
				}
				this.points = new double[array.Length - 2];
				for (int i = 0; i < array.Length - 2; i++)
				{
					double value;
					if (!double.TryParse(array[i + 2], NumberStyles.Any, invariantCulture, out value))
					{
						this.points = null;
						return;
					}
					this.points[i] = value;
				}
				// At least three coordinates are required, so a single x,y pair is rejected.
				if (this.points.Length <= 2)
				{
					this.points = null;
					return;
				}
				int num;
				int num2;
				if (!int.TryParse(array[0], NumberStyles.Any, invariantCulture, out num) || !int.TryParse(array[1], NumberStyles.Any, invariantCulture, out num2))
				{
					this.points = null;
					return;
				}
				if (num == 0 || num2 == 0)
				{
					double num3 = Convert.ToDouble(Evaluator.Context.EvaluateIdentifier("_THEMEVAL(1)"), CultureInfo.InvariantCulture);
					double num4 = Convert.ToDouble(Evaluator.Context.EvaluateIdentifier("_THEMEVAL(2)"), CultureInfo.InvariantCulture);
					// Only a flag of exactly 1 turns scaling off on its axis. With flags 0 and 1,
					// the x values at even indices are multiplied by the first theme value and the
					// y values at odd indices are kept.
					if (num == 1)
					{
						num3 = 1.0;
					}
					if (num2 == 1)
					{
						num4 = 1.0;
					}
					for (int j = 0; j < this.points.Length; j++)
					{
						if (j % 2 == 0)
						{
							this.points[j] *= num3;
						}
						else
						{
							this.points[j] *= num4;
						}
					}
				}
			}
			visitor.PolylineTo(X, Y, this.points);
		}
		internal override void HN()
		{
			base.HN();
			this.points = null;
		}
	}
}
