/*
 * Resolves the presentation properties of one SvgElement from four sources, from weakest to
 * strongest: the parent style, the element's own attributes, its inline style text and its
 * classes. ParseStyle first takes each property from the element's own attribute, otherwise copies
 * the parent's already resolved value, otherwise uses a fixed default. It then hands the style
 * text to ParseStyleAttribute and the class names to ParseClass, and each of these overwrites
 * earlier results. ParseFill and ParseStroke turn a value into either a referenced element or a
 * color. ParseCloneAttributes is a separate entry point that reapplies only the values recorded in
 * CloneAttributes.
 */
namespace IxvoTran.Svg;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections;

/// <summary>
/// Bound to a single element at construction. ParseStyle and its helpers write into that element,
/// and the style field keeps the last style text that ParseStyle read.
/// </summary>
internal class StyleParser {
    private SvgElement svgElement;
    private string style;

    public StyleParser(SvgElement element) {
        svgElement = element;
    }

    /// <summary>
    /// Only an SvgText element can opt out of setAttributes; for any other element it is forced to
    /// true, so inherited raw values are written into this element's Attributes. This matters
    /// because every inheritance check below looks at parentStyle.Attributes, not at the parent's
    /// parsed properties. A value therefore reaches further descendants only if each element in
    /// between copied the raw attribute down.
    /// </summary>
    public void ParseStyle(SvgElement styleParent, bool setAttributes) {
        if (!(svgElement is SvgText)) {
            setAttributes = true;
        }

        SvgElement parentStyle = styleParent;
        // Container falls back to Parent, and if there is none, to a new SvgContainer. This gives
        // the parentStyle lookups below an object to read.
        if (svgElement.Container == null)
            svgElement.Container = svgElement.Parent;

        if (svgElement.Container == null)
            svgElement.Container = new SvgContainer(null);

        // An explicit styleParent takes precedence over the container as the source of inherited
        // values.
        if (parentStyle == null)
            parentStyle = svgElement.Container;

        svgElement.Id = (string)svgElement.Attributes["id"];

        // Each property below follows the same three steps. First the element's own attribute is
        // parsed. Otherwise, if the parent has the attribute, the parent's resolved property is
        // copied, along with its raw text when setAttributes is true. Otherwise a fixed default
        // applies, which is 1 here.
        if (svgElement.Attributes["opacity"] != null) {
            svgElement.Opacity = SvgHelper.LengthToFloat((string)svgElement.Attributes["opacity"], 1);
        }
        else if (parentStyle.Attributes["opacity"] != null) {
            // The parent's opacity is copied as is, not combined with anything, so the child ends
            // up with exactly the parent's value.
            svgElement.Opacity = parentStyle.Opacity;

            if (setAttributes)
                svgElement.Attributes["opacity"] = parentStyle.Attributes["opacity"];
        }
        else {
            svgElement.Opacity = 1;
        }

        if (svgElement.Attributes["fill"] != null) {
            svgElement.Fill = ParseFill((string)svgElement.Attributes["fill"]);
        }
        else if (parentStyle.Attributes["fill"] != null) {
            svgElement.Fill = parentStyle.Fill;

            if (setAttributes)
                svgElement.Attributes["fill"] = parentStyle.Attributes["fill"];
        }
        else {
            // Passing null lets SvgHelper.GetFillColor decide the fill for an element that has no
            // fill on itself or its parent.
            svgElement.Fill = ParseFill(null);
        }

        if (svgElement.Attributes["fill-rule"] != null) {
            svgElement.FillRule = (string)svgElement.Attributes["fill-rule"];
        }
        else if (parentStyle.Attributes["fill-rule"] != null) {
            svgElement.FillRule = parentStyle.FillRule;

            if (setAttributes)
                svgElement.Attributes["fill-rule"] = parentStyle.Attributes["fill-rule"];
        }
        else {
            // With no fill-rule on the element or its parent, the rule is "nonzero".
            svgElement.FillRule = "nonzero";
        }

        if (svgElement.Attributes["fill-opacity"] != null) {
            svgElement.FillOpacity = SvgHelper.LengthToFloat((string)svgElement.Attributes["fill-opacity"], 1);
        }
        else if (parentStyle.Attributes["fill-opacity"] != null) {
            svgElement.FillOpacity = parentStyle.FillOpacity;
            if (setAttributes)
                svgElement.Attributes["fill-opacity"] = parentStyle.Attributes["fill-opacity"];
        }
        else {
            svgElement.FillOpacity = 1;
        }

        if (svgElement.Attributes["stroke"] != null) {
            svgElement.Stroke = ParseStroke((string)svgElement.Attributes["stroke"]);
        }
        else if (parentStyle.Attributes["stroke"] != null) {
            svgElement.Stroke = parentStyle.Stroke;

            if (setAttributes)
                svgElement.Attributes["stroke"] = parentStyle.Attributes["stroke"];
        }
        else {
            // As with fill, a missing stroke is left to SvgHelper.GetStrokeColor through a null
            // value.
            svgElement.Stroke = ParseStroke(null);
        }

        if (svgElement.Attributes["stroke-width"] != null) {
            svgElement.StrokeWidth = SvgHelper.LengthToFloat((string)svgElement.Attributes["stroke-width"]);
        }
        else if (parentStyle.Attributes["stroke-width"] != null) {
            svgElement.StrokeWidth = parentStyle.StrokeWidth;

            if (setAttributes)
                svgElement.Attributes["stroke-width"] = parentStyle.Attributes["stroke-width"];
        }
        else {
            svgElement.StrokeWidth = 1;
        }

        if (svgElement.Attributes["stroke-linecap"] != null) {
            svgElement.StrokeLineCap = (string)svgElement.Attributes["stroke-linecap"];
        }
        else if (parentStyle.Attributes["stroke-linecap"] != null) {
            svgElement.StrokeLineCap = parentStyle.StrokeLineCap;
            if (setAttributes)
                svgElement.Attributes["stroke-linecap"] = parentStyle.Attributes["stroke-linecap"];
        }
        else {
            svgElement.StrokeLineCap = "butt";
        }

        if (svgElement.Attributes["stroke-linejoin"] != null) {
            svgElement.StrokeLineJoin = (string)svgElement.Attributes["stroke-linejoin"];
        }
        else if (parentStyle.Attributes["stroke-linejoin"] != null) {
            svgElement.StrokeLineJoin = parentStyle.StrokeLineJoin;

            if (setAttributes)
                svgElement.Attributes["stroke-linejoin"] = parentStyle.Attributes["stroke-linejoin"];
        }
        else {
            svgElement.StrokeLineJoin = "miter";
        }

        if (svgElement.Attributes["stroke-miterlimit"] != null) {
            svgElement.StrokeMiterLimit = SvgHelper.LengthToFloat((string)svgElement.Attributes["stroke-miterlimit"], 10);
        }
        else if (parentStyle.Attributes["stroke-miterlimit"] != null) {
            svgElement.StrokeMiterLimit = parentStyle.StrokeMiterLimit;

            if (setAttributes)
                svgElement.Attributes["stroke-miterlimit"] = parentStyle.Attributes["stroke-miterlimit"];
        }
        else {
            // With no miter limit on the element or its parent, the limit is 4.
            svgElement.StrokeMiterLimit = 4;
        }

        if (svgElement.Attributes["stroke-dasharray"] != null) {
            svgElement.StrokeDashArray = (string)svgElement.Attributes["stroke-dasharray"];
        }
        else if (parentStyle.Attributes["stroke-dasharray"] != null) {
            svgElement.StrokeDashArray = parentStyle.StrokeDashArray;

            if (setAttributes)
                svgElement.Attributes["stroke-dasharray"] = parentStyle.Attributes["stroke-dasharray"];
        }
        else {
            // A missing dash array is stored as the string "none", not as null.
            svgElement.StrokeDashArray = "none";
        }

        if (svgElement.Attributes["stroke-dashoffset"] != null) {
            svgElement.StrokeDashOffset = SvgHelper.LengthToFloat((string)svgElement.Attributes["stroke-dashoffset"]);
        }
        else if (parentStyle.Attributes["stroke-dashoffset"] != null) {
            svgElement.StrokeDashOffset = parentStyle.StrokeDashOffset;

            if (setAttributes)
                svgElement.Attributes["stroke-dashoffset"] = parentStyle.Attributes["stroke-dashoffset"];
        }
        else {
            svgElement.StrokeDashOffset = 0;
        }

        if (svgElement.Attributes["stroke-opacity"] != null) {
            svgElement.StrokeOpacity = SvgHelper.LengthToFloat((string)svgElement.Attributes["stroke-opacity"], 1);
        }
        else if (parentStyle.Attributes["stroke-opacity"] != null) {
            svgElement.StrokeOpacity = parentStyle.StrokeOpacity;

            if (setAttributes)
                svgElement.Attributes["stroke-opacity"] = parentStyle.Attributes["stroke-opacity"];
        }
        else {
            svgElement.StrokeOpacity = 1;
        }

        if (svgElement.Attributes["vector-effect"] != null) {
            // Any vector-effect value other than "none" turns on non-scaling stroke; if the value
            // is absent from both element and parent, it stays off.
            svgElement.NonScalingStroke = (string)svgElement.Attributes["vector-effect"] != "none";

        }
        else if (parentStyle.Attributes["vector-effect"] != null) {
            svgElement.NonScalingStroke = parentStyle.NonScalingStroke;

            if (setAttributes)
                svgElement.Attributes["vector-effect"] = parentStyle.Attributes["vector-effect"];
        }
        else {
            svgElement.NonScalingStroke = false;
        }

        if (svgElement.Attributes["font-family"] != null) {
            svgElement.FontFamily = SvgHelper.GetFontFamily((string)svgElement.Attributes["font-family"]);
        }
        else if (parentStyle.Attributes["font-family"] != null) {
            svgElement.FontFamily = parentStyle.FontFamily;

            if (setAttributes)
                svgElement.Attributes["font-family"] = parentStyle.Attributes["font-family"];
        }
        else {
            svgElement.FontFamily = new FontFamily("Times New Roman");
        }

        if (svgElement.Attributes["font-size"] != null) {
            svgElement.FontSize = SvgHelper.LengthToFloat((string)svgElement.Attributes["font-size"], 15);
            svgElement.FontSizeUnit = SvgHelper.GetFontSizeUnit((string)svgElement.Attributes["font-size"]);

            // A relative size scales the parent's resolved FontSize and takes the parent's unit.
            // For example, a parsed factor of 1.5 with a parent FontSize of 20 gives 30.
            if (svgElement.FontSizeUnit == "em" || svgElement.FontSizeUnit == "%") {
                svgElement.FontSize = parentStyle.FontSize * svgElement.FontSize;
                svgElement.FontSizeUnit = parentStyle.FontSizeUnit;
            }

        }
        else if (parentStyle.Attributes["font-size"] != null) {
            svgElement.FontSize = parentStyle.FontSize;
            svgElement.FontSizeUnit = parentStyle.FontSizeUnit;

            if (setAttributes)
                svgElement.Attributes["font-size"] = parentStyle.Attributes["font-size"];
        }
        else {
            // A size of 15 with an empty unit is used when neither the element nor its parent has
            // font-size.
            svgElement.FontSize = 15;
            svgElement.FontSizeUnit = "";
        }

        if (svgElement.Attributes["font-weight"] != null) {
            svgElement.FontWeight = (string)svgElement.Attributes["font-weight"];
        }
        else if (parentStyle.Attributes["font-weight"] != null) {
            svgElement.FontWeight = parentStyle.FontWeight;

            if (setAttributes)
                svgElement.Attributes["font-weight"] = parentStyle.Attributes["font-weight"];
        }
        else {
            svgElement.FontWeight = "";
        }

        if (svgElement.Attributes["font-style"] != null) {
            svgElement.FontStyleSvg = (string)svgElement.Attributes["font-style"];
        }
        else if (parentStyle.Attributes["font-style"] != null) {
            svgElement.FontStyleSvg = parentStyle.FontStyleSvg;

            if (setAttributes)
                svgElement.Attributes["font-style"] = parentStyle.Attributes["font-style"];
        }
        else {
            svgElement.FontStyleSvg = "";
        }

        // text-decoration is not inherited: an element without its own attribute gets "none"
        // whatever its parent has.
        if (svgElement.Attributes["text-decoration"] != null) {
            svgElement.TextDecoration = (string)svgElement.Attributes["text-decoration"];
        }
        else {
            svgElement.TextDecoration = "none";
        }

        // Visible is changed only by the cases below; if none applies, it keeps the value it had
        // before this call.
        svgElement.Visibility = (string)svgElement.Attributes["visibility"];
        svgElement.Display = (string)svgElement.Attributes["display"];
        if (svgElement.Display == "none") {
            svgElement.Visible = false;
        }

        // visibility "visible" wins over the element's own display "none" because it is checked
        // afterwards.
        if (svgElement.Visibility == "visible") {
            svgElement.Visible = true;
        }

        // A parent hidden by display "none" hides the child too, unless the parent itself is
        // marked visible. This check comes after the child's own visibility, so the child's
        // visibility "visible" cannot undo it.
        if (parentStyle.Display == "none" && parentStyle.Visibility != "visible") {
            svgElement.Display = "none";
            svgElement.Visible = false;
        }

        // The same rule is checked again against the parent's raw attributes, which covers a
        // parent whose Display property does not match its attribute text.
        if ((string)parentStyle.Attributes["display"] == "none") {
            if (!parentStyle.Attributes.ContainsKey("visibility") ||
                (string)parentStyle.Attributes["visibility"] != "visible") {
                svgElement.Display = "none";
                svgElement.Visible = false;
            }
        }

        style = (string)svgElement.Attributes["style"];
        if ((string)svgElement.Attributes["display"] == "none") {
            svgElement.Visible = false;
        }

        if ((string)svgElement.Attributes["visibility"] == "visible") {
            svgElement.Visible = true;
        }

        // The style text is applied before the classes, so for a property set in both places the
        // class value remains. Both override the attribute and inherited values resolved above.
        ParseStyleAttribute(style);
        ParseClass();
        // A container whose Parent is null is removed from the element again once parsing is done.
        if (svgElement.Container.Parent == null) {
            svgElement.Container = null;
        }
    }

    /// <summary>
    /// Declarations are split on ';' and then on ':'. A declaration without ':' is skipped. A
    /// property repeated within one style keeps its last value. A value that itself
    /// contains ':' is cut at the second colon.
    /// </summary>
    private void ParseStyleAttribute(string style) {
        if (style == null) return;
        // Splitting with RemoveEmptyEntries drops the empty segment left by a trailing ';'.
        string[] attributes = style.Trim().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        // Declarations are gathered first and applied afterwards, once per distinct property name.
        Hashtable hash = new Hashtable();

        foreach (string attribute in attributes) {
            string[] parts = attribute.Split(':');
            if (parts.Length < 2) continue;
            // Names and values are trimmed, so " fill : red " is stored as fill = red.
            hash[parts[0].Trim()] = parts[1].Trim();
        }

        foreach (string key in hash.Keys) {
            // Every declaration, recognized or not, is also stored as a raw attribute. Elements
            // that use this one as parentStyle then inherit it through the Attributes checks in
            // ParseStyle.
            svgElement.Attributes[key] = hash[key];
            if (key == "opacity") {
                svgElement.Opacity = SvgHelper.LengthToFloat((string)hash[key], 1);
            }

            // The value "inherit" leaves the fill resolved by ParseStyle untouched, although the
            // raw attribute still becomes "inherit".
            if (key == "fill" && (string)hash[key] != "inherit") {
                svgElement.Fill = ParseFill((string)hash[key]);
            }

            if (key == "fill-rule") {
                svgElement.FillRule = (string)hash[key];
            }

            if (key == "fill-opacity") {
                svgElement.FillOpacity = SvgHelper.LengthToFloat((string)hash[key], 1);
            }

            if (key == "stroke") {
                svgElement.Stroke = ParseStroke((string)hash[key]);
            }

            if (key == "stroke-width") {
                svgElement.StrokeWidth = SvgHelper.LengthToFloat((string)hash[key]);
            }

            if (key == "stroke-linecap") {
                svgElement.StrokeLineCap = (string)hash[key];
            }

            if (key == "stroke-linejoin") {
                svgElement.StrokeLineJoin = (string)hash[key];
            }

            if (key == "stroke-miterlimit") {
                svgElement.StrokeMiterLimit = SvgHelper.LengthToFloat((string)hash[key]);
            }

            if (key == "stroke-dasharray") {
                svgElement.StrokeDashArray = (string)hash[key];
            }

            if (key == "stroke-dashoffset") {
                svgElement.StrokeDashOffset = SvgHelper.LengthToFloat((string)hash[key]);
            }

            if (key == "stroke-opacity") {
                svgElement.StrokeOpacity = SvgHelper.LengthToFloat((string)hash[key], 1);
            }

            if (key == "vector-effect") {
                svgElement.NonScalingStroke = (string)hash[key] != "none";
            }

            // Text elements skip font-size here, so for them only the attribute and inherited size
            // from ParseStyle count, even though the raw value is stored. A relative size here
            // scales the Container's FontSize rather than the parentStyle's. With no Container,
            // the parsed factor itself stays as the size.
            if (key == "font-size" && !(svgElement is SvgText)) {
                svgElement.FontSize = SvgHelper.LengthToFloat((string)hash["font-size"], 15);
                svgElement.FontSizeUnit = SvgHelper.GetFontSizeUnit((string)hash["font-size"]);
                if (svgElement.FontSizeUnit == "em" || svgElement.FontSizeUnit == "%") {
                    if (svgElement.Container != null) {
                        svgElement.FontSize = svgElement.Container.FontSize * svgElement.FontSize;
                        svgElement.FontSizeUnit = svgElement.Container.FontSizeUnit;
                    }
                }
            }

            if (key == "marker-start") {
                svgElement.Attributes["marker-start"] = (string)hash[key];
            }

            if (key == "marker-mid") {
                svgElement.Attributes["marker-mid"] = (string)hash[key];
            }

            if (key == "marker-end") {
                svgElement.Attributes["marker-end"] = (string)hash[key];
            }

            if (key == "marker") {
                svgElement.Attributes["marker"] = (string)hash[key];
            }

        }
    }

    /// <summary>
    /// Each class name's style text is taken from the element's own Styles when it is the Svg root,
    /// and from its Parent's Styles otherwise. Classes are applied in the order written, so a later
    /// class overrides an earlier one for the same property. Style text that comes back null is
    /// ignored by ParseStyleAttribute.
    /// </summary>
    private void ParseClass() {
        // If the element has class attribute, go in Svg styles
        // and if we have such, call ParseStyleAttribute()
        string className = (string)svgElement.Attributes["class"];

        if (!string.IsNullOrEmpty(className)) {
            // Splitting on single spaces means consecutive spaces produce empty names, which are
            // looked up like any other.
            string[] s = className.Split(' ');

            foreach (string singleClass in s) {
                if (singleClass != null) {
                    string sStyle;
                    if (svgElement is Svg)
                        sStyle = (string)(svgElement as Svg).Styles[singleClass];
                    else
                        sStyle = (string)svgElement.Parent.Styles[singleClass];

                    ParseStyleAttribute(sStyle);
                }
            }
        }
    }

    /// <summary>
    /// There is no fallback to a parent or to defaults, and fonts, display and visibility are left
    /// unchanged. The properties are written to the element passed in, but url references are still
    /// resolved through this parser's own element's Parent.
    /// </summary>
    public void ParseCloneAttributes(SvgElement element) {
        // Allow from a cloned element only those style attributes,
        // which are directly set as attributes
        if (element.CloneAttributes["opacity"] != null) {
            element.Opacity = SvgHelper.LengthToFloat((string)element.CloneAttributes["opacity"], 1);
        }

        if (element.CloneAttributes["fill"] != null) {
            element.Fill = ParseFill((string)element.CloneAttributes["fill"]);
        }

        if (element.CloneAttributes["fill-rule"] != null) {
            element.FillRule = (string)element.CloneAttributes["fill-rule"];
        }

        if (element.CloneAttributes["fill-opacity"] != null) {
            element.FillOpacity = SvgHelper.LengthToFloat((string)element.CloneAttributes["fill-opacity"], 1);
        }

        if (element.CloneAttributes["stroke"] != null) {
            element.Stroke = ParseStroke((string)element.CloneAttributes["stroke"]);
        }

        if (element.CloneAttributes["stroke-width"] != null) {
            element.StrokeWidth = SvgHelper.LengthToFloat((string)element.CloneAttributes["stroke-width"]);
        }

        if (element.CloneAttributes["stroke-linecap"] != null) {
            element.StrokeLineCap = (string)element.CloneAttributes["stroke-linecap"];
        }

        if (element.CloneAttributes["stroke-linejoin"] != null) {
            element.StrokeLineJoin = (string)element.CloneAttributes["stroke-linejoin"];
        }

        if (element.CloneAttributes["stroke-miterlimit"] != null) {
            element.StrokeMiterLimit = SvgHelper.LengthToFloat((string)element.CloneAttributes["stroke-miterlimit"], 10);
        }

        if (element.CloneAttributes["stroke-dasharray"] != null) {
            element.StrokeDashArray = (string)element.CloneAttributes["stroke-dasharray"];
        }

        if (element.CloneAttributes["stroke-dashoffset"] != null) {
            element.StrokeDashOffset = SvgHelper.LengthToFloat((string)element.CloneAttributes["stroke-dashoffset"]);
        }

        if (element.CloneAttributes["stroke-opacity"] != null) {
            element.StrokeOpacity = SvgHelper.LengthToFloat((string)element.CloneAttributes["stroke-opacity"], 1);
        }

        if (element.CloneAttributes["vector-effect"] != null) {
            element.NonScalingStroke = (string)element.CloneAttributes["vector-effect"] != "none";
        }
    }

    /// <summary>
    /// A value starting with "url" is taken as a reference: the first five characters and the last
    /// one are dropped, so "url(#grad1)" becomes "grad1", which is looked up through the element's
    /// Parent. Any other value, including null, goes to SvgHelper.GetFillColor. The result is
    /// therefore either that element or the helper's color object.
    /// </summary>
    private object ParseFill(string value) {
        if (value != null && value.StartsWith("url")) {
            string result = value.Remove(0, 5);
            result = result.Remove(result.Length - 1, 1);
            return svgElement.Parent.GetElementById(result);
        }
        else
            return SvgHelper.GetFillColor(value);
    }

    /// <summary>
    /// Works like ParseFill, but plain values go to SvgHelper.GetStrokeColor; "url(#p)" resolves
    /// the element whose id is "p".
    /// </summary>
    private object ParseStroke(string value) {
        if (value != null && value.StartsWith("url")) {
            string result = value.Remove(0, 5);
            result = result.Remove(result.Length - 1, 1);
            return svgElement.Parent.GetElementById(result);
        }
        else
            return SvgHelper.GetStrokeColor(value);
    }
}
