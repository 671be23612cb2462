/*
 * Wraps an expression string that is compiled on first use and evaluated against a context built
 * around a Shape. The result is cached in calculatedObject until ResetEvaluationResult clears it.
 * When compilation fails, evaluation throws, or the result is null or NaN, the last stored value
 * (CalculatedValue, parsed to a float) is returned instead. The nested context class resolves
 * names, members, identifiers, functions and units against the shape's geometries, values and
 * colors, and defers anything it does not recognise to the base EvaluationContext.
 */
using IxvoTran.Scripting;
using IxvoTran.Vsx;
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace A
{
	/// <summary>
	/// Обвивка на ByteCode изрази, която също пази информация
	/// за последната оценка на стойността на израза.
	/// </summary>
	internal class DES
	{
		/// <summary>
		/// Създава израз по даден код.
		/// </summary>
		/// <param name="expression">Код на израза.</param>
		public DES(string expression)
		{
			this.Expression = expression;
		}

		/// <summary>
		/// One static options instance is shared by every compile: '!' is read as a reference and
		/// '^' as a power operator.
		/// </summary>
		static CompileOptions winDefault = new CompileOptions
		{
			InterpretExclamationAsReference = true,
			InterpretCircumflexAsPower = true,
		};

		/// <summary>
		/// Връща изходния код на обвитото израз.
		/// </summary>
		/// <returns>Код на израза.</returns>
		public override string ToString()
		{
			return this.Expression;
		}


		/// <summary>
		/// Прави копие на обекта.
		/// </summary>
		/// <returns>Копието на обекта.</returns>
		public DES Clone()
		{
			// The compiled bytecode and the cached result carry over, so the copy needs no
			// recompile and returns the same result until ResetEvaluationResult is called on it.
			var res = new DES(this.Expression);
			res.calculatedValue = this.calculatedValue;
			res.calculatedValueAsNumber = this.calculatedValueAsNumber;
			res.bytecode = this.bytecode;
			res.calculatedObject = this.calculatedObject;
			return res;
		}

		/// <summary>
		/// Callers build the context once per shape and pass it to Evaluate.
		/// </summary>
		internal static EvaluationContext EvaluationContextFor<TFloat, TColor>(Shape<TFloat, TColor> shape)
			where TFloat : struct
		{
			return new ExpressionEvaluationContext<TFloat, TColor>(shape);
		}

		internal static DES ReadFrom(XmlNode XmlNode)
		{
			// If the attribute is present and differs from the fixed marker, the attribute holds
			// the expression and the inner text is the last computed value. Otherwise the inner
			// text is the expression itself, with no stored value.
			if (XmlNode.Attributes[SDS.V(59)] != null)
			{
				string expression = XmlNode.Attributes[SDS.V(59)].Value;
				if (expression != SDS.V(62))
				{
					var des = new DES(expression);
					// Setting CalculatedValue also parses it into CalculatedValueAsNumber, which
					// becomes the fallback result.
					des.CalculatedValue = XmlNode.InnerText;
					return des;
				}
			}
			return new DES(XmlNode.InnerText);
		}

		internal void ResetEvaluationResult()
		{
			// Only the cache is cleared; the stored value and the compiled bytecode stay, so the
			// next Evaluate recomputes without recompiling.
			this.calculatedObject = null;
		}

		public object Evaluate(EvaluationContext context)
		{
			// Null means "not computed". A fallback of null (no numeric stored value) is therefore
			// never cached, and the expression is re-evaluated on every call.
			if (this.calculatedObject == null)
				this.calculatedObject = this.DoEvaluate(context);

			return this.calculatedObject;
		}

		private object DoEvaluate(EvaluationContext context)
		{
			var bytecode = this.Bytecode;

			if (bytecode == null)
				return this.CalculatedValueAsNumber;

			try
			{
				object evaluated = bytecode.Evaluate(context);
				// A nested expression is evaluated with the same context, through its own cache.
				if (evaluated is DES)
					return ((DES)evaluated).Evaluate(context);

				if (evaluated == null)
					return this.CalculatedValueAsNumber;

				// The result is normalised through an invariant string. For example, a double 2.5
				// becomes "2.5" and is returned as 2.5f, while a bool gives "True", fails to parse
				// and is returned as is. A NaN result parses but falls through to the stored
				// number.
				string val = Convert.ToString(evaluated, CultureInfo.InvariantCulture);
				float fval;
				if (float.TryParse(val, NumberStyles.Any, CultureInfo.InvariantCulture, out fval))
				{
					if (!float.IsNaN(fval))
						return fval;
				}
				else
				{
					return evaluated;
				}
			}
			catch
			{
				// Any exception from the bytecode or the context overrides ends here, as the
				// stored number.
				return this.CalculatedValueAsNumber;
			}

			return this.CalculatedValueAsNumber;
		}

		private ByteCode bytecode;

		private ByteCode Bytecode
		{
			get
			{
				// A failed compile leaves the field null, so compilation is tried again on every
				// later access.
				if (this.bytecode == null)
				{
					try
					{
						string expression = this.Expression.Replace(SDS.V(83), SDS.V(86)).Replace(SDS.V(91), SDS.V(96));
						this.bytecode = Compiler.Compile(expression, winDefault);
					}
					catch
					{
						this.bytecode = null;
					}
				}

				return this.bytecode;
			}
		}

		private string expression;

		/// <summary>
		/// Получава или задава кода на израза.
		/// </summary>
		public string Expression
		{
			get { return this.expression; }
			// The setter is private, so the expression is fixed after construction.
			private set
			{
				this.expression = value;
			}
		}

		private string calculatedValue;

		/// <summary>
		/// Получава или задава изчислената стойност (оценката) на израза.
		/// </summary>
		public string CalculatedValue
		{
			get { return this.calculatedValue; }
			set
			{
				this.calculatedValue = value;
				float res;
				// Parsing uses the invariant culture: "12.5" gives 12.5f, while null or
				// non-numeric text gives null.
				if (float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out res))
					this.calculatedValueAsNumber = res;
				else
					this.calculatedValueAsNumber = null;
			}
		}

		private float? calculatedValueAsNumber;

		/// <summary>
		/// Получава оценката на израза като число.
		/// </summary>
		public float? CalculatedValueAsNumber
		{
			get { return this.calculatedValueAsNumber; }
		}

		private object calculatedObject;


		/// <summary>
		/// Evaluation context bound to one shape. Each override checks its own names in lower case
		/// and hands unmatched ones to the base class.
		/// </summary>
		private class ExpressionEvaluationContext<TFloat, TColor>
			: EvaluationContext
			where TFloat : struct
		{
			public ExpressionEvaluationContext(Shape<TFloat, TColor> shape)
				: base(shape)
			{
				this.Shape = shape;
			}

			public override object ResolveReference(string target, string[] fields)
			{
				// The first target resolves its first field to a shape through PG, falling back to
				// the base when that gives null. The second target returns the AbstractValue
				// sentinel, which EvaluateMember recognises.
				if (target == SDS.V(101) && fields.Length > 0)
				{
					var refShape = Shape.PG(fields[0]);
					if (refShape != null)
						return refShape;
				}
				else if (target == SDS.V(112))
				{
					return this.AbstractValue;
				}

				return base.ResolveReference(target, fields);
			}

			public override object ResolveObject(string name)
			{
				var lower = name.ToLowerInvariant();
				if (lower.StartsWith(SDS.V(127)))
				{
					// Every occurrence of the prefix is removed and the rest is parsed as a
					// 1-based index. For example, prefix plus "2" selects Geometries[1]. A
					// non-numeric suffix makes int.Parse throw.
					string number = lower.Replace(SDS.V(127), "");
					int selg = int.Parse(number, CultureInfo) - 1;

					return Shape.Geometries[selg];
				}

				if (lower == SDS.V(144))
					return Shape.Text;
				// UnknownValue is a sentinel whose members all evaluate to 0f in EvaluateMember.
				if (lower == SDS.V(159))
					return UnknownValue;
				if (lower == SDS.V(168))
					return Shape.ScratchValues;
				if (lower == SDS.V(183))
					return Shape.UserValues;
				if (lower == SDS.V(192))
					return Shape.Controls;
				if (lower == SDS.V(209))
					return Shape.Properties;
				if (lower == SDS.V(218))
					return Shape.Actions;
				if (lower == SDS.V(233))
					return Shape.ForegroundColor;
				if (lower == SDS.V(256))
					return Shape.BackgroundColor;
				if (lower == SDS.V(275))
					return 0;

				return base.ResolveObject(name);
			}

			public override object EvaluateMember(object target, string name, bool last)
			{
				var lower = name.ToLowerInvariant();

				if (target is Shape<TFloat, TColor>)
				{
					var shape = (Shape<TFloat, TColor>)target;
					if (lower.StartsWith(SDS.V(127)))
					{
						string number = lower.Replace(SDS.V(127), "");
						int selgIndex = int.Parse(number, CultureInfo) - 1;

						return shape.Geometries[selgIndex];
					}

					if (lower == SDS.V(209))
						return shape.Properties;
					if (lower == SDS.V(183))
						return shape.UserValues;
					if (lower == SDS.V(192))
						return shape.Controls;
					if (lower == SDS.V(168))
						return shape.ScratchValues;
					if (lower == SDS.V(218))
						return shape.Actions;
					if (lower == SDS.V(233))
						return shape.ForegroundColor;
					if (lower == SDS.V(256))
						return shape.BackgroundColor;
					if (lower == SDS.V(275))
						return 0;
					if (lower == SDS.V(298))
						return 1f;
				}
				else if (target is Geometry)
				{
					var geometry = (Geometry)target;
					// The name keeps its original case here. The first character is the tag and
					// the rest is a 1-based operator index, so "X3" reads tag "X" from
					// Operators[2].
					string tag = name.Substring(0, 1);
					string index = name.Substring(1);
					int selgIndex = int.Parse(index, CultureInfo) - 1;

					var selg = geometry.Operators[selgIndex];
					return selg.AC(tag);
				}
				else if (target is PES)
				{
					object fieldValue = null;

					var evaluator = (PES)target;
					// A prefixed name is looked up by integer id in IdMap; if the suffix does not
					// parse, the value stays null. Any other name goes through the indexer.
					if (lower.StartsWith(SDS.V(329)))
					{
						string identifier = lower.Substring(SDS.V(329).Length);
						int idValue;

						if (int.TryParse(identifier, NumberStyles.Any, CultureInfo, out idValue))
						{
							fieldValue = evaluator.IdMap[idValue];
						}
					}
					else
					{
						fieldValue = evaluator[name];
					}

					// Only the last member of a chain is unwrapped to a value, and a Control is
					// reduced to its X. Intermediate steps stay raw objects so further members can
					// be taken from them.
					if (last && fieldValue != null)
					{
						fieldValue = this.GetValue(evaluator.Evaluator, fieldValue);

						if (fieldValue is Control)
							fieldValue = ((Control)fieldValue).X;
					}

					return fieldValue;
				}
				else if (target is TES)
				{
					var geometries = (TES)target;

					string tag = name.Substring(0, 1);
					string index = name.Substring(1);
					int geometryIndex = int.Parse(index, CultureInfo) - 1;

					object geometry = geometries[geometryIndex];
					// Uses the same tag-and-index split as Geometry. Storage elements yield the
					// tagged value, and any other element is returned itself.
					if (geometry is GeometryStorage)
					{
						return ((GeometryStorage)geometry).AC(tag);
					}
					else
					{
						return geometry;
					}
				}
				else if (target == this.AbstractValue)
				{
					// Only these two member names give 1f; others of the sentinel fall through to
					// the base.
					if (lower == SDS.V(338) || lower == SDS.V(357))
						return 1f;
				}
				else if (target == this.UnknownValue)
				{
					return 0f;
				}

				return base.EvaluateMember(target, name, last);
			}

			public override object EvaluateIdentifier(string name)
			{
				var lower = name.ToLowerInvariant();

				if (lower == SDS.V(391))
					return true;
				if (lower == SDS.V(400))
					return false;
				if (lower == SDS.V(298))
					return 1f;

				return base.EvaluateIdentifier(name);
			}

			/// <summary>
			/// Function names are matched case-insensitively. Unmatched names go to the base class
			/// with only the first letter upper-cased, for example "fOO" becomes "Foo".
			/// </summary>
			public override object InvokeFunction(string name, params object[] p)
			{
				var lower = name.ToLowerInvariant();

				if (lower == SDS.V(411))
				{
					// Folds from the first argument; the result is a double.
					double min = Convert.ToDouble(p[0], CultureInfo);
					for (int i = 1; i < p.Length; i++)
						min = Math.Min(min, Convert.ToSingle(p[i], CultureInfo));

					return min;
				}

				if (lower == SDS.V(418))
				{
					double max = Convert.ToDouble(p[0], CultureInfo);
					for (int i = 1; i < p.Length; i++)
						max = Math.Max(max, Convert.ToSingle(p[i], CultureInfo));

					return max;
				}

				if (lower == SDS.V(425))
				{
					bool condition = Convert.ToBoolean(p[0], CultureInfo);
					// Both branches arrive already evaluated, and the chosen one is returned
					// without conversion.
					return condition ? p[1] : p[2];
				}

				if (lower == SDS.V(430))
				{
					bool condition = Convert.ToBoolean(p[0], CultureInfo);
					return !condition;
				}

				if (lower == SDS.V(437))
				{
					bool result = Convert.ToBoolean(p[0], CultureInfo);
					for (int i = 1; i < p.Length; i++)
						result = result || Convert.ToBoolean(p[i], CultureInfo);

					return result;
				}

				if (lower == SDS.V(442))
				{
					bool result = Convert.ToBoolean(p[0], CultureInfo);
					for (int i = 1; i < p.Length; i++)
						result = result && Convert.ToBoolean(p[i], CultureInfo);

					return result;
				}

				if (lower == SDS.V(449))
				{
					int index = Convert.ToInt32(p[0], CultureInfo);
					string text = Convert.ToString(p[1], CultureInfo);

					if (text != null)
					{
						// Uses a 0-based index into the text split on ';'. Index 1 of "a;b;c"
						// gives "b"; a null text or an out-of-range index gives null.
						var words = text.Split(new[] { ';' });
						if ((index >= 0) && (index < words.Length))
						{
							return words[index];
						}
					}

					return null;
				}

				if (lower == SDS.V(460))
				{
					string s1 = Convert.ToString(p[0], CultureInfo);
					string s2 = Convert.ToString(p[1], CultureInfo);
					// string.Compare with ignoreCase compares under the current culture.
					return string.Compare(s1, s2, true) == 0;
				}

				if (lower == SDS.V(475))
				{
					float x = Convert.ToSingle(p[0], CultureInfo);
					float y = Convert.ToSingle(p[1], CultureInfo);
					return new Point(x, y);
				}

				if (lower == SDS.V(482))
				{
					var p0 = p[0];
					// Non-point arguments are returned unchanged.
					if (p0 is Point)
					{
						return ((Point)p0).X;
					}

					return p0;
				}

				if (lower == SDS.V(491))
				{
					var p0 = p[0];
					if (p0 is Point)
					{
						return ((Point)p0).Y;
					}

					return p0;
				}

				if (lower == SDS.V(500))
				{
					int r = Convert.ToInt32(p[0], CultureInfo);
					int g = Convert.ToInt32(p[1], CultureInfo);
					int b = Convert.ToInt32(p[2], CultureInfo);

					return this.Shape.PlatformHelper.CreateColor(r, g, b);
				}

				if (lower == SDS.V(507))
				{
					var color = (TFloat)p[0];
					return this.Shape.PlatformHelper.GetR(color);
				}

				if (lower == SDS.V(514))
				{
					var color = (TFloat)p[0];
					return this.Shape.PlatformHelper.GetG(color);
				}

				if (lower == SDS.V(525))
				{
					var color = (TFloat)p[0];
					return this.Shape.PlatformHelper.GetB(color);
				}

				if (lower == SDS.V(534))
				{
					double val = Convert.ToDouble(p[0], CultureInfo);
					// Sign with tolerance: the default epsilon is 1e-8, or an optional second
					// argument. A value of 5e-9 gives 0 and -3 gives -1.
					double eps = 0.00000001d;
					if (p.Length > 1)
						eps = Convert.ToSingle(p[1], CultureInfo);

					if (Math.Abs(val) < eps)
						return 0;
					if (val < 0)
						return -1;

					return 1;
				}

				if (lower == SDS.V(543))
				{
					double v0 = Convert.ToDouble(p[0], CultureInfo);
					return AES.J(v0);
				}

				if (lower == SDS.V(550))
				{
					double x = Convert.ToDouble(p[0], CultureInfo);
					double y = Convert.ToDouble(p[1], CultureInfo);
					return Math.Atan2(x, y);
				}

				if (lower == SDS.V(561))
				{
					double x0 = Convert.ToDouble(p[0], CultureInfo);
					double y0 = Convert.ToDouble(p[1], CultureInfo);
					double x1 = Convert.ToDouble(p[2], CultureInfo);
					double y1 = Convert.ToDouble(p[3], CultureInfo);

					double a = Math.Pow(x0 * y0, 2);
					double b = Math.Pow(x1 * y1, 2);
					return Math.Sqrt(a + b);
				}

				if (lower == SDS.V(580))
				{
					double arg = Convert.ToDouble(p[0], CultureInfo);
					// Wraps an angle into [0, 2π). For -π/2, the remainder is -π/2; adding 2π
					// gives 3π/2, which the final remainder keeps.
					return (arg % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
				}

				// The functions below ignore their meaning: several return the first argument, two
				// return NaN, one returns the whole argument array, two return 0d and one returns
				// false.
				if (lower == SDS.V(593))
					return p[0];


				if (lower == SDS.V(604) || lower == SDS.V(633))
					return double.NaN;


				if (lower == SDS.V(658))
					return p;


				if (lower == SDS.V(675))
					return 0d;

				if (lower == SDS.V(694))
					return 0d;


				if (lower == SDS.V(715))
					return p[0];

				if (lower == SDS.V(722))
					return p[0];

				if (lower == SDS.V(737))
					return p[0];

				if (lower == SDS.V(762))
					return p[0];

				if (lower == SDS.V(789))
					return p[0];

				if (lower == SDS.V(806))
					return p[0];

				if (lower == SDS.V(815))
					return p[0];

				if (lower == SDS.V(832))
					return false;

				string correctName = name.ToLowerInvariant();
				string invariantName = correctName[0].ToString().ToUpperInvariant() + correctName.Substring(1);
				return base.InvokeFunction(invariantName, p);
			}

			private object GetValue(YES evaluator, object value)
			{
				// Recurses through Property and UserValue wrappers. A wrapped expression is
				// evaluated in the evaluator's own context, not this one.
				if (value is Property)
					return this.GetValue(evaluator, ((Property)value).Value);

				if (value is UserValue)
					return this.GetValue(evaluator, ((UserValue)value).Value);

				if (value is DES)
					return ((DES)value).Evaluate(evaluator.Context);

				return value;
			}

			public override double EvaluateQuantity(double value, string unit)
			{
				var lower = unit.ToLowerInvariant();

				// Two units are scaled by division, so 50.8 becomes 2 and 144 becomes 2. One unit
				// passes through AES.J, and one is returned unchanged.
				if (lower == SDS.V(843))
					return value / 25.4;
				if (lower == SDS.V(848))
					return value / 72f;
				if (lower == SDS.V(853))
					return AES.J(value);
				if (lower == SDS.V(543))
					return value;

				return base.EvaluateQuantity(value, unit);
			}

			public Shape<TFloat, TColor> Shape { get; private set; }

			/// <summary>
			/// Sentinels are compared by reference only.
			/// </summary>
			private readonly object AbstractValue = new object();
			private readonly object UnknownValue = new object();
		}
	}
}
