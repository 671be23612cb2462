/*
 * Resolves the drawing and text properties of one SvgElement from three places in turn: its own
 * attributes, a source element (the given parent, or else its Container), and fixed defaults.
 * Style strings then override the result. ApplyStyles runs every attribute block first, then the
 * inline style, then class, id and tag styles looked up in a Styles table, so each later pass
 * replaces values an earlier one set. Inherited raw attribute values are copied into the element's
 * Attributes, so an element that later takes this one as its source finds them there.
 * ApplyCloneAttributes separately overrides properties from CloneAttributes, and ResolveFill and
 * ResolveStroke turn a value into either a referenced element or a parsed colour.
 */
using IxvoTran.Svg;
using System;
using System.Collections;
using System.Drawing;

/// <summary>
/// Each instance styles only the element passed to its constructor; every method except
/// ApplyCloneAttributes reads and writes that element's properties and Attributes.
/// </summary>
internal class ElementStyler
{
    SvgElement element;
    /// <summary>
    /// Set from the inline style attribute in ApplyStyles and then overwritten by ApplyTagStyles
    /// with the tag's style, so after ApplyStyles it holds the tag style looked up, which may be
    /// null.
    /// </summary>
    string styleText;
    public ElementStyler(SvgElement element) { this.element = element; }
    /// <summary>
    /// parent, when given, is the source; when null the element's Container is used. inherit only
    /// matters for SvgText, since every other type forces it true; when false, values still come
    /// from the source but its raw attributes are not copied into this element's Attributes.
    /// </summary>
    public void ApplyStyles(SvgElement parent, bool inherit)
    {
        if (!(element is SvgText)) inherit = true;
        SvgElement source = parent;
        // Container falls back to Parent and then to a new SvgContainer with no parent, so source
        // is never null in the blocks below.
        if (element.Container == null) element.Container = element.Parent;
        if (element.Container == null) element.Container = new SvgContainer(null);
        if (source == null) source = element.Container;

        element.Id = (string)element.Attributes[Strings.GetString(38198)];

        // Each property below follows one order. The element's own attribute is parsed first.
        // Otherwise, if the source has the attribute, the source's already resolved property is
        // copied, which only holds a meaningful value once the source itself has been styled.
        // Otherwise a fixed default applies. Here an own value that ParseLengthOrDefault cannot
        // read falls back to 1.
        if (element.Attributes[Strings.GetString(38189)] != null) element.Opacity = IxvoTran.Svg.SvgHelper.ParseLengthOrDefault(
            (string)element.Attributes[Strings.GetString(38189)], 1f);
        else if (source.Attributes[Strings.GetString(38189)] != null)
        {
            element.Opacity = source.Opacity;
            // Copying the raw attribute makes this element look as if it had declared the value,
            // so an element that uses this one as its source takes this middle branch too.
            if (inherit) element.Attributes[Strings.GetString(38189)] = source.Attributes[Strings.GetString(38189)];
        }
        else element.Opacity = 1f;

        // With no value on the element or the source, ResolveFill(null) gives
        // ParseColorOrBlack(null).
        if (element.Attributes[Strings.GetString(38158)] != null) element.Fill = ResolveFill((string)element.Attributes[Strings.GetString(38158)]);
        else if (source.Attributes[Strings.GetString(38158)] != null)
        {
            element.Fill = source.Fill;
            if (inherit) element.Attributes[Strings.GetString(38158)] = source.Attributes[Strings.GetString(38158)];
        }
        else element.Fill = ResolveFill(null);

        if (element.Attributes[Strings.GetString(38391)] != null) element.FillRule = (string)element.Attributes[Strings.GetString(38391)];
        else if (source.Attributes[Strings.GetString(38391)] != null)
        {
            element.FillRule = source.FillRule;
            if (inherit) element.Attributes[Strings.GetString(38391)] = source.Attributes[Strings.GetString(38391)];
        }
        else
            element.FillRule = "";

        if (element.Attributes[Strings.GetString(38306)] != null) element.FillOpacity = IxvoTran.Svg.SvgHelper.ParseLengthOrDefault(
            (string)element.Attributes[Strings.GetString(38306)], 1f);
        else if (source.Attributes[Strings.GetString(38306)] != null)
        {
            element.FillOpacity = source.FillOpacity;
            if (inherit) element.Attributes[Strings.GetString(38306)] = source.Attributes[Strings.GetString(38306)];
        }
        else element.FillOpacity = 1f;

        // With no value anywhere, ResolveStroke(null) uses ParseColorOrTransparent rather than the
        // black fallback that Fill gets.
        if (element.Attributes[Strings.GetString(37912)] != null) element.Stroke = ResolveStroke((string)element.Attributes[Strings.GetString(37912)]);
        else if (source.Attributes[Strings.GetString(37912)] != null)
        {
            element.Stroke = source.Stroke;
            if (inherit) element.Attributes[Strings.GetString(37912)] = source.Attributes[Strings.GetString(37912)];
        }
        else element.Stroke = ResolveStroke(null);

        // StrokeWidth uses ParseLength with no fallback argument; with no value on the element or
        // the source the width is 1.
        if (element.Attributes[Strings.GetString(37905)] != null)
            element.StrokeWidth = IxvoTran.Svg.SvgHelper.ParseLength(
                (string)element.Attributes[Strings.GetString(37905)]);
        else if (source.Attributes[Strings.GetString(37905)] != null)
        {
            element.StrokeWidth = source.StrokeWidth;
            if (inherit) element.Attributes[Strings.GetString(37905)] = source.Attributes[Strings.GetString(37905)];
        }
        else
            element.StrokeWidth = 1f;

        if (element.Attributes[Strings.GetString(38141)] != null)
            element.StrokeLineCap = (string)element.Attributes[Strings.GetString(38141)];
        else if (source.Attributes[Strings.GetString(38141)] != null)
        {
            element.StrokeLineCap = source.StrokeLineCap;
            if (inherit) element.Attributes[Strings.GetString(38141)] = source.Attributes[Strings.GetString(38141)];
        }
        else
            element.StrokeLineCap = Strings.GetString(38115);

        if (element.Attributes[Strings.GetString(38110)] != null)
            element.StrokeLineJoin = (string)element.Attributes[Strings.GetString(38110)];
        else if (source.Attributes[Strings.GetString(38110)] != null)
        {
            element.StrokeLineJoin = source.StrokeLineJoin;
            if (inherit) element.Attributes[Strings.GetString(38110)] = source.Attributes[Strings.GetString(38110)];
        }
        else
            element.StrokeLineJoin = Strings.GetString(38081);

        // An own value that cannot be parsed falls back to 10, while a value absent on both the
        // element and the source gives 4.
        if (element.Attributes[Strings.GetString(38058)] != null)
            element.StrokeMiterLimit = IxvoTran.Svg.SvgHelper.ParseLengthOrDefault((string)element.Attributes[Strings.GetString(38058)], 10);
        else if (source.Attributes[Strings.GetString(38058)] != null)
        {
            element.StrokeMiterLimit = source.StrokeMiterLimit;
            if (inherit) element.Attributes[Strings.GetString(38058)] = source.Attributes[Strings.GetString(38058)];
        }
        else
            element.StrokeMiterLimit = 4;

        if (element.Attributes[Strings.GetString(38032)] != null)
            element.StrokeDashArray = (string)element.Attributes[Strings.GetString(38032)];
        else if (source.Attributes[Strings.GetString(38032)] != null)
        {
            element.StrokeDashArray = source.StrokeDashArray;
            if (inherit) element.Attributes[Strings.GetString(38032)] = source.Attributes[Strings.GetString(38032)];
        }
        else
            element.StrokeDashArray = Strings.GetString(38760);

        if (element.Attributes[Strings.GetString(38755)] != null)
            element.StrokeDashOffset = IxvoTran.Svg.SvgHelper.ParseLength((string)element.Attributes[Strings.GetString(38755)]);
        else if (source.Attributes[Strings.GetString(38755)] != null)
        {
            element.StrokeDashOffset = source.StrokeDashOffset;
            if (inherit) element.Attributes[Strings.GetString(38755)] = source.Attributes[Strings.GetString(38755)];
        }
        else
            element.StrokeDashOffset = 0;

        if (element.Attributes[Strings.GetString(38713)] != null) element.StrokeOpacity = IxvoTran.Svg.SvgHelper.ParseLengthOrDefault(
            (string)element.Attributes[Strings.GetString(38713)], 1f);
        else if (source.Attributes[Strings.GetString(38713)] != null)
        {
            element.StrokeOpacity = source.StrokeOpacity;
            if (inherit) element.Attributes[Strings.GetString(38713)] = source.Attributes[Strings.GetString(38713)];
        }
        else element.StrokeOpacity = 1f;

        // NonScalingStroke is true for any present value except the string GetString(38760)
        // returns, the same string the display checks below treat as hiding the element.
        if (element.Attributes[Strings.GetString(38687)] != null) element.NonScalingStroke =
            !((string)element.Attributes[Strings.GetString(38687)] == Strings.GetString(38760));
        else if (source.Attributes[Strings.GetString(38687)] != null)
        {
            element.NonScalingStroke = source.NonScalingStroke;
            if (inherit) element.Attributes[Strings.GetString(38687)] = source.Attributes[Strings.GetString(38687)];
        }
        else element.NonScalingStroke = false;

        if (element.Attributes[Strings.GetString(37861)] != null)
            element.FontFamily = IxvoTran.Svg.SvgHelper.CreateFontFamily(
                (string)element.Attributes[Strings.GetString(37861)]);
        else if (source.Attributes[Strings.GetString(37861)] != null)
        {
            element.FontFamily = source.FontFamily;
            if (inherit) element.Attributes[Strings.GetString(37861)] = source.Attributes[Strings.GetString(37861)];
        }
        else
            element.FontFamily = new FontFamily(Strings.GetString(37770));

        // When GetFontSizeUnit returns either of the two compared units, the parsed number acts as
        // a factor of the source's size and the source's unit is taken. For example, a parsed 1.5
        // under a source FontSize of 12 gives 18.
        if (element.Attributes[Strings.GetString(37491)] != null)
        {
            element.FontSize =
                IxvoTran.Svg.SvgHelper.ParseLengthOrDefault((string)element.Attributes[Strings.GetString(37491)], 15);
            element.FontSizeUnit =
                IxvoTran.Svg.SvgHelper.GetFontSizeUnit(((string)element.Attributes[Strings.GetString(37491)]));
            if (element.FontSizeUnit == Strings.GetString(40446) || element.FontSizeUnit == Strings.GetString(40726))
            {
                element.FontSize = source.FontSize * element.FontSize;
                element.FontSizeUnit = source.FontSizeUnit;
            }
        }
        else if (source.Attributes[Strings.GetString(37491)] != null)
        {
            // FontSize and FontSizeUnit are copied together so an inherited number keeps its unit.
            element.FontSize = source.FontSize;
            element.FontSizeUnit = source.FontSizeUnit;
            if (inherit) element.Attributes[Strings.GetString(37491)] = source.Attributes[Strings.GetString(37491)];
        }
        else
        {
            // With no size anywhere the size is 15 with an empty unit, the same 15 used when an
            // own value fails to parse.
            element.FontSize = 15;
            element.FontSizeUnit = "";
        }

        if (element.Attributes[Strings.GetString(40724)] != null)
            element.FontWeight = (string)element.Attributes[Strings.GetString(40724)];
        else if (source.Attributes[Strings.GetString(40724)] != null)
        {
            element.FontWeight = source.FontWeight;
            if (inherit) element.Attributes[Strings.GetString(40724)] = source.Attributes[Strings.GetString(40724)];
        }
        else
            element.FontWeight = "";

        if (element.Attributes[Strings.GetString(40708)] != null)
            element.FontStyleSvg = (string)element.Attributes[Strings.GetString(40708)];
        else if (source.Attributes[Strings.GetString(40708)] != null)
        {
            element.FontStyleSvg = source.FontStyleSvg;
            if (inherit) element.Attributes[Strings.GetString(40708)] = source.Attributes[Strings.GetString(40708)];
        }
        else
            element.FontStyleSvg = "";

        // TextDecoration is not taken from the source; an element without its own value gets the
        // default string.
        if (element.Attributes[Strings.GetString(40940)] != null) element.TextDecoration =
            (string)element.Attributes[Strings.GetString(40940)];
        else element.TextDecoration = Strings.GetString(38760);

        // Visibility and Display hold the raw attribute values and stay null when absent; Visible
        // is only changed by the checks below, so when none matches it keeps whatever value it
        // already had.
        element.Visibility = (string)element.Attributes[Strings.GetString(40920)];
        element.Display = (string)element.Attributes[Strings.GetString(40907)];

        if (element.Display == Strings.GetString(38760)) element.Visible = false;
        // Checked after Display, so a matching Visibility overrides a hiding Display on the same
        // element.
        if (element.Visibility == Strings.GetString(40895)) element.Visible = true;
        // Records that the source hid the element, so the final check after the style passes
        // cannot show it again.
        bool hiddenBySource = false;
        // Compares the source's Display and Visibility properties, which its own ApplyStyles set
        // from raw attributes; the check after the existing comment reads the source's Attributes
        // directly instead.
        if (source.Display == Strings.GetString(38760) && source.Visibility != Strings.GetString(40895))
        {
            element.Display = Strings.GetString(38760);
            element.Visible = false;
            hiddenBySource = true;
        }
        // A source whose raw display attribute is hidden also hides the child when the source has
        // no visibility attribute or has one other than the marked value, as in the check above.
        if ((string)source.Attributes[Strings.GetString(40907)] == Strings.GetString(38760))
            if (!source.Attributes.ContainsKey(Strings.GetString(40920)) || (string)source.Attributes[Strings.GetString(40920)] !=
                Strings.GetString(40895))
            {
                element.Display = Strings.GetString(38760);
                element.Visible = false;
                hiddenBySource = true;
            }

        // The style passes run after every attribute block, so any declaration they contain
        // replaces the value derived from attributes.
        styleText = (string)element.Attributes[Strings.GetString(40877)];

        // The call order sets precedence: inline style, then class, id and tag styles. Each
        // ApplyStyleString call overwrites properties the previous call set for the same key.
        ApplyStyleString(styleText);
        ApplyClassStyles();
        ApplyIdStyles();
        ApplyTagStyles();
        // This repeats the element's own display and visibility checks after the source-based
        // rules; the element's own visibility does not show it again once a hidden source hid it.
        if ((string)element.Attributes[Strings.GetString(40907)] == Strings.GetString(38760)) element.Visible = false;
        if ((string)element.Attributes[Strings.GetString(40920)] == Strings.GetString(40895) && !hiddenBySource) element.Visible = true;
        // Clears any Container that has no Parent, including the temporary one made at the start,
        // so after styling the element only keeps a Container that itself has a Parent.
        if (element.Container.Parent == null) element.Container = null;
    }
    /// <summary>
    /// Parses semicolon-separated name and value pairs, writes every pair into the element's
    /// Attributes and sets the matching property for each name it compares against; a null string
    /// does nothing.
    /// </summary>
    void ApplyStyleString(string style)
    {
        if (style == null) return;
        // Empty entries are dropped, so a trailing or doubled semicolon adds nothing.
        string[] declarations = style.Trim().Split(new char[] { (char)59, },
            StringSplitOptions.RemoveEmptyEntries);
        // Only the text between the first and second colon becomes the value, so a declaration
        // "a:b:c" stores b under a.
        System.Collections.Hashtable values = new System.Collections.Hashtable();
        // A repeated property name within one style string keeps its last value. A declaration
        // without a colon is skipped.
        foreach (string declaration in declarations)
            if (declaration.IndexOf((char)58) >= 0)
                values[declaration.Split((char)58)[0].Trim()] = declaration.Split((char)58)[1].Trim();
        // Keys are applied in the Hashtable's enumeration order, not in their written order, so
        // when two keys affect the same property the one applied last is not chosen by its
        // position in the string.
        foreach (string key in values.Keys)
            {
                // Writing every key into Attributes lets later passes, and elements that use this
                // one as their source, read style values like attributes.
                element.Attributes[key] = values[key];
                if (key == Strings.GetString(39153)) element.Opacity = IxvoTran.Svg.SvgHelper.ParseLengthOrDefault((string)values[key], 1f);
                // A fill value equal to the excluded string is stored in Attributes but leaves
                // Fill unchanged.
                if (key == Strings.GetString(39142) && (string)values[key] != Strings.GetString(39137)) element.Fill = ResolveFill((string)values[key]);
                if (key == Strings.GetString(39129)) element.FillRule = (string)values[key];
                if (key == Strings.GetString(39042)) element.FillOpacity = IxvoTran.Svg.SvgHelper.ParseLengthOrDefault((string)values[key], 1f);
                if (key == Strings.GetString(34225)) element.Stroke = ResolveStroke((string)values[key]);
                if (key == Strings.GetString(34218)) element.StrokeWidth = IxvoTran.Svg.SvgHelper.ParseLength(
                    (string)values[key]);
                if (key == Strings.GetString(34205)) element.StrokeLineCap = (string)values[key];
                if (key == Strings.GetString(34190)) element.StrokeLineJoin = (string)values[key];
                if (key == Strings.GetString(33918)) element.StrokeMiterLimit = IxvoTran.Svg.SvgHelper.ParseLength(
                    (string)values[key]);
                if (key == Strings.GetString(33900)) element.StrokeDashArray = (string)values[key];
                if (key == Strings.GetString(33883)) element.StrokeDashOffset = IxvoTran.Svg.SvgHelper.ParseLength(
                    (string)values[key]);
                if (key == Strings.GetString(33865)) element.StrokeOpacity = IxvoTran.Svg.SvgHelper.ParseLengthOrDefault((string)values[key], 1f);
                if (key == Strings.GetString(33850)) element.NonScalingStroke = !((string)values[key] == Strings.GetString(33836));
                // Font size, family and style from style strings are skipped for SvgText. A
                // relative unit here scales against the Container's size rather than the source's,
                // and stays unscaled when there is no Container.
                if (key == Strings.GetString(33800) && !(element is SvgText))
                {
                    element.FontSize = IxvoTran.Svg.SvgHelper.ParseLengthOrDefault((string)values[Strings.GetString(33800)], 15);
                    element.FontSizeUnit = IxvoTran.Svg.SvgHelper.GetFontSizeUnit((string)values[Strings.GetString(33800)]);
                    if (element.FontSizeUnit == Strings.GetString(34046) || element.FontSizeUnit == Strings.GetString(34043))
                        if (element.Container != null)
                        {
                            element.FontSize = element.Container.FontSize * element.FontSize;
                            element.FontSizeUnit = element.Container.FontSizeUnit;
                        }
                }
                if (key == Strings.GetString(34041) && !(element is SvgText)) element.FontFamily = IxvoTran.Svg.SvgHelper.CreateFontFamily(
                    (string)values[Strings.GetString(34041)]);
                if (key == Strings.GetString(34029) && !(element is SvgText)) element.FontStyleSvg =
                    (string)element.Attributes[Strings.GetString(34029)];
                // ApplyFontShorthand receives the value just stored under the same key at the top
                // of the loop.
                if (key == Strings.GetString(34007)) IxvoTran.Svg.SvgHelper.ApplyFontShorthand(
                    (string)element.Attributes[Strings.GetString(34007)], element);
                if (key == Strings.GetString(34000)) element.Attributes[Strings.GetString(34000)] = (string)values[key];
                if (key == Strings.GetString(33987)) element.Attributes[Strings.GetString(33987)] = (string)values[key];
                if (key == Strings.GetString(33976)) element.Attributes[Strings.GetString(33976)] = (string)values[key];
                if (key == Strings.GetString(33965)) element.Attributes[Strings.GetString(33965)] = (string)values[key];
            }
    }
    /// <summary>
    /// Looks up each space-separated class name under a prefixed key: in the element's own Styles
    /// when it is an Svg, otherwise in its Parent's Styles. A missing key or a null Parent gives a
    /// null style, which ApplyStyleString ignores, and later classes override earlier ones. Doubled
    /// spaces produce empty names, looked up as the bare prefix.
    /// </summary>
    void ApplyClassStyles()
    {
        string classNames = (string)element.Attributes[Strings.GetString(33956)];
        if (!string.IsNullOrEmpty(classNames))
            foreach (string className in classNames.Split((char)32))
                if (className != null)
                {
                    string style;
                    if (element is Svg) style = (string)(element as Svg).Styles[Strings.GetString(33950) + className];
                    else style = element.Parent != null ? (string)element.Parent.Styles[Strings.GetString(33950) + className] : null;
                    ApplyStyleString(style);
                }
    }
    /// <summary>
    /// Uses the XML element name itself as the key, without a prefix, and only for non-Svg elements
    /// that have both a Parent and an xmlElement; it also replaces styleText with the looked-up
    /// value.
    /// </summary>
    void ApplyTagStyles()
    {
        if (!(element is Svg))
            if (element.Parent != null)
                if (element.xmlElement != null)
                {
                    string tagName = element.xmlElement.Name;
                    styleText = (string)element.Parent.Styles[tagName];
                    ApplyStyleString(styleText);
                }
    }
    /// <summary>
    /// Looks up the prefixed id in the Parent's Styles; Svg elements, elements without a Parent and
    /// elements without that attribute get nothing. The id is read from Attributes after the inline
    /// and class passes, so a style string that wrote that key is seen here.
    /// </summary>
    void ApplyIdStyles()
    {
        if (!(element is Svg))
            if (element.Parent != null)
            {
                string id = (string)element.Attributes[Strings.GetString(33948)];
                if (id != null)
                {
                    string style = (string)element.Parent.Styles[Strings.GetString(33945) + id];
                    ApplyStyleString(style);
                }
            }
    }
    /// <summary>
    /// Overrides properties of target, not of this styler's element, from target's CloneAttributes.
    /// Absent keys leave the current value, so there is no inheritance or default step. Fill and
    /// stroke references still resolve through this styler's own element's Parent.
    /// </summary>
    public void ApplyCloneAttributes(SvgElement target)
    {
        if (target.CloneAttributes[Strings.GetString(34681)] != null) target.Opacity =
            IxvoTran.Svg.SvgHelper.ParseLengthOrDefault((string)target.CloneAttributes[Strings.GetString(34681)], 1f);
        if (target.CloneAttributes[Strings.GetString(34647)] != null) target.Fill = ResolveFill((string)target.CloneAttributes[Strings.GetString(34647)]);
        if (target.CloneAttributes[Strings.GetString(34642)] != null) target.FillRule =
            (string)target.CloneAttributes[Strings.GetString(34642)];
        if (target.CloneAttributes[Strings.GetString(34583)] != null) target.FillOpacity =
            IxvoTran.Svg.SvgHelper.ParseLengthOrDefault((string)target.CloneAttributes[Strings.GetString(34583)], 1f);
        if (target.CloneAttributes[Strings.GetString(34785)] != null) target.Stroke = ResolveStroke((string)target.CloneAttributes[Strings.GetString(34785)]);
        if (target.CloneAttributes[Strings.GetString(34778)] != null)
            target.StrokeWidth = IxvoTran.Svg.SvgHelper.ParseLength(
                (string)target.CloneAttributes[Strings.GetString(34778)]);
        if (target.CloneAttributes[Strings.GetString(34765)] != null) target.StrokeLineCap =
                (string)target.CloneAttributes[Strings.GetString(34765)];
        if (target.CloneAttributes[Strings.GetString(34750)] != null) target.StrokeLineJoin =
                (string)target.CloneAttributes[Strings.GetString(34750)];
        if (target.CloneAttributes[Strings.GetString(34734)] != null) target.StrokeMiterLimit =
                IxvoTran.Svg.SvgHelper.ParseLengthOrDefault((string)target.CloneAttributes[Strings.GetString(34734)], 10);
        if (target.CloneAttributes[Strings.GetString(34716)] != null) target.StrokeDashArray =
            (string)target.CloneAttributes[Strings.GetString(34716)];
        if (target.CloneAttributes[Strings.GetString(34699)] != null)
            target.StrokeDashOffset = IxvoTran.Svg.SvgHelper.ParseLength(
                (string)target.CloneAttributes[Strings.GetString(34699)]);
        if (target.CloneAttributes[Strings.GetString(34425)] != null) target.StrokeOpacity =
            IxvoTran.Svg.SvgHelper.ParseLengthOrDefault((string)target.CloneAttributes[Strings.GetString(34425)], 1f);
        if (target.CloneAttributes[Strings.GetString(34410)] != null) target.NonScalingStroke =
            !((string)target.CloneAttributes[Strings.GetString(34410)] == Strings.GetString(34396));
    }
    /// <summary>
    /// Returns either a referenced element or a colour. A value with the compared prefix loses its
    /// first five characters and its last one, and the rest is looked up as an id in Parent, giving
    /// null when no element has that id; a 12-character value, for example, yields the six
    /// characters at positions 5 to 10. Any other value, including null, goes to ParseColorOrBlack.
    /// </summary>
    object ResolveFill(string value)
    {
        if (value != null)
            if (value.StartsWith(Strings.GetString(34387)))
            {
                string id = value.Remove(0, 5);
                id = id.Remove(id.Length - 1, 1);
                return element.Parent.GetElementById(id);
            }
        return IxvoTran.Svg.SvgHelper.ParseColorOrBlack(value);
    }
    /// <summary>
    /// Handles references the same way as ResolveFill, but any other value, including null, goes to
    /// ParseColorOrTransparent.
    /// </summary>
    object ResolveStroke(string value)
    {
        if (value != null)
            if (value.StartsWith(Strings.GetString(34378)))
            {
                string id = value.Remove(0, 5);
                id = id.Remove(id.Length - 1, 1);
                return element.Parent.GetElementById(id);
            }
        return IxvoTran.Svg.SvgHelper.ParseColorOrTransparent(value);
    }
}
