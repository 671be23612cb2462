/*
 * Represents a named member of an object that can be read or assigned later. It is resolved
 * through reflection when a matching property exists, and through the EvaluationContext otherwise.
 * The second constructor chains a reference to an owner PropertyReference. Each read evaluates the
 * owner first and passes itself along, so the owner knows it is not the outermost link. Writes
 * resolve the owner the same way and then set the property; when the direct set throws, they retry
 * through a TypeConverter.
 */
using System.Reflection;

namespace A
{
    class PropertyReference
    {
        object obj;
        PropertyInfo info;
        bool prop;
        string name;

        IxvoTran.Scripting.EvaluationContext context;

        public PropertyReference(object obj, string name, IxvoTran.Scripting.EvaluationContext context)
        {
            this.context = context;
            this.obj = obj;
            // Instance, static, public and non-public properties are all searched. info stays null
            // when nothing matches, and reads then go to the context.
            this.info = obj.GetType().GetProperty(name,  BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            this.name = name;
        }

        public PropertyReference(PropertyReference owner, string name, IxvoTran.Scripting.EvaluationContext context)
        {
            this.context = context;
            this.obj = owner;
            this.name = name;
            this.prop = true;
        }

        object Get(PropertyReference child)
        {
            object val = GetObj();

            // EvaluateMember gets true only when this read is not being made on behalf of a
            // chained child.
            if (info != null)
                return info.GetValue(val, null);
            else
                return context.EvaluateMember(val, name, child == null);
        }

        object GetObj()
        {
            object owner = obj;

            if (prop)
            {
                owner = (obj as PropertyReference).Get(this);

                // The PropertyInfo is looked up again whenever the owner's type differs from the
                // type it was read from, so owners of another type get their own.
                if (info == null || info.ReflectedType != owner.GetType())
                    info = owner.GetType().GetProperty(name,  BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            }

            return owner;
        }

        public object Value
        {
            get { return Get(null); }
            set 
            {
                object owner = GetObj();

                // With no matching property, the assignment is dropped without an error.
                if (info == null)
                    return;

                try
                {
                    info.SetValue(owner, value, null);
                }
                catch
                {
                    System.ComponentModel.TypeConverter converter = null;

                    // Conversion is tried only for a non-null value whose type the converter
                    // accepts; otherwise the failed set is dropped.
                    converter = System.ComponentModel.TypeDescriptor.GetConverter(info.PropertyType);

                    if (converter != null)
                        if (value != null)
                            if (converter.CanConvertFrom(value.GetType()))
                                info.SetValue(owner, converter.ConvertFrom(value), null);
                }
            }
        }
    }
}
