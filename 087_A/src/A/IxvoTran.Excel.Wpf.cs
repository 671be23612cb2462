/*
 * Writes spreadsheet package parts as XML and provides the helpers they rely on. Each style record
 * (CellStyle, CellFormat, DifferentialFormat, ColorPalette) builds one element and appends it to a
 * caller's parent XElement, under a default or a caller-given name. Values that are unset are left
 * out of that element. Element names, attribute names and content types come from StringTable,
 * which reads length-prefixed UTF-16 text out of a byte block built from a manifest resource when
 * the class is first used. EmbeddedAssemblyResolver hooks AppDomain resolve events so that a
 * second assembly stored as a resource can be loaded from bytes. CellReference, CellRect and
 * GraphicsHelper cover cell addressing, rectangle overlap, text measurement and PNG output.
 */
namespace A {
	/// <summary>
	/// Marker attribute whose constructor ignores its string argument, so it holds no state.
	/// </summary>
	internal class AssemblyInfoAttribute : System.Attribute {
		public AssemblyInfoAttribute(string str) {
		}
	}

	/// <summary>
	/// Serves assemblies and resources held inside this assembly's manifest resources when normal
	/// loading fails.
	/// </summary>
	internal class EmbeddedAssemblyResolver {
		private static readonly System.Reflection.Assembly embeddedAssembly;

		/// <summary>
		/// The two handlers are registered before the load on the last line, so that load can
		/// itself be satisfied by OnAssemblyResolve.
		/// </summary>
		static EmbeddedAssemblyResolver() {
			System.AppDomain.CurrentDomain.ResourceResolve += new System.ResolveEventHandler(OnResourceResolve);
			System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(OnAssemblyResolve);
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			string resourceName = GetResourceName(assembly);
			EmbeddedAssemblyResolver.embeddedAssembly = System.Reflection.Assembly.Load(resourceName);
		}

		/// <summary>
		/// The body is empty on purpose: calling it only makes sure the static constructor has run
		/// and the handlers are installed.
		/// </summary>
		internal static void Initialize() {
		}

		/// <summary>
		/// Handles any request whose name starts with the resource name, by loading the bytes that
		/// HWQ.QQ returns for the resource stream. Nothing is cached here, so each matching request
		/// reads and loads the resource again. Returns null for other names, which leaves them to
		/// other handlers or to the normal load failure.
		/// </summary>
		private static System.Reflection.Assembly OnAssemblyResolve(object sender, System.ResolveEventArgs args) {
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			string text = EmbeddedAssemblyResolver.GetResourceName(assembly);
			if (args.Name.StartsWith(text)) {
				System.IO.Stream input = assembly.GetManifestResourceStream(text);
				byte[] rawAssembly = HWQ.QQ(97L, input);
				return System.Reflection.Assembly.Load(rawAssembly);
			}
			return null;
		}

		/// <summary>
		/// Cuts FullName at its first comma; a name with no comma is kept whole. The '&amp;' is
		/// appended in both cases.
		/// </summary>
		private static string GetResourceName(System.Reflection.Assembly assembly) {
			string text = assembly.FullName;
			int commaIndex = text.IndexOf(',');
			if (commaIndex >= 0) {
				text = text.Substring(0, commaIndex);
			}
			return text + '&';
		}

		/// <summary>
		/// Returns the embedded assembly only when one of its manifest resource names equals the
		/// requested name exactly, and null otherwise. While the static constructor is still
		/// loading, the field is null, so every resource request during that time resolves to null.
		/// </summary>
		private static System.Reflection.Assembly OnResourceResolve(object sender, System.ResolveEventArgs args) {
			if (EmbeddedAssemblyResolver.embeddedAssembly != null) {
				string[] manifestResourceNames = EmbeddedAssemblyResolver.embeddedAssembly.GetManifestResourceNames();
				foreach (string text in manifestResourceNames) {
					if (text == args.Name) {
						return EmbeddedAssemblyResolver.embeddedAssembly;
					}
				}
				return null;
			}
			return EmbeddedAssemblyResolver.embeddedAssembly;
		}
	}

	/// <summary>
	/// A named style entry that points at a format by index and carries optional flags.
	/// </summary>
	internal class CellStyle {
		private string name;

		private int formatId;

		private int? builtinStyleId;

		private int? outlineStyle;

		private bool? hidden;

		private bool? customBuiltin;

		/// <summary>
		/// Uses the default element name in the IBQ.Main namespace; the other overload lets the
		/// caller choose the name.
		/// </summary>
		internal System.Xml.Linq.XElement Save(System.Xml.Linq.XElement parent, XBQ context) {
			return this.Save(parent, IBQ.Main + StringTable.Get(476), context);
		}

		internal System.Xml.Linq.XElement Save(System.Xml.Linq.XElement parent, System.Xml.Linq.XName elementName, XBQ context) {
			System.Xml.Linq.XElement element = new System.Xml.Linq.XElement(elementName);
			// The name attribute is left out when Name is null or empty.
			if (!string.IsNullOrEmpty(this.Name)) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(495), this.Name));
			}
			// FormatId is not nullable, so it is always written, as 0 if it was never set.
			element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(504), this.FormatId));
			if (this.BuiltinStyleId.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(513), this.BuiltinStyleId.Value));
			}
			if (this.OutlineStyle.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(532), this.OutlineStyle.Value));
			}
			if (this.Hidden.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(545), this.Hidden.Value));
			}
			if (this.CustomBuiltin.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(558), this.CustomBuiltin.Value));
			}
			// The element is attached to the parent before it is returned, so the caller can keep
			// adding to it in place.
			parent.Add(element);
			return element;
		}

		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}

		public int FormatId {
			get {
				return this.formatId;
			}
			set {
				this.formatId = value;
			}
		}

		public int? BuiltinStyleId {
			get {
				return this.builtinStyleId;
			}
			set {
				this.builtinStyleId = value;
			}
		}

		public int? OutlineStyle {
			get {
				return this.outlineStyle;
			}
			set {
				this.outlineStyle = value;
			}
		}

		public bool? Hidden {
			get {
				return this.hidden;
			}
			set {
				this.hidden = value;
			}
		}

		public bool? CustomBuiltin {
			get {
				return this.customBuiltin;
			}
			set {
				this.customBuiltin = value;
			}
		}
	}

	/// <summary>
	/// Each property looks up the table on every access. Because StringTable.Get interns its
	/// result, repeated reads return the same string instance.
	/// </summary>
	internal static class ContentTypes {
		public static string Rels {
			get {
				return StringTable.Get(702);
			}
		}

		public static string Xml {
			get {
				return StringTable.Get(815);
			}
		}

		public static string Png {
			get {
				return StringTable.Get(846);
			}
		}

		public static string Styles {
			get {
				return StringTable.Get(865);
			}
		}

		public static string Workbook {
			get {
				return StringTable.Get(1007);
			}
		}

		public static string Worksheet {
			get {
				return StringTable.Get(1157);
			}
		}

		public static string SharedStrings {
			get {
				return StringTable.Get(1305);
			}
		}

		public static string CoreProperties {
			get {
				return StringTable.Get(1461);
			}
		}

		public static string ExtendedProperties {
			get {
				return StringTable.Get(1578);
			}
		}

		public static string Drawing {
			get {
				return StringTable.Get(1718);
			}
		}
	}

	/// <summary>
	/// Decodes strings from one shared byte block, addressed by the byte offset of each string's
	/// length prefix.
	/// </summary>
	internal class StringTable {
		internal static readonly byte[] data;

		static StringTable() {
			if (StringTable.data == null) {
				// The resource name is kept as Base64 of UTF-8 bytes and decoded before the
				// lookup.
				string text = "TWluZEZ1c2lvbi5FeGNlbC5XcGYk";
				byte[] bytes = System.Convert.FromBase64String(text);
				text = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				System.IO.Stream input = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				// Uses the same HWQ.QQ call and 97L argument as the assembly resolver does for its
				// resource.
				StringTable.data = HWQ.QQ(97L, input);
			}
		}

		/// <summary>
		/// The top bits of the first byte choose the prefix size. Top bit clear means one byte,
		/// lengths 0–127. Bits 10 mean two bytes with a 14-bit length. Bits 11 mean four bytes with
		/// a 30-bit length. The length counts bytes of UTF-16LE text: a prefix of 0x0A gives 10
		/// bytes, or 5 characters, and the two-byte prefix 0x81 0x02 gives 258 bytes, or 129
		/// characters. There are no bounds checks, so an offset or length past the end of the block
		/// throws.
		/// </summary>
		internal static string Get(int offset) {
			int length = 0;
			if ((StringTable.data[offset] & 128) == 0) {
				length = StringTable.data[offset];
				offset++;
			}
			else if ((StringTable.data[offset] & 64) == 0) {
				length = ((StringTable.data[offset] & 127) << 8);
				length |= StringTable.data[offset + 1];
				offset += 2;
			}
			else {
				length = ((StringTable.data[offset] & 63) << 24);
				length |= StringTable.data[offset + 1] << 16;
				length |= StringTable.data[offset + 2] << 8;
				length |= StringTable.data[offset + 3];
				offset += 4;
			}
			// A zero length returns the empty string without touching the text bytes.
			if (length < 1) {
				return string.Empty;
			}
			string str = System.Text.Encoding.Unicode.GetString(StringTable.data, offset, length);
			// Interning lets equal strings read from different offsets share one instance.
			return string.Intern(str);
		}
	}

	/// <summary>
	/// A format record that combines font, fill, border and number format by index, with per-part
	/// flags.
	/// </summary>
	internal class CellFormat {
		private IxvoTran.Excel.Wpf.Alignment alignment;

		private IxvoTran.Excel.Wpf.ProtectionProperties protectionProperties;

		private int? numberFormatId;

		private int? fontId;

		private int? fillId;

		private int? borderId;

		private int? formatId;

		private bool? quotePrefix;

		private bool? pivotButton;

		private bool? applyNumberFormat;

		private bool? applyFont;

		private bool? applyFill;

		private bool? applyBorder;

		private bool? applyAlignment;

		private bool? applyProtection;

		internal System.Xml.Linq.XElement Save(System.Xml.Linq.XElement parent, XBQ context) {
			return this.Save(parent, IBQ.Main + StringTable.Get(2670), context);
		}

		internal System.Xml.Linq.XElement Save(System.Xml.Linq.XElement parent, System.Xml.Linq.XName elementName, XBQ context) {
			System.Xml.Linq.XElement element = new System.Xml.Linq.XElement(elementName);
			// Alignment and protection are written by their own methods into this element before
			// any attribute is added.
			if (this.Alignment != null) {
				this.Alignment.QQ(element, context);
			}
			if (this.ProtectionProperties != null) {
				this.ProtectionProperties.J(element, context);
			}
			if (this.NumberFormatId.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2675), this.NumberFormatId.Value));
			}
			if (this.FontId.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2692), this.FontId.Value));
			}
			if (this.FillId.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2705), this.FillId.Value));
			}
			if (this.BorderId.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2718), this.BorderId.Value));
			}
			// Uses the same attribute name as CellStyle's FormatId, but here the attribute is
			// written only when a value is set.
			if (this.FormatId.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(504), this.FormatId.Value));
			}
			// Boolean values are written through XAttribute's own conversion, which gives "true"
			// or "false".
			if (this.QuotePrefix.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2735), this.QuotePrefix.Value));
			}
			if (this.PivotButton.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2758), this.PivotButton.Value));
			}
			if (this.ApplyNumberFormat.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2781), this.ApplyNumberFormat.Value));
			}
			if (this.ApplyFont.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2816), this.ApplyFont.Value));
			}
			if (this.ApplyFill.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2835), this.ApplyFill.Value));
			}
			if (this.ApplyBorder.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2854), this.ApplyBorder.Value));
			}
			if (this.ApplyAlignment.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2877), this.ApplyAlignment.Value));
			}
			if (this.ApplyProtection.HasValue) {
				element.Add(new System.Xml.Linq.XAttribute(StringTable.Get(2906), this.ApplyProtection.Value));
			}
			parent.Add(element);
			return element;
		}

		public IxvoTran.Excel.Wpf.Alignment Alignment {
			get {
				return this.alignment;
			}
			set {
				this.alignment = value;
			}
		}

		public IxvoTran.Excel.Wpf.ProtectionProperties ProtectionProperties {
			get {
				return this.protectionProperties;
			}
			set {
				this.protectionProperties = value;
			}
		}

		public int? NumberFormatId {
			get {
				return this.numberFormatId;
			}
			set {
				this.numberFormatId = value;
			}
		}

		public int? FontId {
			get {
				return this.fontId;
			}
			set {
				this.fontId = value;
			}
		}

		public int? FillId {
			get {
				return this.fillId;
			}
			set {
				this.fillId = value;
			}
		}

		public int? BorderId {
			get {
				return this.borderId;
			}
			set {
				this.borderId = value;
			}
		}

		public int? FormatId {
			get {
				return this.formatId;
			}
			set {
				this.formatId = value;
			}
		}

		public bool? QuotePrefix {
			get {
				return this.quotePrefix;
			}
			set {
				this.quotePrefix = value;
			}
		}

		public bool? PivotButton {
			get {
				return this.pivotButton;
			}
			set {
				this.pivotButton = value;
			}
		}

		public bool? ApplyNumberFormat {
			get {
				return this.applyNumberFormat;
			}
			set {
				this.applyNumberFormat = value;
			}
		}

		public bool? ApplyFont {
			get {
				return this.applyFont;
			}
			set {
				this.applyFont = value;
			}
		}

		public bool? ApplyFill {
			get {
				return this.applyFill;
			}
			set {
				this.applyFill = value;
			}
		}

		public bool? ApplyBorder {
			get {
				return this.applyBorder;
			}
			set {
				this.applyBorder = value;
			}
		}

		public bool? ApplyAlignment {
			get {
				return this.applyAlignment;
			}
			set {
				this.applyAlignment = value;
			}
		}

		public bool? ApplyProtection {
			get {
				return this.applyProtection;
			}
			set {
				this.applyProtection = value;
			}
		}
	}

	/// <summary>
	/// A format whose parts are all optional objects, each of which writes itself.
	/// </summary>
	internal class DifferentialFormat {
		private IxvoTran.Excel.Wpf.Font font;

		private IxvoTran.Excel.Wpf.NumberFormat numberFormat;

		private IxvoTran.Excel.Wpf.Fill fill;

		private IxvoTran.Excel.Wpf.Alignment alignment;

		private IxvoTran.Excel.Wpf.Border border;

		private IxvoTran.Excel.Wpf.ProtectionProperties protectionProperties;

		internal System.Xml.Linq.XElement Save(System.Xml.Linq.XElement parent, XBQ context) {
			return this.Save(parent, IBQ.Main + StringTable.Get(2937), context);
		}

		internal System.Xml.Linq.XElement Save(System.Xml.Linq.XElement parent, System.Xml.Linq.XName elementName, XBQ context) {
			System.Xml.Linq.XElement element = new System.Xml.Linq.XElement(elementName);
			// The parts are written in a fixed order: font, number format, fill, alignment,
			// border, protection. That order is the order their output appears inside the element.
			if (this.Font != null) {
				this.Font.ZQ(element, context);
			}
			if (this.NumberFormat != null) {
				this.NumberFormat.J(element, context);
			}
			if (this.Fill != null) {
				this.Fill.J(element, context);
			}
			if (this.Alignment != null) {
				this.Alignment.QQ(element, context);
			}
			if (this.Border != null) {
				this.Border.VQ(element, context);
			}
			if (this.ProtectionProperties != null) {
				this.ProtectionProperties.J(element, context);
			}
			parent.Add(element);
			return element;
		}

		public IxvoTran.Excel.Wpf.Font Font {
			get {
				return this.font;
			}
			set {
				this.font = value;
			}
		}

		public IxvoTran.Excel.Wpf.NumberFormat NumberFormat {
			get {
				return this.numberFormat;
			}
			set {
				this.numberFormat = value;
			}
		}

		public IxvoTran.Excel.Wpf.Fill Fill {
			get {
				return this.fill;
			}
			set {
				this.fill = value;
			}
		}

		public IxvoTran.Excel.Wpf.Alignment Alignment {
			get {
				return this.alignment;
			}
			set {
				this.alignment = value;
			}
		}

		public IxvoTran.Excel.Wpf.Border Border {
			get {
				return this.border;
			}
			set {
				this.border = value;
			}
		}

		public IxvoTran.Excel.Wpf.ProtectionProperties ProtectionProperties {
			get {
				return this.protectionProperties;
			}
			set {
				this.protectionProperties = value;
			}
		}
	}

	/// <summary>
	/// An ordered list of color values kept in step with a dictionary from each value to its list
	/// index, so lookups by value take no scan.
	/// </summary>
	internal class ColorPalette {
		private System.Collections.Generic.Dictionary<uint, int> indices;

		private System.Collections.Generic.List<uint> colors;

		public ColorPalette() {
			this.indices = new System.Collections.Generic.Dictionary<uint, int>();
			this.colors = new System.Collections.Generic.List<uint>();
			// Eight values are seeded at indices 0–7, so on a fresh palette the first new color a
			// caller adds gets index 8.
			this.Add(0u);
			this.Add(16777215u);
			this.Add(16711680u);
			this.Add(65280u);
			this.Add(255u);
			this.Add(16776960u);
			this.Add(16711935u);
			this.Add(65535u);
		}

		internal System.Xml.Linq.XElement Save(System.Xml.Linq.XElement parent, XBQ context) {
			return this.Save(parent, IBQ.Main + StringTable.Get(3073), context);
		}

		internal System.Xml.Linq.XElement Save(System.Xml.Linq.XElement parent, System.Xml.Linq.XName elementName, XBQ context) {
			System.Xml.Linq.XElement element = new System.Xml.Linq.XElement(elementName);
			// Colors are written in list order, so an entry's position in the output equals its
			// palette index.
			foreach (uint item in this.colors) {
				element.Add(new System.Xml.Linq.XElement(IBQ.Main + StringTable.Get(3100), new System.Xml.Linq.XAttribute(StringTable.Get(620), ABQ.K(item))));
			}
			parent.Add(element);
			return element;
		}

		public bool Contains(uint color) {
			return this.indices.ContainsKey(color);
		}

		/// <summary>
		/// Adding a value that is already present returns its existing index and adds nothing. For
		/// example, Add(x) on a fresh palette returns 8, and Add(x) again returns 8 again. A new
		/// value is inserted at Count, which places it at the end.
		/// </summary>
		public int Add(uint color) {
			int index = -1;
			if (this.indices.TryGetValue(color, out index)) {
				return index;
			}
			index = this.colors.Count;
			this.colors.Insert(index, color);
			this.indices.Add(color, index);
			return index;
		}

		/// <summary>
		/// Returns false when the color is absent. After a removal, every later color moves down
		/// one place and its dictionary entry is rewritten. For example, removing index 2 of nine
		/// colors renumbers the colors at 3–8 to 2–7. Seeded colors can be removed like any other.
		/// </summary>
		public bool Remove(uint color) {
			int index = -1;
			if (!this.indices.TryGetValue(color, out index)) {
				return false;
			}
			if (this.indices.Remove(color)) {
				this.colors.RemoveAt(index);
				for (int i = index; i < this.colors.Count; i++) {
					this.indices[this.colors[i]] = i;
				}
			}
			return true;
		}

		public int Count {
			get {
				return this.colors.Count;
			}
		}
	}

	internal static class XmlHelper {
		/// <summary>
		/// Writes the document as text through a StreamWriter with its default encoding onto the
		/// caller's stream.
		/// </summary>
		public static void Save(System.Xml.Linq.XDocument document, System.IO.Stream stream) {
			System.IO.StreamWriter textWriter = new System.IO.StreamWriter(stream);
			document.Save(textWriter);
		}
	}

	/// <summary>
	/// A block of cells given by a starting column and row and a width and height.
	/// </summary>
	internal class CellRect {
		private int column;

		private int row;

		private int width;

		private int height;

		/// <summary>
		/// Shifts each field by a different amount and XORs the results. For example, column 1 with
		/// the other fields 0 gives 16777216. Values wider than 8 bits overlap, so different
		/// rectangles can share a hash, but Equals still compares all four fields.
		/// </summary>
		public override int GetHashCode() {
			return this.column << 24 ^ this.row << 16 ^ this.width << 8 ^ this.height;
		}

		public override bool Equals(object obj) {
			if (!(obj is CellRect)) {
				return false;
			}
			CellRect other = (CellRect)obj;
			if (this.column == other.column && this.row == other.row && this.width == other.width) {
				return this.height == other.height;
			}
			return false;
		}

		public static bool operator !=(CellRect left, CellRect right) {
			return !(left == right);
		}

		/// <summary>
		/// object.Equals handles null: two nulls compare equal, a single null compares unequal, and
		/// otherwise it calls the override above. Writing left == right here would call this
		/// operator again.
		/// </summary>
		public static bool operator ==(CellRect left, CellRect right) {
			return object.Equals(left, right);
		}

		/// <summary>
		/// All comparisons are inclusive, so rectangles that only touch count as intersecting. For
		/// example, column 0 width 2 and column 2 width 1 pass both column tests, since 2 &lt;= 0+2
		/// and 0 &lt;= 2+1. A null argument throws.
		/// </summary>
		public bool IntersectsWith(CellRect other) {
			if (other.column <= this.column + this.width && this.column <= other.column + other.width && other.row <= this.row + this.height) {
				return this.row <= other.row + other.height;
			}
			return false;
		}

		public int Column {
			get {
				return this.column;
			}
			set {
				this.column = value;
			}
		}

		public int Row {
			get {
				return this.row;
			}
			set {
				this.row = value;
			}
		}

		public int Width {
			get {
				return this.width;
			}
			set {
				this.width = value;
			}
		}

		public int Height {
			get {
				return this.height;
			}
			set {
				this.height = value;
			}
		}
	}

	internal static class GraphicsHelper {
		/// <summary>
		/// Measures with the default family name from the table at size 11.
		/// </summary>
		public static double MeasureTextWidth() {
			return GraphicsHelper.MeasureTextWidth(StringTable.Get(3742), 11.0);
		}

		/// <summary>
		/// Measures a fixed sample string from the table, in invariant culture and left-to-right,
		/// and returns the width of its layout in WPF's device-independent units.
		/// </summary>
		public static double MeasureTextWidth(string fontFamily, double fontSize) {
			System.Windows.Media.FormattedText formattedText = new System.Windows.Media.FormattedText(StringTable.Get(3757), System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(fontFamily), fontSize, System.Windows.Media.Brushes.Black);

			return formattedText.Width;
		}

		/// <summary>
		/// Re-encodes any bitmap as PNG into output. Writes nothing for a null source, a zero-sized
		/// source or a failed conversion.
		/// </summary>
		public static void SavePng(System.Windows.Media.Imaging.BitmapSource source, System.IO.Stream output) {
			if (source == null) {
				return;
			}
			if (source.PixelWidth == 0 || source.PixelHeight == 0) {
				return;
			}
			System.Windows.Media.Imaging.WriteableBitmap writeableBitmap = null;
			try {
				// Converting to Bgra32 fixes the byte layout that the unpacking loop below
				// expects. Any exception during the conversion is swallowed, and the method
				// returns with nothing written.
				writeableBitmap = new System.Windows.Media.Imaging.WriteableBitmap(new System.Windows.Media.Imaging.FormatConvertedBitmap(source, System.Windows.Media.PixelFormats.Bgra32, null, 0));
			}
			catch {
				return;
			}
			QWQ encoder = new QWQ(writeableBitmap.PixelWidth, writeableBitmap.PixelHeight);
			int[] pixels = new int[writeableBitmap.PixelWidth * writeableBitmap.PixelHeight];
			// The stride is four bytes per pixel across one row, and the int array holds one
			// packed pixel per element.
			int stride = 4 * writeableBitmap.PixelWidth;
			writeableBitmap.CopyPixels(pixels, stride, 0);
			for (int i = 0; i < pixels.Length; i++) {
				// Pixels are stored row by row: with width 3, index 7 maps to x = 1 and y = 2.
				int x = i % writeableBitmap.PixelWidth;
				int y = i / writeableBitmap.PixelWidth;
				int pixel = pixels[i];
				// On little-endian hardware a Bgra32 pixel reads as an int with alpha in the top
				// byte, then red, green and blue. For example, 0x80FF0010 is passed as red 0xFF,
				// green 0x00, blue 0x10 and alpha 0x80.
				encoder.I(x, y, (byte)((uint)((pixel >> 16) & 0xFF)), (byte)((uint)((pixel >> 8) & 0xFF)), (byte)((uint)(pixel & 0xFF)), (byte)((uint)((pixel >> 24) & 0xFF)));
			}
			// The stream returned by the encoder is read into one buffer from its current position
			// and copied to output in a single write.
			System.IO.Stream stream = encoder.SQ();
			byte[] buffer = new byte[stream.Length];
			stream.Read(buffer, 0, (int)stream.Length);
			output.Write(buffer, 0, buffer.Length);
		}
	}

	/// <summary>
	/// A zero-based column and row pair.
	/// </summary>
	internal struct CellReference {
		private int column;

		private int row;

		public CellReference(int column, int row) {
			this.column = column;
			this.row = row;
		}

		public override string ToString() {
			// The row is printed plus one, so row 0 shows as 1, and the column is converted to
			// letters.
			return string.Format(StringTable.Get(3830), A.CellReference.GetColumnName(this.column), this.row + 1);
		}

		/// <summary>
		/// Packs the column into the high bits and adds the row. This is distinct for non-negative
		/// values below 65536.
		/// </summary>
		public override int GetHashCode() {
			return (this.column << 16) + this.row;
		}

		public override bool Equals(object obj) {
			if (!(obj is A.CellReference)) {
				return false;
			}
			A.CellReference other = (A.CellReference)obj;
			if (this.row == other.row) {
				return this.column == other.column;
			}
			return false;
		}

		public static bool operator !=(CellReference left, CellReference right) {
			return !(left == right);
		}

		/// <summary>
		/// object.Equals boxes both values and calls the Equals override above.
		/// </summary>
		public static bool operator ==(CellReference left, CellReference right) {
			return object.Equals(left, right);
		}

		/// <summary>
		/// Turns a zero-based column into letters in bijective base 26: 0 gives "A", 25 gives "Z"
		/// and 26 gives "AA". The logarithm gives a first estimate of the highest letter position.
		/// When that estimate is too high, the number &gt; offset test skips it. For example,
		/// column 25 has number 26 and an estimate of 1. The offset for 1 is 26, so that position
		/// is skipped and only "Z" is produced.
		/// </summary>
		private static string GetColumnName(int column) {
			string text = "";
			int number = column + 1;
			int digit = System.Convert.ToInt32(System.Math.Log(System.Convert.ToDouble(25 * (System.Convert.ToDouble(number) + 1.0))) / System.Math.Log(26.0)) - 1;
			while (digit >= 0) {
				// The offset is 26 + … + 26^digit, the count of names with at most digit letters.
				// It is 0 for digit 0 and 26 for digit 1.
				long offset = System.Convert.ToInt64(System.Math.Pow(26.0, digit + 1) - 1.0) / 25 - 1;
				if (number > offset) {
					// Takes the base-26 digit of number - offset - 1 at this position and maps
					// 0–25 to 'A'–'Z'. For column 26 (number 27): at digit 1, (27-26-1)/26 = 0
					// gives 'A'; at digit 0, 26 % 26 = 0 gives 'A'. The result is "AA".
					text += ((char)((long)((number - offset - 1) / (long)System.Convert.ToInt32(System.Math.Pow(26.0, digit)) % 26 + 65))).ToString();
				}
				digit--;
			}
			// Column -1 gives number 0, which writes no letter and returns the empty string.
			return text;
		}

		public int Column {
			get {
				return this.column;
			}
		}

		public int Row {
			get {
				return this.row;
			}
		}
	}
}
