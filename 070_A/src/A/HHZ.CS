using System;
using System.Globalization;
using System.Xml;
using IxvoTran.Scripting;
using IxvoTran.Vsx;

namespace A
{
    // Represents a shape formula expression.
    internal class HHZ
    {
        private ByteCode bytecode;

        public HHZ(string expr)
        {
            Expression = expr;
        }

        // Options passed to the compiler.
        private static CompileOptions options = new CompileOptions
        {
            InterpretExclamationAsReference = true, 
            InterpretCircumflexAsPower = true
        };

        public override string ToString()
        {
            return Expression;
        }

        public HHZ Copy()
        {
            HHZ expression = new HHZ(Expression);
            expression.calculatedValue = calculatedValue;
            expression.valueAsNumber = valueAsNumber;
            expression.value = value;
            expression.bytecode = bytecode;
            return expression;
        }

        internal static EvaluationContext CreateContext<O, U>(Shape<O, U> shape) where O: struct
        {
            return new ShapeContext<O, U>(shape);
        }

        internal static HHZ Load(XmlNode node)
        {
            HHZ result = null;

            if (node.Attributes[QYZ.U(309)] != null)
            {
                string expr = node.Attributes[QYZ.U(309)].Value;
                if (expr != QYZ.U(312))
                {
                    result = new HHZ(expr);
                    result.CalculatedValue = node.InnerXml;
                }
            }

            if (result == null)
            {
                result = new HHZ(node.InnerXml);
            }

            return result;
        }

        private static CultureInfo invariant = CultureInfo.InvariantCulture;

        private string calculatedValue;

        private float? valueAsNumber;

        public string CalculatedValue
        {
            get { return calculatedValue; }
            set
            {
                calculatedValue = value;
                float f;
                if (Single.TryParse(value, NumberStyles.Any, invariant, out f))
                    valueAsNumber = f;
                else
                    valueAsNumber = null;
            }
        }

        public float? CalculatedValueAsNumber
        {
            get { return valueAsNumber; }
        }

        private ByteCode Bytecode
        {
            get
            {
                if (bytecode == null)
                {
                    try
                    {
                        string expr = Expression
                            .Replace(QYZ.U(333), QYZ.U(336))
                            .Replace(QYZ.U(341), QYZ.U(346));
                        bytecode = Compiler.Compile(expr, options);
                    }
                    catch
                    {
                        bytecode = null;
                    }
                }

                return bytecode;
            }
        }

        private object value;

        internal void Reset ()
        {
            value = null;
        }

        public object Evaluate(EvaluationContext context)
        {
            if (value == null)
                value = CalculateValue(context);
            return value;
        }

        private object CalculateValue(EvaluationContext context)
        {
            ByteCode bytecode = this.Bytecode;
            if (bytecode == null)
                return CalculatedValueAsNumber;

            try
            {
                object value = bytecode.Evaluate(context);
                if (value is HHZ)
                {
                    HHZ exp = (HHZ)value;
                    return exp.Evaluate(context);
                }

                if (value != null)
                {
                    string s = Convert.ToString(value, invariant);

                    float f;
                    if (Single.TryParse(s, NumberStyles.Any, invariant, out f))
                    {
                        if (!float.IsNaN(f))
                            return f;
                    }
                    else
                        return value;
                }

                return CalculatedValueAsNumber;
            }
            catch
            {
                return CalculatedValueAsNumber;
            }
        }

        public string Expression { get; private set; }

        // The evaluation context can access shape state.
        private class ShapeContext<O, U> : EvaluationContext
            where O : struct
        {
            private object scratchRef = new object();
            private object zeroRef = new object();

            public ShapeContext(Shape<O, U> shape) : base (shape)
            {
                Shape = shape;
            }

            // To be used when resolving variables.
            public override object ResolveReference(string target, 
                string[] fields)
            {
                if (target == QYZ.U(351))
                {
                    if (fields.Length > 0)
                    {
                        Shape<O, U> child = Shape.AO(fields[0]);
                        if (child != null)
                            return child;
                    }
                }
                else if (target == QYZ.U(362))
                {
                    return scratchRef;
                }

                return base.ResolveReference (target, fields);
            }

            public override object ResolveObject(string name)
            {
                string key = name.ToLowerInvariant();

                if (key.StartsWith(QYZ.U(377)))
                {
                    // Get geometry.
                    string index = key.Replace(QYZ.U(377), "");
                    int i = Int32.Parse(index, CultureInfo) - 1;
                    return Shape.Geometries[i];
                }
                else
                {
                    if (key == QYZ.U(394))
                        return Shape.Text;

                    if (key == QYZ.U(409))
                        return zeroRef;

                    if (key == QYZ.U(418))
                        return Shape.ScratchValues;

                    if (key == QYZ.U(433))
                        return Shape.UserValues;

                    if (key == QYZ.U(442))
                        return Shape.Controls;

                    if (key == QYZ.U(459))
                        return Shape.Properties;

                    if (key == QYZ.U(468))
                        return Shape.Actions;

                    if (key == QYZ.U(483))
                        return Shape.ForegroundColor;

                    if (key == QYZ.U(506))
                        return Shape.BackgroundColor;

                    if (key == QYZ.U(525))
                        return 0;

                    return base.ResolveObject(name);
                }
            }

            public override object EvaluateMember(object target, string name, bool last)
            {
                string key = name.ToLowerInvariant();

                if (target is Shape<O, U>)
                {
                    Shape<O, U> shape = (Shape<O, U>)target;
                    if (key.StartsWith(QYZ.U(377)))
                    {
                        // Get geometry.
                        string index = key.Replace(QYZ.U(377), "");
                        int i = Int32.Parse(index, CultureInfo) - 1;
                        return Shape.Geometries[i];
                    }
                    else
                    {
                        if (key == QYZ.U(459))
                            return shape.Properties;

                        if (key == QYZ.U(433))
                            return shape.UserValues;

                        if (key == QYZ.U(442))
                            return shape.Controls;

                        if (key == QYZ.U(418))
                            return shape.ScratchValues;

                        if (key == QYZ.U(468))
                            return shape.Actions;

                        if (key == QYZ.U(483))
                            return shape.ForegroundColor;

                        if (key == QYZ.U(506))
                            return shape.BackgroundColor;

                        if (key == QYZ.U(525))
                            return 0;

                        if (key == QYZ.U(548))
                            return 1f;
                    }
                }
                else if (target is Geometry)
                {
                    // Access member of geometry operator.
                    Geometry geometry = (Geometry)target;
                    string op = name.Substring(0, 1);
                    string index = name.Substring(1);
                    int i = Int32.Parse(index, CultureInfo) - 1;
                    return geometry.Operators[i].DA(op);
                }
                else if (target is WHZ)
                {
                    // Access member of shape.
                    object result = null;
                    WHZ shape = (WHZ)target;
                    if (key.StartsWith(QYZ.U(579)))
                    {
                        string controlIndex = key.Substring(QYZ.U(579).Length);
                        int id;
                        if (Int32.TryParse(controlIndex, NumberStyles.Any, CultureInfo, out id))
                            result = shape.IdMap[id];
                    }
                    else
                        result = shape[name];

                    if (last && result != null)
                    {
                        // Unwrap the expression to get the value.
                        result = Unwrap(shape.Evaluator, result);

                        // Some implicit conversions.
                        if (result is Control)
                            result = ((Control)result).X;
                    }

                    return result;
                }
                else if (target is VHZ)
                {
                    // Access indexed value.
                    VHZ vector = (VHZ)target;
                    string op = name.Substring(0, 1);
                    string field = name.Substring(1);
                    int index = Int32.Parse(field, CultureInfo) - 1;
                    object value = vector[index];
                    if (value is GeometryStorage)
                        return ((GeometryStorage)value).DA(op);
                    return value;
                }
                else if (target == scratchRef)
                {
                    if (key == QYZ.U(588) || key == QYZ.U(607))
                        return 1f;
                }
                else if (target == zeroRef)
                {
                    return 0f;
                }

                return base.EvaluateMember(target, name, last);
            }

            public override object EvaluateIdentifier(string name)
            {
                string key = name.ToLowerInvariant();

                if (key == QYZ.U(641))
                    return true;

                if (key == QYZ.U(650))
                    return false;

                if (key == QYZ.U(548))
                    return 1f;

                return base.EvaluateIdentifier(name);
            }

            public override object InvokeFunction(string name, params object[] p)
            {
                string key = name.ToLowerInvariant();

                if (key == QYZ.U(661))
                {
                    double min = Convert.ToDouble(p[0], CultureInfo);
                    for (int i = 1; i < p.Length; i++)
                        min = Math.Min(min, Convert.ToSingle(p[i], CultureInfo));
                    return min;
                }
                if (key == QYZ.U(668))
                {
                    double max = Convert.ToDouble(p[0], CultureInfo);
                    for (int i = 1; i < p.Length; i++)
                        max = Math.Max(max, Convert.ToSingle(p[i], CultureInfo));
                    return max;
                }
                if (key == QYZ.U(675))
                {
                    bool condition = Convert.ToBoolean(p[0], CultureInfo);
                    return condition ? p[1] : p[2];
                }
                if (key == QYZ.U(680))
                {
                    bool value = Convert.ToBoolean(p[0], CultureInfo);
                    return !value;
                }
                if (key == QYZ.U(687))
                {
                    bool result = Convert.ToBoolean(p[0], CultureInfo);
                    for (int i = 1; i < p.Length; i++)
                        result = result || Convert.ToBoolean(p[i], CultureInfo);
                    return result;
                }
                if (key == QYZ.U(692))
                {
                    bool all = Convert.ToBoolean(p[0], CultureInfo);
                    for (int i = 1; i < p.Length; i++)
                        all = all && Convert.ToBoolean(p[i], CultureInfo);
                    return all;
                }
                if (key == QYZ.U(699))
                {
                    int n = Convert.ToInt32(p[0], CultureInfo);
                    string s = Convert.ToString(p[1], CultureInfo);
                    if (s != null) {
                        string[] parts = s.Split(';');
                        if (n >= 0 && n < parts.Length)
                            return parts[n];
                    }
                    return null;
                }
                if (key == QYZ.U(710))
                {
                    string alpha = Convert.ToString(p[0], CultureInfo);
                    string beta = Convert.ToString(p[1], CultureInfo);
                    return (string.Compare (alpha, beta, true) == 0);
                }
                if (key == QYZ.U(725))
                {
                    float x = Convert.ToSingle(p[0], CultureInfo);
                    float y = Convert.ToSingle(p[1], CultureInfo);
                    return new Point(x, y);
                }
                if (key == QYZ.U(732))
                {
                    object p1 = p[0];
                    if (p1 is Point)
                        return ((Point)p1).X;
                    return p1;
                }
                if (key == QYZ.U(741))
                {
                    object p2 = p[0];
                    if (p2 is Point)
                        return ((Point)p2).Y;
                    return p2;
                }
                if (key == QYZ.U(750))
                {
                    int r = Convert.ToInt32(p[0], CultureInfo);
                    int g = Convert.ToInt32(p[1], CultureInfo);
                    int b = Convert.ToInt32(p[2], CultureInfo);
                    O c = Shape.PlatformHelper.CreateColor(r, g, b);
                    return c;
                }
                if (key == QYZ.U(757))
                {
                    O c1 = (O)p[0];
                    int r1 = Shape.PlatformHelper.GetR(c1);
                    return r1;
                }
                if (key == QYZ.U(764))
                {
                    O c2 = (O)p[0];
                    int g1 = Shape.PlatformHelper.GetG(c2);
                    return g1;
                }
                if (key == QYZ.U(775))
                {
                    O c3 = (O)p[0];
                    int b1 = Shape.PlatformHelper.GetB(c3);
                    return b1;
                }
                if (key == QYZ.U(784))
                {
                    double number = Convert.ToDouble(p[0], CultureInfo);
                    double tolerance = 0.00000001;
                    if (p.Length > 1)
                        tolerance = Convert.ToSingle(p[1], CultureInfo);
                    if (Math.Abs(number) < tolerance)
                        return 0;
                    else if (number < 0)
                        return -1;
                    return 1;
                }
                if (key == QYZ.U(793))
                {
                    double degree = Convert.ToDouble(p[0], CultureInfo);
                    return MHZ.W(degree);
                }
                if (key == QYZ.U(800))
                {
                    double y = Convert.ToDouble(p[0], CultureInfo);
                    double x = Convert.ToDouble(p[1], CultureInfo);
                    return System.Math.Atan2(y, x);
                }
                if (key == QYZ.U(811))
                {
                    double a = Convert.ToDouble(p[0], CultureInfo);
                    double b = Convert.ToDouble(p[1], CultureInfo);
                    double c = Convert.ToDouble(p[2], CultureInfo);
                    double d = Convert.ToDouble(p[3], CultureInfo);
                    double e = Math.Pow(a * b, 2) + Math.Pow(c * d, 2);
                    return Math.Sqrt(e);
                }
                if (key == QYZ.U(830))
                {
                    double hue = Convert.ToDouble(p[0], CultureInfo);
                    return hue % (2 * Math.PI);
                }
                if (key == QYZ.U(843))
                    return p[0];

                if (key == QYZ.U(854) || key == QYZ.U(883))
                    return double.NaN;

                if (key == QYZ.U(908))
                    return p;

                if (key == QYZ.U(925) || key == QYZ.U(944))
                    return 0d;

                if (key == QYZ.U(965) || key == QYZ.U(972) || key == QYZ.U(987) ||
                    key == QYZ.U(1012) || key == QYZ.U(1039) || key == QYZ.U(1056) ||
                    key == QYZ.U(1065))
                    return p[0];

                if (key == QYZ.U(1082))
                    return false;

                string function = key[0].ToString().ToUpperInvariant() + key.Substring(1);
                return base.InvokeFunction(function, p);
            }

            private object Unwrap (YHZ shape, object f)
            {
                if (f is Property)
                {
                    Property pp = (Property)f;
                    return Unwrap(shape, pp.Value);
                }
                else if (f is UserValue)
                {
                    UserValue uu = (UserValue)f;
                    return Unwrap(shape, uu.Value);
                }
                else if (f is HHZ)
                {
                    HHZ exp = (HHZ)f;
                    return exp.Evaluate(shape.Context);
                }

                return f;
            }

            public override double EvaluateQuantity(double value, string unit)
            {
                string key = unit.ToLowerInvariant ();

                if (key == QYZ.U(1093))
                    return value / 25.4;
                if (key == QYZ.U(1098))
                    return value / 72;
                if (key == QYZ.U(1103))
                    return MHZ.W(value);
                if (key == QYZ.U(793))
                    return value;

                return base.EvaluateQuantity(value, unit);
            }

            public Shape<O, U> Shape { get; private set; }
        }
    }
}
