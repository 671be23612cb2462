using System;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies how the image of a scheduling style is placed in its element (see ImageRenderer):
	/// the side flags anchor it to the sides given (both sides of an axis stretch it along that
	/// axis), no side flag of an axis centers it on that axis, HintExpandToFit scales it to the
	/// element keeping its aspect ratio and HintTile repeats it over the element.
	/// </summary>
	[Flags]
	public enum ImageAlignment
	{
		/// <summary>Taken from the cascaded style; an image with this alignment is not drawn.</summary>
		Unspecified = -1,
		/// <summary>Centered horizontally and vertically.</summary>
		None = 0,
		/// <summary>Centered horizontally and vertically.</summary>
		Center = None,
		Left = 0x1,
		Top = 0x2,
		Right = 0x4,
		Bottom = 0x8,
		HintExpandToFit = 0x10,
		HintTile = 0x20
	}
}
