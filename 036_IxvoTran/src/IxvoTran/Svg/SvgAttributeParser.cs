/*
 * Resolves an SVG element's presentation attributes into its typed properties: opacity, fill,
 * stroke settings, vector effect, fonts, text decoration and visibility. Parse fills each property
 * from the element's own attribute, else from the parent's value, else from a fixed default, and
 * can copy the parent's raw string down so that later children see it. It then lets the inline
 * style string and then the class style overwrite those values through ParseStyle and
 * SetClassStyle. ParseClone applies only the override attributes of a clone, and TransformFill and
 * TransformStroke turn a paint string into either a referenced element or a brush.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace IxvoTran.Svg
{
    /// <summary>
    /// Works on one element per instance; each Parse call writes into that element's Attributes
    /// table as well as its properties.
    /// </summary>
    internal class SvgAttributeParser
    {
        /// <summary>
        /// The element whose Attributes are read and whose properties and Attributes are written.
        /// </summary>
        private SvgElement svgElement;

        /// <summary>
        /// Raw inline style string, kept from Parse until it is handed to ParseStyle.
        /// </summary>
        private string style;

        public SvgAttributeParser(SvgElement svgElement)
        {
            this.svgElement = svgElement;
        }

        /// <summary>
        /// The parent passed in may be null, in which case the element's Container stands in as the
        /// parent. The inherit flag only has an effect for SvgText elements, because every other
        /// element type forces it to true on entry.
        /// </summary>
        public void Parse(SvgElement parentElement, bool inherit)
        {
            // Non-text elements always copy inherited raw attributes into their own table; only
            // SvgText honors a false inherit argument.
            if (!(this.svgElement is SvgText))
            {
                inherit = true;
            }

            SvgElement _parentE = parentElement;
            // Container falls back to Parent, and then to a fresh SvgContainer(null), so that
            // _parentE and its Attributes are non-null for the lookups below.
            if (this.svgElement.Container == null)
                this.svgElement.Container = this.svgElement.Parent;

            if (this.svgElement.Container == null)
            {
                this.svgElement.Container = new SvgContainer(null);
            }

            if (_parentE == null)
            {
                _parentE = this.svgElement.Container;
            }


            this.svgElement.Id = (string)this.svgElement.Attributes["id"];

            // Each property block below follows the same rule: the element's own attribute is
            // parsed, otherwise the parent's already computed property is copied if the parent has
            // that attribute, otherwise a default is used. The test is on the parent's Attributes
            // table, not on its property, so a grandparent's value reaches a child only if the
            // parent copied the raw string into its own table.
            if (this.svgElement.Attributes["opacity"] != null)
            {
                this.svgElement.Opacity = SvgHelper.ConvertToDouble((string)this.svgElement.Attributes["opacity"], 1);
            }
            else
            {
                if (_parentE.Attributes["opacity"] != null)
                {
                    this.svgElement.Opacity = _parentE.Opacity;

                    if (inherit)
                        this.svgElement.Attributes["opacity"] = _parentE.Attributes["opacity"];
                }
                else
                    this.svgElement.Opacity = 1;
            }

            if (this.svgElement.Attributes["fill"] != null)
            {
                this.svgElement.Fill = TransformFill((string)this.svgElement.Attributes["fill"]);
            }
            else
            {
                if (_parentE.Attributes["fill"] != null)
                {
                    this.svgElement.Fill = _parentE.Fill;

                    if (inherit)
                        this.svgElement.Attributes["fill"] = _parentE.Attributes["fill"];
                }
                else
                    this.svgElement.Fill = TransformFill(null);
            }

            //Fill-Rule
            if (this.svgElement.Attributes["fill-rule"] != null)
            {
                this.svgElement.FillRule = (string)this.svgElement.Attributes["fill-rule"];
            }
            else
            {

                if (_parentE.Attributes["fill-rule"] != null)
                {
                    this.svgElement.FillRule = _parentE.FillRule;

                    if (inherit)
                        this.svgElement.Attributes["fill-rule"] = _parentE.Attributes["fill-rule"];
                }
                else
                    this.svgElement.FillRule = "nonzero";
            }

            //Fill-Opacity
            if (this.svgElement.Attributes["fill-opacity"] != null)
            {
                this.svgElement.FillOpacity = SvgHelper.ConvertToDouble((string)this.svgElement.Attributes["fill-opacity"], 1);
            }
            else
            {
                if (_parentE.Attributes["fill-opacity"] != null)
                {
                    this.svgElement.FillOpacity = _parentE.FillOpacity;

                    if (inherit)
                        this.svgElement.Attributes["fill-opacity"] = _parentE.Attributes["fill-opacity"];
                }
                else
                    this.svgElement.FillOpacity = 1;
            }

            //Stroke
            if (this.svgElement.Attributes["stroke"] != null)
            {
                this.svgElement.Stroke = TransformStroke((string)this.svgElement.Attributes["stroke"]);
            }
            else
            {
                if (_parentE.Attributes["stroke"] != null)
                {
                    this.svgElement.Stroke = _parentE.Stroke;

                    if (inherit)
                        this.svgElement.Attributes["stroke"] = _parentE.Attributes["stroke"];
                }
                else
                    this.svgElement.Stroke = TransformStroke(null);
            }

            //Stroke-Width
            if (this.svgElement.Attributes["stroke-width"] != null)
            {
                this.svgElement.StrokeWidth = SvgHelper.ConvertToDouble((string)this.svgElement.Attributes["stroke-width"]);
            }
            else
            {
                if (_parentE.Attributes["stroke-width"] != null)
                {
                    this.svgElement.StrokeWidth = _parentE.StrokeWidth;

                    if (inherit)
                        this.svgElement.Attributes["stroke-width"] = _parentE.Attributes["stroke-width"];
                }
                else
                    this.svgElement.StrokeWidth = 1;
            }

            //Stroke-Linecap
            if (this.svgElement.Attributes["stroke-linecap"] != null)
            {
                this.svgElement.StrokeLineCap = (string)this.svgElement.Attributes["stroke-linecap"];
            }
            else
            {
                if (_parentE.Attributes["stroke-linecap"] != null)
                {
                    this.svgElement.StrokeLineCap = _parentE.StrokeLineCap;

                    if (inherit)
                        this.svgElement.Attributes["stroke-linecap"] = _parentE.Attributes["stroke-linecap"];
                }
                else
                    this.svgElement.StrokeLineCap = "butt";
            }

            //Stroke-Linejoin
            if (this.svgElement.Attributes["stroke-linejoin"] != null)
            {
                this.svgElement.StrokeLineJoin = (string)this.svgElement.Attributes["stroke-linejoin"];
            }
            else
            {
                if (_parentE.Attributes["stroke-linejoin"] != null)
                {
                    this.svgElement.StrokeLineJoin = _parentE.StrokeLineJoin;

                    if (inherit)
                        this.svgElement.Attributes["stroke-linejoin"] = _parentE.Attributes["stroke-linejoin"];
                }
                else
                    this.svgElement.StrokeLineJoin = "miter";
            }

            //Stroke-Miterlimit
            if (this.svgElement.Attributes["stroke-miterlimit"] != null)
            {
                // ConvertToDouble is given 10 here as its second argument, while the default used
                // when nothing is set is 4.
                this.svgElement.StrokeMiterLimit = SvgHelper.ConvertToDouble((string)this.svgElement.Attributes["stroke-miterlimit"], 10);
            }
            else
            {
                if (_parentE.Attributes["stroke-miterlimit"] != null)
                {
                    this.svgElement.StrokeMiterLimit = _parentE.StrokeMiterLimit;

                    if (inherit)
                        this.svgElement.Attributes["stroke-miterlimit"] = _parentE.Attributes["stroke-miterlimit"];
                }
                else
                    this.svgElement.StrokeMiterLimit = 4;
            }

            //Stroke-Dasharray
            if (this.svgElement.Attributes["stroke-dasharray"] != null)
            {
                this.svgElement.StrokeDashArray = (string)this.svgElement.Attributes["stroke-dasharray"];
            }
            else
            {
                if (_parentE.Attributes["stroke-dasharray"] != null)
                {
                    this.svgElement.StrokeDashArray = _parentE.StrokeDashArray;

                    if (inherit)
                        this.svgElement.Attributes["stroke-dasharray"] = _parentE.Attributes["stroke-dasharray"];
                }
                else
                    this.svgElement.StrokeDashArray = "none";
            }

            //Stroke-Dashoffset
            if (this.svgElement.Attributes["stroke-dashoffset"] != null)
            {
                this.svgElement.StrokeDashOffset = SvgHelper.ConvertToDouble((string)this.svgElement.Attributes["stroke-dashoffset"]);
            }
            else
            {
                if (_parentE.Attributes["stroke-dashoffset"] != null)
                {
                    this.svgElement.StrokeDashOffset = _parentE.StrokeDashOffset;

                    if (inherit)
                        this.svgElement.Attributes["stroke-dashoffset"] = _parentE.Attributes["stroke-dashoffset"];
                }
                else
                    this.svgElement.StrokeDashOffset = 0;
            }

            //Stroke-Opacity
            if (this.svgElement.Attributes["stroke-opacity"] != null)
            {
                this.svgElement.StrokeOpacity = SvgHelper.ConvertToDouble((string)this.svgElement.Attributes["stroke-opacity"], 1);
            }
            else
            {
                if (_parentE.Attributes["stroke-opacity"] != null)
                {
                    this.svgElement.StrokeOpacity = _parentE.StrokeOpacity;

                    if (inherit)
                        this.svgElement.Attributes["stroke-opacity"] = _parentE.Attributes["stroke-opacity"];
                }
                else
                    this.svgElement.StrokeOpacity = 1;
            }
            
            //-----------VectorEffect
            if (this.svgElement.Attributes["vector-effect"] != null)
            {
                // Any vector-effect value other than the exact string "none" turns
                // NonScalingStroke on.
                this.svgElement.NonScalingStroke = (((string)this.svgElement.Attributes["vector-effect"] == "none") ? false : true);
            }
            else
            {

                if (_parentE.Attributes["vector-effect"] != null)
                {
                    this.svgElement.NonScalingStroke = _parentE.NonScalingStroke;

                    if (inherit)
                        this.svgElement.Attributes["vector-effect"] = _parentE.Attributes["vector-effect"];
                }
                else
                    this.svgElement.NonScalingStroke = false;
            }

            //Font-Family
            if (this.svgElement.Attributes["font-family"] != null)
            {
                this.svgElement.FontFamily = SvgHelper.GetFontFamily((string)this.svgElement.Attributes["font-family"]);
            }
            else
            {
                if (_parentE.Attributes["font-family"] != null)
                {
                    this.svgElement.FontFamily = _parentE.FontFamily;

                    if (inherit)
                        this.svgElement.Attributes["font-family"] = _parentE.Attributes["font-family"];
                }
                else
                    this.svgElement.FontFamily = new FontFamily("Times New Roman");
            }

            //Font-Size
            if (this.svgElement.Attributes["font-size"] != null)
            {
                this.svgElement.FontSize = SvgHelper.ConvertToDouble((string)this.svgElement.Attributes["font-size"],15);
                this.svgElement.FontSizeUnit = SvgHelper.GetUnitStr((string)this.svgElement.Attributes["font-size"]);
                
                // A relative size scales the parent's resolved size. For example, a parent at 20
                // with unit "px" and a child "1.5em", read as 1.5, gives 30 with unit "px". The
                // parent's unit replaces "%" or "em", so the stored size is absolute.
                if (this.svgElement.FontSizeUnit=="%"||this.svgElement.FontSizeUnit=="em")//Checks if Unit is Percentage or EMs
                {
                    this.svgElement.FontSize = _parentE.FontSize * this.svgElement.FontSize;
                    this.svgElement.FontSizeUnit = _parentE.FontSizeUnit;
               
                }
            }
            else
            {
                if (_parentE.Attributes["font-size"] != null)
                {
                    this.svgElement.FontSize = _parentE.FontSize;
                    this.svgElement.FontSizeUnit = _parentE.FontSizeUnit;

                    if (inherit)
                        this.svgElement.Attributes["font-size"] = _parentE.Attributes["font-size"];
                }
                else
                {
                    // Without any font-size the size is 15 with an empty unit string.
                    this.svgElement.FontSize = 15;
                    this.svgElement.FontSizeUnit = "";
                }
            }

            //Font-Weight
            if (this.svgElement.Attributes["font-weight"] != null)
            {
                this.svgElement.FontWeight = (string)this.svgElement.Attributes["font-weight"];
            }
            else
            {
                if (_parentE.Attributes["font-weight"] != null)
                {
                    this.svgElement.FontWeight = _parentE.FontWeight;

                    if (inherit)
                        this.svgElement.Attributes["font-weight"] = _parentE.Attributes["font-weight"];
                }
                else
                    this.svgElement.FontWeight = "";
            }

            //Font-Style
            if (this.svgElement.Attributes["font-style"] != null)
            {
                this.svgElement.FontStyleSvg = (string)this.svgElement.Attributes["font-style"];
            }
            else
            {
                if (_parentE.Attributes["font-style"] != null)
                {
                    this.svgElement.FontStyleSvg = _parentE.FontStyleSvg;

                    if (inherit)
                        this.svgElement.Attributes["font-style"] = _parentE.Attributes["font-style"];
                }
                else
                    this.svgElement.FontStyleSvg = "";
            }

            //TextDecoration
            if (this.svgElement.Attributes["text-decoration"] != null)
            {
                // text-decoration is never taken from the parent; an element without its own value
                // gets "none".
                this.svgElement.TextDecoration = (string)this.svgElement.Attributes["text-decoration"];
            }
            else
                this.svgElement.TextDecoration = "none";

            //Visibility
            this.svgElement.Visibility = (string)this.svgElement.Attributes["visibility"];

            //Display
            this.svgElement.Display = (string)this.svgElement.Attributes["display"];

            //If Display is none then it is not visible
            if (this.svgElement.Display == "none")
            {
                this.svgElement.Visible = false;

            }

            //If child has visibility attribute it overrides its own display
            if (this.svgElement.Visibility == "visible")
            {
                this.svgElement.Visible = true;

            }

            // Records that a parent forced the element hidden, so the later visibility check
            // cannot make it visible again.
            bool hiddenByParent = false;

            //Parent display none
            if (_parentE.Display == "none")
            {
                // Parent does not set visibility to visible,
                // child is not visible
                if (_parentE.Visibility != "visible")
                {
                    this.svgElement.Display = "none";
                    this.svgElement.Visible = false;
                    hiddenByParent = true;
                }
            }

            // The same test again, this time on the parent's raw Attributes table, so a display or
            // visibility that only reached the parent's table through its style string is also
            // honored.
            if ((string)_parentE.Attributes["display"] == "none")
            {
                // A parent with display "none" hides the child when the parent has no visibility
                // attribute or has one other than "visible", as in the check above.
                if (!_parentE.Attributes.ContainsKey("visibility") || (string)_parentE.Attributes["visibility"] != "visible")
                {
                    this.svgElement.Display = "none";
                    this.svgElement.Visible = false;
                    hiddenByParent = true;
                }
            }

            // Read after the visibility work, so display or visibility given in the style string
            // only land in Attributes here. They do not change Visible in this call, but children
            // test this table.
            this.style = (string)this.svgElement.Attributes["style"];

            if ((string)this.svgElement.Attributes["display"] == "none")
            {
                this.svgElement.Visible = false;
            }

            // An own visibility of "visible" re-enables the element only when no parent hid it.
            // For example, a child with visibility "visible" under a parent with display "none"
            // and no visibility stays hidden.
            if ((string)this.svgElement.Attributes["visibility"] == "visible" && !hiddenByParent)
            {
                this.svgElement.Visible = true;
            }

            // Inline style runs before the class style, so where both set the same property the
            // class value is written last and wins.
            ParseStyle(this.style);
            SetClassStyle();

            // Container is cleared whenever it has no Parent, after it has served as the fallback
            // parent for this call.
            if (this.svgElement.Container.Parent == null)
            {
                this.svgElement.Container = null;
            }
        }

        /// <summary>
        /// Splits a CSS-like declaration string, stores every declaration into Attributes over any
        /// attribute of the same name, and updates the typed properties for the keys it knows. A
        /// null style does nothing.
        /// </summary>
        private void ParseStyle(string style)
        {
            if (style == null)
                return;

        
            string s = style.Trim();

            // Empty pieces are dropped, so trailing or doubled semicolons such as "fill:red;;"
            // produce no entries.
            string[] styleItems = s.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            Hashtable styles = new Hashtable();

            foreach (string item in styleItems)
            {
                // A piece without a colon is not a declaration and is ignored.
                if (item.IndexOf(':') < 0)
                    continue;

                // When the same property name appears twice in one style string, the later value
                // is kept.
                styles[item.Split(':')[0].Trim()] = item.Split(':')[1].Trim();
            }

            foreach (string key in styles.Keys)
            {
                // Each declaration overwrites the attribute of the same name, so later Parse calls
                // and this element's children see the style value rather than the original
                // attribute.
                this.svgElement.Attributes[key] = styles[key];

                if (key == "opacity")
                {
                    this.svgElement.Opacity = SvgHelper.ConvertToDouble((string)styles[key], 1);
                }

                if (key == "fill")
                {
                    // A fill of "inherit" leaves the Fill property as Parse set it, although the
                    // string "inherit" is still stored in Attributes.
                    if ((string)styles[key] != "inherit")//Не работит с inherit
                        this.svgElement.Fill = TransformFill((string)styles[key]);
                }

                if (key == "fill-rule")
                {
                    this.svgElement.FillRule = (string)styles[key];
                }

                if (key == "fill-opacity")
                {
                    this.svgElement.FillOpacity = SvgHelper.ConvertToDouble((string)styles[key], 1);
                }

                if (key == "stroke")
                {
                    this.svgElement.Stroke = TransformStroke((string)styles[key]);
                }

                if (key == "stroke-width")
                {
                    this.svgElement.StrokeWidth = SvgHelper.ConvertToDouble((string)styles[key]);
                }

                if (key == "stroke-linecap")
                {
                    this.svgElement.StrokeLineCap = (string)styles[key];
                }

                if (key == "stroke-linejoin")
                {
                    this.svgElement.StrokeLineJoin = (string)styles[key];
                }

                if (key == "stroke-miterlimit")
                {
                    // Unlike the attribute path, no second argument is passed to ConvertToDouble
                    // for the miter limit here.
                    this.svgElement.StrokeMiterLimit = SvgHelper.ConvertToDouble((string)styles[key]);
                }

                if (key == "stroke-dasharray")
                {
                    this.svgElement.StrokeDashArray = (string)styles[key];
                }

                if (key == "stroke-dashoffset")
                {
                    this.svgElement.StrokeDashOffset = SvgHelper.ConvertToDouble((string)styles[key]);
                }

                if (key == "stroke-opacity")
                {
                    this.svgElement.StrokeOpacity = SvgHelper.ConvertToDouble((string)styles[key], 1);
                }

                if (key == "vector-effect")
                {
                    this.svgElement.NonScalingStroke = (((string)styles[key] == "none") ? false : true);
                }

                // SvgText elements skip font-size from the style string; their size stays as Parse
                // resolved it from attributes.
                if (key == "font-size" && !(this.svgElement is SvgText))
                {
                    this.svgElement.FontSize = SvgHelper.ConvertToDouble((string)styles["font-size"], 15);
                    this.svgElement.FontSizeUnit = SvgHelper.GetUnitStr((string)styles["font-size"]);
                    
                    if (this.svgElement.FontSizeUnit == "%" || this.svgElement.FontSizeUnit == "em")//Checks if Unit is Percentage or EMs
                    {
                        // Relative sizes here scale the Container's size rather than the parent
                        // passed to Parse. When Container is null, the raw number and its "%" or
                        // "em" unit are kept as they are.
                        if (this.svgElement.Container != null)
                        {
                            this.svgElement.FontSize = this.svgElement.Container.FontSize * this.svgElement.FontSize;
                            this.svgElement.FontSizeUnit = this.svgElement.Container.FontSizeUnit;

                        }
                   
                    }
                }

                // For display, visibility, font-family and font-weight the style value is only
                // stored in Attributes; FontFamily, FontWeight and Visible are not updated by this
                // method.
                if (key == "display")
                {
                    this.svgElement.Attributes["display"] = (string)styles[key];
                }

                if (key == "visibility")
                {
                    this.svgElement.Attributes["visibility"] = (string)styles[key];
                }

                if (key == "font-family")
                {
                    this.svgElement.Attributes["font-family"] = (string)styles[key];
                }

                if (key == "font-weight")
                {
                    this.svgElement.Attributes["font-weight"] = (string)styles[key];
                }

            }
        }

        /// <summary>
        /// Looks up the element's class attribute as one key in a style table and applies the
        /// stored declaration string through ParseStyle. A missing entry yields null, which
        /// ParseStyle ignores.
        /// </summary>
        private void SetClassStyle()
        {
            string styleName = (string)svgElement.Attributes["class"];

            if (styleName != null)
            {
                string style;

                // A root Svg element reads its own Styles table; any other element reads the
                // Styles of its Parent.
                if (svgElement is Svg)
                {
                    style = (string)((Svg) svgElement).Styles[styleName];
                    ParseStyle(style);
                }
                else
                {
                    style = (string)svgElement.Parent.Styles[styleName];
                    ParseStyle(style);
                }
            }
        }

        /// <summary>
        /// Applies only the override attributes present in the clone's CloneAttributes, leaving
        /// every other property untouched. It uses no parent values or defaults and covers no font
        /// or visibility settings. The same parsing rules as Parse apply, including the same
        /// ConvertToDouble arguments.
        /// </summary>
        public void ParseClone(SvgElement clone)
        {
            if (clone.CloneAttributes["opacity"] != null)
            {
                clone.Opacity = SvgHelper.ConvertToDouble((string)clone.CloneAttributes["opacity"], 1);
            }

            if (clone.CloneAttributes["fill"] != null)
            {
                clone.Fill = TransformFill((string)clone.CloneAttributes["fill"]);
            }

            //Fill-Rule
            if (clone.CloneAttributes["fill-rule"] != null)
            {
                clone.FillRule = (string)clone.CloneAttributes["fill-rule"];
            }

            //Fill-Opacity
            if (clone.CloneAttributes["fill-opacity"] != null)
            {
                clone.FillOpacity = SvgHelper.ConvertToDouble((string)clone.CloneAttributes["fill-opacity"], 1);
            }

            //Stroke
            if (clone.CloneAttributes["stroke"] != null)
            {
                clone.Stroke = TransformStroke((string)clone.CloneAttributes["stroke"]);
            }

            //Stroke-Width
            if (clone.CloneAttributes["stroke-width"] != null)
            {
                clone.StrokeWidth = SvgHelper.ConvertToDouble((string)clone.CloneAttributes["stroke-width"]);
            }

            //Stroke-Linecap
            if (clone.CloneAttributes["stroke-linecap"] != null)
            {
                clone.StrokeLineCap = (string)clone.CloneAttributes["stroke-linecap"];
            }

            //Stroke-Linejoin
            if (clone.CloneAttributes["stroke-linejoin"] != null)
            {
                clone.StrokeLineJoin = (string)clone.CloneAttributes["stroke-linejoin"];
            }

            //Stroke-Miterlimit
            if (clone.CloneAttributes["stroke-miterlimit"] != null)
            {
                clone.StrokeMiterLimit = SvgHelper.ConvertToDouble((string)clone.CloneAttributes["stroke-miterlimit"], 10);
            }

            //Stroke-Dasharray
            if (clone.CloneAttributes["stroke-dasharray"] != null)
            {
                clone.StrokeDashArray = (string)clone.CloneAttributes["stroke-dasharray"];
            }

            //Stroke-Dashoffset
            if (clone.CloneAttributes["stroke-dashoffset"] != null)
            {
                clone.StrokeDashOffset = SvgHelper.ConvertToDouble((string)clone.CloneAttributes["stroke-dashoffset"]);
            }

            //Stroke-Opacity
            if (clone.CloneAttributes["stroke-opacity"] != null)
            {
                clone.StrokeOpacity = SvgHelper.ConvertToDouble((string)clone.CloneAttributes["stroke-opacity"], 1);
            }

            //-----------VectorEffect
            if (clone.CloneAttributes["vector-effect"] != null)
            {
                clone.NonScalingStroke = (((string)clone.CloneAttributes["vector-effect"] == "none") ? false : true);
            }
        }

        /// <summary>
        /// Returns either the element referenced by a url paint value or a solid color brush, which
        /// is why the result is typed as object.
        /// </summary>
        private object TransformFill(string fill)
        {
            if (fill != null)
            {
                if (fill.StartsWith("url("))
                {
                    // Drops five leading characters and one trailing character, so "url(#grad1)"
                    // yields the id "grad1".
                    string refId = fill.Remove(0, 5);
                    refId = refId.Remove(refId.Length - 1, 1);
                    // The reference is resolved through Parent, not Container, so Parent must be
                    // set when a fill uses url().
                    return this.svgElement.Parent.GetElementById(refId);
                }
            }

            // Every non-url value, including null when nothing set a fill, is left to
            // GetSolidColorBrush.
            return SvgHelper.GetSolidColorBrush(fill);
        }

        /// <summary>
        /// Mirrors TransformFill but builds a pen brush for values that are not url references.
        /// </summary>
        private object TransformStroke(string stroke)
        {
            if(stroke != null)
            {
                if (stroke.StartsWith("url("))  // Если есть ссылка, то сохраняем ее - потом можно будет использовать
                {
                    //Stroke или Fill можно сделать любой фигуре
                    string refId = stroke.Remove(0, 5); // Убрали url(#
                    refId = refId.Remove(refId.Length - 1, 1);// Убрали )
                    // As with fill, the id lookup goes through Parent, so Parent must be set when
                    // a stroke uses url().
                    return this.svgElement.Parent.GetElementById(refId);
                }
            }

            // Null and every plain color string go to GetPenBrush.
            return SvgHelper.GetPenBrush(stroke);
        }
    }
}
