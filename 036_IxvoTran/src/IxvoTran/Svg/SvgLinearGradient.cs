using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// A linear gradient from (X1, Y1) to (X2, Y2).
	/// </summary>
	public class SvgLinearGradient : SvgGradient
	{
		public SvgLinearGradient(Svg parent)
			: base(parent)
		{
		}

		public override bool LoadFromXml(XmlElement xmlElement)
		{
			X1 = SvgHelper.GetNumber(xmlElement.GetAttribute("x1"), 0);
			Y1 = SvgHelper.GetNumber(xmlElement.GetAttribute("y1"), 0);
			X2 = SvgHelper.GetNumber(xmlElement.GetAttribute("x2"), 1);
			Y2 = SvgHelper.GetNumber(xmlElement.GetAttribute("y2"), 0);
			return base.LoadFromXml(xmlElement);
		}

		public double X1 { get; set; }

		public double Y1 { get; set; }

		public double X2 { get; set; }

		public double Y2 { get; set; }
	}
}
