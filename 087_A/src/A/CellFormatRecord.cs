/*
 * Serializes one cell format entry into an XML element that is appended to a caller-supplied
 * parent. Callers set any of the nullable properties and then call Save. Each property left null
 * is omitted, so an untouched record yields an empty element. The short Save overload supplies a
 * default element name and delegates to the longer one. The longer one first calls into the
 * Alignment and ProtectionProperties objects, then adds the id and flag attributes.
 */
using System.Xml.Linq;

/// <exclude/>
namespace A {
internal class CellFormatRecord {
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

	public CellFormatRecord () {}

	/// <summary>
	/// The default element name is formed by adding a StringTable entry to FHY.Main. Call the other
	/// overload with a different XName to reuse the same attribute layout under another element.
	/// </summary>
	internal XElement Save (XElement parent, VHY context) {
		return Save (parent, FHY.Main + StringTable.Get (2670), context);
	}

	/// <summary>
	/// The element is fully built before parent.Add runs, so the parent never holds a half-filled
	/// element. The same element is returned so callers can keep adding to it. Alignment.YY is
	/// called before ProtectionProperties.V, and both receive the new element and the context.
	/// </summary>
	internal XElement Save (XElement parent, XName elementName, VHY context) {
		XElement result = new XElement (elementName);
		if (Alignment != null) {
			XElement child = Alignment.YY (result, context);
		}

		if (ProtectionProperties != null) {
			XElement child = ProtectionProperties.V (result, context);
		}

		// Each nullable id is unwrapped with a cast only after its null check, so a null id adds
		// no attribute instead of throwing. A value of 0 is still written.
		if (NumberFormatId != null)
			result.Add (new XAttribute (StringTable.Get (2675), (int)NumberFormatId));

		if (FontId != null)
			result.Add (new XAttribute (StringTable.Get (2692), (int)FontId));

		if (FillId != null)
			result.Add (new XAttribute (StringTable.Get (2705), (int)FillId));

		if (BorderId != null)
			result.Add (new XAttribute (StringTable.Get (2718), (int)BorderId));

		// FormatId uses StringTable entry 504. CellStyleRecord uses the same entry for its own
		// FormatId attribute.
		if (FormatId != null)
			result.Add (new XAttribute (StringTable.Get (504), (int)FormatId));


		// XAttribute writes bool values as lowercase true or false. False is therefore written
		// explicitly, while null writes nothing.
		if (QuotePrefix != null)
			result.Add (new XAttribute (StringTable.Get (2735), (bool)QuotePrefix));

		if (PivotButton != null)
			result.Add (new XAttribute (StringTable.Get (2758), (bool)PivotButton));

		if (ApplyNumberFormat != null)
			result.Add (new XAttribute (StringTable.Get (2781), (bool)ApplyNumberFormat));

		if (ApplyFont != null)
			result.Add (new XAttribute (StringTable.Get (2816), (bool)ApplyFont));

		if (ApplyFill != null)
			result.Add (new XAttribute (StringTable.Get (2835), (bool)ApplyFill));

		if (ApplyBorder != null)
			result.Add (new XAttribute (StringTable.Get (2854), (bool)ApplyBorder));

		if (ApplyAlignment != null)
			result.Add (new XAttribute (StringTable.Get (2877), (bool)ApplyAlignment));

		if (ApplyProtection != null)
			result.Add (new XAttribute (StringTable.Get (2906), (bool)ApplyProtection));

		parent.Add (result);
		return result;
	}

	public IxvoTran.Excel.Wpf.Alignment Alignment {
		get { return alignment; }
		set { alignment = value; }
	}

	public IxvoTran.Excel.Wpf.ProtectionProperties ProtectionProperties {
		get { return protectionProperties; }
		set { protectionProperties = value; }
	}

	public int? NumberFormatId {
		get { return numberFormatId; }
		set { numberFormatId = value; }
	}

	public int? FontId {
		get { return fontId; }
		set { fontId = value; }
	}

	public int? FillId {
		get { return fillId; }
		set { fillId = value; }
	}

	public int? BorderId {
		get { return borderId; }
		set { borderId = value; }
	}

	public int? FormatId {
		get { return formatId; }
		set { formatId = value; }
	}

	public bool? QuotePrefix {
		get { return quotePrefix; }
		set { quotePrefix = value; }
	}

	public bool? PivotButton {
		get { return pivotButton; }
		set { pivotButton = value; }
	}

	public bool? ApplyNumberFormat {
		get { return applyNumberFormat; }
		set { applyNumberFormat = value; }
	}

	public bool? ApplyFont {
		get { return applyFont; }
		set { applyFont = value; }
	}

	public bool? ApplyFill {
		get { return applyFill; }
		set { applyFill = value; }
	}

	public bool? ApplyBorder {
		get { return applyBorder; }
		set { applyBorder = value; }
	}

	public bool? ApplyAlignment {
		get { return applyAlignment; }
		set { applyAlignment = value; }
	}

	public bool? ApplyProtection {
		get { return applyProtection; }
		set { applyProtection = value; }
	}
}
}
