/*
 * Evaluates spreadsheet-style formula strings against a drawing shape and caches the results. A
 * Formula lazily compiles its expression to ByteCode, runs it through an EvaluationContext, and
 * keeps the result until ResetCache is called; if there is no code, evaluation fails or the result
 * is NaN, it falls back to a precomputed value read from XML. CreateContext builds the nested
 * ShapeContext, which resolves shape-specific identifiers, members, functions and units before
 * deferring to the base context. Nested formulas and property or user-value wrappers are unwrapped
 * recursively, so one evaluation can pull in others.
 */
using System;
using System.Globalization;
using System.Xml;

using IxvoTran.Scripting;
using IxvoTran.Vsx;

internal class Formula
{
	public Formula(string expr)
	{
		Expression = expr;
	}

	public override string ToString()
	{
		return Expression;
	}

	/// <summary>
	/// Carries over the compiled code and all cached values, so the clone does not recompile and
	/// returns the same cached result until ResetCache is called on it.
	/// </summary>
	public Formula Clone()
	{
		return new Formula(Expression)
		{
			cachedValue = cachedValue,
			calculatedValueAsNumber = calculatedValueAsNumber,
			code = code,
			cachedValueAsObject = cachedValueAsObject,
		};
	}

	/// <summary>
	/// Static and shared by every compile in Code, so changing it affects all formulas.
	/// </summary>
	static CompileOptions compileOptions = new CompileOptions()
	{
		InterpretExclamationAsReference = true,
		InterpretCircumflexAsPower = true
	};

	/// <summary>
	/// The returned context resolves names against this shape first and passes anything unmatched
	/// to the base EvaluationContext.
	/// </summary>
	internal static EvaluationContext CreateContext<T0, T1>(Shape<T0, T1> shape)
		where T0 : struct
	{
		return new ShapeContext<T0, T1>(shape);
	}

	/// <summary>
	/// When the attribute is present and its value differs from the excluded resource string, that
	/// value becomes the expression and the inner text becomes the precomputed fallback. In every
	/// other case the inner text is the expression, and there is no fallback number.
	/// </summary>
	internal static Formula FromXml(XmlNode node)
	{
		if (node.Attributes[ResourceStrings.GetString(29259)] != null)
		{
			string calculatedValue = node.Attributes[ResourceStrings.GetString(29259)].Value;
			if (calculatedValue != ResourceStrings.GetString(28769))
			{
				return new Formula(calculatedValue)
				{
					CalculatedValue = node.InnerText
				};
			}
		}

		return new Formula(node.InnerText);
	}

	class ShapeContext<T0, T1> : EvaluationContext
		where T0 : struct
	{
		/// <summary>
		/// The shape goes to the base constructor and is also kept in the typed Shape property,
		/// which the overrides below use.
		/// </summary>
		public ShapeContext(Shape<T0, T1> shape)
			: base(shape)
		{
			Shape = shape;
		}

		public override object ResolveReference(string id, string[] qualifiedNameParts)
		{
			// A match with at least one name part looks up a shape by the first part; when none is
			// found, control falls through to the base resolver instead of returning null.
			if (id == ResourceStrings.GetString(29297) &&
				qualifiedNameParts.Length != 0)
			{
				Shape<T0, T1> found = Shape.FindShape(qualifiedNameParts[0]);
				if (found != null)
					return found;
			}
			else if (id == ResourceStrings.GetString(29407))
				return dummyUserValue;

			return base.ResolveReference(id, qualifiedNameParts);
		}

		/// <summary>
		/// Per-context sentinel objects, compared by reference and never read for content.
		/// </summary>
		object dummyUserValue = new object();
		object dummyScratchValue = new object();

		public override object ResolveObject(string id)
		{
			string lower = id.ToLowerInvariant();
			// The prefix is followed by a 1-based number, so the prefix followed by "3" selects
			// Geometries[2].
			if (lower.StartsWith(ResourceStrings.GetString(29349)))
			{
				int index = int.Parse(lower.Replace(ResourceStrings.GetString(29349), ""), CultureInfo) - 1;
				return Shape.Geometries[index];
			}

			if (lower == ResourceStrings.GetString(29323)) return Shape.Text;
			if (lower == ResourceStrings.GetString(29542)) return dummyScratchValue;
			if (lower == ResourceStrings.GetString(29315)) return Shape.ScratchValues;
			if (lower == ResourceStrings.GetString(29554)) return Shape.UserValues;
			if (lower == ResourceStrings.GetString(29512)) return Shape.Controls;
			if (lower == ResourceStrings.GetString(29559)) return Shape.Properties;
			if (lower == ResourceStrings.GetString(29329)) return Shape.Actions;
			if (lower == ResourceStrings.GetString(29505)) return Shape.ForegroundColor;
			if (lower == ResourceStrings.GetString(29481)) return Shape.BackgroundColor;
			if (lower == ResourceStrings.GetString(29533)) return 0;

			return base.ResolveObject(id);
		}

		/// <summary>
		/// Dispatches on the runtime type of host; names are lowercased for keyword matching, but
		/// the Geometry, GeometryList and plain ControlSet lookups use the name as given.
		/// </summary>
		public override object EvaluateMember(object host, string name, bool indexerAccess)
		{
			string l = name.ToLowerInvariant();

			if (host is Shape<T0, T1>)
			{
				Shape<T0, T1> shape = (Shape<T0, T1>)host;
				if (l.StartsWith(ResourceStrings.GetString(29479)))
				{
					int index = int.Parse(l.Replace(ResourceStrings.GetString(29479), ""), CultureInfo) - 1;
					return shape.Geometries[index];
				}

				if (l == ResourceStrings.GetString(29495)) return shape.Properties;
				if (l == ResourceStrings.GetString(29448)) return shape.UserValues;
				if (l == ResourceStrings.GetString(29453)) return shape.Controls;
				if (l == ResourceStrings.GetString(29466)) return shape.ScratchValues;
				if (l == ResourceStrings.GetString(29645)) return shape.Actions;
				if (l == ResourceStrings.GetString(29656)) return shape.ForegroundColor;
				if (l == ResourceStrings.GetString(29573)) return shape.BackgroundColor;
				if (l == ResourceStrings.GetString(29578)) return 0;
				if (l == ResourceStrings.GetString(29587)) return 1f;
			}
			else if (host is Geometry)
			{
				Geometry geom = (Geometry)host;
				// A name like "K3" splits into kind "K" and 1-based index 3, read as Operators[2].
				string kind = name.Substring(0, 1);
				int index = int.Parse(name.Substring(1), CultureInfo) - 1;

				return geom.Operators[index].GetElementValue(kind);
			}
			else if (host is ControlSet)
			{
				object result = null;
				var map = (ControlSet)host;
				// The prefixed form looks a control up by its numeric id in IdMap, not by
				// position. If the id does not parse, result stays null.
				if (l.StartsWith(ResourceStrings.GetString(28796)))
				{
					int id;
					if (int.TryParse(l.Substring(ResourceStrings.GetString(28796).Length), NumberStyles.Any, CultureInfo, out id))
						result = map.IdMap[id];
				}
				else
					result = map[name];

				// Indexer access needs a value rather than the object: wrappers and formulas are
				// resolved to their cached result, and a Control is reduced to its X.
				if (indexerAccess && result != null)
				{
					result = ForceCachedValue(map.Evaluator, result);

					if (result is Control)
						result = ((Control)result).X;
				}

				return result;
			}
			else if (host is GeometryList)
			{
				var geometries = (GeometryList)host;

				string kind = name.Substring(0, 1);
				int index = int.Parse(name.Substring(1), CultureInfo) - 1;
				object result = geometries[index];

				// A storage entry yields one element chosen by kind; any other entry is returned
				// as it is.
				if (result is GeometryStorage)
				{
					var store = (GeometryStorage)result;
					return store.GetElementValue(kind);
				}
				else
					return result;
			}
			else if (host == dummyUserValue)
			{
				if (l == ResourceStrings.GetString(28785)) return 1f;
				if (l == ResourceStrings.GetString(28739)) return 1f;
			}
			else if (host == dummyScratchValue)
			{
				// Every member of the scratch sentinel evaluates to 0.
				return 0f;
			}

			return base.EvaluateMember(host, name, indexerAccess);
		}

		public override object EvaluateIdentifier(string id)
		{
			string lower = id.ToLowerInvariant();
			if (lower == ResourceStrings.GetString(28812)) return true;
			if (lower == ResourceStrings.GetString(28817)) return false;
			if (lower == ResourceStrings.GetString(29035)) return 1f;

			return base.EvaluateIdentifier(id);
		}

		public override object InvokeFunction(string name, params object[] args)
		{
			string lower = name.ToLowerInvariant();

			// Folds all arguments starting from the first; args[0] is required, and the result is
			// a double.
			if (lower == ResourceStrings.GetString(29042))
			{
				double min = Convert.ToDouble(args[0], CultureInfo);
				for (int i = 1; i < args.Length; i++)
					min = Math.Min(min, Convert.ToSingle(args[i], CultureInfo));
				return min;
			}

			if (lower == ResourceStrings.GetString(29046))
			{
				double max = Convert.ToDouble(args[0], CultureInfo);
				for (int i = 1; i < args.Length; i++)
					max = Math.Max(max, Convert.ToSingle(args[i], CultureInfo));
				return max;
			}

			if (lower == ResourceStrings.GetString(28958))
			{
				// args[0] selects the branch: false returns args[2], and anything else returns
				// args[1].
				if (!Convert.ToBoolean(args[0], CultureInfo))
					return args[2];
				else
					return args[1];
			}

			if (lower == ResourceStrings.GetString(29002))
				return !Convert.ToBoolean(args[0], CultureInfo);

			if (lower == ResourceStrings.GetString(28944))
			{
				bool anyTrue = Convert.ToBoolean(args[0], CultureInfo);
				for (int i = 1; i < args.Length; i++)
					anyTrue = anyTrue || Convert.ToBoolean(args[i], CultureInfo);
				return anyTrue;
			}

			if (lower == ResourceStrings.GetString(29006))
			{
				bool allTrue = Convert.ToBoolean(args[0], CultureInfo);
				for (int i = 1; i < args.Length; i++)
					allTrue = allTrue && Convert.ToBoolean(args[i], CultureInfo);
				return allTrue;
			}

			if (lower == ResourceStrings.GetString(29157))
			{
				int index = Convert.ToInt32(args[0], CultureInfo);
				string split = Convert.ToString(args[1], CultureInfo);
				string[] values;

				// args[1] is split on ';' and args[0] is a zero-based index, so "a;b;c" with 1
				// returns "b". An index out of range returns null.
				if (split != null)
				{
					values = split.Split(';');
					if (index >= 0 && index < values.Length)
						return values[index];
				}

				return null;
			}

			if (lower == ResourceStrings.GetString(29142))
			{
				string s = Convert.ToString(args[0], CultureInfo);
				string t = Convert.ToString(args[1], CultureInfo);
				// Compares while ignoring case, using the current culture.
				return string.Compare(s, t, true) == 0;
			}

			if (lower == ResourceStrings.GetString(28994))
			{
				float x = Convert.ToSingle(args[0], CultureInfo);
				float y = Convert.ToSingle(args[1], CultureInfo);
				return new Point(x, y);
			}

			if (lower == ResourceStrings.GetString(29072))
			{
				// A non-Point argument passes through unchanged, so a plain number works too.
				object px = args[0];
				if (px is Point)
					return ((Point)px).X;
				return px;
			}

			if (lower == ResourceStrings.GetString(30312))
			{
				object py = args[0];
				if (py is Point)
					return ((Point)py).Y;
				return py;
			}

			if (lower == ResourceStrings.GetString(28998))
			{
				int r = Convert.ToInt32(args[0], CultureInfo);
				int g = Convert.ToInt32(args[1], CultureInfo);
				int bl = Convert.ToInt32(args[2], CultureInfo);
				return Shape.PlatformHelper.CreateColor(r, g, bl);
			}

			if (lower == ResourceStrings.GetString(29018))
			{
				// Unboxes args[0] to T0, so the argument must be a boxed T0 and nothing else.
				T0 color = (T0)args[0];
				return Shape.PlatformHelper.GetR(color);
			}

			if (lower == ResourceStrings.GetString(29170))
			{
				T0 color = (T0)args[0];
				return Shape.PlatformHelper.GetG(color);
			}

			if (lower == ResourceStrings.GetString(30579))
			{
				T0 color = (T0)args[0];
				return Shape.PlatformHelper.GetB(color);
			}

			if (lower == ResourceStrings.GetString(31336))
			{
				// Returns 0 when |value| is below the tolerance (default 1e-08, or args[1]), else
				// -1 or 1. For example, -0.5 gives -1, and 1e-9 gives 0.
				double value = Convert.ToDouble(args[0], CultureInfo);
				double tolerance = 1e-08;
				if (args.Length > 1)
					tolerance = Convert.ToSingle(args[1], CultureInfo);
				if (Math.Abs(value) < tolerance)
					return 0;
				if (value < 0)
					return -1;
				return 1;
			}

			if (lower == ResourceStrings.GetString(29022))
				return ModelUtils.DegreesToRadians(Convert.ToDouble(args[0], CultureInfo));

			if (lower == ResourceStrings.GetString(29120))
			{
				double dy = Convert.ToDouble(args[0], CultureInfo);
				double dx = Convert.ToDouble(args[1], CultureInfo);
				return Math.Atan2(dy, dx);
			}

			if (lower == ResourceStrings.GetString(31332))
			{
				double constA = Convert.ToDouble(args[0], CultureInfo);
				double valueA = Convert.ToDouble(args[1], CultureInfo);
				double constB = Convert.ToDouble(args[2], CultureInfo);
				double valueB = Convert.ToDouble(args[3], CultureInfo);
				// Computes the length of a scaled vector: (1, 3, 1, 4) gives sqrt(9 + 16) = 5.
				return Math.Sqrt(Math.Pow(constA * valueA, 2) + Math.Pow(constB * valueB, 2));
			}

			if (lower == ResourceStrings.GetString(31304))
			{
				// Brings any angle into [0, 2π): adding 2π after the first % handles negative
				// input, so -π/2 becomes 3π/2.
				return (Convert.ToDouble(args[0], CultureInfo) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
			}

			if (lower == ResourceStrings.GetString(29146))
				return args[0];

			if (lower == ResourceStrings.GetString(31275) ||
				lower == ResourceStrings.GetString(31299))
				return double.NaN;

			if (lower == ResourceStrings.GetString(31235))
				return args;

			if (lower == ResourceStrings.GetString(31346))
				return 0.0;

			if (lower == ResourceStrings.GetString(31433))
				return 0.0;

			if (lower == ResourceStrings.GetString(28970) ||
				lower == ResourceStrings.GetString(29088) ||
				lower == ResourceStrings.GetString(31286) ||
				lower == ResourceStrings.GetString(31407) ||
				lower == ResourceStrings.GetString(31256) ||
				lower == ResourceStrings.GetString(31331) ||
				lower == ResourceStrings.GetString(31249))
				return args[0];

			if (lower == ResourceStrings.GetString(29148))
				return false;

			// Unmatched names reach the base context lowercased with the first letter capitalised,
			// so "fOO" becomes "Foo". A zero-length name has no first character and throws here.
			string expr = name.ToLowerInvariant();
			char c = expr[0];
			expr = c.ToString().ToUpperInvariant() + expr.Substring(1);

			return base.InvokeFunction(expr, args);
		}

		/// <summary>
		/// Recurses through Property and UserValue wrappers until a non-wrapper is reached. A
		/// Formula is evaluated in the evaluator's context and uses that formula's own cache.
		/// </summary>
		object ForceCachedValue(GeometryContext evaluator, object value)
		{
			if (value is Property)
				return ForceCachedValue(evaluator, ((Property)value).Value);

			if (value is UserValue)
				return ForceCachedValue(evaluator, ((UserValue)value).Value);

			if (value is Formula)
				return ((Formula)value).Evaluate(evaluator.Context);

			return value;
		}

		public override double EvaluateQuantity(double value, string unit)
		{
			string lower = unit.ToLowerInvariant();
			// One unit is divided by 25.4, another by 72, one is converted from degrees to
			// radians, and one passes through unchanged.
			if (lower == ResourceStrings.GetString(31658)) return value / 25.4;
			if (lower == ResourceStrings.GetString(31674)) return value / 72;
			if (lower == ResourceStrings.GetString(31673)) return ModelUtils.DegreesToRadians(value);
			if (lower == ResourceStrings.GetString(31677)) return value;

			return base.EvaluateQuantity(value, unit);
		}

		public Shape<T0, T1> Shape { get; private set; }
	}

	string expression;
	/// <summary>
	/// Compiled form of the expression, filled lazily by Code.
	/// </summary>
	ByteCode code;
	/// <summary>
	/// Raw precomputed text from XML; calculatedValueAsNumber is its parsed form, or null.
	/// </summary>
	string cachedValue;
	float? calculatedValueAsNumber;
	/// <summary>
	/// Evaluation cache. A null result is not remembered, so a formula that evaluates to null is
	/// recomputed on every call.
	/// </summary>
	object cachedValueAsObject;

	/// <summary>
	/// Clears only the evaluation result; the compiled code and the XML fallback are kept.
	/// </summary>
	internal void ResetCache()
	{
		cachedValueAsObject = null;
	}

	public object Evaluate(EvaluationContext context)
	{
		// The first context passed in decides the cached result, and later contexts are ignored
		// until ResetCache is called.
		if (cachedValueAsObject == null)
			cachedValueAsObject = CalculateValue(context);

		return cachedValueAsObject;
	}

	object CalculateValue(EvaluationContext context)
	{
		ByteCode c = Code;
		// Without compiled code the result is the XML fallback, which may be null.
		if (c == null)
			return CalculatedValueAsNumber;

		try
		{
			object value = c.Evaluate(context);

			// A formula that yields another formula returns that formula's evaluated result.
			if (value is Formula)
				return ((Formula)value).Evaluate(context);

			if (value != null)
			{
				float floatVal;
				// Any value whose invariant-culture string parses as a float is returned as that
				// float, so the double 2.0 becomes 2f. A NaN falls back to the XML value, and a
				// value that does not parse is returned as it is.
				if (float.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out floatVal))
				{
					if (!float.IsNaN(floatVal))
						return floatVal;
				}
				else
					return value;
			}

			return CalculatedValueAsNumber;
		}
		catch
		{
			// Any exception during evaluation falls back to the XML value instead of propagating.
			return CalculatedValueAsNumber;
		}
	}

	public string Expression
	{
		get
		{
			return expression;
		}
		private set
		{
			expression = value;
		}
	}

	public string CalculatedValue
	{
		get
		{
			return cachedValue;
		}
		set
		{
			cachedValue = value;
			float floatVal;
			// "12.5" stores 12.5f; text that does not parse, including null, stores null.
			if (float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out floatVal))
				calculatedValueAsNumber = floatVal;
			else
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

	ByteCode Code
	{
		get
		{
			// Compilation runs on first access, after two resource-string replacements in the
			// expression. If it fails, code stays null, so later accesses try to compile again.
			if (code == null)
			{
				try
				{
					string expr = Expression.Replace(ResourceStrings.GetString(28749), ResourceStrings.GetString(28764)).Replace(ResourceStrings.GetString(28755), ResourceStrings.GetString(28915));
					code = Compiler.Compile(expr, compileOptions);
				}
				catch
				{
					code = null;
				}
			}

			return code;
		}
	}
}
