using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Svg
{
	/// <summary>
	/// The common part of linear and radial gradients: the stops (offsets and colours with their
	/// opacity), the spread method and the units.
	/// </summary>
	public class SvgGradient : SvgElement
	{
		public SvgGradient(Svg parent)
			: base(parent)
		{
		}

		public override bool LoadFromXml(XmlElement xmlElement)
		{
			Id = xmlElement.GetAttribute("id");
			XLink = xmlElement.HasAttribute("xlink:href") ? xmlElement.GetAttribute("xlink:href") : xmlElement.GetAttribute("href");
			SpreadMethod = xmlElement.GetAttribute("spreadMethod") != String.Empty ? xmlElement.GetAttribute("spreadMethod") : "pad";
			GradientUnits = xmlElement.GetAttribute("gradientUnits") != String.Empty ? xmlElement.GetAttribute("gradientUnits") : "objectBoundingBox";

			List<float> offsets = new List<float>();
			List<Color> colors = new List<Color>();
			List<float> opacities = new List<float>();
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				XmlElement stop = node as XmlElement;
				if (stop == null || stop.LocalName != "stop")
					continue;

				SvgGradientStop gradientStop = new SvgGradientStop(this.Parent);
				gradientStop.LoadFromXml(stop);

				// A stop at the offset of the previous one moves that one a little back, or, at 0,
				// replaces it.
				if (offsets.Count > 0 && gradientStop.Offset == offsets[offsets.Count - 1])
				{
					if (gradientStop.Offset != 0)
					{
						offsets[offsets.Count - 1] -= 0.00001f;
					}
					else
					{
						offsets.RemoveAt(offsets.Count - 1);
						colors.RemoveAt(colors.Count - 1);
						opacities.RemoveAt(opacities.Count - 1);
					}
				}

				Color color = gradientStop.StopColor;
				opacities.Add(gradientStop.StopOpacity);
				offsets.Add(gradientStop.Offset);
				colors.Add(Color.FromArgb((byte)Math.Floor(gradientStop.StopOpacity * 255), color.R, color.G, color.B));
			}

			GradientOffsets = offsets.ToArray();
			GradientColors = colors.ToArray();
			StopOpacity = opacities.ToArray();

			// The stops always span the whole gradient, from 0 to 1.
			if (GradientOffsets.Length != 0)
			{
				GradientOffsets[0] = 0;
				GradientOffsets[GradientOffsets.Length - 1] = 1;
			}

			this.Visible = false;
			new SvgTransformHandler(this).ParseTransformCommands(xmlElement.GetAttribute("style"));
			return this.CopyFromXLink();
		}

		/// <summary>
		/// A gradient that refers to another takes its stops, and its transform when it has none.
		/// </summary>
		public bool CopyFromXLink()
		{
			if (XLink == "")
				return true;

			SvgGradient linked = Parent.GetElementById(XLink.Remove(0, 1)) as SvgGradient;
			if (linked == null)
				return false;

			GradientOffsets = linked.GradientOffsets;
			GradientColors = linked.GradientColors;
			StopOpacity = linked.StopOpacity;
			if (TransformCommands.Count == 0)
				TransformCommands.AddRange(linked.TransformCommands);
			return true;
		}

		public float[] GradientOffsets { get; set; }

		public Color[] GradientColors { get; set; }

		public float[] StopOpacity { get; set; }

		public string SpreadMethod { get; set; }

		public string XLink { get; set; }

		public string GradientUnits { get; set; }
	}
}
