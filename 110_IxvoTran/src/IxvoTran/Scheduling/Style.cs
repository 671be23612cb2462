using System;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Reflection;
using System.ComponentModel;

using IxvoTran.Drawing;
using Brush = IxvoTran.Drawing.Brush;
#if XAMARIN
using Color = Xamarin.Forms.Color;
using Font = System.Nullable<Xamarin.Forms.Font>;
using FontConverter = IxvoTran.Scheduling.StyleFontConverter;
using ColorConverter = IxvoTran.Scheduling.StyleColorConverter;
#endif

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Describes the appearance of calendar elements.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Style : ICloneable, ISerializable
	{
		#region Fields

		// Carried for the XML and JSON formats, which write and read them; this platform's
		// drawing doesn't use them.
		internal float? fixedPixelSize;
		internal float? HeaderTextAngle_;

		private Style cascadeStyle;

		private Font font;
		private Color textColor;

		private ShadowStyle textShadowStyle;
		private Color textShadowColor;
		private int textShadowOffset;

		private TextAlignment textAlignment;
		private int textLeftMargin;
		private int textTopMargin;
		private int textRightMargin;
		private int textBottomMargin;

		private Color borderTopColor;
		private int borderTopWidth;
		private Color borderLeftColor;
		private int borderLeftWidth;
		private Color borderRightColor;
		private int borderRightWidth;
		private Color borderBottomColor;
		private int borderBottomWidth;

		private Color lineColor;
		private Color fillColor;
		private Brush brush;

		private Font headerFont;
		private Color headerTextColor;

		private ShadowStyle headerTextShadowStyle;
		private Color headerTextShadowColor;
		private int headerTextShadowOffset;

		private TextAlignment headerTextAlignment;
		private int headerTextLeftMargin;
		private int headerTextTopMargin;
		private int headerTextRightMargin;
		private int headerTextBottomMargin;

		private Color headerBorderTopColor;
		private int headerBorderTopWidth;
		private Color headerBorderLeftColor;
		private int headerBorderLeftWidth;
		private Color headerBorderBottomColor;
		private int headerBorderBottomWidth;
		private Color headerBorderRightColor;
		private int headerBorderRightWidth;

		private Brush headerBrush;

		private Image image;
		private int imageIndex;
		private ImageAlignment imageAlignment;
		private int imageTransparency;

		internal float? opacity;

		#endregion

		/// <exclude />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public Style( Style prototype, Style next )
		{
			// Rebuilds the prototype's whole parent chain as new copies and attaches next at its
			// end. Example: for a prototype P whose parent is A, where A has no parent, new
			// Style(P, N) gives P' → A' → N, with A' = new Style(A, N). The original chain is left
			// as it was. The chain must be acyclic, or this recursion never ends.
			if( prototype.cascadeStyle != null )
				cascadeStyle = new Style( prototype.cascadeStyle, next );
			else
				cascadeStyle = next;

			// Copies only the prototype's own values; inherited values are not flattened into the
			// copy. Font and Image are reference types, so the copy shares the same Font and Image
			// instances with the prototype.
			font =					prototype.font;					
			textColor =				prototype.textColor;

			textShadowStyle =		prototype.textShadowStyle;
			textShadowColor =		prototype.textShadowColor;
			textShadowOffset =		prototype.textShadowOffset;

			textAlignment =			prototype.textAlignment;
			textLeftMargin =		prototype.textLeftMargin;
			textTopMargin =			prototype.textTopMargin;
			textRightMargin =		prototype.textRightMargin;
			textBottomMargin =		prototype.textBottomMargin;

			borderTopColor =		prototype.borderTopColor;
			borderTopWidth =		prototype.borderTopWidth;
			borderLeftColor =		prototype.borderLeftColor;
			borderLeftWidth =		prototype.borderLeftWidth;
			borderBottomColor =		prototype.borderBottomColor;
			borderBottomWidth =		prototype.borderBottomWidth;
			borderRightColor =		prototype.borderRightColor;
			borderRightWidth =		prototype.borderRightWidth;

			lineColor =				prototype.lineColor;
			fillColor =				prototype.fillColor;
			brush =					prototype.brush;

			headerFont =			prototype.headerFont;
			headerTextColor =		prototype.headerTextColor;

			headerTextShadowStyle =	prototype.headerTextShadowStyle;
			headerTextShadowColor =	prototype.headerTextShadowColor;
			headerTextShadowOffset= prototype.headerTextShadowOffset;

			headerTextAlignment =	prototype.headerTextAlignment;
			headerTextLeftMargin =	prototype.headerTextLeftMargin;
			headerTextTopMargin =	prototype.headerTextTopMargin;
			headerTextRightMargin =	prototype.headerTextRightMargin;
			headerTextBottomMargin=	prototype.headerTextBottomMargin;

			headerBorderTopColor =	prototype.headerBorderTopColor;
			headerBorderTopWidth =	prototype.headerBorderTopWidth;
			headerBorderLeftColor =	prototype.headerBorderLeftColor;
			headerBorderLeftWidth =	prototype.headerBorderLeftWidth;
			headerBorderBottomColor=prototype.headerBorderBottomColor;
			headerBorderBottomWidth=prototype.headerBorderBottomWidth;
			headerBorderRightColor=	prototype.headerBorderRightColor;
			headerBorderRightWidth=	prototype.headerBorderRightWidth;

			headerBrush =			prototype.headerBrush;

			image =					prototype.image;
			imageIndex =			prototype.imageIndex;
			imageAlignment =		prototype.imageAlignment;
			imageTransparency =		prototype.imageTransparency;

			opacity =				prototype.opacity;
		}

		/// <exclude />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public Style( Style next )
		{
			// Every field starts at its unset marker so that each getter defers to next. The
			// markers are null for references, Color.Empty for colors, Unspecified for enums, -1
			// for most ints and null for opacity.
			cascadeStyle = next;
			font = null;					
			textColor =				Color.Empty;

			textShadowStyle =		ShadowStyle.Unspecified;
			textShadowColor =		Color.Empty;
			textShadowOffset =		-1;

			textAlignment =			TextAlignment.Unspecified;
			textLeftMargin =		-1;
			textTopMargin =			-1;
			textRightMargin =		-1;
			textBottomMargin =		-1;

			borderTopColor =		Color.Empty;
			borderTopWidth =		-1;
			borderLeftColor =		Color.Empty;
			borderLeftWidth =		-1;
			borderBottomColor =		Color.Empty;
			borderBottomWidth =		-1;
			borderRightColor =		Color.Empty;
			borderRightWidth =		-1;

			lineColor =				Color.Empty;
			fillColor =				Color.Empty;
			brush = null;

			headerFont =			null;
			headerTextColor =		Color.Empty;

			headerTextShadowStyle =	ShadowStyle.Unspecified;
			headerTextShadowColor = Color.Empty;
			headerTextShadowOffset= -1;

			headerTextAlignment =	TextAlignment.Unspecified;
			headerTextLeftMargin =	-1;
			headerTextTopMargin =	-1;
			headerTextRightMargin =	-1;
			headerTextBottomMargin=	-1;

			headerBorderTopColor =	Color.Empty;
			headerBorderTopWidth =	-1;
			headerBorderLeftColor =	Color.Empty;
			headerBorderLeftWidth =	-1;
			headerBorderBottomColor=Color.Empty;
			headerBorderBottomWidth=-1;
			headerBorderRightColor=	Color.Empty;
			headerBorderRightWidth=	-1;

			headerBrush = null;

			image =					null;
			// imageIndex uses -2 as its unset marker because -1 is a real value. The ImageIndex
			// getter treats anything above -2 as set, so -1 on a child stops an inherited index.
			imageIndex =			-2;
			imageAlignment =		ImageAlignment.Unspecified;
			imageTransparency =		-1;

			opacity =				null;
		}

		/// <exclude />
		public Style() : this( (Style)null ) {}

		/// <summary>
		/// Chaining to Style(null) first puts every field at its unset marker. Segments that an
		/// older definition lacks therefore stay unset instead of reading as zero.
		/// </summary>
		internal Style( string definition ) : this( (Style)null )
		{
			ApplyDefinition( definition );
		}

		// Current version of the style definition string.
		internal static int formatVersion = 5;

		/// <exclude />
		protected Style( SerializationInfo info, StreamingContext context )
		{
			// This path does not chain to Style(Style). Fields that an older definition lacks
			// (shadow fields before version 4, opacity before 5) keep the type defaults, such as 0
			// and null, instead of the -1 markers. The parent link is null, and only the "style"
			// entry is read.
			ApplyDefinition( info.GetString( "style" ) );
		}

		/// <exclude />
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Replaces the stored assembly name with its simple name, so the stream does not
			// record the version, culture or public key of the writing assembly.
			Assembly assembly = Assembly.Load( info.AssemblyName );
			
			if( assembly != null )
				info.AssemblyName = assembly.GetName().Name;

			// The whole style goes into a single "style" entry. The parent link and Changed
			// subscribers are not stored.
			info.AddValue( "style", SerializeDefinition() ); 

		}

		#region ICloneable Members

		/// <exclude />
		public object Clone()
		{
			// Goes through the definition string. The clone holds only this style's own values,
			// has no parent and no Changed subscribers, and gets fonts newly created by
			// FontConverter.
			return new Style( SerializeDefinition() );
		}

		#endregion

		/// <exclude />
		public override bool Equals( object obj )
		{
			Style style = obj as Style;

			if( style == null ) return false;
			
			// Compares own values only, through the serialized text. Inherited values and the
			// parent link are ignored, so two styles with different parents but identical own
			// settings are equal.
			return ( SerializeDefinition() == style.SerializeDefinition() );
		}

		/// <exclude />
		public override int GetHashCode ()
		{
			// Built from the same string as Equals, so it stays consistent with it. The hash
			// changes whenever a property is set, so a style must not be modified while it is a
			// key in a hash table.
			return SerializeDefinition().GetHashCode();
		}

		/// <summary>
		/// Creates a new Style instance from string definition.
		/// </summary>
		/// <param name="representation">String definition of the style.</param>
		/// <returns>A Style instance.</returns>
		public static Style FromDefinition( string representation )
		{
			// The result has no parent; inherited values resolve only after SetCascadeStyle.
			return new Style( representation );
		}

		/// <summary>
		/// Writes this style's own values, not inherited ones, in a fixed order, each followed by
		/// "|", with the version number first. ApplyDefinition reads the segments in exactly this
		/// order. A new field therefore has to be appended at the end, together with a
		/// formatVersion increase and a matching version check there. Version 5 writes 46 segments
		/// and 46 separators, so Split yields 47 elements and the last one is empty.
		/// </summary>
		internal string SerializeDefinition()
		{
			StringBuilder sb = new StringBuilder();

			FontConverter fc = new FontConverter();
			ColorConverter cc = new ColorConverter();
			// The invariant culture keeps font sizes and color names independent of regional
			// settings, so a string written on one machine parses on another.
			CultureInfo culture = CultureInfo.InvariantCulture;

			// The version comes first so that ApplyDefinition knows which optional blocks follow
			// before it reads anything else.
			sb.Append( Convert.FromInt32( formatVersion ) );
			sb.Append( "|" );

			// A null font writes an empty segment, and ApplyDefinition maps an empty segment back
			// to null.
			if( fc.CanConvertTo( typeof( string ) ) && this.font != null )
				sb.Append( fc.ConvertTo( (ITypeDescriptorContext)null, culture, this.font, typeof( string ) ) );
			sb.Append( "|" );

			// ColorConverter writes Color.Empty as an empty string and reads an empty string back
			// as Color.Empty, so unset colors survive the round trip.
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.textColor, typeof( string ) ) );
			sb.Append( "|" );
			// Enum members are written by name, so renaming a ShadowStyle, TextAlignment or
			// ImageAlignment member changes the stored text.
			sb.Append( this.textShadowStyle.ToString() );
			sb.Append( "|" );
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.textShadowColor, typeof( string ) ) );
			sb.Append( "|" );
			sb.Append( this.textShadowOffset.ToString() );
			sb.Append( "|" );
			sb.Append( this.textAlignment.ToString() );
			sb.Append( "|" );
			sb.Append( Convert.FromInt32( this.textLeftMargin ) );
			sb.Append( "|" );
			sb.Append( Convert.FromInt32( this.textTopMargin ) );
			sb.Append( "|" );
			sb.Append( Convert.FromInt32( this.textRightMargin ) );
			sb.Append( "|" );
			sb.Append( Convert.FromInt32( this.textBottomMargin ) );
			sb.Append( "|" );
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.borderTopColor, typeof( string ) ) );
			sb.Append( "|" );
			sb.Append( Convert.FromInt32( this.borderTopWidth ) );
			sb.Append( "|" );
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.borderLeftColor, typeof( string ) ) );
			sb.Append( "|" );
			sb.Append( Convert.FromInt32( this.borderLeftWidth ) );
			sb.Append( "|" );
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.borderBottomColor, typeof( string ) ) );
			sb.Append( "|" );
			sb.Append( Convert.FromInt32( this.borderBottomWidth ) );
			sb.Append( "|" );
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.borderRightColor, typeof( string ) ) );
			sb.Append( "|" );
			sb.Append( Convert.FromInt32( this.borderRightWidth ) );
			sb.Append( "|" );
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.lineColor, typeof( string ) ) );
			sb.Append( "|" );
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.fillColor, typeof( string ) ) );
			sb.Append( "|" );
			// Segments are split on "|" with no escaping, so no segment text may contain "|", or
			// every following segment shifts.
			if( this.brush != null )
				sb.Append( Brush.Serialize( this.brush ) );
			sb.Append( "|" );
			if( fc.CanConvertTo( typeof( string ) ) && this.headerFont != null )
				sb.Append( fc.ConvertTo( (ITypeDescriptorContext)null, culture, this.headerFont, typeof( string ) ) );
			sb.Append("|");
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.headerTextColor, typeof( string ) ) );
			sb.Append("|");
			sb.Append( this.headerTextShadowStyle.ToString() );
			sb.Append( "|" );
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.headerTextShadowColor, typeof( string ) ) );
			sb.Append("|");
			sb.Append( this.headerTextShadowOffset.ToString() );
			sb.Append("|");
			sb.Append( Convert.FromInt32( this.headerTextLeftMargin ) );
			sb.Append("|");
			sb.Append( Convert.FromInt32( this.headerTextTopMargin ) );
			sb.Append("|");
			sb.Append( Convert.FromInt32( this.headerTextRightMargin ) );
			sb.Append("|");
			sb.Append( Convert.FromInt32( this.headerTextBottomMargin ) );
			sb.Append("|");
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.headerBorderTopColor, typeof( string ) ) );
			sb.Append("|");
			sb.Append( Convert.FromInt32( this.headerBorderTopWidth ) );
			sb.Append("|");
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.headerBorderLeftColor, typeof( string ) ) );
			sb.Append("|");
			sb.Append( Convert.FromInt32( this.headerBorderLeftWidth ) );
			sb.Append("|");
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.headerBorderBottomColor, typeof( string ) ) );
			sb.Append("|");
			sb.Append( Convert.FromInt32( this.headerBorderBottomWidth ) );
			sb.Append("|");
			if( cc.CanConvertTo( typeof( string ) ) )
				sb.Append( cc.ConvertTo( (ITypeDescriptorContext)null, culture, this.headerBorderRightColor, typeof( string ) ) );
			sb.Append("|");
			sb.Append( Convert.FromInt32( this.headerBorderRightWidth ) );
			sb.Append("|");
			sb.Append( this.headerTextAlignment.ToString() );
			sb.Append("|");
			if( this.headerBrush != null )
				sb.Append( Brush.Serialize( this.headerBrush ) );
			sb.Append("|");

			// Only this style's own image is written; an inherited image is not.
			if( this.image != null )
				sb.Append( Convert.FromImage( this.image ) );
			sb.Append("|");
			sb.Append( Convert.FromInt32( this.imageIndex ) );
			sb.Append("|");
			sb.Append( this.imageAlignment.ToString() );
			sb.Append("|");
			sb.Append( Convert.FromInt32( this.imageTransparency ) );
			sb.Append("|");
			// The opacity segment is always present and holds either the number or a fixed marker
			// text for null.
			if ( this.opacity.HasValue )
				sb.Append( Convert.FromSingle( this.opacity.Value ) );
			else
				sb.Append( StringResources.GetString( 6688 ) );
			sb.Append("|");

			return sb.ToString();
		}

		/// <summary>
		/// Parses a string produced by SerializeDefinition for versions 1 to 5. A null definition
		/// throws at Split, and a string with too few segments throws IndexOutOfRangeException at
		/// values[index]. Values go straight into the backing fields, so the setters' range checks
		/// and per-property Changed events do not run; one Changed is raised at the end.
		/// </summary>
		internal void ApplyDefinition( string definition )
		{
			string[] values = definition.Split( '|' );
			int index = 0;

			int style_version = Convert.ToInt32( values[ index++ ] );

			FontConverter fc = new FontConverter();
			ColorConverter cc = new ColorConverter();
			CultureInfo culture = CultureInfo.InvariantCulture;

			if ( fc.CanConvertFrom( typeof( string ) ) && values[ index ].Length != 0 )
				font = (Font)fc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
			else
				font = null;
			index++;
			
			if ( cc.CanConvertFrom( typeof( string ) ) )
				textColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
			else
				textColor = Color.Empty;
			index++;

			// Shadow segments exist from version 4 on. For older strings these fields are left
			// untouched, so they keep the style's previous values, which are the unset markers
			// when called from the string constructor.
			if ( style_version >= 4 )
			{
				textShadowStyle = (ShadowStyle)Convert.ToEnum( typeof( ShadowStyle ), values[ index ], false );
				index++;

				if ( cc.CanConvertFrom( typeof( string ) ) )
					textShadowColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				else
					textShadowColor = Color.Empty;
				index++;
			
				textShadowOffset = Convert.ToInt32( values[ index ] );
				index++;
			}

			textAlignment = (TextAlignment)Convert.ToEnum( typeof( TextAlignment ), values[ index ], false );
			index++;

			// Margins exist from version 3 on. For older strings they are reset to -1 so that they
			// inherit.
			if ( style_version >= 3 )
			{
				textLeftMargin = Convert.ToInt32( values[ index ] );
				index++;
				textTopMargin = Convert.ToInt32( values[ index ] );
				index++;
				textRightMargin = Convert.ToInt32( values[ index ] );
				index++;
				textBottomMargin = Convert.ToInt32( values[ index ] );
				index++;
			}
			else
			{
				textLeftMargin = -1;
				textRightMargin = -1;
				textTopMargin = -1;
				textBottomMargin = -1;
			}

			// From version 2 on there are four separate color and width pairs, in the order top,
			// left, bottom, right.
			if ( style_version >= 2 )
			{
				if ( cc.CanConvertFrom( typeof( string ) ) )
					borderTopColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				else
					borderTopColor = Color.Empty;
				index++;

				borderTopWidth = Convert.ToInt32( values[ index ] );
				index++;

				if ( cc.CanConvertFrom( typeof( string ) ) )
					borderLeftColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				else
					borderLeftColor = Color.Empty;
				index++;

				borderLeftWidth = Convert.ToInt32( values[ index ] );
				index++;

				if ( cc.CanConvertFrom( typeof( string ) ) )
					borderBottomColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				else
					borderBottomColor = Color.Empty;
				index++;

				borderBottomWidth = Convert.ToInt32( values[ index ] );
				index++;

				if ( cc.CanConvertFrom( typeof( string ) ) )
					borderRightColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				else
					borderRightColor = Color.Empty;
				index++;

				borderRightWidth = Convert.ToInt32( values[ index ] );
				index++;
			}
			else
			{
				// Version 1 stores three segments: a border color, a line color and one width. Top
				// and left get the border color, bottom and right get the line color, and all four
				// sides share the width. Example: "Red|Gray|2" gives Red top and left, Gray bottom
				// and right, and width 2 on every side.
				Color borderColor = Color.Empty;
				
				if ( cc.CanConvertFrom( typeof( string ) ) )
					borderColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				index++;

				// This local hides the field of the same name. The field itself is read from the
				// next segment below through this.lineColor.
				Color lineColor = Color.Empty;

				if ( cc.CanConvertFrom( typeof( string ) ) )
					lineColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				index++;

				int borderWidth = Convert.ToInt32( values[ index ] );
				index++;

				this.borderTopColor = borderColor;
				this.borderTopWidth = borderWidth;

				this.borderLeftColor = borderColor;
				this.borderLeftWidth = borderWidth;

				this.borderBottomColor = lineColor;
				this.borderBottomWidth = borderWidth;

				this.borderRightColor = lineColor;
				this.borderRightWidth = borderWidth;
			}

			if ( cc.CanConvertFrom( typeof( string ) ) )
				this.lineColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
			else
				this.lineColor = Color.Empty;
			index++;

			if ( cc.CanConvertFrom( typeof( string ) ) )
				this.fillColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
			else
				this.fillColor = Color.Empty;
			index++;

			// An empty segment means no own brush, matching SerializeDefinition, which writes
			// nothing for null.
			if ( values[ index ].Length != 0 )
				this.brush = (Brush)Brush.Deserialize( values[ index ] );
			else
				this.brush = null;
			index++;

			if ( fc.CanConvertFrom( typeof( string ) ) && values[ index ].Length != 0 )
				this.headerFont = (Font)fc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
			else
				this.headerFont = null;
			index++;
			
			if ( cc.CanConvertFrom( typeof( string ) ) )
				this.headerTextColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
			else
				this.headerTextColor = Color.Empty;
			index++;

			// Header shadow segments also appear only from version 4, and otherwise the fields
			// keep their previous values.
			if ( style_version >= 4 )
			{
				this.headerTextShadowStyle = (ShadowStyle)Convert.ToEnum( typeof( ShadowStyle ), values[ index ], false );
				index++;

				if ( cc.CanConvertFrom( typeof( string ) ) )
					this.headerTextShadowColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				else
					this.headerTextShadowColor = Color.Empty;
				index++;
			
				this.headerTextShadowOffset = Convert.ToInt32( values[ index ] );
				index++;
			}

			if ( style_version >= 3 )
			{
				this.headerTextLeftMargin = Convert.ToInt32( values[ index ] );
				index++;
				this.headerTextTopMargin = Convert.ToInt32( values[ index ] );
				index++;
				this.headerTextRightMargin = Convert.ToInt32( values[ index ] );
				index++;
				this.headerTextBottomMargin = Convert.ToInt32( values[ index ] );
				index++;
			}
			else
			{
				this.headerTextLeftMargin = -1;
				this.headerTextRightMargin = -1;
				this.headerTextTopMargin = -1;
				this.headerTextBottomMargin = -1;
			}
			
			if ( style_version >= 2 )
			{
				if ( cc.CanConvertFrom( typeof( string ) ) )
					this.headerBorderTopColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				else
					this.headerBorderTopColor = Color.Empty;
				index++;

				this.headerBorderTopWidth = Convert.ToInt32( values[ index ] );
				index++;

				if ( cc.CanConvertFrom( typeof( string ) ) )
					this.headerBorderLeftColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				else
					this.headerBorderLeftColor = Color.Empty;
				index++;

				this.headerBorderLeftWidth = Convert.ToInt32( values[ index ] );
				index++;

				if ( cc.CanConvertFrom( typeof( string ) ) )
					this.headerBorderBottomColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				else
					this.headerBorderBottomColor = Color.Empty;
				index++;

				this.headerBorderBottomWidth = Convert.ToInt32( values[ index ] );
				index++;

				if ( cc.CanConvertFrom( typeof( string ) ) )
					this.headerBorderRightColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				else
					this.headerBorderRightColor = Color.Empty;
				index++;

				this.headerBorderRightWidth = Convert.ToInt32( values[ index ] );
				index++;
			}
			else
			{
				// Same version 1 mapping as the body borders: the border color goes to top and
				// left, the line color to bottom and right, and one width to all four sides.
				Color borderColor = Color.Empty;
				
				if ( cc.CanConvertFrom( typeof( string ) ) )
					borderColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				index++;

				Color lineColor = Color.Empty;

				if ( cc.CanConvertFrom( typeof( string ) ) )
					lineColor = (Color)cc.ConvertFrom( (ITypeDescriptorContext)null, culture, values[ index ] );
				index++;

				int borderWidth = Convert.ToInt32( values[ index ] );
				index++;

				this.headerBorderTopColor = borderColor;
				this.headerBorderTopWidth = borderWidth;

				this.headerBorderLeftColor = borderColor;
				this.headerBorderLeftWidth = borderWidth;

				this.headerBorderBottomColor = lineColor;
				this.headerBorderBottomWidth = borderWidth;

				this.headerBorderRightColor = lineColor;
				this.headerBorderRightWidth = borderWidth;
			}

			// Header alignment comes after the header borders, while body alignment comes before
			// the margins. This matches the order SerializeDefinition writes.
			this.headerTextAlignment = (TextAlignment)Convert.ToEnum( typeof( TextAlignment), values[ index ], false );
			index++;

			if ( values[ index ].Length != 0 )
				this.headerBrush = (Brush)Brush.Deserialize( values[ index ] );
			else
				this.headerBrush = null;
			index++;

			if ( values[ index ].Length != 0 )
				this.image = Convert.ToImage( values[ index ] );
			else
				this.image = null;
			index++;
			
			this.imageIndex = Convert.ToInt32( values[ index ] );
			index++;

			this.imageAlignment = (ImageAlignment)Convert.ToEnum( typeof( ImageAlignment ), values[ index ], false );
			index++;

			this.imageTransparency = Convert.ToInt32( values[ index ] );
			index++;

			// Opacity exists only from version 5. For older strings the field keeps its previous
			// value.
			if ( style_version >= 5 )
			{
				// Any segment other than the null marker is parsed as a float.
				if ( values[ index] == StringResources.GetString( 1217 ) )
					this.opacity = null;
				else
					this.opacity = Convert.ToSingle( values[ index ] );

				// Leaves index past the last field read, so a later version block can be appended
				// here without recounting.
				index++; // don't remove, always keep the last one
			}

			// One notification after the whole definition is applied. During construction there
			// are no subscribers yet, so it has no effect there.
			OnChanged( EventArgs.Empty );
		}

		/// <summary>
		/// Occurs when an aspect of the style has changed.
		/// </summary>
		[Description("Occurs when an aspect of the style has changed.")]
		public event EventHandler Changed;

		/// <exclude />
		protected void OnChanged( EventArgs e )
		{
			if ( Changed != null )
				Changed( this, e );
		}

		#region Cascading

		/// <exclude />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public void SetCascadeStyle( Style parent )
		{
			// The chain must stay acyclic, because getters recurse to the parent and a style that
			// is its own ancestor would recurse without end. Setting the parent raises no Changed.
			cascadeStyle = parent;
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		/// <returns>Internal.</returns>
		internal bool ShouldSerialize()
		{
			// True when this style sets any value of its own, opacity included; inherited values
			// do not count.
			return
				ShouldSerializeBorderTopColor() ||
				ShouldSerializeBorderTopWidth() ||
				ShouldSerializeBorderLeftColor() ||
				ShouldSerializeBorderLeftWidth() ||
				ShouldSerializeBorderBottomColor() ||
				ShouldSerializeBorderBottomWidth() ||
				ShouldSerializeBorderRightColor() ||
				ShouldSerializeBorderRightWidth() ||
				ShouldSerializeBrush() ||
				ShouldSerializeFillColor() ||
				ShouldSerializeFont() ||
				ShouldSerializeHeaderBorderTopColor() ||
				ShouldSerializeHeaderBorderTopWidth() ||
				ShouldSerializeHeaderBorderLeftColor() ||
				ShouldSerializeHeaderBorderLeftWidth() ||
				ShouldSerializeHeaderBorderBottomColor() ||
				ShouldSerializeHeaderBorderBottomWidth() ||
				ShouldSerializeHeaderBorderRightColor() ||
				ShouldSerializeHeaderBorderRightWidth() ||
				ShouldSerializeHeaderBrush() ||
				ShouldSerializeHeaderFont() ||
				ShouldSerializeHeaderTextAlignment() ||
				ShouldSerializeHeaderTextBottomMargin() ||
				ShouldSerializeHeaderTextColor() ||
				ShouldSerializeHeaderTextLeftMargin() ||
				ShouldSerializeHeaderTextRightMargin() ||
				ShouldSerializeHeaderTextShadowStyle() ||
				ShouldSerializeHeaderTextShadowColor() ||
				ShouldSerializeHeaderTextShadowOffset() ||
				ShouldSerializeHeaderTextTopMargin() ||
				ShouldSerializeImage() ||
				ShouldSerializeImageAlignment() ||
				ShouldSerializeImageIndex() ||
				ShouldSerializeImageTransparency() ||
				ShouldSerializeLineColor() ||
				ShouldSerializeTextAlignment() ||
				ShouldSerializeTextBottomMargin() ||
				ShouldSerializeTextColor() ||
				ShouldSerializeTextShadowStyle() ||
				ShouldSerializeTextShadowColor() ||
				ShouldSerializeTextShadowOffset() ||
				ShouldSerializeTextLeftMargin() ||
				ShouldSerializeTextRightMargin() ||
				ShouldSerializeTextTopMargin() ||
				ShouldSerializeOpacity();
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		internal void Reset()
		{
			// Goes through the property setters, so Changed fires once for each value that was
			// actually set. Opacity is cleared without an event.
			ResetBorderTopColor();
			ResetBorderTopWidth();
			ResetBorderLeftColor();
			ResetBorderLeftWidth();
			ResetBorderBottomColor();
			ResetBorderBottomWidth();
			ResetBorderRightColor();
			ResetBorderRightWidth();
			ResetBrush();
			ResetFillColor();
			ResetFont();
			ResetHeaderBorderTopColor();
			ResetHeaderBorderTopWidth();
			ResetHeaderBorderLeftColor();
			ResetHeaderBorderLeftWidth();
			ResetHeaderBorderBottomColor();
			ResetHeaderBorderBottomWidth();
			ResetHeaderBorderRightColor();
			ResetHeaderBorderRightWidth();
			ResetHeaderBrush();
			ResetHeaderFont();
			ResetHeaderTextAlignment();
			ResetHeaderTextBottomMargin();
			ResetHeaderTextColor();
			ResetHeaderTextLeftMargin();
			ResetHeaderTextRightMargin();
			ResetHeaderTextShadowStyle();
			ResetHeaderTextShadowColor();
			ResetHeaderTextShadowOffset();
			ResetHeaderTextTopMargin();
			ResetImage();
			ResetImageAlignment();
			ResetImageIndex();
			ResetImageTransparency();
			ResetLineColor();
			ResetTextAlignment();
			ResetTextBottomMargin();
			ResetTextColor();
			ResetTextShadowStyle();
			ResetTextShadowColor();
			ResetTextShadowOffset();
			ResetTextLeftMargin();
			ResetTextRightMargin();
			ResetTextTopMargin();
			ResetOpacity();
		}
		#endregion // Cascading

		#region Text
		/// <summary>
		/// The font used to display text contents.
		/// </summary>
		[Description("The font used to display text contents.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Font Font
		{
			get
			{
				// Returns the own font first, then the parent's resolved font. The result is null
				// only when no style in the chain sets one.
				if(font != null) return font;

				if(cascadeStyle != null)
					return cascadeStyle.Font;
				else
					return null;
			}
			
			set
			{
				// Font has no == operator, so this is a reference comparison. A new Font instance
				// with the same face and size still counts as a change and raises Changed.
				if(font == value) return;
				font = value;
				OnChanged( EventArgs.Empty );
			}
		}
		/// <summary>
		/// Designers find ShouldSerializeFont and ResetFont by name through reflection even though
		/// they are private. The same holds for every ShouldSerialize and Reset pair here, so
		/// renaming one breaks Reset and the bold "modified" display in the property grid.
		/// </summary>
		private bool ShouldSerializeFont()
		{
			return font != null;
		}
		private void ResetFont()
		{
			Font = null;
		}
		/// <summary>
		/// The color used to paint text.
		/// </summary>
		[Description("The color used to paint text.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color TextColor
		{
			get
			{
				// Only Color.Empty means unset. Color.Transparent, or any color built with zero
				// alpha, is a real value that hides the parent's color.
				if(!textColor.Equals(Color.Empty)) return textColor;

				if(cascadeStyle != null)
					return cascadeStyle.TextColor;
				else
					return Color.Empty;
			}
			
			set
			{
				// Assigning Color.Empty clears the own value and returns this property to
				// inheritance.
				if(textColor.Equals(value)) return;
				textColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeTextColor()
		{
			return !textColor.Equals(Color.Empty);
		}
		private void ResetTextColor()
		{
			TextColor = Color.Empty;
		}
		#endregion

		#region Text Shadow
		/// <summary>
		/// The type of the shadow cast by the text.
		/// </summary>
		[Description("The type of the shadow cast by the text.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public ShadowStyle TextShadowStyle
		{
			get
			{
				if( textShadowStyle != ShadowStyle.Unspecified )
					return textShadowStyle;

				// At the end of the chain the shadow style falls back to None. The color and
				// offset getters fall back to Black and 2.
				if( cascadeStyle != null )
					return cascadeStyle.TextShadowStyle;
				else
					return ShadowStyle.None;
			}

			set
			{
				if( textShadowStyle == value ) return;
				textShadowStyle = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeTextShadowStyle()
		{
			return ( textShadowStyle != ShadowStyle.Unspecified );
		}
		private void ResetTextShadowStyle()
		{
			TextShadowStyle = ShadowStyle.Unspecified;
		}
		/// <summary>
		/// The color of the shadow cast by the text.
		/// </summary>
		[Description("The color of the shadow cast by the text.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color TextShadowColor
		{
			get
			{
				if( !textShadowColor.Equals(Color.Empty) )
					return textShadowColor;

				if( cascadeStyle != null )
					return cascadeStyle.TextShadowColor;
				else
					return Color.Black;
			}

			set
			{
				if( textShadowColor.Equals(value) ) return;
				textShadowColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeTextShadowColor()
		{
			return ( !textShadowColor.Equals(Color.Empty ) );
		}
		private void ResetTextShadowColor()
		{
			TextShadowColor = Color.Empty;
		}

		/// <summary>
		/// The distance of the shadow from the text that casts it.
		/// </summary>
		[Description("The distance of the shadow from the text that casts it.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int TextShadowOffset
		{
			get
			{
				// -1 marks unset. The setter accepts any int, so other negatives are stored and
				// returned as they are.
				if( textShadowOffset != -1 )
					return textShadowOffset;

				if( cascadeStyle != null )
					return cascadeStyle.TextShadowOffset;
				else
					return 2;
			}

			set
			{
				if( textShadowOffset == value ) return;
				textShadowOffset = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeTextShadowOffset()
		{
			return ( textShadowOffset != -1 );
		}
		private void ResetTextShadowOffset()
		{
			TextShadowOffset = -1;
		}
		#endregion

		#region Header Text Shadow
		/// <summary>
		/// The type of the shadow cast by the header text.
		/// </summary>
		[Description("The type of the shadow cast by the header text.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public ShadowStyle HeaderTextShadowStyle
		{
			get
			{
				if( headerTextShadowStyle != ShadowStyle.Unspecified )
					return headerTextShadowStyle;

				if( cascadeStyle != null )
					return cascadeStyle.HeaderTextShadowStyle;
				else
					return ShadowStyle.None;
			}

			set
			{
				if( headerTextShadowStyle == value ) return;
				headerTextShadowStyle = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderTextShadowStyle()
		{
			return ( headerTextShadowStyle != ShadowStyle.Unspecified );
		}
		private void ResetHeaderTextShadowStyle()
		{
			HeaderTextShadowStyle = ShadowStyle.Unspecified;
		}
		/// <summary>
		/// The color of the shadow cast by the header text.
		/// </summary>
		[Description("The color of the shadow cast by the header text.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color HeaderTextShadowColor
		{
			get
			{
				if( !headerTextShadowColor.Equals(Color.Empty) )
					return headerTextShadowColor;

				if( cascadeStyle != null )
					return cascadeStyle.HeaderTextShadowColor;
				else
					return Color.Black;
			}

			set
			{
				if( headerTextShadowColor.Equals(value) ) return;
				headerTextShadowColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderTextShadowColor()
		{
			return ( !headerTextShadowColor.Equals(Color.Empty ) );
		}
		private void ResetHeaderTextShadowColor()
		{
			HeaderTextShadowColor = Color.Empty;
		}

		/// <summary>
		/// The distance of the shadow from the header text that casts it.
		/// </summary>
		[Description("The distance of the shadow from the header text that casts it.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int HeaderTextShadowOffset
		{
			get
			{
				if( headerTextShadowOffset != -1 )
					return headerTextShadowOffset;

				if( cascadeStyle != null )
					return cascadeStyle.HeaderTextShadowOffset;
				else
					return 2;
			}

			set
			{
				if( headerTextShadowOffset == value ) return;
				headerTextShadowOffset = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderTextShadowOffset()
		{
			return ( headerTextShadowOffset != -1 );
		}
		private void ResetHeaderTextShadowOffset()
		{
			HeaderTextShadowOffset = -1;
		}
		#endregion

		#region Text Margin

		/// <summary>
		/// Left text margin.
		/// </summary>
		[Description("Left text margin.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int TextLeftMargin
		{
			get
			{
				// -1 means inherit, and the end of the chain returns 0. The setter accepts any
				// int, so -1 cannot be stored as an explicit margin.
				if( textLeftMargin != -1 )
					return textLeftMargin;

				if( cascadeStyle != null )
					return cascadeStyle.TextLeftMargin;
				else
					return 0;
			}

			set
			{
				if( textLeftMargin == value ) return;
				textLeftMargin = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeTextLeftMargin()
		{
			return ( textLeftMargin != -1 );
		}
		private void ResetTextLeftMargin()
		{
			TextLeftMargin = -1;
		}
		/// <summary>
		/// Top text margin.
		/// </summary>
		[Description("Top text margin.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int TextTopMargin
		{
			get
			{
				if( textTopMargin != -1 )
					return textTopMargin;

				if( cascadeStyle != null )
					return cascadeStyle.TextTopMargin;
				else
					return 0;
			}

			set
			{
				if( textTopMargin == value ) return;
				textTopMargin = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeTextTopMargin()
		{
			return ( textTopMargin != -1 );
		}
		private void ResetTextTopMargin()
		{
			TextTopMargin = -1;
		}
		/// <summary>
		/// Right text margin.
		/// </summary>
		[Description("Right text margin.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int TextRightMargin
		{
			get
			{
				if( textRightMargin != -1 )
					return textRightMargin;

				if( cascadeStyle != null )
					return cascadeStyle.TextRightMargin;
				else
					return 0;
			}

			set
			{
				if( textRightMargin == value ) return;
				textRightMargin = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeTextRightMargin()
		{
			return ( textRightMargin != -1 );
		}
		private void ResetTextRightMargin()
		{
			TextRightMargin = -1;
		}
		/// <summary>
		/// Bottom text margin.
		/// </summary>
		[Description("Bottom text margin.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int TextBottomMargin
		{
			get
			{
				if( textBottomMargin != -1 )
					return textBottomMargin;

				if( cascadeStyle != null )
					return cascadeStyle.TextBottomMargin;
				else
					return 0;
			}

			set
			{
				if( textBottomMargin == value ) return;
				textBottomMargin = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeTextBottomMargin()
		{
			return ( textBottomMargin != -1 );
		}
		private void ResetTextBottomMargin()
		{
			TextBottomMargin = -1;
		}

		#endregion

		#region Borders

		/// <summary>
		/// The color used to paint the top border of a calendar element.
		/// </summary>
		[Description("The color used to paint the top border of a calendar element.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color BorderTopColor
		{
			get
			{
				if(!borderTopColor.Equals(Color.Empty)) return borderTopColor;

				if(cascadeStyle != null)
					return cascadeStyle.BorderTopColor;
				else
					return Color.Empty;
			}
			
			set
			{
				if(borderTopColor.Equals(value)) return;
				borderTopColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeBorderTopColor()
		{
			return !borderTopColor.Equals(Color.Empty);
		}
		private void ResetBorderTopColor()
		{
			BorderTopColor = Color.Empty;
		}

		/// <summary>
		/// The width of the top border (in pixels).
		/// </summary>
		[Description("The width of the top border (in pixels).")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int BorderTopWidth
		{
			get
			{
				// Any negative stored value counts as unset here and defers to the parent. -1 is
				// also what the end of the chain returns, so callers get -1 when no style sets a
				// width. 0 is a real width that hides the parent's. Example: with parent 2, a
				// child set to 0 gives 0 and a child set to -1 gives 2.
				if(borderTopWidth > -1) return borderTopWidth;

				if(cascadeStyle != null)
					return cascadeStyle.BorderTopWidth;
				else
					return -1;
			}
				
			set
			{
				// Accepts only -1 (unset) or a width of 0 or more. Any other negative throws
				// through ThrowArgumentOutOfRange before the field changes.
				if ( value != -1 )
					if(value < 0) ScheduleHelpers.ThrowArgumentOutOfRange( "value", MessageFormatter.Format( "ArgInvalidBorderSizeExt", new object[] { value, StringResources.GetString( 1671 ), 0 } ) );
				if(borderTopWidth == value) return;
				borderTopWidth = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeBorderTopWidth()
		{
			return ( borderTopWidth != -1 );
		}
		private void ResetBorderTopWidth()
		{
			BorderTopWidth = -1;
		}

		/// <summary>
		/// The color used to paint the left border of a calendar element.
		/// </summary>
		[Description("The color used to paint the left border of a calendar element.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color BorderLeftColor
		{
			get
			{
				if(!borderLeftColor.Equals(Color.Empty)) return borderLeftColor;

				if(cascadeStyle != null)
					return cascadeStyle.BorderLeftColor;
				else
					return Color.Empty;
			}
			
			set
			{
				if(borderLeftColor.Equals(value)) return;
				borderLeftColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeBorderLeftColor()
		{
			return !borderLeftColor.Equals(Color.Empty);
		}
		private void ResetBorderLeftColor()
		{
			BorderLeftColor = Color.Empty;
		}

		/// <summary>
		/// The width of the left border (in pixels).
		/// </summary>
		[Description("The width of the left border (in pixels).")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int BorderLeftWidth
		{
			get
			{
				if(borderLeftWidth > -1) return borderLeftWidth;

				if(cascadeStyle != null)
					return cascadeStyle.BorderLeftWidth;
				else
					return -1;
			}
				
			set
			{
				if ( value != -1 )
					if(value < 0) ScheduleHelpers.ThrowArgumentOutOfRange( "value", MessageFormatter.Format( "ArgInvalidBorderSizeExt", new object[] { value, StringResources.GetString( 1633 ), 0 } ) );
				if(borderLeftWidth == value) return;
				borderLeftWidth = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeBorderLeftWidth()
		{
			return ( borderLeftWidth != -1 );
		}
		private void ResetBorderLeftWidth()
		{
			BorderLeftWidth = -1;
		}

		/// <summary>
		/// The color used to paint the bottom border of a calendar element.
		/// </summary>
		[Description("The color used to paint the bottom border of a calendar element.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color BorderBottomColor
		{
			get
			{
				if(!borderBottomColor.Equals(Color.Empty)) return borderBottomColor;

				if(cascadeStyle != null)
					return cascadeStyle.BorderBottomColor;
				else
					return Color.Empty;
			}
			
			set
			{
				if(borderBottomColor.Equals(value)) return;
				borderBottomColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeBorderBottomColor()
		{
			return !borderBottomColor.Equals(Color.Empty);
		}
		private void ResetBorderBottomColor()
		{
			BorderBottomColor = Color.Empty;
		}

		/// <summary>
		/// The width of the bottom border (in pixels).
		/// </summary>
		[Description("The width of the bottom border (in pixels).")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int BorderBottomWidth
		{
			get
			{
				if(borderBottomWidth > -1) return borderBottomWidth;

				if(cascadeStyle != null)
					return cascadeStyle.BorderBottomWidth;
				else
					return -1;
			}
				
			set
			{
				// Same range rule as the other border widths, reported with the line-width
				// message.
				if ( value != -1 )
					if(value < 0) ScheduleHelpers.ThrowArgumentOutOfRange( "value", MessageFormatter.Format( "ArgInvalidLineWidthExt", new object[] { value, StringResources.GetString( 1587 ), 0 } ) );
				if(borderBottomWidth == value) return;
				borderBottomWidth = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeBorderBottomWidth()
		{
			return ( borderBottomWidth != -1 );
		}
		private void ResetBorderBottomWidth()
		{
			BorderBottomWidth = -1;
		}

		/// <summary>
		/// The color used to paint the right border of a calendar element.
		/// </summary>
		[Description("The color used to paint the right border of a calendar element.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color BorderRightColor
		{
			get
			{
				if(!borderRightColor.Equals(Color.Empty)) return borderRightColor;

				if(cascadeStyle != null)
					return cascadeStyle.BorderRightColor;
				else
					return Color.Empty;
			}
			
			set
			{
				if(borderRightColor.Equals(value)) return;
				borderRightColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeBorderRightColor()
		{
			return !borderRightColor.Equals(Color.Empty);
		}
		private void ResetBorderRightColor()
		{
			BorderRightColor = Color.Empty;
		}

		/// <summary>
		/// The width of the right border (in pixels).
		/// </summary>
		[Description("The width of the right border (in pixels).")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int BorderRightWidth
		{
			get
			{
				if(borderRightWidth > -1) return borderRightWidth;

				if(cascadeStyle != null)
					return cascadeStyle.BorderRightWidth;
				else
					return -1;
			}
				
			set
			{
				if ( value != -1 )
					if(value < 0) ScheduleHelpers.ThrowArgumentOutOfRange( "value", MessageFormatter.Format( "ArgInvalidLineWidthExt", new object[] { value, StringResources.GetString( 344 ), 0 } ) );
				if(borderRightWidth == value) return;
				borderRightWidth = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeBorderRightWidth()
		{
			return ( borderRightWidth != -1 );
		}
		private void ResetBorderRightWidth()
		{
			BorderRightWidth = -1;
		}

		#endregion

		#region LineColor

		/// <summary>
		/// The color used to paint lines.
		/// </summary>
		[Description("The color used to paint lines.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color LineColor
		{
			get
			{
				if(!lineColor.Equals(Color.Empty)) return lineColor;

				if(cascadeStyle != null)
					return cascadeStyle.LineColor;
				else
					return Color.Empty;
			}
			
			set
			{
				if(lineColor.Equals(value)) return;
				lineColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeLineColor()
		{
			return !lineColor.Equals(Color.Empty);
		}
		private void ResetLineColor()
		{
			LineColor = Color.Empty;
		}

		#endregion

		#region FillColor

		/// <summary>
		/// The color used to fill spaces.
		/// </summary>
		[Description("The color used to fill spaces.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color FillColor
		{
			get
			{
				if(!fillColor.Equals(Color.Empty)) return fillColor;

				if(cascadeStyle != null)
					return cascadeStyle.FillColor;
				else
					return Color.Empty;
			}
			
			set
			{
				if(fillColor.Equals(value)) return;
				fillColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeFillColor()
		{
			return !fillColor.Equals(Color.Empty);
		}
		private void ResetFillColor()
		{
			FillColor = Color.Empty;
		}

		#endregion

		#region Brush

		/// <summary>
		/// The brush used to fill interiors.
		/// </summary>
		[Description("The brush used to fill interiors.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Brush Brush
		{
			get
			{
				// Returns the stored instance itself, so every style that inherits it receives the
				// same object.
				if(brush != null) return brush;

				if(cascadeStyle != null)
					return cascadeStyle.Brush;
				else
					return null;
			}
			
			set
			{
				if(brush == value) return;
				brush = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeBrush()
		{
			return brush != null;
		}
		private void ResetBrush()
		{
			Brush = null;
		}

		#endregion

		#region HeaderFont

		/// <summary>
		/// The font used to paint header texts.
		/// </summary>
		[Description("The font used to paint header texts.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Font HeaderFont
		{
			get
			{
				if(headerFont != null) return headerFont;

				if(cascadeStyle != null)
					return cascadeStyle.HeaderFont;
				else
					return null;
			}
			
			set
			{
				if(headerFont == value) return;
				headerFont = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderFont()
		{
			return headerFont != null;
		}
		private void ResetHeaderFont()
		{
			HeaderFont = null;
		}

		#endregion

		#region HeaderForeColor

		/// <summary>
		/// The color used to paint header texts.
		/// </summary>
		[Description("The color used to paint header texts.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color HeaderTextColor
		{
			get
			{
				if(!headerTextColor.Equals(Color.Empty)) return headerTextColor;

				if(cascadeStyle != null)
					return cascadeStyle.HeaderTextColor;
				else
					return Color.Empty;
			}
			
			set
			{
				if(headerTextColor.Equals(value)) return;
				headerTextColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderTextColor()
		{
			return !headerTextColor.Equals(Color.Empty);
		}
		private void ResetHeaderTextColor()
		{
			HeaderTextColor = Color.Empty;
		}

		#endregion

		#region HeaderBorders

		/// <summary>
		/// The color used to paint the top border of an element's header.
		/// </summary>
		[Description("The color used to paint the top border of an element's header.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color HeaderBorderTopColor
		{
			get
			{
				if(!headerBorderTopColor.Equals(Color.Empty)) return headerBorderTopColor;

				if(cascadeStyle != null)
					return cascadeStyle.HeaderBorderTopColor;
				else
					return Color.Empty;
			}
			
			set
			{
				if(headerBorderTopColor.Equals(value)) return;
				headerBorderTopColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderBorderTopColor()
		{
			return !headerBorderTopColor.Equals(Color.Empty);
		}
		private void ResetHeaderBorderTopColor()
		{
			HeaderBorderTopColor = Color.Empty;
		}

		/// <summary>
		/// The width of the top header border (in pixels).
		/// </summary>
		[Description("The width of the top header border (in pixels).")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int HeaderBorderTopWidth
		{
			get
			{
				if(headerBorderTopWidth > -1) return headerBorderTopWidth;

				if(cascadeStyle != null)
					return cascadeStyle.HeaderBorderTopWidth;
				else
					return -1;
			}
				
			set
			{
				if ( value != -1 )
					if(value < 0) ScheduleHelpers.ThrowArgumentOutOfRange( "value", MessageFormatter.Format( "ArgInvalidBorderSizeExt", new object[] { value, StringResources.GetString( 69 ), 0 } ) );
				if(headerBorderTopWidth == value) return;
				headerBorderTopWidth = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderBorderTopWidth()
		{
			return ( headerBorderTopWidth != -1 );
		}
		private void ResetHeaderBorderTopWidth()
		{
			HeaderBorderTopWidth = -1;
		}

		/// <summary>
		/// The color used to paint the left border of an element's header.
		/// </summary>
		[Description("The color used to paint the left border of an element's header.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color HeaderBorderLeftColor
		{
			get
			{
				if(!headerBorderLeftColor.Equals(Color.Empty)) return headerBorderLeftColor;

				if(cascadeStyle != null)
					return cascadeStyle.HeaderBorderLeftColor;
				else
					return Color.Empty;
			}
			
			set
			{
				if(headerBorderLeftColor.Equals(value)) return;
				headerBorderLeftColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderBorderLeftColor()
		{
			return !headerBorderLeftColor.Equals(Color.Empty);
		}
		private void ResetHeaderBorderLeftColor()
		{
			HeaderBorderLeftColor = Color.Empty;
		}

		/// <summary>
		/// The width of the left header border (in pixels).
		/// </summary>
		[Description("The width of the left header border (in pixels).")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int HeaderBorderLeftWidth
		{
			get
			{
				if(headerBorderLeftWidth > -1) return headerBorderLeftWidth;

				if(cascadeStyle != null)
					return cascadeStyle.HeaderBorderLeftWidth;
				else
					return -1;
			}
				
			set
			{
				if ( value != -1 )
					if(value < 0) ScheduleHelpers.ThrowArgumentOutOfRange( "value", MessageFormatter.Format( "ArgInvalidBorderSizeExt", new object[] { value, StringResources.GetString( 833 ), 0 } ) );
				if(headerBorderLeftWidth == value) return;
				headerBorderLeftWidth = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderBorderLeftWidth()
		{
			return ( headerBorderLeftWidth != -1 );
		}
		private void ResetHeaderBorderLeftWidth()
		{
			HeaderBorderLeftWidth = -1;
		}

		/// <summary>
		/// The color used to paint the bottom border of an element's header.
		/// </summary>
		[Description("The color used to paint the bottom border of an element's header.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color HeaderBorderBottomColor
		{
			get
			{
				if(!headerBorderBottomColor.Equals(Color.Empty)) return headerBorderBottomColor;

				if(cascadeStyle != null)
					return cascadeStyle.HeaderBorderBottomColor;
				else
					return Color.Empty;
			}
			
			set
			{
				if(headerBorderBottomColor.Equals(value)) return;
				headerBorderBottomColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderBorderBottomColor()
		{
			return !headerBorderBottomColor.Equals(Color.Empty);
		}
		private void ResetHeaderBorderBottomColor()
		{
			HeaderBorderBottomColor = Color.Empty;
		}

		/// <summary>
		/// The width of the bottom header border (in pixels).
		/// </summary>
		[Description("The width of the bottom header border (in pixels).")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int HeaderBorderBottomWidth
		{
			get
			{
				if(headerBorderBottomWidth > -1) return headerBorderBottomWidth;

				if(cascadeStyle != null)
					return cascadeStyle.HeaderBorderBottomWidth;
				else
					return -1;
			}
				
			set
			{
				if ( value != -1 )
					if(value < 0) ScheduleHelpers.ThrowArgumentOutOfRange( "value", MessageFormatter.Format( "ArgInvalidLineWidthExt", new object[] { value, StringResources.GetString( 15608 ), 0 } ) );
				if(headerBorderBottomWidth == value) return;
				headerBorderBottomWidth = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderBorderBottomWidth()
		{
			return ( headerBorderBottomWidth != -1 );
		}
		private void ResetHeaderBorderBottomWidth()
		{
			HeaderBorderBottomWidth = -1;
		}

		/// <summary>
		/// The color used to paint the right border of an element's header.
		/// </summary>
		[Description("The color used to paint the right border of an element's header.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Color HeaderBorderRightColor
		{
			get
			{
				if(!headerBorderRightColor.Equals(Color.Empty)) return headerBorderRightColor;

				if(cascadeStyle != null)
					return cascadeStyle.HeaderBorderRightColor;
				else
					return Color.Empty;
			}
			
			set
			{
				if(headerBorderRightColor.Equals(value)) return;
				headerBorderRightColor = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderBorderRightColor()
		{
			return !headerBorderRightColor.Equals(Color.Empty);
		}
		private void ResetHeaderBorderRightColor()
		{
			HeaderBorderRightColor = Color.Empty;
		}

		/// <summary>
		/// The width of the right header border (in pixels).
		/// </summary>
		[Description("The width of the right header border (in pixels).")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int HeaderBorderRightWidth
		{
			get
			{
				if(headerBorderRightWidth > -1) return headerBorderRightWidth;

				if(cascadeStyle != null)
					return cascadeStyle.HeaderBorderRightWidth;
				else
					return -1;
			}
				
			set
			{
				if ( value != -1 )
					if(value < 0) ScheduleHelpers.ThrowArgumentOutOfRange( "value", MessageFormatter.Format( "ArgInvalidLineWidthExt", new object[] { value, StringResources.GetString( 15383 ), 0 } ) );
				if(headerBorderRightWidth == value) return;
				headerBorderRightWidth = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderBorderRightWidth()
		{
			return ( headerBorderRightWidth != -1 );
		}
		private void ResetHeaderBorderRightWidth()
		{
			HeaderBorderRightWidth = -1;
		}

		#endregion

		#region HeaderTextAlignment

		/// <summary>
		/// The alignment of the header texts.
		/// </summary>
		[Description("The alignment of the header texts.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public TextAlignment HeaderTextAlignment
		{
			get
			{
				// Unlike ImageAlignment, the fallback at the end of the chain stays Unspecified,
				// so callers must handle that value.
				if(headerTextAlignment != TextAlignment.Unspecified) return headerTextAlignment;

				if(cascadeStyle != null)
					return cascadeStyle.HeaderTextAlignment;
				else
					return TextAlignment.Unspecified;
			}
			
			set
			{
				if(headerTextAlignment == value) return;
				headerTextAlignment = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderTextAlignment()
		{
			return headerTextAlignment != TextAlignment.Unspecified;
		}
		private void ResetHeaderTextAlignment()
		{
			HeaderTextAlignment = TextAlignment.Unspecified;
		}

		#endregion

		#region TextAlignment

		/// <summary>
		/// The alignment of the text contents.
		/// </summary>
		[Description("The alignment of the text contents.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public TextAlignment TextAlignment
		{
			get
			{
				if(textAlignment != TextAlignment.Unspecified) return textAlignment;

				if(cascadeStyle != null)
					return cascadeStyle.TextAlignment;
				else
					return TextAlignment.Unspecified;
			}
			
			set
			{
				if(textAlignment == value) return;
				textAlignment = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeTextAlignment()
		{
			return textAlignment != TextAlignment.Unspecified;
		}
		private void ResetTextAlignment()
		{
			TextAlignment = TextAlignment.Unspecified;
		}

		#endregion

		#region HeaderTextMargin

		/// <summary>
		/// Left header text margin.
		/// </summary>
		[Description("Left header text margin.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int HeaderTextLeftMargin
		{
			get
			{
				if( headerTextLeftMargin != -1 )
					return headerTextLeftMargin;

				if( cascadeStyle != null )
					return cascadeStyle.HeaderTextLeftMargin;
				else
					return 0;
			}

			set
			{
				if( headerTextLeftMargin == value ) return;
				headerTextLeftMargin = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderTextLeftMargin()
		{
			return ( headerTextLeftMargin != -1 );
		}
		private void ResetHeaderTextLeftMargin()
		{
			HeaderTextLeftMargin = -1;
		}
		/// <summary>
		/// Top header text margin.
		/// </summary>
		[Description("Top header text margin.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int HeaderTextTopMargin
		{
			get
			{
				if( headerTextTopMargin != -1 )
					return headerTextTopMargin;

				if( cascadeStyle != null )
					return cascadeStyle.HeaderTextTopMargin;
				else
					return 0;
			}

			set
			{
				if( headerTextTopMargin == value ) return;
				headerTextTopMargin = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderTextTopMargin()
		{
			return ( headerTextTopMargin != -1 );
		}
		private void ResetHeaderTextTopMargin()
		{
			HeaderTextTopMargin = -1;
		}
		/// <summary>
		/// Right header text margin.
		/// </summary>
		[Description("Right header text margin.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int HeaderTextRightMargin
		{
			get
			{
				if( headerTextRightMargin != -1 )
					return headerTextRightMargin;

				if( cascadeStyle != null )
					return cascadeStyle.HeaderTextRightMargin;
				else
					return 0;
			}

			set
			{
				if( headerTextRightMargin == value ) return;
				headerTextRightMargin = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderTextRightMargin()
		{
			return ( headerTextRightMargin != -1 );
		}
		private void ResetHeaderTextRightMargin()
		{
			HeaderTextRightMargin = -1;
		}
		/// <summary>
		/// Bottom header text margin.
		/// </summary>
		[Description("Bottom header text margin.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int HeaderTextBottomMargin
		{
			get
			{
				if( headerTextBottomMargin != -1 )
					return headerTextBottomMargin;

				if( cascadeStyle != null )
					return cascadeStyle.HeaderTextBottomMargin;
				else
					return 0;
			}

			set
			{
				if( headerTextBottomMargin == value ) return;
				headerTextBottomMargin = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderTextBottomMargin()
		{
			return ( headerTextBottomMargin != -1 );
		}
		private void ResetHeaderTextBottomMargin()
		{
			HeaderTextBottomMargin = -1;
		}

		#endregion

		#region HeaderBrush

		/// <summary>
		/// The brush used to fill headers interior.
		/// </summary>
		[Description("The brush used to fill headers interior.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public Brush HeaderBrush
		{
			get
			{
				if( headerBrush != null ) return headerBrush;

				if( cascadeStyle != null )
					return cascadeStyle.HeaderBrush;
				else
					return null;
			}
			
			set
			{
				if( headerBrush == value ) return;
				headerBrush = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeHeaderBrush()
		{
			return headerBrush != null;
		}
		private void ResetHeaderBrush()
		{
			HeaderBrush = null;
		}

		#endregion

		#region Image

		/// <summary>
		/// The associated image.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Image Image
		{
			// Hidden from the property grid and from generated designer code. The image still
			// travels inside the definition string through Convert.FromImage.
			get
			{
				if(image != null) return image;

				if(cascadeStyle != null)
					return cascadeStyle.Image;
				else
					return null;
			}
			
			set
			{
				if(image == value) return;
				image = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeImage()
		{
			return image != null;
		}
		private void ResetImage()
		{
			Image = null;
		}

		#endregion

		#region ImageIndex

		/// <summary>
		/// The index of the associated image.
		/// </summary>
		[Description("The index of the associated image.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int ImageIndex
		{
			get
			{
				// Example: with a parent index of 3, a child set to -2 gives 3 and a child set to
				// -1 gives -1. The end of the chain returns -1.
				if(imageIndex > -2) return imageIndex;

				if(cascadeStyle != null)
					return cascadeStyle.ImageIndex;
				else
					return -1;
			}
			
			set
			{
				if(imageIndex == value) return;
				imageIndex = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeImageIndex()
		{
			return ( imageIndex != -2 );
		}
		private void ResetImageIndex()
		{
			// -2, not -1, returns this property to inheritance.
			ImageIndex = -2;
		}

		#endregion

		#region ImageTransparency

		/// <summary>
		/// The transparency value of the associated image.
		/// </summary>
		[Description("The transparency value of the associated image.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public int ImageTransparency
		{
			get
			{
				// Own values run from 0 to 255. -1 comes back when no style in the chain sets a
				// transparency.
				if(imageTransparency > -1) return imageTransparency;

				if(cascadeStyle != null)
					return cascadeStyle.ImageTransparency;
				else
					return -1;
			}
				
			set
			{
				// Accepts -1 (unset) or 0 to 255 inclusive. Anything else throws before the field
				// changes.
				if ( value != -1 )
					if(value < 0 || value > 255) ScheduleHelpers.ThrowArgumentOutOfRange( "value", MessageFormatter.Format( "ArgInvalidImageTransparencyExt", new object[] { value, StringResources.GetString( 16327 ), 0, 255 } ) );
				if(imageTransparency == value) return;

				imageTransparency = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeImageTransparency()
		{
			return ( imageTransparency != -1 );
		}
		private void ResetImageTransparency()
		{
			ImageTransparency = -1;
		}

		#endregion

		#region ImageAlignment

		/// <summary>
		/// The alignment of the image.
		/// </summary>
		[Description("The alignment of the image.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public ImageAlignment ImageAlignment
		{
			get
			{
				// An alignment left unspecified along the whole chain resolves to None.
				if(imageAlignment != ImageAlignment.Unspecified) return imageAlignment;

				if(cascadeStyle != null)
					return cascadeStyle.ImageAlignment;
				else
					return ImageAlignment.None;
			}
			
			set
			{
				if(imageAlignment == value) return;
				imageAlignment = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeImageAlignment()
		{
			return imageAlignment != ImageAlignment.Unspecified;
		}
		private void ResetImageAlignment()
		{
			ImageAlignment = ImageAlignment.Unspecified;
		}

		#endregion

		#region Opacity

		/// <summary>
		/// The opacity of items associated with this style.
		/// </summary>
		[Description("The opacity of items associated with this style.")]
		[RefreshProperties( RefreshProperties.Repaint )]
		public float? Opacity
		{
			get
			{
				// Null means inherit. The result is null only when no style in the chain sets an
				// opacity.
				if ( opacity != null )
					return opacity;

				if( cascadeStyle != null )
					return cascadeStyle.Opacity;
				
				return null;
			}
				
			set
			{
				// Accepts null or a value from 0 to 1 inclusive. Values outside that range throw
				// before the field changes.
				if ( value.HasValue )
					if ( value.Value < 0 || value.Value > 1 ) 
						ScheduleHelpers.ThrowArgumentOutOfRange( "value", MessageFormatter.Format( "ArgInvalidOpacityValueExt", new object[] { value, StringResources.GetString( 16257 ), 0, 1 } ) );
				
				// Nullable comparison: null equals null, so clearing an already clear value raises
				// nothing.
				if ( opacity == value ) 
					return;

				opacity = value;
				OnChanged( EventArgs.Empty );
			}
		}
		private bool ShouldSerializeOpacity()
		{
			return opacity != null;
		}
		private void ResetOpacity()
		{
			// Writes the field directly, so unlike the other Reset methods no Changed event is
			// raised.
			opacity = null;
		}

		#endregion

		#region Definition

		/// <summary>
		/// The string representation of the style.
		/// </summary>
		[Description("The string representation of the style.")]
		public string Definition
		{
			get
			{
				// Rebuilt on every read. The text can be stored and turned back into a style
				// through FromDefinition.
				return this.SerializeDefinition();
			}
		}
		private bool ShouldSerializeDefinition()
		{
			// Always false, so designers never generate code for this read-only text.
			return false;
		}

		#endregion
	}
}
