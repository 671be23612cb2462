using System;
using System.Xml;

using System.Globalization;
using IxvoTran.Scripting;
using IxvoTran.Vsx;

namespace A
{
	/// <summary>
	/// Formula cell. It holds the expression text, the stored calculated value, and lazily compiled
	/// byte code with a cached result.
	/// </summary>
	internal class KFP
	{
		/// <summary>
		/// Per the option names, '!' is read as a reference and '^' as power.
		/// </summary>
		private static readonly CompileOptions compileOptions = new CompileOptions { InterpretExclamationAsReference = true, InterpretCircumflexAsPower = true };

		public KFP(string expression)
		{
			Expression = expression;
		}

		public override string ToString()
		{
			return Expression;
		}

		/// <summary>
		/// Shallow copy. The compiled byte code and the cached result are shared, not recompiled or
		/// re-evaluated.
		/// </summary>
		public KFP J()
		{
			KFP copy = new KFP(Expression);

			copy.calculatedValue = calculatedValue;
			copy.calculatedNumber = calculatedNumber;
			copy.byteCode = byteCode;
			copy.cachedValue = cachedValue;

			return copy;
		}

		internal static EvaluationContext V<TColor, TData>(Shape<TColor, TData> shape) where TColor : struct
		{
			return new EFP<TColor, TData>(shape);
		}

		/// <summary>
		/// If the attribute exists and differs from ZAP.P(206), it is the expression and the inner
		/// XML is kept as the calculated value. Otherwise the inner XML is the expression.
		/// </summary>
		internal static KFP WN(XmlNode node)
		{
			if (node.Attributes[ZAP.P(203)] != null)
			{
				string formula = node.Attributes[ZAP.P(203)].Value;

				if (formula != ZAP.P(206))

					return new KFP(formula) { CalculatedValue = node.InnerText };
			}

			return new KFP(node.InnerText);
		}

		/// <summary>
		/// Clears only the cached result. The compiled code is kept, so the next PN re-evaluates
		/// without recompiling.
		/// </summary>
		internal void NN()
		{
			cachedValue = null;
		}

		/// <summary>
		/// Evaluates once and caches the result. A null result is not cached, so it is retried on
		/// every call.
		/// </summary>
		public object PN(EvaluationContext context)
		{
			if (cachedValue == null)
			{
				cachedValue = SN(context);
			}
			return cachedValue;
		}

		/// <summary>
		/// Result order: no code gives the stored number; a nested KFP gives its PN; a non-NaN
		/// float parse gives that float; non-numeric text gives the raw value; NaN, null or any
		/// exception gives the stored number, which may be null.
		/// </summary>
		private object SN(EvaluationContext context)
		{
			ByteCode code = UN;
			if (code == null) return CalculatedValueAsNumber;

			try
			{
				object evaluated = code.Evaluate(context);
				if (evaluated is KFP)
				{
					return ((KFP)evaluated).PN(context);
				}
				else if (evaluated != null)
				{
					float result = 0;
					// Going through invariant text lets ints, doubles and numeric strings all come
					// back as float, so "1.5" becomes 1.5f.
					string str = Convert.ToString(evaluated, CultureInfo.InvariantCulture);
					bool parsed = float.TryParse(str, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out result);
					if (parsed)
					{
						bool success = !float.IsNaN(result);
						if (success)
						{
							return result;
						}
					}
					else
					{
						return evaluated;
					}
				}
				return CalculatedValueAsNumber;
			}
			catch
			{
				return CalculatedValueAsNumber;
			}
		}

		public string Expression
		{
			get { return expression; }
			private set { expression = value; }
		}
		private string expression;

		/// <summary>
		/// Setting this also caches the float parse. Text that does not parse leaves the number
		/// null.
		/// </summary>
		public string CalculatedValue
		{
			get
			{
				return calculatedValue;
			}
			set
			{
				calculatedValue = value;
				float number;
				bool result = float.TryParse(value, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out number);

				if (result)
				{
					calculatedNumber = number;
				}
				else
				{
					calculatedNumber = null;
				}
			}
		}
		private string calculatedValue;

		public float? CalculatedValueAsNumber
		{
			get { return calculatedNumber; }
		}
		private float? calculatedNumber;

		private object cachedValue;

		private ByteCode UN
		{
			get
			{
				// Compiles at most once on success. A failed compile leaves null, so compilation
				// is tried again on every access.
				if (byteCode == null)
				{
					try
					{
						// Two text substitutions are applied before compiling.
						string source = Expression.Replace(ZAP.P(227), ZAP.P(230));

						source = source.Replace(ZAP.P(235), ZAP.P(240));

						byteCode = Compiler.Compile(source, compileOptions);
					}
					catch
					{
						byteCode = null;
					}
				}
				return byteCode;
			}
		}
		private ByteCode byteCode;

		/// <summary>
		/// Resolves names in formulas evaluated against one shape.
		/// </summary>
		private class EFP<TColor, TData> : EvaluationContext where TColor : struct
		{
			public EFP(Shape<TColor, TData> shape) : base((object)shape)
			{
				Shape = shape;
			}

			/// <summary>
			/// For the first target, fields[0] names another shape looked up through VU. With no
			/// fields or no match, lookup falls through to the base. The second target yields a
			/// private marker whose members EvaluateMember answers.
			/// </summary>
			public override object ResolveReference(string target, string[] fields)
			{
				if (target == ZAP.P(3236))
				{
					if (fields.Length > 0)
					{
						Shape<TColor, TData> referenced = Shape.VU(fields[0]);

						if (referenced != null) return referenced;

					}
				}
				if (target == ZAP.P(3247))
				{
					return referenceMarker;
				}
				return base.ResolveReference(target, fields);
			}

			/// <summary>
			/// Names match case-insensitively. The prefix followed by a number picks a geometry by
			/// one-based index, so suffix 2 gives Geometries[1]. A non-numeric suffix throws.
			/// </summary>
			public override object ResolveObject(string name)
			{
				string lowerName = name.ToLowerInvariant();

				if (lowerName.StartsWith(ZAP.P(3262)))
				{
					int index = int.Parse(lowerName.Replace(ZAP.P(3262), ""), CultureInfo) - 1;
					return Shape.Geometries[index];
				}
				// SAP.W only selects the case. Each case still compares the full string, so a hash
				// collision falls through to the base.
				switch (SAP.W(lowerName))
				{
					case 258395579:
						if (lowerName == ZAP.P(3279))
						{
							return Shape.Text;
						}
						break;
					case 1618501362:
						if (lowerName == ZAP.P(3318))
						{
							return Shape.UserValues;
						}
						break;
					case 2823553821:
						if (lowerName == ZAP.P(3294))
						{
							return objectMarker;
						}
						break;
					case 3048556132:
						if (lowerName == ZAP.P(3353))
						{
							return Shape.Actions;
						}
						break;
					case 1740438921:
						if (lowerName == ZAP.P(3368))
						{
							return Shape.ForegroundColor;
						}
						break;
					case 3345332370:
						if (lowerName == ZAP.P(3391))
						{
							return Shape.BackgroundColor;
						}
						break;
					case 4246322498:
						if (lowerName == ZAP.P(3410))
						{
							return 0;
						}
						break;
					case 3294798101:
						if (lowerName == ZAP.P(3303))
						{
							return Shape.ScratchValues;
						}
						break;
					case 4246785559:
						if (lowerName == ZAP.P(3327))
						{
							return Shape.Controls;
						}
						break;
					case 3644723704:
						if (lowerName == ZAP.P(3344))
						{
							return Shape.Properties;
						}
						break;
				}
				return base.ResolveObject(name);
			}

			/// <summary>
			/// Member lookup is chosen by the target's type: shape, Geometry, MFP, DFP, or one of
			/// the two markers.
			/// </summary>
			public override object EvaluateMember(object target, string name, bool last)
			{
				string lowerName = name.ToLowerInvariant();

				if (target is Shape<TColor, TData>)
				{
					Shape<TColor, TData> targetShape = (Shape<TColor, TData>)target;

					if (lowerName.StartsWith(ZAP.P(3262)))
					{
						int geometryIndex = int.Parse(lowerName.Replace(ZAP.P(3262), ""), CultureInfo) - 1;
						return targetShape.Geometries[geometryIndex];
					}
					switch (SAP.W(lowerName))
					{
						case 112520100:
							if (lowerName == ZAP.P(3433))
							{
								return 1f;
							}
							break;
						case 1618501362:
							if (lowerName == ZAP.P(3318))
							{
								return targetShape.UserValues;
							}
							break;
						case 3048556132:
							if (lowerName == ZAP.P(3353))
							{
								return targetShape.Actions;
							}
							break;
						case 1740438921:
							if (lowerName == ZAP.P(3368))
							{
								return targetShape.ForegroundColor;
							}
							break;
						case 3345332370:
							if (lowerName == ZAP.P(3391))
							{
								return targetShape.BackgroundColor;
							}
							break;
						case 4246322498:
							if (lowerName == ZAP.P(3410))
							{
								return 0;
							}
							break;
						case 3294798101:
							if (lowerName == ZAP.P(3303))
							{
								return targetShape.ScratchValues;
							}
							break;
						case 4246785559:
							if (lowerName == ZAP.P(3327))
							{
								return targetShape.Controls;
							}
							break;
						case 3644723704:
							if (lowerName == ZAP.P(3344))
							{
								return targetShape.Properties;
							}
							break;
					}
					return base.EvaluateMember(target, name, last);
				}
				else if (target is Geometry)
				{
					Geometry geometry = (Geometry)target;
					// The name is one cell letter followed by a one-based operator number, taken
					// from the original-case name. For example, "X3" reads cell X of Operators[2].
					string cellName = name.Substring(0, 1);
					int operatorIndex = int.Parse(name.Substring(1), CultureInfo) - 1;
					return geometry.Operators[operatorIndex].BN(cellName);
				}
				else if (target is MFP)
				{
					object item = null;

					MFP section = (MFP)target;
					// After the prefix, the rest must parse as an int to look up IdMap. If it
					// fails, item stays null.
					if (lowerName.StartsWith(ZAP.P(3464)))
					{
						int id = -1;
						bool success = int.TryParse(lowerName.Substring(ZAP.P(3464).Length),
							NumberStyles.Any, CultureInfo, out id);

						if (success)
						{
							item = section.IdMap[id];
						}

					}
					else
					{
						item = section[name];
					}

					// Only the last member in a chain is unwrapped to a value. Earlier steps keep
					// the object, so further members can still be read from it.
					if (last && item != null)
					{
						item = SP(section.Evaluator, item);

						if (item is Control)
							item = ((Control)item).X;
					}
					return item;
				}
				else if (target is DFP)
				{
					DFP row = (DFP)target;

					// Uses the same letter-plus-index form as geometry names. Cells that are not
					// GeometryStorage are returned unchanged.
					string cellName = name.Substring(0, 1);
					int cellIndex = int.Parse(name.Substring(1), CultureInfo) - 1;
					object cell = row[cellIndex];
					if (cell is GeometryStorage)
					{
						return ((GeometryStorage)cell).BN(cellName);
					}
					return cell;
				}
				else if (target == referenceMarker)
				{
					if (lowerName == ZAP.P(3473))
					{
						return 1f;
					}
					if (lowerName == ZAP.P(3492))
					{
						return 1f;
					}
				}
				else if (target == objectMarker)
				{
					if (lowerName == ZAP.P(3517))
					{
						return 0f;
					}
				}
				return base.EvaluateMember(target, name, last);
			}

			public override object EvaluateIdentifier(string name)
			{
				string lowerName = name.ToLowerInvariant();
				if (lowerName == ZAP.P(3526))
				{
					return true;
				}
				if (lowerName == ZAP.P(3535))
				{
					return false;
				}
				if (lowerName == ZAP.P(3433))
				{
					return 1f;
				}
				return base.EvaluateIdentifier(name);
			}

			/// <summary>
			/// Function names are case-insensitive. Unmatched names go to the base with the first
			/// letter upper-cased, so "sum" becomes "Sum".
			/// </summary>
			public override object InvokeFunction(string name, params object[] p)
			{
				string lowerName = name.ToLowerInvariant();
				switch (SAP.W(lowerName))
				{
					case 3381609815:
						if (lowerName == ZAP.P(3546))
						{
							// At least one argument is required, because p[0] is read
							// unconditionally.
							double minimum = Convert.ToDouble(p[0], CultureInfo);
							for (int i = 1; i < p.Length; i++)
							{
								minimum = Math.Min(minimum, (double)Convert.ToSingle(p[i], CultureInfo));
							}
							return minimum;
						}
						break;
					case 3617776409:
						if (lowerName == ZAP.P(3553))
						{
							double maximum = Convert.ToDouble(p[0], CultureInfo);
							for (int i = 1; i < p.Length; i++)
							{
								maximum = Math.Max(maximum, (double)Convert.ToSingle(p[i], CultureInfo));
							}
							return maximum;
						}
						break;
					case 959999494:
						if (lowerName == ZAP.P(3560))
						{
							// Both branches arrive already evaluated. A false condition returns
							// the third argument, anything else the second.
							if (Convert.ToBoolean(p[0], CultureInfo) != true)
							{
								return p[2];
							}
							return p[1];
						}
						break;
					case 699505802:
						if (lowerName == ZAP.P(3565))
						{
							return !Convert.ToBoolean(p[0], CultureInfo);
						}
						break;
					case 1563699588:
						if (lowerName == ZAP.P(3572))
						{
							bool anyTrue = Convert.ToBoolean(p[0], CultureInfo);
							for (int i = 1; i < p.Length; i++)
							{
								anyTrue = anyTrue || Convert.ToBoolean(p[i], CultureInfo);
							}
							return anyTrue;
						}
						break;
					case 254395046:
						if (lowerName == ZAP.P(3577))
						{
							bool allTrue = Convert.ToBoolean(p[0], CultureInfo);
							for (int i = 1; i < p.Length; i++)
							{
								allTrue = allTrue && Convert.ToBoolean(p[i], CultureInfo);
							}
							return allTrue;
						}
						break;
					case 151693739:
						if (lowerName == ZAP.P(3584))
						{
							// Zero-based index into a semicolon-separated list. For example, index
							// 1 of "a;b;c" gives "b". An out-of-range index or null list gives
							// null.
							int index = Convert.ToInt32(p[0], CultureInfo);
							string list = Convert.ToString(p[1], CultureInfo);
							string[] items;

							if (list != null)
							{
								items = list.Split(';');
								if (index >= 0 && index < items.Length)
								{
									return items[index];
								}
							}
							return null;
						}
						break;
					case 541007246:
						if (lowerName == ZAP.P(3595))
						{
							string first = Convert.ToString(p[0], CultureInfo);
							string second = Convert.ToString(p[1], CultureInfo);
							// Case-insensitive equality of the two texts.
							return String.Compare(first, second, true) == 0;
						}
						break;
					case 1530244645:
						if (lowerName == ZAP.P(3610))
						{
							float x = Convert.ToSingle(p[0], CultureInfo);
							float y = Convert.ToSingle(p[1], CultureInfo);
							return new Point(x, y);
						}
						break;
					case 4068572263:
						if (lowerName == ZAP.P(3617))
						{
							object value = p[0];
							if (value is Point)
							{
								return ((Point)value).X;
							}
							return value;
						}
						break;
					case 4051794644:
						if (lowerName == ZAP.P(3626))
						{
							object value = p[0];
							if (value is Point)
							{
								return ((Point)value).Y;
							}
							return value;
						}
						break;
					case 1190725500:
						if (lowerName == ZAP.P(3635))
						{
							int red = Convert.ToInt32(p[0], CultureInfo);
							int green = Convert.ToInt32(p[1], CultureInfo);
							int blue = Convert.ToInt32(p[2], CultureInfo);
							return Shape.PlatformHelper.CreateColor(red, green, blue);
						}
						break;
					case 1089765596:
						if (lowerName == ZAP.P(3642))
						{
							TColor color = (TColor)p[0];
							return Shape.PlatformHelper.GetR(color);
						}
						break;
					case 18738364:
						if (lowerName == ZAP.P(3649))
						{
							TColor color = (TColor)p[0];
							return Shape.PlatformHelper.GetG(color);
						}
						break;
					case 2197550541:
						if (lowerName == ZAP.P(3660))
						{
							TColor color = (TColor)p[0];
							return Shape.PlatformHelper.GetB(color);
						}
						break;
					case 213683108:
						if (lowerName == ZAP.P(3669))
						{
							// An absolute value below the tolerance (default 1e-8) gives 0. For
							// example, (0.001, 0.01) gives 0, and -3 gives -1.
							double number = Convert.ToDouble(p[0], CultureInfo);
							double tolerance = 0.00000001;
							if (p.Length > 1)
							{
								tolerance = Convert.ToSingle(p[1], CultureInfo);
							}
							if (Math.Abs(number) < tolerance)
							{
								return 0;
							}
							if (number < 0)
							{
								return -1;
							}
							return 1;
						}
						break;
					case 1358899048:
						if (lowerName == ZAP.P(3678))
						{
							return PAP.K(Convert.ToDouble(p[0], CultureInfo));
						}
						break;
					case 3173440503:
						if (lowerName == ZAP.P(3685))
						{
							// Arguments come in as y then x, the same order as Math.Atan2.
							double y = Convert.ToDouble(p[0], CultureInfo);
							double x = Convert.ToDouble(p[1], CultureInfo);
							return Math.Atan2(y, x);
						}
						break;
					case 1195911285:
						if (lowerName == ZAP.P(3696))
						{
							double a1 = Convert.ToDouble(p[0], CultureInfo);
							double b1 = Convert.ToDouble(p[1], CultureInfo);
							double a2 = Convert.ToDouble(p[2], CultureInfo);
							double b2 = Convert.ToDouble(p[3], CultureInfo);
							// Computes sqrt((a1·b1)² + (a2·b2)²). For example, 3, 1, 4, 1 gives 5.
							return Math.Sqrt(Math.Pow(a1 * b1, 2) + Math.Pow(a2 * b2, 2));
						}
						break;
					case 250352406:
						if (lowerName == ZAP.P(3715))
						{
							return (Convert.ToDouble(p[0], CultureInfo) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
						}
						break;
					case 735142254:
						if (lowerName == ZAP.P(3728))
						{
							return p[0];
						}
						break;
					case 2002599567:
						if (lowerName == ZAP.P(3739))
						{
							return Double.NaN;
						}
						break;
					case 611865394:
						if (lowerName == ZAP.P(3768))
						{
							return Double.NaN;
						}
						break;
					case 408269525:
						if (lowerName == ZAP.P(3793))
						{
							return p;
						}
						break;
					case 4228402842:
						if (lowerName == ZAP.P(3810))
						{
							return 0.0;
						}
						break;
					case 1421198197:
						if (lowerName == ZAP.P(3829))
						{
							return 0.0;
						}
						break;
					case 2515107422:
						if (lowerName == ZAP.P(3850))
						{
							return p[0];
						}
						break;
					case 3118831744:
						if (lowerName == ZAP.P(3857))
						{
							return p[0];
						}
						break;
					case 3823748212:
						if (lowerName == ZAP.P(3872))
						{
							return p[0];
						}
						break;
					case 1998064821:
						if (lowerName == ZAP.P(3897))
						{
							return p[0];
						}
						break;
					case 1929537908:
						if (lowerName == ZAP.P(3924))
						{
							return p[0];
						}
						break;
					case 2080487922:
						if (lowerName == ZAP.P(3941))
						{
							return p[0];
						}
						break;
					case 1036253015:
						if (lowerName == ZAP.P(3950))
						{
							return p[0];
						}
						break;
					case 252445724:
						if (lowerName == ZAP.P(3967))
						{
							return false;
						}
						break;
				}
				string functionName = name.ToLowerInvariant();
				functionName = functionName[0].ToString().ToUpperInvariant() + functionName.Substring(1);
				return base.InvokeFunction(functionName, p);
			}

			/// <summary>
			/// Recursively unwraps Property and UserValue wrappers, then evaluates a KFP through
			/// the evaluator's context.
			/// </summary>
			private object SP(CFP evaluator, object value)
			{
				if (value is Property)
				{
					return SP(evaluator, ((Property)value).Value);
				}
				if (value is UserValue)
				{
					return SP(evaluator, ((UserValue)value).Value);
				}
				if (value is KFP)
				{
					return ((KFP)value).PN(evaluator.Context);
				}
				return value;
			}

			/// <summary>
			/// Unit conversions. The first divides by 25.4 (254 gives 10), the second by 72 (144
			/// gives 2), and the fourth passes the value through.
			/// </summary>
			public override double EvaluateQuantity(double value, string unit)
			{
				string lowerUnit = unit.ToLowerInvariant();
				if (lowerUnit == ZAP.P(3978))
				{
					return value / 25.4;
				}
				if (lowerUnit == ZAP.P(3983))
				{
					return value / 72;
				}
				if (lowerUnit == ZAP.P(3988))
				{
					return PAP.K(value);
				}
				if (lowerUnit == ZAP.P(3678))
				{
					return value;
				}
				return base.EvaluateQuantity(value, unit);
			}

			public Shape<TColor, TData> Shape
			{
				get { return shape; }
				private set { shape = value; }
			}
			private Shape<TColor, TData> shape;

			/// <summary>
			/// Sentinels compared by reference in EvaluateMember, so no other value can match them.
			/// </summary>
			private object referenceMarker = new object();
			private object objectMarker = new object();
		}
	}
}
