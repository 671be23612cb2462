using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Text;
using System.Reflection;
using System.Globalization;
using A;

namespace IxvoTran.Charting.Design
{
	/// <summary>
	/// Implements a type converter that formats a string collection to and from its string representation.
	/// </summary>
	/// <remarks>
	/// Overriden methods of this class allow to convert a string collection to a string, 
	/// convert a string to string collection and gererate code for assigning an existing 
	/// string collection instance to a given object property.
	/// </remarks>
	[ EditorBrowsable( EditorBrowsableState.Never ) ]
	public class StringCollectionConverter : TypeConverter
	{
		/// <summary>
		/// Exact type equality only, so a type derived from the target does not match.
		/// </summary>
		private static bool IsType( Type t, Type target )
		{
			return t == target;
		}

		/// <summary>
		/// Determines whether this converter can convert an object in the 
		/// given source type to the native type of the converter.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext 
		/// object that provides a format context.</param>
		/// <param name="t">Represents the type you want to convert from.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override bool CanConvertFrom( ITypeDescriptorContext context, Type t )
		{
			// we use strings everywhere
			if( IsType( t, typeof(string) ) )
				return true;
			
			return base.CanConvertFrom( context, t );
		}

		/// <summary>
		/// Determines whether this converter can convert the object to the 
		/// specified type, using the specified context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext 
		/// object that provides a format context.</param>
		/// <param name="destType">Represents the type you 
		/// want to convert to, actually the StringCollection class or a string.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override bool CanConvertTo( ITypeDescriptorContext context, Type destType )
		{
			// we need instance descriptor and string representation
			if( IsType( destType, typeof( InstanceDescriptor ) ) || IsType( destType, typeof(string) ) )
				return true;
			
			return base.CanConvertTo( context, destType );
		}

		/// <summary>
		/// Converts the given object to the converter's native type.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext 
		/// object that provides a format context.</param>
		/// <param name="info">The CultureInfo to use as the current culture.</param>
		/// <param name="value">The Object to convert.</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo info, object value )
		{
			// Null and non-string values fall through to the base class, which reports them as
			// unsupported.
			string s = value as string;
			if( s != null )
				return new StringCollection( value as string );

			return base.ConvertFrom( context, info, value );
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext object that provides a format context.</param>
		/// <param name="info">A CultureInfo object. If a null reference (Nothing in Visual Basic) is 
		/// passed, the current culture is assumed.</param>
		/// <param name="value">The Object to convert.</param>
		/// <param name="destType">The Type to convert the value parameter to.</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo info, object value, Type destType )
		{
			// A value that is not an IList, including null, is passed to the base class.
			IList col = value as IList;
			if( col == null )
				return base.ConvertTo( context, info, value, destType );
			StringBuilder str = new StringBuilder();

			// every time, except for the last
			for( int i = 0; i < col.Count - 1; i++ )
			{
				// write string
				str.Append( col[ i ] );
				// and delimiter
				str.Append( XD.B(2292) );
			}

			// write the last string w/o delimiter
			if( col.Count > 0 )
				str.Append( col[ col.Count - 1 ] );

			// does needs to be converted to a string
			if (IsType( destType, typeof( string ) ) )
				return str.ToString();

			// is the converter supposed to convert the source stuff to an InstanceDescriptor?
			if( IsType( destType, typeof( InstanceDescriptor ) ) )
			{  
				// find the constructor of StringCollection that takes a string as an argument
				ConstructorInfo ctor = typeof( StringCollection ).GetConstructor( new Type[] { typeof(string) } );

				// return the constructor
				return new InstanceDescriptor( ctor, new object[] { str.ToString() }, true );
			}

			// if conversion to any other known type is required, don't do anything
			return base.ConvertTo( context, info, value, destType );
		}
	}
}
