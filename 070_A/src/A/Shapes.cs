/*
 * Evaluates shape formulas. ZCK, once touched, hooks assembly and resource resolution so a
 * companion assembly kept as an embedded resource can be loaded. XCK holds one formula: expression
 * text, a fallback value from XML, lazily compiled bytecode and a cached result. The bytecode runs
 * against a KCK context, which resolves names, members, units and functions case-insensitively
 * against a Shape before deferring to the base EvaluationContext. QCK is a list that also carries
 * a DCK.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

using IxvoTran.Scripting;
using IxvoTran.Vsx;

namespace A {
internal class ZCK {
  public ZCK() {
  }
#region Initialization
  /// <summary>
  /// The handlers must be registered before Assembly.Load: the companion name is not found by
  /// normal probing, so that load goes through OnAssemblyResolve, which builds it from the resource
  /// stream.
  /// </summary>
  static ZCK() {
    AppDomain cdom = AppDomain.CurrentDomain;
    cdom.ResourceResolve += OnResourceResolve;
    cdom.AssemblyResolve += OnAssemblyResolve;
    Assembly extass = Assembly.GetExecutingAssembly();
    string resname = GetResourceName(extass);
    resource_asm = Assembly.Load(resname);
  }
  /// <summary>
  /// Calling this runs the static constructor if it has not run yet; the body itself does nothing.
  /// </summary>
  internal static void Init() {
  }
#endregion
  /// <summary>
  /// Keeps the simple name before the first comma, e.g. "Lib, Version=x" gives "Lib", then appends
  /// char 38; the result serves as both assembly name and resource name.
  /// </summary>
  private static string GetResourceName(Assembly ac) {
    string resname = ac.FullName;
    int end = resname.IndexOf(',');
    if (end >= 0)
      resname = resname.Substring(0, end);
    return resname + (char)38;
  }
  private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
    Assembly asm = Assembly.GetExecutingAssembly();
    string resname = GetResourceName(asm);
    // Prefix match, because the requested name may carry version and culture after the simple
    // name; any other name gets null, leaving resolution to other handlers.
    if (args.Name.StartsWith(resname)) {
      Stream stres = asm.GetManifestResourceStream(resname);
      byte[] buf = JCK.BB(97L, stres);
      return Assembly.Load(buf);
    }
    return null;
  }
  /// <summary>
  /// Answers with the companion assembly only if it has a manifest resource of exactly that name;
  /// while the companion is still loading, resource_asm is null, so null is returned.
  /// </summary>
  private static Assembly OnResourceResolve(object sender, ResolveEventArgs args) {
    if (resource_asm != null) {
      string[] arr = resource_asm.GetManifestResourceNames();
      foreach (string name in arr)
        if (name == args.Name) {
          return resource_asm;
        }
      return null;
    } else
      return resource_asm;
  }
  static readonly Assembly resource_asm;
}

internal class XCK {
  public XCK(string src) {
    Expression = src;
  }
#region Script compilation and evaluation
  static CompileOptions options = new CompileOptions() {
    InterpretExclamationAsReference = true,
    InterpretCircumflexAsPower = true
  };
  private ByteCode script;
#endregion

  public string Expression { get; private set; }
  public override string ToString() {
    return Expression;
  }

  public string CalculatedValue {
    get { return calcval; }
    // Keeps the raw text and a float parsed with invariant culture, e.g. "2.5" gives 2.5 and "abc"
    // gives null; that number is the fallback whenever evaluation fails.
    set {
      calcval = value;
      float v;
      if (float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
        calcval_val = v;
      else
        calcval_val = null;
    }
  }
  private string calcval;
  public float? CalculatedValueAsNumber {
    get { return calcval_val; }
  }
  private float? calcval_val;

  private ByteCode CompiledScript {
    get {
      // Compiled on first use; a compile error leaves script null, so each later access tries
      // again and callers get null.
      if (script == null) {
        try {
          var src = Expression.Replace(ICK.P(83), ICK.P(86)).Replace(ICK.P(91), ICK.P(96));
          script = Compiler.Compile(src, options);
        }
        catch {
          script = null;
        }
      }
      return script;
    }
  }

  /// <summary>
  /// The copy shares the compiled script and cached result, so it neither recompiles nor
  /// re-evaluates until ClearCache.
  /// </summary>
  public XCK Clone() {
    var copy = new XCK(Expression);
    copy.calcval = this.calcval;
    copy.calcval_val = this.calcval_val;
    copy.script = this.script;
    copy.cached_value = this.cached_value;
    return copy;
  }

  internal static EvaluationContext CreateContext<K, P>(Shape<K, P> shape)
    where K : struct
  {
    return new KCK<K, P>(shape);
  }

  internal static XCK FromXml(XmlNode node) {
    // If the attribute is present and differs from the checked string, it holds the expression and
    // the node text becomes the fallback value; otherwise the node text is the expression, with no
    // fallback.
    if (node.Attributes[ICK.P(59)] != null) {
      string src = node.Attributes[ICK.P(59)].Value;
      if (src != ICK.P(62)) {
        XCK formula = new XCK(src);
        formula.CalculatedValue = node.InnerText;
        return formula;
      }
    }
    return new XCK(node.InnerText);
  }

  /// <summary>
  /// Context that resolves formula names against one Shape; anything unmatched falls through to the
  /// base EvaluationContext.
  /// </summary>
  private class KCK<K, P> : EvaluationContext
    where K: struct // Platform-specific types
  {
    public KCK(Shape<K, P> shape)
      : base(shape)
    {
      Shape = shape;
    }

    public Shape<K, P> Shape { get; private set; }

    public override object ResolveReference(string target, string[] fields) {
      // Needs at least one field: fields[0] is looked up through Shape.FQ, and the base class
      // answers if that returns null; the other matched target yields the empty_value sentinel.
      if (target == ICK.P(101) && fields.Length > 0) {
        Shape<K, P> shape = Shape.FQ(fields[0]);
        if (shape != null)
          return shape;
        else
          return base.ResolveReference(target, fields);
      }
      else if (target == ICK.P(112))
        return empty_value;
      else
        return base.ResolveReference(target, fields);
    }

    /// <summary>
    /// Sentinels compared by reference in EvaluateMember: two member names of empty_value give
    /// 1.0f, and any member of zero_value gives 0.0f.
    /// </summary>
    private object empty_value = new object();
    private object zero_value = new object();

    public override object ResolveObject(string name) {
      string classic = name.ToLowerInvariant();
      string lcname = classic;
      // A prefixed name ending in a number is a one-based index into Geometries, e.g. prefix plus
      // "2" gives Geometries[1]; int.Parse throws if the rest is not a number.
      if (lcname.StartsWith(ICK.P(127))) {
        string index = (lcname.Replace(ICK.P(127), ""));
        int kludge = int.Parse(index, CultureInfo) - 1;
        return Shape.Geometries[kludge];
      }
      else if (lcname == ICK.P(144)) return Shape.Text;
      else if (lcname == ICK.P(159)) return zero_value;
      else if (lcname == ICK.P(168)) return Shape.ScratchValues;
      else if (lcname == ICK.P(183)) return Shape.UserValues;
      else if (lcname == ICK.P(192)) return Shape.Controls;
      else if (lcname == ICK.P(209)) return Shape.Properties;
      else if (lcname == ICK.P(218)) return Shape.Actions;
      else if (lcname == ICK.P(233)) return Shape.ForegroundColor;
      else if (lcname == ICK.P(256)) return Shape.BackgroundColor;
      else if (lcname == ICK.P(275)) return 0;
      return base.ResolveObject(name);
    }

    /// <summary>
    /// Chooses by target type; names are lowercased for matching, except in the Geometry and FCK
    /// branches, where the first character is kept as the verb.
    /// </summary>
    public override object EvaluateMember(object target, string name, bool last) {
      string classic = name.ToLowerInvariant();
      Shape<K, P> shape;
      if (target is Shape<K, P>) {
        shape = (Shape<K, P>)target;
        if (classic.StartsWith(ICK.P(127))) {
          string index = (classic.Replace(ICK.P(127), ""));
          int kludge = int.Parse(index, CultureInfo) - 1;
          return shape.Geometries[kludge];
        }
        else if (classic == ICK.P(209)) return shape.Properties;
        else if (classic == ICK.P(183)) return shape.UserValues;
        else if (classic == ICK.P(192)) return shape.Controls;
        else if (classic == ICK.P(168)) return shape.ScratchValues;
        else if (classic == ICK.P(218)) return shape.Actions;
        else if (classic == ICK.P(233)) return shape.ForegroundColor;
        else if (classic == ICK.P(256)) return shape.BackgroundColor;
        else if (classic == ICK.P(275)) return 0;
        else if (classic == ICK.P(298)) return 1.0f;
      }
      else if (target is Geometry) {
        Geometry geo = (Geometry)target;
        // The first character is the verb and the rest is a one-based operator index, e.g. "X3"
        // calls Operators[2].GB("X").
        string verb = name.Substring(0, 1);
        string lcind = name.Substring(1);
        int index = int.Parse(lcind, CultureInfo) - 1;
        GeometryOperator op = geo.Operators[index];
        return op.GB(verb);
      }
      else if (target is HCK) {
        object ret = null;
        HCK smap = (HCK)target;
        // A prefixed numeric id goes through IdMap, and a non-numeric suffix leaves ret null;
        // other names use the indexer with their original casing.
        if (classic.StartsWith(ICK.P(329))) {
          string lcind = classic.Substring(ICK.P(329).Length);
          int nid = 0;
          if (int.TryParse(lcind, NumberStyles.Any, CultureInfo, out nid))
            ret = smap.IdMap[nid];
        }
        else
          ret = smap[name];

        // Only for the last member in a chain: properties, user values and formulas are unwrapped
        // to a value, and a Control yields its X.
        if (last && ret != null) {
          ret = Deref(smap.Evaluator, ret);
          if (ret is Control)
            ret = ((Control)ret).X;
        }
        return ret;
      }
      else if (target is FCK) {
        FCK list = (FCK)target;
        string verb = name.Substring(0, 1);
        string lcind = name.Substring(1);
        int index = int.Parse(lcind, CultureInfo) - 1;
        object value = list[index];
        if (value is GeometryStorage)
          return ((GeometryStorage)value).GB(verb);
        else
          return value;
      }
      else if (target == empty_value) {
        if (classic == ICK.P(338)) return 1.0f;
        else if (classic == ICK.P(357)) return 1.0f;
      }
      else if (target == zero_value) {
        return 0.0f;
      }
      return base.EvaluateMember(target, name, last);
    }

    public override object EvaluateIdentifier(string name) {
      string classic = name.ToLowerInvariant();
      if (classic == ICK.P(391)) return true;
      else if (classic == ICK.P(400)) return false;
      else if (classic == ICK.P(298)) return 1.0f;
      return base.EvaluateIdentifier(name);
    }

    /// <summary>
    /// Unwraps recursively, so a Property holding a UserValue holding an XCK ends at that formula's
    /// result, which stays cached in the XCK.
    /// </summary>
    private object Deref(DCK ev, object val) {
      if (val is Property)
        return Deref(ev, ((Property)val).Value);
      else if (val is UserValue)
        return Deref(ev, ((UserValue)val).Value);
      else if (val is XCK)
        return ((XCK)val).CalculateValue(ev.Context);
      else
        return val;
    }

    public override double EvaluateQuantity(double value, string unit) {
      string classic = unit.ToLowerInvariant();
      // The first unit divides by 25.4 (254 gives 10), the second by 72 (144 gives 2), the third
      // goes through MCK.I, and the fourth passes through.
      if (classic == ICK.P(843)) return value / 25.4;
      else if (classic == ICK.P(848)) return value / 72.0;
      else if (classic == ICK.P(853)) return MCK.I(value);
      else if (classic == ICK.P(543)) return value;
      return base.EvaluateQuantity(value, unit);
    }

    public override object InvokeFunction(string name, params object[] p) {
      string classic = name.ToLowerInvariant();
      if (classic == ICK.P(411)) {
        // Folds over all arguments: the first is read as double but later ones pass through float,
        // e.g. a later 0.1 compares as about 0.10000000149; no arguments throws.
        double min = Convert.ToDouble(p[0], CultureInfo);
        for (int i = 1; i < p.Length; i++)
          min = Math.Min(min, Convert.ToSingle(p[i], CultureInfo));
        return min;
      }
      else if (classic == ICK.P(418)) {
        double max = Convert.ToDouble(p[0], CultureInfo);
        for (int i = 1; i < p.Length; i++)
          max = Math.Max(max, Convert.ToSingle(p[i], CultureInfo));
        return max;
      }
      else if (classic == ICK.P(425)) {
        return (Convert.ToBoolean(p[0], CultureInfo) ? p[1] : p[2]);
      }
      else if (classic == ICK.P(430)) {
        return !Convert.ToBoolean(p[0], CultureInfo);
      }
      else if (classic == ICK.P(437)) {
        // Because || short-circuits, once the result is true the remaining arguments are no longer
        // converted; the && loop below likewise stops converting after false.
        bool or = Convert.ToBoolean(p[0], CultureInfo);
        for (int i = 1; i < p.Length; i++)
          or = or || Convert.ToBoolean(p[i], CultureInfo);
        return or;
      }
      else if (classic == ICK.P(442)) {
        bool and = Convert.ToBoolean(p[0], CultureInfo);
        for (int i = 1; i < p.Length; i++)
          and = and && Convert.ToBoolean(p[i], CultureInfo);
        return and;
      }
      else if (classic == ICK.P(449)) {
        // Zero-based pick from a semicolon list: (1, "a;b;c") gives "b"; an index outside the list
        // gives null.
        int selind = Convert.ToInt32(p[0], CultureInfo);
        string src = Convert.ToString(p[1], CultureInfo);
        if (src != null) {
          string[] parts = src.Split(';');
          if (selind >= 0 && selind < parts.Length)
            return parts[selind];
        }
        return null;
      }
      else if (classic == ICK.P(460)) {
        var s1 = Convert.ToString(p[0], CultureInfo);
        var s2 = Convert.ToString(p[1], CultureInfo);
        return string.Compare(s1, s2, true) == 0;
      }
      else if (classic == ICK.P(475)) {
        float px = Convert.ToSingle(p[0], CultureInfo);
        float py = Convert.ToSingle(p[1], CultureInfo);
        return new Point(px, py);
      }
      else if (classic == ICK.P(482)) {
        var po1 = p[0];
        if (po1 is Point)
          return ((Point)po1).X;
        return po1;
      }
      else if (classic == ICK.P(491)) {
        var po2 = p[0];
        if (po2 is Point)
          return ((Point)po2).Y;
        return po2;
      }
      else if (classic == ICK.P(500)) {
        int r = Convert.ToInt32(p[0], CultureInfo);
        int g = Convert.ToInt32(p[1], CultureInfo);
        int b = Convert.ToInt32(p[2], CultureInfo);
        return Shape.PlatformHelper.CreateColor(r, g, b);
      }
      else if (classic == ICK.P(507)) {
        var r_p0 = (K)p[0];
        return Shape.PlatformHelper.GetR(r_p0);
      }
      else if (classic == ICK.P(514)) {
        var r_p1 = (K)p[0];
        return Shape.PlatformHelper.GetG(r_p1);
      }
      else if (classic == ICK.P(525)) {
        var r_p2 = (K)p[0];
        return Shape.PlatformHelper.GetB(r_p2);
      }
      else if (classic == ICK.P(534)) {
        double x = Convert.ToDouble(p[0], CultureInfo);
        // Three-way sign with a tolerance that defaults to 1e-8 or comes from the second argument,
        // e.g. -0.5 gives -1 and 1e-9 gives 0.
        double eps = 1e-8;
        if (p.Length > 1)
          eps = Convert.ToSingle(p[1], CultureInfo);
        if (Math.Abs(x) < eps)
          return 0;
        else if (x < 0)
          return -1;
        else
          return 1;
      }
      else if (classic == ICK.P(543)) {
        double val = Convert.ToDouble(p[0], CultureInfo);
        return MCK.I(val);
      }
      else if (classic == ICK.P(550)) {
        double sin = Convert.ToDouble(p[0], CultureInfo);
        double cos = Convert.ToDouble(p[1], CultureInfo);
        return Math.Atan2(sin, cos);
      }
      else if (classic == ICK.P(561)) {
        double dx = Convert.ToDouble(p[0], CultureInfo);
        double fx = Convert.ToDouble(p[1], CultureInfo);
        double dy = Convert.ToDouble(p[2], CultureInfo);
        double fy = Convert.ToDouble(p[3], CultureInfo);
        // Length of the vector (dx·fx, dy·fy), e.g. (3, 1, 4, 1) gives 5.
        return Math.Sqrt(Math.Pow(dx * fx, 2) + Math.Pow(dy * fy, 2));
      }
      else if (classic == ICK.P(580)) {
        double x_ = Convert.ToDouble(p[0], CultureInfo);
        // Wraps an angle into [0, 2π); the second modulo handles negatives, e.g. -π/2 gives 3π/2.
        return (x_ % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
      }
      else if (classic == ICK.P(593)) {
        return p[0];
      }
      else if (classic == ICK.P(604) || classic == ICK.P(633)) {
        // If a formula's whole result is NaN, CalculateValue1 replaces it with the fallback value.
        return Double.NaN;
      }
      else if (classic == ICK.P(658)) {
        return p;
      }
      else if (classic == ICK.P(675)) {
        return 0.0;
      }
      else if (classic == ICK.P(694)) {
        return 0.0;
      }
      else if (classic == ICK.P(715) || classic == ICK.P(722) || classic == ICK.P(737) ||
               classic == ICK.P(762) || classic == ICK.P(789) || classic == ICK.P(806) ||
               classic == ICK.P(815)) {
        return p[0];
      }
      else if (classic == ICK.P(832)) {
        return false;
      }
      // Unmatched names reach the base class lowercased with a capital first letter, e.g. "MYFUNC"
      // becomes "Myfunc"; an empty name throws here.
      name = name.ToLowerInvariant();
      name = char.ToUpperInvariant(name[0]) + name.Substring(1);
      return base.InvokeFunction(name, p);
    }
  }

  public object CalculateValue(EvaluationContext ev) {
    // Caches the first non-null result whatever context later calls pass; a null result is
    // recomputed on every call, and ClearCache forces recomputation.
    if (cached_value == null)
      cached_value = CalculateValue1(ev);
    return cached_value;
  }
  
  /// <summary>
  /// Every failure path returns CalculatedValueAsNumber: no script, an exception, a null result or
  /// NaN. Other results go through invariant-culture text, so an int 3 becomes 3f, while true fails
  /// the parse and is returned as is.
  /// </summary>
  private object CalculateValue1(EvaluationContext ev) {
    var sc = CompiledScript;
    if (sc == null)
      return CalculatedValueAsNumber;
    try {
      var R = sc.Evaluate(ev);
      if (R is XCK)
        return ((XCK)R).CalculateValue(ev);
      else if (R != null) {
        string number = Convert.ToString(R, CultureInfo.InvariantCulture);
        float val;
        if (float.TryParse(number, NumberStyles.Any, CultureInfo.InvariantCulture, out val)) {
          if (float.IsNaN(val))
            return CalculatedValueAsNumber;
          else
            return val;
        }
        else
          return R;
      }
    }
    catch {
      return CalculatedValueAsNumber;
    }
    return CalculatedValueAsNumber;
  }

  internal void ClearCache() {
    cached_value = null;
  }
  private object cached_value;
}

/// <summary>
/// A List that also implements FCK, so EvaluateMember can read items by verb and one-based
/// position; the DCK is fixed at construction.
/// </summary>
internal class QCK<T0> : List<T0>, FCK {
  public QCK(DCK evaluator) {
    Evaluator = evaluator;
  }
  public DCK Evaluator { get; private set; }
}
}
