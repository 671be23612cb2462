/*
 * Gives XElement XmlNode-style extension methods that forward to LINQ to XML child and attribute
 * lookups.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Silverlight.Lanes
{
    /// <summary>
    /// Provides interop functionality that emulates some of the old .NET XmlNode functionality.
    /// </summary>
	static class Interop
	{
		public static XElement SelectSingleNode( this XElement element, string name )
		{
			return element.Element( name );
		}

		public static IEnumerable<XElement> SelectNodes( this XElement element, string name )
		{
			return element.Elements( name );
		}

		public static void SetAttribute( this XElement element, string attributeName, string value )
		{
			// A null value removes the attribute instead of storing an empty one.
			element.SetAttributeValue( attributeName, value );
		}

		public static string GetAttribute( this XElement element, string attributeName )
		{
			XAttribute attribute = element.Attribute( attributeName );
			// A missing attribute returns null rather than throwing, so callers must test for
			// null.
			string value = ( attribute == null ) ? null : attribute.Value;
			return ( value == null ) ? null : value.ToString();
		}
	}
}
