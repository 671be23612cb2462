using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

using IxvoTran.Swf;

using Tools = IxvoTran.Swf.Tools;

/// <summary>
///    Represents a text object bound to a variable within the SWF.
/// </summary>
internal class TextObject : SwfObject
{
	private readonly Brush color;
	private readonly FontTag font;
	private readonly PlaceTag placer;

	/// <summary>
	///    Gets the <see cref="FontTag"/> in use for the shape.
	/// </summary>
	public FontTag TextFont { get { return font; } }

	/// <summary>
	///    Gets the <see cref="PlaceTag"/> in use for the shape.
	/// </summary>
	public PlaceTag Placer { get { return placer; } }

	/// <summary>
	///    Gets the name under which the <see cref="TextObject"/> is binded within the SWF.
	/// </summary>
	public string VarName { get { return StringTable.Get(7413) + string.Format(StringTable.Get(7364), ID); } }

	/// <summary>
	///    Initializes a new instance of the <see cref="TextObject"/> class.
	/// </summary>
	/// <param name="text">The base text.</param>
	/// <param name="font">The base text font.</param>
	/// <param name="brush">The color of the text.</param>
	/// <param name="rect">The drawing area of the text.</param>
	/// <param name="format">The base text format.</param>
	public TextObject(
		string text,
		Font font,
		Brush brush,
		RectangleF rect,
		StringFormat format)
		: this(text, font, brush, rect, format, true)
	{
	}

	/// <summary>
	/// Readonly fields can still be assigned in the constructor. The three rectangles hold the
	/// requested area, the measured area and the final area in twips.
	/// </summary>
	private readonly RectangleF twipsBounds = RectangleF.Empty;
	private readonly RectangleF pixeldims = RectangleF.Empty;
	private readonly RectangleF twipsdims = RectangleF.Empty;

	/// <summary>
	///    Initializes a new instance of the <see cref="TextObject"/> class with the
	///    specified settings.
	/// </summary>
	/// <param name="text">The base text.</param>
	/// <param name="font">The base text font.</param>
	/// <param name="brush">The color of the text.</param>
	/// <param name="rect">The drawing area of the text.</param>
	/// <param name="format">The base text format.</param>
	/// <param name="outline">
	///    Specify whether the text data is generated for the object.
	/// </param>
	public TextObject(
		string text,
		Font font,
		Brush brush,
		RectangleF rect,
		StringFormat format,
		bool outline)
		: base(
			 outline ? SwfObjectTypeEnum.Morph : SwfObjectTypeEnum.Static)
	{
		// The text is measured inside the given rectangle, and the field takes the rectangle's
		// width and the measured height, so the alignment shift keeps it inside the rectangle.
		SizeF dimension = SizeF.Empty;

		twipsdims = rect;
		dimension = Tools.Drawing.MeasureStr(text, font, format, twipsdims.Size);
		pixeldims = new RectangleF(twipsdims.Location, dimension);

		// Vertical alignment shifts the area down. Center offsets it by half the free height and
		// Far by all of it. For example, a height of 100 with 40 measured gives an offset of 30
		// for Center and 60 for Far.
		twipsdims.Offset(0, format.LineAlignment == StringAlignment.Center
			? twipsdims.Height / 2 - pixeldims.Height / 2
			: format.LineAlignment == StringAlignment.Far
				? twipsdims.Height - pixeldims.Height
				: 0);

		// The offset area is converted to twips only after the shift, so the shift is applied in
		// the input units.
		twipsBounds = Tools.Units.toTwips(new RectangleF(twipsdims.X, twipsdims.Y, twipsdims.Width, pixeldims.Height));

		// The brush is cloned, so disposing the caller's brush does not affect this object.
		color = (Brush)brush.Clone();
		this.font = new FontTag(font);

		if (outline)
		{
			// The data must be built before the PlaceTag is created, because placement refers to
			// this fully built object.
			outlineOutput(text, format);

			using (Matrix matrix = new Matrix())
			{
				// consider the adapted design area in the settings
				if (!Tools.Settings.rotateTransform.Transform.IsIdentity)
				{
					matrix.Translate(
						Tools.Settings.rotateTransform.Transform.OffsetX,
						Tools.Settings.rotateTransform.Transform.OffsetY,
						MatrixOrder.Append);
				}

				placer = new PlaceTag(this, matrix, false);
			}
		}
		else
		{
			normalOutput(text, format);
			placer = new PlaceTag(this, new Matrix());
		}
	}

	private void normalOutput(string text, StringFormat format)
	{
	}

	private void outlineOutput(string text, StringFormat format)
	{
		// The flags string is a binary string. Its length is also written below, in the record.
		string flags = StringTable.Get(7368) + (format.FormatFlags == StringFormatFlags.NoWrap ? StringTable.Get(7545) : StringTable.Get(7368)) + StringTable.Get(7547);

		// The twip value combines the font leading with 16.
		Tools.Twip increment = new Tools.Twip(TextFont.LeadingInTwips, 16);

		// The field order here defines the binary record layout. It begins with this object's id
		// and bounds and ends with the bound variable name and the text, so reordering these
		// arguments changes the file.
		data = Tools.Bit.toBytes(ID, twipsBounds, Tools.Bit.fromBinStr(flags),
								TextFont.ID, TextFont.SizeInTwips, Tools.Drawing.toColor(color),
								(ushort)flags.Length, Tools.Bit.toByte(format.Alignment), (ushort)0,
								(ushort)0, (ushort)0, increment,
								Tools.Bit.toBytes(VarName), Tools.Bit.toBytes(text));
	}

	/// <summary>
	///    Initializes a new instance of the <see cref="TextObject"/> class with the
	///    specified settings.
	/// </summary>
	/// <param name="text">The base text.</param>
	/// <param name="font">The base text font.</param>
	/// <param name="brush">The color of the text.</param>
	/// <param name="rect">The drawing area of the text.</param>
	public TextObject(
		string text,
		Font font,
		Brush brush,
		RectangleF rect)
		: this(text, font, brush, rect, StringFormat.GenericDefault)
	{
	}

	/// <summary>
	///    Initializes a new instance of the <see cref="TextObject"/> class with the
	///    specified settings.
	/// </summary>
	/// <param name="text">The base text.</param>
	/// <param name="font">The base text font.</param>
	/// <param name="brush">The color of the text.</param>
	/// <param name="point">The starting position of the text.</param>
	/// <param name="format">The base text format.</param>
	public TextObject(
		string text,
		Font font,
		Brush brush,
		PointF point,
		StringFormat format)
		: this(text, font, brush, Tools.Drawing.toRect(text, font, point, format), format)
	{
	}

	/// <summary>
	///    Initializes a new instance of the <see cref="TextObject"/> class with the
	///    specified settings.
	/// </summary>
	/// <param name="text">The base text.</param>
	/// <param name="font">The base text font.</param>
	/// <param name="brush">The color of the text.</param>
	/// <param name="x">The x-coordinate of the text drawing area.</param>
	/// <param name="y">The y-coordinate of the text drawing area.</param>
	/// <param name="format">The base text format.</param>
	public TextObject(
		string text,
		Font font,
		Brush brush,
		float x,
		float y,
		StringFormat format)
		: this(text, font, brush, Tools.Drawing.toRect(text, font, x, y, format), format)
	{
	}

	/// <summary>
	///    Initializes a new instance of the <see cref="TextObject"/> class with the
	///    specified settings.
	/// </summary>
	/// <param name="text">The base text.</param>
	/// <param name="font">The base text font.</param>
	/// <param name="brush">The color of the text.</param>
	/// <param name="point">The starting position of the text.</param>
	public TextObject(
		string text,
		Font font,
		Brush brush,
		PointF point)
		: this(text, font, brush, Tools.Drawing.toRect(text, font, point), StringFormat.GenericDefault)
	{
	}

	/// <summary>
	///    Initializes a new instance of the <see cref="TextObject"/> class with the
	///    specified settings.
	/// </summary>
	/// <param name="text">The base text.</param>
	/// <param name="font">The base text font.</param>
	/// <param name="brush">The color of the text.</param>
	/// <param name="x">The x-coordinate of the text drawing area.</param>
	/// <param name="y">The y-coordinate of the text drawing area.</param>
	public TextObject(
		string text,
		Font font,
		Brush brush,
		float x,
		float y)
		: this(text, font, brush, Tools.Drawing.toRect(text, font, x, y), StringFormat.GenericDefault)
	{
	}

	/// <summary>
	///    Gets the byte representation of the <see cref="TextObject"/>.
	/// </summary>
	/// <returns>
	///    An array of bytes corresponding to the binary data of the <see cref="TextObject"/>.
	/// </returns>
	public override byte[] GetData()
	{
		return data;
	}
}
