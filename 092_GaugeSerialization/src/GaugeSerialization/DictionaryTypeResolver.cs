using System;
using System.Collections.Generic;
using System.Web;

namespace GaugeSerialization
{
    /// <summary>
    /// A type resolver that resolves every type id to a
    /// string-keyed dictionary.
    /// </summary>
    internal class DictionaryTypeResolver : System.Web.Script.Serialization.SimpleTypeResolver
    {
        /// <summary>
        /// Initalizes a new instance of the DictionaryTypeResolver class.
        /// </summary>
        public DictionaryTypeResolver()
            : base()
        {
        }

        /// <summary>
        /// Overrides the default ResolveType method.
        /// </summary>
        /// <param name="id">The id that represents the type to resolve.</param>
        /// <returns>The resolved type.</returns>
        public override Type ResolveType(string id)
        {
            // Every type id, whatever it names, resolves to a string-keyed dictionary. Objects in
            // the JSON that carry a type id are therefore read as dictionaries instead of the
            // named type.
            return typeof(System.Collections.Generic.Dictionary<string, object>);
        }

        /// <summary>
        /// Overrides the default ResolveTypeId method.
        /// </summary>
        /// <param name="type">The type to resolve.</param>
        /// <returns>The resolved type Id.</returns>
        public override string ResolveTypeId(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // When serializing, the full type name is written as the type id.
            return type.FullName;

        }

        
    }
}
