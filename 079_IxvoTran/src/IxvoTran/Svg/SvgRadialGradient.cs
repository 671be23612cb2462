/*
 * Loads a radial gradient. It reads the centre, radius and focal point, then runs the shared
 * SvgGradient loader for stops, href and transforms. FocalPoint is a plain property that this
 * loading never sets.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace IxvoTran.Svg
{
    /// <summary>
	/// the <code>radialGradient</code> element allows smooth color transitions  
	/// from  within a sphere
	/// </summary>
	public class SvgRadialGradient : SvgGradient
	{
		private float cx;
		private float cy;
		private float r;
		private float fx;
		private float fy;
		private PointF focalPoint;

		public SvgRadialGradient(Svg parent) : base(parent) { }

		public override bool LoadFromXml(XmlElement xmlElement)
		{
			// A missing cx, cy or r is parsed from the string 50%, the SVG default.
			float x = SvgHelper.ParseLength(xmlElement.GetAttribute("cx") == string.Empty ? "50%" : xmlElement.GetAttribute("cx"));
			float y = SvgHelper.ParseLength(xmlElement.GetAttribute("cy") == string.Empty ? "50%" : xmlElement.GetAttribute("cy"));
			CX = x; CY = y; 
			R = SvgHelper.ParseLength(xmlElement.GetAttribute("r") == string.Empty ? "50%" : xmlElement.GetAttribute("r"));
			// A missing fx or fy falls back to the already-parsed cx or cy, turned back into text
			// and parsed again. So the focus sits at the centre unless it is given.
			FX = SvgHelper.ParseLength(xmlElement.GetAttribute("fx") == string.Empty ? x.ToString() : xmlElement.GetAttribute("fx"));
			FY = SvgHelper.ParseLength(xmlElement.GetAttribute("fy") == string.Empty ? y.ToString() : xmlElement.GetAttribute("fy"));
			GradientUnits = xmlElement.GetAttribute("gradientUnits");
			this.Path = new GraphicsPath();

			return base.LoadFromXml(xmlElement); ;
			
		}

		public float CX
		{
			get => cx;
			set => cx = value;
		}

		public float CY
		{
			get => cy;
			set => cy = value;
		}

		public float R
		{
			get => r;
			set => r = value;
		}
        public float FX
        {
            get => fx;
            set => fx = value;
        }

        public float FY
        {
            get => fy;
            set => fy = value;
        }

        public PointF FocalPoint
        {
            get => focalPoint;
            set => focalPoint = value;
        }
    }
}
