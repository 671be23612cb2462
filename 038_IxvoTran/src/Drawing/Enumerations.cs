using System;

namespace IxvoTran.Drawing
{
   /// <summary>
   /// Specifies the visibility of an object.
   /// </summary>
   public enum Visibility
   {
		/// <summary>
		/// Hidden and Collapsed are separate values; code that reads this enum decides how each one
		/// differs.
		/// </summary>
		Visible,
		Hidden,
		Collapsed
   }

   /// <summary>
   /// Specifies the orientation of a visual element. 
   /// </summary>
   public enum Orientation
   {
      /// <summary>
	  /// The element is positioned horizontally. 
	  /// </summary>
	  Horizontal,
      /// <summary>
	  /// The element is positioned vertically.
	  /// </summary>
	  Vertical,
   }

   /// <summary>
   /// Specifies an expand mode.
   /// </summary>
   public enum ExpandMode
   {
      /// <summary>
      /// The explicit values 0 and 1 keep the numbers stable if members are reordered.
      /// </summary>
      Single = 0,
      Multiple = 1
   }

   /// <summary>
   /// Specifies the type of Graphics that is created and used.
   /// </summary>
   public enum GraphicsType
   {
		/// <summary>
		/// Generic GDI+ object type.
		/// </summary>
		Generic,
		/// <summary>
		/// PDF Graphics document type.
		/// </summary>
		PDF
   }

	/// <summary>
	/// Specifies the unit of measure for a given data type.
	/// </summary>
	public enum GraphicsUnit
	{
		/// <summary>
		/// The order sets each member's implicit number, so inserting a member shifts every later
		/// value.
		/// </summary>
		World,
		Display,
		Pixel,
		Point,
		Inch,
		Document,
		Millimeter,
		WpfPoint,
		Percent,
		Centimeter
	}

   #region CursorHint enumeration
   /// <summary>
   /// Cursors are used to inform the user about the
   /// purpose of the objects and points on the diagram surface.
   /// </summary>
   public enum CursorHint
   {
      /// <summary>
      /// Over an object, that can be moved.
      /// </summary>
      Move                    = 0,
      /// <summary>
      /// Over a rotation handle.
      /// </summary>
      Rotate                  = 1,
      /// <summary>
      /// Over a horizontal resize handle.
      /// </summary>
      HorizontalResize        = 2,
      /// <summary>
      /// Over a vertical resize handle.
      /// </summary>
      VerticalResize          = 3,
      /// <summary>
      /// Over a vertical and horizontal resize handle.
      /// </summary>
      DiagonalResize          = 4,
      /// <summary>
      /// Over a counter diagonal resize handle.
      /// </summary>
      CounterDiagonalResize   = 5,
      /// <summary>
      /// Over a diagram node, where a link can be drawn.
      /// </summary>
      DrawLink                = 6,
      /// <summary>
      /// Over a diagram node, where a link can be created and 
      /// no link is about to be drawn.
      /// </summary>
      Pointer                 = 7,
      /// <summary>
      /// Over a diagram node, where a link is currently being drawn
      /// and links can be created according to an external condition.
      /// </summary>
      AllowLink               = 8,
      /// <summary>
      /// Over a diagram node, where a link cannot be created.
      /// </summary>
      DisallowLink            = 9,
      /// <summary>
      /// Over an undefined area.
      /// </summary>
      Disallow                = 10,
      /// <summary>
      /// Do not change the cursor.
      /// </summary>
      DontChange              = 11,
      /// <summary>
      /// Over an editable text area.
      /// </summary>
      EditText                = 12,
      // The pointer cursors that the Blazor dashboard (169) maps to CSS cursor names.
      Hand                    = 13,
      NESW                    = 14,
      NWSE                    = 15,
      NotPermitted            = 16,
      Prohibited              = 17,
      SizeEastWest            = 18,
      SizeNSEW                = 19,
      Default                 = 20,
      Pan                     = 21,
      SizeNorthSouth          = 22,
      Text                    = 23,
   }
   #endregion

   /// <summary>
   /// Specifies font style
   /// </summary>
   [Flags]
   public enum FontStyle
   {
	   /// <summary>
	   /// Normal text
	   /// </summary>
	   Regular = 0,
	   /// <summary>
	   /// Bold text.
	   /// </summary>
	   Bold = 0x1,
	   /// <summary>
	   /// Italic text
	   /// </summary>
	   Italic = 0x2,
	   /// <summary>
	   /// Underlined text
	   /// </summary>
	   Underline = 0x4,
	   /// <summary>
	   /// Strikethrough text
	   /// </summary>
	   Strikeout = 0x8
   }

   /// <summary>
   /// Specifies how the corners of a gradient are adjusted
   /// when the size of the object is mutated. 
   /// </summary>
   public enum WrapMode
   {
      /// <summary>
      /// Specifies that the tiling is repeated from the clamped bounds.
      /// </summary>
      Tile,
      /// <summary>
      /// Specifies that the tiling is flipped horizontally and
      /// repeated from the clamped bounds.
      /// </summary>
      TileFlipX ,
      /// <summary>
      /// Specifies that the tiling is flipped vertically and
      /// repeated from the clamped bounds.
      /// </summary>
      TileFlipY,
      /// <summary>
      /// Specifies that the tiling is flipped horizontally and
      /// vertically and repeated from the clamped bounds.
      /// </summary>
      TileFlipXY,
      /// <summary>
      /// Specifies that the tile is not repeated. The area outside the rectangle
      /// is filled with the ClampColor of the <i>LinearGradientBrush</i>.
      /// </summary>
      Clamp
   }

   /// <summary>
   /// Specifies the position of an icon.
   /// </summary>
   public enum IconPosition
   {
	   /// <summary>
	   /// Left side of the border.
	   /// </summary>
	   Left,
	   /// <summary>
	   /// Right side of the border.
	   /// </summary>
	   Right
   }

   /// <summary>
   /// Specifies whether a new matrix is prepended or appended
   /// to the matrix that represents the transformation defined by
   /// <see cref="Matrix" />.
   /// </summary>
   public enum MatrixOrder
   {
      /// <summary>
      /// Prepend.
      /// </summary>
      Prepend,

      /// <summary>
      /// Append.
      /// </summary>
      Append
   }

   /// <summary>
   /// Specifies the alignment of a pen relative to the theoretical, zero-width line.
   /// </summary>
   public enum PenAlignment
   {
      /// <summary>
      /// The line is inset.
      /// </summary>
      Inset
   }

   /// <summary>
   /// The explicit values 0, 1 and 2 give the order near, center, far, so code can compare or index
   /// by the number.
   /// </summary>
   public enum StringAlignment
   {
      /// <summary>
      /// The text is aligned near.
      /// </summary>
      Near = 0,
      /// <summary>
      /// The text is centered at the point or in the specified rectangle.
      /// </summary>
      Center = 1,
      /// <summary>
      /// The text is aligned far away from the point or rectangle.
      /// </summary>
      Far = 2
   }
}
