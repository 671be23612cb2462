using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Scripting.ExpressionEvaluation;
using System.Globalization;
using System.Reflection;
using App.VisualBasic;

namespace IxvoTran.Scripting
{
	/// <summary>
	/// Provides properties and methods that allow applications to control interpreter behavior, known variables and functions.
	/// </summary>
	public class EvaluationContext
	{
		/// <summary>
		/// Initializes new EvaluationContext instance.
		/// </summary>
		/// <param name="target">Target object.</param>
		public EvaluationContext(object target)
			: this(target, CultureInfo.InvariantCulture)
		{
		}

		/// <summary>
		/// Initializes new EvaluationContext instance.
		/// </summary>
		/// <param name="target">Target object.</param>
		/// <param name="cultureInfo">The culture information used by parser.</param>
		public EvaluationContext(object target, CultureInfo cultureInfo)
		{
			this.target = target;
			this.cultureInfo = cultureInfo;
			formulas = new VisualBasicFunctions(cultureInfo);
			localVars = new Dictionary<string, object>();
		}

		object target;
		CultureInfo cultureInfo;
		VisualBasicFunctions formulas;
		Dictionary<string, object> localVars;

		/// <summary>
		/// Delegate type of the event that should handle DispatchFunctionCall events.
		/// </summary>
		public event EventHandler<EvaluateFunctionEventArgs> DispatchFunctionCall;

		/// <summary>
		/// Delegate type of the event that should handle ParseObject events.
		/// </summary>
		public event EventHandler<ParseObjectEventArgs> ParseObject;

		object dispatchFunctionParam;
		/// <summary>
		/// Gets or sets a parameter passed to DispatchFunctionCall event handler methods.
		/// Use this property for keeping context info or state that is related to your code,
		/// e.g. link DispatchFunctionParam to the script expression container object.
		/// </summary>
		public object DispatchFunctionParam
		{
			get { return dispatchFunctionParam; }
			set { dispatchFunctionParam = value; }
		}

		/// <summary>
		/// Invokes a built-in or user-defined function.
		/// </summary>
		/// <param name="name">Function name.</param>
		/// <param name="p">Function parameters.</param>
		/// <returns>The function result.</returns>
		public virtual object InvokeFunction(string name, params object[] p)
		{
			EvaluateFunctionEventArgs e;

			// Names are matched exactly and case-sensitively, and arguments are indexed without a
			// count check, so too few arguments throw IndexOutOfRangeException.
			switch (name)
			{
				// Constants
				case "now": return formulas.Now();
				case "e": return formulas.EulerNumber();
				case "pi": return formulas.PI();
				case "today": return formulas.Today();

				// Functions
				case "abs":
					return formulas.Abs(GetDouble(p[0]));
				case "asc":
					return formulas.Asc(GetString(p[0]));
				case "atn":
					return formulas.Atn(GetDouble(p[0]));
				case "chr":
					return formulas.Chr(GetInt(p[0]));
				case "cbool":
					return formulas.CBool(p[0]);
				case "cdate":
					return formulas.CDate(p[0]);
				case "cdbl":
					return formulas.CDbl(p[0]);
				case "cint":
					return formulas.CInt(p[0]);
				case "clng":
					return formulas.CLong(p[0]);
				case "csng":
					return formulas.CSng(p[0]);
				case "cstr":
					return formulas.CStr(p[0]);
				case "cos":
					return formulas.Cos(GetDouble(p[0]));
				case "acos":
					return formulas.Acos(GetDouble(p[0]));
				case "day":
					return formulas.Day(GetDate(p[0]));
				case "exp":
					return formulas.Exp(GetDouble(p[0]));
				case "hour":
					return formulas.Hour(GetDate(p[0]));
				case "int":
					return formulas.Int(GetDouble(p[0]));
				case "isdate":
					return formulas.IsDate(p[0]);
				case "isnull":
					return formulas.IsNull(p[0]);
				case "isnumeric":
					return formulas.IsNumeric(p[0]);
				case "lcase":
					return formulas.LCase(GetString(p[0]));
				case "len":
					return formulas.Len(GetString(p[0]));
				case "log":
					return formulas.Log(GetDouble(p[0]));
				case "ltrim":
					return formulas.LTrim(GetString(p[0]));
				case "minute":
					return formulas.Minute(GetDate(p[0]));
				case "month":
					return formulas.Month(GetDate(p[0]));
				case "pow":
					return formulas.Pow(GetDouble(p[0]), GetDouble(p[1]));
				case "rnd":
					return formulas.Rnd(GetInt(p[0]));
				case "rtrim":
					return formulas.RTrim(GetString(p[0]));
				case "second":
					return formulas.Second(GetDate(p[0]));
				case "sgn":
					return formulas.Sgn(GetDouble(p[0]));
				case "sin":
					return formulas.Sin(GetDouble(p[0]));
				case "asin":
					return formulas.Asin(GetDouble(p[0]));
				case "space":
					return formulas.Space(GetInt(p[0]));
				case "sqr":
					return formulas.Sqr(GetDouble(p[0]));
				case "sqrt":
					return formulas.Sqrt(GetDouble(p[0]));
				case "str":
					return formulas.Str(GetDouble(p[0]));
				case "strreverse":
					return formulas.StrReverse(GetString(p[0]));
				case "tan":
					return formulas.Tan(GetDouble(p[0]));
				case "trim":
					return formulas.Trim(GetString(p[0]));
				case "ucase":
					return formulas.UCase(GetString(p[0]));
				case "weekday":
					return formulas.Weekday(GetDate(p[0]));
				case "year":
					return formulas.Year(GetDate(p[0]));

				// String functions
				case "instr":
					return formulas.InStr(GetString(p[0]), GetString(p[1]));
				case "instrrev":
					return formulas.InStrRev(GetString(p[0]), GetString(p[1]));
				case "left":
					return formulas.Left(GetString(p[0]), GetInt(p[1]));
				case "right":
					return formulas.Right(GetString(p[0]), GetInt(p[1]));
				case "round":
					return formulas.Round(GetDouble(p[0]), GetInt(p[1]));
				case "strcomp":
					return formulas.StrComp(GetString(p[0]), GetString(p[1]));
				case "string":
					return formulas.String(GetInt(p[0]), GetInt(p[1]));

				// Date functions
				case "datepart":
					return formulas.DatePart(GetString(p[0]), GetDate(p[1]));
				case "dateadd":
					return formulas.DateAdd(GetString(p[0]), GetDouble(p[1]), GetDate(p[2]));
				case "datediff":
					return formulas.DateDiff(GetString(p[0]), GetDate(p[1]), GetDate(p[2]));
				case "dateserial":
					return formulas.DateSerial(GetInt(p[0]), GetInt(p[1]), GetInt(p[2]));

				case "iif":
					return formulas.IIf(GetBool(p[0]), p[1], p[2]);
				case "mid":
					return formulas.Mid(GetString(p[0]), GetInt(p[1]), GetInt(p[2]));
				case "replace":
					return formulas.Replace(GetString(p[0]), GetString(p[1]), GetString(p[2]));
				case "typeof":
					return formulas.TypeOf(p[0]);

				// Both arguments are converted to double, so min and max always return a double,
				// e.g. min(2, 3) gives 2.0.
				case "min":
					return Math.Min(GetDouble(p[0]), GetDouble(p[1]));

				case "max":
					return Math.Max(GetDouble(p[0]), GetDouble(p[1]));

				default:
					// Unknown names go to the host; DispatchFunctionParam is handed over so
					// handlers can reach their own state.
					e = new EvaluateFunctionEventArgs(name, p, dispatchFunctionParam);
					OnDispatchFunctionCall(e);
					// Only a handler that sets a result counts; leaving the event unhandled or
					// unset falls through to the exception below.
					if (e.IsResultSet)
					{
						return e.Result;
					}

					break;
			}

			// Reached only from the default branch, when no built-in matches and no handler
			// supplied a result.
			throw new Exception(String.Format("Cannot find a function or method named {0}", name));
		}

		/// <summary>
		/// Tries a DateTime, then a culture-aware date string, then a tick count; anything else,
		/// null included, yields DateTime.MinValue, e.g. "abc" gives 1/1/0001.
		/// </summary>
		DateTime GetDate(object p)
		{
			if (p is DateTime)
			{
				return (DateTime)p;
			}
			else
			{
				try
				{
					// Try parsing a string
					string dateStr = GetString(p);
					return DateTime.Parse(dateStr, cultureInfo);
				}
				catch
				{
				}

				try
				{
					// Try converting ticks
					long ticks = GetLong(p);
					return new DateTime(ticks);
				}
				catch
				{
				}

				return new DateTime();
			}
		}

		/// <summary>
		/// A string such as "True" is parsed as a boolean; any other value counts as true when
		/// GetInt gives non-zero.
		/// </summary>
		bool GetBool(object p)
		{
			if (p is bool)
			{
				return (bool)p;
			}
			else
			{
				try
				{
					string s = GetString(p);
					return bool.Parse(s);
				}
				catch
				{
				}

				try
				{
					int b = GetInt(p);
					return (b == 0 ? false : true);
				}
				catch
				{
				}

				return false;
			}
		}

		/// <summary>
		/// Unparseable and unsupported values, null included, become 0 instead of throwing. Casts
		/// from wider types are unchecked, so out-of-range values wrap or truncate, e.g. 3.9
		/// becomes 3.
		/// </summary>
		int GetInt(object p)
		{
			if (p is sbyte)
			{
				return (sbyte)p;
			}
			else if (p is short)
			{
				return (short)p;
			}
			else if (p is int)
			{
				return (int)p;
			}
			else if (p is long)
			{
				return (int)(long)p;
			}
			else if (p is byte)
			{
				return (byte)p;
			}
			else if (p is ushort)
			{
				return (ushort)p;
			}
			else if (p is uint)
			{
				return (int)(uint)p;
			}
			else if (p is ulong)
			{
				return (int)(ulong)p;
			}
			else if (p is float)
			{
				return (int)(float)p;
			}
			else if (p is double)
			{
				return (int)(double)p;
			}
			else if (p is decimal)
			{
				return (int)(decimal)p;
			}
			else if (p is string)
			{
				try
				{
					return int.Parse(p as string, cultureInfo);
				}
				catch
				{
				}
				// A second attempt lets strings with a fraction or exponent convert, e.g. "2.5"
				// gives 2 under the invariant culture.
				try
				{
					return (int)double.Parse(p as string, cultureInfo);
				}
				catch
				{
				}
			}

			return 0;
		}

		/// <summary>
		/// Same rules as GetInt, with a 64-bit result.
		/// </summary>
		long GetLong(object p)
		{
			if (p is sbyte)
			{
				return (sbyte)p;
			}
			else if (p is short)
			{
				return (short)p;
			}
			else if (p is int)
			{
				return (int)p;
			}
			else if (p is long)
			{
				return (long)p;
			}
			else if (p is byte)
			{
				return (byte)p;
			}
			else if (p is ushort)
			{
				return (ushort)p;
			}
			else if (p is uint)
			{
				return (uint)p;
			}
			else if (p is ulong)
			{
				return (long)(ulong)p;
			}
			else if (p is float)
			{
				return (long)(float)p;
			}
			else if (p is double)
			{
				return (long)(double)p;
			}
			else if (p is decimal)
			{
				return (long)(decimal)p;
			}
			else if (p is string)
			{
				try
				{
					return long.Parse(p as string, cultureInfo);
				}
				catch
				{
				}
				try
				{
					return (long)double.Parse(p as string, cultureInfo);
				}
				catch
				{
				}
			}

			return 0;
		}

		/// <summary>
		/// Unparseable and unsupported values become 0, so bad input gives a number rather than an
		/// error.
		/// </summary>
		double GetDouble(object p)
		{
			if (p is sbyte)
			{
				return (sbyte)p;
			}
			else if (p is short)
			{
				return (short)p;
			}
			else if (p is int)
			{
				return (int)p;
			}
			else if (p is long)
			{
				return (long)p;
			}
			else if (p is byte)
			{
				return (byte)p;
			}
			else if (p is ushort)
			{
				return (ushort)p;
			}
			else if (p is uint)
			{
				return (uint)p;
			}
			else if (p is ulong)
			{
				return (ulong)p;
			}
			else if (p is float)
			{
				return (float)p;
			}
			else if (p is double)
			{
				return (double)p;
			}
			else if (p is decimal)
			{
				return (double)(decimal)p;
			}
			else if (p is string)
			{
				try
				{
					return double.Parse(p as string, cultureInfo);
				}
				catch
				{
				}
			}

			return 0;
		}

		/// <summary>
		/// Null becomes an empty string so string functions never get a null argument.
		/// </summary>
		string GetString(object p)
		{
			if (p == null)
			{
				return "";
			}
			else
			{
				return Convert.ToString(p, cultureInfo);
			}
		}


		/// <summary>
		/// Resolves an object (an identifier).
		/// </summary>
		/// <param name="name">Object name.</param>
		/// <returns>The object.</returns>
		public virtual object EvaluateIdentifier(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			// Order matters: "this", ResolveObject overrides and local variables win over the
			// words true/yes/false/no, so a local named "yes" shadows the boolean.
			object obj = ResolveLocalIdentifier(name);
			// A name that resolves to null is treated as unresolved and falls through to the later
			// steps.
			if (obj != null)
			{
				return obj;
			}


			if (name == "true" ||
				name == "yes")
			{
				return true;
			}

			if (name == "false" ||
				name == "no")
			{
				return false;
			}


			// This second local variable lookup only matters when ResolveLocalIdentifier missed;
			// it keeps the keyword check from hiding nothing and returns the same value otherwise.
			object result = null;
			if (localVars.TryGetValue(name, out result))
			{
				return result;
			}

			if (target != null)
			{

				// The property map is built once, from the type of the target seen on the first
				// lookup, and is then reused; a target replaced later by another type would still
				// be looked up against the first map. Keys ignore case, so "Width" and "width"
				// find the same property.
				if (properties == null)
				{
					properties = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
					PropertyInfo[] pis = target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Static |
						BindingFlags.Public | BindingFlags.NonPublic);

					foreach (PropertyInfo pi in pis)
					{
						// A name already present is kept, so properties whose names differ only
						// in case, overloaded indexers or hidden base properties map to the
						// first one found.
						if (!properties.ContainsKey(pi.Name))
							properties.Add(pi.Name, pi);
					}
				}

				PropertyInfo property;
				if (properties.TryGetValue(name, out property))
				{
					return property.GetValue(target, null);
				}
			}
			return null;
		}

		Dictionary<string, PropertyInfo> properties;

		/// <summary>
		/// "this" always returns the target object, ahead of overrides and local variables.
		/// </summary>
		object ResolveLocalIdentifier(string name)
		{
			if (name == InterpretationLogic.ThisKeyword)
			{
				return target;
			}

			object result = null;

			// Delegates to the overridable method.
			result = ResolveObject(name);
			if (result != null)
			{
				return result;
			}

			// Local variables
			if (localVars.TryGetValue(name, out result))
			{
				return result;
			}

			return null;
		}

		/// <summary>
		/// Gets or sets an object that provides information about the user culture.
		/// </summary>
		public CultureInfo CultureInfo
		{
			get
			{
				return cultureInfo;
			}
			// The function library keeps its own culture, so it is rebuilt whenever the culture
			// changes.
			set
			{
				cultureInfo = value;
				formulas = new VisualBasicFunctions(value);
			}
		}

		/// <summary>
		/// Gets a dictionary containing the local objects available during script evaluation.
		/// </summary>
		public Dictionary<string, object> LocalVars
		{
			get
			{
				return localVars;
			}
		}

		#region Internal methods

		// Internal methods

		internal void SetLocalVariable(string name, object value)
		{
			localVars[name] = value;
		}

		/// <summary>
		/// Converts visible objects to displayable strings.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="format">Format.</param>
		/// <param name="cultureInfo">Culture information.</param>
		internal string FormatValue(object value, string format, CultureInfo cultureInfo)
		{
			if (value == null)
			{
				return "";
			}

			if (cultureInfo == null)
			{
				cultureInfo = this.cultureInfo;
			}

			if (string.IsNullOrEmpty(format))
			{
				return Convert.ToString(value, cultureInfo);
			}

			try
			{
				if (value is sbyte)
					return ((sbyte)value).ToString(format, cultureInfo);

				if (value is byte)
					return ((byte)value).ToString(format, cultureInfo);

				if (value is short)
					return ((short)value).ToString(format, cultureInfo);

				if (value is ushort)
					return ((ushort)value).ToString(format, cultureInfo);

				if (value is int)
					return ((int)value).ToString(format, cultureInfo);

				if (value is uint)
					return ((uint)value).ToString(format, cultureInfo);

				if (value is long)
					return ((long)value).ToString(format, cultureInfo);

				if (value is ulong)
					return ((ulong)value).ToString(format, cultureInfo);

				if (value is float)
					return ((float)value).ToString(format, cultureInfo);

				if (value is double)
					return ((double)value).ToString(format, cultureInfo);

				if (value is decimal)
					return ((decimal)value).ToString(format, cultureInfo);

				// Booleans ignore the format string.
				if (value is bool)
					return ((bool)value).ToString(cultureInfo);

				if (value is DateTime)
					return ((DateTime)value).ToString(format, cultureInfo);
			}
			catch
			{
			}
			return Convert.ToString(value, cultureInfo);
		}

		internal PropertyAccessor GetReference(string preQualName, string qualName)
		{
			object target = ResolveLocalIdentifier(preQualName);
			if (target == null)
			{
				if (this.target != null)
				{
					// Only public properties are searched here, unlike EvaluateIdentifier, which
					// also sees non-public and static ones. The loop does not stop on a match, so
					// with several case-insensitive matches the last one wins.
					PropertyInfo[] readables = this.target.GetType().GetProperties();
					foreach (PropertyInfo property in readables)
					{
						if (string.Compare(property.Name, preQualName,
							StringComparison.InvariantCultureIgnoreCase) == 0)
							target = property.GetValue(this.target, null);
					}
				}
			}

			// When nothing resolves, the accessor is still built with a null target.
			return new PropertyAccessor(target, qualName, this);
		}

		internal PropertyAccessor GetReference(PropertyAccessor qualifiedVar, string qualName)
		{
			return new PropertyAccessor(qualifiedVar, qualName, this);
		}

		/// <summary>
		/// With no target reference the assignment is a no-op that still yields the value, so
		/// assignment expressions always evaluate to the assigned value.
		/// </summary>
		internal object AssignValue(PropertyAccessor qualifiedVar, object value)
		{
			if (qualifiedVar == null)
			{
				return value;
			}
			qualifiedVar.Value = value;
			return value;
		}

		internal bool HasProperty(string qualName)
		{
			if (target != null)
			{
				// Unlike identifier lookup, this uses the case-sensitive public-only default of
				// GetProperty.
				PropertyInfo pi = target.GetType().GetProperty(qualName);
				return pi != null;
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Resolves a member of an object. Override in subclasses to handle member access.
		/// </summary>
		/// <param name="target">Target object.</param>
		/// <param name="name">Member name.</param>
		/// <param name="last">Whether the member is the last one in the reference.</param>
		/// <returns>The member value.</returns>
		public virtual object EvaluateMember(object target, string name, bool last)
		{
			return null;
		}

		/// <summary>
		/// Resolves an object.  Override in subclasses to handle names not resolved by this base implementation.
		/// </summary>
		public virtual object ResolveObject(string name)
		{
			return null;
		}

		/// <summary>
		/// Resolve a multi-part reference (Chart1.Forecolor@outline.R)
		/// </summary>
		/// <param name="target">Target object.</param>
		/// <param name="fields">Values.</param>
		/// <returns>The object.</returns>
		public virtual object ResolveReference(string target, string[] fields)
		{
			return null;
		}

		/// <summary>
		/// Evaluates a quantity specified in the script (John has 14 dollars).
		/// </summary>
		/// <param name="value">Quantity value.</param>
		/// <param name="unit">Quantity unit.</param>
		/// <returns>Quantity evaluated.</returns>
		public virtual double EvaluateQuantity(double value, string unit)
		{
			return value;
		}

		/// <summary>
		/// Raises the DispatchFunctionCall event.
		/// </summary>
		protected virtual void OnDispatchFunctionCall(EvaluateFunctionEventArgs e)
		{
			if (DispatchFunctionCall != null)
				DispatchFunctionCall(this, e);
		}

		/// <summary>
		/// Raises the ParseObject event.
		/// </summary>
		protected virtual void OnParseObject(ParseObjectEventArgs e)
		{
			if (ParseObject != null)
				ParseObject(this, e);
		}

		internal object ParseObjectLiteral(string objectPath)
		{
			ParseObjectEventArgs e = new ParseObjectEventArgs(objectPath);
			OnParseObject(e);
			// With no handler setting a result, the literal text itself is returned.
			if (e.IsResultSet)
			{
				return e.Result;
			}
			return objectPath;
		}
	}
}
