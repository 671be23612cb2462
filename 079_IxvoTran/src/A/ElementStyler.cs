/*
 * Resolves an SVG element's presentation properties and writes them onto its typed properties. The
 * sources are the element's own attributes, an inheriting element, an inline style string and a
 * named style. ApplyStyles is the entry point: for each property it takes the element's own
 * attribute, else the inheriting element's already-resolved value, else a fixed default. It then
 * settles Display and Visible, applies the inline style with ApplyStyle and finally the named
 * style with ApplyStyleSheet, so later sources override earlier ones. GetFillPaint and
 * GetStrokePaint turn paint strings into an element found by id or a value from SvgHelper, and
 * ApplyCloneAttributes separately overrides properties from a node's CloneAttributes.
 */
using System;
using System.Collections;
using System.Drawing;
using IxvoTran.Svg;

namespace A {
    /// <summary>
    /// Provides accessor methods for element attributes.
    /// </summary>
    internal class ElementStyler {
        /// <summary>
        /// The element whose attributes are retrieved/set.
        /// </summary>
        private SvgElement target;
        /// <summary>
        /// The element's inline style string.
        /// </summary>
        private string style;
        /// <summary>
        /// Initializes a new instance of the <see cref="ElementStyler"/> class and sets the element whose attributes will be retrieved/set.
        /// </summary>
        /// <param name="element">The element whose attributes will be retrieved/set.</param>
        public ElementStyler(SvgElement element) {
            // Only the target is stored here; the style field stays null until ApplyStyles reads
            // it.
            this.target = element;
        }
        /// <summary>
        /// Retrieves the element's attributes and sets them accordingly.
        /// </summary>
        /// <param name="element">The element whose attribute values are inherited; the container is used when null.</param>
        /// <param name="presentationAttr">Indicates whether inherited attribute values are copied into the element's attributes.</param>
        public void ApplyStyles(SvgElement element, bool presentationAttr) {
            // Every target that is not SvgText has presentationAttr forced to true, so inherited
            // raw attribute strings are always copied down into it; only SvgText can skip that
            // copy.
            if (!(this.target is SvgText))
                presentationAttr = true;
            SvgElement parent = element;
            // Container falls back to Parent and then to a new SvgContainer, so Container and the
            // parent used below are never null for the rest of the method; the final step may set
            // Container back to null.
            if (this.target.Container == null)
                this.target.Container = this.target.Parent;
            if (this.target.Container == null)
                this.target.Container = new SvgContainer(null);
            // Without an explicit inheriting element, the container is used, so the parent's typed
            // properties must already have been resolved by an earlier call.
            if (parent == null)
                parent = this.target.Container;
            this.target.Id = (string)this.target.Attributes[MRH.U(1290)];
            // Each property follows one pattern: the element's own attribute is parsed. Otherwise,
            // if the parent has the raw attribute, the parent's resolved typed value is taken as
            // is, not parsed again, and with presentationAttr the raw string is copied too.
            // Otherwise a default applies.
            if (this.target.Attributes[MRH.U(5382)] != null)
                this.target.Opacity = SvgHelper.I((string)this.target.Attributes[MRH.U(5382)], 1);
            else if (parent.Attributes[MRH.U(5382)] != null) {
                // Because ApplyStyle stores every style declaration in Attributes, a parent that
                // got this property from its style string also passes it on through this branch.
                this.target.Opacity = parent.Opacity;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(5382)] = parent.Attributes[MRH.U(5382)];
            }
            else
                this.target.Opacity = 1;
            // With no own or inherited attribute, GetFillPaint(null) hands null straight to
            // SvgHelper.XV, so the default fill is whatever that call gives for null.
            if (this.target.Attributes[MRH.U(926)] != null)
                this.target.Fill = GetFillPaint((string)this.target.Attributes[MRH.U(926)]);
            else if (parent.Attributes[MRH.U(926)] != null) {
                this.target.Fill = parent.Fill;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(926)] = parent.Attributes[MRH.U(926)];
            }
            else
                this.target.Fill = GetFillPaint(null);
            // An absent fill rule on both elements leaves FillRule as the empty string rather than
            // null.
            if (this.target.Attributes[MRH.U(952)] != null)
                this.target.FillRule = (string)this.target.Attributes[MRH.U(952)];
            else if (parent.Attributes[MRH.U(952)] != null) {
                this.target.FillRule = parent.FillRule;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(952)] = parent.Attributes[MRH.U(952)];
            }
            else
                this.target.FillRule = "";
            if (this.target.Attributes[MRH.U(1506)] != null)
                this.target.FillOpacity = SvgHelper.I((string)this.target.Attributes[MRH.U(1506)], 1);
            else if (parent.Attributes[MRH.U(1506)] != null) {
                this.target.FillOpacity = parent.FillOpacity;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(1506)] = parent.Attributes[MRH.U(1506)];
            }
            else
                this.target.FillOpacity = 1;
            // Stroke mirrors fill but goes through GetStrokePaint, so a missing value reaches
            // SvgHelper.VV instead of XV.
            if (this.target.Attributes[MRH.U(887)] != null)
                this.target.Stroke = GetStrokePaint((string)this.target.Attributes[MRH.U(887)]);
            else if (parent.Attributes[MRH.U(887)] != null) {
                this.target.Stroke = parent.Stroke;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(887)] = parent.Attributes[MRH.U(887)];
            }
            else
                this.target.Stroke = GetStrokePaint(null);
            // StrokeWidth uses the one-argument SvgHelper.I overload; the default of 1 applies
            // only when neither element has the attribute.
            if (this.target.Attributes[MRH.U(986)] != null)
                this.target.StrokeWidth = SvgHelper.I((string)this.target.Attributes[MRH.U(986)]);
            else if (parent.Attributes[MRH.U(986)] != null) {
                this.target.StrokeWidth = parent.StrokeWidth;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(986)] = parent.Attributes[MRH.U(986)];
            }
            else
                this.target.StrokeWidth = 1;
            if (this.target.Attributes[MRH.U(5397)] != null)
                this.target.StrokeLineCap = (string)this.target.Attributes[MRH.U(5397)];
            else if (parent.Attributes[MRH.U(5397)] != null) {
                this.target.StrokeLineCap = parent.StrokeLineCap;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(5397)] = parent.Attributes[MRH.U(5397)];
            }
            else
                this.target.StrokeLineCap = MRH.U(3905);
            if (this.target.Attributes[MRH.U(5426)] != null)
                this.target.StrokeLineJoin = (string)this.target.Attributes[MRH.U(5426)];
            else if (parent.Attributes[MRH.U(5426)] != null) {
                this.target.StrokeLineJoin = parent.StrokeLineJoin;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(5426)] = parent.Attributes[MRH.U(5426)];
            }
            else
                this.target.StrokeLineJoin = MRH.U(3872);
            // The element's own value is parsed with 10 as the second argument, while the default
            // when neither element has the attribute is 4.
            if (this.target.Attributes[MRH.U(5457)] != null)
                this.target.StrokeMiterLimit = SvgHelper.I((string)this.target.Attributes[MRH.U(5457)], 10);
            else if (parent.Attributes[MRH.U(5457)] != null) {
                this.target.StrokeMiterLimit = parent.StrokeMiterLimit;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(5457)] = parent.Attributes[MRH.U(5457)];
            }
            else
                this.target.StrokeMiterLimit = 4;
            if (this.target.Attributes[MRH.U(1031)] != null)
                this.target.StrokeDashArray = (string)this.target.Attributes[MRH.U(1031)];
            else if (parent.Attributes[MRH.U(1031)] != null) {
                this.target.StrokeDashArray = parent.StrokeDashArray;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(1031)] = parent.Attributes[MRH.U(1031)];
            }
            else
                this.target.StrokeDashArray = MRH.U(917);
            if (this.target.Attributes[MRH.U(5492)] != null)
                this.target.StrokeDashOffset = SvgHelper.I((string)this.target.Attributes[MRH.U(5492)]);
            else if (parent.Attributes[MRH.U(5492)] != null) {
                this.target.StrokeDashOffset = parent.StrokeDashOffset;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(5492)] = parent.Attributes[MRH.U(5492)];
            }
            else
                this.target.StrokeDashOffset = 0;
            if (this.target.Attributes[MRH.U(1422)] != null)
                this.target.StrokeOpacity = SvgHelper.I((string)this.target.Attributes[MRH.U(1422)], 1);
            else if (parent.Attributes[MRH.U(1422)] != null) {
                this.target.StrokeOpacity = parent.StrokeOpacity;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(1422)] = parent.Attributes[MRH.U(1422)];
            }
            else
                this.target.StrokeOpacity = 1;
            // Any value other than MRH.U(917), including an empty string, turns NonScalingStroke
            // on.
            if (this.target.Attributes[MRH.U(5527)] != null)
                this.target.NonScalingStroke = ((string)this.target.Attributes[MRH.U(5527)] == MRH.U(917)) ? false : true;
            else if (parent.Attributes[MRH.U(5527)] != null) {
                this.target.NonScalingStroke = parent.NonScalingStroke;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(5527)] = parent.Attributes[MRH.U(5527)];
            }
            else
                this.target.NonScalingStroke = false;
            // The default builds a System.Drawing.FontFamily by name, and that constructor throws
            // ArgumentException when no installed font has that name.
            if (this.target.Attributes[MRH.U(2281)] != null)
                this.target.FontFamily = SvgHelper.YV((string)this.target.Attributes[MRH.U(2281)]);
            else if (parent.Attributes[MRH.U(2281)] != null) {
                this.target.FontFamily = parent.FontFamily;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(2281)] = parent.Attributes[MRH.U(2281)];
            }
            else
                this.target.FontFamily = new FontFamily(MRH.U(4705));
            // SvgHelper.I gets 15 as its second argument and SvgHelper.DV supplies the unit. When
            // the unit is MRH.U(4650) or MRH.U(1897), the number scales the parent's size and the
            // parent's unit is taken; for example, a parent FontSize of 12 and a parsed 1.5 give
            // 18.
            if (this.target.Attributes[MRH.U(2304)] != null) {
                this.target.FontSize = SvgHelper.I((string)this.target.Attributes[MRH.U(2304)], 15);
                this.target.FontSizeUnit = SvgHelper.DV((string)this.target.Attributes[MRH.U(2304)]);
                if (this.target.FontSizeUnit == MRH.U(4650) || this.target.FontSizeUnit == MRH.U(1897)) {
                    this.target.FontSize = parent.FontSize * this.target.FontSize;
                    this.target.FontSizeUnit = parent.FontSizeUnit;
                }
            }
            else if (parent.Attributes[MRH.U(2304)] != null) {
                // Size and unit are inherited together, so a relative size already resolved on the
                // parent arrives here as an absolute size.
                this.target.FontSize = parent.FontSize;
                this.target.FontSizeUnit = parent.FontSizeUnit;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(2304)] = parent.Attributes[MRH.U(2304)];
            }
            else {
                // The fallback pairs the size 15 with an empty unit string.
                this.target.FontSize = 15;
                this.target.FontSizeUnit = "";
            }
            if (this.target.Attributes[MRH.U(2360)] != null)
                this.target.FontWeight = (string)this.target.Attributes[MRH.U(2360)];
            else if (parent.Attributes[MRH.U(2360)] != null) {
                this.target.FontWeight = parent.FontWeight;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(2360)] = parent.Attributes[MRH.U(2360)];
            }
            else
                this.target.FontWeight = "";
            if (this.target.Attributes[MRH.U(2392)] != null)
                this.target.FontStyleSvg = (string)this.target.Attributes[MRH.U(2392)];
            else if (parent.Attributes[MRH.U(2392)] != null) {
                this.target.FontStyleSvg = parent.FontStyleSvg;
                if (presentationAttr)
                    this.target.Attributes[MRH.U(2392)] = parent.Attributes[MRH.U(2392)];
            }
            else
                this.target.FontStyleSvg = "";
            // Unlike the properties above, TextDecoration never inherits from the parent; without
            // its own attribute it is MRH.U(917).
            if (this.target.Attributes[MRH.U(2426)] != null)
                this.target.TextDecoration = (string)this.target.Attributes[MRH.U(2426)];
            else
                this.target.TextDecoration = MRH.U(917);
            // Both are raw attribute strings and may be null; Visible is only changed by the
            // checks below and otherwise keeps whatever value it had before this call.
            this.target.Visibility = (string)this.target.Attributes[MRH.U(5554)];
            this.target.Display = (string)this.target.Attributes[MRH.U(5575)];
            // An own display of MRH.U(917) hides the element, but an own visibility of MRH.U(5590)
            // on the next check sets it visible again.
            if (this.target.Display == MRH.U(917))
                this.target.Visible = false;
            if (this.target.Visibility == MRH.U(5590))
                this.target.Visible = true;
            // A parent whose resolved Display is MRH.U(917) hides the child unless the parent's
            // Visibility is MRH.U(5590).
            if (parent.Display == MRH.U(917)) {
                if (parent.Visibility != MRH.U(5590)) {
                    this.target.Display = MRH.U(917);
                    this.target.Visible = false;
                }
            }
            // This check reads the parent's raw attributes and hides the child when the visibility
            // key is absent or equals MRH.U(5590), the opposite condition from the check above. A
            // parent display of MRH.U(917) seen by both checks therefore hides the child whenever
            // the parent's raw and resolved visibility agree.
            if ((string)parent.Attributes[MRH.U(5575)] == MRH.U(917)) {
                if (!parent.Attributes.ContainsKey(MRH.U(5554)) || (string)parent.Attributes[MRH.U(5554)] == MRH.U(5590)) {
                    this.target.Display = MRH.U(917);
                    this.target.Visible = false;
                }
            }
            // The inline style string is captured here and applied only after visibility is
            // settled, so its declarations override every value resolved above.
            this.style = (string)this.target.Attributes[MRH.U(2334)];
            // The element's own attributes are applied again here. Its own visibility does not
            // show an element whose display is MRH.U(917), whether set by itself or by the parent.
            if ((string)this.target.Attributes[MRH.U(5575)] == MRH.U(917))
                this.target.Visible = false;
            // Display here may already hold MRH.U(917) copied from the parent, so the element's
            // own visibility cannot show an element whose parent forced it hidden.
            if ((string)this.target.Attributes[MRH.U(5554)] == MRH.U(5590) && this.target.Display != MRH.U(917))
                this.target.Visible = true;
            // The inline style runs before the named style, so when both set the same property the
            // named style's value is the one kept.
            ApplyStyle(this.style);
            ApplyStyleSheet();
            // Container is cleared only when it has no Parent; this runs after both style passes
            // because ApplyStyle reads Container for relative font sizes.
            if (this.target.Container.Parent == null)
                this.target.Container = null;
        }
        /// <summary>
        /// Parses a style string and applies its declarations to the element.
        /// </summary>
        /// <param name="style">The style string to be applied.</param>
        private void ApplyStyle(string style) {
            // A null style string, which is what the caller gets when the element has no style
            // attribute, leaves everything unchanged.
            if (style == null)
                return;
            string newStyle = style.Trim();
            // Splitting on ';' and dropping empty entries lets a trailing or doubled semicolon
            // pass without producing blank declarations.
            string[] styles = newStyle.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            Hashtable styleCollection = new Hashtable();
            // Declarations without a colon are ignored. All text after the first colon becomes the
            // value. A property repeated in one string keeps its last value.
            foreach (string s in styles)
                if (s.IndexOf(':') >= 0)
                    styleCollection[s.Split(new char[] { ':' }, 2)[0].Trim()] = s.Split(new char[] { ':' }, 2)[1].Trim();
            // Hashtable key order is unspecified, so declarations are applied in no fixed order;
            // each key is stored once, so this order does not change the result.
            foreach (object keyObj in styleCollection.Keys) {
                string key = (string)keyObj;
                // Every declaration, known or not, is first written into Attributes; this is what
                // lets children inherit style values through the parent-attribute checks in
                // ApplyStyles.
                this.target.Attributes[key] = styleCollection[key];
                if (key == MRH.U(5382))
                    this.target.Opacity = SvgHelper.I((string)styleCollection[key], 1);
                // A fill of MRH.U(5605) is recorded in Attributes but leaves the Fill property
                // unchanged.
                if (key == MRH.U(926)) {
                    if ((string)styleCollection[key] != MRH.U(5605))
                        this.target.Fill = GetFillPaint((string)styleCollection[key]);
                }
                if (key == MRH.U(952))
                    this.target.FillRule = (string)styleCollection[key];
                if (key == MRH.U(1506))
                    this.target.FillOpacity = SvgHelper.I((string)styleCollection[key], 1);
                if (key == MRH.U(887))
                    this.target.Stroke = GetStrokePaint((string)styleCollection[key]);
                if (key == MRH.U(986))
                    this.target.StrokeWidth = SvgHelper.I((string)styleCollection[key]);
                if (key == MRH.U(5397))
                    this.target.StrokeLineCap = (string)styleCollection[key];
                if (key == MRH.U(5426))
                    this.target.StrokeLineJoin = (string)styleCollection[key];
                // Unlike ApplyStyles and ApplyCloneAttributes, the style path parses the miter
                // limit with the one-argument SvgHelper.I overload.
                if (key == MRH.U(5457))
                    this.target.StrokeMiterLimit = SvgHelper.I((string)styleCollection[key]);
                if (key == MRH.U(1031))
                    this.target.StrokeDashArray = (string)styleCollection[key];
                if (key == MRH.U(5492))
                    this.target.StrokeDashOffset = SvgHelper.I((string)styleCollection[key]);
                if (key == MRH.U(1422))
                    this.target.StrokeOpacity = SvgHelper.I((string)styleCollection[key], 1);
                if (key == MRH.U(5527))
                    this.target.NonScalingStroke = ((string)styleCollection[key] == MRH.U(917)) ? false : true;
                // For SvgText only the raw attribute is updated here and the typed font size is
                // left alone. For other elements a relative unit scales Container's size rather
                // than the inheriting element's, and with a null Container the bare multiplier
                // stays as the size.
                if (key == MRH.U(2304)) {
                    if (!(this.target is SvgText)) {
                        this.target.FontSize = SvgHelper.I((string)styleCollection[MRH.U(2304)], 15);
                        this.target.FontSizeUnit = SvgHelper.DV((string)styleCollection[MRH.U(2304)]);
                        if (this.target.FontSizeUnit == MRH.U(4650) || this.target.FontSizeUnit == MRH.U(1897)) {
                            if (this.target.Container != null) {
                                this.target.FontSize = this.target.Container.FontSize * this.target.FontSize;
                                this.target.FontSizeUnit = this.target.Container.FontSizeUnit;
                            }
                        }
                    }
                }
                // These four keys were already written to Attributes on entry to the loop; they
                // map to no typed property, so the raw string is all they keep.
                if (key == MRH.U(3792))
                    this.target.Attributes[MRH.U(3792)] = (string)styleCollection[key];
                if (key == MRH.U(3817))
                    this.target.Attributes[MRH.U(3817)] = (string)styleCollection[key];
                if (key == MRH.U(3838))
                    this.target.Attributes[MRH.U(3838)] = (string)styleCollection[key];
                if (key == MRH.U(3859))
                    this.target.Attributes[MRH.U(3859)] = (string)styleCollection[key];
            }
        }
        /// <summary>
        /// Applies the named style the element refers to.
        /// </summary>
        private void ApplyStyleSheet() {
            // The attribute keyed MRH.U(5620) names an entry in a Styles table, and that entry's
            // string goes through the same parsing as an inline style.
            string stylesId = (string)target.Attributes[MRH.U(5620)];
            if (stylesId != null) {
                string style;
                // An Svg element looks the name up in its own Styles, while any other element uses
                // its Parent's Styles, so a non-Svg target needs a non-null Parent here.
                if (target is Svg) {
                    style = (string)(target as Svg).Styles[stylesId];
                    ApplyStyle(style);
                }
                else {
                    // When the lookup gives null, ApplyStyle returns at once and nothing changes.
                    style = (string)target.Parent.Styles[stylesId];
                    ApplyStyle(style);
                }
            }
        }
        /// <summary>
        /// Coppies the <see cref="SvgElement"/> attributes.
        /// </summary>
        /// <param name="node">SvgElement.</param>
        public void ApplyCloneAttributes(SvgElement node) {
            // Only keys present in CloneAttributes override the node's values: nothing is
            // inherited, no defaults are set, and font, display and visibility are not touched.
            // Paint references are still resolved through this.target.Parent, not through the
            // node.
            if (node.CloneAttributes[MRH.U(5382)] != null)
                node.Opacity = SvgHelper.I((string)node.CloneAttributes[MRH.U(5382)], 1);
            if (node.CloneAttributes[MRH.U(926)] != null)
                node.Fill = GetFillPaint((string)node.CloneAttributes[MRH.U(926)]);
            if (node.CloneAttributes[MRH.U(952)] != null)
                node.FillRule = (string)node.CloneAttributes[MRH.U(952)];
            if (node.CloneAttributes[MRH.U(1506)] != null)
                node.FillOpacity = SvgHelper.I((string)node.CloneAttributes[MRH.U(1506)], 1);
            if (node.CloneAttributes[MRH.U(887)] != null)
                node.Stroke = GetStrokePaint((string)node.CloneAttributes[MRH.U(887)]);
            if (node.CloneAttributes[MRH.U(986)] != null)
                node.StrokeWidth = SvgHelper.I((string)node.CloneAttributes[MRH.U(986)]);
            if (node.CloneAttributes[MRH.U(5397)] != null)
                node.StrokeLineCap = (string)node.CloneAttributes[MRH.U(5397)];
            if (node.CloneAttributes[MRH.U(5426)] != null)
                node.StrokeLineJoin = (string)node.CloneAttributes[MRH.U(5426)];
            // The miter limit gets 10 as its second argument, the same as the element's own value
            // in ApplyStyles.
            if (node.CloneAttributes[MRH.U(5457)] != null)
                node.StrokeMiterLimit = SvgHelper.I((string)node.CloneAttributes[MRH.U(5457)], 10);
            if (node.CloneAttributes[MRH.U(1031)] != null)
                node.StrokeDashArray = (string)node.CloneAttributes[MRH.U(1031)];
            if (node.CloneAttributes[MRH.U(5492)] != null)
                node.StrokeDashOffset = SvgHelper.I((string)node.CloneAttributes[MRH.U(5492)]);
            if (node.CloneAttributes[MRH.U(1422)] != null)
                node.StrokeOpacity = SvgHelper.I((string)node.CloneAttributes[MRH.U(1422)], 1);
            if (node.CloneAttributes[MRH.U(5527)] != null)
                node.NonScalingStroke = ((string)node.CloneAttributes[MRH.U(5527)] == MRH.U(917)) ? false : true;
        }
        /// <summary>
        /// Returns the Paint value of the fill attribute.
        /// </summary>
        /// <param name="paint">The value of the fill attribute.</param>
        /// <returns>The Paint value of the fill attribute.</returns>
        private object GetFillPaint(string paint) {
            // A value starting with MRH.U(5631) loses its first five characters and its last one,
            // and the remainder is looked up as an id in the target's parent. The result is that
            // element, or whatever GetElementById returns when nothing matches. A value of exactly
            // five characters leaves an empty string, and removing at index -1 then throws
            // ArgumentOutOfRangeException.
            if (paint != null) {
                if (paint.StartsWith(MRH.U(5631))) {
                    string newPaint = paint.Remove(0, 5);
                    newPaint = newPaint.Remove(newPaint.Length - 1, 1);
                    return this.target.Parent.GetElementById(newPaint);
                }
            }
            // Every other value, null included, is passed to SvgHelper.XV unchanged.
            return SvgHelper.XV(paint);
        }
        /// <summary>
        /// Returns the Paint value of the stroke attribute.
        /// </summary>
        /// <param name="paint">The value of the stroke attribute.</param>
        /// <returns>The Paint value of the stroke attribute.</returns>
        private object GetStrokePaint(string paint) {
            // This runs the same reference check as GetFillPaint, so a matching value becomes the
            // element found by id in the target's parent.
            if (paint != null) {
                if (paint.StartsWith(MRH.U(5631))) {
                    string newPaint = paint.Remove(0, 5);
                    newPaint = newPaint.Remove(newPaint.Length - 1, 1);
                    return this.target.Parent.GetElementById(newPaint);
                }
            }
            // Non-reference values, null included, go to SvgHelper.VV rather than the XV call used
            // for fills.
            return SvgHelper.VV(paint);
        }
    }
}
