using System;
using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Border line styles. Hairline serializes as "hair", so the member name differs from the
	/// stored token; go by the attribute.
	/// </summary>
	public enum LineStyle
	{
		[FieldNameAttribute("none")]
		None = 0,

		[FieldNameAttribute("dashDot")]
		DashDot = 1,

		[FieldNameAttribute("dashDotDot")]
		DashDotDot = 2,

		[FieldNameAttribute("dashed")]
		Dashed = 3,

		[FieldNameAttribute("dotted")]
		Dotted = 4,

		[FieldNameAttribute("double")]
		Double = 5,

		[FieldNameAttribute("hair")]
		Hairline = 6,

		[FieldNameAttribute("medium")]
		Medium = 7,

		[FieldNameAttribute("mediumDashDot")]
		MediumDashDot = 8,

		[FieldNameAttribute("mediumDashDotDot")]
		MediumDashDotDot = 9,

		[FieldNameAttribute("mediumDashed")]
		MediumDashed = 10,

		[FieldNameAttribute("slantDashDot")]
		SlantDashDot = 11,

		[FieldNameAttribute("thick")]
		Thick = 12,

		[FieldNameAttribute("thin")]
		Thin = 13
	}
}
