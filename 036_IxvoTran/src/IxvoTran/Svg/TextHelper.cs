/*
 * Lays out SVG text in two passes over a text element and its nested spans. PreDrawText walks the
 * spans in order and measures each with FormattedText. As it goes it advances a shared pen
 * position and accumulated dx/dy offsets. It stores on each PositionedText its position, size,
 * bounds, flattened outline paths and decoration rectangles, plus ready-to-draw text runs unless
 * SvgText.DrawAsPath is set. DrawText must run afterwards; it reads only those stored results,
 * applies the text-anchor shift and paints decorations and text. Layout state lives in the helper
 * instance, so nested elements laid out by one helper continue from where the previous one ended.
 */
using System;
using System.IO;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections;

namespace IxvoTran.Svg
{
	/// <summary>
	///	A helper class for providing text rendering functionality.
	/// </summary>
	class TextHelper
	{
		/// <summary>
		/// Pen position along the current text path; NaN until a path is first used, then the point
		/// DrawTextOnPath returned for the previous span.
		/// </summary>
		private Point currentTextPathPosition;
		/// <summary>
		/// The path the position above belongs to; meeting a different path object resets the
		/// position to that path's start.
		/// </summary>
		private object currentTextPath;
		/// <summary>
		/// Pen position for text that is not on a path; each such span moves it right by the span's
		/// measured width.
		/// </summary>
		private Point currentTextPosition;

		/// <summary>
		/// Elements already laid out by this helper; PreDrawText returns at once for any element
		/// found here.
		/// </summary>
		ArrayList textElements;
		/// <summary>
		/// Last non-identity transform found on a text element; an element whose own transform is
		/// identity keeps using the previous one.
		/// </summary>
		Matrix elementTransform;
		double ldx;
		double ldy;
		/// <summary>
		/// Vertical step computed for the current element; it also reduces the y offset passed for
		/// text on a path.
		/// </summary>
		double dy;
		/// <summary>
		/// Starts with no laid-out elements, NaN pen positions and zero accumulated offsets.
		/// </summary>
		public TextHelper(Svg svg)
		{
			textElements = new ArrayList();	
			currentTextPathPosition = new Point(Double.NaN,Double.NaN);
			currentTextPosition = new Point(Double.NaN,Double.NaN);
			elementTransform = new Matrix();
			ldx = 0;
			ldy = 0;
		}

		/// <summary>
		///	Prepares the text layout for rendering.
		/// </summary>
		/// <param name="graphics">A DrawingContext to use for rendering.</param>
		/// <param name="element">An SVGElement object to extract rendering information from.</param>
		internal void PreDrawText(DrawingContext graphics, SvgElement element)
		{
			SvgText textElement = element as SvgText;

			// Each element is laid out at most once per helper, so calling again keeps the results
			// already stored.
			if(textElements.Contains(textElement)) return;

			if(textElement.SpanElements.Count == 0) return;

			// The offsets add up across all processed elements, so a child's dx/dy is added to its
			// ancestors'. An explicit x or y restarts the pen, so earlier shifts on that axis no
			// longer apply.
			if(textElement.Attributes["x"] != null) ldx = 0;
			if(textElement.Attributes["y"] != null) ldy = 0;
			ldx += textElement.DX;
			ldy += textElement.DY;

				Typeface font = textElement.ToTypeface();
				FormattedText text = new FormattedText(textElement.GetText(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, font, textElement.FontSize, textElement.Brush);

				// dy is the height difference to the enclosing text, e.g. container text 20 high
				// and this text 14 high gives 6; without a container the step is the element's own
				// full height.
				if(textElement.TextContainer != null)
				{
					SvgText textContainer = textElement.TextContainer; 
					
					FormattedText textCont = new FormattedText(textContainer.GetText(), 
						                          CultureInfo.CurrentCulture,
												  System.Windows.FlowDirection.LeftToRight, 
												  textContainer.ToTypeface(),
												  textContainer.FontSize, textContainer.Brush);
				
					dy = (textCont.Height - text.Height);
				}
				else
				{
						dy = text.Height;
				}

				// An explicit x or y restarts the pen at the element's coordinates, moved up by
				// the font size because FormattedText draws from the top of its layout box while
				// SVG y is the baseline; y = 100 at size 12 gives 88. Otherwise the pen keeps its
				// x and moves up by dy.
				if(textElement.Attributes["x"] != null || textElement.Attributes["y"] != null)
				{
					currentTextPosition = new Point(textElement.X, textElement.Y - textElement.Font.FontSize);
				}
				else
				{
					currentTextPosition = new Point(currentTextPosition.X, currentTextPosition.Y - dy);
				}
				
				// Restart at the start point of the flattened path's first figure when
				// SvgUtils.IsEmpty reports the path position empty or the element uses a different
				// path object; the path needs at least one figure.
				if(textElement.Path != null &&
					(SvgUtils.IsEmpty(currentTextPathPosition) || !ReferenceEquals(currentTextPath, textElement.Path)))
				{
						currentTextPathPosition = textElement.Path.GetFlattenedPathGeometry().Figures[0].StartPoint;
						currentTextPath = textElement.Path;
				}

				// Includes the container's commands; an identity result leaves the earlier
				// transform in place.
				Matrix textTransform = TransformParser.GetTransform(element, true, false);
				if(!textTransform.IsIdentity)
				{
					elementTransform = textTransform;
				}
				
				// Marked before the spans are walked, so a recursive call that meets this element
				// again returns immediately.
				textElements.Add(textElement);

				foreach(object span in textElement.SpanElements)
				{
					if(span is PositionedText)
					{
						PositionedText posText = (PositionedText)span;
						string spanText = posText.Text;
						FormattedText formattedText = new FormattedText(spanText, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, font, textElement.FontSize, textElement.Brush);

						Size size = new Size(formattedText.Width, formattedText.Height);

						// Sizes, indents and positions already set are kept, so only the first
						// layout of a span decides them.
						if(!posText.SizeIsSet)
						{
							posText.Size = size;
						}

						PathGeometry path = new PathGeometry();
						
						bool doShiftLeft = false;
						bool doShiftRight = false;

						FormattedText firstSymbol = new FormattedText(spanText[0].ToString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, font, textElement.FontSize, textElement.Brush);
						
						double indent = 0;

						indent = 0;
						if(!posText.IndentIsSet)
						{
							posText.Indent = indent;
						}
						Point textPosition = currentTextPosition;

						SvgText containerText = SvgHelper.GetTopTextContainer(textElement);
						// A span counts as starting a run when its element is Multiplied, when it
						// is the first span of an element with explicit x, or when the element is
						// the first span of its direct or topmost text container; every other span
						// is a continuation.
						if(textElement.Multiplied ||
							(textElement.Attributes["x"] != null && 
							span == textElement.SpanElements[0]) ||
							(textElement.TextContainer != null &&
							textElement.TextContainer.SpanElements[0] == textElement)
							||	(containerText != textElement &&
								 containerText.SpanElements[0] == textElement))
						{
							doShiftRight = true;
						}
						else
						{
							doShiftLeft = true;
						}

						// A span that is a single space is never treated as starting a run.
						if(spanText == " ")
						{
							doShiftRight = false;
						}
				
						if(doShiftRight)
						{
							textPosition = new Point(currentTextPosition.X - indent, currentTextPosition.Y);
						}

						if(doShiftLeft)
						{
							textPosition = new Point(currentTextPosition.X + indent, currentTextPosition.Y);
						}

						if(textElement.Path != null)
						{
							// When earlier text has moved the pen away from the path's start, two
							// spaces are put in front so this span is set apart from the previous
							// one.
							if(currentTextPathPosition != textElement.Path.GetFlattenedPathGeometry().Figures[0].StartPoint)
							{
								spanText = "  " + spanText;
							}

							// DrawTextOnPath returns the point where the next span continues; the
							// vertical offset is the accumulated dy minus this element's step.
							currentTextPathPosition = SvgHelper.DrawTextOnPath(
								graphics,
								spanText,
								posText,
								textElement.Font,
								textElement.Pen, 
								textElement.Brush,
								textElement.Rotate,
								textElement.Path,
								currentTextPathPosition,
								ldx,
								ldy - dy);

						}
						else
						{
							if(!posText.PositionIsSet)
							{
								posText.Position = new Point(textPosition.X, textPosition.Y);
							}

							SvgTextDecoration decor = null;
							Point decorBackOrigin = new Point(double.NaN, double.NaN);
							Point decorFrontOrigin = new Point(double.NaN, double.NaN);

							// Decoration origins sit right of the span's position by ldx and the
							// indent. The underline is a font size below the span's top and the
							// line-through half a font size below; size 20 puts them 20 and 10
							// units down, each 1 unit thick.
							if(textElement.Decoration != null)
							{
								decor = textElement.Decoration;
								decorBackOrigin = new Point(posText.Position.X + ldx + posText.Indent,
															posText.Position.Y + textElement.FontSize + 
															ldy
															);
								
								decorFrontOrigin = new Point(posText.Position.X + ldx + posText.Indent,
															 posText.Position.Y + textElement.FontSize * 0.5 + 
															 ldy);
							}				

							if (decor != null)
							{
								if (decor.TextDecoration == "underline")
								{
									PathGeometry pathBack = new PathGeometry();
									pathBack.AddGeometry(new RectangleGeometry(new Rect(decorBackOrigin, new Size(posText.Size.Width + posText.Indent, textElement.FontSize * 0.05f))));
									posText.DecorBack = pathBack.Clone();
								}
							}

							formattedText = new FormattedText(spanText, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, font, textElement.FontSize, textElement.Brush);

							// The glyph origin adds the accumulated offsets, so the stored
							// position itself stays free of dx/dy.
							Point origin = new Point(posText.Position.X +ldx, posText.Position.Y +ldy);

							Geometry geometry=formattedText.BuildGeometry(origin);
							path.AddGeometry(geometry);

							// Matrix is a struct, so t is a copy and elementTransform is not
							// changed. The span's rotate value turns it about the point a font
							// size below its origin, and prepending applies that rotation before
							// the element's transform.
							var t = elementTransform;
							var m = new Matrix();
							m.RotateAtPrepend(textElement.Rotate, posText.Position.X + ldx, posText.Position.Y + textElement.FontSize + ldy);

							t.Prepend(m);

							var st = new MatrixTransform(t);
							path.Transform = st;
							
							// get real data out of the path and render with plain text to look better
							path = path.GetFlattenedPathGeometry();
							var bounds = path.Bounds;
							// Bounds grow by union across repeated layouts of the same span
							// instead of being replaced.
							if(posText.Bounds.IsEmpty)
							{
								posText.Bounds = bounds;                        
							}
							else
							{
								posText.Bounds = Rect.Union(posText.Bounds, bounds);
							}

							posText.Paths.Add(path.Clone());

							// Outlines are kept in both modes; text runs are added only when text
							// is drawn as text, each with the same transform as its outline.
							if (!SvgText.DrawAsPath)
								posText.RenderedTexts.Add(new RenderedText(formattedText, origin, st));

							
						// The pen advances only for text not on a path; on a path the point
						// returned by DrawTextOnPath plays that role.
						currentTextPosition = new Point(textPosition.X + size.Width, textPosition.Y);

							// The line-through uses the width measured in this pass, while the
							// underline used the stored size.
							if (decor != null)
							{
								if (decor.TextDecoration == "line-through")
								{

									PathGeometry pathFront= new PathGeometry();
									pathFront.AddGeometry(new RectangleGeometry(new Rect(decorFrontOrigin, new Size(size.Width + posText.Indent, textElement.FontSize * 0.05f))));
									posText.DecorFront = pathFront.Clone();
								}
							}
						}
					}

					// Nested text elements are laid out recursively with the same pen, offsets and
					// transform, so they continue where this span ended.
					if(span is SvgText)
					{
						PreDrawText(graphics, (SvgText)span);
					}

					
				}
			
			
		}

		/// <summary>
		/// Paints only what PreDrawText stored, so PreDrawText must have run for the element and
		/// its nested text first.
		/// </summary>
		internal void DrawText(DrawingContext graphics, SvgElement element, Matrix graphicsTransform)
		{
			SvgText textElement = element as SvgText;

			foreach(object span in textElement.SpanElements)
			{
				if(span is PositionedText)
				{
					PositionedText posText = (PositionedText)span;
					// Text on a path is drawn as stored, with no anchor shift.
					if(textElement.Path != null)
					{
						if (SvgText.DrawAsPath)
						{
							foreach (PathGeometry path in posText.Paths)
							{
								// Outlines without figures are skipped.
								if (path.Figures.Count >0)
								{
									graphics.DrawGeometry(textElement.Brush, textElement.Pen, path);
								}
							}
						}
						else
						{
							foreach (RenderedText t in posText.RenderedTexts)
							{
								t.Draw(graphics, textElement);
							}
						}
					}
					else
					{
						// The anchor shift uses the span's stored bounds: a width of 40 moves
						// MIDDLE text 20 units left and END text 40 units left, while START text
						// stays put.
						double newX = textElement.X;

						if(TextAnchor.MIDDLE == textElement.TextAnchor)
						{
							newX -= posText.Bounds.Width/2;
						}
						else
						if(TextAnchor.END == textElement.TextAnchor)
						{
							newX -= posText.Bounds.Width;
						}
						// This changes only a copy of the matrix used for this span.
						Matrix spanTransform = graphicsTransform;
						spanTransform.Translate(newX - textElement.X,0);

						// Pushed once per span and popped after the front decoration, so
						// decorations and text share the same shift.
						graphics.PushTransform(new MatrixTransform(spanTransform)); 

		
						// Drawing order puts the underline behind the text and the line-through on
						// top of it.
						if(textElement.Decoration != null && 
							posText.DecorBack != null)
						{
							graphics.DrawGeometry(textElement.Decoration.Brush, 
												  textElement.Decoration.Pen, 
												  posText.DecorBack);
						}

						if (SvgText.DrawAsPath)
						{
							foreach (PathGeometry path in posText.Paths)
							{
								if (path.Figures.Count >0)
								{
									graphics.DrawGeometry(textElement.Brush, textElement.Pen, path);
								}
							}
						}
						else
						{
							foreach (RenderedText t in posText.RenderedTexts)
							{
								t.Draw(graphics, textElement);
							}
						}

						if(textElement.Decoration != null && 
							posText.DecorFront != null)
						{
							graphics.DrawGeometry(textElement.Decoration.Brush, 
												  textElement.Decoration.Pen, 
												  posText.DecorFront);
						}
						
						graphics.Pop();
					}
				}
				if(span is SvgText)
				{
					// Nested text gets the caller's transform, not this span's shifted one.
					DrawText(graphics, (SvgText)span, graphicsTransform);
				}
			}
		}
		

		
	}

	/// <summary>
	/// A formatted text run with its origin and transform, kept for drawing when text is not
	/// rendered as outlines.
	/// </summary>
	class RenderedText
	{

		internal RenderedText(FormattedText text, Point origin, Transform transform)
		{
			this.Text = text;
			this.Origin = origin;
			this.Transform = transform;
		}
		 
		
		/// <summary>
		/// Pushes the stored transform, draws at the stored origin, then pops so the context is
		/// left as it was.
		/// </summary>
		internal void Draw(DrawingContext graphics, SvgText textElement)
		{
			graphics.PushTransform(Transform); 

			graphics.DrawText(Text, Origin);
			
			graphics.Pop();

		}
		 
		private FormattedText Text { get; set; }
		private Point Origin { get; set; }
		private Transform Transform { get; set; }

	}
}
