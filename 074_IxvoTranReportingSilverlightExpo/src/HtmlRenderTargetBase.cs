/*
 * Turns a tree of Silverlight elements into one HTML document in which every rectangle, border,
 * text block and image is an absolutely positioned element, with sizes written in points. A caller
 * first runs BeginRender, which starts the head and resets the offsets. It then runs AddPage for
 * each page and Render for the page's elements. EndRender closes the document, and a subclass's
 * Save writes out what GetHtml returns. All of these share one StringBuilder plus the running
 * translatex/translatey offsets. Render recurses into the children of Border elements only, and a
 * ProcessImage handler decides whether each bitmap gets an img tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Linq;

namespace IxvoTran.Reporting.Silverlight.Export
{
    /// <summary>
    /// Base for HTML render targets; subclasses supply only Save and may hook into OnBeginRender,
    /// OnRenderHead and OnProcessImage.
    /// </summary>
    public abstract class HtmlRenderTargetBase : IRenderTarget
    {
        /// <summary>
        /// Every number is formatted with the invariant culture so CSS values keep a dot as decimal
        /// separator, e.g. "12.5pt" rather than "12,5pt".
        /// </summary>
        private static System.Globalization.CultureInfo InvariantCulture = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// Backing delegate for the ProcessImage event; it stays null until a handler subscribes.
        /// </summary>
        private EventHandler<ImageEventArgs> processImage;
        private StringBuilder html;
        private double translatex;
        private double translatey;
        /// <summary>
        /// Height of the last added page in unconverted units; zero means no page has been added
        /// yet since BeginRender.
        /// </summary>
        private double previousPageHeight;

        /// <summary>
        ///   Saves the rendered page to specified stream
        /// </summary>
        public abstract void Save(Stream stream);

        /// <summary>
        /// RenderOpacity starts as true while RenderPages and RenderPageShadows keep the bool
        /// default of false, so no page frames are drawn unless a caller asks.
        /// </summary>
        protected HtmlRenderTargetBase()
	    {
            this.MetaTags = new Dictionary<string, string>();
            this.RenderOpacity = true;
	    }

        void IRenderTarget.AddPage(Size size)
        {
            // The first page stays at the start offset; each later page is pushed down by the
            // previous page's height plus a gap of 20, e.g. a first page of height 1056 sits at 5
            // and the second at 5 + 1056 + 20 = 1081.
            if (previousPageHeight != 0)
            {
                translatey += previousPageHeight + 20;
            }

            // Offsets and sizes are kept unconverted and only converted here, since the HTML below
            // states them in "pt".
            double left = GraphicsUnit.WpfPoint.Convert(translatex, GraphicsUnit.Point);
            double top = GraphicsUnit.WpfPoint.Convert(translatey, GraphicsUnit.Point);
            double width = GraphicsUnit.WpfPoint.Convert(size.Width, GraphicsUnit.Point);
            double height = GraphicsUnit.WpfPoint.Convert(size.Height, GraphicsUnit.Point);
            // The shadow is drawn offset right and down by 5 units before the page, so the page
            // rectangle painted afterwards covers all of it but the protruding edge.
            double shadowOffset = GraphicsUnit.WpfPoint.Convert(5, GraphicsUnit.Point);

            // Page frames are optional, but the vertical offset and previousPageHeight are updated
            // either way so content of later pages still stacks below earlier ones.
            if (this.RenderPages)
            {
                // The shadow has no border color and a grey background, both at opacity 255, so
                // RenderHtmlRect emits it as a single table.
                if (this.RenderPageShadows)
                {
                    // Page shadow
                    html.AppendLine(RenderHtmlRect(
                      left + shadowOffset, top + shadowOffset, width, height,
                      "pt", null, 255, new Thickness(0), "", "#999999", 255));
                }

                // Page
                html.AppendLine(RenderHtmlRect(
                    left, top, width, height,
                    "pt", "#000000", 255, new Thickness(1), "px", "#ffffff", 255));
            }

            // Remembered so the next AddPage call can advance translatey past this page.
            previousPageHeight = size.Height;
        }

        /// <summary>
        /// Renders a HTML rectangle
        /// </summary>
        private string RenderHtmlRect(double left, double top, double width, double height, string units,
            string borderColor, int borderOpacity, Thickness borderThickness, string borderUnit, string backgroundColor, int backgroundOpacity)
        {
            // Background included in HTML style
            string style = "";
            // A null backgroundColor leaves the background out of the style, so the table is
            // transparent.
            if (backgroundColor != null)
            {
                style = string.Format(InvariantCulture, " background: {0};", backgroundColor);
            }

            // Border included in HTML style
            string borderStyle = "";
            // A null borderColor means no border CSS at all; the thickness and its unit are then
            // ignored.
            if (borderColor != null)
            {
                // Equal sides use the short "border" form; otherwise a 1px solid border sets style
                // and color and each side's width is overridden one by one.
                if (
                    (borderThickness.Left == borderThickness.Top) &&
                    (borderThickness.Left == borderThickness.Right) &&
                    (borderThickness.Left == borderThickness.Bottom)
                )
                {
                    borderStyle = string.Format(InvariantCulture, " border: solid {0}{1} {2};", borderThickness.Left, borderUnit, borderColor);
                }
                else
                {
                    borderStyle = string.Format(InvariantCulture, " border: solid 1px {0};", borderColor);

                    borderStyle += string.Format(InvariantCulture, " border-left-width: {0}{1};", borderThickness.Left, borderUnit);
                    borderStyle += string.Format(InvariantCulture, " border-top-width: {0}{1};", borderThickness.Top, borderUnit);
                    borderStyle += string.Format(InvariantCulture, " border-right-width: {0}{1};", borderThickness.Right, borderUnit);
                    borderStyle += string.Format(InvariantCulture, " border-bottom-width: {0}{1};", borderThickness.Bottom, borderUnit);
                }
            }

            // If the opacity of the background and the opacity of the border is the different,
            // We need to render them separately
            if (borderOpacity != backgroundOpacity)
            {
                // Background and border get separate stacked tables so each can carry its own
                // opacity; a part whose opacity is 0 yields an empty string and no table.
                string background = "";
                if (backgroundOpacity != 0)
                {
                    string html_opacity = RenderHtmlOpacity(backgroundOpacity);

                    background = string.Format(InvariantCulture,
                        @"<table cellpadding=""0"" cellspacing=""0"" style=""position: absolute; left: {0}{4}; top: {1}{4}; width: {2}{4}; height: {3}{4};{5}{6}""><tr><td></td></tr></table>",
                        left, top, width, height,
                        units, style,
                        html_opacity
                    );
                }

                string border = "";
                // Only the border style goes into this table, so its opacity does not affect the
                // background table drawn beneath it.
                if (borderOpacity != 0)
                {
                    string html_opacity = RenderHtmlOpacity(borderOpacity);

                    border = string.Format(InvariantCulture,
                        @"<table cellpadding=""0"" cellspacing=""0"" style=""position: absolute; left: {0}{4}; top: {1}{4}; width: {2}{4}; height: {3}{4};{5}{6}""><tr><td></td></tr></table>",
                        left, top, width, height,
                        units, borderStyle,
                        html_opacity
                    );
                }

                // Either half may be empty here, e.g. a fully transparent background leaves only a
                // newline followed by the border table.
                return string.Format(InvariantCulture, "{0}\n{1}", background, border);
            }
            else
            {
                // When both opacities match, one table carries border, background and the shared
                // opacity, here taken from backgroundOpacity.
                string html_opacity = RenderHtmlOpacity(backgroundOpacity);

                return string.Format(InvariantCulture,
                    @"<table cellpadding=""0"" cellspacing=""0"" style=""position: absolute; left: {0}{4}; top: {1}{4}; width: {2}{4}; height: {3}{4};{5}{6}{7}""><tr><td></td></tr></table>",
                    left, top, width, height,
                    units, borderStyle, style,
                    html_opacity
                );
            }
        }

        /// <summary>
        /// Converts the opacity (0-255) to one usable in HTML
        /// </summary>
        private string RenderHtmlOpacity(int opacity)
        {
            // Full opacity needs no CSS, and with RenderOpacity off every value is dropped, so
            // such elements come out opaque.
            if (opacity == 255)
            {
                return "";
            }

            if (this.RenderOpacity == false)
            {
                return "";
            }

            // Opacity in the range 0-1 for the style, as well as the opacity in the range 0-100 for the filter,
            // which is required by IE

            double op = opacity / 255.0;
            // Integer division truncates the filter value: 128 gives opacity 0.50196... for the
            // style and 12800 / 255 = 50 for the filter.
            int opf = opacity * 100 / 255;

            return string.Format(InvariantCulture, @" opacity: {0}; filter: alpha(opacity={1});", op, opf);
        }

        /// <summary>
        /// Emits HTML for one element at left/top (unconverted, relative to the current
        /// translation) and, for Borders, recurses into visual children with adjusted offsets.
        /// </summary>
        void IRenderTarget.Render(UIElement element, double left, double top)
        {
            FrameworkElement fe = element as FrameworkElement;
            // Only FrameworkElements are rendered, because sizes and alignments are read from
            // FrameworkElement properties.
            if (fe == null)
            {
                return;
            }

            // Size is a struct, so this keeps the DesiredSize from the last layout pass, before
            // the Measure and Arrange calls below update it; TextBlock widths use this copy.
            Size desiredSize = element.DesiredSize;

            // An unset Width or Height is NaN, which fails "> 0", so such elements are measured
            // with unlimited space and arranged at their natural size.
            if (fe.Width > 0 && fe.Height > 0)
            {
                element.Measure(new Size(fe.Width, fe.Height));
                element.Arrange(new Rect(0, 0, fe.DesiredSize.Width, fe.DesiredSize.Height));
            }
            else
            {
                // Measuring against infinity lets the element report its unconstrained desired
                // size, which Arrange then applies at the origin.
                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                element.Arrange(new Rect(0, 0, element.DesiredSize.Width, element.DesiredSize.Height));
            }

            // Position is the caller's offset plus the page translation, converted to points.
            double fleft = GraphicsUnit.WpfPoint.Convert(left + this.translatex, GraphicsUnit.Point);
            double ftop = GraphicsUnit.WpfPoint.Convert(top + this.translatey, GraphicsUnit.Point);
            double fwidth = 0;
            double fheight = 0;

            TextBlock textBlock = fe as TextBlock;
            if (textBlock != null)
            {
                // Text widths are rounded up and widened by 2pt, so the browser has room and does
                // not wrap text that fit in Silverlight.
                fwidth = Math.Ceiling(GraphicsUnit.WpfPoint.Convert(desiredSize.Width, GraphicsUnit.Point));
                if ((textBlock.HorizontalAlignment == HorizontalAlignment.Stretch && textBlock.TextAlignment == TextAlignment.Right) ||
                    textBlock.HorizontalAlignment == HorizontalAlignment.Right)
                {
                    // When the text is aligned to the right, Silverlight squeezes it, thus
                    // the calculated text width is slightly smaller than the actual one. That's why we must
                    // additionally increase the width and the left position of the element
                    fleft -= 2;
                    // For right-aligned text the left edge also moves 2pt left, so the right edge
                    // stays where Silverlight put it.
                    fwidth += 2;
                }
                else
                {
                    // When the text is aligned to the left or is justified, Silverlight squeezes it slightly.
                    // We can either adjust this "squeeze" or simply slighly increase the width
                    fwidth += 2;
                }

                fheight = Math.Ceiling(GraphicsUnit.WpfPoint.Convert(desiredSize.Height, GraphicsUnit.Point));
            }

            // Non-text elements always land here (fwidth and fheight are still 0), as do text
            // blocks with a zero desired size: the arranged ActualWidth/ActualHeight is preferred,
            // with the declared Width/Height as fallback.
            if (fwidth == 0 || fheight == 0)
            {
                if (fe.ActualWidth != 0)
                {
                    fwidth = GraphicsUnit.WpfPoint.Convert(fe.ActualWidth, GraphicsUnit.Point);
                }
                else
                {
                    fwidth = GraphicsUnit.WpfPoint.Convert(fe.Width, GraphicsUnit.Point);
                }

                if (fe.ActualHeight != 0)
                {
                    fheight = GraphicsUnit.WpfPoint.Convert(fe.ActualHeight, GraphicsUnit.Point);
                }
                else
                {
                    fheight = GraphicsUnit.WpfPoint.Convert(fe.Height, GraphicsUnit.Point);
                }
            }

            // Set once a Border has been drawn, so later branches skip text and image output and
            // go on to render its children.
            bool renderedContainer = false;

            Rectangle rect = element as Rectangle;
            // Only rectangles with a solid or no fill are drawn, as a table; the method returns
            // right away, so nothing else is emitted for them.
            if (rect != null && (rect.Fill is SolidColorBrush || rect.Fill == null))
            {
                SolidColorBrush background = rect.Fill as SolidColorBrush;
                SolidColorBrush stroke = rect.Stroke as SolidColorBrush;
                double strokeThickness = GraphicsUnit.WpfPoint.Convert(rect.StrokeThickness, GraphicsUnit.Point);

                // Background color with opacity
                string html_bgcolor = null;
                // Without a brush the color stays null and alpha 255, so a missing fill or stroke
                // never triggers separate opacity tables on its own.
                int bgalpha = 255;
                if (background != null)
                {
                    html_bgcolor = string.Format(InvariantCulture, "#{0:X6}", Rgb(background.Color));
                    bgalpha = background.Color.A;
                }

                // Stroke color with opacity
                string html_strokecolor = null;
                int strokealpha = 255;
                // A stroke is emitted only for a solid brush with positive thickness; the
                // thickness is passed unconverted with "px" units.
                if (stroke != null && rect.StrokeThickness > 0)
                {
                    html_strokecolor = string.Format(InvariantCulture, "#{0:X6}", Rgb(stroke.Color));
                    strokealpha = stroke.Color.A;
                }

                // Colors come from Rgb as six hex digits, e.g. R 255, G 128, B 0 gives "#FF8000";
                // the alpha channel goes separately as the 0-255 opacity.
                html.AppendLine(RenderHtmlRect(
                    fleft, ftop, fwidth, fheight,
                    "pt", html_strokecolor, strokealpha, new Thickness(rect.StrokeThickness), "px", html_bgcolor, bgalpha));

                return;
            }

            Border border = element as Border;
            // Borders with any other background brush are not drawn, but they still reach the
            // child loop below because the border variable is non-null.
            if (border != null && (border.Background is SolidColorBrush || border.Background == null))
            {
                SolidColorBrush background = border.Background as SolidColorBrush;
                SolidColorBrush stroke = border.BorderBrush as SolidColorBrush;

                // The converted sides only decide whether a stroke color is emitted;
                // RenderHtmlRect receives the raw BorderThickness with "px" units.
                double borderLeft = GraphicsUnit.WpfPoint.Convert(border.BorderThickness.Left, GraphicsUnit.Point);
                double borderTop = GraphicsUnit.WpfPoint.Convert(border.BorderThickness.Top, GraphicsUnit.Point);
                double borderRight = GraphicsUnit.WpfPoint.Convert(border.BorderThickness.Right, GraphicsUnit.Point);
                double borderBottom = GraphicsUnit.WpfPoint.Convert(border.BorderThickness.Bottom, GraphicsUnit.Point);

                Thickness borderThickness = new Thickness(
                    borderLeft, borderTop, borderRight, borderBottom);

                // Background color with opacity
                string html_bgcolor = null;
                int bgalpha = 255;
                if (background != null)
                {
                    html_bgcolor = string.Format(InvariantCulture, "#{0:X6}", Rgb(background.Color));
                    bgalpha = background.Color.A;
                }

                // Stroke color with opacity
                string html_strokecolor = null;
                int strokealpha = 255;
                if (stroke != null &&
                    (borderLeft + borderTop + borderRight + borderBottom) > 0)
                {
                    html_strokecolor = string.Format(InvariantCulture, "#{0:X6}", Rgb(stroke.Color));
                    strokealpha = stroke.Color.A;
                }

                // Four different sides are written as per-side border widths by RenderHtmlRect.
                html.AppendLine(RenderHtmlRect(
                    fleft, ftop, fwidth, fheight,
                    "pt", html_strokecolor, strokealpha, border.BorderThickness, "px", html_bgcolor, bgalpha));

                renderedContainer = true;
            }

            TextBlock textBlock2 = element as TextBlock;
            // A TextBlock becomes one absolutely positioned div, with one span per Run inside it.
            if (textBlock2 != null && !renderedContainer)
            {
                string align = "left";
                switch (textBlock2.TextAlignment)
                {
                    case TextAlignment.Left: align = "left"; break;
                    case TextAlignment.Center: align = "center"; break;
                    case TextAlignment.Right: align = "right"; break;
                    case TextAlignment.Justify: align = "justify"; break;
                }
                Color color = Colors.Black;
                if (textBlock2.Foreground is SolidColorBrush)
                {
                    color = ((SolidColorBrush)textBlock2.Foreground).Color;
                }

                // Padding
                string padding = "";
                // Padding values are written with "pt" as they stand; four equal sides use the
                // short "padding" form.
                if (textBlock2.Padding != new Thickness(0))
                {
                  if (
                    (textBlock2.Padding.Left == textBlock2.Padding.Top) &&
                    (textBlock2.Padding.Top == textBlock2.Padding.Right) &&
                    (textBlock2.Padding.Right == textBlock2.Padding.Bottom)
                  )
                  {
                    padding = string.Format(InvariantCulture, "padding: {0}pt; ",
                      textBlock2.Padding.Left
                    );
                  }
                  else
                  {
                    padding = string.Format(InvariantCulture, "padding-left: {0}pt; padding-top: {1}pt; padding-right: {2}pt; padding-bottom: {3}pt;",
                      textBlock2.Padding.Left,
                      textBlock2.Padding.Top,
                      textBlock2.Padding.Right,
                      textBlock2.Padding.Bottom
                    );
                  }
                }

                // Backgorund Color
                string bgcolor = "";

                // Width gets one more point on top of the earlier widening, and Arial follows the
                // encoded family as a fallback font.
                string textDivStart = string.Format(InvariantCulture,
                    @"<div style=""color: #{0:X6}; {1}position: absolute; left: {2}pt; top: {3}pt; width: {4}pt; height: {5}pt; font-family: {6}, Arial; font-size: {7}; {8} {9} text-align: {10}; {11}"">",
                    Rgb(color),
                    bgcolor,
                    fleft, ftop,
                    fwidth + 1, fheight,
                    HtmlEncode(textBlock2.FontFamily),
                    textBlock2.FontSize,
                    textBlock2.FontStyle == FontStyles.Italic ? "font-style: italic;" : "",
                    textBlock2.FontWeight == FontWeights.Bold ? "font-weight: bold;" : "",
                    align,
                    padding
                );

                html.AppendLine(textDivStart);

                // The inlines are copied to an array and then read in order, so the spans follow
                // the text's sequence.
                Inline[] children = new Inline[textBlock2.Inlines.Count];
                textBlock2.Inlines.CopyTo(children, 0);
                foreach (Inline inline in children)
                {
                    Run run = inline as Run;
                    if (run != null)
                    {
                        bool hasOverriddenStyles = false;

                        // Text color
                        string html_color = "";
                        // ReadLocalValue sees only values set on the Run itself, so anything
                        // inherited from the TextBlock is left out of the span, since the div
                        // already sets it.
                        if (inline.ReadLocalValue(Inline.ForegroundProperty) != DependencyProperty.UnsetValue)
                        {
                            if (inline.Foreground != null && inline.Foreground is SolidColorBrush)
                            {
                                html_color = string.Format(InvariantCulture, "color: #{0:X6}; ", Rgb(((SolidColorBrush)inline.Foreground).Color));
                                hasOverriddenStyles = true;
                            }
                        }

                        // Font size
                        string html_fontsize = "";
                        if (inline.ReadLocalValue(Inline.FontSizeProperty) != DependencyProperty.UnsetValue)
                        {
                            // Font size is written as a bare number, the same way as on the
                            // enclosing div.
                            html_fontsize = string.Format(InvariantCulture, "font-size: {0}; ", inline.FontSize);
                            hasOverriddenStyles = true;
                        }

                        // Font family
                        string html_fontfamily = "";
                        if (inline.ReadLocalValue(Inline.FontFamilyProperty) != DependencyProperty.UnsetValue && inline.FontFamily != null)
                        {
                            html_fontfamily = string.Format(InvariantCulture, "font-family: {0}; ", HtmlEncode(inline.FontFamily));
                            hasOverriddenStyles = true;
                        }

                        // Font style
                        string html_fontstyle = "";
                        if (inline.ReadLocalValue(Inline.FontStyleProperty) != DependencyProperty.UnsetValue)
                        {
                            // Only Italic maps to italic; every other style set locally, e.g.
                            // Oblique, becomes "normal".
                            html_fontstyle = string.Format(InvariantCulture, "font-style: {0}; ", inline.FontStyle == FontStyles.Italic ? "italic" : "normal");
                            hasOverriddenStyles = true;
                        }

                        // Font weight
                        string html_fontweight = "";
                        if (inline.ReadLocalValue(Inline.FontWeightProperty) != DependencyProperty.UnsetValue)
                        {
                            // Only Bold maps to bold; other weights set locally, such as SemiBold,
                            // become "normal".
                            html_fontweight = string.Format(InvariantCulture, "font-weight: {0}; ", inline.FontWeight == FontWeights.Bold ? "bold" : "normal");
                            hasOverriddenStyles = true;
                        }

                        // Style of the <span> element
                        string html_style = "";
                        // A style attribute is added only if at least one property was set
                        // locally; the span's text is HTML-encoded and appended without a newline,
                        // so adjacent runs stay joined.
                        if (hasOverriddenStyles)
                        {
                            html_style = string.Format(InvariantCulture, " style=\"{0}{1}{2}{3}{4}\"",
                              html_color, html_fontfamily, html_fontsize, html_fontstyle, html_fontweight
                            );
                        }

                        // Append Run text
                        html.Append(string.Format(InvariantCulture,
                            "<span{0}>{1}</span>",
                            html_style,
                            HtmlEncode(run.Text)
                        ));
                    }
                    else
                    {
                        // LineBreaks become br tags; inline types other than Run and LineBreak
                        // produce no output.
                        LineBreak lineBreak = inline as LineBreak;
                        if (lineBreak != null)
                        {
                            html.Append(@"<br />");
                        }
                    }
                }

                html.AppendLine(@"</div>");

                // A TextBlock is complete once its div is closed; its visual children are not
                // visited.
                return;
            }

            if (!renderedContainer)
            {
                Image image = element as Image;
                // Only BitmapSource images are handled; the ProcessImage handlers get the bitmap
                // first and decide through IsProcessed and Url whether, and with which address, an
                // img tag is written.
                if (image != null && image.Source is BitmapSource)
                {
                    BitmapSource bitmapSource = image.Source as BitmapSource;

                    ImageEventArgs imageEventArgs = new ImageEventArgs(image.Source as BitmapSource);
                    this.OnProcessImage(imageEventArgs);

                    double imgw = fwidth;
                    double imgh = fheight;
                    double imgx = 0;
                    double imgy = 0;

                    // In case the image must be streched proportionally
                    if (image.Stretch == Stretch.Uniform)
                    {
                        // For Uniform stretch the bitmap's width-to-height ratio is fitted inside
                        // the layout box; any other stretch mode fills the whole box.
                        double aspectRatio = bitmapSource.PixelWidth;
                        double pixelHeight = bitmapSource.PixelHeight;

                        if (pixelHeight > 0 && fheight > 0)
                        {
                            double paspectRatio = aspectRatio / pixelHeight;
                            double raspectRatio = fwidth / fheight;

                            double waste = 0;
                            // A bitmap 100x200 (ratio 0.5) in a 100x100 box fills the height,
                            // giving 50x100 with 50 spare horizontally; a bitmap 200x100 (ratio 2)
                            // fills the width, giving 100x50 with 50 spare vertically.
                            if (paspectRatio < raspectRatio)
                            {
                                imgh = fheight;
                                imgw = imgh * paspectRatio;

                                waste = fwidth - imgw;
                            }
                            else
                            {
                                imgw = fwidth;
                                imgh = imgw / paspectRatio;

                                waste = fheight - imgh;
                            }

                            // Spare width goes into imgy, which is later added to the left edge;
                            // Center or Stretch takes half (25 in the example), Right all of it,
                            // Left none. Spare height goes into imgx, added to the top edge,
                            // following the same rule with VerticalAlignment.
                            if (paspectRatio < raspectRatio)
                            {
                                switch (image.HorizontalAlignment)
                                {
                                    case System.Windows.HorizontalAlignment.Center:
                                    case System.Windows.HorizontalAlignment.Stretch:
                                      imgy = waste / 2.0;
                                      break;
                                    case System.Windows.HorizontalAlignment.Right:
                                      imgy = waste;
                                      break;
                                }
                            }
                            else
                            {
                                switch (image.VerticalAlignment)
                                {
                                    case System.Windows.VerticalAlignment.Center:
                                    case System.Windows.VerticalAlignment.Stretch:
                                      imgx = waste / 2.0;
                                      break;
                                    case System.Windows.VerticalAlignment.Bottom:
                                      imgx = waste;
                                      break;
                                }
                            }
                        }
                    }

                    // Without a handler that sets IsProcessed, nothing is written for the image,
                    // though its size and placement were already worked out.
                    if (imageEventArgs.IsProcessed)
                    {
                        html.AppendLine(string.Format(InvariantCulture,
                            @"<img src=""{0}"" style=""position: absolute; left: {1}pt; top: {2}pt; width: {3}pt; height: {4}pt;"" border=""0"" />",
                            HtmlEncode(imageEventArgs.Url),
                            fleft + imgy,
                            ftop + imgx,
                            imgw, imgh
                        ));
                    }
                }

                // Any element that reached this point and is not a Border ends here, so only
                // Borders have their visual children rendered.
                if (border == null)
                {
                    return;
                }
            }

            // Render the children
            int childrenCount = VisualTreeHelper.GetChildrenCount(element);
            // Child offsets stay unconverted and relative to this element's left/top; the
            // recursive call adds the translation and converts them.
            for (int i = 0; i < childrenCount; i++)
            {
                UIElement child = VisualTreeHelper.GetChild(element, i) as UIElement;
                if (child != null)
                {

                    double xoffset = 0;
                    double yoffset = 0;

                    Border pborder = element as Border;
                    if (pborder != null)
                    {
                        // By default a child sits inside the border's left and top padding.
                        xoffset = pborder.Padding.Left;
                        yoffset = pborder.Padding.Top;

                        FrameworkElement fChild = child as FrameworkElement;
                        if (fChild != null)
                        {
                            switch (fChild.HorizontalAlignment)
                            {
                                // Centering uses the border's declared Width and Height and the
                                // child's DesiredSize, without taking padding into account.
                                case HorizontalAlignment.Center:
                                    xoffset = pborder.Width / 2 - fChild.DesiredSize.Width / 2;
                                    break;
                                case HorizontalAlignment.Right:
                                    // Right or bottom alignment places the child against the inner
                                    // edge: Width 200, right padding 10 and child width 50 give
                                    // xoffset 140.
                                    xoffset = pborder.Width - pborder.Padding.Right - fChild.DesiredSize.Width;
                                    break;
                            }

                            switch (fChild.VerticalAlignment)
                            {
                                case VerticalAlignment.Center:
                                    yoffset = pborder.Height / 2 - fChild.DesiredSize.Height / 2;
                                    break;
                                case VerticalAlignment.Bottom:
                                    yoffset = pborder.Height - pborder.Padding.Bottom - fChild.DesiredSize.Height;
                                    break;
                            }
                        }

                        TextBlock childTextBlock = child as TextBlock;
                        if (childTextBlock != null)
                        {
                            // A stretched TextBlock is placed by its TextAlignment instead, using
                            // the same centre and right formulas; fChild is non-null here because
                            // every TextBlock is a FrameworkElement.
                            if (childTextBlock.HorizontalAlignment == HorizontalAlignment.Stretch)
                            {
                                if (childTextBlock.TextAlignment == TextAlignment.Center)
                                {
                                    xoffset = pborder.Width / 2 - fChild.DesiredSize.Width / 2;
                                }
                                if (childTextBlock.TextAlignment == TextAlignment.Right)
                                {
                                    xoffset = pborder.Width - pborder.Padding.Right - fChild.DesiredSize.Width;
                                }
                            }
                        }
                    }

                    ((IRenderTarget)this).Render(child, left + xoffset, top + yoffset);
                }
            }
        }

        /// <summary>
        /// Packs the red, green and blue channels into one number for "X6" formatting; alpha is
        /// dropped.
        /// </summary>
        private static long Rgb(Color color)
        {
            return (long)color.R << 16 | (long)color.G << 8 | (long)color.B;
        }

        private static string HtmlEncode(object value)
        {
            // A null value becomes an empty string through Convert.ToString and is returned
            // unchanged.
            string text = Convert.ToString(value, InvariantCulture);
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // "&" is replaced first so the ampersands of the entities added afterwards are not
            // escaped a second time.
            return text
                .Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("\"", "&quot;")
                .Replace("'", "&#39;");
        }

        void IRenderTarget.Translate(double x, double y)
        {
            // Translations add up until the next BeginRender resets them; AddPage also adds to
            // translatey for each new page.
            this.translatex += x;
            this.translatey += y;
        }

        void IRenderTarget.BeginRender()
        {
            this.OnBeginRender();

            // OnBeginRender runs before this reset and before the builder exists, so a subclass
            // cannot write HTML from it.
            this.previousPageHeight = 0;
            this.translatex = 5; // Translate slightly, to give room for the page shadows
            this.translatey = 5;

            // A fresh builder per BeginRender; AddPage, Render, EndRender and GetHtml all use this
            // builder, so BeginRender must come first or they fail on a null reference.
            html = new StringBuilder();
            html.AppendLine(@"<html xmlns=""http://www.w3.org/1999/xhtml"">");
            html.AppendLine(@"<head>");
            html.AppendLine(string.Format(InvariantCulture, @"<title>{0}</title>", HtmlEncode(this.Title)));

            // Every meta name and content is HTML-encoded before it goes into the head.
            foreach (string name in this.MetaTags.Keys)
            {
                string content = this.MetaTags[name];
                html.AppendLine(string.Format(InvariantCulture, @"<meta name=""{0}"" content=""{1}"">", HtmlEncode(name), HtmlEncode(content)));
            }

            // Subclasses may append extra head content here, after the title and meta tags and
            // before the head closes.
            this.OnRenderHead(html);

            html.AppendLine(@"</head>");
            html.AppendLine(@"<body>");
        }

        void IRenderTarget.EndRender()
        {
            // Closes the tags opened by BeginRender; HTML read through GetHtml before this call
            // lacks them.
            html.AppendLine(@"</body>");
            html.AppendLine(@"</html>");
        }

        public void Save(String fileName)
        {
            // FileMode.Create replaces an existing file, and the stream is disposed once the
            // subclass's Save returns.
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                Save(stream);
            }
        }

        /// <summary>
        /// Returns everything appended since the last BeginRender.
        /// </summary>
        protected string GetHtml()
        {
            return html.ToString();
        }

        /// <summary>
        /// Hook for subclasses, called at the very start of BeginRender.
        /// </summary>
        protected virtual void OnBeginRender()
        {
        }

        /// <summary>
        /// Receives the same builder that collects the whole document.
        /// </summary>
        protected virtual void OnRenderHead(StringBuilder html)
        {
        }

        /// <summary>
        /// Raises ProcessImage when it has subscribers; overrides can handle images without the
        /// event.
        /// </summary>
        protected virtual void OnProcessImage(ImageEventArgs e)
        {
            if (this.processImage != null)
            {
                this.processImage(this, e);
            }
        }

        /// <summary>
        /// A dictionary with meta tags names and values that should be included in the head of the rendered doc
        /// </summary>
        public Dictionary<string, string> MetaTags { get; private set; }

        /// <summary>
        /// The title of the HTML document
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Whether to add borders to the pages
        /// </summary>
        public bool RenderPages { get; set; }
        /// <summary>
        /// Whether to add offset shadows to the pages
        /// </summary>
        public bool RenderPageShadows { get; set; }
        /// <summary>
        /// Whether to render the opacity in HTML
        /// </summary>
        public bool RenderOpacity { get; set; }

        /// <summary>
        /// Explicit accessors store handlers in the processImage field that OnProcessImage invokes.
        /// </summary>
        public event EventHandler<ImageEventArgs> ProcessImage
        {
            add { this.processImage += value; }
            remove { this.processImage -= value; }
        }
    }
}
