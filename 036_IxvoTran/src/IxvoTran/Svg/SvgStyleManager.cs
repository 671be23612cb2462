/*
 * Resolves the presentation style of one SVG element into its computed properties. AssignStyle
 * takes each property from the element's own attribute, otherwise from the container's computed
 * value, otherwise from an initial value. It then applies the inline style string, and after that
 * the rules named by the class attribute, so later sources overwrite earlier ones. A container's
 * value is inherited only if the container holds the raw attribute. With transformStyles that
 * attribute is copied down, so the element's children can find it in turn. CloneAssignStyle
 * applies only the values present in an element's clone attributes.
 */
using System;
using System.Collections;
using System.Windows.Media;
using System.Windows;

namespace IxvoTran.Svg
{
    internal class SvgStyleManager
    {

        #region Svg style block

        /// <summary>
        /// The single element whose attributes are read and whose computed style properties are
        /// written.
        /// </summary>
        private SvgElement element;
        /// <summary>
        /// Raw text of the element's style attribute, kept from the last AssignStyle call.
        /// </summary>
        private string style;
        #endregion

        #region Constructor

        public SvgStyleManager(SvgElement element)
        {
            this.element = element;
        }

        #endregion

        #region Method for assigning style to an SVG element
        /// <summary>
        /// Use it when the element doesn't have cloned attributes
        /// </summary>
        public void AssignStyle(SvgElement point, bool transformStyles)
        {
            // Only SvgText elements can skip copying inherited attributes down; every other
            // element type forces copying on.
            if(!(element is SvgText))
            {
                transformStyles = true;
            }
            // An explicit container argument takes precedence over the element's own Container for
            // all inheritance below.
            SvgElement container = point; // Container that holds the attributes of the parent of current element
            // When no Container is set, the parent is used; failing that, an empty SvgContainer is
            // created so the lookups below never meet null.
            if(element.Container == null)
            {
                element.Container = element.Parent;
            }
            if(element.Container == null)
            {
                element.Container = new SvgContainer(null);
            }
            if(container == null)
            {
                container = element.Container;
            }

            // Reset Id
            element.Id = (string)element.Attributes[Tags.ID];

            //Reset initial properties
            #region Initial style properties

            if(element.Attributes[Tags.OPACITY] != null)
            { 
                // The element's own attribute wins; a value that cannot be parsed falls back to
                // 1.0.
                element.Opacity = SvgHelper.ConvertOpacityAttribute(
                    (string)element.Attributes[Tags.OPACITY], 1.0);
            }
            else
            {
                if(container.Attributes[Tags.OPACITY] != null)
                {
                    // The test is on the container's raw attribute, but the value copied is the
                    // container's computed property. A container that only computed a default
                    // therefore passes nothing down.
                    element.Opacity = container.Opacity;
                    if(transformStyles)
                    {
                        // Copying the raw attribute lets this element's own children pass the
                        // inheritance test above.
                        element.Attributes[Tags.OPACITY] = container.Attributes[Tags.OPACITY];
                    }
                }
                else
                {
                    element.Opacity = 1; // Initial value
                }
            }

            if(element.Attributes[Tags.FILL] != null)
            {
                element.Fill = ConvertToBrush((string)element.Attributes[Tags.FILL]);
            }
            else
            {
                if(container.Attributes[Tags.FILL] != null)
                {
                    element.Fill = container.Fill;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.FILL] = container.Attributes[Tags.FILL];
                    }
                }
                else
                {
                    // A null string is passed on to the brush conversion to obtain the initial
                    // fill.
                    element.Fill = ConvertToBrush(null); // Initial value
                }
            }

            if(element.Attributes[Tags.FILLRULE] != null)
            {
                element.FillRule = (string)element.Attributes[Tags.FILLRULE];
            }
            else
            {
                if(container.Attributes[Tags.FILLRULE] != null)
                {              
                    element.FillRule = container.FillRule;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.FILLRULE] = container.Attributes[Tags.FILLRULE];
                    }
                }
                else
                {
                    element.FillRule = Tags.NONZERO; // Initial value
                }
            }

            if(element.Attributes[Tags.FILLOPACITY] != null)
            {
                element.FillOpacity = SvgHelper.ConvertOpacityAttribute(
                    (string)element.Attributes[Tags.FILLOPACITY], 1.0);
            }
            else
            {
                if(container.Attributes[Tags.FILLOPACITY] != null)
                {
                    element.FillOpacity = container.FillOpacity;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.FILLOPACITY] = container.Attributes[Tags.FILLOPACITY];
                    }
                }
                else
                {
                    element.FillOpacity = 1; // Initial value
                }
            }

            if(element.Attributes[Tags.STROKE] != null)
            {
                // ConvertToPen handles both url(#id) references and plain paint values.
                element.Stroke = ConvertToPen((string)element.Attributes[Tags.STROKE]);
            }
            else
            {
                if(container.Attributes[Tags.STROKE] != null)
                {
                    element.Stroke = container.Stroke;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.STROKE] = container.Attributes[Tags.STROKE];
                    }
                }
                else
                {
                    element.Stroke = ConvertToPen(null); // Initial value
                }
            }

            if(element.Attributes[Tags.STROKEWIDTH] != null)
            {
                // Lengths are parsed by SvgHelper.ConvertLength; with no attribute anywhere, the
                // width is 1.
                element.StrokeWidth = SvgHelper.ConvertLength((string)element.Attributes[Tags.STROKEWIDTH]);
            }
            else
            {
                if(container.Attributes[Tags.STROKEWIDTH] != null)
                {
                    element.StrokeWidth = container.StrokeWidth;
                    if(transformStyles)
                    {

                        element.Attributes[Tags.STROKEWIDTH] = container.Attributes[Tags.STROKEWIDTH];
                    }
                }
                else
                {
                    element.StrokeWidth = 1; // Initial value
                }
            }

            if(element.Attributes[Tags.STROKELINECAP] != null)
            {
                element.StrokeLineCap = (string)element.Attributes[Tags.STROKELINECAP];
            }
            else
            {
                if(container.Attributes[Tags.STROKELINECAP] != null)
                {
                    element.StrokeLineCap = container.StrokeLineCap;
                    if(transformStyles)
                    {

                        element.Attributes[Tags.STROKELINECAP] = container.Attributes[Tags.STROKELINECAP];
                    }
                }
                else
                {
                    element.StrokeLineCap = Tags.BUTT; // Initial value
                }
            }

            if(element.Attributes[Tags.STROKELINEJOIN] != null)
            {
                element.StrokeLineJoin = (string)element.Attributes[Tags.STROKELINEJOIN];
            }
            else
            {
                if(container.Attributes[Tags.STROKELINEJOIN] != null)
                {
                    element.StrokeLineJoin = container.StrokeLineJoin;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.STROKELINEJOIN] = container.Attributes[Tags.STROKELINEJOIN];
                    }
                }
                else
                {
                    element.StrokeLineJoin = Tags.MITER; // Initial value
                }
            }

            if(element.Attributes[Tags.STROKEMITERLIMIT] != null)
            {
                // Parsed with ConvertOpacityAttribute using a fallback of 10. When neither the
                // element nor the container has the attribute, 4 is used.
                element.StrokeMiterLimit = SvgHelper.ConvertOpacityAttribute(
                    (string)element.Attributes[Tags.STROKEMITERLIMIT], 10);
            }
            else
            {
                if(container.Attributes[Tags.STROKEMITERLIMIT] != null)
                {
                    element.StrokeMiterLimit = container.StrokeMiterLimit;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.STROKEMITERLIMIT] = container.Attributes[Tags.STROKEMITERLIMIT];
                    }
                }
                else
                {
                    element.StrokeMiterLimit = 4; // Initial value
                }
            }

            if(element.Attributes[Tags.STROKEDASHARRAY] != null)
            {
                element.StrokeDashArray = (string)element.Attributes[Tags.STROKEDASHARRAY];
            }
            else
            {
                if(container.Attributes[Tags.STROKEDASHARRAY] != null)
                {
                    element.StrokeDashArray = container.StrokeDashArray;
                    if(transformStyles)
                    {

                        element.Attributes[Tags.STROKEDASHARRAY] = container.Attributes[Tags.STROKEDASHARRAY];
                    }
                }
                else
                {
                    element.StrokeDashArray = Tags.NONE; // Initial value
                }
            }

            if(element.Attributes[Tags.STROKEDASHOFFSET] != null)
            {
                element.StrokeDashOffset = SvgHelper.ConvertLength((string)element.Attributes[Tags.STROKEDASHOFFSET]);
            }
            else
            {
                if(container.Attributes[Tags.STROKEDASHOFFSET] != null)
                {
                    element.StrokeDashOffset = container.StrokeDashOffset;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.STROKEDASHOFFSET] = container.Attributes[Tags.STROKEDASHOFFSET];
                    }
                }
                else
                {
                    element.StrokeDashOffset = 0; // Initial value
                }
            }

            if(element.Attributes[Tags.STROKEOPACITY] != null)
            {
                element.StrokeOpacity = SvgHelper.ConvertOpacityAttribute(
                    (string)element.Attributes[Tags.STROKEOPACITY], 1.0);
            }
            else
            {
                if(container.Attributes[Tags.STROKEOPACITY] != null)
                {
                    element.StrokeOpacity = container.StrokeOpacity;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.STROKEOPACITY] = container.Attributes[Tags.STROKEOPACITY];
                    }
                }
                else
                {
                    element.StrokeOpacity = 1; // Initial value
                }
            }

            if(element.Attributes[Tags.VECTOREFFECT] != null)
            {
                // Any value other than the none keyword turns on NonScalingStroke.
                element.NonScalingStroke = !((string)element.Attributes[Tags.VECTOREFFECT] == Tags.NONE);
            }
            else
            {
                if(container.Attributes[Tags.VECTOREFFECT] != null)
                {
                    element.NonScalingStroke = container.NonScalingStroke;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.VECTOREFFECT] = container.Attributes[Tags.VECTOREFFECT];
                    }
                }
                else
                {
                    element.NonScalingStroke = false; // Initial value
                }
            }

            if(element.Attributes[Tags.FONTFAMILY] != null)
            {
                // An own font-family is converted to a FontFamily; when none is found anywhere,
                // Arial is used.
                element.FontFamily = SvgHelper.ConvertToFontFamily((string)element.Attributes[Tags.FONTFAMILY]);
            }
            else
            {
                if(container.Attributes[Tags.FONTFAMILY] != null)
                {
                    element.FontFamily = container.FontFamily;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.FONTFAMILY] = container.Attributes[Tags.FONTFAMILY];
                    }
                }
                else
                {
                    element.FontFamily = new FontFamily("Arial"); // Initial value
                }
            }

            if(element.Attributes[Tags.FONTSIZE] != null)
            {
                // Parsed with a fallback of 15, and the unit is read separately from the same
                // text.
                element.FontSize = SvgHelper.ConvertLength((string)element.Attributes[Tags.FONTSIZE], 15);
                element.FontSizeUnit = SvgHelper.FindFontUnit((string)element.Attributes[Tags.FONTSIZE]);

                if(element.FontSizeUnit == Tags.EM || element.FontSizeUnit == Tags.PERCENT)
                {
                    // Relative sizes scale the container's computed size and take its unit. For
                    // example, if ConvertLength returns 1.5 for "1.5em" and the container's size
                    // is 20, the result is 30.
                    element.FontSize = container.FontSize * element.FontSize;
                    element.FontSizeUnit = container.FontSizeUnit;
                }
            }
            else
            {
                if(container.Attributes[Tags.FONTSIZE] != null)
                {
                    element.FontSize = container.FontSize;
                    element.FontSizeUnit = container.FontSizeUnit;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.FONTSIZE] = container.Attributes[Tags.FONTSIZE];
                    }
                }
                else
                {
                    // An empty unit string marks the built-in default size.
                    element.FontSize = 15; // Initial value
                    element.FontSizeUnit = ""; // Initial value
                }
            }

            if(element.Attributes[Tags.FONTWEIGHT] != null)
            {            
                element.FontWeight = (string)element.Attributes[Tags.FONTWEIGHT];
            }
            else
            {
                if(container.Attributes[Tags.FONTWEIGHT] != null)
                {
                    element.FontWeight = container.FontWeight;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.FONTWEIGHT] = container.Attributes[Tags.FONTWEIGHT];
                    }
                }
                else
                {
                    element.FontWeight = ""; // Initial value
                }
            }

            if(element.Attributes[Tags.FONTSTYLE] != null)
            {
                element.FontStyleSvg = (string)element.Attributes[Tags.FONTSTYLE];
            }
            else
            {
                if(container.Attributes[Tags.FONTSTYLE] != null)
                {
                    element.FontStyleSvg = container.FontStyleSvg;
                    if(transformStyles)
                    {
                        element.Attributes[Tags.FONTSTYLE] = container.Attributes[Tags.FONTSTYLE];
                    }
                }
                else
                {
                    element.FontStyleSvg = ""; // Initial value
                }
            }

            if(element.Attributes[Tags.TEXT_DECORATION] != null)
            {
                element.TextDecoration = (string)element.Attributes[Tags.TEXT_DECORATION];
            }
            else
            {
                // Text decoration is not inherited; without its own attribute the element gets the
                // none keyword.
                element.TextDecoration = Tags.NONE; // Initial value
            }

            // Both values are raw attribute strings and are null when the attribute is absent.
            element.Visibility = (string)element.Attributes[Tags.VISIBILITY];
            element.Display = (string)element.Attributes[Tags.DISPLAY];

            // An explicit visibility of visible overrides display none for the Visible flag,
            // because it is checked second.
            if(element.Display == Tags.NONE)
            {
                element.Visible = false;
            }

            if(element.Visibility == Tags.VISIBLE)
            {
                element.Visible = true;
            }

            // Uses the container's computed Display and Visibility; a hidden container without
            // visibility set to visible hides this element.
            if(container.Display == Tags.NONE)
            {
                if(container.Visibility != Tags.VISIBLE)
                {
                    element.Display = Tags.NONE;
                    element.Visible = false;
                }
            }

            // A second check on the container's raw attributes hides the element when display is
            // none and visibility is absent or visible.
            if((string)container.Attributes[Tags.DISPLAY] == Tags.NONE)
            {
                if(!container.Attributes.ContainsKey(Tags.VISIBILITY) || (string)container.Attributes[Tags.VISIBILITY] == Tags.VISIBLE)
                {
                    element.Display = Tags.NONE;
                    element.Visible = false;
                }
            }

            style = (string)element.Attributes[Tags.STYLE];

            // Repeated after the container checks so that the element's own display or visibility
            // settles Visible last. Display, however, may already have been forced to none.
            if((string)element.Attributes[Tags.DISPLAY] == Tags.NONE)
            {
                element.Visible = false;
            }

            if((string)element.Attributes[Tags.VISIBILITY] == Tags.VISIBLE)
            {
                element.Visible = true;  
            }

            // The inline style runs after attribute resolution, so its values override the
            // inherited and initial values set above.
            AssignStyleFromStyleString(style);
            // Class rules run last and can overwrite inline style values.
            AssignStyleFromStyleAttribute();

            #endregion

            // Drops the container reference when it has no Parent, for example the empty
            // SvgContainer created above.
            if(element.Container.Parent == null)
            {
                element.Container = null;
            }
        }

        /// <summary>
        /// Parses a style string of semicolon-separated name:value pairs. Every pair is stored in
        /// the element's attributes, and known properties are converted into computed values. Null
        /// input does nothing, which also covers unknown class names.
        /// </summary>
        private void AssignStyleFromStyleString(string style)
        {
            if(style == null)
            {
                return;
            }
            string[] props = style.Trim().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // A Hashtable collapses repeated names, so each name is applied once.
            Hashtable styleAttributes = new Hashtable();

            foreach(string prop in props)
            {
                // Each non-blank entry must contain a colon. Only the text between the first and
                // second colon becomes the value. A name repeated within one string keeps its last
                // value.
                if(prop.Trim().Length == 0)
                {
                    continue;
                }
                styleAttributes[prop.Split(new char[] { ':' })[0].Trim()] = prop.Split(new char[] { ':' })[1].Trim();
            }

            foreach(string key in styleAttributes.Keys)
            {
                // Storing every pair as an attribute lets later inheritance checks and child
                // elements see values that came from the style string.
                element.Attributes[key] = styleAttributes[key];

                if(key == Tags.OPACITY)
                {
                    element.Opacity = SvgHelper.ConvertOpacityAttribute(
                        (string)styleAttributes[key], 1.0);
                }

                if(key == Tags.FILL)
                {
                    // A fill of none is stored as an attribute but leaves the previously resolved
                    // Fill unchanged.
                    if((string)styleAttributes[key] != Tags.NONE)
                    {
                        element.Fill = ConvertToBrush((string)styleAttributes[key]);
                    }
                }

                if(key == Tags.FILLRULE)
                {
                    element.FillRule = (string)styleAttributes[key];
                }

                if(key == Tags.FILLOPACITY)
                {
                    element.FillOpacity = SvgHelper.ConvertOpacityAttribute(
                        (string)styleAttributes[key], 1.0);
                }

                if(key == Tags.STROKE)
                {
                    element.Stroke = ConvertToPen((string)styleAttributes[key]);
                }

                if(key == Tags.STROKEWIDTH)
                {
                    element.StrokeWidth = SvgHelper.ConvertLength((string)styleAttributes[key]);
                }

                if(key == Tags.STROKELINECAP)
                {
                    element.StrokeLineCap = (string)styleAttributes[key];
                }

                if(key == Tags.STROKELINEJOIN)
                {
                    element.StrokeLineJoin = (string)styleAttributes[key];
                }

                if(key == Tags.STROKEMITERLIMIT)
                {
                    element.StrokeMiterLimit = SvgHelper.ConvertLength((string)styleAttributes[key]);
                }

                if(key == Tags.STROKEDASHARRAY)
                {
                    element.StrokeDashArray = (string)styleAttributes[key];
                }

                if(key == Tags.STROKEDASHOFFSET)
                {
                    element.StrokeDashOffset = SvgHelper.ConvertLength((string)styleAttributes[key]);
                }

                if(key == Tags.STROKEOPACITY)
                {
                    element.StrokeOpacity = SvgHelper.ConvertOpacityAttribute(
                    (string)styleAttributes[key], 1.0);
                }

                if(key == Tags.VECTOREFFECT)
                {
                    element.NonScalingStroke = !((string)styleAttributes[key] == Tags.NONE);
                }

                // Font-size from a style string is converted here for every element type except
                // SvgText.
                if(key == Tags.FONTSIZE && !(element is SvgText))
                {
                    element.FontSize = SvgHelper.ConvertLength((string)styleAttributes[Tags.FONTSIZE], 15);
                    element.FontSizeUnit = SvgHelper.FindFontUnit((string)styleAttributes[Tags.FONTSIZE]);

                    if(element.FontSizeUnit == Tags.EM || element.FontSizeUnit == Tags.PERCENT)
                    {
                        // Relative sizes are scaled only when a Container is still attached;
                        // otherwise the raw parsed number remains.
                        if(element.Container != null)
                        {
                            element.FontSize = element.Container.FontSize * element.FontSize;
                            element.FontSizeUnit = element.Container.FontSizeUnit;
                        }
                    }
                }

                // Font family, weight, style and text-anchor are only stored as attributes here;
                // their computed properties are not refreshed.
                if(key == Tags.FONTFAMILY)
                {
                    element.Attributes[Tags.FONTFAMILY] = (string)styleAttributes[key];
                }

                if(key == Tags.FONTWEIGHT)
                {
                    element.Attributes[Tags.FONTWEIGHT] = (string)styleAttributes[key];
                }

                if(key == Tags.FONTSTYLE)
                {
                    element.Attributes[Tags.FONTSTYLE] = (string)styleAttributes[key];
                }

                if(key == Tags.TEXTANCHOR)
                {
                    element.Attributes[Tags.TEXTANCHOR] = (string)styleAttributes[key];
                }
            }
        }

        private void AssignStyleFromStyleAttribute()
        {
            // Reads the class attribute, whose value may list several names.
            string syleClass = (string)element.Attributes[Tags.CLASS];
            if(!string.IsNullOrEmpty(syleClass))
            {
                // Splits on single spaces; each name's style text is fetched and applied in order,
                // so a later class overwrites an earlier one.
                string[] classes = syleClass.Split(' ');
                foreach(string c in classes)
                {
                    if(c != null)
                    {
                        // The root Svg element looks up class rules in its own Styles table; any
                        // other element uses its Parent's table.
                        if(element is Svg)
                        {
                            string s = (string)(element as Svg).Styles[c];
                            AssignStyleFromStyleString(s);
                        }
                        else
                        {
                            string s = (string)(element.Parent.Styles[c]);
                            AssignStyleFromStyleString(s);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets only the properties present in CloneAttributes, parsing them the same way
        /// AssignStyle does. Properties that are absent keep their current values. Fonts,
        /// visibility and inheritance are not handled.
        /// </summary>
        public void CloneAssignStyle(SvgElement clone)
        {
            if(clone.CloneAttributes[Tags.OPACITY] != null)
            { 
                clone.Opacity = SvgHelper.ConvertOpacityAttribute(
                    (string)clone.CloneAttributes[Tags.OPACITY],1.0);
            }
            if(clone.CloneAttributes[Tags.FILL] != null)
            {
                clone.Fill = ConvertToBrush((string)clone.CloneAttributes[Tags.FILL]);
            }

            if(clone.CloneAttributes[Tags.FILLRULE] != null)
            {
                clone.FillRule = (string)clone.CloneAttributes[Tags.FILLRULE];
            }

            if(clone.CloneAttributes[Tags.FILLOPACITY] != null)
            {
                clone.FillOpacity = SvgHelper.ConvertOpacityAttribute(
                    (string)clone.CloneAttributes[Tags.FILLOPACITY],1.0);
            }

            if(clone.CloneAttributes[Tags.STROKE] != null)
            {
                clone.Stroke = ConvertToPen((string)clone.CloneAttributes[Tags.STROKE]);
            }

            if(clone.CloneAttributes[Tags.STROKEWIDTH] != null)
            {
                clone.StrokeWidth = SvgHelper.ConvertLength((string)clone.CloneAttributes[Tags.STROKEWIDTH]);
            }

            if(clone.CloneAttributes[Tags.STROKELINECAP] != null)
            {
                clone.StrokeLineCap = (string)clone.CloneAttributes[Tags.STROKELINECAP];
            }

            if(clone.CloneAttributes[Tags.STROKELINEJOIN] != null)
            {
                clone.StrokeLineJoin = (string)clone.CloneAttributes[Tags.STROKELINEJOIN];
            }

            if(clone.CloneAttributes[Tags.STROKEMITERLIMIT] != null)
            {
                // The miter limit uses the opacity parser with a fallback of 10, matching
                // AssignStyle.
                clone.StrokeMiterLimit = SvgHelper.ConvertOpacityAttribute(
                    (string)clone.CloneAttributes[Tags.STROKEMITERLIMIT],10);
            }

            if(clone.CloneAttributes[Tags.STROKEDASHARRAY] != null)
            {
                clone.StrokeDashArray = (string)clone.CloneAttributes[Tags.STROKEDASHARRAY];
            }

            if(clone.CloneAttributes[Tags.STROKEDASHOFFSET] != null)
            {
                clone.StrokeDashOffset = SvgHelper.ConvertLength((string)clone.CloneAttributes[Tags.STROKEDASHOFFSET]);
            }

            if(clone.CloneAttributes[Tags.STROKEOPACITY] != null)
            {
                clone.StrokeOpacity = SvgHelper.ConvertOpacityAttribute(
                    (string)clone.CloneAttributes[Tags.STROKEOPACITY],1.0);
            }

            if(clone.CloneAttributes[Tags.VECTOREFFECT] != null)
            {
                clone.NonScalingStroke = !((string)clone.CloneAttributes[Tags.VECTOREFFECT] == Tags.NONE);
            }


        }

        //Get referenced fill style
        private object ConvertToBrush(string st)
        {
            // Returns either a referenced element or a converted brush, so callers receive an
            // object of either kind.
            if(st != null)
            {
                if(st.StartsWith("url(#"))
                {
                    // Strips the five-character "url(#" prefix and the closing parenthesis, so
                    // "url(#g1)" becomes "g1". The lookup then runs through the element's Parent.
                    string referenceId = st.Remove(0,5);
                    referenceId = referenceId.Remove(referenceId.Length - 1,1);
                    return element.Parent.GetElementById(referenceId);
                }              
            }

            // Non-reference values, including null, are converted by SvgHelper.ConvertToBrush.
            return SvgHelper.ConvertToBrush(st);
        }

        /// <summary>
        /// Same reference handling as ConvertToBrush, falling back to SvgHelper.ConvertToPen for
        /// plain values and null.
        /// </summary>
        private object ConvertToPen(string st)
        {
            if(st != null)
            {
                if(st.StartsWith("url(#"))
                {
                    string referenceId = st.Remove(0, 5);
                    referenceId = referenceId.Remove(referenceId.Length - 1, 1);
                    return element.Parent.GetElementById(referenceId);
                }
            }
            return SvgHelper.ConvertToPen(st);
        }

        #endregion
    }
}
