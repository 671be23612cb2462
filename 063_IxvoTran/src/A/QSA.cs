using System;
using System.Drawing;
using IxvoTran.Pdf;

namespace A
{
	/// <summary>
	/// Shading object built from the gradient pattern's colors and start and end points, with its
	/// color function kept as a separate page object.
	/// </summary>
	internal class QSA : ZIA
	{
		public readonly IIA JG;
		private PointF[] transformedPoints;
		public readonly Color[] IG;
		public readonly PointF[] SG;

		public QSA(ZIA pattern, Color[] colors, PointF[] points)
			: this(pattern)
		{
			this.IG = colors;
			this.SG = points;
			this.transformedPoints = QIA.TX(new PointF[2] { SG[0], SG[1] });
		}

		/// <summary>
		/// Initializes a new instance of PdfLinearGradientAndRadialShading class with a given pdf pattern.
		/// </summary>
		/// <param name="pattern">PdfPattern instance, which represents source for the shading object</param>
		public QSA(ZIA pattern)
			: base(PdfObjectTypeEnum.Shading, pattern.Page)
		{
			if (pattern == null)
				throw new ArgumentException(QHA.U(16687));

			this.J = pattern;

			// The function object is registered with the page before CG runs, so its ID is valid
			// when CG refers to it.
			JG = new IIA(this);
			int idx = J.J.Page.PO(JG);

			IG = (this.J.J as MIA).VX;
			SG = new PointF[] { (this.J.J as MIA).YX, (this.J.J as MIA).NX };

			// Only the start and end points are mapped into page coordinates; they are stored
			// once, so later changes to the brush are not reflected.
			this.transformedPoints = QIA.TX(new PointF[2] { SG[0], SG[1] });
		}

		/// <summary>
		/// Gets the bytes of the shading dictionary.
		/// </summary>
		/// <returns>Returns a byte array representing the shading</returns>
		public override byte[] CG()
		{
			string coords = string.Empty;
			if ((J.J as MIA).IsRadial)
			{
				// A radial shading starts at radius 0 and ends with the same center; the end
				// radius is taken from the untransformed Y of the end point.
				coords = string.Format(QIA.LZ, QHA.U(16612), transformedPoints[0].X, transformedPoints[0].Y, 0, transformedPoints[0].X, transformedPoints[0].Y, (J.J as MIA).NX.Y);
				return WSA.AZ(string.Format(QIA.YA, QHA.U(8514), coords, JG.ID));
			}
			else
			{
				// A linear shading runs along the axis between the two transformed points.
				coords = string.Format(QIA.LZ, QHA.U(2224), transformedPoints[0].X, transformedPoints[0].Y, transformedPoints[1].X, transformedPoints[1].Y);
				return WSA.AZ(string.Format(QIA.HA, QHA.U(8615), coords, JG.ID));
			}
		}
	}
}
