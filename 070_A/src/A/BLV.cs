/*
 * Wraps one formula read from XML. The text is compiled on first use with the scripting Compiler
 * and evaluated against an EvaluationContext, and the result is cached until QQ clears it. When
 * compiling or evaluating fails, or gives nothing usable, the numeric form of the stored
 * calculated value is returned instead. P builds the nested ShapeEvaluationContext, which resolves
 * names, members, units and function calls against a Shape and its geometries, value lists and
 * colours. Values reached through member chains may themselves be BLV instances, so evaluation
 * recurses through VQ on them.
 */
using IxvoTran.Scripting;
using IxvoTran.Vsx;
using System;
using System.Globalization;
using System.Xml;

namespace A
{
	internal class BLV
	{
		private string expressionText;

		/// <summary>
		/// Compiled form, built on first use by CompiledExpression; null both before that and after
		/// a failed compile.
		/// </summary>
		private IxvoTran.Scripting.ByteCode byteCode;

		private string calculatedValue;

		/// <summary>
		/// Kept in step with calculatedValue by the CalculatedValue setter; null when the text is
		/// not a number.
		/// </summary>
		private Nullable<float> calculatedNumber;

		/// <summary>
		/// Result of the last evaluation; null means VQ must evaluate again, so a null result is
		/// never kept.
		/// </summary>
		private object cachedValue;

		/// <summary>
		/// Shared by every instance and set once in the static constructor.
		/// </summary>
		private static IxvoTran.Scripting.CompileOptions compileOptions;

		public string Expression
		{
			get
			{
				return this.expressionText;
			}
			private set
			{
				this.expressionText = value;
			}
		}

		public Nullable<float> CalculatedValueAsNumber
		{
			get
			{
				return this.calculatedNumber;
			}
		}

		private IxvoTran.Scripting.ByteCode CompiledExpression
		{
			get
			{
				if (this.byteCode == null)
				{
					try
					{
						// The text goes through two substitutions from ELV's table before
						// compiling. Any exception leaves byteCode null, so a formula that fails
						// to compile is tried again on every later access.
						string expression = this.Expression.Replace(ELV.K(227), ELV.K(230)).Replace(ELV.K(235), ELV.K(240));
						this.byteCode = Compiler.Compile(expression, BLV.compileOptions);
					}
					catch
					{
						this.byteCode = null;
					}
				}
				return this.byteCode;
			}
		}

		public string CalculatedValue
		{
			get
			{
				return this.calculatedValue;
			}
			set
			{
				this.calculatedValue = value;
				float num = 0f;
				// NumberStyles.Any under the invariant culture accepts signs, exponents and
				// thousands separators: "1,250.5" gives 1250.5, while "abc" or null gives a null
				// number.
				this.calculatedNumber = (!float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out num) ? null : new Nullable<float>(num));
			}
		}

		static BLV()
		{
			BLV.compileOptions = new IxvoTran.Scripting.CompileOptions()
			{
				InterpretExclamationAsReference = true,
				InterpretCircumflexAsPower = true
			};
		}

		public BLV(string expression)
		{
			this.Expression = expression;
		}

		/// <summary>
		/// Copies the instance and shares the compiled ByteCode and the cached result, so nothing
		/// is recompiled or re-evaluated.
		/// </summary>
		public BLV I()
		{
			return new BLV(this.Expression)
			{
				calculatedValue = this.calculatedValue,
				calculatedNumber = this.calculatedNumber,
				byteCode = this.byteCode,
				cachedValue = this.cachedValue
			};
		}

		internal static EvaluationContext P<TColor, TItem>(Shape<TColor, TItem> shape)
		where TColor : struct
		{
			return new BLV.ShapeEvaluationContext<TColor, TItem>(shape);
		}

		/// <summary>
		/// If the node has the attribute named by ELV entry 203 and its value differs from entry
		/// 206, that value is the formula and the node text becomes the fallback value; otherwise
		/// the node text itself is the formula and there is no fallback.
		/// </summary>
		internal static BLV SQ(XmlNode node)
		{
			if (node.Attributes[ELV.K(203)] != null)
			{
				string value = node.Attributes[ELV.K(203)].Value;
				if (value != ELV.K(206))
				{
					return new BLV(value)
					{
						CalculatedValue = node.InnerText
					};
				}
			}
			return new BLV(node.InnerText);
		}

		internal void QQ()
		{
			// After this, the next VQ call evaluates again against whatever context it is given.
			this.cachedValue = null;
		}

		/// <summary>
		/// Evaluates once and reuses the result, even when later called with a different context,
		/// until QQ clears it.
		/// </summary>
		public object VQ(EvaluationContext context)
		{
			if (this.cachedValue == null)
			{
				this.cachedValue = this.EvaluateExpression(context);
			}
			return this.cachedValue;
		}

		private object EvaluateExpression(EvaluationContext context)
		{
			IxvoTran.Scripting.ByteCode compiled = this.CompiledExpression;
			if (compiled == null)
			{
				// Without compiled code the fallback number, possibly null, stands in for the
				// result.
				return this.CalculatedValueAsNumber;
			}
			try
			{
				object result = compiled.Evaluate(context);
				if (result is BLV)
				{
					// A formula that yields another formula is evaluated in the same context,
					// through that formula's own cache.
					return ((BLV)result).VQ(context);
				}
				if (result != null)
				{
					float single = 0f;
					// Results are normalised through their invariant string form: 3 or "3.5" come
					// back as floats, while a Point, a bool or non-numeric text fails the parse
					// and is returned unchanged.
					if (!float.TryParse(Convert.ToString(result, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out single))
					{
						return result;
					}
					// NaN, like a null result, falls through to the fallback number.
					if (!float.IsNaN(single))
					{
						return single;
					}
				}
				return this.CalculatedValueAsNumber;
			}
			catch
			{
				// Any error during evaluation, such as a bad argument index inside a function,
				// gives the fallback number.
				return this.CalculatedValueAsNumber;
			}
		}

		public override string ToString()
		{
			return this.Expression;
		}

		/// <summary>
		/// Answers the compiler's callbacks for one shape. The two scope objects are private
		/// markers: certain names resolve to them, and EvaluateMember later recognises them by
		/// reference identity.
		/// </summary>
		private class ShapeEvaluationContext<TColor, TItem> : EvaluationContext
		where TColor : struct
		{
			private Shape<TColor, TItem> currentShape;

			private object referenceScope = new object();

			private object objectScope = new object();

			public Shape<TColor, TItem> Shape
			{
				get
				{
					return this.currentShape;
				}
				private set
				{
					this.currentShape = value;
				}
			}

			public ShapeEvaluationContext(Shape<TColor, TItem> owner) : base(owner)
			{
				this.Shape = owner;
			}

			public override object ResolveReference(string target, string[] fields)
			{
				// Needs at least one field. The first field is passed to the shape's IH lookup,
				// and when that finds nothing the base context handles the reference.
				if (target == ELV.K(3236) && fields.Length != 0)
				{
					Shape<TColor, TItem> referenced = Shape.IH(fields[0]);
					if (referenced != null)
					{
						return referenced;
					}
				}
				else if (target == ELV.K(3247))
				{
					return this.referenceScope;
				}
				return base.ResolveReference(target, fields);
			}

			public override object ResolveObject(string name)
			{
				string lower = name.ToLowerInvariant();
				// A fixed prefix plus a 1-based number selects a geometry: the prefix followed by
				// "3" gives Geometries[2]. Replace strips every occurrence of the prefix before
				// parsing, and a non-numeric rest or an out-of-range index throws.
				if (lower.StartsWith(ELV.K(3262)))
				{
					int index = int.Parse(lower.Replace(ELV.K(3262), ""), CultureInfo) - 1;
					return Shape.Geometries[index];
				}
				if (lower == ELV.K(3279))
				{
					return Shape.Text;
				}
				if (lower == ELV.K(3294))
				{
					return Shape.ScratchValues;
				}
				if (lower == ELV.K(3309))
				{
					return Shape.Actions;
				}
				if (lower == ELV.K(3324))
				{
					return this.objectScope;
				}
				if (lower == ELV.K(3333))
				{
					return Shape.UserValues;
				}
				if (lower == ELV.K(3342))
				{
					return Shape.Properties;
				}
				if (lower == ELV.K(3351))
				{
					return Shape.Controls;
				}
				if (lower == ELV.K(3368))
				{
					return Shape.ForegroundColor;
				}
				if (lower == ELV.K(3391))
				{
					// This name resolves to the integer 0, not to a colour.
					return 0;
				}
				if (lower == ELV.K(3414))
				{
					return Shape.BackgroundColor;
				}
				return base.ResolveObject(name);
			}

			/// <summary>
			/// Three names become fixed constants: true, false and the float 1.
			/// </summary>
			public override object EvaluateIdentifier(string name)
			{
				string lower = name.ToLowerInvariant();
				if (lower == ELV.K(3526))
				{
					return true;
				}
				if (lower == ELV.K(3535))
				{
					return false;
				}
				if (lower == ELV.K(3433))
				{
					return 1f;
				}
				return base.EvaluateIdentifier(name);
			}

			public override object EvaluateMember(object target, string name, bool last)
			{
				string lower = name.ToLowerInvariant();
				// Members of a shape use the same names as ResolveObject, plus the identifier that
				// gives 1f.
				if (target is Shape<TColor, TItem>)
				{
					Shape<TColor, TItem> shape = (Shape<TColor, TItem>)target;
					if (lower.StartsWith(ELV.K(3262)))
					{
						int num4 = int.Parse(lower.Replace(ELV.K(3262), ""), CultureInfo) - 1;
						return shape.Geometries[num4];
					}
					if (lower == ELV.K(3342))
					{
						return shape.Properties;
					}
					if (lower == ELV.K(3333))
					{
						return shape.UserValues;
					}
					if (lower == ELV.K(3294))
					{
						return shape.ScratchValues;
					}
					if (lower == ELV.K(3309))
					{
						return shape.Actions;
					}
					if (lower == ELV.K(3351))
					{
						return shape.Controls;
					}
					if (lower == ELV.K(3414))
					{
						return shape.BackgroundColor;
					}
					if (lower == ELV.K(3368))
					{
						return shape.ForegroundColor;
					}
					if (lower == ELV.K(3391))
					{
						return 0;
					}
					if (lower == ELV.K(3433))
					{
						return 1f;
					}
				}
				else if (target is Geometry)
				{
					Geometry geometry = (Geometry)target;
					// Geometry members are a letter plus a 1-based operator index: for "X2" the
					// letter "X" goes to YQ on Operators[1]. The original-case name is used here,
					// not the lowered one.
					string str = name.Substring(0, 1);
					return geometry.Operators[int.Parse(name.Substring(1), CultureInfo) - 1].YQ(str);
				}
				else if (target is LLV)
				{
					object item = null;
					LLV lLV = (LLV)target;
					// A fixed prefix plus a number looks up that id in IdMap, and a number that
					// won't parse leaves the item null. Any other name uses the indexer with its
					// original case.
					if (lower.StartsWith(ELV.K(3464)))
					{
						if (int.TryParse(lower.Substring(ELV.K(3464).Length), NumberStyles.Any, CultureInfo, out int num))
						{
							item = lLV.IdMap[num];
						}
					}
					else
					{
						item = lLV[name];
					}
					// Only at the end of a member chain is the item turned into a value:
					// properties and user values are unwrapped, formulas evaluated, and a Control
					// reduced to its X.
					if (last && item != null)
					{
						item = this.ResolveValue(lLV.Evaluator, item);
						if (item is Control)
						{
							item = ((Control)item).X;
						}
					}
					return item;
				}
				else if (target is YLV)
				{
					YLV yLV = (YLV)target;
					// Same letter-plus-index scheme as for geometries; items that are not
					// GeometryStorage are returned as they are.
					string str1 = name.Substring(0, 1);
					int num1 = int.Parse(name.Substring(1), CultureInfo) - 1;
					object item1 = yLV[num1];
					if (item1 is GeometryStorage)
					{
						return ((GeometryStorage)item1).YQ(str1);
					}
					return item1;
				}
				else if (target == this.referenceScope)
				{
					// Only two member names on the reference marker give 1f; any other name goes
					// to the base.
					if (lower == ELV.K(3473) || lower == ELV.K(3492))
					{
						return 1f;
					}
				}
				else if (target == this.objectScope)
				{
					// Every member of the object marker evaluates to 0f.
					return 0f;
				}
				return base.EvaluateMember(target, name, last);
			}

			public override double EvaluateQuantity(double value, string unit)
			{
				string lower = unit.ToLowerInvariant();
				// Unit conversions: 50.8 in the first unit gives 2 and 144 in the second gives 2.
				// The third unit goes through RLV.O and the fourth leaves the value unchanged.
				if (lower == ELV.K(3978))
				{
					return value / 25.4;
				}
				if (lower == ELV.K(3983))
				{
					return value / 72;
				}
				if (lower == ELV.K(3988))
				{
					return RLV.O(value);
				}
				if (lower == ELV.K(3595))
				{
					return value;
				}
				return base.EvaluateQuantity(value, unit);
			}

			public override object InvokeFunction(string name, params object[] p)
			{
				string lower1 = name.ToLowerInvariant();
				if (lower1 == ELV.K(3546))
				{
					// Smallest argument, returned as a double. The first argument converts to
					// double and the rest go through float. With no arguments p[0] throws.
					double minimum = Convert.ToDouble(p[0], CultureInfo);
					for (int i = 1; i < p.Length; i++)
					{
						minimum = Math.Min(minimum, (double)Convert.ToSingle(p[i], CultureInfo));
					}
					return minimum;
				}
				if (lower1 == ELV.K(3553))
				{
					// Largest argument, built the same way as the minimum above.
					double maximum = Convert.ToDouble(p[0], CultureInfo);
					for (int i = 1; i < p.Length; i++)
					{
						maximum = Math.Max(maximum, (double)Convert.ToSingle(p[i], CultureInfo));
					}
					return maximum;
				}
				if (lower1 == ELV.K(3560))
				{
					return !Convert.ToBoolean(p[0], CultureInfo);
				}
				if (lower1 == ELV.K(3567))
				{
					// True only when every argument converts to true; once one is false, the
					// remaining arguments are not converted.
					bool all = Convert.ToBoolean(p[0], CultureInfo);
					for (int i = 1; i < p.Length; i++)
					{
						all = all && Convert.ToBoolean(p[i], CultureInfo);
					}
					return all;
				}
				if (lower1 == ELV.K(3574))
				{
					float single2 = Convert.ToSingle(p[0], CultureInfo);
					float single3 = Convert.ToSingle(p[1], CultureInfo);
					// Builds a Point from two numbers, each passing through float.
					return new Point((double)single2, (double)single3);
				}
				if (lower1 == ELV.K(3581))
				{
					int num4 = Convert.ToInt32(p[0], CultureInfo);
					int num5 = Convert.ToInt32(p[1], CultureInfo);
					int num6 = Convert.ToInt32(p[2], CultureInfo);
					// Builds a colour from three integer components through the shape's platform
					// helper.
					return Shape.PlatformHelper.CreateColor(num4, num5, num6);
				}
				if (lower1 == ELV.K(3588))
				{
					// The cast unboxes p[0], so it must already be a TColor; any other type
					// throws.
					TColor color = (TColor)p[0];
					return Shape.PlatformHelper.GetR(color);
				}
				if (lower1 == ELV.K(3595))
				{
					return RLV.O(Convert.ToDouble(p[0], CultureInfo));
				}
				if (lower1 == ELV.K(3602))
				{
					return p[0];
				}
				if (lower1 == ELV.K(3609))
				{
					// Returns the third argument when the first converts to false, otherwise the
					// second; both arrive already evaluated in p.
					if (!Convert.ToBoolean(p[0], CultureInfo))
					{
						return p[2];
					}
					return p[1];
				}
				if (lower1 == ELV.K(3614))
				{
					// True when any argument converts to true; conversion stops at the first true.
					bool any = Convert.ToBoolean(p[0], CultureInfo);
					for (int i = 1; i < p.Length; i++)
					{
						any = any || Convert.ToBoolean(p[i], CultureInfo);
					}
					return any;
				}
				if (lower1 == ELV.K(3619))
				{
					// Picks a zero-based item from semicolon-separated text: (1, "a;b;c") gives
					// "b". A negative or too-large index gives null.
					int num = Convert.ToInt32(p[0], CultureInfo);
					string str = Convert.ToString(p[1], CultureInfo);
					if (str != null)
					{
						string[] strArrays = str.Split(new char[] { ';' });
						if (num >= 0 && num < strArrays.Length)
						{
							return strArrays[num];
						}
					}
					return null;
				}
				if (lower1 == ELV.K(3630))
				{
					TColor color = (TColor)p[0];
					return Shape.PlatformHelper.GetG(color);
				}
				if (lower1 == ELV.K(3641))
				{
					double num10 = Convert.ToDouble(p[0], CultureInfo);
					double num11 = Convert.ToDouble(p[1], CultureInfo);
					// Math.Atan2 takes the first argument as y and the second as x and returns
					// radians.
					return Math.Atan2(num10, num11);
				}
				if (lower1 == ELV.K(3652))
				{
					return p[0];
				}
				if (lower1 == ELV.K(3663))
				{
					return false;
				}
				if (lower1 == ELV.K(3674))
				{
					string first = Convert.ToString(p[0], CultureInfo);
					string second = Convert.ToString(p[1], CultureInfo);
					// Case-insensitive equality after both arguments are converted to text.
					return string.Compare(first, second, true) == 0;
				}
				if (lower1 == ELV.K(3689))
				{
					return p[0];
				}
				if (lower1 == ELV.K(3704))
				{
					object item = p[0];
					// Takes the X of a Point; any other argument is returned unchanged.
					if (item is Point)
					{
						return ((Point)item).X;
					}
					return item;
				}
				if (lower1 == ELV.K(3713))
				{
					object item = p[0];
					// Takes the Y of a Point; any other argument is returned unchanged.
					if (item is Point)
					{
						return ((Point)item).Y;
					}
					return item;
				}
				if (lower1 == ELV.K(3722))
				{
					TColor color = (TColor)p[0];
					return Shape.PlatformHelper.GetB(color);
				}
				if (lower1 == ELV.K(3731))
				{
					double num8 = Convert.ToDouble(p[0], CultureInfo);
					// Sign with a tolerance, which is 1e-08 unless a second argument gives one:
					// -0.5 gives -1, while (0.00001, 0.001) gives 0 because the magnitude is below
					// the tolerance. The result is an int.
					double num9 = 1e-08;
					if (p.Length > 1)
					{
						num9 = Convert.ToSingle(p[1], CultureInfo);
					}
					if (Math.Abs(num8) < num9)
					{
						return 0;
					}
					if (num8 < 0)
					{
						return -1;
					}
					return 1;
				}
				if (lower1 == ELV.K(3740))
				{
					return p[0];
				}
				if (lower1 == ELV.K(3749))
				{
					double value1 = Convert.ToDouble(p[0], CultureInfo);
					double num12 = Convert.ToDouble(p[1], CultureInfo);
					double num13 = Convert.ToDouble(p[2], CultureInfo);
					double value2 = Convert.ToDouble(p[3], CultureInfo);
					// Length of the vector (p0·p1, p2·p3): (3, 1, 4, 1) gives 5.
					return Math.Sqrt(Math.Pow(value1 * num12, 2) + Math.Pow(num13 * value2, 2));
				}
				if (lower1 == ELV.K(3768))
				{
					return 0d;
				}
				if (lower1 == ELV.K(3787))
				{
					// Wraps an angle into [0, 2π). The first % keeps the sign of a negative input,
					// so 2π is added and the remainder taken again: -π/2 gives 3π/2.
					return (Convert.ToDouble(p[0], CultureInfo) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
				}
				if (lower1 == ELV.K(3800) || lower1 == ELV.K(3829))
				{
					return double.NaN;
				}
				if (lower1 == ELV.K(3854))
				{
					return p[0];
				}
				if (lower1 == ELV.K(3879))
				{
					// Returns the whole argument array as one value.
					return p;
				}
				if (lower1 == ELV.K(3896))
				{
					return p[0];
				}
				if (lower1 == ELV.K(3913))
				{
					return p[0];
				}
				if (lower1 == ELV.K(3930))
				{
					return 0d;
				}
				if (lower1 == ELV.K(3951))
				{
					return p[0];
				}
				// Unknown names reach the base with the first letter upper-cased, so "xyz" becomes
				// "Xyz". An empty name throws at lower1[0].
				name = string.Concat(lower1[0].ToString().ToUpperInvariant(), lower1.Substring(1));
				return base.InvokeFunction(name, p);
			}

			/// <summary>
			/// Unwraps Property and UserValue wrappers recursively and evaluates a BLV in the
			/// evaluator's own context, not this one; any other value passes through.
			/// </summary>
			private object ResolveValue(WLV evaluator, object value)
			{
				if (value is Property)
				{
					return this.ResolveValue(evaluator, ((Property)value).Value);
				}
				if (value is UserValue)
				{
					return this.ResolveValue(evaluator, ((UserValue)value).Value);
				}
				if (!(value is BLV))
				{
					return value;
				}
				return ((BLV)value).VQ(evaluator.Context);
			}
		}
	}
}
