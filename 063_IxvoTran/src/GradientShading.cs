/*
 * Emits the PDF shading dictionary that a BrushPattern references for gradient fills: radial when
 * the path is radial, axial otherwise. It reads its colors and axis from the PathGraphic two
 * levels up, which is the pattern's owner. It also creates and registers a ColorSampledFunction
 * for the color ramp, and converts the axis to page coordinates once at construction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Pdf;
using IxvoTran.Common;

class GradientShading : PdfObject
{
	public readonly ColorSampledFunction Function;
	public readonly System.Drawing.Color[] Colors;
	public readonly System.Drawing.PointF[] Points;

	private System.Drawing.PointF[] points;
	private float radius;

	/// <summary>
	/// Chains to the one-argument constructor, then replaces the colors and axis. The radius keeps
	/// the value computed from the path graphic's own gradient end.
	/// </summary>
	public GradientShading(PdfObject parent, System.Drawing.Color[] colors, System.Drawing.PointF[] axis)
		:this(parent)
	{
		this.Colors = colors;
		this.Points = axis;
		this.points = PdfGlobals.TransformPoints(new System.Drawing.PointF[]{ Points[0],Points[1]});
	}

	public GradientShading(PdfObject parent) 
		:base(PdfObjectTypeEnum.Shading, parent.Page)
	{
		if ( parent == null )
		{
			throw new ArgumentException("PdfShading requires valid owner!");
		}

		source = parent;

		Function = new ColorSampledFunction(this);
		source.source.Page.AddObject(Function);

		Colors = ((source.source) as PathGraphic).GradientColors;
		Points = new System.Drawing.PointF[] { ((source.source) as PathGraphic).GradientStart, ((source.source) as PathGraphic).GradientEnd };

		this.points = PdfGlobals.TransformPoints(new System.Drawing.PointF[]{ Points[0],Points[1]});	
		// The radius is the transformed length of a horizontal offset equal to the gradient end's
		// Y. For radial brushes, PathGraphic sets that Y to the larger side of the path bounds.
		System.Drawing.PointF[] r = PdfGlobals.TransformPoints(new System.Drawing.PointF[]{ Points[0], new System.Drawing.PointF(Points[0].X + Points[1].Y, Points[0].Y) });
		radius = (float)Math.Sqrt((r[1].X - r[0].X) * (r[1].X - r[0].X) + (r[1].Y - r[0].Y) * (r[1].Y - r[0].Y));
	}

	public override byte[] GetContent()
	{
		string coords = string.Empty;

		if ((source.source as PathGraphic).IsRadial)
		{
			// Both circles share the start point, with inner radius 0 and the stored radius as the
			// outer one.
			coords = string.Format((IFormatProvider)PdfGlobals.Graphics, "{0} {1} {2} {3} {4} {5}", this.points[0].X, this.points[0].Y,
							0, this.points[0].X, this.points[0].Y, radius);

			return PdfHelper.ToBytes(new object[] { string.Format(PdfGlobals.RadialShadingFormat, "/Radial", coords, this.Function.ID) });
		}
		else
		{
			coords = string.Format((IFormatProvider)PdfGlobals.Graphics, "{0} {1} {2} {3}",
				this.points[0].X, this.points[0].Y, this.points[1].X, this.points[1].Y);

			return PdfHelper.ToBytes(new object[] { string.Format(PdfGlobals.AxialShadingFormat, "/Axial", coords, this.Function.ID) });
		}
	}
}
