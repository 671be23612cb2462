/*
 * Lays out SVG text elements in one pass and draws them in a second. RenderTextSpans walks an
 * SvgText and its nested SvgText children recursively, measures each TextRun with FormattedText,
 * and stores on the run its position, size, bounds, flattened glyph paths and RenderedText pieces
 * while advancing a shared pen position. DrawTextSpans later walks the same tree and replays what
 * was stored, shifting each run that is not on a path by the element's text anchor. The current
 * point, summed offsets, path start point and last non-identity transform live on the instance and
 * carry across elements, so layout must run before drawing and elements should be visited in
 * document order.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Svg;
using AnchorMode = A.AnchorKind;

/// <summary>
/// Lays out and draws the spans of text components.
/// </summary>
internal class TextLayoutRenderer
{
	/// <summary>
	/// Pen position where the next run starts; it is NaN until an element carrying a positioning
	/// attribute sets it.
	/// </summary>
	Point _currPoint;
	/// <summary>
	/// Where text on a path continues; NaN means no path has been seen yet, and after each path run
	/// it holds the point returned by GetTextGeometries.
	/// </summary>
	Point _statingPoint;
	/// <summary>
	/// Sum of the DX of every element laid out so far; it is never reset, so nested offsets add up
	/// (parent DX 5 plus child DX 3 shifts the child's runs by 8).
	/// </summary>
	double _dx;
	/// <summary>
	/// Vertical step for the current element: its own text height, or the container's height minus
	/// its own.
	/// </summary>
	double _numbersInRow;
	double _dy;

	/// <summary>
	/// Elements already laid out, so an element reached twice is skipped.
	/// </summary>
	ArrayList _renderedTexts;
	/// <summary>
	/// Last non-identity element transform; an element whose own matrix is identity reuses it.
	/// </summary>
	Matrix _currTransformMatrix;

	internal TextLayoutRenderer(IxvoTran.Svg.Svg svg)
	{
		_renderedTexts = new ArrayList();
		_statingPoint = new Point(double.NaN, double.NaN);
		_currPoint = new Point(double.NaN, double.NaN);

		_currTransformMatrix = new Matrix();

		_dx = 0;
		_dy = 0;
	}

	/// <summary>
	/// Node - visit
	/// </summary>
	internal void RenderTextSpans(DrawingContext context, SvgElement svgElement)
	{
		SvgText txt = svgElement as SvgText;

		//Control for polyduplications
		if (_renderedTexts.Contains(txt))
			return;

		//Position management
		if (txt.SpanElements.Count == 0)
			return;

		_dx += txt.DX;
		_dy += txt.DY;

		//Vertical component of the offset
		Typeface ftype = txt.GetTypeFace();

		FormattedText test = new FormattedText(txt.GetText(), 
											   CultureInfo.CurrentCulture, 
											   System.Windows.FlowDirection.LeftToRight, 
											   ftype, 
											   txt.FontSize, 
											   txt.Brush);
		if(txt.TextContainer == null)
			_numbersInRow = test.Height; 
		else
		{
			SvgText ctnr = txt.TextContainer;
			FormattedText test2 = new FormattedText(ctnr.GetText(), 
													CultureInfo.CurrentCulture, 
													System.Windows.FlowDirection.LeftToRight, 
													ctnr.GetTypeFace(), 
													ctnr.FontSize, 
													ctnr.Brush);

			// Example: container text 30 high and element text 20 high give a step of 10.
			_numbersInRow = test2.Height - test.Height;
		}

		// When either attribute looked up here is present, the point restarts at X and at Y minus
		// the font size (Y 100, size 12 gives 88); otherwise it moves up by the step from the
		// previous point.
		if (txt.Attributes[ResourceStrings.GetString(23707)] != null || txt.Attributes[ResourceStrings.GetString(23710)] != null)
			_currPoint = new Point(txt.X, txt.Y - txt.Font.FontSize);
		else
			_currPoint = new Point(_currPoint.X, _currPoint.Y - _numbersInRow);

		/* Set start of path for display along path */
		// Define the point the text starts from (if it has path)
		if (txt.Path != null && txt.Path.Figures.Count > 0)
		{
			// Only the first element on a path picks the start point; later ones continue from
			// where the previous run ended.
			if(GeometryHelper.IsNaNPoint(_statingPoint))
				_statingPoint = txt.Path.GetFlattenedPathGeometry().Figures[0].StartPoint;
		}

		Matrix transformMatrix = SvgTransformHandler.ComputeMatrix(svgElement, true, false);

		if (!transformMatrix.IsIdentity)
			_currTransformMatrix = transformMatrix;

		//The element has been rendered
		_renderedTexts.Add(txt);

		//Rendering of the element
		foreach (object ob in txt.SpanElements)
		{
			if (ob is TextRun)
			{
				TextRun frmtTxt = (TextRun)ob;
				string text = frmtTxt.Text;

				FormattedText formattedText = new FormattedText(text, 
																CultureInfo.CurrentCulture, 
																System.Windows.FlowDirection.LeftToRight, 
																ftype, 
																txt.FontSize, 
																txt.Brush);

				Size formattedSpanSize = new Size(formattedText.Width, formattedText.Height);

				// Size, indent and position are only filled in when not already set, so explicit
				// values win over measured ones.
				if (!frmtTxt.SizeIsSet)
					frmtTxt.Size = formattedSpanSize;

				PathGeometry path = new PathGeometry();
				double firstLetterWidth = 0;
				bool isSpacePreserved = false;
				bool isRightAligned = false;

				//Measuring the first letter of the span (not only for indentation)
				FormattedText testForIndentation = new FormattedText(text[0].ToString(), 
																	 CultureInfo.CurrentCulture, 
																	 System.Windows.FlowDirection.LeftToRight, 
																	 ftype, 
																	 txt.FontSize, 
																	 txt.Brush);
				// With firstLetterWidth at 0 the default indent is 0 and the shifts below leave X
				// unchanged.
				firstLetterWidth = 0;

				if (!frmtTxt.IndentIsSet)
					frmtTxt.Indent = firstLetterWidth;

				Point newPoint = _currPoint;

				//Calculating the offset on space
				SvgText spanParent = SvgHelper.GetParentText(txt);
				// A run counts as right aligned when the element is multiplied, is the first run
				// of an element with the positioning attribute, or is the first span of its
				// container or parent text; any other run counts as space preserved.
				if (txt.Multiplied || ((txt.Attributes[ResourceStrings.GetString(23707)] != null && ob == txt.SpanElements[0]) || 
					(txt.TextContainer != null &&  txt.TextContainer.SpanElements[0] == txt) ||
					(spanParent != txt && spanParent.SpanElements[0] == txt)))
				{
					isRightAligned = true;
				}
				else
					isSpacePreserved = true;

				if (text == ResourceStrings.GetString(23777))
				{
					  isRightAligned = false;
				}

				if (isRightAligned)
						newPoint = new Point(_currPoint.X - firstLetterWidth, _currPoint.Y);

				if (isSpacePreserved)
					newPoint = new Point(_currPoint.X + firstLetterWidth, _currPoint.Y);

				// On a path, GetTextGeometries lays the glyphs along it and returns the next start
				// point; once that point has left the path's first point, a resource-string prefix
				// is put before the text.
				if(txt.Path != null && txt.Path.Figures.Count > 0)
				{
					//In case of running multiple texts on path add offset between the texts (span)
					if (_statingPoint != txt.Path.GetFlattenedPathGeometry().Figures[0].StartPoint)
						text = ResourceStrings.GetString(23783) + text;

					_statingPoint = SvgHelper.GetTextGeometries(context,
																text, 
																frmtTxt, 
																txt.Font, 
																txt.Pen, 
																txt.Brush, 
																txt.Rotate, 
																txt.Path, 
																_statingPoint, 
																_dx, 
																_dy - _numbersInRow);
				}
				else if (txt.Path == null)
				{
					if (!frmtTxt.PositionIsSet)
						frmtTxt.Position = new Point(newPoint.X, newPoint.Y);

					SvgTextDecoration decor = null;
					Point decorBackStart = new Point(double.NaN, double.NaN);
					Point decorFrontStart = new Point(double.NaN, double.NaN);

					if (txt.Decoration != null)
					{
						decor = txt.Decoration;
						// The back decoration sits one font size below the run's position and the
						// front one half a font size below, both shifted by the summed offsets and
						// indent.
						decorBackStart = new Point(frmtTxt.Position.X + _dx + frmtTxt.Indent,
												 frmtTxt.Position.Y + txt.FontSize + _dy);
						decorFrontStart = new Point(frmtTxt.Position.X + _dx + frmtTxt.Indent,
												 frmtTxt.Position.Y + (txt.FontSize / 2) + _dy);
					}

					if (decor != null && decor.TextDecoration == ResourceStrings.GetString(23780))
					{
						PathGeometry pathDecor = new PathGeometry();
						// The bar is 5% of the font size thick (size 20 gives 1) and spans the
						// run's width plus indent.
						pathDecor.AddGeometry(new RectangleGeometry(new Rect(decorBackStart, new Size(frmtTxt.Size.Width + frmtTxt.Indent,  txt.FontSize * 0.05))));
						frmtTxt.DecorBack = pathDecor.Clone();
					}

					//Note that there may be multiple paths per a generated text symbol because of the coding of complex caligraphic symbols
					formattedText = new FormattedText(text, 
													  CultureInfo.CurrentCulture, 
													  System.Windows.FlowDirection.LeftToRight, 
													  ftype, 
													  txt.FontSize, 
													  txt.Brush);

					Point tmpPoint = new Point(frmtTxt.Position.X + _dx, frmtTxt.Position.Y + _dy);
					Geometry geometry = formattedText.BuildGeometry(tmpPoint);

					path.AddGeometry(geometry);

					// Matrix is a struct, so this copy is changed by Prepend while
					// _currTransformMatrix stays as it was.
					Matrix transform = _currTransformMatrix;
					Matrix rotationMatrix = new Matrix();
					// Rotation by the element's Rotate about a point one font size below the run's
					// position; being prepended, it applies before the element transform.
					rotationMatrix.RotateAtPrepend(txt.Rotate, frmtTxt.Position.X + _dx, frmtTxt.Position.Y + txt.FontSize + _dy);
					transform

					.Prepend(rotationMatrix);

					MatrixTransform treeComponentTransform = new MatrixTransform(transform);
					path.Transform = treeComponentTransform;
					path = path.GetFlattenedPathGeometry();

					Rect pos = path.Bounds;

					// Bounds start as Rect.Empty and are unioned with each new layout of the run.
					if (frmtTxt.Bounds.IsEmpty)
						frmtTxt.Bounds = pos;
					else
						frmtTxt.Bounds = Rect.Union(frmtTxt.Bounds, pos);

					frmtTxt.Paths.Add(path.Clone());

					// When glyphs are not drawn as geometry, the FormattedText is kept with the
					// same point and transform so Draw gives the same placement.
					if (!IxvoTran.Svg.SvgText.DrawAsPath)
						frmtTxt.RenderedTexts.Add(new RenderedText(formattedText, tmpPoint, treeComponentTransform));

					// The next run starts right after this one, at newPoint plus its measured
					// width.
					_currPoint = new Point(newPoint.X + formattedSpanSize.Width, newPoint.Y);

					if (decor != null && decor.TextDecoration == ResourceStrings.GetString(23794))
					{
						PathGeometry pathDecor = new PathGeometry();
						pathDecor.AddGeometry(new RectangleGeometry(new Rect(decorFrontStart, new Size(formattedSpanSize.Width + frmtTxt.Indent,  txt.FontSize * 0.05))));
						frmtTxt.DecorFront = pathDecor.Clone();
					}
				}
			}

			// Nested text elements are laid out in place, sharing the pen position and offsets.
			if (ob is SvgText)
				RenderTextSpans(context, (SvgElement)ob);
		}
	}

	/// <summary>
	/// Node - visit
	/// </summary>
	internal void DrawTextSpans(DrawingContext context, SvgElement svgElement, Matrix svgElementTransform)
	{
		SvgText txt = svgElement as SvgText;

		foreach (object ob in txt.SpanElements)
		{
			if (ob is TextRun)
			{
				TextRun frmtTxt = (TextRun)ob;

				// Runs on a path are drawn without anchor shift or pushed transform; continue
				// skips the rest of the loop body.
				if (txt.Path != null)
				{
					if (SvgText.DrawAsPath)
					{
						foreach (PathGeometry path in frmtTxt.Paths)
						{
							if (path.Figures.Count > 0)
								context.DrawGeometry(txt.Brush, txt.Pen, path);
						}
					}
					else
					{
						foreach (RenderedText formattedText in frmtTxt.RenderedTexts)
						{
							formattedText.Draw(context, txt);
						}
					}
					continue;
				}

				//Running the spans through a transfom(y) matrix
				double dx = txt.X;

				// Anchor shift from bounds: width 40 gives -20 for Middle and -40 for End, added
				// as a translation after the element transform.
				if (AnchorMode.Middle == txt.TextAnchor)
					dx -= (frmtTxt.Bounds.Width / 2);
				else if (AnchorMode.End == txt.TextAnchor)
					dx -= (frmtTxt.Bounds.Width);

				//This is because of the span transform
				Matrix runTransform = svgElementTransform;
				runTransform.Translate(dx - txt.X, 0);
				// Each push here is matched by the Pop after the front decoration.
				context.PushTransform(new MatrixTransform(runTransform));

				// Back decoration, then glyphs, then front decoration, so the front bar lies over
				// the text.
				if (txt.Decoration != null && frmtTxt.DecorBack != null)
					context.DrawGeometry(txt.Decoration.Brush, txt.Decoration.Pen, frmtTxt.DecorBack);

				if (SvgText.DrawAsPath)
				{
					foreach (PathGeometry path in frmtTxt.Paths)
					{
						if (path.Figures.Count > 0)
							context.DrawGeometry(txt.Brush, txt.Pen, path);
					}
				}
				else
				{
					foreach (RenderedText formattedText in frmtTxt.RenderedTexts)
					{
						formattedText.Draw(context, txt);
					}
				}

				if (txt.Decoration != null && frmtTxt.DecorFront != null)
					context.DrawGeometry(txt.Decoration.Brush, txt.Decoration.Pen, frmtTxt.DecorFront);

				context.Pop();
			}

			// Nested elements are drawn with the same element transform, not their own.
			if (ob is SvgText)
				DrawTextSpans(context, (SvgElement)ob, svgElementTransform);
		}
	}
}
