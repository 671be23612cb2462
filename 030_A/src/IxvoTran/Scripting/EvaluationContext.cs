/*
 * Resolves names, functions and values for compiled script expressions against a target object, a
 * dictionary of local variables and culture-aware conversions. Function calls go through
 * InvokeFunction, which handles built-in names through a ScriptFunctions instance bound to the
 * current culture and passes any other name to DispatchFunctionCall handlers. Identifiers are
 * looked up in this order: the reserved name Target, then ResolveObject, then local variables,
 * then the boolean literals, and last the target's properties, which are found by reflection and
 * cached on first use. Derived contexts can supply objects, members, references and unit handling
 * through the virtual methods, which here return null or the input value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace IxvoTran.Scripting
{
    /// <summary>
    /// Encapsulates a collection of variables and function to be evaluated in script context.
    /// </summary>
    public class EvaluationContext
    {
        /// <summary>
        /// Handler chain for function dispatch. It is written only through the compare-and-swap
        /// accessors below and is read by OnDispatchFunctionCall.
        /// </summary>
        private EventHandler<EvaluateFunctionEventArgs> dispatchFunctionCall;
        private EventHandler<ParseObjectEventArgs> parseObject;
        /// <summary>
        /// Object whose properties serve as identifiers. It is assigned only in the constructor and
        /// may be null, in which case only named values and local variables resolve.
        /// </summary>
        private Object target;
        /// <summary>
        /// Built lazily by EvaluateIdentifier and never rebuilt afterwards. This holds because the
        /// target is fixed for the life of the context.
        /// </summary>
        private Dictionary<string, PropertyInfo> targetProperties;
        private CultureInfo culture;
        /// <summary>
        /// Holds the built-in function implementations that InvokeFunction calls.
        /// </summary>
        private ScriptFunctions exec;
        /// <summary>
        /// Shared with callers through LocalVars and written by SetLocalVar. Keys use the default
        /// case-sensitive comparer, so "x" and "X" are different variables.
        /// </summary>
        private Dictionary<String, Object> localVars;
        private Object dispatchFunctionParam;

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationContext"/> class with the specified target type.
        /// </summary>
        /// <param name="target">The target.</param>
        public EvaluationContext(Object target)
            : this(target, CultureInfo.InvariantCulture)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationContext"/> class with the specified target type and culture info.
        /// </summary>
        /// <param name="target">The target.</param>
        public EvaluationContext(Object target, CultureInfo cultureInfo)
        {
            this.target = target;
            culture = cultureInfo;
            exec = new ScriptFunctions(cultureInfo);
            localVars = new Dictionary<String, Object>();
            // Unknown function names throw by default. Setting this to false makes InvokeFunction
            // return null instead.
            RaiseExceptions = true;
        }

        /// <summary>
        /// Occurs when a function has to be evaluated either by the execution context, or client code.
        /// </summary>
        /// <seealso cref="OnDispatchFunctionCall"/>
        public event EventHandler<EvaluateFunctionEventArgs> DispatchFunctionCall
        {
            // Lock-free subscription: the handler is combined with a snapshot of the chain, and
            // the result is published only if the field still holds that snapshot. Otherwise the
            // loop retries with the value another thread stored, so concurrent adds are not lost.
            add { EventHandler<EvaluateFunctionEventArgs> newDispatch;
                EventHandler<EvaluateFunctionEventArgs> curDispatch = dispatchFunctionCall;
                do
                {
                    newDispatch = curDispatch;
                    curDispatch = System.Threading.Interlocked.CompareExchange(
                        ref dispatchFunctionCall, 
                        (EventHandler<EvaluateFunctionEventArgs>)Delegate.Combine(newDispatch, (EventHandler<EvaluateFunctionEventArgs>)value),
                        newDispatch);
                } while (curDispatch != newDispatch);
            }

            // Same retry loop as add, but using Delegate.Remove. Removing a handler that is not
            // subscribed leaves the chain unchanged.
            remove { EventHandler<EvaluateFunctionEventArgs> newDispatch;
                EventHandler<EvaluateFunctionEventArgs> curDispatch = dispatchFunctionCall;
                do
                {
                    newDispatch = curDispatch;
                    curDispatch = System.Threading.Interlocked.CompareExchange(
                        ref dispatchFunctionCall, 
                        (EventHandler<EvaluateFunctionEventArgs>)Delegate.Remove(newDispatch, (EventHandler<EvaluateFunctionEventArgs>)value),
                        newDispatch);
                } while (curDispatch != newDispatch);
            }
        }

        /// <summary>
        /// Occurs when value evaluation is required for a string.
        /// </summary>
        /// <seealso cref="ParseObjectEventArgs"/>
        /// <seealso cref="OnParseObject"/>
        public event EventHandler<ParseObjectEventArgs> ParseObject
        {
            // Same compare-and-swap loop as for DispatchFunctionCall, applied to the parseObject
            // chain.
            add
            {
                EventHandler<ParseObjectEventArgs> newParse;
                EventHandler<ParseObjectEventArgs> curParse
                    = parseObject;
                do
                {
                    newParse = curParse;
                    curParse = System.Threading.Interlocked.CompareExchange(
                        ref parseObject,
                        (EventHandler<ParseObjectEventArgs>)Delegate.Combine(newParse, (EventHandler<ParseObjectEventArgs>)value),
                        newParse);
                } while (curParse != newParse);
            }
            remove
            {
                EventHandler<ParseObjectEventArgs> newParse;
                EventHandler<ParseObjectEventArgs> curParse
                    = parseObject;
                do
                {
                    newParse = curParse;
                    curParse = System.Threading.Interlocked.CompareExchange(
                        ref parseObject,
                        (EventHandler<ParseObjectEventArgs>)Delegate.Remove(newParse, (EventHandler<ParseObjectEventArgs>)value),
                        newParse);
                } while (curParse != newParse);
            }
        }

        /// <summary>
        /// Invokes the specified function.
        /// </summary>
        /// <param name="name">Name of the function.</param>
        /// <param name="p">Function carguments to be passed.</param>
        /// <returns>Result from the function execution.</returns>
        public virtual Object InvokeFunction(String name, params Object[] p)
        {
            // A C# string switch compares ordinally and case-sensitively, so "cos" does not match
            // here and falls through to the dispatch event. Arguments are indexed without a length
            // check, so too few arguments raise IndexOutOfRangeException before any handler is
            // consulted. Extra arguments are ignored.
            switch (name)
            {
                // Now and Today read no arguments, so they work even with an empty argument array.
                case "Now": return exec.GetNow();
                case "Today": return exec.GetToday();
                case "Cos": return exec.Cos(ToDouble(p[0]));
                case "Acos": return exec.Acos(ToDouble(p[0]));
                case "Sin": return exec.Sin(ToDouble(p[0]));
                case "Asin": return exec.Asin(ToDouble(p[0]));
                case "Tan": return exec.Tan(ToDouble(p[0]));
                case "Exp": return exec.Exp(ToDouble(p[0]));
                case "Sqrt": return exec.SquareRoot(ToDouble(p[0]));
                case "Pow": return exec.Power(ToDouble(p[0]), ToDouble(p[1]));
                // Round needs both arguments. Its digit count goes through ToInt, so both "2" and
                // 2.9 mean 2 digits.
                case "Round": return exec.Round(ToDouble(p[0]), ToInt(p[1]));
                case "Day": return exec.DayOf(ToDateTime(p[0]));
                case "Month": return exec.MonthOf(ToDateTime(p[0]));
                case "Year": return exec.YearOf(ToDateTime(p[0]));
                // The interval is passed as text through ToString, so a null interval reaches
                // ScriptFunctions as an empty string.
                case "DateAdd": return exec.DateAdd(ToString(p[0]), ToDouble(p[1]), ToDateTime(p[2]));
                case "DateDiff": return exec.DateDiff(ToString(p[0]), ToDateTime(p[1]), ToDateTime(p[2]));
                // Both branch values have already been evaluated and are passed through
                // unconverted. Only the condition is coerced, using ToBool's rules.
                case "IIf": return exec.IIf(ToBool(p[0]), p[1], p[2]);
                case "Right": return exec.Right(ToString(p[0]), ToInt(p[1]));
                case "Trim": return exec.Trim(ToString(p[0]));
                // Returns a boxed double even when both arguments are integers; for example,
                // Max(2, 7) yields 7.0.
                case "Max": return Math.Max(ToDouble(p[0]), ToDouble(p[1]));
                case "Min": return Math.Min(ToDouble(p[0]), ToDouble(p[1]));
            }

            // Further built-in names come from ResourceStrings.nt lookups, compared with ordinal
            // string equality and tested one at a time. A name that reaches a late test therefore
            // pays for every nt call before it.
            if (name == ResourceStrings.nt(16533)) return exec.GetEulerNumber();
            if (name == ResourceStrings.nt(16531)) return exec.GetPi();
            if (name == ResourceStrings.nt(18305)) return exec.Abs(ToDouble(p[0]));
            if (name == ResourceStrings.nt(18333)) return exec.FirstCharCode(ToString(p[0]));
            if (name == ResourceStrings.nt(18329)) return exec.Atan(ToDouble(p[0]));
            if (name == ResourceStrings.nt(18281)) return exec.CharFromCode(ToInt(p[0]));
            // These conversion functions pass the raw argument to ScriptFunctions instead of
            // coercing it with this class's helpers.
            if (name == ResourceStrings.nt(16554)) return exec.ToBoolean(p[0]);
            if (name == ResourceStrings.nt(16548)) return exec.ToDate(p[0]);
            if (name == ResourceStrings.nt(16482)) return exec.ToDouble(p[0]);
            if (name == ResourceStrings.nt(16509)) return exec.ToInt(p[0]);
            if (name == ResourceStrings.nt(16460)) return exec.ToLong(p[0]);
            if (name == ResourceStrings.nt(16504)) return exec.ToSingle(p[0]);
            if (name == ResourceStrings.nt(16499)) return exec.ToText(p[0]);
            if (name == ResourceStrings.nt(16393)) return exec.HourOf(ToDateTime(p[0]));
            if (name == ResourceStrings.nt(17613)) return exec.Floor(ToDouble(p[0]));
            if (name == ResourceStrings.nt(16427)) return exec.IsDate(p[0]);
            if (name == ResourceStrings.nt(16420)) return exec.IsNull(p[0]);
            if (name == ResourceStrings.nt(16833)) return exec.IsNumeric(p[0]);
            if (name == ResourceStrings.nt(16574)) return exec.ToLowerCase(ToString(p[0]));
            if (name == ResourceStrings.nt(17605)) return exec.Length(ToString(p[0]));
            if (name == ResourceStrings.nt(18313)) return exec.Log(ToDouble(p[0]));
            if (name == ResourceStrings.nt(16454)) return exec.TrimStart(ToString(p[0]));
            if (name == ResourceStrings.nt(16445)) return exec.MinuteOf(ToDateTime(p[0]));
            if (name == ResourceStrings.nt(17609)) return exec.Rnd(ToInt(p[0]));
            if (name == ResourceStrings.nt(16448)) return exec.TrimEnd(ToString(p[0]));
            if (name == ResourceStrings.nt(16438)) return exec.SecondOf(ToDateTime(p[0]));
            if (name == ResourceStrings.nt(17561)) return exec.Sign(ToDouble(p[0]));
            if (name == ResourceStrings.nt(16568)) return exec.Space(ToInt(p[0]));
            if (name == ResourceStrings.nt(16541)) return exec.Sqrt(ToDouble(p[0]));
            if (name == ResourceStrings.nt(18325)) return exec.ToCulturalText(ToDouble(p[0]));
            if (name == ResourceStrings.nt(16855)) return exec.Reverse(ToString(p[0]));
            if (name == ResourceStrings.nt(16562)) return exec.ToUpperCase(ToString(p[0]));
            if (name == ResourceStrings.nt(16865)) return exec.WeekdayOf(ToDateTime(p[0]));
            if (name == ResourceStrings.nt(16468)) return exec.IndexOf(ToString(p[0]), ToString(p[1]));
            if (name == ResourceStrings.nt(16769)) return exec.LastIndexOf(ToString(p[0]), ToString(p[1]));
            if (name == ResourceStrings.nt(16400)) return exec.Left(ToString(p[0]), ToInt(p[1]));
            if (name == ResourceStrings.nt(16889)) return exec.Compare(ToString(p[0]), ToString(p[1]));
            if (name == ResourceStrings.nt(16847)) return exec.FillChar(ToInt(p[0]), ToInt(p[1]));
            if (name == ResourceStrings.nt(16792)) return exec.DatePart(ToString(p[0]), ToDateTime(p[1]));
            if (name == ResourceStrings.nt(16876)) return exec.DateSerial(ToInt(p[0]), ToInt(p[1]), ToInt(p[2]));
            if (name == ResourceStrings.nt(17673)) return exec.Mid(ToString(p[0]), ToInt(p[1]), ToInt(p[2]));
            if (name == ResourceStrings.nt(16777)) return exec.ReplaceText(ToString(p[0]), ToString(p[1]), ToString(p[2]));
            if (name == ResourceStrings.nt(16840)) return exec.GetTypeOf(p[0]);

            // No built-in name matched. Handlers receive the raw argument array and
            // DispatchFunctionParam, and they signal success by assigning Result, even if they
            // assign null.
            var e = new EvaluateFunctionEventArgs(name, p, dispatchFunctionParam);
            OnDispatchFunctionCall(e);

            // IsEvaluated tells apart a handler that returned null from no handler answering at
            // all. Only the second case throws or, with RaiseExceptions off, returns null.
            if (e.IsEvaluated)
                return e.Result;
            else
                if(RaiseExceptions)
                    throw new Exception(String.Format("Function {0} could not be handled.", name));
                else    
                    return null;
        }

        /// <summary>
        /// Coerces an argument to DateTime. A DateTime is returned as is; any other value is
        /// formatted with the context culture and parsed, and as a last resort it is read as a tick
        /// count.
        /// </summary>
        private DateTime ToDateTime(Object value)
        {
            if (value is DateTime)
                return (DateTime)value;

            DateTime parsedTime;
            if (DateTime.TryParse(ToString(value), culture, DateTimeStyles.None, out parsedTime))
                return parsedTime;

			// The DateTime constructor throws ArgumentOutOfRangeException for tick counts below
			// zero or above DateTime.MaxValue.Ticks; that failure is swallowed and the default
			// DateTime is returned. A null argument formats as an empty string, fails parsing,
			// converts to 0 ticks and yields DateTime.MinValue.
			try
			{
				long ticks = ToInt64(value);
				return new DateTime(ticks);
			}
			catch
			{ }

			return new DateTime();
        }

		/// <summary>
		/// Coerces to bool: a bool is returned as is, then bool.TryParse is tried on the text
		/// (case-insensitive true/false), then any number that is nonzero after truncation to int
		/// counts as true. For example, "1" gives true, 0.4 gives false because it truncates to 0,
		/// and null gives false.
		/// </summary>
		private bool ToBool(Object value)
		{
			if (value is bool)
				return (bool)value;

            bool parsedBool;
            if (bool.TryParse(ToString(value), out parsedBool))
                return parsedBool;

            // ToInt can throw OverflowException when a decimal lies outside the int range. That
            // exception is caught here and treated as false.
            try
			{
				return ToInt(value) != 0;
			}
            catch 
			{ }

            return false;
		}

        /// <summary>
        /// Coerces to int. Numeric types are cast, and fractions are truncated toward zero. Under
        /// default unchecked arithmetic, wider integers keep only their low 32 bits, so 4294967297L
        /// becomes 1. A decimal out of range throws OverflowException instead.
        /// </summary>
        private int ToInt(Object value)
        {
            if (value is sbyte)
                return (sbyte)value;
            if (value is short)
                return (short)value;
            if (value is int)
                return (int)value;
            if (value is long)
                return (int)(long)value;

            if (value is byte)
                return (byte)value;
            if (value is ushort)
                return (ushort)value;
            if (value is uint)
                return (int)(uint)value;
            if (value is ulong)
                return (int)(ulong)value;

            if (value is float)
                return (int)(float)value;
            if (value is double)
                return (int)(double)value;
            if (value is decimal)
                return (int)(decimal)value;

            // Text is tried first as an integer, then as a floating-point number that is then
            // truncated, both with the context culture. Under the invariant culture, "42" gives
            // 42, "3.9" gives 3 and "1,234.5" gives 1234. Unparseable text, null, bool and any
            // other type give 0.
            if (value is string)
            {
                int parsedInt;
                if (Int32.TryParse(value as string, NumberStyles.Integer, culture, out parsedInt))
                    return parsedInt;

                double parsedDouble;
                if (Double.TryParse(value as string, NumberStyles.Float | NumberStyles.AllowThousands, culture, out parsedDouble))
                    return (int)parsedDouble;
            }

            return 0;
        }

        /// <summary>
        /// Same coercion rules as ToInt, but to 64 bits. Under unchecked arithmetic, a ulong above
        /// long.MaxValue wraps to a negative value, and only a decimal out of range throws.
        /// </summary>
        private long ToInt64(Object value)
        {
            if (value is sbyte)
                return (sbyte)value;
            if (value is short)
                return (short)value;
            if (value is int)
                return (int)value;
            if (value is long)
                return (long)value;

            if (value is byte)
                return (byte)value;
            if (value is ushort)
                return (ushort)value;
            if (value is uint)
                return (uint)value;
            if (value is ulong)
                return (long)(ulong)value;

            if (value is float)
                return (long)(float)value;
            if (value is double)
                return (long)(double)value;
            if (value is decimal)
                return (long)(decimal)value;

            if (value is string)
            {
                long parsed;
                if (Int64.TryParse(value as string, NumberStyles.Integer, culture, out parsed))
                    return parsed;

                double parsedDouble;
                if (Double.TryParse(value as string, NumberStyles.Float | NumberStyles.AllowThousands, culture, out parsedDouble))
                    return (long)parsedDouble;
            }

            return 0;
        }

        /// <summary>
        /// Coerces to double. Every numeric type converts without throwing, though long and ulong
        /// values beyond 2^53 may lose precision. Text is parsed with the context culture and may
        /// contain group separators. Anything else, including bool and null, gives 0.0.
        /// </summary>
        private double ToDouble(Object value)
        {
            if (value is sbyte)
                return (sbyte)value;
            if (value is short)
                return (short)value;
            if (value is int)
                return (int)value;
            if (value is long)
                return (long)value;

            if (value is byte)
                return (byte)value;
            if (value is ushort)
                return (ushort)value;
            if (value is uint)
                return (uint)value;
            if (value is ulong)
                return (ulong)value;

            if (value is float)
                return (float)value;
            if (value is double)
                return (double)value;
            if (value is decimal)
                return (double)(decimal)value;

            if (value is string)
            {
                double parsed;
                if (Double.TryParse(value as string, NumberStyles.Float | NumberStyles.AllowThousands, culture, out parsed))
                    return parsed;
            }

            return 0.0;
        }

        /// <summary>
        /// Null becomes an empty string, which the date and bool helpers then fail to parse, so
        /// they move on to their numeric fallbacks.
        /// </summary>
        private String ToString(Object value)
        {
            if (value == null)
                return "";

            return Convert.ToString(value, culture);
        }

        /// <summary>
        /// Evaluates the specified identifier.
        /// </summary>
        /// <param name="name">Name of the identifier.</param>
        /// <returns>Identifier value or null if identifier name is not recognized.</returns>
        public virtual Object EvaluateIdentifier(String name)
        {
            // Lookup order matters: NamedValue wins over everything else, so a local variable
            // named "True" set to 5 evaluates to 5, not to the literal. Only the exact spellings
            // true/True and false/False are literals; "TRUE" falls through to variables and
            // properties.
            if (String.IsNullOrEmpty(name))
                return null;

			var res = NamedValue(name);
			if (res != null)
				return res;

			if (name == "true" || name == "True")
				return true;

			if (name == "false" || name == "False")
				return false;

            // This is reached only when NamedValue returned null, so any hit here is a variable
            // stored with a null value, and it is returned as null.
            Object value = null;
            if (localVars.TryGetValue(name, out value))
                return value;

            // not resolved locally, check target type
            if (target != null)
            {
                // extract all properties only once
                if (targetProperties == null)
                {
                    // Keys ignore case, so "price" finds Price. Non-public and static properties
                    // are included. A name already present is kept, so names that differ only in
                    // case, overloaded indexers or hidden base properties map to the first found.
                    targetProperties = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);

                    // Non-public and static properties are included. A static property is read
                    // with the target instance, which reflection ignores for static members.
                    foreach (PropertyInfo info in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
                        if (!targetProperties.ContainsKey(info.Name))
                            targetProperties.Add(info.Name, info);
                }

                PropertyInfo targetProperty;
                if (targetProperties.TryGetValue(name, out targetProperty))
                {
                    // The value is read through reflection on every lookup. An exception thrown
                    // inside the getter surfaces wrapped in a TargetInvocationException.
                    return targetProperty.GetValue(target, null);
                }
            }

            return null;
        }

        /// <summary>
        /// Evaluates the specified member.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="name">Member name.</param>
        /// <param name="last">Last is true, if this is the last object in the member acces chain.</param>
        /// <returns>Member value or null if member is invalid.</returns>
        public virtual Object EvaluateMember(Object target, String name, bool last)
        {
            // Default member access yields null for every member. Derived contexts override this
            // to walk member chains.
            return null;
        }

		/// <summary>
		/// Resolves given name to an object from the context.
		/// </summary>
		/// <param name="name">Object name to resolve.</param>
		public virtual Object ResolveObject(String name)
		{
			// Returning null here makes NamedValue continue with local variables. An override that
			// returns an object shadows both local variables and target properties of the same
			// name.
			return null;
		}

        /// <summary>
        /// Resolves reference to cell or spreadsheet.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="fields">The fields.</param>
        public virtual Object ResolveReference(String target, String[] fields)
        {
            // Default reference resolution yields null for any target and fields.
            return null;
        }

        /// <summary>
        /// Evaluates the quantity.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unit">The unit.</param>
        public virtual double EvaluateQuantity(double value, String unit)
        {
            // The unit is ignored by default, so 5 with any unit evaluates to 5.
            return value;
        }

        /// <summary>
        /// Gets or sets custom user data to be passed as parameter in DispatchFunctionCall events.
        /// </summary>
		/// <seealso cref="DispatchFunctionCall"/>
		/// <seealso cref="EvaluateFunctionEventArgs.Param"/>
		public Object DispatchFunctionParam
        {
            // Read when InvokeFunction builds the event data, so a change applies only to later
            // calls.
            get { return dispatchFunctionParam; }
            set { dispatchFunctionParam = value; }
        }

        /// <summary>
        /// Gets or sets the culture info for this scripting context.
        /// </summary>
        /// <value>The culture info.</value>
        public CultureInfo CultureInfo
        {
            get { return culture; }
            set
            {
                culture = value;
                // Recreated here so that built-in functions and the private conversion helpers
                // keep using the same culture.
                exec = new ScriptFunctions(value);
            }
        }

        /// <summary>
        /// Gets the local variables dictionary.
        /// </summary>
        public Dictionary<String, Object> LocalVars
        {
            // Returns the live dictionary, not a copy. Entries that callers add or remove are seen
            // immediately by EvaluateIdentifier and NamedValue.
            get { return localVars; }
        }

		/// <summary>
		/// Gets and sets whether exceptions should be raised for invalid operations.
		/// </summary>
		public bool RaiseExceptions { get; set; }

        internal void SetLocalVar(String name, Object value)
        {
            // The indexer adds a new name or overwrites an existing one without throwing.
            localVars[name] = value;
        }

        /// <summary>
        /// A null cultureInfo argument falls back to the context culture, with or without a format
        /// string.
        /// </summary>
        internal string FormatValue(object val, string formatSpecifier, CultureInfo cultureInfo)
        {
            // A null value formats as an empty string, whatever the format specifier.
            if (val == null)
                return "";

            if (cultureInfo == null)
                cultureInfo = culture;

            // Without a format specifier, the value is converted using the culture alone.
            if (String.IsNullOrEmpty(formatSpecifier))
                return Convert.ToString(val, cultureInfo);
            // Each numeric type and DateTime is unboxed to its exact type so that the format
            // specifier applies; for example, 3.14159 with "F2" under the invariant culture gives
            // "3.14". An invalid specifier throws FormatException, which is swallowed so that the
            // value falls back to plain culture conversion.
            try
            {
                if (val is sbyte)
                    return ((sbyte)val).ToString(formatSpecifier, cultureInfo);
                if (val is byte)
                    return ((byte)val).ToString(formatSpecifier, cultureInfo);

                if (val is short)
                    return ((short)val).ToString(formatSpecifier, cultureInfo);
                if (val is ushort)
                    return ((ushort)val).ToString(formatSpecifier, cultureInfo);

                if (val is int)
                    return ((int)val).ToString(formatSpecifier, cultureInfo);
                if (val is uint)
                    return ((uint)val).ToString(formatSpecifier, cultureInfo);

                if (val is long)
                    return ((long)val).ToString(formatSpecifier, cultureInfo);
                if (val is ulong)
                    return ((ulong)val).ToString(formatSpecifier, cultureInfo);

                if (val is float)
                    return ((float)val).ToString(formatSpecifier, cultureInfo);
                if (val is double)
                    return ((double)val).ToString(formatSpecifier, cultureInfo);
                if (val is decimal)
                    return ((decimal)val).ToString(formatSpecifier, cultureInfo);

                // bool has no format overload, so the specifier is ignored here.
                if (val is bool)
                    return ((bool)val).ToString(cultureInfo);
                if (val is DateTime)
                    return ((DateTime)val).ToString(formatSpecifier, cultureInfo);
            }
            catch
            { }

            // Strings and all other types ignore the format specifier.
            return Convert.ToString(val, cultureInfo);
        }

		/// <summary>
		/// Resolves the reserved name Target (exact case) to the target, even when the target is
		/// null. Otherwise it asks ResolveObject, then the local variables. Callers treat a null
		/// result as unresolved.
		/// </summary>
		private object NamedValue(string val)
		{
            if (val == "Target")
                return target;
            
            object obj = null;
			obj = ResolveObject(val);
            if (obj != null)
                return obj;

            if (localVars.TryGetValue(val, out obj))
                return obj;

            return null;
		}

        /// <summary>
        /// Builds a MemberAccessor for a name after resolving its current value. The fallback scans
        /// public properties by case-insensitive name without stopping at the first match, so if
        /// several match, the last one enumerated supplies the value. A name that still does not
        /// resolve yields an accessor over null.
        /// </summary>
        internal MemberAccessor CreateReference(string val, string format)
        {
            // first evaluate member
            Object variable = NamedValue(val);
            if (variable == null)
            {
                // not resolved locally, check target type
                if (target != null)
                {

                    foreach (PropertyInfo info in target.GetType().GetProperties())
                    {
                        if (String.Compare(info.Name, val, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            variable = info.GetValue(target, null);
                        }
                    }
                }
            }

            return new MemberAccessor(variable, format, this);
        }

        internal MemberAccessor CreateUnitReference(MemberAccessor parent, string val)
        {
            return new MemberAccessor(parent, val, this);
        }

        /// <summary>
        /// Stores the value through the accessor and returns it, so an assignment can be used as an
        /// expression. With no accessor, the value is returned without being stored.
        /// </summary>
        internal Object AssignReferenceValue(MemberAccessor owner, Object value)
        {
            if (owner == null)
                return value;

            owner.Value = value;
            return value;
        }

        /// <summary>
        /// Type.GetProperty matches case-sensitively and only public properties, unlike the lookup
        /// in EvaluateIdentifier. So "price" gives false for a property named Price.
        /// </summary>
        internal bool HasProperty(string val)
        {
            // evaluate to target instance field
            if (target != null && target.GetType().GetProperty(val) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Raises the <see cref="DispatchFunctionCall"/> event.
        /// </summary>
        /// <param name="e">The <see cref="IxvoTran.Scripting.EvaluateFunctionEventArgs"/> instance containing the event data.</param>
        /// <seealso cref="DispatchFunctionCall"/>
        protected virtual void OnDispatchFunctionCall(EvaluateFunctionEventArgs e)
        {
            // Handlers run in subscription order on the calling thread, and a later handler can
            // overwrite a Result set by an earlier one.
            if (dispatchFunctionCall != null)
                dispatchFunctionCall(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ParseObject"/> event.
        /// </summary>
        /// <param name="e">The <see cref="IxvoTran.Scripting.ParseObjectEventArgs"/> instance containing the event data.</param>
        /// <seealso cref="ParseObject"/>
        protected virtual void OnParseObject(ParseObjectEventArgs e)
        {
            if (parseObject != null)
                parseObject(this, e);
        }

        /// <summary>
        /// Gives ParseObject handlers a chance to turn text into an object. If no handler assigns
        /// Result, the original string is returned unchanged; if one assigns null, null is
        /// returned.
        /// </summary>
        internal Object ParseObjectValue(string value)
        {
            ParseObjectEventArgs e = new ParseObjectEventArgs(value);
            OnParseObject(e);

            if (e.IsParsed)
                return e.Result;

            return value;
        }
    }
}
