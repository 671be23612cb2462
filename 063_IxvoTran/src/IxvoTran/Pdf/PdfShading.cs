/*
 * Shading dictionary for a gradient whose parent is a PdfPattern, whose own parent is the PdfPath.
 * The constructor creates a PdfFunction and adds it to the page, then takes the colours and
 * gradient endpoints from the path. It transforms the start, the end, and a point one radius to
 * the right of the start through Globals.TransformPolygon. GetContent emits either radial (type 3)
 * or axial (type 2) coordinates that reference the function's ID.
 */
using System;
using System.Drawing;

namespace IxvoTran.Pdf
{
	internal class PdfShading : PdfObject {
		public readonly PdfFunction Function;
		public readonly Color[] ShadingColors;
		public readonly PointF[] ShadingPostions;

		public PdfShading(PdfObject _parent, Color[] colors, PointF[] positions)
			: this(_parent) {
			// These assignments replace the values set by the chained constructor, and ptso is
			// recomputed from the given positions. The radius still comes from the path's
			// GradientPtEnd.Y.
			ShadingColors = colors;
			ShadingPostions = positions;
			ptso = Globals.TransformPolygon(new PointF[] { ShadingPostions[0], ShadingPostions[1], new PointF(ShadingPostions[0].X + (Parent.Parent as PdfPath).GradientPtEnd.Y, ShadingPostions[0].Y) });
		}

		public PdfShading(PdfObject _parent)
			: base(PdfObjectTypeEnum.Shading, _parent.Page) {
			if (_parent == null)
				throw new ArgumentException("Can't create shading for null parent object");

			Parent = _parent;

			Function = new PdfFunction(this);
			Parent.Parent.Page.AddObject(Function);

			ShadingColors = (Parent.Parent as PdfPath).Colors;
			ShadingPostions = new PointF[] { (Parent.Parent as PdfPath).GradientPtStart, (Parent.Parent as PdfPath).GradientPtEnd };
			// The endpoints, and a point one radial radius from the start, are transformed once here,
			// using the global transform in effect at construction time.
			ptso = Globals.TransformPolygon(new PointF[] { ShadingPostions[0], ShadingPostions[1], new PointF(ShadingPostions[0].X + (Parent.Parent as PdfPath).GradientPtEnd.Y, ShadingPostions[0].Y) });
		}
		PointF[] ptso;
		public override byte[] GetContent() {
			string _coords = string.Empty;
			if ((Parent.Parent as PdfPath).IsRadial) {
				// Radial shading uses concentric circles at the transformed center, from radius 0
				// to GradientPtEnd.Y, transformed with the center.
				_coords = string.Format(Globals.Helper, "[{0:U} {1:U} {2:U} {3:U} {4:U} {5:U}]", ptso[0].X, ptso[0].Y, 0, ptso[0].X, ptso[0].Y, (float)Math.Sqrt((ptso[2].X - ptso[0].X) * (ptso[2].X - ptso[0].X) + (ptso[2].Y - ptso[0].Y) * (ptso[2].Y - ptso[0].Y)));
				return Tools.ComposeBytes(
					string.Format(Globals.ShadingPatternRad,
						"3", _coords, Function.ID
					)
				);
			}
			// Axial coordinates are the transformed start and end points, written as x0 y0 x1 y1.
			_coords = string.Format(Globals.Helper, "[{0:U} {1:U} {2:U} {3:U}]", ptso[0].X, ptso[0].Y, ptso[1].X, ptso[1].Y);
			return Tools.ComposeBytes(
				string.Format(Globals.ShadingPattern,
					"2", _coords, Function.ID
				)
			);
		}
	}
}
