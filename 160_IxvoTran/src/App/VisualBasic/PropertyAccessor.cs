using System;
using System.Reflection;
using System.ComponentModel;
using IxvoTran.Scripting;

namespace App.VisualBasic
{
    class PropertyAccessor
    {
        const BindingFlags bindFlags =
            BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        object targetObject;
        PropertyInfo propertyInfo;
        bool nested;
        string memberName;
        EvaluationContext ctx;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAccessor"/> class.
        /// </summary>
        /// <param name="target">The object whose property will be accessed.</param>
        /// <param name="propertyName">The name of the property to access.</param>
        /// <param name="context">The <see cref="EvaluationContext">evaluation context</see> that will be used to access the property.</param>
        public PropertyAccessor(
            object target,
            string  propertyName,
            EvaluationContext context)
        {
            ctx = context;
            targetObject = target;
            // May be null when the type has no such property; reads then fall back to
            // EvaluateMember, but the setter needs a non-null PropertyInfo.
            propertyInfo = target.GetType().GetProperty(propertyName, bindFlags);
            memberName = propertyName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAccessor"/> class.
        /// </summary>
        /// <param name="info">An object that represents the object, whose property will be accessed.</param>
        /// <param name="propertyName">The name of the property to access.</param>
        /// <param name="context">The <see cref="EvaluationContext">evaluation context</see> that will be used to access the property.</param>
        public PropertyAccessor(
            PropertyAccessor info,
            string propertyName,
            EvaluationContext context)
        {
            ctx = context;
            targetObject = info;
            memberName = propertyName;
            // A nested accessor resolves its target lazily through the parent on every access, so
            // chains like a.b.c see current values.
            nested = true;
        }

        private object DelegateValue(PropertyAccessor child)
        {
            object value = this.TargetObject;
            if (propertyInfo != null)
                return propertyInfo.GetValue(value, null);
            else
                return ctx.EvaluateMember(value, memberName, child == null);
        }

        private object TargetObject
        {
            get
            {
                object result = targetObject;
                if (nested)
                {
                    // Passes this accessor as the child so the parent knows it is an intermediate
                    // step of the chain.
                    result = (targetObject as PropertyAccessor).DelegateValue(this);

                    // Property lookup is deferred until the parent's value, and so its runtime
                    // type, is known, and is then cached for later calls.
                    if (propertyInfo == null)
                        propertyInfo = result.GetType().GetProperty(memberName, bindFlags);
                }

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the associated property's value.
        /// </summary>
        public object Value
        {
            get 
            { 
                return DelegateValue(null); 
            }
            set
            {
                object target = TargetObject;

                if (propertyInfo == null)
                    throw new MissingMemberException(target.GetType().FullName, memberName);

                try
                {
                    // Any failure here, including a type mismatch, falls through to the converter
                    // path below.
                    propertyInfo.SetValue(target, value, null);
                }
                catch // cannot set directly
                {
                    TypeConverter converter = null;
                    object[] converterAttrs = propertyInfo.PropertyType.
                        GetCustomAttributes(typeof(TypeConverterAttribute), true);

                    if (converterAttrs != null && converterAttrs.Length > 0)
                    {
                        // Only the first converter attribute is used, and its type is resolved
                        // from the stored type name.
                        Type converterType = Type.GetType((converterAttrs[0] as TypeConverterAttribute).ConverterTypeName);
                        converter = Activator.CreateInstance(converterType) as TypeConverter;
                    }

                    // Null values and values the converter cannot take are dropped silently,
                    // leaving the property unchanged.
                    if (converter != null && value != null)
                    {
                        if (converter.CanConvertFrom(value.GetType()))
                        {
                            propertyInfo.SetValue(target, converter.ConvertFrom(value), null);
                        }
                    }
                }
            }
        }
    }
}
