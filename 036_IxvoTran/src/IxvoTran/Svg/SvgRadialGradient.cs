using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// A radial gradient around (CX, CY) with radius R, each either in user units or a percentage
	/// (50% when absent).
	/// </summary>
	public class SvgRadialGradient : SvgGradient
	{
		private string cx;
		private string cy;
		private string r;

		public SvgRadialGradient(Svg parent)
			: base(parent)
		{
		}

		public override bool LoadFromXml(XmlElement xmlElement)
		{
			cx = xmlElement.GetAttribute("cx") == string.Empty ? "50%" : xmlElement.GetAttribute("cx");
			cy = xmlElement.GetAttribute("cy") == string.Empty ? "50%" : xmlElement.GetAttribute("cy");
			r = xmlElement.GetAttribute("r") == string.Empty ? "50%" : xmlElement.GetAttribute("r");
			CX = SvgHelper.GetDouble(cx);
			CY = SvgHelper.GetDouble(cy);
			R = SvgHelper.GetDouble(r);
			FX = xmlElement.GetAttribute("fx") == string.Empty ? CX : SvgHelper.GetDouble(xmlElement.GetAttribute("fx"));
			FY = xmlElement.GetAttribute("fy") == string.Empty ? CY : SvgHelper.GetDouble(xmlElement.GetAttribute("fy"));
			this.Path = new PathGeometry();
			return base.LoadFromXml(xmlElement);
		}

		public bool IsCxPercent()
		{
			return cx != null && cx.Trim().EndsWith("%");
		}

		public bool IsCyPercent()
		{
			return cy != null && cy.Trim().EndsWith("%");
		}

		public bool IsRPercent()
		{
			return r != null && r.Trim().EndsWith("%");
		}

		public double CX { get; set; }

		public double CY { get; set; }

		public double R { get; set; }

		public double FX { get; set; }

		public double FY { get; set; }
	}
}
