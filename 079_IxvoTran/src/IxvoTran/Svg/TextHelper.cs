/*
 * Lays out and paints SVG text. PositionedText holds one run of characters with its position,
 * size, indent, glyph paths, bounds and decoration paths. Its position, size and indent setters
 * also mark those values as set. PreDrawText must run before DrawText: it measures each run, fills
 * in any unset position, size and indent, and builds flattened glyph paths, or hands text on a
 * path to SvgHelper.DrawTextOnPath. One TextHelper carries a pen position and shift state across
 * calls, so text elements are laid out once each and in the order PreDrawText reaches them.
 * DrawText then walks the same span tree, stroking and filling the stored paths with decoration
 * behind and in front of the glyphs.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Svg
{
	// Represents a positioned part of an svg text dom element or svg text span dom element.
	internal class PositionedText
	{

		// Empty constructor.
		public PositionedText()
		{
		}

		// Creates new instance of the class
		public PositionedText ( string text )
		{
			// Unlike the parameterless constructor, which leaves Paths null, this one starts with
			// an empty list that PreDrawText appends to.
			Text = text;
			PositionIsSet = false;
			SizeIsSet = false;
			IndentIsSet = false;
			Paths = new ArrayList();
		}

		#region Properties

		string text;

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		PointF position;

		public PointF Position
		{
			get
			{
				return position;
			}
			set
			{
				position = value;
				// Setting through the property marks the position as set, so PreDrawText no longer
				// replaces it; the flag can be cleared again through PositionIsSet.
				positionIsSet = true;
			}
		}

		SizeF size;

		public SizeF Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
				sizeIsSet = true;
			}
		}

		float indent;

		public float Indent
		{
			get
			{
				return indent;
			}
			set
			{
				indent = value;
				indentIsSet = true;
			}
		}

		ArrayList paths;

		public ArrayList Paths
		{
			get
			{
				return paths;
			}
			set
			{
				paths = value;
			}
		}

		/// <summary>
		/// Underline rectangle, drawn before the glyph paths.
		/// </summary>
		GraphicsPath decorBack;

		public GraphicsPath DecorBack
		{
			get
			{
				return decorBack;
			}
			set
			{
				decorBack = value;
			}
		}

		/// <summary>
		/// Line-through rectangle, drawn after the glyph paths.
		/// </summary>
		GraphicsPath decorFront;

		public GraphicsPath DecorFront
		{
			get
			{
				return decorFront;
			}
			set
			{
				decorFront = value;
			}
		}

		/// <summary>
		/// Empty until PreDrawText merges in the bounds of each flattened glyph path.
		/// </summary>
		RectangleF bounds;

		public RectangleF Bounds
		{
			get
			{
				return bounds;
			}
			set
			{
				bounds = value;
			}
		}

		bool positionIsSet;

		public bool PositionIsSet
		{
			get
			{
				return positionIsSet;
			}
			set
			{
				positionIsSet = value;
			}
		}

		bool sizeIsSet;

		public bool SizeIsSet
		{
			get
			{
				return sizeIsSet;
			}
			set
			{
				sizeIsSet = value;
			}
		}

		bool indentIsSet;

		public bool IndentIsSet
		{
			get
			{
				return indentIsSet;
			}
			set
			{
				indentIsSet = value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Class for drawing compound text.
	/// </summary>
	internal class TextHelper
	{
		/// <summary>
		/// Creates new instance of the class.
		/// </summary>
		/// <param name="svg"> Svg element to derive from.</param>
		public TextHelper ( Svg svg )
		{
			textElements = new ArrayList();

			currentTextPathPosition = PointF.Empty;
			currentTextPosition = PointF.Empty;

			elementTransform = new Matrix();

			// Init x and y.
			ldx = 0F;
			ldy = 0F;
		}

		/// <summary>
		/// Point on the text path where the next path-following run starts; empty means start at
		/// the path's first point.
		/// </summary>
		PointF currentTextPathPosition;
		/// <summary>
		/// Pen position for the next run that is not on a path. When x or y is given, its Y is
		/// text.Y minus the font size, and that value is used as the top of the layout box passed
		/// to AddString.
		/// </summary>
		PointF currentTextPosition;
		/// <summary>
		/// ldx and ldy add up dx and dy shifts across successive text elements and reset on an axis
		/// when an element gives its own x or y; dy is the vertical step worked out per element
		/// from font heights.
		/// </summary>
		float ldx, ldy, dy;
		/// <summary>
		/// Text elements already laid out, so a repeated PreDrawText call for one of them returns
		/// at once.
		/// </summary>
		ArrayList textElements;
		/// <summary>
		/// Transform of the last element whose own transform was not identity; it stays in force
		/// for later elements whose transform is identity.
		/// </summary>
		Matrix elementTransform;

		/// <summary>
		/// Draws text to the canvas.
		/// </summary>
		/// <param name="graphics"> canvas to draw on.</param>
		/// <param name="element"> svg element to draw.</param>
		internal void DrawText ( IGraphics graphics, SvgElement element )
		{
			SvgText text = element as SvgText;
			// Spans are drawn in list order, and nested SvgText spans are handled by recursion, so
			// later spans paint over earlier ones.
			foreach ( object span in text.SpanElements )
			{
				if ( span is PositionedText )
				{
					PositionedText positionedText = (PositionedText)span;

					// Text on a path draws only its glyph paths, with no decoration.
					if ( text.Path != null )
					{
						foreach ( GraphicsPath path in positionedText.Paths )
						{
							// Paths with no points are skipped. Each path is stroked with the text
							// pen and then filled with its brush.
							if ( path.PathData.Points.Length != 0 )
							{
								graphics.DrawPath ( text.Pen, path );
								graphics.FillPath ( text.Brush, path );
							}
						}
					}
					else
					{

						if ( ( text.Decoration != null ) && ( positionedText.DecorBack != null ) )
						{
							graphics.DrawPath ( text.Decoration.Pen, positionedText.DecorBack );
							graphics.FillPath ( text.Decoration.Brush, positionedText.DecorBack );
						}

						foreach ( GraphicsPath path in positionedText.Paths )
						{
							if ( path.PathData.Points.Length != 0 )
							{
								graphics.DrawPath ( text.Pen, path );
								graphics.FillPath ( text.Brush, path );
							}
						}

						if ( ( text.Decoration != null ) && ( positionedText.DecorFront != null ) )
						{
							graphics.DrawPath ( text.Decoration.Pen, positionedText.DecorFront );
							graphics.FillPath ( text.Decoration.Brush, positionedText.DecorFront );
						}
					}
				}

				if ( span is SvgText )
				{
					DrawText ( graphics, (SvgElement)span );
				}
			}
		}

		/// <summary>
		/// Method for giving default size to the text parts,if no other size has been set.
		/// </summary>
		/// <param name="graphics"> canvas to measure on.</param>
		/// <param name="element"> svg element to pre-draw.</param>
		internal void PreDrawText ( IGraphics graphics, SvgElement element )
		{

			SvgText text = element as SvgText;

			// Each SvgText is laid out at most once per TextHelper.
			if ( textElements.Contains ( text ) )
			{
				return;
			}


			// An element with no spans returns before touching the pen or shift state, so it does
			// not move the text that follows.
			if ( text.SpanElements.Count == 0 )
			{
				return;
			}

			// An explicit x or y restarts the pen, so earlier shifts on that axis no longer apply.
			if ( text.Attributes[ "x" ] != null )
			{
				ldx = 0F;
			}
			if ( text.Attributes[ "y" ] != null )
			{
				ldy = 0F;
			}
			// Append dx to ldx
			ldx += text.DX;
			ldy += text.DY;
			// For a top-level element dy is the full font height; for a nested one it is the
			// container's height minus its own. For example 20 and 14 give 6, so a span with no x
			// or y starts 6 units higher.
			if ( text.TextContainer == null )
			{
				dy = text.Font.Height;
			}
			else
			{
				dy = text.TextContainer.Font.Height - text.Font.Height;
			}

			if ( ( text.Attributes[ "x" ] != null ) || ( text.Attributes[ "y" ] != null ) )
			{
				currentTextPosition = new PointF ( text.X, text.Y - text.Font.Size ); ;
			}
			else
			{
				currentTextPosition = new PointF ( currentTextPosition.X, currentTextPosition.Y - dy );
			}

			// The first path-following run starts at the path's first point, and later runs
			// continue where the previous one ended.
			if ( ( text.Path != null ) && ( currentTextPathPosition.IsEmpty ) )
			{
				currentTextPathPosition = text.Path.PathPoints[ 0 ];
			}

			Matrix elementMatrix = TransformParser.GetTransform ( element, true, false );

			if ( !elementMatrix.IsIdentity )
			{
				elementTransform = elementMatrix;
			}

			// Recorded before the spans are processed, so recursion into nested text cannot lay
			// this element out a second time.
			textElements.Add ( text );

			foreach ( object span in text.SpanElements )
			{
				if ( span is PositionedText )
				{
					PositionedText positionedText = (PositionedText)span;

					// drawing string.
					string drawString = positionedText.Text;

					// default size
					SizeF strSize;
					strSize = graphics.MeasureString ( drawString, text.Font );

					// Give default size to the string.
					StringFormat stringFormat = new StringFormat ( StringFormat.GenericDefault );
					CharacterRange[] characterRanges = { new CharacterRange ( 0, drawString.Length ) };
					stringFormat.SetMeasurableCharacterRanges ( characterRanges );
					RectangleF rect = new RectangleF ( 0, 0, strSize.Width, strSize.Height );
					RectangleF[] rectangles = graphics.MeasureCharacterRanges ( drawString, text.Font, rect, stringFormat );
					SizeF defaultSize = new SizeF ( 0, 0 );
					if ( rectangles.Length != 0 )
					{
						// The default size includes the range's left and top offsets, so a range
						// at X 2 with width 40 gives width 42. This value, not strSize, later
						// moves the pen forward.
						defaultSize = new SizeF ( rectangles[ 0 ].Width + rectangles[ 0 ].X, rectangles[ 0 ].Height + rectangles[ 0 ].Y );
					}
					if ( !positionedText.SizeIsSet )
					{
						positionedText.Size = defaultSize;
					}


					// Pos
					GraphicsPath path = new GraphicsPath();
					float indentLD = 0F;
					bool relativeX = false;
					bool setXY = false;

					// Measure the indent of the first character.
					CharacterRange[] characterRangesD = { new CharacterRange ( 0, 1 ) };
					stringFormat.SetMeasurableCharacterRanges ( characterRangesD );
					RectangleF rectD = new RectangleF ( 0, 0, strSize.Width, strSize.Height );
					RectangleF[] rectanglesD = graphics.MeasureCharacterRanges ( drawString, text.Font, rectD, stringFormat );
					// indentLD is the left offset of the first character in the layout box; the
					// one-character range needs drawString to have at least one character.
					indentLD = rectanglesD[ 0 ].X;

					// Give default indent.
					if ( !positionedText.IndentIsSet )
					{
						positionedText.Indent = indentLD;
					}

					// Current position.
					PointF currentPosition = currentTextPosition;

					// Check for paralel or nested text-elements ...
					SvgText topTextContainer = SvgHelper.GetTopTextContainer ( text );
					// setXY, which moves the pen left by the indent, applies to multiplied text,
					// the first span of an element with its own x, an element that is the first
					// span of its container, or the first span of its top container. Otherwise
					// relativeX moves the pen right by the indent.
					if ( text.Multiplied ||
						( ( text.Attributes[ "x" ] != null ) && ( span == text.SpanElements[ 0 ] ) ||
						( text.TextContainer != null && text.TextContainer.SpanElements[ 0 ] == text ) ||
						( topTextContainer != text && topTextContainer.SpanElements[ 0 ] == text ) ) )
					{
						setXY = true;
					}
					else
					{
						relativeX = true;
					}
					if ( drawString == " " )
					{
						// A single space never gets setXY, and because relativeX is then false
						// too, it starts exactly at the current pen position.
						setXY = false;
					}
					if ( setXY )
					{
						currentPosition = new PointF ( currentTextPosition.X - indentLD, currentTextPosition.Y );
					}
					if ( relativeX )
					{
						currentPosition = new PointF ( currentTextPosition.X + indentLD, currentTextPosition.Y );
					}

					if ( text.Path != null )
					{

						if ( currentTextPathPosition != text.Path.PathPoints[ 0 ] )
						{
							// Every run on a path except the first gets two leading spaces, which
							// leaves a gap after the previous run.
							drawString = "  " + drawString;
						}

						// DrawTextOnPath returns the point where the next run on this path
						// continues; the vertical shift passed is ldy minus dy.
						currentTextPathPosition = SvgHelper.DrawTextOnPath ( graphics, drawString, positionedText, text.Font, text.Pen, text.Brush, text.Rotate, text.Path, currentTextPathPosition, ldx, ldy - dy );
						path.Dispose();
					}
					else
					{
						// Set position if not set.
						if ( !positionedText.PositionIsSet )
						{
							// A computed position applies only when none was set before, so an
							// explicit position is kept.
							positionedText.Position = new PointF ( currentPosition.X, currentPosition.Y );
						}

						// Set decoration positions.
						SvgTextDecoration decoration = null;
						PointF decPositionBack = PointF.Empty;
						PointF decPositionFront = PointF.Empty;
						if ( text.Decoration != null )
						{
							decoration = text.Decoration;
							// The underline sits one font size below the run's top and the
							// line-through half a font size below, both moved by the shifts and
							// the indent.
							decPositionBack = new PointF ( positionedText.Position.X + ldx + positionedText.Indent, positionedText.Position.Y + text.Font.Size + ldy );
							decPositionFront = new PointF ( positionedText.Position.X + ldx + positionedText.Indent, positionedText.Position.Y + ( text.Font.Size / 2 ) + ldy );
						}

						// Transform decoration to rect.
						if ( ( decoration != null ) && ( decoration.TextDecoration == "underline" ) )
						{
							GraphicsPath decPath = new GraphicsPath();
							// Decoration thickness is 5% of the font size, for example 0.6 for a
							// 12-point font; the underline width uses Size while the line-through
							// width uses defaultSize.
							decPath.AddRectangle ( new RectangleF ( decPositionBack, new SizeF ( positionedText.Size.Width + positionedText.Indent, text.Font.Size * 0.05f ) ) );
							positionedText.DecorBack = (GraphicsPath)decPath.Clone();
							decPath.Dispose();
						}

						// Path with transformation.
						path.AddString ( drawString, text.FontFamily, (int)text.FontStyleGDI, text.Font.Size, new PointF ( positionedText.Position.X + ldx, positionedText.Position.Y + ldy ), stringFormat );
						path.Transform ( elementTransform );
						Matrix matrix = new Matrix();
						matrix.RotateAt ( text.Rotate, new PointF ( positionedText.Position.X, positionedText.Position.Y + text.Font.Size ) );
						path.Transform ( matrix );
						matrix.Dispose();
						path.Flatten();

						// Set bounds.
						RectangleF currentBounds = path.GetBounds();
						// Merging with the existing bounds keeps any bounds the run already had.
						if ( positionedText.Bounds.IsEmpty )
						{
							positionedText.Bounds = currentBounds;
						}
						else
						{
							positionedText.Bounds = RectangleF.Union ( positionedText.Bounds, currentBounds );
						}

						// Set path
						positionedText.Paths.Add ( path.Clone() );
						path.Dispose();

						// Append size to the current position.
						currentTextPosition = new PointF ( currentPosition.X + defaultSize.Width, currentPosition.Y );

						// Transform decoration to rect.
						if ( ( decoration != null ) && ( decoration.TextDecoration == "line-through" ) )
						{
							GraphicsPath decPath = new GraphicsPath();
							decPath.AddRectangle ( new RectangleF ( decPositionFront, new SizeF ( defaultSize.Width + positionedText.Indent, text.Font.Size * 0.05f ) ) );
							positionedText.DecorFront = (GraphicsPath)decPath.Clone();
							decPath.Dispose();
						}
					}
					stringFormat.Dispose();

				}

				if ( span is SvgText )
				{
					// Nested text is laid out after the runs before it and continues from the pen
					// position they left.
					PreDrawText ( graphics, (SvgElement)span );
				}
			}
		}
	}
}
