/*
 * Describes the built-in spreadsheet functions and turns their raw argument expressions into
 * values those functions can use. Each function is an Internal record holding its name, how many
 * arguments it accepts, flags, and a list of Param descriptors. GetParameter reads the descriptor
 * at an argument's position and evaluates the argument as a sequence, matrix, reference, criterion
 * or scalar, substituting missing or default values and converting types or returning an Error.
 * ValueAggregator evaluates a span of arguments and flattens references, matrices and sequences
 * into one lazily converted stream of Base values. The database path builds a CriterialProvider
 * from the first argument's header row, resolves the field and criteria arguments, and yields the
 * field column of every data row that the criteria accept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Linq;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// Declares all standard evaluator functions.
	/// </summary>
	internal sealed partial class CoreEvaluator : IExpressionEvaluator
	{
		#region Core functions

		/// <summary>
		/// Metadata for one built-in function. Every public constructor chains to the private one,
		/// so each instance starts with an empty Params list, argument evaluation on, error
		/// propagation on and strict aggregation on, and callers then override individual flags.
		/// </summary>
		internal class Internal
		{
			private Internal()
			{
				Params = new List<Param>();
				EvaluateParams = true;
				PropagatesErrors = true;
				StrictAggregate = true;
			}

			/// <summary>
			/// With only a name, any argument count from zero up to Constants.MaxFunctionParams is
			/// accepted.
			/// </summary>
			public Internal(string name)
				: this()
			{
				Name = name;
				MinParams = 0;
				MaxParams = Constants.MaxFunctionParams;
			}

			public Internal(string name, int minparams)
				: this()
			{
				Name = name;
				MinParams = minparams;
				MaxParams = Constants.MaxFunctionParams;
			}

			public Internal(string name, int minparams, int maxparams)
				: this()
			{
				Name = name;
				MinParams = minparams;
				MaxParams = maxparams;
			}

			public string Name { get; private set; }

			public int MinParams { get; private set; }

			public int MaxParams { get; private set; }

			/// <summary>
			/// Indexed by argument position. GetParameter treats a position past the end of this
			/// list, or a null entry, as untyped: the argument is evaluated to a scalar, gets no
			/// default, and a null result is returned as null.
			/// </summary>
			public List<Param> Params { get; set; }

			/// <summary>
			/// IsInvariant, IsVolatile and IsDynamic are read by the static name queries further
			/// down in this class.
			/// </summary>
			public bool IsInvariant { get; set; }
			public bool IsVolatile { get; set; }
			public bool IsDynamic { get; set; }
			/// <summary>
			/// GetParameter checks this flag in its reference and general branches. When it is
			/// true, an Error value is returned unchanged before any type check.
			/// </summary>
			public bool PropagatesErrors { get; set; }
			public bool EvaluateParams { get; set; }
			public bool IsAggregate { get; set; }
			public Type AggregateParamType { get; set; }
			public bool StrictAggregate { get; set; }
		}

		/// <summary>
		/// Expected shape and type of one argument. IsScalar starts as true, so the argument is
		/// reduced to a single value unless a descriptor sets it to false.
		/// </summary>
		internal class Param
		{
			public Param()
			{
				IsScalar = true;
			}

			/// <summary>
			/// Type selects the branch GetParameter takes. ElementType is only read for Sequence
			/// parameters, where it becomes the ValueAggregator target type.
			/// </summary>
			public Type Type { get; set; }
			public Type ElementType { get; set; }
			public object DefaultValue { get; set; }
			/// <summary>
			/// When the evaluated argument is null, MissingValue takes precedence over
			/// DefaultValue.
			/// </summary>
			public object MissingValue { get; set; }
			public bool AllowNullValue { get; set; }
			public bool IsScalar { get; set; }
		}


		#endregion

		#region Helper Types

		/// <summary>
		/// Holds the database argument of the D-functions. For a Reference with at least one row,
		/// each header cell in the top row that holds text is trimmed and lower-cased with the
		/// context locale and stored at its column offset. Non-text headers stay null. For a
		/// non-Reference argument, fields stays null and every lookup yields 0.
		/// </summary>
		private class CriterialProvider
		{
			private object data;
			private string[] fields;

			public CriterialProvider(object data, EvaluationContext context)
			{
				this.data = data;

				if (data is Reference reference)
				{
					CellRef cellRange = reference.Value;
					if (cellRange.Height > 0)
					{
						fields = new string[cellRange.Width];
						for (int i = cellRange.Left; i <= cellRange.Right; i++)
						{
							object cell = context.GetCellValue(cellRange.SheetRef, i, cellRange.Top);
							if (cell is Text t)
								fields[i - cellRange.Left] = t.Value.Trim().ToLower(context.Locale);
						}
					}
				}
			}

			/// <summary>
			/// Returns the one-based column of the first header equal to field after the same
			/// trimming and lower-casing, or 0 when nothing matches. Example: headers " Name" and
			/// "Age" are stored as "name" and "age", so the field "AGE" gives 2.
			/// </summary>
			public int GetFieldIndex(string field, EvaluationContext context)
			{
				if (this.fields == null)
					return 0;

				string lower = field.Trim().ToLower(context.Locale);

				for (int i = 0; i < fields.Length; i++)
				{
					if (fields[i] == lower)
						return i + 1;
				}

				return 0;
			}

			/// <summary>
			/// criteria is indexed [column, row], and row 0 holds the criteria headers. The method
			/// yields nothing when fieldIndex is 0, when there are no columns or no condition rows,
			/// or when any criteria header is null.
			/// </summary>
			public IEnumerable<object> GetValues(int fieldIndex, object[,] criteria, EvaluationContext context)
			{
				if (fieldIndex == 0)
					yield break;

				int width = criteria.GetLength(0), height = criteria.GetLength(1);
				if (width < 1 || height < 2)
					yield break;

				string[] fields = new string[width];
				int[] fieldsIdxs = new int[width];
				// Each criteria header is resolved to a database column once, before the data rows
				// are scanned.
				for (int i = 0; i < width; ++i)
				{
					object f = criteria[i, 0];
					if (f == null)
						yield break;

					fields[i] = f.ToString();
					fieldsIdxs[i] = this.GetFieldIndex(fields[i], context);
				}

				// A database argument that is not a Reference yields an empty sequence.
				Reference dataReference = this.data as Reference;

				if (dataReference != null)
				{
					CellRef reference = dataReference.Value;

					// Data rows start below the database header row.
					for (int row = reference.Top + 1; row <= reference.Bottom; ++row)
					{
						bool match = false;
						// A data row matches if any criteria row matches (OR across rows); within
						// one criteria row every column must match (AND across columns). A null
						// criterion cell places no condition on its column.
						for (int selectedRowIdx = 1; selectedRowIdx < height; ++selectedRowIdx)
						{
							bool rowMatch = true;
							for (int criterIdx = 0; criterIdx < width; ++criterIdx)
							{
								object criterValue = criteria[criterIdx, selectedRowIdx];
								if (criterValue == null)
									continue;
								if (fieldsIdxs[criterIdx] == 0)
								{
									rowMatch = false;
									break;
								}

								// fieldsIdxs are one-based; a criteria header not found in the
								// database fails its criteria row above.
								Base currentRowCriterCellValue = context.GetCellValue(reference.SheetRef, reference.Left + fieldsIdxs[criterIdx] - 1, row) as Base;

								// The criterion is parsed from the criteria cell's string form.
								// The data cell is matched as a Base, so a value of any other type
								// is passed as null.
								Criterion criterion = new Criterion(criterValue.ToString());
								if (!criterion.IsMatch(currentRowCriterCellValue, context.Locale))
								{
									rowMatch = false;
									break;
								}
							}
							if (rowMatch)
							{
								match = true;
								break;
							}
						}
						if (!match)
							continue;

						// fieldIndex is a one-based offset from the database's left column, so 1
						// selects the Left column.
						yield return context.GetCellValue(reference.SheetRef, reference.Left + fieldIndex - 1, row);
					}
				}
			}
		}

		/// <summary>
		/// Evaluates its arguments once, eagerly, in the constructor and discards null results.
		/// Enumeration is deferred: each pass re-reads cell values through the context and converts
		/// every item with TypeConverter.ToBase.
		/// </summary>
		private class ValueAggregator : IEnumerable<Base>
		{
			private List<object> formulas;
			private IEnumerable<Base> enumerable;
			private int? countOfFormulas = null;
			private int? countOfAll = null;

			/// <summary>
			/// Covers every argument in the list.
			/// </summary>
			public ValueAggregator(IList values, EvaluationContext context)
				: this(values, context, 0, values.Count, null)
			{ }

			public ValueAggregator(IList values, EvaluationContext context, int from, int to)
				: this(values, context, from, to, null)
			{ }

			public ValueAggregator(IList values, EvaluationContext context, int from, int to, Type targetType)
			{
				// from is inclusive and to is exclusive. The capacity is only a size hint.
				// Example: GetParameter passes (i, i + 1), which evaluates the single argument at
				// i.
				this.formulas = new List<object>(to + 1 - from);

				for (int i = from; i < to; i++)
				{
					object r = context.Evaluate(values[i]);
					if (r != null)
						this.formulas.Add(r);
				}

				// Builds a deferred query, so no cells are read here. When a target type is given,
				// items that fail to convert are dropped rather than reported.
				this.enumerable = this.GetValues(context).Select(
					 (value) => TypeConverter.ToBase(value)
					);

				if (targetType != null)
					this.enumerable =
						this.enumerable.Select((value) =>
						{
							object result;
							if (!TypeConverter.TryChangeType(value, targetType, context, out result))
								return null;

							return (Base)result;
						}).Where((value) =>
						{
							return value != null;
						});
			}

			/// <summary>
			/// Flattens the evaluated arguments. A reference yields each element of GetCellsValue,
			/// or the single value when that result is not enumerable. A matrix is walked with its
			/// first index varying slowest. A sequence is yielded in order, and any other value is
			/// yielded as it is. An invalid reference ends the whole stream, so arguments after it
			/// produce nothing.
			/// </summary>
			private IEnumerable<object> GetValues(EvaluationContext context)
			{
				foreach (object formula in this.formulas)
				{
					Reference numerica = formula as Reference;
					if (numerica != null)
					{
						CellRef reference = numerica.Value;
						if (!reference.IsValid)
							yield break;

						object values = context.GetCellsValue(reference);
						if (!(values is IEnumerable))
						{
							yield return values;
							continue;
						}

						IEnumerable elements = (IEnumerable)values;
						foreach (object element in elements)
							yield return element;

						continue;
					}
					else if (formula is Matrix matrix)
					{
						 Base[,] block = matrix.Value;
						 int lastRow = block.GetUpperBound(0);
						 int lastColumn = block.GetUpperBound(1);
						 int ii = block.GetLowerBound(0);
						 while (ii <= lastRow)
						 {
							  int jj = block.GetLowerBound(1);
							  while (jj <= lastColumn)
							  {
									object dtva = block[ii, jj];
									yield return dtva;
									jj++;
							  }
							  ii++;
						 }
						 block = null;
						 continue;
					}
					else if (formula is Sequence sequence)
					{
						Base[] someItems = sequence.Value;
						for (int i = 0; i < someItems.Length; i++)
							yield return someItems[i];

						continue;
					}
					else
						yield return formula;
				}
			}

			IEnumerator<Base> IEnumerable<Base>.GetEnumerator()
			{
				return this.enumerable.GetEnumerator();
			}

			public IEnumerator GetEnumerator()
			{
				return this.enumerable.GetEnumerator();
			}

			/// <summary>
			/// Counts the converted and filtered values with one full enumeration on first use and
			/// caches the result, so later reads return that first number.
			/// </summary>
			public int Count
			{
				get
				{
					if (!this.countOfFormulas.HasValue)
						this.countOfFormulas = this.enumerable.Count();

					return this.countOfFormulas.Value;
				}
			}

			/// <summary>
			/// Counts positions from the shapes of the arguments without reading cells, so empty
			/// cells and values that fail conversion are still counted. Example: the range A1:B3
			/// plus one scalar gives 2 × 3 + 1 = 7. The result is cached.
			/// </summary>
			public int CountAll
			{
				get
				{
					if (!this.countOfAll.HasValue)
						this.countOfAll = this.GetCount();

					return this.countOfAll.Value;
				}
			}

			/// <summary>
			/// Returns the evaluated, unflattened argument list itself. Changing it changes what
			/// later enumerations produce.
			/// </summary>
			internal List<object> Values
			{
				get
				{
					return this.formulas;
				}
			}

			private int GetCount()
			{
				int result = 0;
				for (int i = 0; i < this.formulas.Count; ++i)
				{
					object f = this.formulas[i];
					if (f is Reference reference)
					{
						CellRef range = reference.Value;

						// As in GetValues, an invalid reference stops the count for all remaining
						// arguments.
						if (!range.IsValid)
							break;

						result += range.Width * range.Height;
					}
					else if (f is Matrix matrix)
					{
						result += (int)(matrix.Columns * matrix.Rows);
					}
					else if (f is Sequence sequence)
					{
						result += sequence.Length;
					}
					else
						result++;
				}

				return result;
			}
		}

		#endregion

		#region Evaluation

		/// <summary>
		/// args[0] is the database, args[1] the field and args[2] the criteria. An Error from the
		/// field or the criteria is returned as it is. Otherwise the result is the lazy sequence of
		/// matching field values, and it is empty when a text field names no header.
		/// </summary>
		private object GetDatabaseValues(EvaluationContext context, List<object> args, string functionName)
		{
			CriterialProvider criterialProvider = new CriterialProvider(args[0], context);

			object numericField = GetFieldParameter(context, args[1], criterialProvider, functionName);

			if (numericField is Error)
				return numericField;

			// [criterias] parameter might have several cells and result of lookup operation is 2d array in this case
			object criterias = GetCriteriaParameter(context, args[2], functionName);

			if (criterias is Error)
				return criterias;

			// A Base[,] from a matrix argument passes as object[,] through array covariance. The
			// unboxing to int holds because the Error case has already returned.
			return criterialProvider.GetValues((int)numericField, (object[,])criterias, context);
		}

		/// <summary>
		/// Produces an [column, row] array whose row 0 is the header. Example: A1:B3 becomes a 2 ×
		/// 3 array in which values[1, 2] holds B3.
		/// </summary>
		private object GetCriteriaParameter(EvaluationContext context, object criterias, string funcName)
		{
			if (criterias is Reference reference)
			{
				CellRef criteriaRange = reference.Value;
				// The range is rejected when it lacks a column or a condition row below the
				// header, so a single-row criteria range is an error.
				if (criteriaRange.Width < 1 || criteriaRange.Height < 2)
					return Error.Value.WithMessage(Strings.InvalidRange, funcName);

				object[,] values = new object[criteriaRange.Width, criteriaRange.Height];
				for (int x = criteriaRange.Left; x <= criteriaRange.Right; ++x)
				{
					for (int y = criteriaRange.Top; y <= criteriaRange.Bottom; ++y)
					{
						values[x - criteriaRange.Left, y - criteriaRange.Top] = context.GetCellValue(criteriaRange.SheetRef, x, y);
					}
				}

				return values;
			}
			else if (criterias is Matrix m)
			{
				Base[,] matrix = m.Value;
				int columns = matrix.GetLength(0);
				int rows = matrix.GetLength(1);

				if (columns < 1 || rows < 2)
					return Error.Value.WithMessage(Strings.InvalidRange, funcName);

				return matrix;
			}
			else
				return Error.Value.WithMessage(Strings.InvalidRange, funcName);
		}

		/// <summary>
		/// Validates that the database field parameter (i.e. the <[field]> parameter in
		/// functions such as DMIN, DSUM, DGET etc) is a number or a text and returns
		/// the one-based index of the field.
		/// </summary>
		private object GetFieldParameter(EvaluationContext context, object field, CriterialProvider criterialProvider, string funcName)
		{
			// An argument that is neither Text nor Numeric is rejected. A Numeric is truncated
			// toward zero, so 2.9 selects column 2. A Text is resolved through the header lookup,
			// which can yield 0.
			if (!(field is Text))
			{
				if (!(field is Numeric))
					return Error.Value.WithMessage(Strings.InvalidNumericParameter, funcName);
			}

			if (field is Numeric numeric)
				return GetInt(numeric);

			return criterialProvider.GetFieldIndex(((Text)field).Value, context);
		}

		private object GetParameter(EvaluationContext context, Internal fn, IList paramValues, int currentParamIdx)
		{
			string funcName = fn.Name;
			object param = paramValues[currentParamIdx];
			Param p = null;

			Type expType = null, expElementType = null;
			object defaultValue = null, missingValue = null;
			bool isScalar = true, allowNull = false;

			// Without a descriptor at this position, the defaults above apply: no type, scalar
			// evaluation, and null not allowed.
			if (currentParamIdx < fn.Params.Count)
			{
				p = fn.Params[currentParamIdx];
				if (p != null)
				{
					expType = p.Type;
					expElementType = p.ElementType;
					defaultValue = p.DefaultValue;
					missingValue = p.MissingValue;
					isScalar = p.IsScalar;
					allowNull = p.AllowNullValue;
				}
			}

			// The argument is not evaluated here. A ValueAggregator over just this position is
			// wrapped, and its elements are filtered to ElementType.
			if (expType == Types.Sequence)
			{
				return new Sequence(new ValueAggregator(paramValues, context, currentParamIdx, currentParamIdx + 1, expElementType));
			}

			// A reference is copied cell by cell into a Base[column, row] block, and the first
			// Error cell met is returned in place of the block. Any other result must already be
			// the expected type or convert to it. A null result passes only when the descriptor
			// allows null.
			if (expType == Types.Matrix)
			{
				object resultValue = context.Evaluate(param);
				if (resultValue is Reference reference)
				{
					CellRef range = reference.Value;
					if (!range.IsValid)
						return Error.Ref.WithMessage(Strings.InvalidRange);

					Base[,] baseTypesBlock = new Base[range.Width, range.Height];
					for (int x = range.Left; x <= range.Right; ++x)
					{
						for (int y = range.Top; y <= range.Bottom; ++y)
						{
							object cell = context.GetCellValue(range.SheetRef, x, y);
							if (cell is Error)
								return cell;
							baseTypesBlock[x - range.Left, y - range.Top] = (Base)cell;
						}
					}

					return new Matrix(baseTypesBlock);
				}
				else
				{
					if (resultValue == null)
					{
						if (!allowNull)
							return Error.Value.WithMessage(Strings.ExpectedValueOfType, funcName);
					}
					else if (!expType.IsAssignableFrom(resultValue.GetType()))
					{
						if (TypeConverter.TryChangeType(resultValue, expType, context, out resultValue))
							return resultValue;

						return Error.Value.WithMessage(Strings.ExpectedTypeReference, funcName);
					}

					return resultValue;
				}
			}

			// IsScalar chooses between scalar and full evaluation. With PropagatesErrors off, an
			// Error argument is not a Reference and comes back as a #VALUE! error.
			if (expType == Types.Reference)
			{
				object reference = null;
				if (isScalar)
					reference = context.EvaluateToScalar(param);
				else
					reference = context.Evaluate(param);

				if (fn.PropagatesErrors && reference is Error)
					return reference;

				if (!(reference is Reference))
					return Error.Value.WithMessage(Strings.ExpectedReference);
				
				return reference;
			}
			else if (expType == Types.Criterion)
			{
				return context.EvaluateToCriterion(param);
			}
			else
			{
				object value = null;
				if (isScalar)
					value = context.EvaluateToScalarValue(param);
				else
					value = context.Evaluate(param);

				// A missing argument takes MissingValue first, then DefaultValue. If both are
				// null, it is an error only when a type is expected and null is not allowed.
				if (value == null)
					value = missingValue ?? defaultValue;

				if (value == null)
				{
					if (expType != null && !allowNull)
						return Error.Value.WithMessage(Strings.ExpectedValueOfType, funcName);
					else
						return null;
				}

				// Errors are checked after defaults are applied but before conversion, so a
				// propagated Error is never passed to TryChangeType.
				if (fn.PropagatesErrors && value is Error)
					return value;

				// A value already assignable to the expected type is returned unchanged. Otherwise
				// the converted value from TryChangeType is returned, or a #VALUE! error when
				// conversion fails.
				if (expType != null && !expType.IsAssignableFrom(value.GetType()) && !TypeConverter.TryChangeType(value, expType, context, out value))
					return Error.Value.WithMessage(Strings.ExpectedTypeReference, funcName);

				return value;
			}
		}

		private static partial class FunctionHelper
		{
			/// <summary>
			/// Codes 1–11 and 101–111 select the same aggregates, and any other code gives #N/A.
			/// Code 2 or 102 counts only Numeric values that are not Logical, while 3 or 103 counts
			/// every entry in the list. Example: f = 109 returns Sum(values).
			/// </summary>
			public static object SubTotal(string functionName, int f, List<object> values)
			{
				switch (f)
				{
					case (1):
					case 101:
						return CoreEvaluator.FunctionHelper.Average(values);
					case 2:
					case 102:
						return new Number(values.Count(value => value is Numeric && !(value is Logical)));
					case 3:
					case 103:
						return new Number(values.Count);
					case 4:
					case 104:
						return CoreEvaluator.FunctionHelper.Max(values);
					case 5:
					case 105:
						return CoreEvaluator.FunctionHelper.Min(values);
					case 6:
					case 106:
						return CoreEvaluator.FunctionHelper.Product(values);
					case 7:
					case 107:
						return CoreEvaluator.FunctionHelper.Stdev(functionName, values);
					case 8:
					case 108:
						return CoreEvaluator.FunctionHelper.Stdevp(values);
					case 9:
					case 109:
						return CoreEvaluator.FunctionHelper.Sum(values);
					case 10:
					case 110:
						return CoreEvaluator.FunctionHelper.Var(functionName, values);
					case 11:
					case 111:
						return CoreEvaluator.FunctionHelper.Varp(functionName, values);

					default:
						return Error.NA;
				}
			}

			/// <summary>
			/// Non-numeric entries are ignored. At least one number is required here, whereas Var
			/// below requires two. A DivideByZeroException from Functions becomes #DIV/0!.
			/// </summary>
			public static object Varp(string functionName, IEnumerable<object> p)
			{
				List<double> values = p.Where((x) => x is Numeric).Select((x) => ((Numeric)x).Value).ToList();
				if (values.Count < 1)
					return Error.NA.WithMessage(Strings.ExpectedNumberParam2, functionName);
				try
				{
					return new Number(Functions.Varp(values));
				}
				catch (DivideByZeroException)
				{
					return Error.Div0.WithMessage(Strings.SuitableValues);
				}
			}

			public static object Var(string functionName, IEnumerable<object> p)
			{
				List<double> values = p.Where((x) => x is Numeric).Select((x) => ((Numeric)x).Value).ToList();
				if (values.Count < 2)
					return Error.NA.WithMessage(Strings.ExpectedNumberParam2Args, functionName);
				try
				{
					return new Number(Functions.Var(values));
				}
				catch (DivideByZeroException)
				{
					return Error.Div0.WithMessage(Strings.SuitableValuesYalues);
				}
			}

			/// <summary>
			/// The result type follows the first Numeric value met, through FromDouble, and falls
			/// back to Number when FromDouble returns null. With no numeric values the result is
			/// Number 0.
			/// </summary>
			public static object Sum(IEnumerable<object> p)
			{
				Base type = null;
				double sum = 0;

				foreach (object v in p)
				{
					if (v is Numeric)
					{
						if (type == null)
							type = (Base)v;

						sum += ((Numeric)v).Value;
					}
				}

				if (type != null)
					return FromDouble(sum, type.GetType()) ?? new Number(sum);

				return new Number(sum);
			}

			/// <summary>
			/// Unlike Var and Varp, no minimum count is checked. Only a DivideByZeroException from
			/// Functions.Stdevp is turned into #DIV/0!.
			/// </summary>
			public static object Stdevp(IEnumerable<object> p)
			{
				List<double> values = p.Where((x) => x is Numeric).Select((x) => ((Numeric)x).Value).ToList();
				try
				{
					return new Number(Functions.Stdevp(values));
				}
				catch (DivideByZeroException)
				{
					return Error.Div0.WithMessage(Strings.SuitableValues7108);
				}
			}
		}

		#endregion

		#region Evaluator interface

		/// <summary>
		/// Returns a value indicating whether a function exists which has
		/// the specified name (case insensitive) and is invariant.
		/// </summary>
		/// <param name="name">A function name.</param>
		/// <returns></returns>
		public static bool IsInvariant(string name)
		{
			// Names are upper-cased with the invariant culture before the lookup, and unknown
			// names report false.
			Internal func;
			if (!imap.TryGetValue(name.ToUpperInvariant(), out func))
				return false;

			return func.IsInvariant;
		}

		/// <summary>
		/// Returns a value indicating whether a function exists which has
		/// the specified name (case insensitive) and is volatile.
		/// </summary>
		/// <param name="name">A function name.</param>
		/// <returns></returns>
		public static bool IsVolatile(string name)
		{
			Internal func;
			if (!imap.TryGetValue(name.ToUpperInvariant(), out func))
				return false;

			return func.IsVolatile;
		}

		/// <summary>
		/// Returns a value indicating whether a function exists which has
		/// the specified name (case insensitive) and is dynamic.
		/// </summary>
		/// <param name="name">A function name.</param>
		/// <returns></returns>
		public static bool IsDynamic(string name)
		{
			Internal func;
			if (!imap.TryGetValue(name.ToUpperInvariant(), out func))
				return false;

			return func.IsDynamic;
		}

		/// <summary>
		/// Returns a value indicating whether no standard function
		/// has the specified name.
		/// </summary>
		/// <param name="name">A function name.</param>
		/// <returns></returns>
		public static bool IsCustom(string name)
		{
			return !imap.ContainsKey(name.ToUpperInvariant());
		}

		#endregion

		#region helper methods
		/// <summary>
		/// obj must be a Number, because the cast throws InvalidCastException for anything else.
		/// </summary>
		private static int GetInt(object obj)
		{
			return GetInt((Number)obj);
		}

		private static int GetInt(Numeric number)
		{
			// Truncates toward zero, so -2.7 becomes -2.
			return (int)Math.Truncate(number.Value);
		}

		/// <summary>
		/// Values of the same type are compared through their IComparable&lt;Base&gt;
		/// implementation, and Text is compared on lower-cased copies so case is ignored. Values of
		/// different types are ordered by Types.BaseTypesPriority, where the higher priority
		/// compares greater and equal priorities give -1. A type missing from that table throws
		/// ArgumentException.
		/// </summary>
		private static int Compare(Base a, Base b)
		{
			Type typeA = a.GetType();
			Type typeB = b.GetType();

			if (typeA == typeB)
			{
				if (typeA == typeof(Text))
				{
					return ((IComparable<Base>)new Text(a.ToString().ToLowerInvariant())).CompareTo(new Text(b.ToString().ToLowerInvariant()));
				}
				else
					return ((IComparable<Base>)a).CompareTo(b);
			}

			if (!Types.BaseTypesPriority.ContainsKey(typeA) || !Types.BaseTypesPriority.ContainsKey(typeB))
				throw new ArgumentException();

			if (Types.BaseTypesPriority[typeA] > Types.BaseTypesPriority[typeB])
				return 1;

			return -1;
		}

		private static int WeekOfYear(DateTime dt, DayOfWeek startOfWeek, System.Globalization.Calendar calendar)
		{
			// check if the week we __start__ in has 4+ days this year
			// if not, use next date/week for calculations
			DayOfWeek currentStartDayOfWeek = calendar.GetDayOfWeek(dt);

			// The shift depends only on the actual weekday, not on startOfWeek. Example: a Tuesday
			// is counted as the following Friday before GetWeekOfYear is called.
			switch (currentStartDayOfWeek)
			{
				case DayOfWeek.Monday:
				case DayOfWeek.Tuesday:
				case DayOfWeek.Wednesday:
					dt = dt.AddDays(3);
					break;
			}

			int week = calendar.GetWeekOfYear(
				 dt,
				 CalendarWeekRule.FirstFourDayWeek,
				 startOfWeek);

			return week;
		}
		#endregion
	}
}
