/*
 * Lays out nested SVG text and then draws it in two passes that share one renderer instance. sumDY
 * walks an SvgText and its nested SvgText children depth first. It accumulates DX and DY offsets
 * and a text cursor in instance fields, and stores each span's position, size, glyph geometry,
 * bounds and decoration rectangles on the span. DrawText then walks the same tree and draws only
 * what sumDY stored, shifting each span for the text anchor. sumDY must therefore run before
 * DrawText for a given element.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Collections;
using IxvoTran.Svg;

namespace IxvoTran.Svg.Rendering {
	/// <summary>
	/// Lays out and draws the spans of text elements.
	/// </summary>
	internal class SvgTextRenderer {
		/// <summary>
		/// startPoint is the running position along a text path; currentPoint is the running cursor
		/// for text that is not on a path. Both start as NaN to mean unset.
		/// </summary>
		Point startPoint = new Point(Double.NaN,Double.NaN);

		Point currentPoint = new Point(Double.NaN,Double.NaN);
        /// <summary>
        /// currentindent and currentdy sum the DX and DY of every text laid out by this instance
        /// and are never reset, so later and nested texts inherit earlier offsets.
        /// </summary>
        double currentindent;
        double currentdy;
        double linesheight;
		/// <summary>
		/// Holds the SvgText nodes already laid out, so that each node is laid out once per
		/// renderer.
		/// </summary>
		ArrayList processedSpans;
		/// <summary>
		/// The last non-identity element transform seen, applied to all later glyph geometry.
		/// </summary>
		Matrix startMatrix;
        
		/// <summary>
		/// Trough this class we get texts, which we needed to get  their pats
		/// </summary>
		/// <param name="s"></param>
		public SvgTextRenderer(Svg s)	{
			processedSpans = new ArrayList();
			startPoint = new Point(Double.NaN, Double.NaN);
			currentPoint = new Point(Double.NaN, Double.NaN);
			startMatrix = new Matrix();
            currentindent = 0.0;
            currentdy =0.0;
		}

        /// <summary>
        /// Lays out one SvgText node and recurses into its nested SvgText children in document
        /// order. It returns early for a node already processed or one with no span elements.
        /// </summary>
        internal void sumDY(DrawingContext drawing, SvgElement element){
            SvgText spannode = element as SvgText;
            if(processedSpans.Contains(spannode)) {return;}
			if(spannode.SpanElements.Count==0) return;

            //change in geometry
            this.currentindent +=spannode.DX;
            this.currentdy +=spannode.DY;
			// Get formatted text instance with span text
			FormattedText ft = new FormattedText(spannode.GetText(), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, 
				new Typeface(spannode.FontFamily.Source), spannode.FontSize , spannode.Brush);
			// A top-level text uses its own full height as the line height. A nested one uses the
			// parent text height minus its own height.
			if(spannode.TextContainer==null){
				this.linesheight = ft.Height;
			}
			else{
				SvgText par = spannode.TextContainer;
				FormattedText ft2 = new FormattedText(par.GetText(), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, 
					new Typeface(par.FontFamily.Source), par.FontSize , par.Brush);
				this.linesheight = ft2.Height - ft.Height;
			}
            // An explicit x or y restarts the cursor there, with y lifted by the font size because
            // BuildGeometry takes the top of the text box as its origin. Otherwise the cursor
            // moves up by linesheight.
            if(spannode.Attributes["x"]!=null || spannode.Attributes["y"]!=null){
                this.currentPoint = new Point(spannode.X, spannode.Y - spannode.Font.FontSize);
            }
            else {
                this.currentPoint = new Point(this.currentPoint.X, this.currentPoint.Y - linesheight);
            }
            // startPoint is taken from the first figure of the path only while it is still unset.
            if(spannode.Path != null && PointHelper.IsEmpty(this.startPoint)) this.startPoint= spannode.Path.GetFlattenedPathGeometry().Figures[0].StartPoint;
            // An identity transform keeps the previous startMatrix rather than clearing it.
            Matrix tm = TransformHelper.CalculateTransformMatrix(element, true, false);
            if(!tm.IsIdentity){
                this.startMatrix = tm;
            }
            this.processedSpans.Add(spannode);

			foreach(object res in spannode.SpanElements){
				if(res is TextSpan) {
					TextSpan span = (TextSpan)res;
					string text = span.Text;
					// Get formatted text instance with span text

					FormattedText ft_buff = 
						new FormattedText(text, 
						System.Globalization.CultureInfo.CurrentCulture, 
						FlowDirection.LeftToRight, 
						new Typeface(spannode.FontFamily.Source), 
						spannode.FontSize , 
						spannode.Brush);

					// spansize measures the whole span text; it is used for advancing the cursor
					// and for line-through width.
					Size spansize = new Size(ft_buff.Width, ft_buff.Height);


					if(!span.SizeIsSet) span.Size = spansize;

						PathGeometry g = new PathGeometry();
					
						double charwidth = 0;

					// The span text must not be empty, because text[0] throws on an empty string.
					ft_buff = new FormattedText(text[0].ToString(), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(spannode.FontFamily.Source), spannode.FontSize, spannode.Brush);

                    charwidth = 0;


					if(!span.IndentIsSet) span.Indent = charwidth;

                    // This local copy of the cursor is what the span is placed at; the field is
                    // advanced from it after the span is laid out.
                    Point currentPoint = this.currentPoint;

					SvgText outerElement = SvgHelper.OuterElement(spannode);

					bool isCharPlus = false;
					bool isCharMinus = false;
					if( spannode.Multiplied 
						|| ((spannode.Attributes["x"]!= null) && (res == spannode.SpanElements[0]))
						|| (spannode.TextContainer != null && spannode.TextContainer.SpanElements[0] == spannode)
						|| (outerElement != spannode && outerElement.SpanElements[0] == spannode) ) {

						isCharMinus=true;			

					} else {
						isCharPlus = true;
					}
						
					//space char as a the first char
					if( text == "1") { isCharMinus =false; }
					    
					// With charwidth at 0, both the minus and plus shifts leave the local cursor
					// equal to the field.
					if(isCharMinus) currentPoint = new Point(this.currentPoint.X - charwidth, this.currentPoint.Y);

					if(isCharPlus) currentPoint = new Point(this.currentPoint.X + charwidth, this.currentPoint.Y);


                    if(spannode.Path != null){
                        // A span that does not begin at the path start gets a leading space to
                        // separate it from the previous span.
                        if(this.startPoint != spannode.Path.GetFlattenedPathGeometry().Figures[0].StartPoint){
                            text = " "+text;
                        }
                        // DrawTextAlongPath returns the point where the next span on the path
                        // continues.
                        this.startPoint = SvgHelper.DrawTextAlongPath(drawing, text, span, spannode.Font, spannode.Pen, spannode.Brush, spannode.Rotate,
                        spannode.Path, this.startPoint, this.currentindent, this.currentdy - linesheight);
                    }
                    else{
                        if(!span.PositionIsSet)
						span.Position = new Point(currentPoint.X,currentPoint.Y);

                    SvgTextDecoration decor = null;
                    Point dbpoint = new Point(Double.NaN, Double.NaN);
                    Point dfpoint = new Point(Double.NaN, Double.NaN);
                    if(spannode.Decoration != null){
                        decor = spannode.Decoration;
                        // The underline sits one font size below the span origin and the
                        // line-through half a font size below it, both shifted by the accumulated
                        // indent and dy.
                        dbpoint = new Point(span.Position.X + this.currentindent + span.Indent, span.Position.Y + spannode.FontSize + this.currentdy);
                        dfpoint = new Point(span.Position.X + this.currentindent + span.Indent, span.Position.Y + spannode.FontSize/2 + this.currentdy);
                    }
                  
                    if(decor != null && (decor.TextDecoration == "underline"))
                    {

                            PathGeometry gback = new PathGeometry();                        
                            // The underline bar is 5% of the font size thick; for example, a
                            // 20-unit font gives a 1-unit bar.
                            gback.AddGeometry(new RectangleGeometry(new Rect(dbpoint, new Size(span.Size.Width + span.Indent, spannode.FontSize * 0.05f))));
                            span.DecorBack = gback.Clone();
                         }

					ft_buff = 
						new FormattedText(text, 
						System.Globalization.CultureInfo.CurrentCulture, 
						FlowDirection.LeftToRight, 
						new Typeface(spannode.FontFamily.Source), 
						spannode.FontSize , 
						spannode.Brush);
  
                        // Glyph geometry is built at the stored position plus the accumulated
                        // indent and dy.
                        Geometry textGeometry = ft_buff.BuildGeometry(new Point(span.Position.X + this.currentindent, span.Position.Y + this.currentdy));
                        
                        g.AddGeometry(textGeometry);
							
						// Matrix is a struct, so m is a copy and Prepend leaves startMatrix
						// unchanged. The span's rotation about its lifted baseline point applies
						// before startMatrix.
						Matrix m = this.startMatrix;
						Matrix m2 = new Matrix();
						m2.RotateAtPrepend(spannode.Rotate, span.Position.X + this.currentindent, span.Position.Y + spannode.FontSize + this.currentdy);
						m.Prepend(m2);
						g.Transform = new MatrixTransform(m);

						// Flattening bakes the transform into the coordinates, so the bounds and
						// stored paths are already transformed.
						g = g.GetFlattenedPathGeometry();
					
                        Rect bound = g.Bounds;

								// Repeated layouts of a span grow its bounds by union instead of
								// replacing them.
								if(!span.Bounds.IsEmpty){
									span.Bounds = Rect.Union(span.Bounds,bound);
								}
								else	{
									span.Bounds = bound;
								}
                       	span.Paths.Add(g.Clone());

						// The cursor advances by the full span width, so the next span starts
						// where this one ends.
						this.currentPoint = new Point(currentPoint.X + spansize.Width, currentPoint.Y);
                       
                       if(decor != null && (decor.TextDecoration == "line-through"))
                        {

                            PathGeometry gfront = new PathGeometry();
                            // Line-through uses spansize for its width, where the underline uses
                            // the stored span.Size.
                            gfront.AddGeometry(new RectangleGeometry(new Rect(dfpoint, new Size(spansize.Width + span.Indent, spannode.FontSize * 0.05f))));
                            span.DecorFront = gfront.Clone();

                        }
                    }
				}

				if(res is SvgText){
					sumDY(drawing,(SvgElement)res);
				}
			}
        }

		/// <summary>
		/// Draws the text
		/// </summary>
		/// <param name="drawing"></param>
		/// <param name="element"></param>
		/// <param name="m"></param>
		internal void DrawText(DrawingContext drawing, SvgElement element, Matrix m){
					// Draws the geometry that sumDY stored for each span, then recurses into
					// nested SvgText elements.
					SvgText s = element as SvgText;
					Matrix baseMatrix = m;

                    foreach(object res in s.SpanElements)
                    {
					if(res is TextSpan){
						TextSpan span = (TextSpan)res;

                        // Text on a path is drawn as stored, with no anchor shift and no pushed
                        // transform.
                        if(s.Path != null){
						foreach(PathGeometry pg  in span.Paths){
							if(pg.Figures.Count > 0) {
								drawing.DrawGeometry(s.Brush, s.Pen, pg);
							}
                            }
						}
						else{
                        
						// Example: with Bounds.Width 40, a middle anchor shifts the span by -20
						// and an end anchor by -40.
						double x = s.X;
						//встравнивание
						if(SvgTextAnchor.Middle == s.TextAnchor)
						{
							x -= (span.Bounds.Width / 2);
						}
						else if(SvgTextAnchor.End == s.TextAnchor)
						{
							x -= (span.Bounds.Width);
						}

                        // m is passed by value and reset for each span, so the anchor shift applies
                        // to this span and to the nested elements drawn after it within this call,
                        // but not to sibling spans or the caller's matrix.
                        m = baseMatrix;
                        m.Translate(x - s.X ,0);

                        // Each span pushes its own transform and pops it after drawing, so the
                        // pushes stay balanced.
                        drawing.PushTransform(new MatrixTransform(m));
						
                        // Drawing order is underline first, then the glyphs, then line-through on
                        // top.
                        if(s.Decoration != null){
                            if(span.DecorBack != null){
                                drawing.DrawGeometry(s.Decoration.Brush, s.Decoration.Pen, span.DecorBack);
                            }
                        }
                        
                        foreach(PathGeometry pg  in span.Paths){
							if(pg.Figures.Count > 0) {
								drawing.DrawGeometry(s.Brush, s.Pen, pg);
							}
						}
                            if(s.Decoration != null){
                                if(span.DecorFront != null){
                                    drawing.DrawGeometry(s.Decoration.Brush, s.Decoration.Pen, span.DecorFront);
                                }
                            }
                        drawing.Pop();
					    }
                    }
                    // The parent's transform has already been popped here, so the nested call's
                    // own pushes are not stacked on it. If no span came before, m is still the
                    // caller's matrix.
                    if(res is SvgText){
						DrawText(drawing, (SvgElement)res, m);
					}
				}
		}
	}
}
