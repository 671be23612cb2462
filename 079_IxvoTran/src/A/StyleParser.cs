/*
 * Resolves the presentation properties of one SvgElement: for each property it takes the element's
 * own attribute, else the parent's already resolved value, else a fixed default, then lays the
 * inline style and any style referenced through xlink:href over the result. ParseStyle is the
 * entry point and reads the parent's typed properties (Fill, FontSize and so on), so the parent
 * must be parsed first. When inherit is true the inherited raw strings are also copied into the
 * element's Attributes, which lets the next level down find them. ParseCloneAttributes separately
 * lays CloneAttributes values over an element.
 */
using IxvoTran.Svg;
using System;
using System.Collections;
using System.Drawing;
using A;

namespace A {
	/// <summary>
	/// Class is used to add attributes inherited from parent element
	/// </summary>
	class StyleParser {
		#region Fields

		/// <summary>
		/// The element whose properties every method here writes; ParseFill and ParseStroke also
		/// resolve url references through its Parent.
		/// </summary>
		private SvgElement element;
		/// <summary>
		/// Holds the raw style attribute read during the last ParseStyle call.
		/// </summary>
		private string _style;

		#endregion

		#region Constructor

		public StyleParser(SvgElement element) {
			this.element = element;
		}

		#endregion

		#region Methods for use

		public void ParseStyle(SvgElement parentElement, bool inherit) {
			
			// Only an SvgText can turn inheritance off; every other element copies inherited raw
			// attributes regardless of the argument.
			if (! (this.element is SvgText)) {
				inherit = true;
			}
			SvgElement parent = parentElement;

			//if parent is null enherit attributes from SVG
			if (this.element.Container == null) {
				// Container falls back to Parent and then to a new SvgContainer, so later steps
				// have a non-null parent to read from.
				this.element.Container = this.element.Parent;
			}
			if (this.element.Container == null) {
				this.element.Container = new SvgContainer(null);
			}

			// Without an explicit parent, inherited values come from the Container chosen above.
			if (parent == null) {
				parent = this.element.Container;
			}

			//id attribute is found
			this.element.Id = (string)this.element.Attributes["id"];

			#region set all attributes

			#region opacity
			//---Opacity---
			if (this.element.Attributes["opacity"] != null) {
				// The element's own attribute always wins; the parent is consulted only when the
				// element has no such key.
				this.element.Opacity = SvgHelper.I((string)this.element.Attributes["opacity"], 1f);
			}
			else if (parent.Attributes["opacity"] != null) {
				// The test is on the parent's raw attribute, not its property, so a parent whose
				// opacity came from its default does not pass it on and the element takes the
				// default 1 instead.
				this.element.Opacity = parent.Opacity;
				// Copying the raw string makes this element's Attributes carry the value, so the
				// same test passes for its own children and the value keeps flowing down.
				if (inherit) this.element.Attributes["opacity"] = parent.Attributes["opacity"];
			}
			else
				this.element.Opacity = 1f;
			#endregion opacity

			#region fill
			//---Fill---
			if (this.element.Attributes["fill"] != null) {
				// A url(...) fill becomes the referenced element; any other value goes through
				// SvgHelper as a string.
				this.element.Fill = ParseFill((string)this.element.Attributes["fill"]);
			}
			else if (parent.Attributes["fill"] != null) {
				this.element.Fill = parent.Fill;
				if (inherit) this.element.Attributes["fill"] = parent.Attributes["fill"];
			}
			else
				this.element.Fill = ParseFill(null);
			#endregion fill
			
			#region fillrule
			//---Fill rule---
			if (this.element.Attributes["fill-rule"] != null)
				this.element.FillRule = (string)this.element.Attributes["fill-rule"];
			else if (parent.Attributes["fill-rule"] != null) {
				this.element.FillRule = parent.FillRule;
				if (inherit) this.element.Attributes["fill-rule"] = parent.Attributes["fill-rule"];
			}
			else
				this.element.FillRule = "";
			#endregion fillrule

			#region fillopacity
			//---Fill opacity---
			if (this.element.Attributes["fill-opacity"] != null)
				this.element.FillOpacity = SvgHelper.I((string)this.element.Attributes["fill-opacity"], 1f);
			else if (parent.Attributes["fill-opacity"] != null) {
				this.element.FillOpacity = parent.FillOpacity;
				if (inherit) this.element.Attributes["fill-opacity"] = parent.Attributes["fill-opacity"];
			}
			else
				this.element.FillOpacity = 1f;
			#endregion fillopacity

			#region stroke
			//---Stroke---
			if (this.element.Attributes["stroke"] != null)
				this.element.Stroke = ParseStroke((string)this.element.Attributes["stroke"]);
			else if (parent.Attributes["stroke"] != null) {
				this.element.Stroke = parent.Stroke;
				if (inherit) this.element.Attributes["stroke"] = parent.Attributes["stroke"];
			}
			else this.element.Stroke = ParseStroke(null);
			#endregion stroke
			
			#region stroke-width
			//---Stroke width---
			if (this.element.Attributes["stroke-width"] != null)
				this.element.StrokeWidth = SvgHelper.I((string)this.element.Attributes["stroke-width"]);

			else if (parent.Attributes["stroke-width"] != null) {
				this.element.StrokeWidth = parent.StrokeWidth;
				if (inherit) this.element.Attributes["stroke-width"] = parent.Attributes["stroke-width"];
			}
			else
				this.element.StrokeWidth = 1f;
			#endregion stroke-width

			#region stroke-linecap
			//---Stroke line cap---
			if (this.element.Attributes["stroke-linecap"] != null)
				this.element.StrokeLineCap = (string)this.element.Attributes["stroke-linecap"];
			else if (parent.Attributes["stroke-linecap"] != null) {
				this.element.StrokeLineCap = parent.StrokeLineCap;
				if (inherit) this.element.Attributes["stroke-linecap"] = parent.Attributes["stroke-linecap"];
			}
			else
				this.element.StrokeLineCap = "butt";
			#endregion stroke-linecap
			
			#region StrokeLineJoin
			//---Stroke line join---
			if (this.element.Attributes["stroke-linejoin"] != null)
				this.element.StrokeLineJoin = (string)this.element.Attributes["stroke-linejoin"];
			else if (parent.Attributes["stroke-linejoin"] != null) {
				this.element.StrokeLineJoin = parent.StrokeLineJoin;
				if (inherit) this.element.Attributes["stroke-linejoin"] = parent.Attributes["stroke-linejoin"];
			}
			else
				this.element.StrokeLineJoin = "miter";
			#endregion StrokeLineJoin
			
			#region StrokeMiterLimit
			//---Stroke miter limit---
			if (this.element.Attributes["stroke-miterlimit"] != null)
				this.element.StrokeMiterLimit = SvgHelper.I((string)this.element.Attributes["stroke-miterlimit"], 10);
			else if (parent.Attributes["stroke-miterlimit"] != null) {
				// When neither element nor parent has stroke-miterlimit the result is 4.
				this.element.StrokeMiterLimit = parent.StrokeMiterLimit;
				if (inherit) this.element.Attributes["stroke-miterlimit"] = parent.Attributes["stroke-miterlimit"];
			}
			else
				this.element.StrokeMiterLimit = 4;
			#endregion StrokeMiterLimit
			
			#region Stroke dash array
			//---Stroke dash array---
			if (this.element.Attributes["stroke-dasharray"] != null) {
				// The dash array is kept as the raw string; with no attribute anywhere it is
				// "none".
				this.element.StrokeDashArray = (string)this.element.Attributes["stroke-dasharray"];
			}

			else if (parent.Attributes["stroke-dasharray"] != null) {
				this.element.StrokeDashArray = parent.StrokeDashArray;
				if (inherit) this.element.Attributes["stroke-dasharray"] = parent.Attributes["stroke-dasharray"];
			}
			else
				this.element.StrokeDashArray = "none";
			#endregion Stroke dash array

			#region Stroke dash offset
			//---Stroke dash offset---
			if (this.element.Attributes["stroke-dashoffset"] != null)
				this.element.StrokeDashOffset = SvgHelper.I((string)this.element.Attributes["stroke-dashoffset"]);
			else if (parent.Attributes["stroke-dashoffset"] != null) {
				this.element.StrokeDashOffset = parent.StrokeDashOffset;
				if (inherit) this.element.Attributes["stroke-dashoffset"] = parent.Attributes["stroke-dashoffset"];
			}
			else
				this.element.StrokeDashOffset = 0;
			#endregion Stroke dash offset

			#region Stroke opacity
			//---Stroke opacity---
			if (this.element.Attributes["stroke-opacity"] != null)
				this.element.StrokeOpacity = SvgHelper.I((string)this.element.Attributes["stroke-opacity"], 1f);
			else if (parent.Attributes["stroke-opacity"] != null) {
				this.element.StrokeOpacity = parent.StrokeOpacity;
				if (inherit)
					this.element.Attributes["stroke-opacity"] = parent.Attributes["stroke-opacity"];
			}
			else
				this.element.StrokeOpacity = 1;
			#endregion Stroke opacity

			#region Non scaling stroke
			//---Non scaling stroke---
			if (this.element.Attributes["vector-effect"] != null)
				this.element.NonScalingStroke = ((string)this.element.Attributes["vector-effect"] != "none");
			else if (parent.Attributes["vector-effect"] != null) {
				this.element.NonScalingStroke = parent.NonScalingStroke;
				if (inherit) this.element.Attributes["vector-effect"] = parent.Attributes["vector-effect"];
			}
			else
				this.element.NonScalingStroke = false;
			#endregion Non scaling stroke

			#region Font family
			//---Font family---
			if (this.element.Attributes["font-family"] != null)
				this.element.FontFamily = SvgHelper.UE((string)this.element.Attributes["font-family"]);
			else if (parent.Attributes["font-family"] != null) {
				this.element.FontFamily = parent.FontFamily;
				if (inherit) this.element.Attributes["font-family"] = parent.Attributes["font-family"];
			}
			else
				this.element.FontFamily = new FontFamily("Arial");
			#endregion Font family

			#region Font size
			//---Font size---

			if (this.element.Attributes["font-size"] != null) {
				this.element.FontSize = SvgHelper.I((string)this.element.Attributes["font-size"], 15f);
				this.element.FontSizeUnit = SvgHelper.IE((string)this.element.Attributes["font-size"]);
				
				// A relative size scales the parent's size and takes the parent's unit: with
				// FontSize 1.5 from the attribute and a parent FontSize of 20, the result is 30 in
				// the parent's unit.
				if (this.element.FontSizeUnit == "em" || this.element.FontSizeUnit == "%") {
					this.element.FontSize = parent.FontSize * this.element.FontSize;
					this.element.FontSizeUnit = parent.FontSizeUnit;
				}
			}
			else if (parent.Attributes["font-size"] != null) {
				this.element.FontSize = parent.FontSize;
				this.element.FontSizeUnit = parent.FontSizeUnit;
				if (inherit) this.element.Attributes["font-size"] = parent.Attributes["font-size"];
			}
			else {
				// With no font-size on the element or parent, the size is 15 with an empty unit.
				this.element.FontSize = 15;
				this.element.FontSizeUnit = "";
			}

			#endregion Font size

			#region Font weight
			//---Font weight---

			if (this.element.Attributes["font-weight"] != null)
				this.element.FontWeight = (string)this.element.Attributes["font-weight"];
			else if (parent.Attributes["font-weight"] != null) {
				this.element.FontWeight = parent.FontWeight;
				if (inherit) this.element.Attributes["font-weight"] = parent.Attributes["font-weight"];
			}
			else
				this.element.FontWeight = "";
			#endregion Font weight

			#region Font style
			//---Font style---
			if (this.element.Attributes["font-style"] != null)
				this.element.FontStyleSvg = (string)this.element.Attributes["font-style"];
			else if (parent.Attributes["font-style"] != null) {
				this.element.FontStyleSvg = parent.FontStyleSvg;
				if (inherit) this.element.Attributes["font-style"] = parent.Attributes["font-style"];
			}
			else
				this.element.FontStyleSvg = "";
			#endregion Font style

			//---Text decoration---
			if (this.element.Attributes["text-decoration"] != null)
				this.element.TextDecoration = (string)this.element.Attributes["text-decoration"];
			else
				this.element.TextDecoration = "none";
			#region visibility

			// Visibility and Display hold the element's raw values, null when absent;
			// text-decoration above is never inherited from the parent.
			this.element.Visibility = (string)this.element.Attributes["visibility"];
			this.element.Display = (string)this.element.Attributes["display"];

			// The visibility test comes second, so visibility "visible" overrides display "none"
			// on the same element; with neither value, Visible keeps whatever it held before.
			if (this.element.Display == "none")
				this.element.Visible = false;
			if (this.element.Visibility == "visible")
				this.element.Visible = true;

			// A parent whose resolved Display is "none" hides this element unless the parent's
			// Visibility is "visible".
			if (parent.Display == "none") {
				if (parent.Visibility != "visible") {
					this.element.Display = "none";
					this.element.Visible = false;
				}
			}

			// This test reads the parent's raw attributes and hides the element when the parent
			// has no visibility key or has visibility "visible".
			if ((string)parent.Attributes["display"] == "none") {
				if (!parent.Attributes.ContainsKey("visibility") ||
					(string)parent.Attributes["visibility"] == "visible") {
					this.element.Display = "none";
					this.element.Visible = false;
				}
			}

			#endregion visibility

			#region style
			//style attribute found
			this._style = (string)this.element.Attributes["style"];

			// Inline style runs after the attribute and inheritance pass so its values override
			// both, and the referenced style runs last so it overrides inline values for the same
			// keys.
			ApplyStyle(this._style);		//set style attributes
			ApplyReferencedStyle();

			// Visible is settled here from the attributes, including the display and visibility
			// values that the styles above wrote into Attributes.
			if ((string)this.element.Attributes["display"] == "none")
				this.element.Visible = false;
			if ((string)this.element.Attributes["visibility"] == "visible")
				this.element.Visible = true;
			#endregion style

			#endregion set all attributes

			// The Container is kept only if it has a Parent; otherwise it is reset to null when
			// parsing ends.
			if (this.element.Container.Parent == null)
				this.element.Container = null;
		}

		/// <summary>
		/// A null style, as when the element has no style attribute or a referenced style is
		/// missing, changes nothing.
		/// </summary>
		private void ApplyStyle(string style) {
			if (style == null)
				return;
			// "opacity:0.828824;fill:#ffffff;fill-opacity:0;stroke:#000000;stroke-width:6.18402;stroke-opacity:1"
			string trimmedStyle = style.Trim();
			// Empty pieces are dropped, so a trailing or doubled ';' adds no entry.
			string[] elements = trimmedStyle.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

			Hashtable styleElements = new Hashtable();

			foreach (string element in elements) {
				// Entries without a colon are skipped, and only the text between the first and
				// second colon is kept. A property repeated within one style keeps its last value.
				string[] parts = element.Split(':');
				if (parts.Length < 2)
					continue;
				// Keys and values are trimmed: " fill : #fff " is stored as key "fill" with value
				// "#fff".
				styleElements[parts[0].Trim()] = parts[1].Trim();
			}
			foreach (string strKey in styleElements.Keys) {

				// Every key is written into Attributes, known or not, so children can inherit it
				// and the final display and visibility checks in ParseStyle see it. For
				// text-decoration, font-family, font-weight and font-style this write is the only
				// effect; their typed properties keep the values ParseStyle set before.
				this.element.Attributes[strKey] = styleElements[strKey];
				//---Opacity---
				if (strKey == "opacity")
					this.element.Opacity = SvgHelper.I((string)styleElements[strKey], 1f);
				//---Fill---
				if (strKey == "fill") {
					// Only fill honours "inherit", leaving the Fill already resolved by the
					// attribute pass; other properties pass "inherit" on as a literal value.
					if ((string)styleElements[strKey] != "inherit")
						this.element.Fill = ParseFill((string)styleElements[strKey]);
				}
				//---Fill rule---
				if (strKey == "fill-rule")
					this.element.FillRule = (string)styleElements[strKey];
				//---Fill opacity---
				if (strKey == "fill-opacity")
					this.element.FillOpacity = SvgHelper.I((string)styleElements[strKey], 1f);
				//---Stroke---
				if (strKey == "stroke")
					this.element.Stroke = ParseStroke((string)styleElements[strKey]);
				//---Stroke width---
				if (strKey == "stroke-width")
					this.element.StrokeWidth = SvgHelper.I((string)styleElements[strKey]);
				//---Stroke line cap---
				if (strKey == "stroke-linecap")
					this.element.StrokeLineCap = (string)styleElements[strKey];
				//---Stroke line join---
				if (strKey == "stroke-linejoin")
					this.element.StrokeLineJoin = (string)styleElements[strKey];
				//---Stroke miter limit---
				if (strKey == "stroke-miterlimit")
					this.element.StrokeMiterLimit = SvgHelper.I((string)styleElements[strKey]);
				//---Stroke dash array---
				if (strKey == "stroke-dasharray") {
					this.element.StrokeDashArray = (string)styleElements[strKey];
				}
				//---Stroke dash offset---
				if (strKey == "stroke-dashoffset")
					this.element.StrokeDashOffset = SvgHelper.I((string)styleElements[strKey]);
				//---Stroke opacity---
				if (strKey == "stroke-opacity")
					this.element.StrokeOpacity = SvgHelper.I((string)styleElements[strKey], 1f);
				//---Non scaling stroke---
				if (strKey == "vector-effect")
					this.element.NonScalingStroke = ((string)styleElements[strKey] != "none");
				//---Font size---
				if (strKey == "font-size" && !(this.element is SvgText)) {
					// This path covers only non-text elements, and relative sizes scale the
					// Container's font size rather than the parent's. Within ParseStyle, Container
					// is already non-null, so the null test does not trip there.
					this.element.FontSize = SvgHelper.I((string)styleElements["font-size"], 15f);
					this.element.FontSizeUnit = SvgHelper.IE((string)styleElements["font-size"]);
					if (this.element.FontSizeUnit == "em" || this.element.FontSizeUnit == "%") {
						if (this.element.Container != null) {
							this.element.FontSize = this.element.Container.FontSize * this.element.FontSize;
							this.element.FontSizeUnit = this.element.Container.FontSizeUnit;
						}
					}
				}
				//---Text decoration---
				if (strKey == "text-decoration")
					this.element.Attributes["text-decoration"] = (string)styleElements[strKey];
				//---Font family---
				if (strKey == "font-family")
					this.element.Attributes["font-family"] = (string)styleElements[strKey];
				//---Font weight---
				if (strKey == "font-weight")
					this.element.Attributes["font-weight"] = (string)styleElements[strKey];
				//---Font style---
				if (strKey == "font-style")
					this.element.Attributes["font-style"] = (string)styleElements[strKey];
			}
		}

		/// <summary>
		/// xlink:href is used as a key into a Styles table: the element's own table when it is an
		/// Svg, otherwise its Parent's. A key with no entry yields null, which ApplyStyle ignores.
		/// </summary>
		private void ApplyReferencedStyle() {
			string nextUrlID = (string)this.element.Attributes["xlink:href"];

			if ((nextUrlID != null)) {
				string style;
				if (this.element is Svg) {
					style = (string)(this.element as Svg).Styles[nextUrlID];
					ApplyStyle(style);
				} else {
					style = (string)this.element.Parent.Styles[nextUrlID];
					ApplyStyle(style);
				}
			}
		}

		/// <summary>
		/// When SvgElement is cloned(duplicated) from the document e.q there is symbol in <defs> tag and it is used somewhere in the document and this symbol contains element which has id tag,
		/// then this element has empty attributes
		/// </summary>
		/// <param name="element"></param>
		public void ParseCloneAttributes(SvgElement element) {

			// Only keys present in CloneAttributes change a property; absent keys leave it as it
			// was, and no inheritance, font or visibility handling takes place here. The method
			// works on its argument, not on the element given to the constructor.
			if (element.CloneAttributes["opacity"] != null)
				element.Opacity = SvgHelper.I((string)element.CloneAttributes["opacity"], 1f);
			if (element.CloneAttributes["fill"] != null)
				element.Fill = ParseFill((string)element.CloneAttributes["fill"]);
			if (element.CloneAttributes["fill-rule"] != null)
				element.FillRule = (string)element.CloneAttributes["fill-rule"];
			if (element.CloneAttributes["fill-opacity"] != null)
				element.FillOpacity = SvgHelper.I((string)element.CloneAttributes["fill-opacity"], 1f);
			if (element.CloneAttributes["stroke"] != null)
				element.Stroke = ParseStroke((string)element.CloneAttributes["stroke"]);
			if (element.CloneAttributes["stroke-width"] != null)
				element.StrokeWidth = SvgHelper.I((string)element.CloneAttributes["stroke-width"]);
			if (element.CloneAttributes["stroke-linecap"] != null)
				element.StrokeLineCap = (string)element.CloneAttributes["stroke-linecap"];
			if (element.CloneAttributes["stroke-linejoin"] != null)
				element.StrokeLineJoin = (string)element.CloneAttributes["stroke-linejoin"];
			if (element.CloneAttributes["stroke-miterlimit"] != null)
				element.StrokeMiterLimit = SvgHelper.I((string)element.CloneAttributes["stroke-miterlimit"], 10);
			if (element.CloneAttributes["stroke-dasharray"] != null) {
				element.StrokeDashArray = (string)element.CloneAttributes["stroke-dasharray"];
			}
			if (element.CloneAttributes["stroke-dashoffset"] != null)
				element.StrokeDashOffset = SvgHelper.I((string)element.CloneAttributes["stroke-dashoffset"]);
			if (element.CloneAttributes["stroke-opacity"] != null)
				element.StrokeOpacity = SvgHelper.I((string)element.CloneAttributes["stroke-opacity"], 1f);
			if (element.CloneAttributes["vector-effect"] != null)
				element.NonScalingStroke = ((string)element.CloneAttributes["vector-effect"] != "none");
		}

		#endregion

		#region helpers
		/// <summary>
		/// Returns either the element a url(...) value refers to or whatever SvgHelper.YE gives for
		/// the string, including for null.
		/// </summary>
		private object ParseFill(string value) {
			if (value != null) {
				if (value.StartsWith("url")) {
					// Strips the five-character prefix and the closing bracket: "url(#grad1)"
					// becomes "grad1)" and then "grad1", which is looked up in Parent.
					string id = value.Remove(0, 5);
					id = id.Remove(id.Length - 1, 1);
					return this.element.Parent.GetElementById(id);
				}
			}
			return SvgHelper.YE(value);
		}

		/// <summary>
		/// Mirrors ParseFill for strokes; non-url values go to SvgHelper.EE instead.
		/// </summary>
		private object ParseStroke(string value) {
			if (value != null) {
				if (value.StartsWith("url")) {
					string id = value.Remove(0, 5);
					id = id.Remove(id.Length - 1, 1);
					return this.element.Parent.GetElementById(id);
				}
			}
			return SvgHelper.EE(value);
		}
		#endregion helpers
	}
}
