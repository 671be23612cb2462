namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies how an image is aligned within a shape.
	/// </summary>
	/// <remarks>
	/// <para>If an image does not fit the element's region, it's clipped regardless of the shape.</para>
	/// <para><img alt="ImageAlignmentSmall.png" src="ImageAlignmentSmall.png"/></para>
	/// </remarks>
	public enum ImageAlignment
	{
		/// <summary>The alignment is defined by the containing element or if this is unspecified as well,
		/// the image is centered within the element.</summary>
		Unspecified = -1,
		
		/// <summary>The image is centered horizontally and vertically within the element's region.</summary>
		Center,
		
		/// <summary>The image is stretched so that it fits within the element's region completely. Its
		/// aspect ratio is preserved.</summary>
		Fit,

		/// <summary>The image is stretched so that it fits within the element's region completely. 
		/// Its aspect ratio may not be preserved.</summary>
		Stretch,

		/// <summary>The image is tiled to cover the element's region. The two dimentions of each tile are
		/// the image's width and height in device-independent pixels.</summary>
		Tile,

		/// <summary>The image is aligned with the upper left corner of a shape.</summary>
		TopLeft,
		/// <summary>The image is aligned with the bottom left corner of a shape.</summary>
		BottomLeft,
		/// <summary>The image is aligned with the upper right corner of a shape.</summary>
		TopRight,
		/// <summary>The image is aligned with the bottom right corner of a shape.</summary>
		BottomRight,
		/// <summary>The image is centered on the shape's top border.</summary>
		TopCenter,
		/// <summary>The image is centered on the shape's bottom border.</summary>
		BottomCenter,
		/// <summary>The image is centered on the shape's left border.</summary>
		MiddleLeft,
		/// <summary>The image is centered on the shape's right border.</summary>
		MiddleRight,

		/// <summary>The image is stretched so that it fits the shape's height, keeping its aspect ratio,
		/// and is aligned to the left.</summary>
		FitLeft,

		/// <summary>The image is stretched so that it fits the shape's width, keeping its aspect ratio,
		/// and is aligned to the top.</summary>
		FitTop,

		/// <summary>The image is stretched so that it fits the shape's height, keeping its aspect ratio,
		/// and is aligned to the right.</summary>
		FitRight,

		/// <summary>The image is stretched so that it fits the shape's width, keeping its aspect ratio,
		/// and is aligned to the bottom.</summary>
		FitBottom,
	}
}
