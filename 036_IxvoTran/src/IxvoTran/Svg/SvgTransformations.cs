/*
 * Lays out SVG text spans and later draws them. AssignLocationToString walks a text's spans and
 * measures each one. It positions each span from x and y attributes or from where the previous
 * span ended, then stores outlines, bounds, decoration bars and optionally formatted text on the
 * span. Spans on a path go to SvgHelper.DrawStringAlongPath instead. DrawString replays what the
 * spans hold, shifting off-path spans for text-anchor. Positions, offsets and the transform live
 * in fields, so one instance carries layout state from text to text, and nested texts are handled
 * by recursion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Used in combination with the SvgViewer to display SVG files.
	/// </summary>
	internal class SvgTransformations
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SvgTransformations"/> class.
		/// </summary>
		/// <param name="svg">The SVG to process.</param>
		public SvgTransformations(Svg svg)
		{
			tspanFigureQueue = new System.Collections.ArrayList();
			// NaN means no position is known yet: prevLocation is checked with IsNaN before the
			// first path text sets it.
			prevLocation = new Point(double.NaN, double.NaN);
			Location = new Point(double.NaN, double.NaN);
			tspanMatrix = new Matrix();
			xOffset = 0;
			yOffset = 0;
		}

		#region Members

		/// <summary>
		/// Start point on the path for the next path span; after each path span it takes the point
		/// returned by the path helper.
		/// </summary>
		Point prevLocation;

		/// <summary>
		/// Top-left corner where the next off-path span starts.
		/// </summary>
		Point Location;
		double xOffset;
		double yOffset;
		/// <summary>
		/// Amount Location moves up for a text without x or y; it is also taken off the y offset
		/// for path text.
		/// </summary>
		double textBlockSize;

		/// <summary>
		/// Texts already laid out, checked on entry so that each text is processed once per
		/// instance.
		/// </summary>
		System.Collections.ArrayList tspanFigureQueue;
		/// <summary>
		/// Last non-identity global transform; a text whose own transform is identity reuses the
		/// previous one.
		/// </summary>
		Matrix tspanMatrix;

		#endregion

		#region Methods

        internal void AssignLocationToString(DrawingContext context, SvgElement element)
		{
			SvgText text = element as SvgText;
			
			if (tspanFigureQueue.Contains(text)) {
				return;
			}

			if (text.SpanElements.Count == 0) {
				return;
			}

			// These are running totals across calls, so a nested text adds its dx and dy to its
			// parent's.
			xOffset += text.DX;
			yOffset += text.DY;

			Typeface localTypeface = text.GetTypeface();

			FormattedText formatedString = new FormattedText(
					text.GetText(),
					System.Globalization.CultureInfo.CurrentCulture,
					FlowDirection.LeftToRight,
					localTypeface,
					text.FontSize,
					text.Brush);

            // A top-level text uses its own line height. A nested text uses the height of its
            // parent's TextDecoration string in the parent's font, minus its own height.
            if (text.TextContainer == null)
            {
                textBlockSize = formatedString.Height;
            }
            else
            {
                SvgText parent = text.TextContainer as SvgText;
                FormattedText parentTest = new FormattedText(parent.TextDecoration, System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, parent.GetTypeface(), parent.FontSize, parent.Brush);
                textBlockSize = parentTest.Height - formatedString.Height;
            }
			// SVG y names the baseline, but BuildGeometry takes a top-left corner, so the font
			// size is subtracted. Without x or y, the text continues from the previous Location,
			// moved up by textBlockSize.
			if (text.Attributes["x"] != null || text.Attributes["y"] != null) {
				this.Location = new Point(text.X, text.Y - text.Font.FontSize);
			}
			else {
				this.Location = new Point(this.Location.X, this.Location.Y - textBlockSize);
			}

			// Only the first path text sets the start point; later ones continue from the returned
			// point.
			if ((text.Path != null) && double.IsNaN(prevLocation.X)) {
				prevLocation = text.Path.GetFlattenedPathGeometry().Figures[0].StartPoint;
			}
            Matrix tspanM = SvgViewer.GetGlobalTransform(element, true, false);
            if (!tspanM.IsIdentity) this.tspanMatrix = tspanM;
            // The text is queued before its spans are walked, so a repeated call for it returns at
            // the top.
            tspanFigureQueue.Add(text);

			IEnumerator enumerator = text.SpanElements.GetEnumerator();			
			while (enumerator.MoveNext())
			{
				object object_span = enumerator.Current;
				if (object_span is SvgTspan) {
					SvgTspan tspan = (SvgTspan)object_span;
					string printString = tspan.Text;

					FormattedText formatedPrintString = new FormattedText(
						printString,
						System.Globalization.CultureInfo.CurrentCulture,
						FlowDirection.LeftToRight,
						localTypeface,
						text.FontSize,
						text.Brush);

					Size s = new Size(formatedPrintString.Width, formatedPrintString.Height);

                    // Size, Indent and Position are filled only when unset, so values assigned
                    // earlier take precedence.
                    if (!tspan.SizeIsSet)
                        tspan.Size = s;

					PathGeometry combinedFigure = new PathGeometry();

                    double DeltaMove = 0;
					bool alignRight = false;
                    bool alignLeft = false;
					
                    DeltaMove = 0;

                    if (!tspan.IndentIsSet)
                        tspan.Indent = DeltaMove;


                    Point tspanPosition = Location;

                    SvgText mqText = SvgHelper.MQ(text);
                    if (text.Multiplied || ((text.Attributes["x"] != null && (object_span == text.SpanElements[0])) ||
                        (text.TextContainer != null && text.TextContainer.SpanElements[0] == text) || ((mqText != text) && (mqText.SpanElements[0] == text))))
                    {
                        alignRight = true;
                    }
                    else
                    {
                        alignLeft = true;
                    }

                    if (printString == "\r")
                        alignRight = false;

                    if (alignRight)
                        tspanPosition = new Point(Location.X - DeltaMove, Location.Y);
                    if (alignLeft)
                        tspanPosition = new Point(Location.X + DeltaMove, Location.Y);

					if (text.Path != null) {

                        // A path span that does not start at the path's first point gets a leading
                        // newline in the string passed on.
                        if (prevLocation != text.Path.GetFlattenedPathGeometry().Figures[0].StartPoint)
                        {
                            printString = "\n" + printString;
                        }
						prevLocation = SvgHelper.DrawStringAlongPath(context, printString, tspan, text.Font, text.Pen, text.Brush, text.Rotate, text.Path, prevLocation, xOffset, yOffset - textBlockSize);
					}
					else {
						if (!tspan.PositionIsSet)
						   tspan.Position = new Point(tspanPosition.X,  tspanPosition.Y);

                       SvgTextDecoration decor = null;
                       Point decorBack = new Point(double.NaN, double.NaN);
                       Point decorFront = new Point(double.NaN, double.NaN);

						// Bars are placed relative to the span's top: line-through half a font
						// size below it and underline a full font size below it. Both are 5% of
						// the font size thick, so 1 unit for a 20-unit font.
						if (text.Decoration != null) {
							decor = (SvgTextDecoration)text.Decoration;
							decorBack = new Point(tspan.Position.X + xOffset + tspan.Indent, tspan.Position.Y + text.FontSize / 2 + yOffset);
							decorFront = new Point(tspan.Position.X + xOffset + tspan.Indent, tspan.Position.Y + text.FontSize + yOffset);
						}

                        if (decor != null) {
                            if (decor.TextDecoration == "line-through")
                            {
                                PathGeometry decorationFigure = new PathGeometry();
                                // Line-through width comes from the span's stored Size, while
                                // underline width comes from this pass's measured width.
                                decorationFigure.AddGeometry(new RectangleGeometry(new Rect(decorBack, new Size(tspan.Size.Width + tspan.Indent, text.FontSize * 0.05f))));
                                tspan.DecorBack = decorationFigure.Clone();
                            }
                        }

                        FormattedText formatedString2 = new FormattedText(
                        printString,
						System.Globalization.CultureInfo.CurrentCulture,
						FlowDirection.LeftToRight,
						localTypeface,
						text.FontSize,
						text.Brush);

                        Point insertionPoint = new Point(tspan.Position.X + xOffset, tspan.Position.Y + yOffset);
                        Geometry contour = formatedString2.BuildGeometry(insertionPoint);

						combinedFigure.AddGeometry(contour);

						// Matrix is a value type, so tspanMatrix is left unchanged. Prepend makes
						// the rotation about the span's lower-left corner happen before the global
						// transform.
						Matrix rotMatrix = tspanMatrix;
						Matrix m1 = new Matrix();
						m1.RotateAtPrepend(text.Rotate, tspan.Position.X + xOffset, tspan.Position.Y + text.FontSize + yOffset);
						rotMatrix.Prepend(m1);

						MatrixTransform transform = new MatrixTransform(rotMatrix);

						combinedFigure.Transform = transform;

                        combinedFigure = combinedFigure.GetFlattenedPathGeometry();
                        
                        // These bounds are the width that DrawString uses for text-anchor; several
                        // outlines on one span are unioned.
                        Rect bounds = combinedFigure.Bounds;
                        if (tspan.Bounds.IsEmpty)
                            tspan.Bounds = bounds;
                        else
                            tspan.Bounds = Rect.Union(tspan.Bounds, bounds);

                        tspan.Paths.Add(combinedFigure.Clone());

                        // Keeping the formatted text with its transform lets DrawString draw real
                        // text instead of outlines.
                        if (!SvgText.DrawAsPath)
                            tspan.RenderedTexts.Add(new RenderedText(formatedString2, insertionPoint, transform));

						// The next off-path span starts right after this span's measured width.
						Location = new Point(tspanPosition.X + s.Width, tspanPosition.Y);

                        if (decor != null)
                        {
                            if (decor.TextDecoration == "underline")
                            {
                                PathGeometry undeclineFigure = new PathGeometry();
                                undeclineFigure.AddGeometry(new RectangleGeometry(new Rect(decorFront, new Size(s.Width + tspan.Indent, text.FontSize * 0.05f))));
                                tspan.DecorFront = undeclineFigure.Clone();
                            }
                        }
					}
				}

				// Nested texts are laid out in order with the same fields, continuing from this
				// Location and these offsets.
				if (object_span is SvgText) {
					AssignLocationToString(context, (SvgElement)object_span);
				}
			}			
		}

		/// <summary>
		/// Only draws what the layout pass stored on the spans, so AssignLocationToString must run
		/// first.
		/// </summary>
		internal void DrawString(DrawingContext context, SvgElement element, Matrix offsetMatrix)
		{
			SvgText text = element as SvgText;

			IEnumerator enumerator = text.SpanElements.GetEnumerator();
			while (enumerator.MoveNext())
			{
				object object_span = enumerator.Current;
				if (object_span is SvgTspan)
				{
                    SvgTspan tspan = (SvgTspan)object_span;
					// Path spans are drawn as stored, with no text-anchor shift and no
					// offsetMatrix.
					if (text.Path != null) {
						if (SvgText.DrawAsPath) {
                            foreach (PathGeometry path in tspan.Paths)
                            {
                                if (path.Figures.Count > 0)
                                {
                                    context.DrawGeometry(text.Brush, text.Pen, path);
                                }
                            }
                        }
                        else
                            foreach (RenderedText rt in tspan.RenderedTexts)
                                rt.Draw(context, text);
					} else {
                        double xOffset = text.X;
                        // For example, x = 100 and a span width of 40 with middle anchor give
                        // xOffset 80, so the span is translated by −20 after offsetMatrix.
                        if (TextAnchor.Middle == text.TextAnchor)
                        {
                            xOffset -= tspan.Bounds.Width / 2;
                        }
                        else if (TextAnchor.End == text.TextAnchor)
                        {
                            xOffset -= tspan.Bounds.Width;
                        }
                       
                        // The translation is applied to a copy, so later spans and nested texts
                        // do not keep this span's shift.
                        Matrix spanMatrix = offsetMatrix;
                        spanMatrix.Translate(xOffset - text.X, 0);
                        context.PushTransform(new MatrixTransform(spanMatrix));
                        // Line-through is drawn before the glyphs so it sits behind them;
                        // underline is drawn after them, on top.
                        if (text.Decoration!=null)
                        {
                            if (tspan.DecorBack != null)
                            {
                                context.DrawGeometry(text.Decoration.Brush, text.Decoration.Pen, tspan.DecorBack);
                            }
                        }
                        if (SvgText.DrawAsPath)
                        {
                            foreach (PathGeometry path in tspan.Paths)
                            {
                                if (path.Figures.Count > 0)
                                {
                                    context.DrawGeometry(text.Brush, text.Pen, path);
                                }
                            }
                        }
                        else
                            foreach (RenderedText rt in tspan.RenderedTexts)
                                rt.Draw(context, text);

                        if (text.Decoration != null)
                        {
                            if (tspan.DecorFront != null)
                            {
                                context.DrawGeometry(text.Decoration.Brush, text.Decoration.Pen, tspan.DecorFront);
                            }
                        }
						// Matches the PushTransform above.
						context.Pop();
					}
				}

				if (object_span is SvgText) {
					// Nested texts get the unshifted offsetMatrix.
					DrawString(context, (SvgElement)object_span, offsetMatrix);
				}
			}
		}

		#endregion
	}

    /// <summary>
    /// Holds a formatted string with its origin and transform so it can be drawn later as text;
    /// Draw pushes the transform around the text and pops it afterwards.
    /// </summary>
    class RenderedText
    {
        FormattedText formatedText;
        Point origin;
        Transform transform;

        internal RenderedText(FormattedText student, Point point, Transform transform)
        {
            this.Text = student;
            this.Origin = point;
            this.Transform = transform;
        }

        internal void Draw(DrawingContext context, SvgText text)
        {
            context.PushTransform(Transform);
            context.DrawText(Text, Origin);
            context.Pop();
        }

        FormattedText Text
        {
            get { return formatedText; }
            set { formatedText = value; }
        }
        Point Origin
        {
            get { return origin; }
            set { origin = value; }
        }
        Transform Transform
        {
            get { return transform; }
            set { transform = value; }
        }
    }
}
