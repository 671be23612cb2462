using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

/// <summary>
/// Converts PointF values between text of the form "x&lt;sep&gt; y" and design-time code, and lets
/// a property grid edit X and Y separately by rebuilding the immutable struct.
/// </summary>
internal class PointFConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert an object of the given source type.
        /// </summary>
        /// <param name="context">Describes the context information of a type.</param>
        /// <param name="sourceType">The type to convert from.</param>
        /// <returns>
        /// <see langword='true'/> if the conversion is supported; otherwise <see langword='false'/>.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are added here; every other source type defers to the base converter.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Returns whether this converter can convert an object to the given destination
        /// type using the context.
        /// </summary>
        /// <param name="context">Describes the context information of a type.</param>
        /// <param name="destinationType">Destination type to convert to.</param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // String output needs no entry of its own because the base converter already reports
            // support for string.
            return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given string to an object using the specified context and culture information.
        /// </summary>
        /// <param name="context">Describes the context information of a type.</param>
        /// <param name="culture">The culture into which  will be converted.</param>
        /// <param name="value">The object to convert.</param>
        /// <returns></returns>
        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object? value)
        {
            string? stringValue = value as string;
            if (stringValue == null)
            {
                // Non-string input goes to the base, which throws NotSupportedException for
                // anything it cannot handle.
                return base.ConvertFrom(context, culture, value);
            }

            string? text = stringValue.Trim();
            if (text.Length == 0)
            {
                // Blank or whitespace-only text yields null rather than a point, so callers must
                // accept a null result.
                return null;
            }

            if (culture == null)
            {
                culture = CultureInfo.CurrentCulture;
            }

            // The culture's list separator splits the text, so text written under one culture may
            // not parse under another whose separator differs.
            char sep = culture.TextInfo.ListSeparator[0];
            string?[] parts = text.Split(sep);
            float[]? values = new float[parts.Length];
            TypeConverter? converter = TypeDescriptor.GetConverter(typeof(float));
            for (int i = 0; i < values.Length; i++)
            {
                // Each part is parsed before the count is checked, so a bad number raises a parse
                // error even when the count is also wrong.
                values[i] = (float)converter.ConvertFromString(context, culture, parts[i]);
            }

            // Exactly two values are required; "1;2;3" or a single value throws ArgumentException.
            if (values.Length != 2)
            {
                throw new ArgumentException();
            }

            return new PointF(values[0], values[1]);
        }

        /// <summary>
        /// Converts the given object to another type.  The most common types to convert
        /// are to and from a string object.  The default implementation will make a call
        /// to ToString on the object if the object is valid and if the destination
        /// type is string.  If this cannot convert to the desitnation type, this will
        /// throw a NotSupportedException.
        /// </summary>
        /// <param name="context">Describes the context information of a type.</param>
        /// <param name="culture">Specifies information about the culture that is used when performing the conversion.</param>
        /// <param name="value">The System.Object to convert. </param>
        /// <param name="destinationType">The System.Type to convert the value parameter to. </param>
        /// <returns></returns>
        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, System.Type destinationType)
        {
            if (destinationType == null)
            {
                throw new System.ArgumentNullException(StringTable.Get(7504));
            }

            if (value is PointF)
            {
                if (destinationType == typeof(string))
                {
                    PointF point = (PointF)value;
                    if (culture == null)
                    {
                        culture = CultureInfo.CurrentCulture;
                    }

                    // The separator used for joining is the list separator plus an extra appended
                    // string, which the split in ConvertFrom tolerates because each part is parsed
                    // as a float.
                    string? text = culture.TextInfo.ListSeparator + StringTable.Get(7839);
                    TypeConverter? converter = TypeDescriptor.GetConverter(typeof(float));
                    string?[] parts = new string[2];
                    int index = 0;
                    parts[index++] = converter.ConvertToString(context, culture, point.X);
                    parts[index++] = converter.ConvertToString(context, culture, point.Y);
                    return string.Join(text, parts);
                }

                if (destinationType == typeof(InstanceDescriptor))
                {
                    PointF point = (PointF)value;
                    ConstructorInfo? ctor = typeof(PointF).GetConstructor(new Type[] { typeof(float), typeof(float) });
                    // If no (float, float) constructor is found, control falls through to the base
                    // converter.
                    if (ctor != null)
                    {
                        return new InstanceDescriptor(ctor, new object[] { point.X, point.Y });
                    }
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Creates an instance of this type given a set of property values
        /// for the object.  This is useful for objects that are immutable, but still
        /// want to provide changable properties.
        /// </summary>
        /// <param name="context">Describes the context information of a type.</param>
        /// <param name="propertyValues">A dictionary of new property values.</param>
        /// <returns>The newly created object.</returns>
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            if (propertyValues == null)
            {
                throw new ArgumentNullException(StringTable.Get(7881));
            }

            object? x = propertyValues[StringTable.Get(6199)];
            object? y = propertyValues[StringTable.Get(6201)];
            // Both values must already be boxed floats; an int or double from the grid throws
            // instead of being converted.
            if (x == null || y == null || !(x is float) || !(y is float))
            {
                throw new ArgumentException();
            }

            return new PointF((float)x, (float)y);
        }

        /// <summary>
        /// Determines if changing a value on this object should require a call to CreateInstance to create
        /// a new value.
        /// </summary>
        /// <param name="context">Describes the context information of a type.</param>
        /// <returns></returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext? context) => true;

        /// <summary>
        /// Retrieves the set of properties for this type.
        /// </summary>
        /// <param name="context">Describes the context information of a type.</param>
        /// <param name="value">The value of the object to get the properties for.</param>
        /// <param name="attributes">An array of MemberAttribute objects that describes what properties to return.</param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext? context, object? value, Attribute[]? attributes)
        {
            // Sorting by name fixes the order in which the two properties are shown.
            return TypeDescriptor.GetProperties(typeof(PointF), attributes).Sort(new string[] { StringTable.Get(6149), StringTable.Get(6260) });
        }

        /// <summary>
        /// Determines if this object supports properties.
        /// </summary>
        /// <param name="context">Describes the context information of a type.</param>
        /// <returns></returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext? context) => true;
    }
