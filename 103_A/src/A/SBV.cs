/*
 * Fills the static tables used by SBV, an IExpressionEvaluator, once before the type is first
 * used. The static constructor sets four arrays, a JWV and a char-to-int map, then creates the
 * string-keyed VQ table empty and passes BDV descriptors to UQ one at a time. Each descriptor
 * pairs an AMV.K string with zero, one or two integers and an initializer of flags and
 * per-argument WDV entries. Those entries vary in Type, ElementType, IsScalar, DefaultValue and
 * MissingValue. Order matters in one place: a descriptor near the end uses the field SQ as a
 * default, so it has to be built after SQ is assigned at the top.
 */
namespace A {
    sealed partial class SBV : IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluator {
    /// <summary>
    /// The runtime runs this body once, before any static member of SBV is accessed or any instance
    /// is created. If a statement here throws, for example a repeated key in a Dictionary.Add call,
    /// the runtime raises TypeInitializationException and every later use of SBV in that process
    /// fails as well.
    /// </summary>
    static SBV() {
    // SQ wraps a seven-entry Logical array laid out as SQ, then five QQ, then SQ again, so only
    // the first and last positions differ from the middle. A descriptor near the end passes this
    // field as a DefaultValue, so this assignment must stay above it. Moved below it, that default
    // would capture null, which is the value of a static reference field before assignment.
    SQ = new JWV(new IxvoTran.Spreadsheet.Wpf.Expressions.Logical[] { IxvoTran.Spreadsheet.Wpf.Expressions.Logical.SQ, IxvoTran.Spreadsheet.Wpf.Expressions.Logical.QQ, IxvoTran.Spreadsheet.Wpf.Expressions.Logical.QQ, IxvoTran.Spreadsheet.Wpf.Expressions.Logical.QQ, IxvoTran.Spreadsheet.Wpf.Expressions.Logical.QQ, IxvoTran.Spreadsheet.Wpf.Expressions.Logical.QQ, IxvoTran.Spreadsheet.Wpf.Expressions.Logical.SQ });
    // QQ holds eight distinct Error members in the listed order. Being an array, it keeps position
    // as well as membership, so reordering or inserting entries changes what any index into QQ
    // returns.
    QQ = new IxvoTran.Spreadsheet.Wpf.Expressions.Error[] { IxvoTran.Spreadsheet.Wpf.Expressions.Error.BQ, IxvoTran.Spreadsheet.Wpf.Expressions.Error.JQ, IxvoTran.Spreadsheet.Wpf.Expressions.Error.CQ, IxvoTran.Spreadsheet.Wpf.Expressions.Error.HQ, IxvoTran.Spreadsheet.Wpf.Expressions.Error.NQ, IxvoTran.Spreadsheet.Wpf.Expressions.Error.ZQ, IxvoTran.Spreadsheet.Wpf.Expressions.Error.TQ, IxvoTran.Spreadsheet.Wpf.Expressions.Error.KQ };
    // Thirteen Roman numeral values in strictly descending order, including the subtractive pairs
    // 900, 400, 90, 40, 9 and 4. If you repeatedly take the largest value that fits, 1994 splits
    // as 1000 + 900 + 90 + 4 and 49 as 40 + 9. The descending order is what lets such a
    // largest-first walk reach each value.
    HQ = new[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
    // KQ holds thirteen strings from AMV.K, the same count as HQ, so each index from 0 to 12 is
    // valid in both arrays. If you change the length of one array without the other, that match is
    // lost.
    KQ = new string[] { AMV.K(8738), AMV.K(50579), AMV.K(50584), AMV.K(50587), AMV.K(13966), AMV.K(50592), AMV.K(50597), AMV.K(50600), AMV.K(16550), AMV.K(50605), AMV.K(50610), AMV.K(50613), AMV.K(50618) };
    // NQ uses the default char comparer, so lookups are case-sensitive: 'i' or 'x' find no entry.
    // It holds only the seven single letters, and the subtractive pairs such as 900 or 4 appear
    // only in HQ.
    NQ = new System.Collections.Generic.Dictionary<char, int>();
    NQ.Add('I', 1);
    NQ.Add('V', 5);
    NQ.Add('X', 10);
    NQ.Add('L', 50);
    NQ.Add('C', 100);
    NQ.Add('D', 500);
    // Dictionary.Add throws when the key is already present, so adding a letter twice here would
    // abort the whole static constructor instead of overwriting the value.
    NQ.Add('M', 1000);
    // VQ, a string-keyed table of BDV descriptors, is created empty just before the first UQ call,
    // and no statement below adds to it directly.
    VQ = new System.Collections.Generic.Dictionary<string, BDV>();
    // Each call builds one BDV with an AMV.K string as its first constructor argument. In this
    // shape the two integers are 1 and 1 and Params holds a single WDV of Type WWV.J. Many later
    // entries repeat this layout with only the string changed.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46285), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46292), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46301), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    // Built from the string alone, with no integers and no Params list. It sets IsAggregate and
    // gives AggregateParamType WWV.O as its only type information.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46312)) { IsAggregate = true, AggregateParamType = WWV.O });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46319), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46328), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46339), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46348), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    // Both WDVs carry DefaultValue Number.V even though the bounds 2 and 2 equal the number of
    // entries. Three later entries repeat this layout exactly, and a fourth has the same WDVs but
    // adds IsVolatile.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46359), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    // Passes a single integer, 1, after the string. This is a third constructor form beside the
    // no-integer and two-integer ones. It sets IsAggregate with no AggregateParamType and no
    // Params.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46370), 1) { IsAggregate = true });
    // Sets EvaluateParams=false and lists three WDVs against bounds 2 and 3. The first and third
    // are non-scalar WWV.KQ entries with ElementType WWV.NQ, and the middle one is WWV.CQ. A later
    // entry has the identical layout under another string.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46385), 2, 3) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.KQ,ElementType=WWV.NQ,IsScalar=false},new WDV{Type=WWV.CQ},new WDV{Type=WWV.KQ,ElementType=WWV.NQ,IsScalar=false} } });
    // Uses the single-integer form with 2, yet Params lists only one WDV. In this table the
    // integers and the length of Params do not have to agree.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46404), 2) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J} } });
    // Combines IsVolatile, IsInvariant and EvaluateParams=false over a single non-scalar WDV that
    // sets no Type. One later entry has exactly this layout.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46430), 1, 1) { IsVolatile = true,IsInvariant = true,EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46445), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46452), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    // An aggregate that sets both PropagatesErrors=false and StrictAggregate=false, with
    // AggregateParamType WWV.K. The next entry keeps PropagatesErrors=false but leaves the other
    // two properties as BDV sets them.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46461)) { IsAggregate = true, AggregateParamType =WWV.K,StrictAggregate=false,PropagatesErrors=false });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46472)) { IsAggregate = true,PropagatesErrors=false });
    // Only the string and EvaluateParams=false, with no bounds and no Params.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46485)) { EvaluateParams=false });
    // Bounds 2 and 2 match its two WDVs, a WWV.KQ followed by a WWV.CQ. The next entry has the
    // same two WDVs but passes only the single integer 2.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46506), 2, 2) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.KQ},new WDV{Type=WWV.CQ} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46521), 2) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.KQ},new WDV{Type=WWV.CQ} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46538), 3, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J},new WDV{Type=WWV.J} } });
    // Two WWV.W WDVs and a text WDV with bounds 3 and 3, none with a default. In the entry right
    // after, the third WDV is instead a WWV.J defaulting to Number.V and the bounds become 2 and
    // 3.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46547), 3, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W},new WDV{Type=WWV.W},new WDV{Type=WWV.SQ} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46562), 2, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W},new WDV{Type=WWV.W},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    // First of twelve entries in this table with no bounds and the same three-WDV list:
    // non-scalar, then a plain new WDV() with every property left as its constructor sets it, then
    // non-scalar again.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46594)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46611), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46618)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46631)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    // Bounds 4 and 5 against five WDVs, of which only the fifth has a DefaultValue, Number(2d).
    // The next entry is identical except for its string and a fifth default of Number(12d).
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46646), 4, 5) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.K},new WDV{Type=WWV.K},new WDV{Type=WWV.J},new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=new IxvoTran.Spreadsheet.Wpf.Expressions.Number(2d)} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46653), 4, 5) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.K},new WDV{Type=WWV.K},new WDV{Type=WWV.J},new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=new IxvoTran.Spreadsheet.Wpf.Expressions.Number(12d)} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46658), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46673)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46682)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46691)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46700)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46717)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46730)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46745)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46754)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46763)) { Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false},new WDV(),new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46774), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    // Both WDVs are WWV.SQ and both default to Text.VQ, with bounds 2 and 2.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46783), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ},new WDV{Type=WWV.SQ,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46794), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46801), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    // Bounds 0 and 0 with an empty initializer. Braces with nothing inside set no property, which
    // is the same as leaving the initializer out.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46810), 0, 0) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46821), 2, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ},new WDV{Type=WWV.SQ},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K} } });
    // Bounds 1 and 3. The first WDV has no default, the second defaults to Number(2d), and the
    // third, of Type WWV.O, defaults to Logical.QQ.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46830), 1, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=new IxvoTran.Spreadsheet.Wpf.Expressions.Number(2d)},new WDV{Type=WWV.O,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Logical.QQ} } });
    // Five WDVs with bounds 3 and 5: K, J and K without defaults, then K and J both defaulting to
    // Number.V. Two later entries repeat this exact layout.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46841), 3, 5) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.K},new WDV{Type=WWV.J},new WDV{Type=WWV.K},new WDV{Type=WWV.K,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    // EvaluateParams=false with bounds 3 and 4. The first WDV sets only IsScalar=true, and the
    // fourth, of Type WWV.O, defaults to Logical.SQ. One later entry repeats this layout.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46846), 3, 4) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=true},new WDV{Type=WWV.KQ},new WDV{Type=WWV.J},new WDV{Type=WWV.O,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Logical.SQ} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46861), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.U}} });
    // The second and third WDVs use MissingValue, a property separate from DefaultValue, both set
    // to Text.VQ. The first WDV gets Logical.QQ through DefaultValue instead.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46870), 1, 3) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.O,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Logical.QQ},new WDV{MissingValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ},new WDV{MissingValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46875), 1, 3) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.KQ},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46886), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    // A WWV.KQ with ElementType WWV.K, followed by a WWV.K defaulting to Number(0.1), a fractional
    // default. The six-WDV entry further down ends with the same 0.1 default.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46893), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.KQ,ElementType=WWV.K},new WDV{Type=WWV.K,DefaultValue=new IxvoTran.Spreadsheet.Wpf.Expressions.Number(0.1)} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46900), 1, 1) { });
    // One of five entries that set PropagatesErrors=false without being aggregates. All five use
    // bounds 1 and 1 and list no Params.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46915), 1, 1) { PropagatesErrors=false });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46926), 1, 1) { PropagatesErrors=false });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46941), 1, 1) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46960), 1, 1) { PropagatesErrors=false });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46969), 1, 1) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46988), 1, 1) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47005), 1, 1) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47018), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47027), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47034), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    // The second WDV defaults to Number(10d), within bounds 1 and 2.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47039), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=new IxvoTran.Spreadsheet.Wpf.Expressions.Number(10d)} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47046), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47057), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47068), 2, 3) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=true},new WDV{Type=WWV.KQ},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47079), 1) { IsAggregate = true,StrictAggregate=false });
    // Bounds 3 and 3, yet the second and third WDVs still carry the defaults Number.K and
    // Number.V.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47086), 3, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47093), 1) { IsAggregate = true,StrictAggregate=false });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47100), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.U}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47113), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47120), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(8129), 1, 1) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47131), 0, 0) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47136), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.O}} });
    // Bounds 0 and 0 with IsVolatile as its only property. Two later entries have exactly this
    // form.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47143), 0, 0) { IsVolatile = true });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47150), 3, 5) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J},new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    // Bounds 2 and 31 but only two WDVs, a WWV.K and a WWV.KQ of ElementType WWV.K. Here the upper
    // bound is far past the number of Params entries.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47159), 2, 31) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.K},new WDV{Type=WWV.KQ,ElementType=WWV.K} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47166), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    // Same aggregate form as the earlier one: no bounds, no Params, and AggregateParamType WWV.O.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47173)) { IsAggregate = true, AggregateParamType =WWV.O });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47178), 0, 0) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47183), 3, 5) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.K},new WDV{Type=WWV.J},new WDV{Type=WWV.K},new WDV{Type=WWV.K,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47190), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47201), 1) { IsAggregate = true });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47216), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47229), 3, 5) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.K},new WDV{Type=WWV.J},new WDV{Type=WWV.K},new WDV{Type=WWV.K,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47234), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    // Bounds 3 and 6 with six WDVs. The fourth to sixth carry the defaults Number.V, Number.V and
    // Number(0.1).
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47249), 3, 6) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.K},new WDV{Type=WWV.K},new WDV{Type=WWV.K,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.K,DefaultValue=new IxvoTran.Spreadsheet.Wpf.Expressions.Number(0.1)} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47258), 4, 4) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.SQ,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47273), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47282), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47293), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    // The second entry with IsVolatile, IsInvariant and EvaluateParams=false over one non-scalar
    // untyped WDV. Its layout is identical to the earlier one.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47304), 1, 1) { IsVolatile = true,IsInvariant = true,EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47313), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.U}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47326), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47333), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    // The second WDV uses MissingValue Number.V rather than DefaultValue. It is the only
    // WWV.K-typed WDV in the table that sets MissingValue.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47342), 3, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.K},new WDV{Type=WWV.K,MissingValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47349), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47358)) { IsAggregate = true });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47369)) { IsAggregate = true });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47382), 3, 4) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ},new WDV{Type=WWV.SQ,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ},new WDV{Type=WWV.SQ,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ},new WDV{Type=WWV.J} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47403), 1) { IsAggregate = true });
    // Same layout as the earlier EvaluateParams=false entry (KQ of NQ, CQ, KQ of NQ, bounds 2 and
    // 3). The next entry uses the single integer 3 and places WWV.CQ last instead.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47410), 2, 3) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.KQ,ElementType=WWV.NQ,IsScalar=false},new WDV{Type=WWV.CQ},new WDV{Type=WWV.KQ,ElementType=WWV.NQ,IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47421), 3) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.KQ,ElementType=WWV.NQ,IsScalar=false},new WDV{Type=WWV.KQ,ElementType=WWV.NQ,IsScalar=false},new WDV{Type=WWV.CQ} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47434), 4, 4) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.K},new WDV{Type=WWV.K},new WDV{Type=WWV.J},new WDV{Type=WWV.J} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47441), 1, 1) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47444), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47451), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    // Bounds 3 and 3 and every WDV defaults to Number.V, so defaults are present even on positions
    // that the lower bound already covers.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47477), 3, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47486), 0, 0) { IsVolatile = true });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47497), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47506), 0, 0) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47515), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47526), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47537), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47548)) { IsAggregate = true });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47555)) { IsAggregate = true });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47564), 3, 4) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=true},new WDV{Type=WWV.KQ},new WDV{Type=WWV.J},new WDV{Type=WWV.O,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Logical.SQ} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47579), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47594), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W}} });
    // Bounds 2 to 5, with three defaults of three different kinds on the trailing WDVs: Number.K,
    // Logical.SQ and Text.VQ.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47603), 2, 5) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K},new WDV{Type=WWV.O,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Logical.SQ},new WDV{Type=WWV.SQ,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47618), 1, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47633), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47642), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ}} });
    // IsInvariant with bounds 0 and 1 and one non-scalar WWV.NQ WDV. A later entry repeats it
    // exactly, and a third has the same shape plus an explicit DefaultValue=null.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47651), 0, 1) { IsInvariant = true,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.NQ,IsScalar=false} } });
    // Single bound 1 with EvaluateParams=false and no Params. A later entry has the same form
    // under another string.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46417), 1) { EvaluateParams=false });
    // An aggregate with StrictAggregate=false. It is the only aggregate here whose
    // AggregateParamType is WWV.SQ.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47664)) { IsAggregate = true, AggregateParamType =WWV.SQ,StrictAggregate=false });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47687), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47702), 1, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47713), 1) { IsAggregate = true,AggregateParamType=WWV.K });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47720), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47733), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47744), 1) { IsAggregate = true,AggregateParamType=WWV.K });
    // DefaultValue is set to null explicitly. An object initializer assigns after the WDV
    // constructor runs, so this replaces whatever default the constructor gave.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47751), 2, 3) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=true},new WDV{Type=WWV.KQ},new WDV{Type=WWV.KQ,DefaultValue=null} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47764), 1) { IsAggregate = true });
    // Two non-scalar WWV.HQ WDVs, the only use of WWV.HQ in this table.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47777), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.HQ,IsScalar=false},new WDV{Type=WWV.HQ,IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47788), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47799), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J}} });
    // W and W, then two WWV.KQ entries with ElementTypes W and O and no defaults. A later entry
    // has the same trailing pair but gives them the defaults JWV.VQ and SQ.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47812), 2, 4) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W},new WDV{Type=WWV.W},new WDV{Type=WWV.KQ,ElementType=WWV.W},new WDV{Type=WWV.KQ,ElementType=WWV.O} } });
    // Combines IsVolatile with IsDynamic. Its last two WDVs default to null and also set
    // AllowNullValue=true, and they are the only WDVs in the table that set that property.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47835), 3, 5) { IsVolatile = true,IsDynamic = true,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.NQ,IsScalar=false},new WDV{Type=WWV.J},new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=null,AllowNullValue=true},new WDV{Type=WWV.J,DefaultValue=null,AllowNullValue=true} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47848), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47861), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47874), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47891), 0, 0) { IsVolatile = true });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47900), 2, 2) { IsVolatile = true,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47923), 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47934), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47953), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47968), 0, 1) { IsInvariant = true,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.NQ,IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47975), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47984), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47997), 3, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J},new WDV{Type=WWV.K} } });
    // The only descriptor that sets IsAggregate together with EvaluateParams=false and a Params
    // list: a WWV.J followed by a WWV.KQ of ElementType WWV.K.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48020), 2) { EvaluateParams=false,IsAggregate = true,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.KQ,ElementType=WWV.K} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48037), 1) { EvaluateParams=false });
    // The only aggregate built with two integers, 1 and 30. It has no Params list.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48058), 1, 30) { IsAggregate = true });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48069), 1, 1) { PropagatesErrors=false });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48078), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K} } });
    // Two defaults read static fields: JWV.VQ and this class's own SQ. SQ is assigned at the top
    // of this constructor. A static field reads as null until it is assigned, so this statement
    // must run after that assignment, which the current order ensures.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48093), 2, 4) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W},new WDV{Type=WWV.J},new WDV{Type=WWV.KQ,ElementType=WWV.W,DefaultValue=JWV.VQ},new WDV{Type=WWV.KQ,ElementType=WWV.O,DefaultValue=SQ} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48108), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ}} });
    // The third WDV, a WWV.J, sets DefaultValue=null explicitly, overriding any value the WDV
    // constructor gave.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48121), 2, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=null} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48130), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ},new WDV{Type=WWV.J} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48145), 1, 1) { });
    // First of nine entries with bounds 1 and 2 and the same two WDVs: an empty new WDV{}, then a
    // WWV.J whose DefaultValue is explicitly null.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48160), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{},new WDV{Type=WWV.J,DefaultValue=null} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48175), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{},new WDV{Type=WWV.J,DefaultValue=null} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48190), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48203), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48222), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48233), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48252), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J} } });
    // Bounds 2 and 2 with two WWV.W WDVs, unlike the five J-and-J pairs just above it.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48265), 2, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W},new WDV{Type=WWV.W} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48274), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{},new WDV{Type=WWV.J,DefaultValue=null} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48289), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{},new WDV{Type=WWV.J,DefaultValue=null} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48304), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{},new WDV{Type=WWV.J,DefaultValue=null} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48319), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48330), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48341), 1, 1) { PropagatesErrors=false });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48362), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48383), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.NQ}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48398), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.J},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48411), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{},new WDV{Type=WWV.J,DefaultValue=null} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48426), 1, 1) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48441), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{},new WDV{Type=WWV.J,DefaultValue=null} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48456), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ},new WDV{Type=WWV.SQ,MissingValue=IxvoTran.Spreadsheet.Wpf.Expressions.Text.VQ} } });
    // Bounds 1 and 2 with EvaluateParams=false and no Params. The next entry has the same form.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48475), 1, 2) { EvaluateParams=false });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48490), 1, 2) { EvaluateParams=false });
    // IsVolatile with IsDynamic over a single WWV.SQ WDV. The only other entry that sets IsDynamic
    // is the five-WDV volatile one earlier.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48499), 1, 1) { IsVolatile = true,IsDynamic = true,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ}} });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48516), 1, 1) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.NQ}} });
    // IsInvariant with EvaluateParams=false and one untyped non-scalar WDV, bounds 1 and 1. The
    // entry with bounds 0 and 1 a few lines down has the same flags and WDV.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48535), 1, 1) { IsInvariant = true,EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48546), 1) { IsAggregate = true,StrictAggregate=false });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48555)) { IsAggregate = true,StrictAggregate=false });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48564), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{},new WDV{Type=WWV.J,DefaultValue=null} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48579), 1, 1) { });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48594), 1, 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{},new WDV{Type=WWV.J,DefaultValue=null} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48609), 2, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ},new WDV{Type=WWV.SQ},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48622), 0, 1) { IsInvariant = true,EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=false} } });
    // The shape of the two earlier IsInvariant WWV.NQ entries, with DefaultValue=null written out
    // on its one WDV.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48633), 0, 1) { IsInvariant = true,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.NQ,IsScalar=false,DefaultValue=null} } });
    // Single bound 2 with a WWV.K followed by a WWV.SQ.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48646), 2) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.K},new WDV{Type=WWV.SQ} } });
    // Single bound 3 with only two WDVs, WWV.SQ and WWV.O, under EvaluateParams=false.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(47460), 3) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.SQ},new WDV{Type=WWV.O} } });
    // EvaluateParams=false with bounds 1 to 4: a WWV.KQ, then two WWV.J defaulting to Number.K,
    // then a WWV.O defaulting to Logical.QQ.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48655), 1, 4) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.KQ},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K},new WDV{Type=WWV.O,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Logical.QQ} } });
    // Two WWV.KQ WDVs followed by one that sets only IsScalar=true, bounds 2 and 3.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48664), 2, 3) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.KQ},new WDV{Type=WWV.KQ},new WDV{IsScalar=true} } });
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48677), 1, 3) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.KQ},new WDV{Type=WWV.O,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Logical.QQ},new WDV{Type=WWV.O,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Logical.QQ} } });
    // Bounds 3 and 6 under EvaluateParams=false. The first and fourth WDVs set only IsScalar=true,
    // the second and third are WWV.KQ, and the last two default to Number.V and Number.K.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(48690), 3, 6) { EvaluateParams=false,Params = new System.Collections.Generic.List<WDV> { new WDV{IsScalar=true},new WDV{Type=WWV.KQ},new WDV{Type=WWV.KQ},new WDV{IsScalar=true},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.K} } });
    // The final descriptor: W, W and a WWV.J defaulting to Number.V with bounds 2 and 3. It is
    // identical to an earlier entry except for its AMV.K string.
    global::A.SBV.UQ(new global::A.SBV.BDV(AMV.K(46577), 2, 3) { Params = new System.Collections.Generic.List<WDV> { new WDV{Type=WWV.W},new WDV{Type=WWV.W},new WDV{Type=WWV.J,DefaultValue=IxvoTran.Spreadsheet.Wpf.Expressions.Number.V} } });
    }
}
}
