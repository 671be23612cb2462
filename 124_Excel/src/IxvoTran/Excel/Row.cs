/*
 * Represents one sheet row by zero-based index with an optional custom height, and writes it as a
 * row element appended to the sheet data.
 */
namespace IxvoTran.Excel
{
	public sealed class Row
	{
		public int Index
		{
			get { return index; }
			private set { index = value; }
		}
		private int index;

		public double? Height
		{
			get { return height; }
			set { height = value; }
		}
		private double? height;

		public bool? PageBreakAfter
		{
			get { return pageBreakAfter; }
			set { pageBreakAfter = value; }
		}
		private bool? pageBreakAfter;

		private Worksheet sheet;

		internal Row(Worksheet sheet, int index)
		{
			this.sheet = sheet;
			this.Index = index;
		}

		internal System.Xml.Linq.XElement ToXml(System.Xml.Linq.XElement sheetData, SerializationContext xmlns)
		{
			return ToXml(sheetData, XmlNamespaces.Main + "row", xmlns);
		}

		internal System.Xml.Linq.XElement ToXml(System.Xml.Linq.XElement sheetData, System.Xml.Linq.XName localName, SerializationContext xmlns)
		{
			System.Xml.Linq.XElement e = new System.Xml.Linq.XElement(localName);

			// The r attribute is one-based, so Index 0 is written as 1.
			e.Add(new System.Xml.Linq.XAttribute("r", Index + 1));

			// A set height is written as ht together with customHeight 1; without a height, both
			// are omitted.
			if (Height != null)
			{
				double height = (double)Height;
				e.Add(new System.Xml.Linq.XAttribute("ht", height));
				e.Add(new System.Xml.Linq.XAttribute("customHeight", 1));
			}

			sheetData.Add(e);

			return e;
		}
	}
}
