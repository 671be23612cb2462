/*
 * Lets JavaScriptSerializer convert Style, HeaderStyle and ItemStyle objects to and from
 * dictionaries, leaving the mapping of properties to the style object's own GetProperties and
 * SetProperties.
 */
namespace Converters
{
	using System;
	using System.Collections.Generic;
    using IxvoTran.Scheduling;
    using System.Web.Script.Serialization;

	class StyleConverter2 : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get 
            {
                return new List<Type>{ typeof( Style ), typeof( HeaderStyle ), typeof( ItemStyle ) };
            }
        }


        public override object Deserialize( IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer )
        {
            // Deserialization produces an instance of the requested type (Style, HeaderStyle or
            // ItemStyle).
            Style style = ( Style )Activator.CreateInstance( type );
            // SetProperties fills the new instance from the JSON dictionary; the cast above throws
            // if the requested type does not derive from Style.
            style.SetProperties( dictionary );
            return style;
        }


        public override IDictionary<string, object> Serialize( object obj, JavaScriptSerializer serializer )
        {
            Style style = obj as Style;
            return style.GetProperties();
        }
    }
}
