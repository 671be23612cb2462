/*
 * Reads the public properties of a wrapped object by name through reflection. A null target or a
 * missing property gives false or null instead of throwing. EmptyMarker is a sealed class with
 * only a public constructor.
 */
namespace A
{
    class ObjectPropertyReader : YYF
    {
        public ObjectPropertyReader(object target) { this.target = target; }

        public bool HasProperty(string name)
        {
            if (target == null)
                return false;

            return target.GetType().GetProperty(name) != null;
        }

        public object GetPropertyValue(string name)
        {
            if (target == null)
                return null;

            System.Reflection.PropertyInfo property = target.GetType().GetProperty(name);
            if (property == null)
                return null;

            // Passing null as the index means only non-indexed properties can be read.
            return property.GetValue(target, null);
        }

        object target;
    }

    sealed class EmptyMarker
    {
        public EmptyMarker() { }
    }
}
