/*
 * Geometry operator whose intermediate points come from a KFM expression in ARaw. On its first
 * call UE parses those points, scales them by context values when the flags ask for it, caches
 * them, and passes X, Y and the points to the visitor's PolylineTo. CE clears the cache so that
 * the next UE parses again. XE works as in the move operator, and FE writes tag byte 6.
 */
using System;
using System.IO;
using System.Globalization;

namespace IxvoTran.Vsx
{
    internal class PolylineToOperator : GeometryOperator
    {
        /// <summary>
        /// Cached flat array of alternating x and y values; it stays null until a parse succeeds.
        /// </summary>
        private double[] points;

        internal PolylineToOperator(
            IExpressionEvaluator evaluator)
            : base(evaluator)
        {
        }

        internal override GeometryStorage XE(IExpressionEvaluator evaluator)
        {
            PolylineToOperator copy = new PolylineToOperator(evaluator);
            copy.IE(this);
            return copy;
        }

        internal override string QE()
        {
            return UCM.U(1136);
        }

        internal override void FE(BinaryWriter writer)
        {
            writer.Write((byte)6);
        }

        internal override void UE(GeometryVisitor visitor)
        {
            // Each rejection below returns without caching and without calling the visitor, so a
            // later call tries again.
            if (points == null)
            {
                object aRaw = ARaw;
                string text = string.Empty;
                if (aRaw is KFM)
                {
                    text = ((KFM)aRaw).Expression;
                }
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }
                if (!text.StartsWith(UCM.U(1448), StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
                // Skips the first nine characters and drops the last one, then splits the rest on
                // commas. The first two entries are per-axis flags and the rest are numbers.
                string arguments = text.Substring(9, text.Length - 10);
                string[] array = arguments.Split(new char[]
			{
				','
			}, StringSplitOptions.RemoveEmptyEntries);
                CultureInfo invariantCulture = CultureInfo.InvariantCulture;
                double[] parsed = new double[array.Length - 2];
                for (int i = 0; i < array.Length - 2; i++)
                {
                    double value;
                    if (!double.TryParse(array[i + 2], NumberStyles.Any, invariantCulture, out value))
                    {
                        return;
                    }
                    parsed[i] = value;
                }
                // At least three numbers are required; with two or fewer, nothing reaches the
                // visitor.
                if (parsed.Length <= 2)
                {
                    return;
                }
                int xType;
                int yType;
                if (!int.TryParse(array[0], NumberStyles.Any, invariantCulture, out xType) || !int.TryParse(array[1], NumberStyles.Any, invariantCulture, out yType))
                {
                    return;
                }
                // Scaling applies when either flag is 0, and an axis whose flag is 1 keeps a scale
                // of 1. Example: flags 0,1, values 0.5,0.25,1,1 and a context x scale of 2 give
                // 1,0.25,2,1.
                if (xType == 0 || yType == 0)
                {
                    double xScale = Convert.ToDouble(base.Evaluator.Context.EvaluateIdentifier(UCM.U(1467)), CultureInfo.InvariantCulture);
                    double yScale = Convert.ToDouble(base.Evaluator.Context.EvaluateIdentifier(UCM.U(1478)), CultureInfo.InvariantCulture);
                    if (xType == 1)
                    {
                        xScale = 1.0;
                    }
                    if (yType == 1)
                    {
                        yScale = 1.0;
                    }
                    for (int j = 0; j < parsed.Length; j++)
                    {
                        if (j % 2 == 0)
                        {
                            parsed[j] *= xScale;
                        }
                        else
                        {
                            parsed[j] *= yScale;
                        }
                    }
                }
                this.points = parsed;
            }
            visitor.PolylineTo(X, Y, points);
        }

        internal override void CE()
        {
            // Clearing the cache makes the next UE parse ARaw again.
            base.CE();
            points = null;
        }
    }
}
