/*
 * Converts Shape enum values to and from display strings through one static table shared by every
 * instance of ShapeConverter. The first constructor call for the Shape type fills the table, and
 * the later conversions read it. ConvertTo looks a value up by key, while ConvertFrom searches the
 * table's values for the given string.
 */
using A;
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;

namespace IxvoTran.Charting
{
	public class ShapeConverter : EnumConverter 
	{
		private readonly System.Type enumType;

		public ShapeConverter( System.Type enumType ) : base( enumType ) 
		{
			this.enumType = enumType;

			if( enumType != typeof( Shape ) )
				return;

			// Filling only while the table is empty stops later instances from adding keys again,
			// which Hashtable.Add would reject with an exception.
			if( shapes.Count == 0 )
			{
				shapes.Add( Shape.Circle, XD.B(2228) );
				shapes.Add( Shape.Rhombus, XD.B(2241) );
				shapes.Add( Shape.Square, XD.B(2256) );
				shapes.Add( Shape.Triangle, XD.B(2269) );
			}
		}

		private static readonly Hashtable shapes = new Hashtable();

		public override bool CanConvertTo( ITypeDescriptorContext context, System.Type destinationType )
		{
			if( destinationType == typeof( String ) )
			{
				return true;
			}

			return base.CanConvertTo( context, destinationType );
		}


		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType )
		{
			if( destinationType == typeof( String ) )
			{
				// A Shape value with no entry in the table yields null.
				if( value is Shape )
					return shapes[ value ];
			}

			return base.ConvertTo( context, culture, value, destinationType );
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context,System.Type sourceType)
		{
			if( sourceType == typeof( String ) )
				return true;

			return base.CanConvertFrom(context,sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture,object value)
		{
			if( value is string )
			{
				object shaype = null;
				// An unmatched string returns null and never reaches the base parser.
				foreach( object item in shapes.Keys )
				{
					if( value.Equals( shapes[ item ] ) )
					{
						shaype = item;
						break;
					}
				}

				return shaype;
			}

			return base.ConvertFrom(context,culture,value);
		}
	}
}
