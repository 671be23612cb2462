/*
 * A polyline step whose offsets are parsed lazily from a POLYLINE(...) expression held in ARaw,
 * optionally scaled, cached, and then handed with X and Y to the visitor's PolylineTo.
 */
using System;
using System.IO;
using System.Globalization;

namespace IxvoTran.Vsx
{
	internal class GeometryPolyline :
		GeometryOperator
	{
		/// <summary>
		/// Parsed offsets, null until Accept succeeds; InvalidateCache clears them so the next
		/// Accept parses again.
		/// </summary>
		double[] offsets = null;


		internal GeometryPolyline(Evaluator context)
			:
			base(context)
		{}

		internal override GeometryStorage CloneInContext(Evaluator context)
		{
			GeometryPolyline p = new GeometryPolyline(context);
			p.CopyFrom(this);
			return p;
		}

		internal override string GetName()
		{
			return "P";
		}

		internal override void Save(BinaryWriter writer)
		{
			writer.Write((byte)6);
		}

		internal override void Accept(GeometryVisitor visitor)
		{
			// Any parse failure returns before PolylineTo and leaves offsets null, so the next
			// Accept tries again.
			if (offsets == null)
			{
				object obj = ARaw;
				string arexp = String.Empty;
				if (obj is SerializableEvalResult)
					arexp = ((SerializableEvalResult)obj).Expression;

				if (string.IsNullOrEmpty(arexp))
					return;

				if (!arexp.StartsWith("POLYLINE(", StringComparison.InvariantCultureIgnoreCase))
					return;

				// Drops the 9-character prefix and the last character: "POLYLINE(0,0,1,2,3,4)"
				// gives six fields, two scale flags followed by offsets [1,2,3,4].
				string subStr = arexp.Substring(9, arexp.Length - 10);
				string[] array = subStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

				CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
				if (array.Length < 2)
					return;

				offsets = new double[array.Length - 2];
				for (int i = 0; i < array.Length - 2; i++)
				{
					double val;

					if (!double.TryParse(array[i + 2], NumberStyles.Any, ci, out val))
					{
						offsets = null;
						return;
					}

					offsets[i] = val;
				}

				// At least three offsets are required.
				if (offsets.Length <= 2)
				{
					offsets = null;
					return;
				}

				int scaleX;
				int scaleY;

				if (
					!int.TryParse(array[0], NumberStyles.Any, ci, out scaleX) ||
					!int.TryParse(array[1], NumberStyles.Any, ci, out scaleY))
				{
					offsets = null;
					return;
				}

				// A flag of 0 scales even-index offsets by scale-x and odd-index offsets by
				// scale-y; within this branch a flag of 1 keeps that axis at factor 1.
				if ((scaleX == 0) || (scaleY == 0))
				{
					double scaleXValue = Convert.ToDouble(
						Evaluator.Context.EvaluateIdentifier("scale-x"),
						CultureInfo.InvariantCulture);
					double scaleYValue = Convert.ToDouble(
						Evaluator.Context.EvaluateIdentifier("scale-y"),
						CultureInfo.InvariantCulture);

					if (scaleX == 1) scaleXValue = 1;
					if (scaleY == 1) scaleYValue = 1;

					for (int j = 0; j < offsets.Length; j++)
						if (j % 2 == 0)
							offsets[j] = offsets[j] * scaleXValue;
						else
							offsets[j] = offsets[j] * scaleYValue;
				}
			}

			visitor.PolylineTo(X, Y, offsets);
		}

		internal override void InvalidateCache()
		{
			base.InvalidateCache();
			offsets = null;
		}
	}
}
