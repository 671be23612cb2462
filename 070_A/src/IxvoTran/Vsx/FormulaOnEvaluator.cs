/*
 * Holds one formula's text, the value last calculated for it (as text and, when numeric, as a
 * float) and a ByteCode that is compiled lazily. Evaluate compiles the text on first use, runs it
 * through an EvaluationContext and caches the result until ResetCache. When there is no code, no
 * usable result or an exception, it falls back to the stored numeric value. The nested Context
 * resolves shape-specific references, objects, members, identifiers, functions and units, and
 * hands whatever it doesn't match to the base EvaluationContext.
 */
using System;
using System.Globalization;
using System.Xml;
using IxvoTran.Scripting;

namespace IxvoTran.Vsx {
    internal class Formula {
        /// <summary>
        /// Shared by every compile: '!' is read as a reference and '^' as power.
        /// </summary>
        private static CompileOptions compileOptions = 
            new CompileOptions { 
                InterpretExclamationAsReference = true,
                InterpretCircumflexAsPower = true
            };
        private ByteCode code;

        public Formula(string expr) {
            Expression = expr; 
        }

        public override string ToString() {
            return Expression;
        }

        /// <summary>
        /// The clone shares the compiled code and the cached result, so it needs neither
        /// recompiling nor re-evaluating until ResetCache.
        /// </summary>
        public Formula Clone() {
            Formula result = new Formula(Expression);
            result.value = value;
            result.valueAsNumber = valueAsNumber;
            result.code = code;
            result.internalValue = internalValue;

            return result;
        }

        internal static EvaluationContext
            CreateContext<State, Color>(Shape<State, Color> shape)
            where State : struct {
                return new Context<State, Color>(shape);
            }

        /// <summary>
        /// Each context owns two sentinel objects. ResolveReference and ResolveObject return them,
        /// and EvaluateMember recognizes them by reference identity to answer their members.
        /// </summary>
        private class Context<State, Color> : EvaluationContext
            where State : struct {
            readonly object totalObject = new object();
            readonly object dummyGeometryObject = new object();

            public Context(Shape<State, Color> shape)
                : base(shape) {
                this.Shape = shape;
            }

            public override object ResolveReference(string target, string[] fields) {
                // "shapes" with a field looks up a bound shape by that field; when none is bound,
                // the request falls through to the base resolver.
                if (target == "shapes" && fields.Length > 0) {
                    Shape<State, Color> refd = Shape.FindBinding(fields[0]);
                    if (refd != null)
                        return refd;
                }
                else if (target == "total") {
                    return totalObject;
                }

                return base.ResolveReference(target, fields);
            }

            public override object ResolveObject(string name) {
                string key = name.ToLowerInvariant();
                // Geometry names are 1-based: "Geo2" loses every "geo" to leave "2", giving
                // Geometries[1]; a remainder that isn't a number makes int.Parse throw.
                if (key.StartsWith("geo")) {
                    string digits = key.Replace("geo", "");
                    int index = int.Parse(digits, CultureInfo) - 1;
                    return Shape.Geometries[index];
                }

                // The default label only leaves the switch, so unmatched keys go to the base
                // resolver below.
                switch (key) {
                    default: break;
                    case "content":
                        return Shape.Text;
                    case "dummygeometry":
                        return dummyGeometryObject;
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
                    case "fgcolor":
                        return Shape.ForegroundColor;
                    case "bgcolor":
                        return Shape.BackgroundColor;
                    // "global" yields the integer 0, while "selected" elsewhere yields the float
                    // 1f.
                    case "global":
                        return 0;
                }

                return base.ResolveObject(name);
            }

            public override object EvaluateMember(object target, string name, bool last) {
                string key = name.ToLowerInvariant();
                if (target is Shape<State, Color>) {
                    Shape<State, Color> shape = (Shape<State, Color>)target;
                    // The same 1-based geometry lookup as in ResolveObject, but on the shape
                    // reached through the member chain.
                    if (key.StartsWith("geo")) {
                        string digits = key.Replace("geo", "");
                        int index = int.Parse(digits, CultureInfo) - 1;
                        return shape.Geometries[index];
                    }

                    switch (key) {
                        default: break;
                        case "properties": return shape.Properties;
                        case "uservalues": return shape.UserValues;
                        case "controls": return shape.Controls;
                        case "scratchvalues": return shape.ScratchValues;
                        case "actions": return shape.Actions;
                        case "fgcolor": return shape.ForegroundColor;
                        case "bgcolor": return shape.BackgroundColor;
                        case "global": return 0;
                        case "selected": return 1f;
                    }
                }
                else if (target is Geometry) {
                    Geometry geoterator = (Geometry)target;
                    // The first letter of the name, in its original case, picks the operator's
                    // storage, and the rest is a 1-based operator index: "X3" reads
                    // Operators[2].GetStorage("X").
                    string which = name.Substring(0, 1);
                    string digits = name.Substring(1);
                    int index = int.Parse(digits, CultureInfo) - 1;
                    return geoterator.Operators[index].GetStorage(which);
                }
                else if (target is ControlBase) {
                    object refd = null;
                    ControlBase ctl = (ControlBase)target;
                    // Here the digits index IdMap as they stand, with no 1-based shift, and
                    // TryParse leaves refd null when they aren't a number.
                    if (key.StartsWith("geo")) {
                        string digits = key.Substring("geo".Length);
                        int index;
                        if (int.TryParse(digits, NumberStyles.Any, CultureInfo, out index)) {
                            refd = ctl.IdMap[index];
                        }
                    }
                    else {
                        refd = ctl[name];
                    }

                    // Only the final member of a chain is unwrapped to a plain value, and a
                    // Control is then reduced to its X.
                    if (last && refd != null) {
                        refd = UnWrapValue(ctl.Evaluator, refd);
                        if (refd is Control)
                            refd = ((Control)refd).X;
                    }

                    return refd;
                }
                else if (target is UserValueStorage) {
                    UserValueStorage uvs = (UserValueStorage)target;
                    // Uses the same letter-plus-index scheme as geometry: "Y1" reads uvs[0], and a
                    // GeometryStorage there answers with its "Y" storage; any other stored value
                    // is returned whole.
                    string which = name.Substring(0, 1);
                    string digits = name.Substring(1);
                    int index = int.Parse(digits, CultureInfo) - 1;
                    object value = uvs[index];
                    if (value is GeometryStorage)
                        return ((GeometryStorage)value).GetStorage(which);

                    return value;
                }
                else if (target == totalObject) {
                    // Other members of the total sentinel fall through to the base.
                    switch (key) {
                        case "processed": return 1f;
                        case "filtered": return 1f;
                    }
                }
                else if (target == dummyGeometryObject) {
                    // Every member of the dummy geometry reads as 0f.
                    switch (key) {
                        case "isempty": return 0f;
                        default: return 0f;
                    }
                }

                return base.EvaluateMember(target, name, last);
            }

            public override object EvaluateIdentifier(string name) {
                string key = name.ToLowerInvariant();
                switch (key) {
                    case "true": return true;
                    case "false": return false;
                    case "selected": return 1f;
                }

                return base.EvaluateIdentifier(name);
            }

            public override object InvokeFunction(string name, params object[] p) {
                string key = name.ToLowerInvariant();
                switch (key) {
                    case "min":
                        {
                            // The first argument is converted to double and the rest to float,
                            // then widened; the result is a double, so min(3, 1.5) gives 1.5. A
                            // call with no arguments throws on p[0].
                            double val = Convert.ToDouble(p[0], CultureInfo);
                            for (int i = 1; i < p.Length; i++)
                                val = Math.Min(val, Convert.ToSingle(p[i], CultureInfo));
                            return val;
                        }
                    case "max":
                        {
                            double val = Convert.ToDouble(p[0], CultureInfo);
                            for (int i = 1; i < p.Length; i++)
                                val = Math.Max(val, Convert.ToSingle(p[i], CultureInfo));
                            return val;
                        }
                    case "if":
                        // Both branches arrive already evaluated in p; this only chooses which one
                        // to return.
                        return Convert.ToBoolean(p[0], CultureInfo) ? p[1] : p[2];
                    case "not":
                        return !Convert.ToBoolean(p[0], CultureInfo);
                    case "or":
                        {
                            bool result = Convert.ToBoolean(p[0], CultureInfo);
                            for (int i = 1; i < p.Length; i++)
                                result = result || Convert.ToBoolean(p[i], CultureInfo);
                            return result;
                        }
                    case "and":
                        {
                            bool result = Convert.ToBoolean(p[0], CultureInfo);
                            for (int i = 1; i < p.Length; i++)
                                result = result && Convert.ToBoolean(p[i], CultureInfo);
                            return result;
                        }
                    case "getelement":
                        {
                            // This is a zero-based index into the ';'-separated text:
                            // getelement(1, "a;b;c") gives "b", and an index out of range or a
                            // null string gives null.
                            int idx = Convert.ToInt32(p[0], CultureInfo);
                            string accum = Convert.ToString(p[1], CultureInfo);
                            if (accum != null) {
                                string[] parts = accum.Split(';');
                                if (idx >= 0 && idx < parts.Length)
                                    return parts[idx];
                            }

                            return null;
                        }
                    case "iequal":
                        {
                            string x = Convert.ToString(p[0], CultureInfo);
                            string y = Convert.ToString(p[1], CultureInfo);
                            // The comparison ignores case and uses the current culture's rules.
                            int cmp = string.Compare(x, y, true);
                            return cmp == 0;
                        }
                    case "point":
                        {
                            float x = Convert.ToSingle(p[0], CultureInfo);
                            float y = Convert.ToSingle(p[1], CultureInfo);
                            return new Point(x, y);
                        }
                    case "x":
                        {
                            object obj = p[0];
                            // Only a Point is unpacked; any other argument is returned unchanged,
                            // and "y" below works the same way.
                            if (obj is Point)
                                return ((Point)obj).X;

                            return obj;
                        }
                    case "y":
                        {
                            object obj = p[0];
                            if (obj is Point)
                                return ((Point)obj).Y;

                            return obj;
                        }
                    case "rgb":
                        {
                            int r = Convert.ToInt32(p[0], CultureInfo);
                            int g = Convert.ToInt32(p[1], CultureInfo);
                            int b = Convert.ToInt32(p[2], CultureInfo);
                            return Shape.PlatformHelper.CreateColor(r, g, b);
                        }
                    case "red":
                        {
                            // This is an unboxing cast, so the argument must be exactly of the
                            // State type or InvalidCastException is thrown.
                            State color = (State)p[0];
                            return Shape.PlatformHelper.GetR(color);
                        }
                    case "green":
                        {
                            State color = (State)p[0];
                            return Shape.PlatformHelper.GetG(color);
                        }
                    case "blue":
                        {
                            State color = (State)p[0];
                            return Shape.PlatformHelper.GetB(color);
                        }
                    case "sgn":
                        {
                            double value = Convert.ToDouble(p[0], CultureInfo);
                            // Values closer to zero than the tolerance count as zero, and the
                            // result is an int: sgn(-0.5) gives -1, while sgn(0.001, 0.01) gives
                            // 0.
                            double tolerance = 0.00000001;
                            if (p.Length > 1)
                                tolerance = Convert.ToSingle(p[1], CultureInfo);

                            if (Math.Abs(value) < tolerance)
                                return 0;
                            else if (value < 0.0)
                                return -1;
                            else
                                return 1;
                        }
                    case "rad":
                        {
                            double degrees = Convert.ToDouble(p[0], CultureInfo);
                            return Functions.Rad(degrees);
                        }
                    case "atan2":
                        {
                            double x = Convert.ToDouble(p[0], CultureInfo);
                            double y = Convert.ToDouble(p[1], CultureInfo);
                            // The first argument goes into Math.Atan2's first parameter, which
                            // that method treats as the y coordinate.
                            return Math.Atan2(x, y);
                        }
                    case "ellipserad":
                        {
                            double hrad = Convert.ToDouble(p[0], CultureInfo);
                            double vrad = Convert.ToDouble(p[1], CultureInfo);
                            double x = Convert.ToDouble(p[2], CultureInfo);
                            double y = Convert.ToDouble(p[3], CultureInfo);
                            // Returns sqrt((hrad*vrad)^2 + (x*y)^2); for hrad 3, vrad 4 and x or y
                            // zero, that is 12.
                            return Math.Sqrt(Math.Pow(hrad * vrad, 2) + Math.Pow(x * y, 2));
                        }
                    case "angle":
                        {
                            double radians = Convert.ToDouble(p[0], CultureInfo);
                            // Normalizes into [0, 2π). The second add-and-modulo is needed because
                            // C#'s % keeps the dividend's sign, so -π/2 gives 3π/2.
                            return (radians % (Math.PI * 2) + Math.PI * 2) % (Math.PI * 2);
                        }
                    // The remaining functions return fixed values or pass an argument through;
                    // "select" returns the whole argument array.
                    case "srgb":
                        return p[0];
                    case "hsl":
                    case "sh":
                        return double.NaN;
                    case "select":
                        return p;
                    case "concavity":
                    case "convexity":
                        return (double)0;
                    case "fa":
                        return p[0];
                    case "na":
                        return p[0];
                    case "xa":
                        return p[0];
                    case "ia":
                        return p[0];
                    case "pa":
                        return p[0];
                    case "da":
                        return p[0];
                    case "ra":
                        return p[0];
                    case "select_one":
                        return false;
                }

                // Anything else goes to the base under a name with its first letter upper-cased,
                // so "sqrt" becomes "Sqrt".
                string pascalName = key[0].ToString().ToUpperInvariant() + key.Substring(1);
                return base.InvokeFunction(pascalName, p);
            }

            /// <summary>
            /// Strips Property and UserValue wrappers recursively until something else is reached.
            /// A Formula is evaluated in the evaluator's context and so uses that formula's own
            /// cache.
            /// </summary>
            object UnWrapValue(Evaluator evaluator, object value) {
                if (value is Property) {
                    return UnWrapValue(evaluator, ((Property)value).Value);
                }
                else if (value is UserValue) {
                    return UnWrapValue(evaluator, ((UserValue)value).Value);
                }
                else if (value is Formula) {
                    return ((Formula)value).Evaluate(evaluator.Context);
                }

                return value;
            }

            /// <summary>
            /// Lengths come back in inches, so 25.4 mm or 72 pt gives 1; "in" and "rad" pass
            /// through unchanged.
            /// </summary>
            public override double EvaluateQuantity(double value, string unit) {
                string key = unit.ToLowerInvariant();
                switch (key) {
                    case "mm": return value / 25.4;
                    case "pt": return value / 72;
                    case "in": return value;
                    case "rad": return value;
                }

                return base.EvaluateQuantity(value, unit);
            }

            public Shape<State, Color> Shape { get; private set; }
        }

        #region properties

        /// <summary>
        /// value is the last calculated result as read, valueAsNumber is its numeric parse, and
        /// internalValue is the cached result of Evaluate.
        /// </summary>
        string expression;
        string value;
        float? valueAsNumber;
        object internalValue;

        public string Expression {
            get { return expression; }
            private set { expression = value; }
        }

        public string CalculatedValue {
            get { return value; }
            // The text is parsed in the invariant culture: "1.5" stores 1.5f, while "abc" or null
            // stores null.
            set {
                this.value = value;
                float num;
                if (float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out num))
                    valueAsNumber = num;
                else
                    valueAsNumber = null;
            }
        }

        public float? CalculatedValueAsNumber {
            get { return valueAsNumber; }
        }

        private ByteCode Code {
            get {
                if (code == null) {
                    try {
                        // Every occurrence of "step" and "string" gets an underscore prefix before
                        // compiling, including occurrences inside longer words.
                        string prepared = expression.Replace("step", "_step").Replace("string", "_string");
                        code = Compiler.Compile(prepared, compileOptions);
                    } catch (Exception ex) {
                        code = null;
                    }
                }

                return code;
            }
        }

        #endregion

        #region Static methods

        internal static Formula FromXml(XmlNode node) {
            // Attribute "f" holds the formula and the inner text holds its calculated value. A
            // missing "f", or the marker "<calc>", makes the inner text itself the formula, with
            // no calculated value.
            if (node.Attributes["f"] != null) {
                string f = node.Attributes["f"].Value;
                if (f != "<calc>") {
                    Formula result = new Formula(f);
                    result.CalculatedValue = node.InnerText;
                    return result;
                }
            }

            return new Formula(node.InnerText);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Only the cached result is dropped; the compiled code and the calculated value stay.
        /// </summary>
        internal void ResetCache() {
            internalValue = null;
        }

        public object Evaluate(EvaluationContext context) {
            // A null result isn't cached, so a formula that yields null is evaluated again on each
            // call.
            if (internalValue == null)
                internalValue = EvaluateCode(context);
            return internalValue;
        }

        private object EvaluateCode(EvaluationContext context) {
            ByteCode chk = Code;
            // With no compiled code, the result is the numeric calculated value from the XML,
            // which may be null.
            if (chk == null)
                return CalculatedValueAsNumber;

            try {
                object result = chk.Evaluate(context);
                if (result is Formula) {
                    // A formula that evaluates to another formula yields that formula's own cached
                    // result.
                    return ((Formula)result).Evaluate(context);
                }
                else if (result != null) {
                    float num;
                    // Results that read as a number in invariant text become floats: double 0.5
                    // gives 0.5f, but true reads as "True" and is returned as is. A NaN, such as
                    // the one "hsl" returns, falls through to the stored numeric value.
                    string str = Convert.ToString(result, CultureInfo.InvariantCulture);
                    if (float.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out num)) {
                        if (!float.IsNaN(num))
                            return num;
                    }
                    else {
                        return result;
                    }
                }

                return CalculatedValueAsNumber;
            } catch {
                return CalculatedValueAsNumber;
            }
        }
        #endregion
    }
}
