/*
 * Holds optional font formatting for a rich text run, compares and hashes it by value, and writes
 * it as an XML element. Every property is nullable, and a null property is left out of the output.
 * The two-argument ToXml passes the default element name to the three-argument overload. That
 * overload adds one child per set property in a fixed order, lets Color write its own child,
 * attaches the element to the parent and returns it.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Represents rich text formatting properties.
	/// </summary>
	public class RunProperties
	{
		/// <summary>
		/// A null in any of these fields means "not specified"; ToXml skips it.
		/// </summary>
		private string font;
		private int? characterSet;
		private int? fontFamily;
		private bool? bold;
		private bool? italic;
		private bool? strikeThrough;
		private bool? outline;
		private bool? shadow;
		private bool? condense;
		private bool? extend;
		private Color color;
		private double? fontSize;
		private bool? underline;
		private VerticalRunAlignment? verticalAlignment;
		private FontScheme? scheme;

		/// <summary>
		/// Initializes a new instance of the <see cref="RunProperties"/> class.
		/// </summary>
		public RunProperties()
		{
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			// The flags are shifted by different amounts so that different flags do not cancel
			// out. For example, Bold=true alone gives 1<<1 = 2 and Italic=true alone gives 1<<2 =
			// 4. A null or empty Font adds 1 and a null Color adds -1. A null flag and a false
			// flag hash alike, so equal objects still get equal hashes.
			return 
				(string.IsNullOrEmpty(this.Font) ? 1 : this.Font.GetHashCode()) ^
				CharacterSet.GetHashCode() ^
				FontFamily.GetHashCode() ^
				Bold.GetHashCode() << 1 ^
				Italic.GetHashCode() << 2 ^
				StrikeThrough.GetHashCode() << 3 ^
				Outline.GetHashCode() << 4 ^
				Shadow.GetHashCode() << 5 ^
				Condense.GetHashCode() << 6 ^
				Extend.GetHashCode() << 7 ^
				(this.Color == null ? -1 : Color.GetHashCode()) ^
				FontSize.GetHashCode() ^
				Underline.GetHashCode() << 8 ^
				VerticalAlignment.GetHashCode() << 9 ^
				Scheme.GetHashCode() << 10;
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		public override bool Equals(object obj)
		{
			// The "as" cast gives null both for a null argument and for any other type, so both
			// cases return false.
			var other = obj as RunProperties;
			if (other == null)
				return false;

			// Lifted nullable comparisons treat null as equal only to null, so an unset flag
			// differs from one set to false. Font is compared by string value. Color uses its
			// type's != operator, which compares references unless that type overloads it.
			if (this.Font != other.Font ||
				this.CharacterSet != other.CharacterSet ||
				this.FontFamily != other.FontFamily ||
				this.Bold != other.Bold ||
				this.Italic != other.Italic ||
				this.StrikeThrough != other.StrikeThrough ||
				this.Outline != other.Outline ||
				this.Shadow != other.Shadow ||
				this.Condense != other.Condense ||
				this.Extend != other.Extend ||
				this.Color != other.Color ||
				this.FontSize != other.FontSize ||
				this.Underline != other.Underline ||
				this.VerticalAlignment != other.VerticalAlignment ||
				this.Scheme != other.Scheme)
				return false;

			return true;
		}
		internal XElement ToXml(XElement parent, WriteContext state)
		{
			// The default element is rPr in the main namespace.
			return ToXml(parent, XmlNamespaces.Main + "rPr", state);
		}
		internal XElement ToXml(XElement parent,
			XName element, WriteContext state)
		{
			// Children are appended in the order of the checks below, so changing the order of
			// these blocks changes the output.
			var rPr = new XElement(element);

			if (Font != null)
				rPr.Add(new XElement(XmlNamespaces.Main + "rFont",
					new XAttribute("val", Font)));

			if (CharacterSet.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "charset",
					new XAttribute("val", CharacterSet.Value)));

			if (FontFamily.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "family",
					new XAttribute("val", FontFamily.Value)));

			// XAttribute turns a bool into lowercase "true" or "false". The other boolean flags
			// below are written the same way.
			if (Bold.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "b",
					new XAttribute("val", Bold.Value)));

			if (Italic.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "i",
					new XAttribute("val", Italic.Value)));

			if (StrikeThrough.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "strike",
					new XAttribute("val", StrikeThrough.Value)));

			if (Outline.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "outline",
					new XAttribute("val", Outline.Value)));

			if (Shadow.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "shadow",
					new XAttribute("val", Shadow.Value)));

			if (Condense.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "condense",
					new XAttribute("val", Condense.Value)));

			if (Extend.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "extend",
					new XAttribute("val", Extend.Value)));

			// Color adds its own child to rPr here, between extend and sz.
			if (Color != null)
				Color.ToXml(rPr, state);

			// The double is written in invariant form, so 11 becomes "11" and 10.5 becomes "10.5".
			if (FontSize.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "sz",
					new XAttribute("val", FontSize.Value)));

			// Unlike the other flags, Underline becomes a word: true gives "single" and false
			// gives "none".
			if (Underline.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "u",
					new XAttribute("val", Underline.Value ? "single" : "none")));

			// The attribute text comes from EnumConverter.GetElementName, not from the enum's
			// ToString.
			if (VerticalAlignment.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "vertAlign",
					new XAttribute("val",
						EnumConverter.GetElementName(typeof(VerticalRunAlignment),
							VerticalAlignment.Value))));

			if (Scheme.HasValue)
				rPr.Add(new XElement(XmlNamespaces.Main + "scheme",
					new XAttribute("val",
						EnumConverter.GetElementName(typeof(FontScheme),
							Scheme.Value))));

			// The element is added to the parent before it is returned, so callers get an element
			// that is already attached.
			parent.Add(rPr);

			return rPr;
		}
		public string Font
		{
			get { return font; }
			set { font = value; }
		}
		public int? CharacterSet
		{
			get { return characterSet; }
			set { characterSet = value; }
		}
		public int? FontFamily
		{
			get { return fontFamily; }
			set { fontFamily = value; }
		}
		public bool? Bold
		{
			get { return bold; }
			set { bold = value; }
		}
		public bool? Italic
		{
			get { return italic; }
			set { italic = value; }
		}
		public bool? StrikeThrough
		{
			get { return strikeThrough; }
			set { strikeThrough = value; }
		}
		public bool? Outline
		{
			get { return outline; }
			set { outline = value; }
		}
		public bool? Shadow
		{
			get { return shadow; }
			set { shadow = value; }
		}
		public bool? Condense
		{
			get { return condense; }
			set { condense = value; }
		}
		public bool? Extend
		{
			get { return extend; }
			set { extend = value; }
		}
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}
		public double? FontSize
		{
			get
			{ return fontSize; }
			set { fontSize = value; }
		}
		public bool? Underline
		{
			get { return underline; }
			set { underline = value; }
		}
		public VerticalRunAlignment? VerticalAlignment
		{
			get { return verticalAlignment; }
			set { verticalAlignment = value; }
		}
		public FontScheme? Scheme
		{
			get { return scheme; }
			set { scheme = value; }
		}
	}
}
