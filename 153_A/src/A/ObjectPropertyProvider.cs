/*
 * Answers property lookups on a wrapped object by reflection. V reports whether a public instance
 * property with the given name exists, and U reads that property's value; a null source gives
 * false or null.
 */
using System;
using System.Reflection;
using IxvoTran.Reporting.Wpf;

namespace A
{
    internal class ObjectPropertyProvider : GWY
    {
        private object source;

        public ObjectPropertyProvider(object source)
        {
            this.source = source;
        }

        #region GWY Members

        public bool V(string propertyName)
        {
            if (source == null)
                return false;
            // Type.GetProperty(string) throws AmbiguousMatchException when more than one property
            // has that name, as with overloaded indexers.
            return source.GetType().GetProperty(propertyName) != null;
        }

        public object U(string propertyName)
        {
            if (source == null)
                return null;
            Type type = source.GetType();

            PropertyInfo property = type.GetProperty(propertyName);
            if (property == null)
                return null;

            // A missing property gives null, the same as a property whose value is null, so U
            // alone cannot tell the two apart.
            return property.GetValue(source, null);
        }

        #endregion
    }
}
