/*
 * Geometry operator for a polyline that ends at X, Y. Its intermediate coordinates come from
 * parsing the POLYLINETO(...) text of the StencilExpression in ARaw. The first successful JQ call
 * parses and scales the numbers and caches them in segments. Later calls reuse that cache until BQ
 * clears it.
 */
using System;
using System.Linq;
using System.IO;
using System.Globalization;
using IxvoTran.Vsx;

namespace A
{
	internal class PolyLineToOperator : GeometryOperator
	{
		// Fields

		private double[] segments;

		// Constructor
		internal PolyLineToOperator(ExpressionEvaluator evaluator) : base(evaluator)
		{
		}

		// Methods

		internal override GeometryStorage CQ(ExpressionEvaluator evaluator)
		{
			PolyLineToOperator result = new PolyLineToOperator(evaluator);
			result.WQ(this);
			return result;
		}

		internal override string ZQ()
		{
			return "PolylineTo";
		}

		internal override void TQ(BinaryWriter writer)
		{
			writer.Write((byte)6);
		}

		internal override void JQ(GeometryVisitor visitor)
		{
			// Parsing runs only while nothing is cached. On any failure, segments stays null, the
			// visitor is not called, and the next call parses again.
			if (segments == null)
			{
				object aRaw = ARaw;
				string expression = string.Empty;
				if (aRaw is StencilExpression)
				{
					expression = ((StencilExpression)aRaw).Expression;
				}
				if (string.IsNullOrEmpty(expression))
				{
					return;
				}
				if (!expression.StartsWith("POLYLINETO(", StringComparison.InvariantCultureIgnoreCase))
				{
					return;
				}
				// Substring drops the 11-character prefix and the last character, so
				// "POLYLINETO(0,1,2,3,4,5)" yields the parts 0,1,2,3,4,5. The first two parts are
				// unit flags and the rest are coordinates.
				string[] parts = expression.Substring(11, expression.Length - 12).Split(new char[]
				{
					','
				}, StringSplitOptions.RemoveEmptyEntries);
				CultureInfo invariantCulture = CultureInfo.InvariantCulture;
				segments = new double[parts.Length - 2];
				for (int i = 0; i < parts.Length - 2; i++)
				{
					double number;
					if (!double.TryParse(parts[i + 2], NumberStyles.Any, invariantCulture, out number))
					{
						segments = null;
						return;
					}
					segments[i] = number;
				}
				// At least three coordinates are required.
				if (segments.Length <= 2)
				{
					segments = null;
					return;
				}
				int xUnits;
				int yUnits;
				if (!int.TryParse(parts[0], NumberStyles.Any, invariantCulture, out xUnits) || !int.TryParse(parts[1], NumberStyles.Any, invariantCulture, out yUnits))
				{
					segments = null;
					return;
				}
				// Scaling applies only when a flag is 0, and then to each axis whose flag is not
				// 1. For example, flags 0,1 with PageScale 2 turn 2,3,4,5 into 4,3,8,5, because
				// even indices are x and odd indices are y.
				if (xUnits == 0 || yUnits == 0)
				{
					double pageScale = Convert.ToDouble(Evaluator.Context.EvaluateIdentifier("PageScale"), CultureInfo.InvariantCulture);
					double pageScaleY = Convert.ToDouble(Evaluator.Context.EvaluateIdentifier("PageScaleY"), CultureInfo.InvariantCulture);
					double scaleX = pageScale;
					if (xUnits == 1)
					{
						scaleX = 1.0;
					}
					double scaleY = pageScaleY;
					if (yUnits == 1)
					{
						scaleY = 1.0;
					}
					for (int j = 0; j < segments.Length; j++)
					{
						if (j % 2 == 0)
						{
							segments[j] *= scaleX;
						}
						else
						{
							segments[j] *= scaleY;
						}
					}
				}
			}
			// This line is reached only with a filled cache, because every failed parse returns
			// above.
			visitor.PolylineTo(X, Y, segments);
		}

		/// <summary>
		/// Clearing the cache makes the next JQ call reparse the expression and reread the page
		/// scales.
		/// </summary>
		internal override void BQ()
		{
			base.BQ();
			segments = null;
		}
	}
}
