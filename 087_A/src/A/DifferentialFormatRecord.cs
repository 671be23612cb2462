/*
 * Writes a differential format as an XML element that holds only nested content and no attributes
 * of its own. Each of the six parts is optional. Save calls the non-null ones in a fixed order:
 * Font, NumberFormat, Fill, Alignment, Border, then ProtectionProperties. Each call receives the
 * new element and the context, and the element is then attached to the parent.
 */
using System.Xml.Linq;

/// <exclude/>
namespace A {
internal class DifferentialFormatRecord {
	private IxvoTran.Excel.Wpf.Font font;
	private IxvoTran.Excel.Wpf.NumberFormat numberFormat;
	private IxvoTran.Excel.Wpf.Fill fill;
	private IxvoTran.Excel.Wpf.Alignment alignment;
	private IxvoTran.Excel.Wpf.Border border;
	private IxvoTran.Excel.Wpf.ProtectionProperties protectionProperties;

	public DifferentialFormatRecord () {}

	internal XElement Save (XElement parent, VHY context) {
		return Save (parent, FHY.Main + StringTable.Get (2937), context);
	}

	/// <summary>
	/// When every part is null, an empty element is still added to parent and returned.
	/// </summary>
	internal XElement Save (XElement parent, XName elementName, VHY context) {
		XElement result = new XElement (elementName);
		if (Font != null) {
			Font.BY (result, context);
		}

		if (NumberFormat != null) {
			NumberFormat.V (result, context);
		}

		if (Fill != null) {
			Fill.V (result, context);
		}

		if (Alignment != null) {
			Alignment.YY (result, context);
		}

		if (Border != null) {
			Border.QY (result, context);
		}

		if (ProtectionProperties != null) {
			ProtectionProperties.V (result, context);
		}

		parent.Add (result);
		return result;
	}

	public IxvoTran.Excel.Wpf.Font Font {
		get { return font; }
		set { font = value; }
	}

	public IxvoTran.Excel.Wpf.NumberFormat NumberFormat {
		get { return numberFormat; }
		set { numberFormat = value; }
	}

	public IxvoTran.Excel.Wpf.Fill Fill {
		get { return fill; }
		set { fill = value; }
	}

	public IxvoTran.Excel.Wpf.Alignment Alignment {
		get { return alignment; }
		set { alignment = value; }
	}

	public IxvoTran.Excel.Wpf.Border Border {
		get { return border; }
		set { border = value; }
	}

	public IxvoTran.Excel.Wpf.ProtectionProperties ProtectionProperties {
		get { return protectionProperties; }
		set { protectionProperties = value; }
	}
}
}
