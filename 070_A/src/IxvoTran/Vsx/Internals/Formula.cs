/*
 * Wraps one shape-sheet expression and evaluates it against a shape. The expression is compiled
 * lazily into byte code and the result is cached. Any failure, null or NaN falls back to a numeric
 * value parsed from stored text. The nested context tells the scripting engine how to resolve
 * names, members and functions for a shape. It covers geometry rows, property dictionaries,
 * storage lists and a set of built-in functions, and passes anything unknown to the base context.
 */
namespace IxvoTran.Vsx.Internals
{
	using System;
	using System.Globalization;
	using System.Xml;
	using IxvoTran.Scripting;

	internal class Formula
	{
		/// <summary>
		/// Shared by every compilation. '!' is read as a reference operator and '^' as power.
		/// </summary>
		private static CompileOptions compileOptions = new CompileOptions() { InterpretExclamationAsReference = true, InterpretCircumflexAsPower = true };

		/// <summary>
		/// Stays null until CompiledExpression compiles successfully.
		/// </summary>
		private ByteCode byteCode;
		private string calculatedValue;
		/// <summary>
		/// Set only through the CalculatedValue setter, so it always matches calculatedValue's
		/// parse result.
		/// </summary>
		private float? calculatedValueAsNumber;
		/// <summary>
		/// Null means "not yet computed"; ResetValue clears it so the next GetValue recalculates.
		/// </summary>
		private object cachedValue;

		public Formula(string expression)
		{
			Expression = expression;
		}

		public override string ToString()
		{
			return Expression;
		}

		/// <summary>
		/// The clone shares the compiled byte code and the cached result instead of recompiling.
		/// </summary>
		public Formula Clone()
		{
			Formula clone = new Formula(Expression);
			clone.calculatedValue = calculatedValue;
			clone.calculatedValueAsNumber = calculatedValueAsNumber;
			clone.byteCode = byteCode;
			clone.cachedValue = cachedValue;
			return clone;
		}

		internal static IxvoTran.Scripting.EvaluationContext CreateContext<TColor, TFont>(Shape<TColor, TFont> shape) where TColor : struct
		{
			return new ShapeEvaluationContext<TColor, TFont>(shape);
		}

		/// <summary>
		/// When the node's attribute is present and differs from the compared value, the attribute
		/// becomes the expression and the inner text becomes the fallback value. Otherwise the
		/// inner text itself is the expression.
		/// </summary>
		internal static Formula FromXml(XmlNode node)
		{
			if (node.Attributes[StringTable.Get(59)] != null)
			{
				string expression = node.Attributes[StringTable.Get(59)].Value;

				if (expression != StringTable.Get(62))
				{
					Formula formula = new Formula(expression);
					formula.CalculatedValue = node.InnerText;
					return formula;
				}
			}

			return new Formula(node.InnerText);
		}

		internal void ResetValue()
		{
			cachedValue = null;
		}

		public object GetValue(IxvoTran.Scripting.EvaluationContext context)
		{
			// If Calculate returns null, nothing is cached and the next call evaluates again.
			if (cachedValue == null)
			{
				cachedValue = Calculate(context);
			}

			return cachedValue;
		}

		/// <summary>
		/// Fallback order: with no compiled code, a null result, a NaN result or an exception, the
		/// parsed CalculatedValue is returned. A Formula result is evaluated recursively. Anything
		/// that parses as a float is returned as a float. A result that does not parse, such as a
		/// point or a color, is returned unchanged.
		/// </summary>
		private object Calculate(IxvoTran.Scripting.EvaluationContext context)
		{
			ByteCode code = CompiledExpression;

			if (code == null)
			{
				return CalculatedValueAsNumber;
			}

			try
			{
				object result = code.Evaluate(context);

				if (result is Formula)
				{
					return ((Formula)result).GetValue(context);
				}

				if (result != null)
				{
					string text = Convert.ToString(result, CultureInfo.InvariantCulture);
					float number;

					// The text "NaN" parses successfully, so this check sends it to the fallback
					// instead of returning it.
					if (float.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
					{
						if (!float.IsNaN(number))
						{
							return number;
						}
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
				return CalculatedValueAsNumber;
			}
		}

		public string Expression { get; private set; }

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
				// For example, "12.5" stores 12.5f, while "abc" or null stores null.
				if (float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
				{
					calculatedValueAsNumber = number;
					return;
				}

				calculatedValueAsNumber = null;
			}
		}

		public float? CalculatedValueAsNumber
		{
			get
			{
				return calculatedValueAsNumber;
			}
		}

		private ByteCode CompiledExpression
		{
			get
			{
				// A failed compile leaves byteCode null, so each later access tries to compile
				// again.
				if (byteCode == null)
				{
					try
					{
						// The expression text is rewritten by two substitutions before it is
						// compiled.
						string source = Expression.Replace(StringTable.Get(83), StringTable.Get(86)).Replace(StringTable.Get(91), StringTable.Get(96));
						byteCode = IxvoTran.Scripting.Compiler.Compile(source, compileOptions);
					}
					catch
					{
						byteCode = null;
					}
				}

				return byteCode;
			}
		}

		/// <summary>
		/// Binds one shape to the scripting engine. The control and scratch fields are placeholder
		/// objects; EvaluateMember recognises them by identity.
		/// </summary>
		private class ShapeEvaluationContext<TColor, TFont> : IxvoTran.Scripting.EvaluationContext where TColor : struct
		{
			public ShapeEvaluationContext(Shape<TColor, TFont> shape)
				: base(shape)
			{
				this.Shape = shape;
			}

			object control = new object();
			object scratch = new object();

			public override object ResolveReference(string target, string[] fields)
			{
				// For "shape" with a field, a sibling shape found by that name is returned; when
				// there is none, resolution falls through to the base context.
				if (target == "shape")
				{
					if (fields.Length > 0)
					{
						var otherShape = Shape.SiblingByName(fields[0]);

						if (otherShape != null)
						{
							return otherShape;
						}
					}
				}
				else if (target == "control")
				{
					return control;
				}

				return base.ResolveReference(target, fields);
			}

			public override object ResolveObject(string name)
			{
				string lowName = name.ToLowerInvariant();

				// Geometry names are 1-based. "Geo2" becomes "2" and resolves to Geometries[1].
				if (lowName.StartsWith("geo"))
				{
					string numbStr = lowName.Replace("geo", "");
					int numb = int.Parse(numbStr, CultureInfo) - 1;
					return Shape.Geometries[numb];
				}

				switch (lowName)
				{
					case "text":
						return Shape.Text;
					case "scratch":
						return scratch;

					case "scratchvalues":
						return Shape.ScratchValues;
					case "uservalues":
						return Shape.UserValues;
					case "controls":
						return Shape.Controls;
					case "properties":
						return Shape.Properties;
					case "actions":
						return Shape.Actions;
					case "foreground":
						return Shape.ForegroundColor;
					case "background":
						return Shape.BackgroundColor;
					case "value":
						return 0;
				}

				return base.ResolveObject(name);
			}

			public override object EvaluateMember(object target, string name, bool last)
			{
				string lowName = name.ToLowerInvariant();

				if (target is IxvoTran.Vsx.Shape<TColor, TFont>)
				{
					IxvoTran.Vsx.Shape<TColor, TFont> shape = (IxvoTran.Vsx.Shape<TColor, TFont>)target;

					// "geometrysize" also starts with "geo", but stripping that prefix would leave
					// "metrysize", which cannot be parsed. It is therefore excluded here and
					// answered by the switch below.
					if (lowName.StartsWith("geo") && lowName != "geometrysize")
					{
						string numbStr = lowName.Replace("geo", "");
						int numb = int.Parse(numbStr, CultureInfo) - 1;
						return shape.Geometries[numb];
					}

					switch (lowName)
					{
						case "properties":
							return shape.Properties;
						case "uservalues":
							return shape.UserValues;
						case "controls":
							return shape.Controls;
						case "scratchvalues":
							return shape.ScratchValues;
						case "actions":
							return shape.Actions;
						case "foreground":
							return shape.ForegroundColor;
						case "background":
							return shape.BackgroundColor;
						case "value":
							return 0;
						case "geometrysize":
							return 1.0f;
					}
				}
				else if (target is Geometry)
				{
					Geometry geo = (Geometry)target;
					// Splits the member into one cell letter and a 1-based row number. For
					// example, "X3" reads cell "X" of Operators[2].
					string name2 = name.Substring(0, 1);
					string index = name.Substring(1);
					int operIndex = int.Parse(index, CultureInfo) - 1;
					return geo.Operators[operIndex].GetIndexerItem(name2);
				}
				else if (target is PropertyDictionary)
				{
					object ret = null;

					PropertyDictionary entries = (PropertyDictionary)target;

					// For example, "id5" looks up IdMap[5]; any other name is used as a dictionary
					// key.
					if (lowName.StartsWith("id"))
					{
						string numbStr = lowName.Substring("id".Length);
						int key;
						if (int.TryParse(numbStr, NumberStyles.Any, CultureInfo, out key))
						{
							ret = entries.IdMap[key];
						}
					}
					else
					{
						ret = entries[name];
					}

					// Only the last member of a chain is reduced to a value, and a control is
					// reduced to its X. Intermediate members stay as objects so later members can
					// be read from them.
					if (last && ret != null)
					{
						ret = Evaluate(entries.Evaluator, ret);

						if (ret is IxvoTran.Vsx.Control)
						{
							ret = ((IxvoTran.Vsx.Control)ret).X;
						}
					}

					return ret;
				}
				else if (target is IStorageList)
				{
					IStorageList geo = (IStorageList)target;
					string name2 = name.Substring(0, 1);
					string index = name.Substring(1);
					int operIndex = int.Parse(index, CultureInfo) - 1;
					// Items that are not geometry storage are returned whole, and the leading
					// letter is ignored.
					object ret = geo[operIndex];

					if (ret is GeometryStorage)
					{
						return ((GeometryStorage)ret).GetIndexerItem(name2);
					}

					return ret;
				}
				else if (target == control)
				{
					switch (lowName)
					{
						case "selected":
							return 1.0f;
						case "hover":
							return 1.0f;
					}
				}
				else if (target == scratch)
				{
					return 0.0f;
				}

				return base.EvaluateMember(target, name, last);
			}

			public override object EvaluateIdentifier(string name)
			{
				string lowName = name.ToLowerInvariant();

				switch (lowName)
				{
					case "true":
						return true;
					case "false":
						return false;
					case "geometrysize":
						return 1.0f;
				}

				return base.EvaluateIdentifier(name);
			}

			public override object InvokeFunction(string name, params object[] p)
			{
				string text = name.ToLowerInvariant();

				switch (text)
				{
					case "min":
						{
							double min = Convert.ToDouble(p[0], CultureInfo);

							for (int i = 1; i < p.Length; i++)
							{
								min = Math.Min(min, Convert.ToSingle(p[i], CultureInfo));
							}

							return min;
						}
					case "max":
						{
							double max = Convert.ToDouble(p[0], CultureInfo);

							for (int i = 1; i < p.Length; i++)
							{
								max = Math.Max(max, Convert.ToSingle(p[i], CultureInfo));
							}

							return max;
						}
					case "choose":
						{
							// All arguments arrive already evaluated, so choose picks a value
							// rather than skipping work. The same applies to the loops in and and
							// or.
							bool selector = Convert.ToBoolean(p[0], CultureInfo);

							if (selector == true)
								return p[1];
							else
								return p[2];
						}
					case "not":
						{
							bool selector = Convert.ToBoolean(p[0], CultureInfo);
							return !selector;
						}
					case "and":
						{
							bool ret = Convert.ToBoolean(p[0], CultureInfo);

							for (int i = 1; i < p.Length; i++)
							{
								ret = ret == true ? Convert.ToBoolean(p[i], CultureInfo) : false;
							}

							return ret;
						}
					case "or":
						{
							bool ret = Convert.ToBoolean(p[0], CultureInfo);

							for (int i = 1; i < p.Length; i++)
							{
								ret = ret == true ? true : Convert.ToBoolean(p[i], CultureInfo);
							}

							return ret;
						}
					case "choosestr":
						{
							// Selects a zero-based entry from a semicolon-separated list. For
							// example, (1, "a;b;c") gives "b"; an index out of range gives null.
							int i = Convert.ToInt32(p[0], CultureInfo);
							string str = Convert.ToString(p[1], CultureInfo);

							if (str != null)
							{
								string[] split = str.Split(';');
								if (i >= 0 && i < split.Length)
									return split[i];
							}

							return null;
						}
					case "compare":
						{
							string lhs = Convert.ToString(p[0], CultureInfo);
							string rhs = Convert.ToString(p[1], CultureInfo);
							return string.Compare(lhs, rhs, true) == 0 ? true : false;
						}
					case "point":
						{
							float x = Convert.ToSingle(p[0], CultureInfo);
							float y = Convert.ToSingle(p[1], CultureInfo);
							return new IxvoTran.Vsx.Point(x, y);
						}
					case "getx":
						{
							object o = p[0];
							if (o is IxvoTran.Vsx.Point)
							{
								return ((IxvoTran.Vsx.Point)o).X;
							}
							return o;
						}
					case "gety":
						{
							object o = p[0];
							if (o is IxvoTran.Vsx.Point)
							{
								return ((IxvoTran.Vsx.Point)o).Y;
							}
							return o;
						}
					case "rgb":
						{
							int red = Convert.ToInt32(p[0], CultureInfo);
							int green = Convert.ToInt32(p[1], CultureInfo);
							int blue = Convert.ToInt32(p[2], CultureInfo);

							return Shape.PlatformHelper.CreateColor(red, green, blue);
						}
					case "red":
						{
							TColor color = (TColor)p[0];
							return Shape.PlatformHelper.GetR(color);
						}
					case "green":
						{
							TColor color = (TColor)p[0];
							return Shape.PlatformHelper.GetG(color);
						}
					case "blue":
						{
							TColor color = (TColor)p[0];
							return Shape.PlatformHelper.GetB(color);
						}
					case "sign":
						{
							double val = Convert.ToDouble(p[0], CultureInfo);
							// The optional second argument replaces the default tolerance. For
							// example, sign(0.05, 0.1) gives 0 and sign(-0.5) gives -1.
							double eps = 0.00000001;

							if (p.Length > 1)
							{
								eps = Convert.ToSingle(p[1], CultureInfo);
							}

							if (Math.Abs(val) < eps)
							{
								return 0;
							}
							else if (val < 0)
							{
								return -1;
							}

							return 1;
						}
					case "abs":
						{
							double val = Convert.ToDouble(p[0], CultureInfo);
							return Math.Abs(val);
						}
					case "atan2":
						{
							double x = Convert.ToDouble(p[0], CultureInfo);
							double y = Convert.ToDouble(p[1], CultureInfo);
							return Math.Atan2(x, y);
						}
					case "ellipseangle":
						{
							double rx = Convert.ToDouble(p[0], CultureInfo);
							double ry = Convert.ToDouble(p[1], CultureInfo);
							double x = Convert.ToDouble(p[2], CultureInfo);
							double y = Convert.ToDouble(p[3], CultureInfo);

							double lx = Math.Pow(rx * ry, 2.0);
							double ly = Math.Pow(x * y, 2.0);

							return Math.Sqrt(lx + ly);
						}
					case "radians":
						{
							double val = Convert.ToDouble(p[0], CultureInfo);
							// Wraps any angle into the range [0, 2π). For example, -π/2 becomes
							// 3π/2. The second modulo is needed because C#'s % keeps the sign of a
							// negative value.
							return (val % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
						}
					case "string":
						{
							return p[0];
						}
					// These function names are recognised here and answered with fixed values or
					// their first argument instead of being computed.
					case "pt1":
					case "pt2":
						{
							return double.NaN;
						}
					case "ellipticalarc":
						{
							return p;
						}
					case "anglemode":
						{
							return 0.0;
						}
					case "pathmode":
						{
							return 0.0;
						}
					case "cubicbezierm":
						{
							return p[0];
						}
					case "quadraticbezierm":
						{
							return p[0];
						}
					case "arcm":
						{
							return p[0];
						}
					case "ellipticalarcm":
						{
							return p[0];
						}
					case "typecontrol":
						{
							return p[0];
						}
					case "int":
						{
							return p[0];
						}
					case "setboolenumtag":
						{
							return false;
						}
				}

				if (text == StringTable.Get(815))
				{
					return p[0];
				}

				// Calling base method with first letter capitalized
				string methodName = name.ToLowerInvariant();
				// Names not handled above go to the base context with only the first letter in
				// upper case. For example, "SQRT" becomes "Sqrt".
				var firstChar = methodName[0];
				methodName = firstChar.ToString().ToUpperInvariant() + methodName.Substring(1);
				return base.InvokeFunction(methodName, p);
			}

			/// <summary>
			/// Unwraps properties and user values until it reaches a Formula, which it evaluates,
			/// or a plain value, which it returns.
			/// </summary>
			private object Evaluate(ShapeEvaluator ctxt, object value)
			{
				if (value is IxvoTran.Vsx.Property)
				{
					return Evaluate(ctxt, ((IxvoTran.Vsx.Property)value).Value);
				}
				if (value is IxvoTran.Vsx.UserValue)
				{
					return Evaluate(ctxt, ((IxvoTran.Vsx.UserValue)value).Value);
				}
				if (value is Formula)
				{
					return ((Formula)value).GetValue(ctxt.Context);
				}

				return value;
			}

			public override double EvaluateQuantity(double value, string unit)
			{
				string lowerUnit = unit.ToLowerInvariant();

				// Millimetres and points are divided into inches, using 25.4 mm or 72 pt per inch.
				// Pixel values go through SpacingHelper, and "abs" values pass through unchanged.
				switch (lowerUnit)
				{
					case "mm":
						return value / 25.4;
					case "pt":
						return value / 72.00;
					case "px":
						return SpacingHelper.AdjustSpacing(value);
					case "abs":
						return value;
				}

				return base.EvaluateQuantity(value, unit);
			}

			public IxvoTran.Vsx.Shape<TColor, TFont> Shape { get; private set; }
		}
	}
}
