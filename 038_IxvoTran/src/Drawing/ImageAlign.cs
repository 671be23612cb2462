namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies how an image is placed in a rectangle.
	/// </summary>
	public enum ImageAlign
	{
		/// <summary>The image keeps its size and is centered.</summary>
		Center,
		/// <summary>The image is scaled to fit, keeping its aspect ratio, and centered.</summary>
		Fit,
		/// <summary>The image is stretched over the whole rectangle.</summary>
		Stretch,
		/// <summary>The image is repeated over the rectangle.</summary>
		Tile,
		/// <summary>The image keeps its size at the top left corner.</summary>
		TopLeft,
		/// <summary>The image keeps its size at the bottom left corner.</summary>
		BottomLeft,
		/// <summary>The image keeps its size at the top right corner.</summary>
		TopRight,
		/// <summary>The image keeps its size at the bottom right corner.</summary>
		BottomRight,
		/// <summary>The image keeps its size at the middle of the top side.</summary>
		TopCenter,
		/// <summary>The image keeps its size at the middle of the bottom side.</summary>
		BottomCenter,
		/// <summary>The image keeps its size at the middle of the left side.</summary>
		MiddleLeft,
		/// <summary>The image keeps its size at the middle of the right side.</summary>
		MiddleRight,
		/// <summary>The image is scaled to fit and placed at the left side.</summary>
		FitLeft,
		/// <summary>The image is scaled to fit and placed at the top side.</summary>
		FitTop,
		/// <summary>The image is scaled to fit and placed at the right side.</summary>
		FitRight,
		/// <summary>The image is scaled to fit and placed at the bottom side.</summary>
		FitBottom
	}
}
