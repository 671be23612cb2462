/*
 * Holds the optional formatting of a text run and writes it as an XML element in the main
 * namespace. Each setting is nullable, and SerializeAs writes a child element only for settings
 * that have a value, so an object with nothing set produces an empty element. Equals compares all
 * fifteen settings, and GetHashCode mixes the same fifteen into one number.
 */
using System;
using System.Xml.Linq;

namespace IxvoTran.Excel
{
	/// <summary>
	/// Specifies properties and appearance of a run
	/// </summary>
	public class RunProperties
	{
		/// <summary>
		/// Each field stays null until it is set; null means the setting is left out of the
		/// serialized element rather than written as false or zero.
		/// </summary>
		string font;
		int? characterSet;
		int? fontFamily;
		bool? bold;
		bool? italic;
		bool? strikeThrough;
		bool? outline;
		bool? shadow;
		bool? condense;
		bool? extend;
		IxvoTran.Excel.Color color;
		double? fontSize;
		bool? underline;
		IxvoTran.Excel.VerticalRunAlignment? verticalAlignment;
		IxvoTran.Excel.FontScheme? scheme;

		public RunProperties()
		{
		}

		/// <summary>
		/// The settings are combined with XOR, and the boolean and enum hashes are shifted by
		/// different amounts (&lt;&lt; binds tighter than ^). With only Bold set to true the result
		/// gets 1 &lt;&lt; 1 = 2, and with only Italic true it gets 1 &lt;&lt; 2 = 4, so the two do
		/// not produce the same value. A null or empty Font counts as 1, a null Color as -1, and an
		/// unset nullable value hashes to 0.
		/// </summary>
		public override int GetHashCode() =>
			(String.IsNullOrEmpty(Font) ? 1 : Font.GetHashCode()) ^
			CharacterSet.GetHashCode() ^
			FontFamily.GetHashCode() ^
			Bold.GetHashCode() << 1 ^
			Italic.GetHashCode() << 2 ^
			StrikeThrough.GetHashCode() << 3 ^
			Outline.GetHashCode() << 4 ^
			Shadow.GetHashCode() << 5 ^
			Condense.GetHashCode() << 6 ^
			Extend.GetHashCode() << 7 ^
			(Color == null ? -1 : Color.GetHashCode()) ^
			FontSize.GetHashCode() ^
			Underline.GetHashCode() << 8 ^
			VerticalAlignment.GetHashCode() << 9 ^
			Scheme.GetHashCode() << 10;

		public override bool Equals(object obj)
		{
			// Any object that is not a RunProperties, including null, is never equal.
			if (!(obj is RunProperties r))
				return false;

			return
				Font == r.Font &&
				CharacterSet == r.CharacterSet &&
				FontFamily == r.FontFamily &&
				Bold == r.Bold &&
				Italic == r.Italic &&
				StrikeThrough == r.StrikeThrough &&
				Outline == r.Outline &&
				Shadow == r.Shadow &&
				Condense == r.Condense &&
				Extend == r.Extend &&
				Color == r.Color &&
				FontSize == r.FontSize &&
				Underline == r.Underline &&
				VerticalAlignment == r.VerticalAlignment &&
				Scheme == r.Scheme;
		}

		internal XElement Serialize(XElement parent, SerializationContext context)
		{
			return SerializeAs(parent, XmlNamespaces.Main + "rPr", context);
		}

		/// <summary>
		/// Builds the element under the given name, so the same settings can be written as rPr or
		/// as another element name. It then appends the element to parent and returns it.
		/// </summary>
		internal XElement SerializeAs(XElement parent, XName name, SerializationContext context)
		{
			var propsElement = new XElement(name);

			// Children are added in this fixed order. Each boolean is written through XAttribute,
			// which gives the text true or false.
			if (Font != null)
				propsElement.Add(new XElement(XmlNamespaces.Main + "rFont", new XAttribute("val", Font)));

			if (CharacterSet.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "charset", new XAttribute("val", CharacterSet.Value)));

			if (FontFamily.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "family", new XAttribute("val", FontFamily.Value)));

			if (Bold.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "b", new XAttribute("val", Bold.Value)));

			if (Italic.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "i", new XAttribute("val", Italic.Value)));

			if (StrikeThrough.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "strike", new XAttribute("val", StrikeThrough.Value)));

			if (Outline.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "outline", new XAttribute("val", Outline.Value)));

			if (Shadow.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "shadow", new XAttribute("val", Shadow.Value)));

			if (Condense.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "condense", new XAttribute("val", Condense.Value)));

			if (Extend.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "extend", new XAttribute("val", Extend.Value)));

			// Color writes its own child element into propsElement, using the context.
			if (Color != null)
				Color.WriteXml(propsElement, context);

			// The double is written by XAttribute in invariant form, so 11.5 becomes "11.5"
			// whatever the current culture.
			if (FontSize.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "sz", new XAttribute("val", this.FontSize.Value)));

			// Underline is reduced to two values: true is written as single and false as none.
			if (Underline.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "u", new XAttribute("val", Underline.Value ? "single" : "none")));

			// Enum values are written as the name ExcelHelpers returns for the field, not as the
			// number.
			if (VerticalAlignment.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "vertAlign",
					new XAttribute("val", ExcelHelpers.GetFieldAttributeName(typeof(VerticalRunAlignment), VerticalAlignment.Value))));

			if (Scheme.HasValue)
				propsElement.Add(new XElement(XmlNamespaces.Main + "scheme",
					new XAttribute("val", ExcelHelpers.GetFieldAttributeName(typeof(FontScheme), Scheme.Value))));

			parent.Add(propsElement);
			return propsElement;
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

		public IxvoTran.Excel.Color Color
		{
			get { return color; }
			set { color = value; }
		}

		public double? FontSize
		{
			get { return fontSize; }
			set { fontSize = value; }
		}

		public bool? Underline
		{
			get { return underline; }
			set { underline = value; }
		}

		public IxvoTran.Excel.VerticalRunAlignment? VerticalAlignment
		{
			get { return verticalAlignment; }
			set { verticalAlignment = value; }
		}

		public IxvoTran.Excel.FontScheme? Scheme
		{
			get { return scheme; }
			set { scheme = value; }
		}
	}
} // IxvoTran.Excel
