/*
 * Holds a formula's expression text and, when loaded from XML, the value stored with it. On first
 * use the text is rewritten to the compiler's comparison syntax and compiled once. GetValue
 * evaluates it and caches the result until Invalidate clears it. A missing compile, an exception,
 * a null result or NaN makes it fall back to the stored number. The nested MyContext binds
 * evaluation to one shape, answering references, objects, members, identifiers, functions and
 * units before deferring to the base context.
 */
using IxvoTran.Scripting;
using System;
using System.Globalization;
using System.Xml;

namespace IxvoTran.Vsx
{
	/// <summary>
	/// Represents a calculated expression.
	/// </summary>
	/// <remarks>
	/// Objects of this class expose the formula expression and the last calculated value for the expression.
	/// </remarks>
	internal class Formula
	{
		/// <summary>
		/// Compiled form, filled lazily by Code. It stays null both before the first compile and
		/// after a failed one, and in the failed case Code tries again on the next access.
		/// </summary>
		private ByteCode code;
		private string calculatedValue;
		/// <summary>
		/// Parsed form of calculatedValue, set only by the CalculatedValue setter. It is the
		/// fallback result whenever evaluation gives nothing usable.
		/// </summary>
		private float? calculatedValueAsNumber;
		/// <summary>
		/// Cached evaluation result; null means "not computed". A null result from CalculateValue
		/// is therefore recomputed on the next GetValue.
		/// </summary>
		private object value;
		/// <summary>
		/// "!" is read as a cross-object reference and "^" as exponentiation.
		/// </summary>
		private static CompileOptions CompileOptions = new CompileOptions { 
			InterpretExclamationAsReference = true, 
			InterpretCircumflexAsPower = true 
		};

		/// <summary>
		/// Initializes a new instance of the <b>Formula</b> class.
		/// </summary>
		/// <param name="expression">An expression to be calculated.</param>
		public Formula(string expression)
		{
			Expression = expression;
		}

		internal static EvaluationContext CreateContext<TColor, TImage>(Shape<TColor,TImage> shape) where TColor : struct
		{
			return new MyContext<TColor, TImage>(shape);
		}

		/// <summary>
		/// When attribute F holds a real expression, the element's inner text is the value stored
		/// with it. Without F, or with the "No Formula" marker, the inner text itself becomes the
		/// expression, for example a constant "5".
		/// </summary>
		internal static Formula FromXml(XmlNode element)
		{
			XmlAttribute formulaAttribute = element.Attributes["F"];

			if (formulaAttribute != null)
			{
				// The formula is represented as an encoded string expression
				string expression = formulaAttribute.Value;
				if (expression != "No Formula")
					return new Formula(expression) { CalculatedValue = element.InnerText };
			}

			return new Formula(element.InnerText);
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			return Expression;
		}

		/// <summary>
		/// Creates an independent copy of this formula.
		/// </summary>
		/// <returns>A clone of the formula.</returns>
		public Formula Clone()
		{
			// The compiled code and cached value are shared by reference with the copy, so the
			// clone needs no recompilation.
			return new Formula(Expression) {
				calculatedValue = calculatedValue,
				calculatedValueAsNumber = calculatedValueAsNumber,
				code = this.code,
				value = this.value,
			};
		}

		internal void Invalidate()
		{
			value = null;
		}

		/// <summary>
		/// Computes the formula and returns its value.
		/// </summary>
		/// <param name="context">Formula evluation context.</param>
		/// <returns>The last calculated formula value.</returns>
		public object GetValue(EvaluationContext context)
		{
			if (value == null)
			{
				value = CalculateValue(context);
			}
			return value;
		}

		/// <summary>
		/// A non-null result of any numeric type is normalized to float by round-tripping through
		/// invariant text. For example, double 0.5 becomes "0.5" and then 0.5f.
		/// </summary>
		private object CalculateValue(EvaluationContext context)
		{
			var code = Code;
			if (code == null)
				return CalculatedValueAsNumber;

			try
			{
				object result = code.Evaluate(context);

				// A formula referring to another formula, such as a property's value, is evaluated
				// recursively in the same context.
				if (result is Formula)
					return ((Formula)result).GetValue(context);

				if (result != null)
				{
					float value;
					// Text that does not parse as a number, such as "abc" or a boolean's "True",
					// is returned unchanged. Parsed NaN, for example from the _ellipse_ functions,
					// drops through to the stored number instead.
					if (float.TryParse(System.Convert.ToString(result, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
					{
						if (!float.IsNaN(value))
							return value;
					}
					else
					{
						return result;
					}
				}

				return CalculatedValueAsNumber;
			}
			catch
			{
				// Any evaluation error yields the stored number, which may be null.
				return CalculatedValueAsNumber;
			}
		}

		/// <summary>
		/// Gets the expression to be calculated.
		/// </summary>
		/// <value>A string containing the expression.</value>
		public string Expression { get; private set; }

		/// <summary>
		/// Gets or sets the textual representation of the last calculated value.
		/// </summary>
		public string CalculatedValue
		{
			get { return calculatedValue; }

			set
			{
				calculatedValue = value;

				float result;
				// Invariant parsing: "1.5" gives 1.5f, while "abc" or null gives null.
				if (float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
					calculatedValueAsNumber = result;
				else
					calculatedValueAsNumber = null;
			}
		}

		/// <summary>
		/// Gets the float value of the CalculatedValue property.
		/// </summary>
		/// <value>The float representation of the last calculated value.</value>
		/// <remarks>
		/// If the CalculatedValue property does not contain a value that can be represented
		/// as a float, null is returned.
		/// </remarks>
		public float? CalculatedValueAsNumber
		{
			get { return calculatedValueAsNumber; }
		}

		private ByteCode Code
		{
			get
			{
				if (code == null)
				{
					try
					{
						// "=" must be doubled first, because that also turns "<=" into "<==",
						// which the later replacements restore. For example, "A<=B" becomes
						// "A<==B" and then "A<=B", "A=B" becomes "A==B", and "A<>B" becomes
						// "A!=B".
						string expr = Expression.Replace("=", "==").Replace("<>", "!=").Replace("<==", "<=").Replace(">==", ">=");
						code = Compiler.Compile(expr, CompileOptions);
					}
					catch
					{
						// A compile error is swallowed, and CalculateValue then returns the stored
						// number.
						code = null;
					}
				}
				return code;
			}
		}

		private class MyContext<TColor, TImage> : EvaluationContext where TColor : struct
		{
			public Shape<TColor,TImage> Shape { get; private set; }

			/// <summary>
			/// ThePage and Char are marker objects. EvaluateMember recognizes them by reference
			/// identity, so members of the page and of character formatting resolve to constants.
			/// </summary>
			private object ThePage = new object();
			private object Char = new object();

			public MyContext(Shape<TColor,TImage> shape) : base(shape) { Shape = shape; }

			/// <summary>
			/// A "Sheet" reference with at least one field looks up another shape by fields[0]. If
			/// none is found, it falls through to the base resolver, as does every other target.
			/// </summary>
			public override object ResolveReference(string target, string[] fields)
			{
				if (target == "Sheet" && fields.Length != 0)
				{
					var s = Shape.FindShape(fields[0]);
					if (s != null)
						return s;
				}
				else if (target == "ThePage")
				{
					return ThePage;
				}

				return base.ResolveReference(target, fields);
			}

			public override object ResolveObject(string name)
			{
				// Names are lowercased, so object names match regardless of case.
				string identifier = name.ToLowerInvariant();
				if (identifier.StartsWith("geometry"))
				{
					// The suffix after "geometry" is a 1-based index: "Geometry1" becomes "1",
					// then 0, which selects Geometries[0].
					int objectIndex = int.Parse(identifier.Replace("geometry", ""), CultureInfo) - 1;
					return Shape.Geometries[objectIndex];
				}

				switch (identifier)
				{
					case "thetext": return Shape.Text;
					case "char": return Char;
					case "scratch": return Shape.ScratchValues;
					case "user": return Shape.UserValues;
					case "controls": return Shape.Controls;
					case "prop": return Shape.Properties;
					case "actions": return Shape.Actions;
					case "fillforegnd": return Shape.ForegroundColor;
					case "fillbkgnd": return Shape.BackgroundColor;
					case "fillpattern": return 0;
				}

				return base.ResolveObject(name);
			}

			public override object EvaluateMember(object target, string name, bool last)
			{
				string identifier = name.ToLowerInvariant();

				// Members of a referenced shape use the same names as the objects ResolveObject
				// serves for the current shape, plus a fixed drop-on-page scale of 1.
				if (target is Shape<TColor,TImage>)
				{
					Shape<TColor,TImage> shape = (Shape<TColor,TImage>)target;

					if (identifier.StartsWith("geometry"))
					{
						int objectIndex = int.Parse(identifier.Replace("geometry", ""), CultureInfo) - 1;
						return shape.Geometries[objectIndex];
					}

					switch (identifier)
					{
						case "prop": return shape.Properties;
						case "user": return shape.UserValues;
						case "controls": return shape.Controls;
						case "scratch": return shape.ScratchValues;
						case "actions": return shape.Actions;
						case "fillforegnd": return shape.ForegroundColor;
						case "fillbkgnd": return shape.BackgroundColor;
						case "fillpattern": return 0;
						case "droponpagescale": return 1.0f;
					}
				}
				else if (target is Geometry)
				{
					Geometry geom = (Geometry)target;
					// A geometry member name is a cell letter followed by a 1-based row number,
					// read from the original casing. "X2" reads cell "X" of Operators[1].
					string code = name.Substring(0, 1);
					int index = int.Parse(name.Substring(1), CultureInfo) - 1;
					return geom.Operators[index].GetValue(code);
				}
				else if (target is IShapePropertyMap)
				{
					object result = null;
					IShapePropertyMap map = (IShapePropertyMap)target;

					// "Row_3" is looked up by id 3 in IdMap. If the id does not parse, the result
					// stays null.
					if (identifier.StartsWith("row_"))
					{
						// Shape property maps are accessed by Id
						int id;
						if (int.TryParse(identifier.Substring("row_".Length), NumberStyles.Any, CultureInfo, out id))
							result = map.IdMap[id];
					}
					else
						result = map[name];

					// The result is a container like a Property or a UserValue. Unwrap result
					if (last && result != null)
					{
						result = Evaluate(map.Evaluator, result);
						if (result is Control)
							result = ((Control)result).X;
					}

					return result;
				}
				else if (target is IShapePropertyList)
				{
					IShapePropertyList list = (IShapePropertyList)target;
					// Same letter-plus-1-based-row scheme as geometry. "X3" takes element 2 and,
					// if it is a GeometryStorage, reads its "X" cell; otherwise the element itself
					// is returned.
					string prefix = name.Substring(0, 1);
					int index = int.Parse(name.Substring(1), CultureInfo) - 1;
					object value = list[index];
					return value is GeometryStorage ?
						((GeometryStorage)value).GetValue(prefix) : value; 
				}
				else if (target == ThePage)
				{
					switch (identifier)
					{
						case "pagescale": return 1.0f;
						case "drawingscale": return 1.0f;
					}
				}
				else if (target == Char)
				{
					// Every character-formatting member evaluates to 0.
					return 0.0f;
				}

				return base.EvaluateMember(target, name, last);
			}

			public override object EvaluateIdentifier(string name)
			{
				// Recognized case-insensitively before the base context is asked.
				switch (name.ToLowerInvariant())
				{
					case "true": return true;
					case "false": return false;
					case "droponpagescale": return 1.0f;
				}

				return base.EvaluateIdentifier(name);
			}

			public override object InvokeFunction(string name, params object[] p)
			{
				string lowerCaseName = name.ToLowerInvariant();

				switch (lowerCaseName)
				{
					case "rgb":
						// Channels are converted to int with Convert, which rounds fractional
						// values, before the platform helper builds the color.
						int r = System.Convert.ToInt32(p[0], CultureInfo);
						int g = System.Convert.ToInt32(p[1], CultureInfo);
						int b = System.Convert.ToInt32(p[2], CultureInfo);
						return Shape.PlatformHelper.CreateColor(r, g, b);
					case "red": 
						// The argument must already be a boxed TColor, such as the result of rgb
						// or fillforegnd; any other type fails the cast.
						TColor rcol = (TColor)p[0];
						return Shape.PlatformHelper.GetR(rcol);
					case "green":
						TColor gcol = (TColor)p[0];
						return Shape.PlatformHelper.GetG(gcol);
					case "blue":
						TColor bcol = (TColor)p[0];
						return Shape.PlatformHelper.GetB(bcol);
					case "rad": return Utilities.ToRadians(System.Convert.ToDouble(p[0], CultureInfo));
					// Wraps an angle into the range of one turn; a negative input is shifted into
					// the positive turn.
					case "ang360": return ((System.Convert.ToDouble(p[0], CultureInfo) % (2 * Math.PI)) + 2 * Math.PI) % (2 * Math.PI);
					case "_ellipse_ecc": 
					// NaN makes CalculateValue fall back to the formula's stored number.
					case "_ellipse_theta": return double.NaN;
					case "atan2":
						double x = System.Convert.ToDouble(p[0], CultureInfo);
						double y = System.Convert.ToDouble(p[1], CultureInfo);
						// p[0] goes to Math.Atan2's first (y) parameter and p[1] to its x
						// parameter.
						return Math.Atan2(x, y);
					case "pnt":
						float px = System.Convert.ToSingle(p[0], CultureInfo);
						float py = System.Convert.ToSingle(p[1], CultureInfo);
						return new Point(px, py);
					// Zero-based index into a ';'-separated list: index(1, "a;b;c") gives "b", and
					// an out-of-range index gives null.
					case "index":
						int idx = System.Convert.ToInt32(p[0], CultureInfo);
						string data = System.Convert.ToString(p[1], CultureInfo);
						if (data != null)
						{
							string[] parts = data.Split(';');
							if (idx >= 0 && idx < parts.Length)
								return parts[idx];
						}
						return null;
					case "if":
						// Both branches arrive already evaluated, and only the chosen one is
						// returned.
						bool cond = System.Convert.ToBoolean(p[0], CultureInfo);
						return cond ? p[1] : p[2];
					case "or":
						bool or = System.Convert.ToBoolean(p[0], CultureInfo);
						// Once the running result is true, the remaining arguments are no longer
						// converted.
						for (int arg = 1; arg < p.Length; ++arg)
							or = or || System.Convert.ToBoolean(p[arg], CultureInfo);
						return or;
					case "and":
						bool and = System.Convert.ToBoolean(p[0], CultureInfo);
						for (int arg = 1; arg < p.Length; ++arg)
							and = and && System.Convert.ToBoolean(p[arg], CultureInfo);
						return and;
					case "not":
						return !System.Convert.ToBoolean(p[0], CultureInfo);
					case "min":
						// The first argument is compared as double and the rest as float, and the
						// result is a double.
						double minValue = System.Convert.ToDouble(p[0], CultureInfo);
						for (int arg = 1; arg < p.Length; ++arg)
							minValue = Math.Min(minValue, System.Convert.ToSingle(p[arg], CultureInfo));
						return minValue;
					case "max":
						double maxValue = System.Convert.ToDouble(p[0], CultureInfo);
						for (int arg = 1; arg < p.Length; ++arg)
							maxValue = Math.Max(maxValue, System.Convert.ToSingle(p[arg], CultureInfo));
						return maxValue;
					case "sign":
						// The value is 0 when its magnitude is within the tolerance (default 1e-8,
						// or p[1]), otherwise -1 or 1. For example, sign(-0.5) gives -1 and
						// sign(0.05, 0.1) gives 0.
						double value = System.Convert.ToDouble(p[0], CultureInfo);
						double precision = 0.00000001;
						if (p.Length > 1)
							precision = System.Convert.ToSingle(p[1], CultureInfo);
						if (Math.Abs(value) < precision)
							return 0;
						if (value < 0)
							return -1;

						return 1;
					case "guard":
						return p[0];
					case "magnitude":
						double center = System.Convert.ToDouble(p[0], CultureInfo);
						double focusOffset = System.Convert.ToDouble(p[1], CultureInfo);
						double pointOffset = System.Convert.ToDouble(p[2], CultureInfo);
						double axisLength = System.Convert.ToDouble(p[3], CultureInfo);
						// Computes sqrt((p0*p1)^2 + (p2*p3)^2); for example, (1, 3, 1, 4) gives
						// sqrt(9 + 16) = 5.
						return Math.Sqrt(Math.Pow(center * focusOffset, 2) + Math.Pow(pointOffset * axisLength, 2));
					case "setatrefexpr":
					case "setatref":
						return p[0];

					case "textheight": return 0.0;
					case "textwidth": return 0.0;

					case "iserr": return false;

					case "int": return p[0];
					case "ceiling":	return p[0];

					case "strsame":
						string str1 = System.Convert.ToString(p[0], CultureInfo);
						string str2 = System.Convert.ToString(p[1], CultureInfo);
						// Case-insensitive comparison under the current culture.
						return string.Compare(str1, str2, true) == 0;

					// Returns the argument array itself. PolylineToOperator reads its coordinates
					// from the expression text instead of this value.
					case "polyline": return p;
					case "rectsect": return p[0];
					case "_mod":
						return p[0];
					case "pntx":
						object po1 = p[0];
						// A Point yields its coordinate, and any other value is passed through.
						if (po1 is Point)
							return ((Point)po1).X;
						return po1;
					case "pnty":
						object po2 = p[0];
						if (po2 is Point)
							return ((Point)po2).Y;
						return po2;
					case "formulaexists":
						return p[0];
				}

				// Unhandled names are passed to the base context with a capitalized first letter:
				// "sqrt" becomes "Sqrt".
				lowerCaseName = name.ToLowerInvariant();
				char firstLetter = lowerCaseName[0];
				lowerCaseName = firstLetter.ToString().ToUpperInvariant() + lowerCaseName.Substring(1);

				return base.InvokeFunction(lowerCaseName, p);
			}

			/// <summary>
			/// Property and UserValue wrappers are peeled recursively until a plain value or a
			/// Formula remains. A Formula is evaluated in the map evaluator's context, not in this
			/// one.
			/// </summary>
			private object Evaluate(IFormulaEvaluator evaluator, object value)
			{
				if (value is Property)
					return Evaluate(evaluator, ((Property)value).Value);

				if (value is UserValue)
					return Evaluate(evaluator, ((UserValue)value).Value);

				if (value is Formula)
					return ((Formula)value).GetValue(evaluator.Context);

				return value;
			}

			public override double EvaluateQuantity(double value, string unit)
			{
				switch (unit.ToLowerInvariant())
				{
					// Lengths are converted to inches (25.4 mm or 72 pt per inch), and degrees are
					// converted to radians.
					case "mm": return value / 25.4;
					case "pt": return value / 72;
					case "deg": return Utilities.ToRadians(value);
					case "rad": return value;
				}

				return base.EvaluateQuantity(value, unit);
			}
		}
	}
}
