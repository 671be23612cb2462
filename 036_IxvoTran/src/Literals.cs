/// <summary>
/// The names of the SVG elements that the document reader looks for. The page attribute and the
/// symbol name that SVG itself doesn't define are read from the GDI+ build's hidden table, as its
/// reader reads them.
/// </summary>
internal static class Literals
{
	public const string A = "a";
	public const string Defs = "defs";
	public const string G = "g";
	public const string LinearGradient = "linearGradient";
	public const string Marker = "marker";
	public const string Pattern = "pattern";
	public const string RadialGradient = "radialGradient";
	public const string Style = "style";
	public const string Svg = "svg";
	public static string SvgPage { get { return global::Strings.GetString(40858); } }
	public const string Symbol = "symbol";
	public const string Text = "text";
	public const string Tspan = "tspan";
	public const string Use = "use";
	public const string View = "view";
	public static string VSymbol { get { return global::Strings.GetString(37799); } }
}
