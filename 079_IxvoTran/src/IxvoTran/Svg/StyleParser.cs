/*
 * Resolves an SVG element's presentation properties and stores them on the element's typed
 * properties, taking each one from the element's own attribute, else from a parent element, else
 * from a fixed default. ParseStyle handles each property in a fixed order, then applies class
 * rules through ParseClass and the inline style string through ParseStyleAttribute. Both of those
 * overwrite attributes and properties again, so inline style beats class rules and both beat plain
 * attributes. ParseFill and ParseStroke turn url(#id) references into looked-up elements and any
 * other value into a color. ParseCloneAttributes applies overrides from an element's clone
 * attribute table, with no inheritance or defaults.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Class for parsing an element's svg style.
	/// </summary>
	internal class StyleParser
	{

		/// <summary>
		/// The element whose attributes are read and whose properties are written; it is fixed at
		/// construction and is also the element through whose Parent the url references are
		/// resolved.
		/// </summary>
		SvgElement svgElement;
		/// <summary>
		/// Inline style string captured near the end of ParseStyle and passed to
		/// ParseStyleAttribute.
		/// </summary>
		string style;

		/// <summary>
		/// Creates new instance of the class.
		/// </summary>
		/// <param name="element"> element to parse.</param>
		public StyleParser ( SvgElement element )
		{
			this.svgElement = element;
		}

		/// <summary>
		/// Parses the style and set elements attributes.
		/// </summary>
		/// <param name="styleParent"> element's parent.</param>
		/// <param name="setAttributes"> if true is set all drawing attributes.</param>
		public void ParseStyle ( SvgElement styleParent, bool setAttributes )
		{

			// Only SvgText honours the caller's flag; every other element copies the inherited raw
			// attributes into its own table, so its children later find them present when they
			// check their parent.
			if ( !( svgElement is SvgText ) )
			{
				setAttributes = true;
			}
			SvgElement parent = styleParent;
			// Container falls back to Parent, and to a fresh parentless container when neither
			// exists, so the parent lookups below always have an object to read.
			if ( svgElement.Container == null )
			{
				svgElement.Container = svgElement.Parent;
			}
			if ( svgElement.Container == null )
			{
				svgElement.Container = new SvgContainer ( null );
			}
			// With no explicit style parent, values are inherited from the container.
			if ( parent == null )
			{
				parent = svgElement.Container;
			}

			// Parse id.
			svgElement.Id = (string)svgElement.Attributes[ "id" ];

			// Parse opacity.
			if ( svgElement.Attributes[ "opacity" ] != null )
			{
				svgElement.Opacity = SvgHelper.LengthToFloat ( (string)svgElement.Attributes[ "opacity" ], 1 );
			}
			else
			{
				if ( parent.Attributes[ "opacity" ] != null )
				{
					// The parent's already resolved property is copied rather than its attribute
					// being parsed again, so the parent must have been styled before this element.
					svgElement.Opacity = parent.Opacity;
					if ( setAttributes )
					{
						svgElement.Attributes[ "opacity" ] = parent.Attributes[ "opacity" ];
					}
				}
				else
				{
					svgElement.Opacity = 1f;
				}
			}

			// Parse fill.
			if ( svgElement.Attributes[ "fill" ] != null )
			{
				svgElement.Fill = ParseFill ( (string)svgElement.Attributes[ "fill" ] );
			}
			else
			{
				if ( parent.Attributes[ "fill" ] != null )
				{
					svgElement.Fill = parent.Fill;
					if ( setAttributes )
					{
						svgElement.Attributes[ "fill" ] = parent.Attributes[ "fill" ];
					}
				}
				else
				{
					// A null value skips the url branch in ParseFill and lets GetFillColor pick
					// the default fill.
					svgElement.Fill = ParseFill ( null );
				}
			}

			// Parse fill-rule.
			if ( svgElement.Attributes[ "fill-rule" ] != null )
			{
				svgElement.FillRule = (string)svgElement.Attributes[ "fill-rule" ];
			}
			else
			{
				if ( parent.Attributes[ "fill-rule" ] != null )
				{
					svgElement.FillRule = parent.FillRule;
					if ( setAttributes )
					{
						svgElement.Attributes[ "fill-rule" ] = parent.Attributes[ "fill-rule" ];
					}
				}
				else
				{
					svgElement.FillRule = "";
				}
			}

			// Parse fill-opacity.
			if ( svgElement.Attributes[ "fill-opacity" ] != null )
			{
				svgElement.FillOpacity = SvgHelper.LengthToFloat ( (string)svgElement.Attributes[ "fill-opacity" ], 1 );
			}
			else
			{
				if ( parent.Attributes[ "fill-opacity" ] != null )
				{
					svgElement.FillOpacity = parent.FillOpacity;
					if ( setAttributes )
					{
						svgElement.Attributes[ "fill-opacity" ] = parent.Attributes[ "fill-opacity" ];
					}
				}
				else
				{
					svgElement.FillOpacity = 1f;
				}
			}

			// Parse stroke.
			if ( svgElement.Attributes[ "stroke" ] != null )
			{
				svgElement.Stroke = ParseStroke ( (string)svgElement.Attributes[ "stroke" ] );
			}
			else
			{
				if ( parent.Attributes[ "stroke" ] != null )
				{
					svgElement.Stroke = parent.Stroke;
					if ( setAttributes )
					{
						svgElement.Attributes[ "stroke" ] = parent.Attributes[ "stroke" ];
					}
				}
				else
				{
					svgElement.Stroke = ParseStroke ( null );
				}
			}

			// Parse stroke-width.
			if ( svgElement.Attributes[ "stroke-width" ] != null )
			{
				svgElement.StrokeWidth = SvgHelper.LengthToFloat ( (string)svgElement.Attributes[ "stroke-width" ] );
			}
			else
			{
				if ( parent.Attributes[ "stroke-width" ] != null )
				{
					svgElement.StrokeWidth = parent.StrokeWidth;
					if ( setAttributes )
					{
						svgElement.Attributes[ "stroke-width" ] = parent.Attributes[ "stroke-width" ];
					}
				}
				else
				{
					svgElement.StrokeWidth = 1f;
				}
			}

			// Parse stroke-linecap.
			if ( svgElement.Attributes[ "stroke-linecap" ] != null )
			{
				svgElement.StrokeLineCap = (string)svgElement.Attributes[ "stroke-linecap" ];
			}
			else
			{
				if ( parent.Attributes[ "stroke-linecap" ] != null )
				{
					svgElement.StrokeLineCap = parent.StrokeLineCap;
					if ( setAttributes )
					{
						svgElement.Attributes[ "stroke-linecap" ] = parent.Attributes[ "stroke-linecap" ];
					}
				}
				else
				{
					svgElement.StrokeLineCap = "butt";
				}
			}

			// Parse stroke-linejoin.
			if ( svgElement.Attributes[ "stroke-linejoin" ] != null )
			{
				svgElement.StrokeLineJoin = (string)svgElement.Attributes[ "stroke-linejoin" ];
			}
			else
			{
				if ( parent.Attributes[ "stroke-linejoin" ] != null )
				{
					svgElement.StrokeLineJoin = parent.StrokeLineJoin;
					if ( setAttributes )
					{
						svgElement.Attributes[ "stroke-linejoin" ] = parent.Attributes[ "stroke-linejoin" ];
					}
				}
				else
				{
					svgElement.StrokeLineJoin = "miter";
				}
			}

			// Parse stroke-miterlimit.
			if ( svgElement.Attributes[ "stroke-miterlimit" ] != null )
			{
				svgElement.StrokeMiterLimit = SvgHelper.LengthToFloat ( (string)svgElement.Attributes[ "stroke-miterlimit" ], 10 );
			}
			else
			{
				if ( parent.Attributes[ "stroke-miterlimit" ] != null )
				{
					svgElement.StrokeMiterLimit = parent.StrokeMiterLimit;
					if ( setAttributes )
					{
						svgElement.Attributes[ "stroke-miterlimit" ] = parent.Attributes[ "stroke-miterlimit" ];
					}
				}
				else
				{
					svgElement.StrokeMiterLimit = 4;
				}
			}

			// Parse stroke-dasharray.
			if ( svgElement.Attributes[ "stroke-dasharray" ] != null )
			{
				svgElement.StrokeDashArray = (string)svgElement.Attributes[ "stroke-dasharray" ];
			}
			else
			{
				if ( parent.Attributes[ "stroke-dasharray" ] != null )
				{
					svgElement.StrokeDashArray = parent.StrokeDashArray;
					if ( setAttributes )
					{
						svgElement.Attributes[ "stroke-dasharray" ] = parent.Attributes[ "stroke-dasharray" ];
					}
				}
				else
				{
					svgElement.StrokeDashArray = "none";
				}
			}

			// Parse stroke-dashoffset
			if ( svgElement.Attributes[ "stroke-dashoffset" ] != null )
			{
				svgElement.StrokeDashOffset = SvgHelper.LengthToFloat ( (string)svgElement.Attributes[ "stroke-dashoffset" ] );
			}
			else
			{
				if ( parent.Attributes[ "stroke-dashoffset" ] != null )
				{
					svgElement.StrokeDashOffset = parent.StrokeDashOffset;
					if ( setAttributes )
					{
						svgElement.Attributes[ "stroke-dashoffset" ] = parent.Attributes[ "stroke-dashoffset" ];
					}
				}
				else
				{
					svgElement.StrokeDashOffset = 0f;
				}
			}

			// Parse stroke-opacity.
			if ( svgElement.Attributes[ "stroke-opacity" ] != null )
			{
				svgElement.StrokeOpacity = SvgHelper.LengthToFloat ( (string)svgElement.Attributes[ "stroke-opacity" ], 1 );
			}
			else
			{
				if ( parent.Attributes[ "stroke-opacity" ] != null )
				{
					svgElement.StrokeOpacity = parent.StrokeOpacity;
					if ( setAttributes )
					{
						svgElement.Attributes[ "stroke-opacity" ] = parent.Attributes[ "stroke-opacity" ];
					}
				}
				else
				{
					svgElement.StrokeOpacity = 1;
				}
			}

			// Parse vector-effect
			if ( svgElement.Attributes[ "vector-effect" ] != null )
			{
				// Any value other than exactly "none" turns on non-scaling stroke; the comparison
				// is case-sensitive, so "None" also gives true.
				svgElement.NonScalingStroke = ( ( (string)svgElement.Attributes[ "vector-effect" ] == "none" ) ? false : true );
			}
			else
			{
				if ( parent.Attributes[ "vector-effect" ] != null )
				{
					svgElement.NonScalingStroke = parent.NonScalingStroke;
					if ( setAttributes )
					{
						svgElement.Attributes[ "vector-effect" ] = parent.Attributes[ "vector-effect" ];
					}
				}
				else
				{
					svgElement.NonScalingStroke = false;
				}
			}

			// Parse font-family. 
			if ( svgElement.Attributes[ "font-family" ] != null )
			{
				svgElement.FontFamily = SvgHelper.GetFontFamily ( (string)svgElement.Attributes[ "font-family" ] );
			}
			else
			{
				if ( parent.Attributes[ "font-family" ] != null )
				{
					svgElement.FontFamily = parent.FontFamily;
					if ( setAttributes )
					{
						svgElement.Attributes[ "font-family" ] = parent.Attributes[ "font-family" ];
					}
				}
				else
				{
					svgElement.FontFamily = new FontFamily ( "Times New Roman" );
				}
			}

			// Parse font-size.
			if ( svgElement.Attributes[ "font-size" ] != null )
			{
				svgElement.FontSize = SvgHelper.LengthToFloat ( (string)svgElement.Attributes[ "font-size" ], 15 );
				svgElement.FontSizeUnit = SvgHelper.GetFontSizeUnit ( (string)svgElement.Attributes[ "font-size" ] );
				// Relative sizes multiply the parent's resolved FontSize by the parsed number and
				// take the parent's unit; for example a parent FontSize of 20 and a parsed factor
				// of 1.5 gives 30.
				if ( ( svgElement.FontSizeUnit == "em" )
					|| ( svgElement.FontSizeUnit == "%" ) )
				{
					svgElement.FontSize = parent.FontSize * svgElement.FontSize;
					svgElement.FontSizeUnit = parent.FontSizeUnit;
				}
			}
			else
			{
				if ( parent.Attributes[ "font-size" ] != null )
				{
					svgElement.FontSize = parent.FontSize;
					svgElement.FontSizeUnit = parent.FontSizeUnit;
					if ( setAttributes )
					{
						svgElement.Attributes[ "font-size" ] = parent.Attributes[ "font-size" ];
					}
				}
				else
				{
					svgElement.FontSize = 15;
					svgElement.FontSizeUnit = "";
				}
			}

			// Parse font-weight.
			if ( svgElement.Attributes[ "font-weight" ] != null )
			{
				svgElement.FontWeight = (string)svgElement.Attributes[ "font-weight" ];
			}
			else
			{
				if ( parent.Attributes[ "font-weight" ] != null )
				{
					svgElement.FontWeight = parent.FontWeight;
					if ( setAttributes )
					{
						svgElement.Attributes[ "font-weight" ] = parent.Attributes[ "font-weight" ];
					}
				}
				else
				{
					svgElement.FontWeight = "";
				}
			}

			// Parse font-style.
			if ( svgElement.Attributes[ "font-style" ] != null )
			{
				svgElement.FontStyleSvg = (string)svgElement.Attributes[ "font-style" ];
			}
			else
			{
				if ( parent.Attributes[ "font-style" ] != null )
				{
					svgElement.FontStyleSvg = parent.FontStyleSvg;
					if ( setAttributes )
					{
						svgElement.Attributes[ "font-style" ] = parent.Attributes[ "font-style" ];
					}
				}
				else
				{
					svgElement.FontStyleSvg = "";
				}
			}

			// Parse text-decoration.
			if ( svgElement.Attributes[ "text-decoration" ] != null )
			{
				// Unlike the properties above, text-decoration is not taken from the parent; when
				// absent it is "none".
				svgElement.TextDecoration = (string)svgElement.Attributes[ "text-decoration" ];
			}
			else
			{
				svgElement.TextDecoration = "none";
			}

			// Parse visibility.
			svgElement.Visibility = (string)svgElement.Attributes[ "visibility" ];
			svgElement.Display = (string)svgElement.Attributes[ "display" ];
			if ( svgElement.Display == "none" )
			{
				// Visible is never defaulted here, so an element with neither display nor
				// visibility keeps whatever Visible it already had.
				svgElement.Visible = false;
			}
			// The element's own visibility="visible" wins over its own display="none" for Visible,
			// although Display stays "none".
			if ( svgElement.Visibility == "visible" )
			{
				svgElement.Visible = true;
			}
			// A parent whose resolved Display is "none" hides this element unless the parent's own
			// Visibility is "visible".
			if ( ( parent.Display == "none" ) && ( parent.Visibility != "visible" ) )
			{
				svgElement.Display = "none";
				svgElement.Visible = false;
			}

			// Parse visibility
			if ( (string)parent.Attributes[ "display" ] == "none" )
			{
				// This second check reads the parent's raw attributes: display="none" on the
				// parent hides this element when the parent has no visibility attribute or has it
				// set to "visible".
				if ( !parent.Attributes.ContainsKey ( "visibility" ) || ( (string)parent.Attributes[ "visibility" ] == "visible" ) )
				{
					svgElement.Display = "none";
					svgElement.Visible = false;
				}
			}


			// Parse style.
			style = (string)svgElement.Attributes[ "style" ];

			// Re-applied after the parent checks, so the element's own visibility="visible" sets
			// Visible back to true even when a parent check hid it, while Display may remain
			// "none".
			if ( (string)svgElement.Attributes[ "display" ] == "none" )
			{
				svgElement.Visible = false;
			}
			if ( (string)svgElement.Attributes[ "visibility" ] == "visible" )
			{
				svgElement.Visible = true;
			}

			// Class rules are applied first so inline style overrides them for any key they share.
			ParseClass();

			// style config attributes.
			ParseStyleAttribute ( style );

			// A container with no parent of its own, which includes the placeholder created at the
			// start, is cleared again, so Container stays set only when it is nested below another
			// element.
			if ( svgElement.Container.Parent == null )
			{
				svgElement.Container = null;
			}
		}

		/// <summary>
		/// Splits a declaration list into name and value pairs and writes each one into Attributes
		/// and the matching typed property, overwriting what ParseStyle resolved. For example
		/// "fill:red; stroke-width:2" stores both strings, sets Fill from ParseFill("red") and
		/// StrokeWidth from "2". Keys are visited in Hashtable order, which is unspecified, but
		/// each key sets its own property, so the order does not change the result. A null string,
		/// such as a missing style or an unknown class, does nothing.
		/// </summary>
		private void ParseStyleAttribute ( string style )
		{
			if ( style == null )
			{
				return;
			}

			// A trailing ';' gives no entry because empty entries are removed; entries of only
			// spaces survive the split and are skipped in the loop.
			string[] stPairs = style.Trim().Split ( new char[]{';'}, StringSplitOptions.RemoveEmptyEntries );
			Hashtable attributes = new Hashtable();

			foreach ( string pair in stPairs )
			{
				// A repeated property name keeps its last value and blank pairs are skipped; a
				// non-blank pair with no ':' throws IndexOutOfRangeException; a value containing
				// ':' keeps only the text before the second colon.
				if ( pair.Trim().Length == 0 )
				{
					continue;
				}
				attributes[ pair.Split ( ':' )[ 0 ].Trim() ] = pair.Split ( ':' )[ 1 ].Trim();
			}

			foreach ( string key in attributes.Keys )
			{
				// Every key, known or not, is stored in Attributes, so children that inherit from
				// this element see the inline value.
				svgElement.Attributes[ key ] = attributes[ key ];
				if ( key == "opacity" )
				{
					svgElement.Opacity = SvgHelper.LengthToFloat ( (string)attributes[ key ], 1 );
				}
				if ( key == "fill" )
				{
					// fill:inherit keeps the Fill resolved earlier while Attributes still records
					// "inherit"; stroke has no such case and passes "inherit" to ParseStroke.
					if ( (string)attributes[ key ] != "inherit" )
					{
						svgElement.Fill = ParseFill ( (string)attributes[ key ] );
					}
				}
				if ( key == "fill-rule" )
				{
					svgElement.FillRule = (string)attributes[ key ];
				}
				if ( key == "fill-opacity" )
				{
					svgElement.FillOpacity = SvgHelper.LengthToFloat ( (string)attributes[ key ], 1 );
				}
				if ( key == "stroke" )
				{
					svgElement.Stroke = ParseStroke ( (string)attributes[ key ] );
				}
				if ( key == "stroke-width" )
				{
					svgElement.StrokeWidth = SvgHelper.LengthToFloat ( (string)attributes[ key ] );
				}
				if ( key == "stroke-linecap" )
				{
					svgElement.StrokeLineCap = (string)attributes[ key ];
				}
				if ( key == "stroke-linejoin" )
				{
					svgElement.StrokeLineJoin = (string)attributes[ key ];
				}
				if ( key == "stroke-miterlimit" )
				{
					svgElement.StrokeMiterLimit = SvgHelper.LengthToFloat ( (string)attributes[ key ] );
				}
				if ( key == "stroke-dasharray" )
				{
					svgElement.StrokeDashArray = (string)attributes[ key ];
				}
				if ( key == "stroke-dashoffset" )
				{
					svgElement.StrokeDashOffset = SvgHelper.LengthToFloat ( (string)attributes[ key ] );
				}
				if ( key == "stroke-opacity" )
				{
					svgElement.StrokeOpacity = SvgHelper.LengthToFloat ( (string)attributes[ key ], 1 );
				}
				if ( key == "vector-effect" )
				{
					svgElement.NonScalingStroke = ( ( (string)attributes[ key ] == "none" ) ? false : true );
				}
				if ( key == "font-size" )
				{
					// SvgText elements ignore font-size here. For other elements em and % scale by
					// the Container's FontSize, and with no Container the raw factor stays as
					// FontSize with the unit em or %.
					if ( !( svgElement is SvgText ) )
					{
						svgElement.FontSize = SvgHelper.LengthToFloat ( (string)attributes[ "font-size" ], 15 );
						svgElement.FontSizeUnit = SvgHelper.GetFontSizeUnit ( (string)attributes[ "font-size" ] );
						if ( ( svgElement.FontSizeUnit == "em" )
							|| ( svgElement.FontSizeUnit == "%" ) )
						{
							if ( svgElement.Container != null )
							{
								svgElement.FontSize = svgElement.Container.FontSize * svgElement.FontSize;
								svgElement.FontSizeUnit = svgElement.Container.FontSizeUnit;
							}
						}
					}
				}
				if ( key == "marker-start" )
				{
					svgElement.Attributes[ "marker-start" ] = (string)attributes[ key ];
				}
				if ( key == "marker-mid" )
				{
					svgElement.Attributes[ "marker-mid" ] = (string)attributes[ key ];
				}
				if ( key == "marker-end" )
				{
					svgElement.Attributes[ "marker-end" ] = (string)attributes[ key ];
				}
				if ( key == "marker" )
				{
					svgElement.Attributes[ "marker" ] = (string)attributes[ key ];
				}
			}
		}

		private void ParseClass()
		{
			// The whole class value is used as one key into a Styles table, so "a b" is looked up
			// as a single name rather than two classes. The Svg root uses its own table and every
			// other element uses its Parent's. An unknown name gives null, which
			// ParseStyleAttribute ignores.
			string classValue = (string)svgElement.Attributes[ "class" ];
			if ( classValue != null )
			{
				string styleClass;
				if ( svgElement is Svg )
				{
					styleClass = (string)( svgElement as Svg ).Styles[ classValue ];
					ParseStyleAttribute ( styleClass );
				}
				else
				{
					styleClass = (string)svgElement.Parent.Styles[ classValue ];
					ParseStyleAttribute ( styleClass );
				}
			}
		}

		/// <summary>
		/// Parses element clone attributes.
		/// </summary>
		/// <param name="element"> element to parse.</param>
		public void ParseCloneAttributes ( SvgElement element )
		{
			// Parse opacity.
			if ( element.CloneAttributes[ "opacity" ] != null )
			{
				// Only keys present in CloneAttributes overwrite properties. Absent keys leave the
				// current values untouched, with no parent fallback or defaults, and font and
				// visibility keys are not handled here.
				element.Opacity = SvgHelper.LengthToFloat ( (string)element.CloneAttributes[ "opacity" ], 1 );
			}

			// Parse fill.
			if ( element.CloneAttributes[ "fill" ] != null )
			{
				// A url reference is resolved through the parser's own element's Parent, not
				// through the element passed in.
				element.Fill = ParseFill ( (string)element.CloneAttributes[ "fill" ] );
			}

			// Parse fill-rule.
			if ( element.CloneAttributes[ "fill-rule" ] != null )
			{
				element.FillRule = (string)element.CloneAttributes[ "fill-rule" ];
			}

			// Parse fill-opacity.
			if ( element.CloneAttributes[ "fill-opacity" ] != null )
			{
				element.FillOpacity = SvgHelper.LengthToFloat ( (string)element.CloneAttributes[ "fill-opacity" ], 1 );
			}

			// Parse stroke.
			if ( element.CloneAttributes[ "stroke" ] != null )
			{
				element.Stroke = ParseStroke ( (string)element.CloneAttributes[ "stroke" ] );
			}

			// Parse stroke-width.
			if ( element.CloneAttributes[ "stroke-width" ] != null )
			{
				element.StrokeWidth = SvgHelper.LengthToFloat ( (string)element.CloneAttributes[ "stroke-width" ] );
			}

			// Parse stroke-linecap.
			if ( element.CloneAttributes[ "stroke-linecap" ] != null )
			{
				element.StrokeLineCap = (string)element.CloneAttributes[ "stroke-linecap" ];
			}

			// Parse stroke-linejoin.
			if ( element.CloneAttributes[ "stroke-linejoin" ] != null )
			{
				element.StrokeLineJoin = (string)element.CloneAttributes[ "stroke-linejoin" ];
			}

			// Parse stroke-miterlimit.
			if ( element.CloneAttributes[ "stroke-miterlimit" ] != null )
			{
				element.StrokeMiterLimit = SvgHelper.LengthToFloat ( (string)element.CloneAttributes[ "stroke-miterlimit" ], 10 );
			}

			// Parse stroke-dasharray.
			if ( element.CloneAttributes[ "stroke-dasharray" ] != null )
			{
				element.StrokeDashArray = (string)element.CloneAttributes[ "stroke-dasharray" ];
			}

			// Parse stroke-dashoffset
			if ( element.CloneAttributes[ "stroke-dashoffset" ] != null )
			{
				element.StrokeDashOffset = SvgHelper.LengthToFloat ( (string)element.CloneAttributes[ "stroke-dashoffset" ] );
			}

			// Parse stroke-opacity.
			if ( element.CloneAttributes[ "stroke-opacity" ] != null )
			{
				element.StrokeOpacity = SvgHelper.LengthToFloat ( (string)element.CloneAttributes[ "stroke-opacity" ], 1 );
			}

			// Parse vector-effect
			if ( element.CloneAttributes[ "vector-effect" ] != null )
			{
				element.NonScalingStroke = ( ( (string)element.CloneAttributes[ "vector-effect" ] == "none" ) ? false : true );
			}
		}

		// Parses fill attribute's value.
		private object ParseFill ( string value )
		{
			// For "url(#grad)" the first five characters "url(#" and the final ")" are removed,
			// leaving "grad", which is looked up through the Parent element. The trimming expects
			// exactly the form url(#id) with nothing after the closing parenthesis. Any other
			// value, including null, goes to GetFillColor.
			if ( ( value != null ) && ( value.StartsWith ( "url" ) ) )
			{
				string refValue = value.Remove ( 0, 5 );
				refValue = refValue.Remove ( refValue.Length - 1, 1 );
				return svgElement.Parent.GetElementById ( refValue );
			}
			return SvgHelper.GetFillColor ( value );
		}

		// Parses stroke attribute's value.
		private object ParseStroke ( string value )
		{
			// Same url(#id) handling as ParseFill; any other value, including null, goes to
			// GetStrokeColor.
			if ( ( value != null ) && ( value.StartsWith ( "url" ) ) )
			{
				string refValue = value.Remove ( 0, 5 );
				refValue = refValue.Remove ( refValue.Length - 1, 1 );
				return svgElement.Parent.GetElementById ( refValue );
			}

			return SvgHelper.GetStrokeColor ( value );
		}
	}
}
