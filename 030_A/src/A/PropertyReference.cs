/*
 * Reads and writes a property on a target object. The target may itself be another
 * PropertyReference, which forms a chain such as a.b.c that is resolved from the root outward on
 * every access. Reflection finds the property whether it is public or not, instance or static.
 * When no such property exists, reads fall back to the EvaluationContext's member evaluation. Each
 * link caches its PropertyInfo.
 */
namespace A {
    using System.ComponentModel;
    using System.Reflection;
    using IxvoTran.Scripting;

    internal class PropertyReference
    {
        public PropertyReference(object target, string propertyName, EvaluationContext context)
        {
            this.context = context;
            this.target = target;
            property = target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            this.propertyName = propertyName;
        }

        /// <summary>
        /// A chained link leaves property null until the first ResolveTarget, because the owner's
        /// value, and so its type, is not known yet.
        /// </summary>
        public PropertyReference(PropertyReference owner, string propertyName, EvaluationContext context)
        {
            this.context = context;
            target = owner;
            this.propertyName = propertyName;
            chained = true;
        }

        private object GetValue(PropertyReference requester)
        {
            var obj = ResolveTarget();
            if (property != null) {
                return property.GetValue(obj, null);
            }
            // The third argument is true only for the outermost read through Value; it is false
            // when a later link in the chain is asking.
            return context.EvaluateMember(obj, propertyName, requester == null);
        }

        private object ResolveTarget()
        {
            var obj = target;
            if (chained) {
                obj = (target as PropertyReference).GetValue(this);
                // The property is cached and looked up again when the resolved object's type
                // differs from the type it was read from.
                if (property == null || (obj != null && property.ReflectedType != obj.GetType())) {
                    property = obj.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                }
            }
            return obj;
        }

        public object Value
        {
            get => GetValue(null);
            set {
                var obj = ResolveTarget();
                if (property == null) {
                    throw new System.MissingMemberException(obj.GetType().FullName, propertyName);
                }
                try {
                    property.SetValue(obj, value, null);
                } catch {
                    // This runs when direct assignment throws: the value goes through the property
                    // type's TypeConverter. A null value, or one whose type the converter cannot
                    // take, leaves the property unchanged.
                    TypeConverter typeConverter = TypeDescriptor.GetConverter(property.PropertyType);
                    if (typeConverter != null) {
                        if (value != null) {
                            if (typeConverter.CanConvertFrom(value.GetType())) {
                                property.SetValue(obj, typeConverter.ConvertFrom(value), null);
                            }
                        }
                    }
                }
            }
        }

        private object target;

        private PropertyInfo property;

        private bool chained;

        private string propertyName;

        private EvaluationContext context;
    }
}
