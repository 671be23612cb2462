/*
 * Holds a formula string and the last result text stored with it. The formula is compiled lazily
 * into ByteCode and run against a ShapeContext. When compiling or running fails, or gives no
 * usable result, the stored number is used instead. ShapeContext overrides how the scripting
 * engine resolves names, members, functions and units, so formulas can reach shape geometry, shape
 * collections, colours and a fixed set of built-in functions. The evaluated result is kept until
 * ClearEvaluatedValue is called.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace A
{
    using IxvoTran.Scripting;
    using IxvoTran.Vsx;

    class CSX
    {
        private ByteCode script;
        private object evaluatedValue;

        public CSX(string expression) { Expression = expression; }

        /// <summary>
        /// Shared by every instance: '!' is compiled as a reference and '^' as a power operator.
        /// </summary>
        static CompileOptions CompileSettings = new CompileOptions { InterpretExclamationAsReference = true, InterpretCircumflexAsPower = true };
        public override string ToString() { return Expression; }

        /// <summary>
        /// Copies the stored text, the parsed number, the compiled script and the kept result, so
        /// the clone needs no recompiling or re-evaluating.
        /// </summary>
        public CSX Clone()
        {
            CSX clone = new CSX(Expression);
            clone.value = this.value;
            clone.valueAsNumber = this.valueAsNumber;
            clone.script = this.script;
            clone.evaluatedValue = this.evaluatedValue;
            return clone;
        }

        static internal EvaluationContext CreateEvaluationContext<O, I>(Shape<O, I> shape) where O : struct
        { 
            return new ShapeContext<O, I>(shape); 
        } 

        /// <summary>
        /// Takes the formula from the attribute at string 59 when it exists and differs from string
        /// 62, and keeps the node text as the stored result. Otherwise the node text itself becomes
        /// the formula, with no stored result.
        /// </summary>
        static internal CSX CreateCSX(XmlNode node)
        {
            if (node.Attributes[OJX.GetString(59)] != null)
            {
                string expr = node.Attributes[OJX.GetString(59)].Value;
                if (expr != OJX.GetString(62))
                {
                    CSX csx = new CSX(expr);
                    csx.CalculatedValue = node.InnerText;
                    return csx;
                }
            }

            return new CSX(node.InnerText);
        }

        internal void ClearEvaluatedValue() { evaluatedValue = null; }

        /// <summary>
        /// Null marks "not yet evaluated", so a formula that evaluates to null (no script and no
        /// stored number, for example) is recomputed on every call.
        /// </summary>
        public object EvaluatedValue(EvaluationContext input)
        {
            if (evaluatedValue == null)
            {
                evaluatedValue = RecalculatedValue(input);
            }

            return evaluatedValue;
        }

        /// <summary>
        /// Falls back to the stored number when there is no compiled script, when evaluation
        /// throws, and when the result is null or NaN.
        /// </summary>
        object RecalculatedValue(EvaluationContext input)
        {
            ByteCode script = Script;
            if (script == null)
            {
                return CalculatedValueAsNumber;
            }

            try
            {
                object value = script.Evaluate(input);
                // A formula can yield another formula; it is evaluated in the same context, which
                // also fills that formula's own kept result.
                if (value is CSX)
                {
                    return ((CSX)value).EvaluatedValue(input);
                }

                if (value != null)
                {
                    // Formatting the result as invariant text and parsing it back turns any
                    // numeric type into a float. For example, a double 2.5 becomes "2.5" and then
                    // 2.5f, while text such as "abc" fails to parse and is returned unchanged. A
                    // NaN parses but is rejected, so it falls through to the stored number.
                    string str = Convert.ToString(value, CultureInfo.InvariantCulture);
                    float numericValue;
                    if (float.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out numericValue))
                    {
                        if (!float.IsNaN(numericValue))
                        {
                            return numericValue;
                        }
                    }
                    else
                    {
                        return value;
                    }
                }

                return CalculatedValueAsNumber;
            }
            catch
            {
                return CalculatedValueAsNumber;
            }
        }

        private string expression;
        public string Expression
        {
            get { return expression; }
            private set { expression = value; }
        }

        private string value;
        public string CalculatedValue
        {
            get { return value; }
            // Keeps the parsed number in step with the text: "12.5" gives 12.5f, while null or
            // non-numeric text gives null.
            set
            {
                this.value = value;
                float result;
                if (float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    this.valueAsNumber = result;
                }
                else
                {
                    this.valueAsNumber = null;
                }
            }
        }

        private float? valueAsNumber;
        public float? CalculatedValueAsNumber
        {
            get { return valueAsNumber; }
        }

        /// <summary>
        /// Compiles on first use, after two token replacements from the string table. If compiling
        /// throws, the field stays null, so the next access tries again and evaluation uses the
        /// stored number in the meantime.
        /// </summary>
        ByteCode Script
        {
            get
            {
                if (script == null)
                {
                    try
                    {
                        string exp = Expression;
                        { 
                            exp = exp.Replace(OJX.GetString(83), OJX.GetString(86)).Replace(OJX.GetString(91), OJX.GetString(96));
                        };
                        script = Compiler.Compile(exp, CompileSettings);
                    }
                    catch
                    {
                        script = null;
                    }
                }
                return script;
            }
        }

        /// <summary>
        /// scratch and platform are private marker objects. The resolve methods hand them out, and
        /// EvaluateMember recognises them by reference to answer member lookups on them.
        /// </summary>
        class ShapeContext<O, I> : EvaluationContext where O : struct
        {
            private Shape<O, I> shape;
            private object scratch = new object();
            private object platform = new object();

            public ShapeContext(Shape<O, I> shape) : base(shape) { Shape = shape; }

            /// <summary>
            /// For target string 101 with at least one field, returns the non-null result of
            /// Shape.BF(fields[0]). Every other case, including a null result, is left to the base
            /// context.
            /// </summary>
            public override object ResolveReference(string target, string[] fields)
            {
                if (target == OJX.GetString(101))
                {
                    if (fields.Length > 0)
                    {
                        Shape<O, I> shape = Shape.BF(fields[0]);
                        if (shape != null)
                        {
                            return shape;
                        }
                    }
                }
                else if (target == OJX.GetString(112))
                {
                    return scratch;
                }

                return base.ResolveReference(target, fields);
            }

            /// <summary>
            /// Names are matched in lower case. Prefix 127 followed by a 1-based number picks a
            /// geometry: the prefix plus "3" selects Geometries[2]. A suffix that is not a number
            /// makes int.Parse throw. Name 275 yields the integer 0.
            /// </summary>
            public override object ResolveObject(string name)
            {
                string low = name.ToLowerInvariant();
                if (low.StartsWith(OJX.GetString(127)))
                {
                    string numStr = low.Replace(OJX.GetString(127), "");
                    int n = int.Parse(numStr, CultureInfo) - 1;
                    return Shape.Geometries[n];
                }

                if (low == OJX.GetString(144)) return Shape.Text;
                if (low == OJX.GetString(159)) return platform;
                if (low == OJX.GetString(168)) return Shape.ScratchValues;
                if (low == OJX.GetString(183)) return Shape.UserValues;
                if (low == OJX.GetString(192)) return Shape.Controls;
                if (low == OJX.GetString(209)) return Shape.Properties;
                if (low == OJX.GetString(218)) return Shape.Actions;
                if (low == OJX.GetString(233)) return Shape.ForegroundColor;
                if (low == OJX.GetString(256)) return Shape.BackgroundColor;
                if (low == OJX.GetString(275)) return 0;
                return base.ResolveObject(name);
            }

            /// <summary>
            /// Chooses by the type or identity of the target. Names that match nothing are passed
            /// to the base context.
            /// </summary>
            public override object EvaluateMember(object target, string name, bool last)
            {
                string low = name.ToLowerInvariant();
                if (target is Shape<O, I>)
                {
                    Shape<O, I> shape = (Shape<O, I>)target;
                    if (low.StartsWith(OJX.GetString(127)))
                    {
                        string numStr = low.Replace(OJX.GetString(127), "");
                        int n = int.Parse(numStr, CultureInfo) - 1;
                        return shape.Geometries[n];
                    }

                    if (low == OJX.GetString(209)) return shape.Properties;
                    if (low == OJX.GetString(183)) return shape.UserValues;
                    if (low == OJX.GetString(192)) return shape.Controls;
                    if (low == OJX.GetString(168)) return shape.ScratchValues;
                    if (low == OJX.GetString(218)) return shape.Actions;
                    if (low == OJX.GetString(233)) return shape.ForegroundColor;
                    if (low == OJX.GetString(256)) return shape.BackgroundColor;
                    if (low == OJX.GetString(275)) return 0;
                    if (low == OJX.GetString(298)) return 1.0f;
                }
                else if (target is Geometry)
                {
                    Geometry geometry = (Geometry)target;
                    // The first character, in its original case, goes to the operator's NO. The
                    // rest is a 1-based operator index, so "X2" calls Operators[1].NO("X").
                    string comBinder = name.Substring(0, 1);
                    string commandNumberStr = name.Substring(1);
                    int commandNumber = int.Parse(commandNumberStr, CultureInfo) - 1;
                    return geometry.Operators[commandNumber].NO(comBinder);
                }
                else if (target is HSX)
                {
                    object res = null;
                    HSX map = (HSX)target;
                    // Prefix 329 followed by an integer looks the integer up in IdMap. Any other
                    // name uses the map's indexer with its original case.
                    if (low.StartsWith(OJX.GetString(329)))
                    {
                        string id = low.Substring(OJX.GetString(329).Length);
                        int n;
                        if (int.TryParse(id, NumberStyles.Any, CultureInfo, out n))
                        {
                            res = map.IdMap[n];
                        }
                    }
                    else
                    {
                        res = map[name];
                    }

                    // Only the final member in a chain is unwrapped to a plain value; a Control is
                    // reduced to its X. Intermediate members stay as objects so that later members
                    // can be looked up on them.
                    if (last && res != null)
                    {
                        res = ExtractValue(map.Evaluator, res);
                        if (res is Control)
                        {
                            res = ((Control)res).X;
                        }
                    }

                    return res;
                }
                else if (target is SSX)
                {
                    SSX geometries = (SSX)target;
                    // Splits the name in the same way as for a Geometry. Entries that are not
                    // GeometryStorage are returned without using the letter.
                    string comBinder = name.Substring(0, 1);
                    string commandNumberStr = name.Substring(1);
                    int commandNumber = int.Parse(commandNumberStr, CultureInfo) - 1;
                    object con = geometries[commandNumber];
                    if (con is GeometryStorage)
                    {
                        return ((GeometryStorage)con).NO(comBinder);
                    }
                    else
                    {
                        return con;
                    }
                }
                else if (target == scratch)
                {
                    if (low == OJX.GetString(338)) return 1.0f;
                    if (low == OJX.GetString(357)) return 1.0f;
                }
                else if (target == platform)
                {
                    if (low == OJX.GetString(382)) return 0.0f;
                    // Every member of the platform marker gives 0.0f.
                    return 0.0f;
                }

                return base.EvaluateMember(target, name, last);
            }

            public override object EvaluateIdentifier(string name)
            {
                string low = name.ToLowerInvariant();
                if (low == OJX.GetString(391)) return true;
                if (low == OJX.GetString(400)) return false;
                if (low == OJX.GetString(298)) return 1.0f;
                return base.EvaluateIdentifier(name);
            }

            /// <summary>
            /// Functions are matched by lower-case name. Most read p[0] without checking the count,
            /// so calling them with no arguments throws.
            /// </summary>
            public override object InvokeFunction(string name, params object[] p)
            {
                string low = name.ToLowerInvariant();
                if (low == OJX.GetString(411))
                {
                    double min = Convert.ToDouble(p[0], CultureInfo);
                    for (int i = 1; i < p.Length; i++)
                    {
                        // Later arguments are narrowed to float before they are compared, while
                        // the running result stays a double.
                        min = Math.Min(min, Convert.ToSingle(p[i], CultureInfo));
                    }

                    return min;
                }
                if (low == OJX.GetString(418))
                {
                    double max = Convert.ToDouble(p[0], CultureInfo);
                    for (int i = 1; i < p.Length; i++)
                    {
                        max = Math.Max(max, Convert.ToSingle(p[i], CultureInfo));
                    }

                    return max;
                }
                if (low == OJX.GetString(425)) return Convert.ToBoolean(p[0], CultureInfo) ? p[1] : p[2];
                if (low == OJX.GetString(430)) return !Convert.ToBoolean(p[0], CultureInfo);
                if (low == OJX.GetString(437))
                {
                    bool or = Convert.ToBoolean(p[0], CultureInfo);
                    for (int i = 1; i < p.Length; i++)
                    {
                        // The conditional stops converting arguments once the result is settled:
                        // after a true in this loop, or a false in the next, the remaining
                        // arguments are not converted.
                        or = or ? true : Convert.ToBoolean(p[i], CultureInfo);
                    }

                    return or;
                }
                if (low == OJX.GetString(442))
                {
                    bool and = Convert.ToBoolean(p[0], CultureInfo);
                    for (int i = 1; i < p.Length; i++)
                    {
                        and = and ? Convert.ToBoolean(p[i], CultureInfo) : false;
                    }

                    return and;
                }
                if (low == OJX.GetString(449))
                {
                    // Returns the 0-based field of a ';'-separated string: index 1 on "a;b;c"
                    // gives "b". An index out of range gives null.
                    int index = Convert.ToInt32(p[0], CultureInfo);
                    string val = Convert.ToString(p[1], CultureInfo);
                    if (val != null)
                    {
                        string[] comps = val.Split(new char[] { ';' });
                        if (index >= 0 && index < comps.Length)
                        {
                            return comps[index];
                        }
                    }

                    return null;
                }
                if (low == OJX.GetString(460))
                {
                    string val = Convert.ToString(p[0], CultureInfo);
                    string val2 = Convert.ToString(p[1], CultureInfo);
                    // Compares ignoring case, using the current culture.
                    return string.Compare(val, val2, true) == 0;
                }
                if (low == OJX.GetString(475))
                {
                    float cx = Convert.ToSingle(p[0], CultureInfo);
                    float cy = Convert.ToSingle(p[1], CultureInfo);
                    return new Point(cx, cy);
                }
                if (low == OJX.GetString(482))
                {
                    object arg = p[0];
                    // An argument that is not a Point is returned unchanged.
                    if (arg is Point)
                    {
                        return ((Point)arg).X;
                    }

                    return arg;
                }
                if (low == OJX.GetString(491))
                {
                    object arg = p[0];
                    if (arg is Point)
                    {
                        return ((Point)arg).Y;
                    }

                    return arg;
                }
                if (low == OJX.GetString(500))
                {
                    int r = Convert.ToInt32(p[0], CultureInfo);
                    int g = Convert.ToInt32(p[1], CultureInfo);
                    int b = Convert.ToInt32(p[2], CultureInfo);
                    return Shape.PlatformHelper.CreateColor(r, g, b);
                }
                if (low == OJX.GetString(507))
                {
                    // The unboxing cast throws unless p[0] is a boxed O.
                    O c = (O)p[0];
                    IPlatformHelper<O, I> ph = Shape.PlatformHelper;
                    int r = ph.GetR(c);
                    return r;
                }
                if (low == OJX.GetString(514))
                {
                    O color1 = (O)p[0];
                    int r = Shape.PlatformHelper.GetG(color1);
                    return r;
                }
                if (low == OJX.GetString(525))
                {
                    O color0 = (O)p[0];
                    IPlatformHelper<O, I> ph = Shape.PlatformHelper;
                    return ph.GetB(color0);
                }
                if (low == OJX.GetString(534))
                {
                    // Returns the integer -1, 0 or 1, treating magnitudes below the tolerance as
                    // zero. The tolerance is 1e-8 unless a second argument gives it: (-0.5) gives
                    // -1, and (0.001, 0.01) gives 0.
                    double n = Convert.ToDouble(p[0], CultureInfo);
                    double tolerance = 0.00000001;
                    if (p.Length > 1)
                    {
                        tolerance = Convert.ToSingle(p[1], CultureInfo);
                    }

                    double abs = Math.Abs(n);
                    if (abs < tolerance)
                    {
                        return 0;
                    }

                    return n < 0.0 ? -1 : 1;
                }
                if (low == OJX.GetString(543))
                {
                    double value = Convert.ToDouble(p[0], CultureInfo);
                    double rad = PSX.P(value);
                    return rad;
                }
                if (low == OJX.GetString(550))
                {
                    double sy = Convert.ToDouble(p[0], CultureInfo);
                    double sx = Convert.ToDouble(p[1], CultureInfo);
                    return Math.Atan2(sy, sx);
                }
                if (low == OJX.GetString(561))
                {
                    double a1 = Convert.ToDouble(p[0], CultureInfo);
                    double b1 = Convert.ToDouble(p[1], CultureInfo);
                    double a2 = Convert.ToDouble(p[2], CultureInfo);
                    double b2 = Convert.ToDouble(p[3], CultureInfo);
                    // Gives the length of the vector (a1·b1, a2·b2): arguments (3, 1, 4, 1) give
                    // 5.
                    double d = Math.Pow(a1 * b1, 2.0) + Math.Pow(a2 * b2, 2.0);
                    return Math.Sqrt(d);
                }
                if (low == OJX.GetString(580))
                {
                    double sweepAngle = Convert.ToDouble(p[0], CultureInfo);
                    // Wraps any angle into [0, 2π). The double modulo also handles negatives: -π/2
                    // becomes 3π/2.
                    double pro = (sweepAngle % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
                    return pro;
                }
                if (low == OJX.GetString(593))
                {
                    return p[0];
                }
                if (low == OJX.GetString(604) || low == OJX.GetString(633))
                {
                    return double.NaN;
                }
                if (low == OJX.GetString(658))
                {
                    return p;
                }
                if (low == OJX.GetString(675))
                {
                    return 0.0;
                }
                if (low == OJX.GetString(694))
                {
                    return 0.0;
                }
                if (low == OJX.GetString(715))
                {
                    return p[0];
                }
                if (low == OJX.GetString(722))
                {
                    return p[0];
                }
                if (low == OJX.GetString(737))
                {
                    return p[0];
                }
                if (low == OJX.GetString(762))
                {
                    return p[0];
                }
                if (low == OJX.GetString(789))
                {
                    return p[0];
                }
                if (low == OJX.GetString(806))
                {
                    return p[0];
                }
                if (low == OJX.GetString(815))
                {
                    return p[0];
                }
                if (low == OJX.GetString(832))
                {
                    return false;
                }

                // An unmatched name is passed to the base context in lower case with its first
                // letter upper-cased, so "SUM" becomes "Sum". An empty name makes str[0] throw.
                string str = name.ToLowerInvariant();
                {
                    char first = str[0];
                    string firstText = first.ToString();
                    string firstUpper = firstText.ToUpperInvariant();
                    string rest = str.Substring(1);
                    string capitalized = firstUpper + rest;
                    str = capitalized;
                }

                return base.InvokeFunction(str, p);
            }

            /// <summary>
            /// Unwraps Property and UserValue layers until something else remains. A formula found
            /// there is evaluated in the evaluator's own context, not in this one.
            /// </summary>
            object ExtractValue(KSX recursive, object result)
            {
                if (result is Property)
                {
                    return ExtractValue(recursive, ((Property)result).Value);
                }
                else if (result is UserValue)
                {
                    return ExtractValue(recursive, ((UserValue)result).Value);
                }
                else if (result is CSX)
                {
                    return ((CSX)result).EvaluatedValue(recursive.Context);
                }

                return result;
            }

            /// <summary>
            /// Unit names are matched in lower case: unit 843 divides by 25.4, so 50.8 becomes 2,
            /// and unit 848 divides by 72.
            /// </summary>
            public override double EvaluateQuantity(double value, string unit)
            {
                string low = unit.ToLowerInvariant();
                if (low == OJX.GetString(843)) return value / 25.4;
                if (low == OJX.GetString(848)) return value / 72.0;
                if (low == OJX.GetString(853)) return PSX.P(value);
                if (low == OJX.GetString(543)) return value;
                return base.EvaluateQuantity(value, unit);
            }

            public Shape<O, I> Shape
            {
                get { return shape; }
                private set { shape = value; }
            }
        }
    }
}
