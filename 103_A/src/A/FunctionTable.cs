using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	/// <summary>
	/// Provides a collection of <see cref="Function"/>s.
	/// </summary>
	/// <remarks>
	/// <para>
	/// For more information about the supported functions,
	/// see the <see href="UserGuideSection0LX.html">Functions</see> topic.
	/// </para>
	/// <para>
	/// The collection of supported functions is a static, global one.
	/// Functions cannot be added, removed or changed in runtime.
	/// </para>
	/// </remarks>
	sealed partial class FunctionTable : IExpressionEvaluator
	{
		/// <summary>
		/// Looks up rows of a range whose header columns match the keys of a table
		/// and returns the values of the given column.
		/// </summary>
		/// <param name="ctx">The evaluation context to use.</param>
		/// <param name="parameters">The function parameters.</param>
		/// <param name="name">The name of the function.</param>
		/// <returns>The matching values or an error.</returns>
		object HLookup(EvaluationContext ctx, List<object> parameters, string name)
		{
			// The first parameter is kept unevaluated. LookupRange reads header keys only when it
			// is a Reference, and DoHLookup returns nothing otherwise.
			var range = new LookupRange(parameters[0], ctx);

			// A number is truncated to a 1-based column. Text is matched against the range's
			// header row, and a miss gives 0, which makes DoHLookup yield nothing.
			var i = EvalIndex(ctx, parameters[1], range, name); // 2nd param
			if (i is Error)
				return i;

			var m = EvalMatrix(ctx, parameters[2], name); // 3rd param
			if (m is Error)
				return m;

			// DoHLookup is an iterator, so the lookup runs only when the caller enumerates the
			// result, and cell reads happen at that time.
			return range.DoHLookup((int)i, (object[,])m, ctx);
		}

		/// <summary>
		/// Evaluates a parameter into a two-dimensional table of values.
		/// </summary>
		/// <param name="ctx">The evaluation context to use.</param>
		/// <param name="param">The parameter to evaluate.</param>
		/// <param name="name">The name of the function.</param>
		/// <returns>The table of values or an error.</returns>
		object EvalMatrix(EvaluationContext ctx, object param, string name)
		{
			// The table is indexed [column, row], the same layout DoHLookup expects. Row 0 holds
			// key names and the rows below hold criteria.
			if (param is Reference)
			{
				CellRef range = ((Reference)param).Value;
				if (range.Width < 1 || range.Height < 2)
					return Error.InvalidValue.WithMessage(StringTable.Get(46230), new object[] { name });

				var table = new object[range.Width, range.Height];
				for (int col = range.Left; col <= range.Right; col++)
				{
					for (int row = range.Top; row <= range.Bottom; row++)
						table[col - range.Left, row - range.Top] = ctx.GetCell(range.SheetRef, col, row);
				}
				return table;
			}

			// An already materialized range is returned as is, without copying.
			if (param is CellRefsRange)
			{
				Base[,] values = ((CellRefsRange)param).Value;
				int columns = values.GetLength(0);
				int rows = values.GetLength(1);
				if (columns < 1 || rows < 2)
					return Error.InvalidValue.WithMessage(StringTable.Get(46230), new object[] { name });
				return values;
			}

			// Only references and materialized ranges can form a table. Scalars and text are
			// rejected.
			return Error.InvalidValue.WithMessage(StringTable.Get(46230), new object[] { name });
		}

		/// <summary>
		/// Evaluates a parameter into a 1-based column index within a lookup range.
		/// </summary>
		/// <param name="ctx">The evaluation context to use.</param>
		/// <param name="param">The parameter to evaluate.</param>
		/// <param name="range">The lookup range in which text is looked up.</param>
		/// <param name="name">The name of the function.</param>
		/// <returns>The index or an error.</returns>
		object EvalIndex(EvaluationContext ctx, object param, LookupRange range, string name)
		{
			// Only text or numeric values are accepted. Anything else, errors included, becomes an
			// invalid-value error.
			if (!(param is Text) && !(param is Numeric))
				return Error.InvalidValue.WithMessage(StringTable.Get(46230), new object[] { name });

			if (param is Numeric)
				return ToInt32((Numeric)param);

			return range.Lookup(((Text)param).Value, ctx);
		}

		/// <summary>
		/// Evaluates a function parameter according to its declared type.
		/// </summary>
		/// <param name="ctx">The evaluation context to use.</param>
		/// <param name="func">The function being called.</param>
		/// <param name="parameters">The function parameters.</param>
		/// <param name="index">The index of the parameter to evaluate.</param>
		/// <returns>The evaluated parameter, null or an error.</returns>
		object EvaluateParam(EvaluationContext ctx, Function func, IList parameters, int index)
		{
			// A parameter past the declared list, or one with a null Param, keeps the defaults
			// below: scalar, no type, no null allowed. Its value is then returned without
			// conversion.
			string name = func.Name;
			object param = parameters[index];
			Param info = null;
			Type type = null;
			Type elementType = null;
			object defaultValue = null;
			object missingValue = null;
			bool isScalar = true;
			bool allowNullValue = false;

			if (index < func.Params.Count)
			{
				info = func.Params[index];
				if (info != null)
				{
					type = info.Type;
					elementType = info.ElementType;
					defaultValue = info.DefaultValue;
					missingValue = info.MissingValue;
					isScalar = info.IsScalar;
					allowNullValue = info.AllowNullValue;
				}
			}

			// A collection parameter consumes just this one argument, from index to index + 1, and
			// wraps it lazily. Its cells are enumerated later rather than evaluated here.
			if (type == TypesPriority.CollectionType)
				return new ReferencesList(new ParamsCollection(parameters, ctx, index, index + 1, elementType));

			if (type == TypesPriority.MatrixType)
			{
				// A matrix parameter is evaluated in full, not reduced to a scalar, so a reference
				// stays a reference.
				object result = ctx.Evaluate(param);
				if (result is Reference)
				{
					CellRef range = ((Reference)result).Value;
					if (!range.IsValid)
						return Error.InvalidReference.WithMessage(StringTable.Get(45901));

					// A reference is copied into a CellRefsRange indexed [column, row]. A single
					// error cell aborts the whole copy and is returned in its place.
					var cells = new Base[range.Width, range.Height];
					for (int col = range.Left; col <= range.Right; col++)
					{
						for (int row = range.Top; row <= range.Bottom; row++)
						{
							var cell = ctx.GetCell(range.SheetRef, col, row);
							if (cell is Error)
								return cell;
							cells[col - range.Left, row - range.Top] = (Base)cell;
						}
					}
					return new CellRefsRange(cells);
				}

				// A non-reference result is accepted if it already has the matrix type, or can be
				// cast to it.
				if (!type.IsAssignableFrom(result.GetType()) && !Helpers.Cast(result, type, ctx, out result))
					return Error.InvalidValue.WithMessage(StringTable.Get(46230), new object[] { name });
				return result;
			}

			if (type == TypesPriority.ReferenceType)
			{
				// IsScalar decides whether the reference argument is first reduced to a single
				// value.
				object reference = null;
				if (isScalar)
					reference = ctx.EvaluateToScalar(param);
				else
					reference = ctx.Evaluate(param);

				// Errors pass through only for error-propagating functions. Otherwise they fall to
				// the generic invalid-value error below.
				if (func.PropagatesErrors && reference is Error)
					return reference;
				if (!(reference is Reference))
					return Error.InvalidValue.WithMessage(StringTable.Get(50517));
				return reference;
			}

			// Expression parameters are not evaluated here. The function gets a deferred form and
			// evaluates it itself, or never.
			if (type == TypesPriority.ExpressionType)
				return ctx.Defer(param);

			object value = null;
			if (isScalar)
				value = ctx.EvaluateToScalarValue(param);
			else
				value = ctx.Evaluate(param);

			// MissingValue wins over DefaultValue when both are set.
			if (value == null)
				value = missingValue ?? defaultValue;

			if (value == null)
			{
				// An untyped parameter may be null. A typed one needs AllowNullValue, or the call
				// fails.
				if (type != null && !allowNullValue)
					return Error.InvalidValue.WithMessage(StringTable.Get(49634), new object[] { name });
				return null;
			}

			// This check must stay before the cast. Otherwise an Error would be fed to
			// Helpers.Cast and turned into a different error, losing the original one.
			if (func.PropagatesErrors && value is Error)
				return value;

			if (type != null && !type.IsAssignableFrom(value.GetType()))
			{
				if (!Helpers.Cast(value, type, ctx, out value))
					return Error.InvalidValue.WithMessage(StringTable.Get(46230), new object[] { name });
			}
			return value;
		}

		/// <summary>
		/// Checks whether namespace-qualified function name denotes an
		/// <see cref="Invariant">invariant function</see>.
		/// </summary>
		/// <param name="functionName">The namespace-qualified function name to check.</param>
		/// <returns>
		/// Whether <paramref name="functionName"/> denotes an invariant function.
		/// </returns>
		public static bool IsInvariantFunction(string functionName)
		{
			Function func;
			// The lookup upper-cases the name, so the table keys must be stored in upper case for
			// these checks to succeed.
			if (!m_BuiltInFunctions.TryGetValue(functionName.ToUpper(), out func))
				return false;
			return func.IsInvariant;
		}

		/// <summary>
		/// Checks whether namespace-qualified function name denotes a
		/// <see cref="Volatile">volatile function</see>.
		/// </summary>
		/// <param name="functionName">The namespace-qualified function name to check.</param>
		/// <returns>
		/// Whether <paramref name="functionName"/> denotes a volatile function.
		/// </returns>
		public static bool IsVolatileFunction(string functionName)
		{
			Function func;
			if (!m_BuiltInFunctions.TryGetValue(functionName.ToUpper(), out func))
				return false;
			return func.IsVolatile;
		}

		/// <summary>
		/// Checks whether namespace-qualified function name denotes a
		/// <see cref="Dynamic">dynamic function</see>.
		/// </summary>
		/// <param name="functionName">The namespace-qualified function name to check.</param>
		/// <returns>
		/// Whether <paramref name="functionName"/> denotes an dynamic function.
		/// </returns>
		public static bool IsDynamicFunction(string functionName)
		{
			Function func;
			if (!m_BuiltInFunctions.TryGetValue(functionName.ToUpper(), out func))
				return false;
			return func.IsDynamic;
		}

		/// <summary>
		/// Checks the value against the names of the built-in functions.
		/// </summary>
		/// <param name="functionName">The function name to check.</param>
		/// <returns>
		/// <b>true</b> when the value is the name of a built-in function, <b>false</b> otherwise.
		/// </returns>
		public static bool IsFunction(string functionName)
		{
			return m_BuiltInFunctions.ContainsKey(functionName.ToUpper());
		}

		/// <summary>
		/// Converts the specified expression to a 32-bit signed integer.
		/// </summary>
		/// <param name="value">A <see cref="Number"/> object.</param>
		/// <returns>A 32-bit signed integer equivalent to the truncated value of <paramref name="value"/>.</returns>
		static int ToInt32(object value)
		{
			return ToInt32((Number)value);
		}

		/// <summary>
		/// Converts the specified expression to a 32-bit signed integer.
		/// </summary>
		/// <param name="value">A <see cref="Numeric"/> object.</param>
		/// <returns>A 32-bit signed integer equivalent to the truncated value of <paramref name="value"/>.</returns>
		static int ToInt32(Numeric value)
		{
			// Truncation goes toward zero, so 2.9 gives 2 and -2.9 gives -2.
			return (int)Math.Truncate(value.Value);
		}

		/// <summary>
		/// Compares two expression objects.
		/// </summary>
		/// <param name="item1">The first expression to compare.</param>
		/// <param name="item2">The second expression to compare.</param>
		/// <returns>
		/// <para>
		/// A signed number indicating the relationship between <paramref name="item1"/> and <paramref name="item2"/>.
		/// </para>
		/// <list type="bullet">
		/// <item>
		/// <description>
		/// If the value of <b>item1</b> is <b>greater than</b> the value of <b>item2</b>, then &gt; 0
		/// </description>
		/// </item>
		/// <item>
		/// <description>
		/// If the value of <b>item1</b> is <b>less than</b> the value of <b>item2</b>, then &lt; 0
		/// </description>
		/// </item>
		/// <item>
		/// <description>
		/// If the value of <b>item1</b> is <b>equal to</b> the value of <b>item2</b>, then 0
		/// </description>
		/// </item>
		/// </list>
		/// </returns>
		static int Compare(Base item1, Base item2)
		{
			Type type1 = item1.GetType();
			Type type2 = item2.GetType();
			// Values of the same type compare by value. Different types are ordered by
			// TypesPriority alone and never compare as equal.
			if (type1 == type2)
			{
				if (type1 == typeof(Text))
				{
					// Case insentitive text comparison
					var t1 = new Text(item1.ToString().ToLowerInvariant());
					// Both sides are lowered with the invariant culture, so the result does not
					// depend on the current locale.
					Base t2 = new Text(item2.ToString().ToLowerInvariant());
					return t1.CompareTo(t2);
				}
				return item1.CompareTo(item2);
			}
			else
			{
				int i;
				// Every type met here must appear in BaseTypesPriority. An unlisted type throws
				// rather than being ordered arbitrarily.
				if (!TypesPriority.BaseTypesPriority.TryGetValue(type1, out i))
					throw new ArgumentException();
				int j;
				if (!TypesPriority.BaseTypesPriority.TryGetValue(type2, out j))
					throw new ArgumentException();

				if (i > j)
					return 1;
				else
					return -1;
			}
		}

		/// <summary>
		/// Computes the number of the week in the year when the current week starts.
		/// </summary>
		/// <param name="date">The date to convert.</param>
		/// <param name="firstDayOfWeek">The first day of the week.</param>
		/// <param name="calendar">The calendar.</param>
		/// <returns>The number of the week in the year.</returns>
		static int GetWeekNumber(DateTime date, DayOfWeek firstDayOfWeek, System.Globalization.Calendar calendar)
		{
			DayOfWeek firstDOW = calendar.GetDayOfWeek(date);
			// A date falling Monday through Wednesday is moved three days forward before the week
			// of the year is taken with the FirstFourDayWeek rule.
			if (firstDOW >= DayOfWeek.Monday && firstDOW <= DayOfWeek.Wednesday)
			{
				date = date.AddDays(3);
			}
			return calendar.GetWeekOfYear(date, System.Globalization.CalendarWeekRule.FirstFourDayWeek, firstDayOfWeek);
		}

		/// <summary>
		/// Represents a built-in function.
		/// </summary>
		class Function
		{
			string m_Name;
			int m_MinParams;
			int m_MaxParams;
			List<Param> m_Params;
			bool m_IsInvariant;
			bool m_IsVolatile;
			bool m_IsDynamic;
			bool m_PropagatesErrors;
			bool m_EvaluateParams;
			bool m_IsAggregate;
			Type m_AggregateParamType;
			bool m_StrictAggregate;

			/// <summary>
			/// The defaults apply to every constructor: parameters are evaluated, errors propagate,
			/// and aggregates stay strict.
			/// </summary>
			private Function()
			{
				Params = new List<Param>();
				EvaluateParams = true;
				PropagatesErrors = true;
				StrictAggregate = true; // when an aggregate func parameter is a scalar, don't convert it into an array
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="Function"/> class.
			/// </summary>
			/// <param name="name">The name of the function.</param>
			public Function(string name)
				: this()
			{
				Name = name;
				MinParams = 0;
				// Without an explicit maximum, a function accepts up to the engine-wide parameter
				// limit.
				MaxParams = Constants.MaxFunctionParams;
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="Function"/> class.
			/// </summary>
			/// <param name="name">The name of the function.</param>
			/// <param name="minParams">The minumum number of accepted parameters.</param>
			public Function(string name, int minParams)
				: this()
			{
				Name = name;
				MinParams = minParams;
				MaxParams = Constants.MaxFunctionParams;
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="Function"/> class.
			/// </summary>
			/// <param name="name">The name of the function.</param>
			/// <param name="minParams">The minumum number of accepted parameters.</param>
			/// <param name="maxParams">The maximum number of accepted parameters.</param>
			public Function(string name, int minParams, int maxParams)
				: this()
			{
				Name = name;
				MinParams = minParams;
				MaxParams = maxParams;
			}

			/// <summary>
			/// Gets the name of the function.
			/// </summary>
			public string Name
			{
				get { return m_Name; }
				private set { m_Name = value; }
			}
			/// <summary>
			/// Gets the minumum number of accepted parameters.
			/// </summary>
			public int MinParams
			{
				get { return m_MinParams; }
				private set { m_MinParams = value; }
			}
			/// <summary>
			/// Gets the maximum number of accepted parameters.
			/// </summary>
			public int MaxParams
			{
				get { return m_MaxParams; }
				private set { m_MaxParams = value; }
			}
			/// <summary>
			/// Gets a list of the accepted parameneters of the function.
			/// </summary>
			public List<Param> Params
			{
				get { return m_Params; }
				set { m_Params = value; }
			}
			/// <summary>
			/// Gets the value indicating whether a function is
			/// <see cref="Invariant">invariant</see>.
			/// </summary>
			public bool IsInvariant
			{
				get { return m_IsInvariant; }
				set { m_IsInvariant = value; }
			}
			/// <summary>
			/// Gets the value indicating whether a function is
			/// <see cref="Volatile">volatile</see>.
			/// </summary>
			public bool IsVolatile
			{
				get { return m_IsVolatile; }
				set { m_IsVolatile = value; }
			}
			/// <summary>
			/// Gets the value indicating whether a function is
			/// <see cref="Dynamic">dynamic</see>.
			/// </summary>
			public bool IsDynamic
			{
				get { return m_IsDynamic; }
				set { m_IsDynamic = value; }
			}
			/// <summary>
			/// Gets a value that indicates if the function propagates errors.
			/// </summary>
			public bool PropagatesErrors
			{
				get { return m_PropagatesErrors; }
				set { m_PropagatesErrors = value; }
			}
			/// <summary>
			/// Gets a value that indicates if function parameters
			/// should be evaluated before being passed to the function.
			/// </summary>
			public bool EvaluateParams
			{
				get { return m_EvaluateParams; }
				set { m_EvaluateParams = value; }
			}
			/// <summary>
			/// Gets a value that indicates if the function works with one-
			/// or multi-dimensional collection of cells.
			/// </summary>
			public bool IsAggregate
			{
				get { return m_IsAggregate; }
				set { m_IsAggregate = value; }
			}
			/// <summary>
			/// Gets a value that indicates how to convert an aggregate
			/// parameter when function is called with a scalar value.
			/// </summary>
			public Type AggregateParamType
			{
				get { return m_AggregateParamType; }
				set { m_AggregateParamType = value; }
			}
			/// <summary>
			/// Gets a value that indicates if an aggregate parameter should
			/// be passed as a scalar, when it only contains a single value.
			/// </summary>
			public bool StrictAggregate
			{
				get { return m_StrictAggregate; }
				set { m_StrictAggregate = value; }
			}
		}

		/// <summary>
		/// Represents parameters of built-in functions.
		/// </summary>
		class Param
		{
			Type m_Type;
			Type m_ElementType;
			object m_DefaultValue;
			object m_MissingValue;
			bool m_AllowNullValue;
			bool m_IsScalar;

			/// <summary>
			/// Initializes a new instance of the <see cref="Param"/> class.
			/// </summary>
			public Param()
			{
				// Parameters are scalar unless they opt out, which matches the default
				// EvaluateParam assumes when no Param is given.
				IsScalar = true;
			}

			/// <summary>
			/// Gets the type of the parameter.
			/// </summary>
			/// <value>The parameter type.</value>
			public Type Type
			{
				get { return m_Type; }
				set { m_Type = value; }
			}
			/// <summary>
			/// Gets the type of a collection element.
			/// </summary>
			/// <value>The element parameter type.</value>
			public Type ElementType
			{
				get { return m_ElementType; }
				set { m_ElementType = value; }
			}
			/// <summary>
			/// Gets the default value of the parameter.
			/// </summary>
			/// <value>The default value.</value>
			public object DefaultValue
			{
				get { return m_DefaultValue; }
				set { m_DefaultValue = value; }
			}
			/// <summary>
			/// Gets the value to be used when parameter parsing failed and the expression
			/// does not define custom behavior.
			/// </summary>
			/// <value>The missing value.</value>
			public object MissingValue
			{
				get { return m_MissingValue; }
				set { m_MissingValue = value; }
			}
			/// <summary>
			/// Gets whether the parameter allows null as use-entered value.
			/// </summary>
			/// <value>Value indicating whether to allow null values.</value>
			public bool AllowNullValue
			{
				get { return m_AllowNullValue; }
				set { m_AllowNullValue = value; }
			}
			/// <summary>
			/// Gets whether the parameter is required to be scalar in nature.
			/// </summary>
			/// <value>Value indicating whether the parameter should be a scalar.</value>
			public bool IsScalar
			{
				get { return m_IsScalar; }
				set { m_IsScalar = value; }
			}
		}

		/// <summary>
		/// Represents a 2D collection of values to be looked up.
		/// </summary>
		class LookupRange
		{
			object m_LookupColumn;
			string[] m_LookupKeys;

			/// <summary>
			/// Creates new lookup range.
			/// </summary>
			/// <param name="lookupColumn">The expression defining lookup column.</param>
			/// <param name="ctx">The evaluation context to use.</param>
			public LookupRange(object lookupColumn, EvaluationContext ctx)
			{
				m_LookupColumn = lookupColumn;
				// Keys come only from the top row of a reference. Any other argument leaves
				// m_LookupKeys null, and every Lookup then returns 0.
				if (lookupColumn is Reference)
				{
					CellRef range = ((Reference)lookupColumn).Value;
					if (range.Height > 0)
					{
						m_LookupKeys = new string[range.Width];
						for (int col = range.Left; col <= range.Right; col++)
						{
							var item = ctx.GetCell(range.SheetRef, col, range.Top);
							// Non-text header cells keep a null key. A null key never equals a
							// searched string, so those columns cannot be found by name.
							if (item is Text)
								m_LookupKeys[col - range.Left] = ((Text)item).Value.Trim().ToLower(ctx.Locale);
						}
					}
				}
			}

			/// <summary>
			/// Performs lookup of given value in the lookup column.
			/// </summary>
			/// <param name="value">The value to search for.</param>
			/// <param name="ctx">The evaluation context to use.</param>
			/// <returns>The 1-based index, where the <paramref name="value"/> was found; zero if not found</returns>
			public int Lookup(string value, EvaluationContext ctx)
			{
				if (m_LookupKeys == null)
					return 0;
				// The search text is trimmed and lower-cased with the same locale as the keys, so
				// " Name " finds "name".
				var searched = value.Trim().ToLower(ctx.Locale);
				for (int i = 0; i < m_LookupKeys.Length; i++)
				{
					// The first matching column wins when header names repeat.
					if (m_LookupKeys[i] == searched)
						return i + 1;
				}
				return 0;
			}

			/// <summary>
			/// Performs H-Lookup operation on the wrapped lookup range and  matrix (i.e. table).
			/// </summary>
			/// <param name="index">The 1-based column of the lookup range from which to take the value;</param>
			/// <param name="table">The matrix (i.e. table) to search in</param>
			/// <param name="ctx">The evaluation context to use.</param>
			/// <returns>Enumerable list of matching values</returns>
			public IEnumerable<object> DoHLookup(int index, object[,] table, EvaluationContext ctx)
			{
				// See http://support.microsoft.com/kb/248516

				if (index == 0)
					yield break;

				// For a table of 2 keys by 3 rows, n = 2 and m = 3. Row 0 names the header columns
				// to test, and rows 1 and 2 are alternative criteria.
				int n = table.GetLength(0); // number of keys per row
				int m = table.GetLength(1); // number of rows
				if (n < 1 || m < 2) // there must be at least 2 rows: 1 lookup row and 1 value row
					yield break;

				var keys = new string[n];
				var keyIndices = new int[n];
				for (int i = 0; i < n; i++) // check each lookup key
				{
					var key = table[i, 0]; // first row
					// A missing key name in the first row makes the whole lookup return nothing.
					if (key == null)
						yield break;

					keys[i] = key.ToString();
					// A key name absent from the header row gets index 0, and then no line can
					// match, so the lookup returns nothing.
					keyIndices[i] = Lookup(keys[i], ctx); // column index of each lookup key in given range
					if (keyIndices[i] == 0)
						yield break;
				}

				if (!(m_LookupColumn is Reference))
					yield break; // cannot do lookups in this case

				var range = ((Reference)m_LookupColumn).Value;
				int line = range.Top + 1; // where row 1 is treated as header so it won't be matched

				// A sheet line is returned when every cell of at least one criteria row matches:
				// AND across a row, OR across rows.
				for (; line <= range.Bottom; line++)
				{
					bool found = false;
					for (int ri = 1; ri < m; ri++) // iterate table value rows
					{
						bool ok = true;
						for (int idx = 0; idx < n; idx++) // check cells of each row
						{
							var candidate = table[idx, ri];
							// An empty criteria cell disqualifies that whole criteria row. It does
							// not act as a wildcard.
							if (candidate == null)
							{
								ok = false;
								break;
							}
							var key = new LookupKey(candidate.ToString());
							if (!key.Match(ctx.GetCell(range.SheetRef, range.Left + keyIndices[idx] - 1, line) as Base, ctx.Locale))
							{
								ok = false;
								break;
							}
						}

						if (ok) // match found
						{
							found = true;
							break;
						}
					}
					if (!found)
						continue;

					// The index is 1-based from the range's left column, so index 1 reads
					// range.Left.
					yield return ctx.GetCell(range.SheetRef, range.Left + index - 1, line); // get the value at given position in lookup-row
				}
			}
		}

		/// <summary>
		/// Represents an enumerable, possibly multi-dimensional collection of base expressions.
		/// </summary>
		partial class ParamsCollection : IEnumerable<Base>
		{
			List<object> m_Values;
			IEnumerable<Base> m_Items;
			int? m_Count;
			int? m_CountAlL;

			public ParamsCollection(IList values, EvaluationContext ctx)
				: this(values, ctx, 0, values.Count, null)
			{
			}

			public ParamsCollection(IList values, EvaluationContext ctx, int start, int end)
				: this(values, ctx, start, end, null)
			{
			}

			public ParamsCollection(IList values, EvaluationContext ctx, int start, int end, Type type)
			{
				// The capacity is only a size hint. Arguments that evaluate to null are dropped,
				// so m_Values may hold fewer items than end - start.
				m_Values = new List<object>(end + 1 - start);
				for (int i = start; i < end; i++)
				{
					var value = ctx.Evaluate(values[i]);
					if (value != null)
						m_Values.Add(value);
				}

				// m_Items is a deferred query. Every enumeration rereads the cells and reruns the
				// casts, and only Count is cached.
				m_Items = EnumItems(ctx).Select(item => Helpers.ToBase(item));
				if (type != null)
					m_Items = m_Items.Select(item => {
						object val;
						// Items that fail the element cast are silently skipped, not reported as
						// errors.
						if (!Helpers.Cast(item, type, ctx, out val))
							return null;
						return (Base)val;
					}).Where(item => item != null);
			}

			IEnumerable<object> EnumItems(EvaluationContext ctx)
			{
				for (int j = 0; j < m_Values.Count; j++)
				{
					var value = m_Values[j];
					if (value is Reference)
					{
						CellRef range = ((Reference)value).Value;
						// An invalid reference ends the whole enumeration, including any values
						// after it, not just this one range.
						if (!range.IsValid)
							yield break;
						// Cells are produced row by row, left to right within each row.
						for (int i = range.Top; i <= range.Bottom; i++)
						{
							for (int c = range.Left; c <= range.Right; c++)
							{
								yield return ctx.GetCell(range.SheetRef, c, i);
							}
						}
					}
					else if (value is CellRefsRange)
					{
						var range = (CellRefsRange)value;
						for (int i = 0; i < range.Rows; i++)
						{
							for (int c = 0; c < range.Columns; c++)
							{
								yield return range.Value[c, i];
							}
						}
					}
					else if (value is ReferencesList)
					{
						// Enumerate each reference separetely to avoid loading whole ranges in memory 
						var refs = (ReferencesList)value;
						foreach (var r in refs)
						{
							Reference rf = (Reference)r;
							CellRef range = rf.Value;
							if (!range.IsValid)
								yield break;
							for (int i = range.Top; i <= range.Bottom; i++)
							{
								for (int c = range.Left; c <= range.Right; c++)
								{
									yield return ctx.GetCell(range.SheetRef, c, i);
								}
							}
						}
					}
					else
						yield return value;
				}
			}

			IEnumerator<Base> IEnumerable<Base>.GetEnumerator()
			{
				return m_Items.GetEnumerator();
			}

			public IEnumerator GetEnumerator()
			{
				return m_Items.GetEnumerator();
			}

			public int Count
			{
				get
				{
					// Count enumerates every item once, reading cells and casting, and then keeps
					// the result.
					if (m_Count == null)
						m_Count = m_Items.Count();
					return m_Count.Value;
				}
			}

			/// <summary>
			/// This counts without reading cells. Ranges contribute width × height, and nulls
			/// dropped in the constructor are not counted.
			/// </summary>
			int CountAllImpl()
			{
				int count = 0;
				for (int j = 0; j < m_Values.Count; j++)
				{
					var value = m_Values[j];
					if (value is Reference)
					{
						CellRef range = ((Reference)value).Value;
						// An invalid reference stops the count here, matching where EnumItems
						// stops.
						if (!range.IsValid)
							return count;
						count += range.Width * range.Height;
					}
					else if (value is CellRefsRange)
					{
						var range = (CellRefsRange)value;
						count += range.Columns * range.Rows;
					}
					else if (value is ReferencesList)
					{
						var refs = (ReferencesList)value;
						// A references list adds its Length, not the number of cells its
						// references span.
						count += refs.Length;
					}
					else
						count++;
				}
				return count;
			}

			public int CountAll
			{
				get
				{
					if (m_CountAlL == null)
						m_CountAlL = CountAllImpl();
					return m_CountAlL.Value;
				}
			}

			internal List<object> Values
			{
				get { return m_Values; }
			}
		}

		// Function library

		static Dictionary<string, Function> m_BuiltInFunctions;

		static Dictionary<char, int> m_CharValues;

		static int[] m_NumHexDigitsTable;

		static string[] m_DayNames;
	}
}
