/*
 * Represents a numeric amount tagged with a GraphicsUnit, and converts it to and from text such as
 * a number followed by a unit suffix. Parsing and formatting share one suffix table indexed by the
 * unit's Id, so a Measure can be written out and read back. Equality, hashing and the == and !=
 * operators all compare the unit and the exact amount together. The attached MeasureConverter lets
 * type-descriptor based code move between strings and Measure values through the same parse and
 * format paths.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using IxvoTran.Diagramming.Wpf;

[System.ComponentModel.TypeConverter( typeof( MeasureConverter ) )]
internal class Measure : IEquatable<Measure>
{
	public Measure( double amount ) : this( amount, GraphicsUnit.Pixel ) { }

	/// <summary>
	/// Only this constructor rejects a null unit; Format and GetHashCode read _unit's members.
	/// </summary>
	public Measure( double amount, GraphicsUnit unit )
	{ 
		if( unit is null )
			throw new ArgumentNullException( StringResources.GetString( 36358 ) );

		_amount = amount;
		_unit = unit;
	}

	public Measure( string text ) : this( text, null ) { }

	/// <summary>
	/// Text is trimmed, and the first non-empty table suffix it ends with (ignoring case) is cut
	/// off and turned into a unit through GraphicsUnit.FromId, with Pixel as the fallback. Text
	/// without a suffix is read as Pixel; a null provider means invariant culture.
	/// </summary>
	public Measure( string text, IFormatProvider provider )
	{
		if( provider is null )
			provider = CultureInfo.InvariantCulture;
		text = text.Trim();
		GraphicsUnit unit = GraphicsUnit.Pixel;
		// Suffixes are tried in index order and the loop stops at the first match, so an earlier
		// entry wins over a later one it ends with.
		for( int a = 0; a < _abbreviations.Length; a++ )
		{
			string abbr = _abbreviations[ a ];
			if( string.IsNullOrEmpty( abbr ) == false && text.EndsWith( abbr, StringComparison.InvariantCultureIgnoreCase ) )
			{
				text = text.Substring( 0, text.Length - abbr.Length ).Trim();
				unit = GraphicsUnit.FromId( a, unit );
				break;
			}
		}

		// NumberStyles.Any accepts signs, thousands separators, currency symbols and exponents;
		// unparsable text throws ArithmeticException.
		if( double.TryParse( text, NumberStyles.Any, provider, out _amount ) == false )
			throw new ArithmeticException( StringResources.GetString( 36377 ) );

		_unit = unit;
	}

	public override string ToString()
	{
		return Format( (IFormatProvider)null );
	}

	public string Format( IFormatProvider provider )
	{
		if( provider is null )
			provider = CultureInfo.InvariantCulture;

		// An Id of -1 gives no suffix; any other Id indexes the table directly.
		return string.Format( provider, StringResources.GetString( 36556 ), _amount, _unit.Id == -1 ? "" : _abbreviations[ _unit.Id ] );
	}

	public override bool Equals( object obj )
	{
		if( obj is Measure cm == false )
			return false;

		return Equals( cm );
	}

	public bool Equals( Measure other )
	{
		if( other is null )
			return false;

		return _unit == other._unit && _amount == other._amount;
	}

	/// <summary>
	/// The `is null` test avoids the overloaded ==, which calls this method. Two nulls count as
	/// equal.
	/// </summary>
	static internal bool AreEqual( Measure left, Measure right )
	{
		if( left is null )
			return right is null;

		return left.Equals( right );
	}

	public override int GetHashCode()
	{
		// Unit Id and name hash go to the high bits and the amount's hash is XORed in.
		return ( _unit.Id ^ _unit.Name.GetHashCode() ) << 16 ^ _amount.GetHashCode();
	}

	public static implicit operator Measure( double value )
	{
		return new Measure( value );
	}

	/// <summary>
	/// Uses the invariant culture and throws on text that does not parse.
	/// </summary>
	public static implicit operator Measure( string value )
	{
		return new Measure( value );
	}

	public static bool operator ==( Measure left, Measure right )
	{
		return AreEqual( left, right );
	}

	public static bool operator !=( Measure left, Measure right )
	{
		return !AreEqual( left, right );
	}

	/// <summary>
	/// Adds a raw number in the measure's own unit; the unit is kept.
	/// </summary>
	public static Measure operator +( Measure measure, double value )
	{
		return new Measure( measure._amount + value, measure._unit );
	}

	public static Measure operator -( Measure measure, double value )
	{
		return new Measure( measure._amount - value, measure._unit );
	}

	/// <summary>
	/// The amount is converted by the current unit's Convert, and the result is tagged with the
	/// target unit.
	/// </summary>
	public Measure ConvertTo( GraphicsUnit unit, object context )
	{
		return new Measure( _unit.Convert( _amount, unit ), unit );
	}

	public GraphicsUnit Unit => _unit;

	public double Amount => _amount;

	GraphicsUnit _unit;
	double _amount;
	/// <summary>
	/// Position in this array is the unit Id; empty entries are skipped when parsing and yield no
	/// suffix.
	/// </summary>
	static readonly string[] _abbreviations = {
		"",
		"",
		StringResources.GetString( 36546 ),
		StringResources.GetString( 36573 ),
		StringResources.GetString( 36568 ),
		"",
		StringResources.GetString( 36571 ),
		StringResources.GetString( 36566 ),
		"",
		StringResources.GetString( 36562 )
	};
}

/// <summary>
/// Only string conversion is added here; a null culture ends up as invariant in Measure.
/// </summary>
class MeasureConverter : System.ComponentModel.TypeConverter
{
	public override bool CanConvertFrom( System.ComponentModel.ITypeDescriptorContext context, Type sourceType )
	{
		if( sourceType == typeof( string ) )
			return true;

		return base.CanConvertFrom( context, sourceType );
	}

	public override object ConvertFrom( System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value )
	{
		if( value is string )
			return new Measure( (string)value, culture );

		return base.ConvertFrom( context, culture, value );
	}

	public override bool CanConvertTo( System.ComponentModel.ITypeDescriptorContext context, Type destinationType )
	{
		if( destinationType == typeof(string) )
			return true;

		return base.CanConvertTo( context, destinationType );
	}

	public override object ConvertTo( System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
	{
		if( destinationType == typeof( string ) )
		{
			if( value is Measure measure )
				return measure.Format( culture );
		}

		return base.ConvertTo( context, culture, value, destinationType );
	}
}
