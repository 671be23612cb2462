/*
 * Geometry operator for a polyline segment, saved with type byte 6. On Accept it parses the point
 * list from the text of its A formula, scales relative coordinates by the shape's Width and
 * Height, caches the array and passes X, Y and the array to the visitor. Invalidate clears the
 * cache so the next Accept reparses.
 */
using System;
using System.Globalization;
using System.IO;

namespace IxvoTran.Vsx
{
	internal class PolylineToOperator : GeometryOperator
	{
		/// <summary>
		/// Cached parsed coordinates as alternating x, y values; null means "not parsed yet".
		/// </summary>
		private double[] coordinates;

		internal PolylineToOperator(IFormulaEvaluator evaluator) : base(evaluator)
		{
		}

		internal override GeometryStorage Clone(IFormulaEvaluator evaluator)
		{
			PolylineToOperator result = new PolylineToOperator(evaluator);
			result.CopyFrom(this);
			return result;
		}

		internal override string GetGeometryType()
		{
			return "PolylineTo";
		}

		internal override void SaveType(BinaryWriter writer)
		{
			writer.Write((byte)6);
		}

		internal override void Accept(GeometryVisitor geometryVisitor)
		{
			if (coordinates == null)
			{
				var value = ARaw;
				string formula = string.Empty;
				if (value is Formula)
				{
					formula = ((Formula)value).Expression;
				}
				if (string.IsNullOrEmpty(formula))
				{
					// Without a polyline formula in A, the visitor is not called at all.
					return;
				}
				if (!formula.StartsWith("polyline(", StringComparison.InvariantCultureIgnoreCase))
				{
					return;
				}
				// Strips the 9-character "polyline(" prefix and the final character:
				// "polyline(0,0,0.5,1)" becomes "0,0,0.5,1".
				string str = formula.Substring(9, formula.Length - 10);
				string[] parameters = str.Split(new char[]
				{
					','
				}, StringSplitOptions.RemoveEmptyEntries);
				CultureInfo invariant = CultureInfo.InvariantCulture;
				// The first two parameters are the x and y relative flags; only the rest are
				// coordinates.
				coordinates = new double[parameters.Length - 2];
				for (int i = 0; i < parameters.Length - 2; i++)
				{
					double num;
					if (!double.TryParse(parameters[i + 2], NumberStyles.Any, invariant, out num))
					{
						coordinates = null;
						return;
					}
					coordinates[i] = num;
				}
				// One point or fewer is not drawn and is not cached, so each Accept parses again.
				if (coordinates.Length <= 2)
				{
					coordinates = null;
					return;
				}

				int xRelative, yRelative;
				if (!int.TryParse(parameters[0], NumberStyles.Any, invariant, out xRelative) ||
					!int.TryParse(parameters[1], NumberStyles.Any, invariant, out yRelative)) {
					coordinates = null;
					return;
				}
				// A flag of 0 scales that axis by the shape's Width or Height, and a flag of 1
				// keeps factor 1. With flags 1,0, x is unchanged and y is multiplied by Height.
				if (xRelative == 0 || yRelative == 0)
				{
					double width = Convert.ToDouble(Evaluator.Context.EvaluateIdentifier("Width"),
						CultureInfo.InvariantCulture);
					double height = Convert.ToDouble(Evaluator.Context.EvaluateIdentifier("Height"),
						CultureInfo.InvariantCulture);
					if (xRelative == 1)
						width = 1;
					if (yRelative == 1)
						height = 1;

					for (int i = 0; i < coordinates.Length; ++i)
					{
						// Even indices are x values and odd indices are y values.
						if (i % 2 == 0)
							coordinates[i] *= width;
						else
							coordinates[i] *= height;
					}
				}
			}
			geometryVisitor.PolylineTo(X, Y, coordinates);
		}

		internal override void Invalidate()
		{
			base.Invalidate();
			coordinates = null;
		}
	}
}
