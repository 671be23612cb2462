using System;
using System.Drawing;

namespace IxvoTran.Pdf
{
	/// <summary>
	/// Sampled function (type 0) of a gradient shading: one RGB sample for each gradient color,
	/// spread evenly over the domain 0..1. The colors are those of the path that owns the
	/// shading's pattern.
	/// </summary>
	internal class PdfFunction : PdfObject
	{
		public readonly Color[] Colors;

		public PdfFunction(PdfShading shading)
			: base(PdfObjectTypeEnum.SampledFunction, shading.Page)
		{
			Parent = shading;
			Colors = (shading.Parent.Parent as PdfPath).Colors;
		}

		public override byte[] GetContent()
		{
			Color[] colors = (Colors == null || Colors.Length == 0) ? new Color[] { Color.Black, Color.Black } : Colors;
			if (colors.Length == 1)
				colors = new Color[] { colors[0], colors[0] };

			byte[] samples = new byte[colors.Length * 3];
			for (int i = 0; i < colors.Length; i++)
			{
				samples[i * 3] = colors[i].R;
				samples[i * 3 + 1] = colors[i].G;
				samples[i * 3 + 2] = colors[i].B;
			}

			return Tools.ComposeBytes(
				string.Format(Globals.SampledFunctionPattern, colors.Length, samples.Length, "[0 1 0 1 0 1]"),
				samples,
				Globals.StmFooterPattern);
		}
	}
}
