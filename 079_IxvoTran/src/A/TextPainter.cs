/*
 * Converts SVG text elements into filled outline paths in two passes. PreDrawText measures each
 * PositionedText span, works out its indent and position, and stores flattened outlines, bounds
 * and decoration rectangles on it, recursing into nested texts; DrawText later strokes and fills
 * only what was stored. The pen position, last path point, accumulated offsets and transform
 * persist across PreDrawText calls, so results depend on call order, and each text is prepared at
 * most once per painter.
 */
using IxvoTran.Drawing;
using IxvoTran.Svg;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace A
{
	internal class TextPainter
	{
		private PointF lastPathPoint;

		private PointF currentPosition;

		private float offsetX;

		private float offsetY;

		private float lineHeight;

		private ArrayList processedTexts;

		private Matrix transform;

		public TextPainter(Svg svg)
		{
			this.processedTexts = new ArrayList();
			this.lastPathPoint = PointF.Empty;
			this.currentPosition = PointF.Empty;
			this.transform = new Matrix();
			this.offsetX = 0f;
			this.offsetY = 0f;
		}

		//
		// Summary:
		//     Converts the text spans into flattened outline paths.
		internal void PreDrawText(IGraphics g, SvgElement element)
		{
			SvgText svgText = element as SvgText;
			if (this.processedTexts.Contains(svgText))
			{
				return;
			}
			if (svgText.SpanElements.Count == 0)
			{
				return;
			}
			// Offsets only accumulate: each prepared text, nested ones included, adds its DX and
			// DY to all later spans.
			this.offsetX += svgText.DX;
			this.offsetY += svgText.DY;
			// Inside a container the line height is the difference of the two font heights,
			// otherwise the text's own font height.
			this.lineHeight = ((svgText.TextContainer != null) ? (svgText.TextContainer.Font.Height - svgText.Font.Height) : svgText.Font.Height);
			// Either attribute present restarts the pen at the element's X and at Y less the font
			// size; otherwise Y moves back by lineHeight from where the last span left it.
			if (svgText.Attributes[YQM.U(1251)] != null || svgText.Attributes[YQM.U(1254)] != null)
			{
				this.currentPosition = new PointF(svgText.X, svgText.Y - svgText.Font.Size);
			}
			else
			{
				this.currentPosition = new PointF(this.currentPosition.X, this.currentPosition.Y - this.lineHeight);
			}
			// PointF.IsEmpty is true for (0,0), so a stored last point at the origin is also reset
			// to the path's first point.
			if (svgText.Path != null && this.lastPathPoint.IsEmpty)
			{
				this.lastPathPoint = svgText.Path.PathPoints[0];
			}
			Matrix matrix = SVM.U(element, true, false);
			if (!matrix.IsIdentity)
			{
				this.transform = matrix;
			}
			// Added before the spans are walked, so a repeat reference to this same text during
			// the recursion below returns at once.
			this.processedTexts.Add(svgText);
			foreach (object spanElement in svgText.SpanElements)
			{
				if (spanElement is PositionedText)
				{
					PositionedText positionedText = (PositionedText)spanElement;
					string text = positionedText.Text;
					SizeF sizeF = g.MeasureString(text, svgText.Font);
					StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault);
					CharacterRange[] ranges = new CharacterRange[1]
					{
						new CharacterRange(0, text.Length)
					};
					stringFormat.SetMeasurableCharacterRanges(ranges);
					RectangleF layoutRectangle = new RectangleF(0f, 0f, sizeF.Width, sizeF.Height);
					RectangleF[] regions = g.MeasureCharacterRanges(text, svgText.Font, layoutRectangle, stringFormat);
					SizeF textSize = new SizeF(0f, 0f);
					if (regions.Length > 0)
					{
						// Width and height include the region's X and Y, so any leading gap before
						// the first glyph counts toward the span's size.
						textSize = new SizeF(regions[0].Width + regions[0].X, regions[0].Height + regions[0].Y);
					}
					if (!positionedText.SizeIsSet)
					{
						positionedText.Size = textSize;
					}
					GraphicsPath graphicsPath = new GraphicsPath();
					float indent = 0f;
					bool addIndent = false;
					bool subtractIndent = false;
					ranges = new CharacterRange[1]
					{
						new CharacterRange(0, 1)
					};
					stringFormat.SetMeasurableCharacterRanges(ranges);
					layoutRectangle = new RectangleF(0f, 0f, sizeF.Width, sizeF.Height);
					regions = g.MeasureCharacterRanges(text, svgText.Font, layoutRectangle, stringFormat);
					indent = regions[0].X;
					if (!positionedText.IndentIsSet)
					{
						positionedText.Indent = indent;
					}
					PointF point = this.currentPosition;
					SvgText svgText2 = SvgHelper.NE(svgText);
					// The indent is subtracted for multiplied texts, for the first span of a text
					// carrying that attribute, and for texts first among the spans of their
					// container or of svgText2; any other span gets it added.
					if (svgText.Multiplied || (svgText.Attributes[YQM.U(1251)] != null && spanElement == svgText.SpanElements[0]) || ((svgText.TextContainer != null && svgText.TextContainer.SpanElements[0] == svgText) || (svgText2 != svgText && svgText2.SpanElements[0] == svgText)))
					{
						subtractIndent = true;
					}
					else
					{
						addIndent = true;
					}
					// For that one text value neither flag remains set, so point stays at
					// currentPosition.
					if (text == YQM.U(196))
					{
						subtractIndent = false;
					}
					if (subtractIndent)
					{
						point = new PointF(this.currentPosition.X - indent, this.currentPosition.Y);
					}
					if (addIndent)
					{
						point = new PointF(this.currentPosition.X + indent, this.currentPosition.Y);
					}
					if (svgText.Path != null)
					{
						// When the stored last point is not the path's first point, the text gets
						// a prefix before layout.
						if (this.lastPathPoint != svgText.Path.PathPoints[0])
						{
							text = YQM.U(191) + text;
						}
						// The returned point is kept as the starting point for the next span on a
						// path; dy passed in is the accumulated offset less the line height.
						this.lastPathPoint = SvgHelper.ZE(g, text, positionedText, svgText.Font, svgText.Pen, svgText.Brush, svgText.Rotate, svgText.Path, this.lastPathPoint, this.offsetX, this.offsetY - this.lineHeight);
						graphicsPath.Dispose();
					}
					else
					{
						if (!positionedText.PositionIsSet)
						{
							positionedText.Position = new PointF(point.X, point.Y);
						}
						SvgTextDecoration svgTextDecoration = null;
						PointF bottomLineOrigin = PointF.Empty;
						PointF middleLineOrigin = PointF.Empty;
						if (svgText.Decoration != null)
						{
							svgTextDecoration = svgText.Decoration;
							PointF position = positionedText.Position;
							// The lower origin sits one font size below the position and the
							// middle origin half a size below, both shifted by the offsets and the
							// indent.
							bottomLineOrigin = new PointF(position.X + this.offsetX + positionedText.Indent, positionedText.Position.Y + svgText.Font.Size + this.offsetY);
							position = positionedText.Position;
							middleLineOrigin = new PointF(position.X + this.offsetX + positionedText.Indent, positionedText.Position.Y + svgText.Font.Size / 2f + this.offsetY);
						}
						if (svgTextDecoration != null && svgTextDecoration.TextDecoration == YQM.U(3298))
						{
							GraphicsPath decorationPath = new GraphicsPath();
							// Rectangle thickness is 5 percent of the font size, e.g. 1 unit at
							// size 20; stored as DecorBack so DrawText paints it under the glyphs.
							decorationPath.AddRectangle(new RectangleF(bottomLineOrigin, new SizeF(positionedText.Size.Width + positionedText.Indent, svgText.Font.Size * 0.05f)));
							positionedText.DecorBack = (GraphicsPath)decorationPath.Clone();
							decorationPath.Dispose();
						}
						graphicsPath.AddString(text, svgText.FontFamily, (int)svgText.FontStyleGDI, svgText.Font.Size, new PointF(positionedText.Position.X + this.offsetX, positionedText.Position.Y + this.offsetY), stringFormat);
						graphicsPath.Transform(this.transform);
						Matrix rotation = new Matrix();
						// The rotation is applied after the element transform and pivots on the
						// position one font size down, without offsetX and offsetY.
						rotation.RotateAt(svgText.Rotate, new PointF(positionedText.Position.X, positionedText.Position.Y + svgText.Font.Size));
						graphicsPath.Transform(rotation);
						rotation.Dispose();
						graphicsPath.Flatten();
						RectangleF bounds = graphicsPath.GetBounds();
						if (positionedText.Bounds.IsEmpty)
						{
							positionedText.Bounds = bounds;
						}
						else
						{
							positionedText.Bounds = RectangleF.Union(positionedText.Bounds, bounds);
						}
						positionedText.Paths.Add(graphicsPath.Clone());
						graphicsPath.Dispose();
						// The pen advances from the indented point by the measured width, e.g.
						// currentPosition (10,50) with indent 2 added and width 40 gives (52,50).
						this.currentPosition = new PointF(point.X + textSize.Width, point.Y);
						if (svgTextDecoration != null && svgTextDecoration.TextDecoration == YQM.U(5655))
						{
							GraphicsPath graphicsPath3 = new GraphicsPath();
							graphicsPath3.AddRectangle(new RectangleF(middleLineOrigin, new SizeF(textSize.Width + positionedText.Indent, svgText.Font.Size * 0.05f)));
							positionedText.DecorFront = (GraphicsPath)graphicsPath3.Clone();
							graphicsPath3.Dispose();
						}
					}
					stringFormat.Dispose();
				}
				if (spanElement is SvgText)
				{
					this.PreDrawText(g, (SvgElement)spanElement);
				}
			}
		}

		//
		// Summary:
		//     Draws the element text.
		internal void DrawText(IGraphics g, SvgElement element)
		{
			// Draws only what PreDrawText stored on the spans; each outline is stroked, then filled.
			SvgText svgText = element as SvgText;
			foreach (object spanElement in svgText.SpanElements)
			{
				if (spanElement is PositionedText)
				{
					PositionedText positionedText = (PositionedText)spanElement;
					if (svgText.Path != null)
					{
						foreach (GraphicsPath graphicsPath in positionedText.Paths)
						{
							if (graphicsPath.PathData.Points.Length > 0)
							{
								g.DrawPath(svgText.Pen, graphicsPath);
								g.FillPath(svgText.Brush, graphicsPath);
							}
						}
					}
					else
					{
						// DecorBack, the outlines and DecorFront are painted in that order,
						// putting one decoration under the text and the other over it; text laid
						// on a path gets no decoration.
						if (svgText.Decoration != null && positionedText.DecorBack != null)
						{
							g.DrawPath(svgText.Decoration.Pen, positionedText.DecorBack);
							g.FillPath(svgText.Decoration.Brush, positionedText.DecorBack);
						}
						foreach (GraphicsPath outlinePath in positionedText.Paths)
						{
							if (outlinePath.PathData.Points.Length > 0)
							{
								g.DrawPath(svgText.Pen, outlinePath);
								g.FillPath(svgText.Brush, outlinePath);
							}
						}
						if (svgText.Decoration != null && positionedText.DecorFront != null)
						{
							g.DrawPath(svgText.Decoration.Pen, positionedText.DecorFront);
							g.FillPath(svgText.Decoration.Brush, positionedText.DecorFront);
						}
					}
				}
				if (spanElement is SvgText)
				{
					this.DrawText(g, (SvgElement)spanElement);
				}
			}
		}
	}
}
