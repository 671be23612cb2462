namespace IxvoTran.Swf;

/// <summary>
///    The kinds of tagged objects in a movie.
/// </summary>
/// <remarks>
///    Objects are written sorted by this value, so the order below is the file order: fonts and
///    bitmaps come before the shapes and texts that use them, and placements come last.
/// </remarks>
internal enum SwfObjectTypeEnum
{
	/// <summary>A font definition (DefineFont2).</summary>
	Font,
	/// <summary>A bitmap with alpha (DefineBitsJPEG3).</summary>
	Bitmap,
	/// <summary>A shape (DefineShape3).</summary>
	Shape,
	/// <summary>Static text (DefineText).</summary>
	Static,
	/// <summary>A text field bound to a variable (DefineEditText).</summary>
	Morph,
	/// <summary>A placement on the display list (PlaceObject2).</summary>
	Place
}
