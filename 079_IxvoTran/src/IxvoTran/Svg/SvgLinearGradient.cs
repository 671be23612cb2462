/*
 * Loads a linear gradient. It reads the vector endpoints x1, y1, x2 and y2, then hands the element
 * to SvgGradient.LoadFromXml for stops, href and transforms.
 */
using System.Xml;

namespace IxvoTran.Svg
{
    /// <summary> 
	/// the <code>linearGradient</code> gradient element allows smooth color transitions  
	/// along a vector.
	/// </summary> 
	public class SvgLinearGradient : SvgGradient
	{
		private float x1;
		private float y1;
		private float x2;
		private float y2;

		public SvgLinearGradient(Svg parent) : base(parent) { }

		public override bool LoadFromXml(XmlElement xmlElement)
		{
			// Missing endpoints default to (0,0) and (1,0), a left-to-right vector across the unit
			// box.
			X1 = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("x1"), 0);
			Y1 = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("y1"), 0);
			X2 = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("x2"), 1);
			Y2 = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("y2"), 0);

			return base.LoadFromXml(xmlElement); ;
		}

		public float X1
		{
			get => x1;
			set => x1 = value;
		}

		public float Y1
		{
			get => y1;
			set => y1 = value;
		}

		public float X2
		{
			get => x2;
			set => x2 = value;
		}

		public float Y2
		{
			get => y2;
			set => y2 = value;
		}
	}
}
