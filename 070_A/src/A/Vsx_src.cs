/*
 * Loads an embedded assembly on demand, decodes a table of strings from a manifest resource, and
 * evaluates shape-cell formulas against a shape's geometry, values and colours. Every lookup of a
 * name, attribute or keyword goes through StringTable.Get, so the string resource must decode
 * before any other class here does useful work. CellFormula compiles its expression once, caches
 * the evaluated result and falls back to a numeric value stored alongside the formula. During
 * evaluation the nested context class resolves names, members, functions and units against one
 * Shape, and uses two sentinel objects to carry state from a reference lookup into a later member
 * lookup. The geometry operator classes each write a distinct one-byte tag and pass their cells to
 * a visitor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using IxvoTran.Scripting;
using IxvoTran.Vsx;

namespace A
{
	/// <summary>
	/// Registers assembly and resource resolve handlers for the current AppDomain and holds the
	/// assembly loaded through them.
	/// </summary>
	internal class ResourceAssemblyLoader
	{
		/// <summary>
		/// The handlers are registered before Assembly.Load runs, because the "Name&amp;" name
		/// cannot be found by normal probing and only OnAssemblyResolve can satisfy it; in the
		/// reverse order the load would fail in the type initializer.
		/// </summary>
		static ResourceAssemblyLoader()
		{
			AppDomain currentDomain = AppDomain.CurrentDomain;
			currentDomain.AssemblyResolve += new ResolveEventHandler(ResourceAssemblyLoader.OnAssemblyResolve);
			AppDomain currentDomain2 = AppDomain.CurrentDomain;
			currentDomain2.ResourceResolve += new ResolveEventHandler(ResourceAssemblyLoader.OnResourceResolve);
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = ResourceAssemblyLoader.GetResourceName(executingAssembly);
			ResourceAssemblyLoader.resourceAssembly = Assembly.Load(text);
		}

		/// <summary>
		/// Empty on purpose: calling it only forces the static constructor to run, since the
		/// runtime runs a type initializer before any static member is first used.
		/// </summary>
		internal static void Initialize()
		{
		}

		/// <summary>
		/// Answers only for names that begin with the "Name&amp;" resource name; returning null for
		/// every other name lets other handlers or the default failure take over.
		/// </summary>
		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = ResourceAssemblyLoader.GetResourceName(executingAssembly);
			bool flag = args.Name.StartsWith(text);
			Assembly result;
			if (flag)
			{
				Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(text);
				// The manifest stream is passed with 97L to CCM.EE, and the byte array it returns
				// is loaded as an in-memory assembly.
				byte[] array = CCM.EE(97L, manifestResourceStream);
				result = Assembly.Load(array);
			}
			else
			{
				result = null;
			}
			return result;
		}

		private static string GetResourceName(Assembly assembly)
		{
			string text = assembly.FullName;
			int num = text.IndexOf(',');
			bool flag = num >= 0;
			if (flag)
			{
				text = text.Substring(0, num);
			}
			return text + '&';
		}

		/// <summary>
		/// Returns the loaded resource assembly only when one of its manifest resource names
		/// exactly matches the requested name; an unmatched name gives null so that resolution
		/// continues elsewhere.
		/// </summary>
		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			bool flag = ResourceAssemblyLoader.resourceAssembly != null;
			Assembly result;
			if (flag)
			{
				foreach (string text in ResourceAssemblyLoader.resourceAssembly.GetManifestResourceNames())
				{
					bool flag2 = text == args.Name;
					if (flag2)
					{
						return ResourceAssemblyLoader.resourceAssembly;
					}
				}
				result = null;
			}
			else
			{
				result = ResourceAssemblyLoader.resourceAssembly;
			}
			return result;
		}

		/// <summary>
		/// Set once in the static constructor and read by OnResourceResolve.
		/// </summary>
		private static readonly Assembly resourceAssembly;
	}

	/// <summary>
	/// Geometry operator whose binary tag is 1 and whose visitor call is ArcTo with the X, Y and A
	/// cells.
	/// </summary>
	internal class ArcToOperator : GeometryOperator
	{
		internal ArcToOperator(BFM evaluator) : base(evaluator)
		{
		}

		/// <summary>
		/// Creates an operator of the same type bound to the given evaluator and calls IE with the
		/// current instance before returning it.
		/// </summary>
		internal override GeometryStorage XE(BFM evaluator)
		{
			ArcToOperator arcToOperator = new ArcToOperator(evaluator);
			arcToOperator.IE(this);
			return arcToOperator;
		}

		internal override string QE()
		{
			return StringTable.Get(230);
		}

		/// <summary>
		/// The tag byte identifies the operator type in the binary form; each operator class here
		/// writes its own value (1 to 4), so a new operator needs an unused value.
		/// </summary>
		internal override void FE(BinaryWriter writer)
		{
			writer.Write((byte)1);
		}

		internal override void UE(GeometryVisitor visitor)
		{
			visitor.ArcTo(this.X, this.Y, this.A);
		}
	}

	/// <summary>
	/// Geometry operator with binary tag 2 that sends the X, Y, A, B, C and D cells to the
	/// visitor's Ellipse call, in that order.
	/// </summary>
	internal class EllipseOperator : GeometryOperator
	{
		internal EllipseOperator(BFM evaluator) : base(evaluator)
		{
		}

		internal override GeometryStorage XE(BFM evaluator)
		{
			EllipseOperator ellipseOperator = new EllipseOperator(evaluator);
			ellipseOperator.IE(this);
			return ellipseOperator;
		}

		internal override string QE()
		{
			return StringTable.Get(263);
		}

		internal override void FE(BinaryWriter writer)
		{
			writer.Write((byte)2);
		}

		internal override void UE(GeometryVisitor visitor)
		{
			visitor.Ellipse(this.X, this.Y, this.A, this.B, this.C, this.D);
		}
	}

	/// <summary>
	/// Geometry operator with binary tag 3.
	/// </summary>
	internal class EllipticalArcToOperator : GeometryOperator
	{
		internal EllipticalArcToOperator(BFM evaluator) : base(evaluator)
		{
		}

		internal override GeometryStorage XE(BFM evaluator)
		{
			EllipticalArcToOperator ellipticalArcToOperator = new EllipticalArcToOperator(evaluator);
			ellipticalArcToOperator.IE(this);
			return ellipticalArcToOperator;
		}

		internal override string QE()
		{
			return StringTable.Get(278);
		}

		internal override void FE(BinaryWriter writer)
		{
			writer.Write((byte)3);
		}

		internal override void UE(GeometryVisitor visitor)
		{
			// The argument order is A, B, X, Y, C, D, unlike the other operators, which pass X and
			// Y first.
			visitor.EllipticalArcTo(this.A, this.B, this.X, this.Y, this.C, this.D);
		}
	}

	/// <summary>
	/// One formula cell: the expression text, an optional stored result string with its parsed
	/// number, the compiled code, and the last evaluated value.
	/// </summary>
	internal class CellFormula
	{
		public CellFormula(string expression)
		{
			this.Expression = expression;
		}

		/// <summary>
		/// Evaluates on first use and returns the cached result afterwards. A null result is not
		/// cached, so it is recomputed on every call until Invalidate or a non-null result.
		/// </summary>
		public object GetValue(EvaluationContext context)
		{
			bool flag = this.cachedValue == null;
			if (flag)
			{
				this.cachedValue = this.Evaluate(context);
			}
			return this.cachedValue;
		}

		/// <summary>
		/// If the expression cannot be compiled, or evaluation throws, the stored numeric result is
		/// returned instead (possibly null).
		/// </summary>
		private object Evaluate(EvaluationContext context)
		{
			ByteCode compiledCode = this.CompiledCode;
			bool flag = compiledCode == null;
			object calculatedValueAsNumber;
			if (flag)
			{
				calculatedValueAsNumber = this.CalculatedValueAsNumber;
			}
			else
			{
				try
				{
					object obj = compiledCode.Evaluate(context);
					bool flag2 = obj is CellFormula;
					if (flag2)
					{
						// A formula that evaluates to another formula is resolved through that
						// formula's own cache.
						calculatedValueAsNumber = ((CellFormula)obj).GetValue(context);
					}
					else
					{
						bool flag3 = obj != null;
						if (flag3)
						{
							// Results are normalised to float where possible: the value is
							// formatted with the invariant culture and reparsed, so an int 3 or
							// the string "3.5" comes back as a float. A non-numeric string such as
							// "abc" is returned unchanged, while NaN and null fall back to the
							// stored number.
							string text = Convert.ToString(obj, CultureInfo.InvariantCulture);
							float num;
							bool flag4 = float.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out num);
							if (flag4)
							{
								bool flag5 = !float.IsNaN(num);
								if (flag5)
								{
									return num;
								}
							}
							else
							{
								return obj;
							}
						}
						calculatedValueAsNumber = this.CalculatedValueAsNumber;
					}
				}
				catch
				{
					calculatedValueAsNumber = this.CalculatedValueAsNumber;
				}
			}
			return calculatedValueAsNumber;
		}

		/// <summary>
		/// Clears only the cached result; the compiled code is kept, so the next GetValue
		/// re-evaluates without recompiling.
		/// </summary>
		internal void Invalidate()
		{
			this.cachedValue = null;
		}

		/// <summary>
		/// The clone gets the same expression, stored result, compiled code and cached value, so it
		/// starts in the same evaluated state as the source.
		/// </summary>
		public CellFormula Clone()
		{
			return new CellFormula(this.Expression)
			{
				calculatedValue = this.calculatedValue,
				calculatedValueAsNumber = this.calculatedValueAsNumber,
				byteCode = this.byteCode,
				cachedValue = this.cachedValue
			};
		}

		public override string ToString()
		{
			return this.Expression;
		}

		/// <summary>
		/// Gives formula evaluation a context that resolves names against the given shape.
		/// </summary>
		internal static EvaluationContext CreateContext<TColor, TImage>(Shape<TColor, TImage> shape) where TColor : struct
		{
			return new CellFormula.ShapeEvaluationContext<TColor, TImage>(shape);
		}

		/// <summary>
		/// If the attribute is missing, or holds the table string at 312, the element text is the
		/// expression. Otherwise the attribute value is the expression and the element text becomes
		/// the stored fallback result.
		/// </summary>
		internal static CellFormula FromXml(XmlNode node)
		{
			XmlAttribute property = node.Attributes[StringTable.Get(309)];
			bool flag = property != null;
			if (flag)
			{
				string value = property.Value;
				bool flag2 = value == StringTable.Get(312);
				if (flag2)
				{
					return new CellFormula(node.InnerText);
				}
				CellFormula cellFormula = new CellFormula(value);
				cellFormula.CalculatedValue = node.InnerText;
				return cellFormula;
			}
			return new CellFormula(node.InnerText);
		}

		/// <summary>
		/// Shared by every compilation: '!' is read as a reference and '^' as exponentiation.
		/// </summary>
		private static CompileOptions compileOptions = new CompileOptions
		{
			InterpretExclamationAsReference = true,
			InterpretCircumflexAsPower = true
		};

		/// <summary>
		/// Compiled lazily. Two text substitutions from the string table are applied before
		/// compiling. A failed compile leaves byteCode null, so the compile is attempted again on
		/// each later access.
		/// </summary>
		private IxvoTran.Scripting.ByteCode CompiledCode
		{
			get
			{
				bool flag = this.byteCode == null;
				if (flag)
				{
					try
					{
						string text = this.Expression.Replace(StringTable.Get(333), StringTable.Get(336)).Replace(StringTable.Get(341), StringTable.Get(346));
						this.byteCode = IxvoTran.Scripting.Compiler.Compile(text, CellFormula.compileOptions);
					}
					catch
					{
						this.byteCode = null;
					}
				}
				return this.byteCode;
			}
		}

		public string Expression
		{
			get
			{
				return this.expression;
			}
			private set
			{
				this.expression = value;
			}
		}

		/// <summary>
		/// Setting the string also sets the numeric fallback. "12.5" gives 12.5f; text that does
		/// not parse as a float, and null, give a null number.
		/// </summary>
		public string CalculatedValue
		{
			get
			{
				return this.calculatedValue;
			}
			set
			{
				this.calculatedValue = value;
				float num;
				bool flag = float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out num);
				if (flag)
				{
					this.calculatedValueAsNumber = new float?(num);
				}
				else
				{
					this.calculatedValueAsNumber = null;
				}
			}
		}

		public float? CalculatedValueAsNumber
		{
			get
			{
				return this.calculatedValueAsNumber;
			}
		}

		private IxvoTran.Scripting.ByteCode byteCode;

		private string calculatedValue;

		private float? calculatedValueAsNumber;

		private object cachedValue;

		private string expression;

		/// <summary>
		/// Resolves names used in a formula against one shape. Lookups are case-insensitive because
		/// names are lowercased before comparison, except where the original name is indexed or
		/// split.
		/// </summary>
		private class ShapeEvaluationContext<TColor, TImage> : IxvoTran.Scripting.EvaluationContext where TColor : struct
		{
			public ShapeEvaluationContext(Shape<TColor, TImage> a) : base(a)
			{
				this.Shape = a;
			}

			/// <summary>
			/// A table-matched target with at least one field is looked up through the shape's JH
			/// with the first field; if that gives null, the base resolver handles it. Another
			/// target name returns selfMarker, which EvaluateMember later recognises.
			/// </summary>
			public override object ResolveReference(string target, string[] fields)
			{
				bool flag = target == StringTable.Get(351) && fields.Length > 0;
				if (flag)
				{
					Shape<TColor, TImage> shape = this.Shape.JH(fields[0]);
					bool flag2 = shape != null;
					if (flag2)
					{
						return shape;
					}
				}
				else
				{
					bool flag3 = target == StringTable.Get(362);
					if (flag3)
					{
						return this.selfMarker;
					}
				}
				return base.ResolveReference(target, fields);
			}

			/// <summary>
			/// A name with the prefix from entry 377 followed by a number selects a geometry by
			/// 1-based index, so prefix plus "2" returns Geometries[1]. A non-numeric suffix makes
			/// int.Parse throw, and a number past the end throws on indexing.
			/// </summary>
			public override object ResolveObject(string name)
			{
				string text = name.ToLowerInvariant();
				bool flag = text.StartsWith(StringTable.Get(377));
				if (flag)
				{
					string text2 = text.Replace(StringTable.Get(377), "");
					int num = int.Parse(text2, base.CultureInfo) - 1;
					return this.Shape.Geometries[num];
				}
				string a;
				if ((a = text) != null)
				{
					if (a == StringTable.Get(394))
					{
						return this.Shape.Text;
					}
					if (a == StringTable.Get(409))
					{
						// Returns the cellMarker sentinel, whose members EvaluateMember always
						// answers with 0f.
						return this.cellMarker;
					}
					if (a == StringTable.Get(418))
					{
						return this.Shape.ScratchValues;
					}
					if (a == StringTable.Get(433))
					{
						return this.Shape.UserValues;
					}
					if (a == StringTable.Get(442))
					{
						return this.Shape.Controls;
					}
					if (a == StringTable.Get(459))
					{
						return this.Shape.Properties;
					}
					if (a == StringTable.Get(468))
					{
						return this.Shape.Actions;
					}
					if (a == StringTable.Get(483))
					{
						return this.Shape.ForegroundColor;
					}
					if (a == StringTable.Get(506))
					{
						return this.Shape.BackgroundColor;
					}
					if (a == StringTable.Get(525))
					{
						return 0;
					}
				}
				return base.ResolveObject(name);
			}

			/// <summary>
			/// Dispatches on the runtime type of the object to the left of the dot. Names that
			/// match no case fall through to the base implementation.
			/// </summary>
			public override object EvaluateMember(object target, string name, bool last)
			{
				string text = name.ToLowerInvariant();
				bool flag = target is Shape<TColor, TImage>;
				if (flag)
				{
					Shape<TColor, TImage> shape = (Shape<TColor, TImage>)target;
					bool flag2 = text.StartsWith(StringTable.Get(377));
					if (flag2)
					{
						string text2 = text.Replace(StringTable.Get(377), "");
						int num = int.Parse(text2, base.CultureInfo) - 1;
						return shape.Geometries[num];
					}
					string a;
					if ((a = text) != null)
					{
						if (a == StringTable.Get(459))
						{
							return shape.Properties;
						}
						if (a == StringTable.Get(433))
						{
							return shape.UserValues;
						}
						if (a == StringTable.Get(442))
						{
							return shape.Controls;
						}
						if (a == StringTable.Get(418))
						{
							return shape.ScratchValues;
						}
						if (a == StringTable.Get(468))
						{
							return shape.Actions;
						}
						if (a == StringTable.Get(483))
						{
							return shape.ForegroundColor;
						}
						if (a == StringTable.Get(506))
						{
							return shape.BackgroundColor;
						}
						if (a == StringTable.Get(525))
						{
							return 0;
						}
						if (a == StringTable.Get(548))
						{
							return 1f;
						}
					}
				}
				else
				{
					bool flag3 = target is Geometry;
					if (flag3)
					{
						Geometry geometry = (Geometry)target;
						// The member name is a cell letter followed by a 1-based operator index,
						// so "X3" asks Operators[2] for cell "X". The original name is split, not
						// the lowercased one.
						string text3 = name.Substring(0, 1);
						string text4 = name.Substring(1);
						int num2 = int.Parse(text4, base.CultureInfo) - 1;
						return geometry.Operators[num2].LE(text3);
					}
					bool flag4 = target is ACM;
					if (flag4)
					{
						object obj = null;
						ACM acm = (ACM)target;
						// With the prefix from entry 579 the rest is parsed as an integer key into
						// IdMap; other names use the indexer with the original-case name. An
						// unparsable key gives null.
						bool flag5 = text.StartsWith(StringTable.Get(579));
						if (flag5)
						{
							string value = text.Substring(StringTable.Get(579).Length);
							int key;
							bool flag6 = int.TryParse(value, NumberStyles.Any, base.CultureInfo, out key);
							if (flag6)
							{
								obj = acm.IdMap[key];
							}
						}
						else
						{
							obj = acm[name];
						}
						// Only the last member in a chain is unwrapped to a plain value; earlier
						// members keep the container so that further member access still works. A
						// Control is reduced to its X value.
						bool flag7 = last && obj != null;
						if (flag7)
						{
							obj = this.ResolveValue(acm.Evaluator, obj);
							bool flag8 = obj is Control;
							if (flag8)
							{
								obj = ((Control)obj).X;
							}
						}
						return obj;
					}
					bool flag9 = target is TCM;
					if (flag9)
					{
						TCM tcm = (TCM)target;
						// Same letter-plus-1-based-index form as for geometries; a GeometryStorage
						// entry is asked for the cell letter, and any other entry is returned as
						// is.
						string text5 = name.Substring(0, 1);
						string text6 = name.Substring(1);
						int index = int.Parse(text6, base.CultureInfo) - 1;
						object obj2 = tcm[index];
						bool flag10 = obj2 is GeometryStorage;
						if (flag10)
						{
							return ((GeometryStorage)obj2).LE(text5);
						}
						return obj2;
					}
					else
					{
						bool flag11 = target == this.selfMarker;
						if (flag11)
						{
							string a2;
							if ((a2 = text) != null)
							{
								if (a2 == StringTable.Get(588) || a2 == StringTable.Get(607))
								{
									return 1f;
								}
							}
						}
						else
						{
							// Every member of the cell sentinel gives 0f, whether or not the name
							// matches entry 632.
							bool flag12 = target == this.cellMarker;
							if (flag12)
							{
								string a3;
								if ((a3 = text) != null)
								{
									if (a3 == StringTable.Get(632))
									{
										return 0f;
									}
								}
								return 0f;
							}
						}
					}
				}
				return base.EvaluateMember(target, name, last);
			}

			/// <summary>
			/// Two table names map to the boolean constants, and the name at entry 548 gives 1f,
			/// the same value returned for that name as a shape member.
			/// </summary>
			public override object EvaluateIdentifier(string name)
			{
				string a = name.ToLowerInvariant();
				string a2;
				if ((a2 = a) != null)
				{
					if (a2 == StringTable.Get(641))
					{
						return true;
					}
					if (a2 == StringTable.Get(650))
					{
						return false;
					}
					if (a2 == StringTable.Get(548))
					{
						return 1f;
					}
				}
				return base.EvaluateIdentifier(name);
			}

			public override object InvokeFunction(string name, params object[] p)
			{
				// Function names are matched lowercased against a lazily built table mapping each
				// name to a case number. Unknown names are passed to the base with the first
				// letter uppercased, so "foo" becomes "Foo".
				string text = name.ToLowerInvariant();
				string a = text;
				string a2;
				object obj;
				object obj2;
				int num;
				if ((a2 = a) != null)
				{
					// Built on first call. As a static field of a generic class, each closed Shape
					// type argument pair gets its own table.
					if (functionIndices == null)
					{
						functionIndices = new Dictionary<string, int>(34)
						{
							{
								StringTable.Get(661),
								0
							},
							{
								StringTable.Get(668),
								1
							},
							{
								StringTable.Get(675),
								2
							},
							{
								StringTable.Get(680),
								3
							},
							{
								StringTable.Get(687),
								4
							},
							{
								StringTable.Get(692),
								5
							},
							{
								StringTable.Get(699),
								6
							},
							{
								StringTable.Get(710),
								7
							},
							{
								StringTable.Get(725),
								8
							},
							{
								StringTable.Get(732),
								9
							},
							{
								StringTable.Get(741),
								10
							},
							{
								StringTable.Get(750),
								11
							},
							{
								StringTable.Get(757),
								12
							},
							{
								StringTable.Get(764),
								13
							},
							{
								StringTable.Get(775),
								14
							},
							{
								StringTable.Get(784),
								15
							},
							{
								StringTable.Get(793),
								16
							},
							{
								StringTable.Get(800),
								17
							},
							{
								StringTable.Get(811),
								18
							},
							{
								StringTable.Get(830),
								19
							},
							{
								StringTable.Get(843),
								20
							},
							{
								StringTable.Get(854),
								21
							},
							{
								StringTable.Get(883),
								22
							},
							{
								StringTable.Get(908),
								23
							},
							{
								StringTable.Get(925),
								24
							},
							{
								StringTable.Get(944),
								25
							},
							{
								StringTable.Get(965),
								26
							},
							{
								StringTable.Get(972),
								27
							},
							{
								StringTable.Get(987),
								28
							},
							{
								StringTable.Get(1012),
								29
							},
							{
								StringTable.Get(1039),
								30
							},
							{
								StringTable.Get(1056),
								31
							},
							{
								StringTable.Get(1065),
								32
							},
							{
								StringTable.Get(1082),
								33
							}
						};
					}
					if (functionIndices.TryGetValue(a2, out num))
					{
						switch (num)
						{
						// Cases 0 and 1 fold the arguments with Math.Min and Math.Max, starting
						// from the first; for (3, 1, 2) case 0 gives 1.0 and case 1 gives 3.0. At
						// least one argument is required.
						case 0:
						{
							double num2 = Convert.ToDouble(p[0], base.CultureInfo);
							for (int i = 1; i < p.Length; i++)
							{
								num2 = Math.Min(num2, (double)Convert.ToSingle(p[i], base.CultureInfo));
							}
							return num2;
						}
						case 1:
						{
							double num2 = Convert.ToDouble(p[0], base.CultureInfo);
							for (int j = 1; j < p.Length; j++)
							{
								num2 = Math.Max(num2, (double)Convert.ToSingle(p[j], base.CultureInfo));
							}
							return num2;
						}
						// Only the chosen branch value is returned: a true condition gives p[1], a
						// false one p[2].
						case 2:
							if (!Convert.ToBoolean(p[0], base.CultureInfo))
							{
								return p[2];
							}
							return p[1];
						case 3:
							return !Convert.ToBoolean(p[0], base.CultureInfo);
						case 4:
						{
							bool flag = Convert.ToBoolean(p[0], base.CultureInfo);
							for (int k = 1; k < p.Length; k++)
							{
								flag = (flag || Convert.ToBoolean(p[k], base.CultureInfo));
							}
							return flag;
						}
						case 5:
						{
							bool flag2 = Convert.ToBoolean(p[0], base.CultureInfo);
							for (int l = 1; l < p.Length; l++)
							{
								flag2 = (flag2 && Convert.ToBoolean(p[l], base.CultureInfo));
							}
							return flag2;
						}
						// Picks a ';'-separated item by 0-based index: index 1 of "a;b;c" gives
						// "b". An out-of-range index or a null list gives null.
						case 6:
						{
							string value = Convert.ToString(p[1], base.CultureInfo);
							int num3 = Convert.ToInt32(p[0], base.CultureInfo);
							string[] array;
							if (value != null)
							{
								char[] separator = new char[]
								{
									';'
								};
								array = value.Split(separator);
								if (num3 >= 0 && num3 < array.Length)
								{
									return array[num3];
								}
							}
							return null;
						}
						// Case-insensitive string equality.
						case 7:
						{
							return string.Compare(Convert.ToString(p[0], base.CultureInfo), Convert.ToString(p[1], base.CultureInfo), true) == 0;
						}
						case 8:
						{
							float x = Convert.ToSingle(p[0], base.CultureInfo);
							float y = Convert.ToSingle(p[1], base.CultureInfo);
							return new Point((double)x, (double)y);
						}
						// Cases 9 and 10 take X or Y from a Point; any other argument is returned
						// unchanged.
						case 9:
							obj = p[0];
							if (!(obj is Point))
							{
								return obj;
							}
							return ((Point)obj).X;
						case 10:
							obj2 = p[0];
							if (!(obj2 is Point))
							{
								return obj2;
							}
							return ((Point)obj2).Y;
						// Cases 11 to 14 build or split a colour through the shape's
						// PlatformHelper, so the colour type follows the shape's TColor. Cases 12
						// to 14 cast p[0] directly and throw if it is not a TColor.
						case 11:
						{
							int r = Convert.ToInt32(p[0], base.CultureInfo);
							int g = Convert.ToInt32(p[1], base.CultureInfo);
							int b = Convert.ToInt32(p[2], base.CultureInfo);
							TColor v = this.Shape.PlatformHelper.CreateColor(r, g, b);
							return v;
						}
						case 12:
						{
							TColor v = (TColor)p[0];
							return this.Shape.PlatformHelper.GetR(v);
						}
						case 13:
						{
							TColor v = (TColor)p[0];
							return this.Shape.PlatformHelper.GetG(v);
						}
						case 14:
						{
							TColor v = (TColor)p[0];
							return this.Shape.PlatformHelper.GetB(v);
						}
						// Sign with a tolerance: values whose magnitude is below the tolerance
						// (default 1e-8, or p[1]) give 0. For example 1e-9 gives 0, -3 gives -1
						// and 0.5 gives 1.
						case 15:
						{
							double num4 = Convert.ToDouble(p[0], base.CultureInfo);
							double num5 = 1E-08;
							bool flag4 = p.Length > 1;
							if (flag4)
							{
								num5 = (double)Convert.ToSingle(p[1], base.CultureInfo);
							}
							bool flag5 = Math.Abs(num4) < num5;
							int result;
							if (flag5)
							{
								result = 0;
							}
							else
							{
								bool flag6 = num4 < 0.0;
								if (flag6)
								{
									result = -1;
								}
								else
								{
									result = 1;
								}
							}
							return result;
						}
						case 16:
						{
							double value2 = Convert.ToDouble(p[0], base.CultureInfo);
							return QCM.O(value2);
						}
						case 17:
						{
							double y2 = Convert.ToDouble(p[0], base.CultureInfo);
							double x2 = Convert.ToDouble(p[1], base.CultureInfo);
							return Math.Atan2(y2, x2);
						}
						// Returns sqrt((p0*p1)^2 + (p2*p3)^2); for (3, 1, 4, 1) this is sqrt(9 +
						// 16) = 5.
						case 18:
						{
							double num6 = Convert.ToDouble(p[0], base.CultureInfo);
							double num7 = Convert.ToDouble(p[1], base.CultureInfo);
							double num8 = Convert.ToDouble(p[2], base.CultureInfo);
							double a3 = Convert.ToDouble(p[3], base.CultureInfo);
							double a4 = Math.Pow(num6 * num7, 2.0);
							double a5 = Math.Pow(num8 * a3, 2.0);
							return Math.Sqrt(a4 + a5);
						}
						// Wraps an angle into [0, 2π). Adding 2π after the first remainder handles
						// negative input, which C# % leaves negative: -π/2 becomes 3π/2.
						case 19:
						{
							double value3 = Convert.ToDouble(p[0], base.CultureInfo);
							return (value3 % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
						}
						// Cases 20 to 33 return fixed values, the first argument, or the argument
						// array itself, without further computation.
						case 20:
							return p[0];
						case 21:
						case 22:
							return double.NaN;
						case 23:
							return p;
						case 24:
							return 0.0;
						case 25:
							return 0.0;
						case 26:
							return p[0];
						case 27:
							return p[0];
						case 28:
							return p[0];
						case 29:
							return p[0];
						case 30:
							return p[0];
						case 31:
							return p[0];
						case 32:
							return p[0];
						case 33:
							return false;
						}
					}
				}
				string text2 = text;
				a = text2;
				string text3 = a.Substring(0, 1).ToUpperInvariant() + a.Substring(1);
				return base.InvokeFunction(text3, p);
			}

			/// <summary>
			/// Unwraps nested Property and UserValue wrappers recursively until a plain value is
			/// reached. A CellFormula is evaluated through the evaluator's Context and its cache;
			/// any other value is returned as is.
			/// </summary>
			private object ResolveValue(BFM evaluator, object value)
			{
				bool flag = value is Property;
				object result;
				if (flag)
				{
					result = this.ResolveValue(evaluator, ((Property)value).Value);
				}
				else
				{
					bool flag2 = value is UserValue;
					if (flag2)
					{
						result = this.ResolveValue(evaluator, ((UserValue)value).Value);
					}
					else
					{
						bool flag3 = value is CellFormula;
						if (flag3)
						{
							result = ((CellFormula)value).GetValue(evaluator.Context);
						}
						else
						{
							result = value;
						}
					}
				}
				return result;
			}

			/// <summary>
			/// Converts a number with a unit suffix: the table units divide by 25.4, divide by 72,
			/// go through QCM.O, or are kept unchanged. Other units go to the base. For example,
			/// 50.8 with the first unit gives 2.
			/// </summary>
			public override double EvaluateQuantity(double value, string unit)
			{
				string a = unit.ToLowerInvariant();
				string a2;
				if ((a2 = a) != null)
				{
					if (a2 == StringTable.Get(1093))
					{
						return value / 25.4;
					}
					if (a2 == StringTable.Get(1098))
					{
						return value / 72.0;
					}
					if (a2 == StringTable.Get(1103))
					{
						return QCM.O(value);
					}
					if (a2 == StringTable.Get(793))
					{
						return value;
					}
				}
				return base.EvaluateQuantity(value, unit);
			}

			public Shape<TColor, TImage> Shape
			{
				get
				{
					return this.shape;
				}
				private set
				{
					this.shape = value;
				}
			}

			private static Dictionary<string, int> functionIndices;

			private Shape<TColor, TImage> shape;

			/// <summary>
			/// Identity sentinels: ResolveObject and ResolveReference return them, and
			/// EvaluateMember compares by reference to tell which lookup produced the target.
			/// </summary>
			private object selfMarker = new object();

			private object cellMarker = new object();
		}
	}

	/// <summary>
	/// Decodes length-prefixed UTF-16 strings from one byte array. The argument to Get is a byte
	/// offset into that array, which is why callers pass spaced values such as 230, 263 and 278
	/// instead of consecutive indices.
	/// </summary>
	internal class StringTable
	{
		/// <summary>
		/// Loads the string data once from a manifest resource. The Base64 literal is turned into
		/// the resource name, and the stream goes through CCM.EE with 97L.
		/// </summary>
		static StringTable()
		{
			bool flag = StringTable.data == null;
			if (flag)
			{
				string text = "TWluZEZ1c2lvbi5Wc3gk";
				byte[] array = Convert.FromBase64String(text);
				text = Encoding.UTF8.GetString(array, 0, array.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				StringTable.data = CCM.EE(97L, manifestResourceStream);
			}
		}

		/// <summary>
		/// The prefix length counts bytes. High bit clear means a one-byte length of 0 to 127. The
		/// pattern 10 in the top bits gives a 14-bit length over two bytes, so 0x81 0x00 is 256
		/// bytes. The pattern 11 gives a 30-bit length over four bytes.
		/// </summary>
		internal static string Get(int index)
		{
			int num = 0;
			bool flag = (StringTable.data[index] & 128) == 0;
			if (flag)
			{
				num = (int)StringTable.data[index];
				index++;
			}
			else
			{
				bool flag2 = (StringTable.data[index] & 64) == 0;
				if (flag2)
				{
					num = (int)((StringTable.data[index] & 127) << 8);
					num |= (int)StringTable.data[index + 1];
					index += 2;
				}
				else
				{
					num = (int)((StringTable.data[index] & 63) << 24);
					num |= (int)(StringTable.data[index + 1] << 16);
					num |= (int)(StringTable.data[index + 2] << 8);
					num |= (int)StringTable.data[index + 3];
					index += 4;
				}
			}
			// A zero length gives the empty string without decoding. Otherwise the bytes are
			// decoded as UTF-16, so 6 bytes become 3 characters, and the result is interned so
			// repeated lookups share one instance.
			bool flag3 = num < 1;
			string result;
			if (flag3)
			{
				result = string.Empty;
			}
			else
			{
				string @string = Encoding.Unicode.GetString(StringTable.data, index, num);
				result = string.Intern(@string);
			}
			return result;
		}

		internal static readonly byte[] data;
	}

	/// <summary>
	/// Geometry operator with binary tag 4 that passes only its X and Y cells to the visitor's
	/// LineTo call.
	/// </summary>
	internal class LineToOperator : GeometryOperator
	{
		internal LineToOperator(BFM evaluator) : base(evaluator)
		{
		}

		internal override GeometryStorage XE(BFM evaluator)
		{
			LineToOperator lineToOperator = new LineToOperator(evaluator);
			lineToOperator.IE(this);
			return lineToOperator;
		}

		internal override string QE()
		{
			return StringTable.Get(1123);
		}

		internal override void FE(BinaryWriter writer)
		{
			writer.Write((byte)4);
		}

		internal override void UE(GeometryVisitor visitor)
		{
			visitor.LineTo(this.X, this.Y);
		}
	}
}
