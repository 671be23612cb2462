using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace IxvoTran.DataViews.Wpf
{
    /// <summary>
    /// Simplified XML reader/writer.
    /// </summary>
    public class 
    XmlContext
    {
        /// <summary>
        /// Latest XML file format version.
        /// </summary>
        public static int LatestFormat = 1;

        /// <summary>
        /// This holds the file format number given at construction. It is only exposed through
        /// Version, and the shown read methods do not branch on it.
        /// </summary>
        private int version;

        /// <summary>
        /// This maps activity to index while writing and index to activity while reading. Both
        /// directions share one dictionary, and the count keeps growing across calls, so an
        /// instance should serve a single save or a single load.
        /// </summary>
        private Dictionary<object, object> activities = new Dictionary<object, object>();
        /// <summary>
        /// This follows the same rule as the activities map, but numbers resources.
        /// </summary>
        private Dictionary<object, object> resources = new Dictionary<object, object>();


        /// <summary>
        /// Initializes a new instance of the XmlContext class.
        /// </summary>
        /// <param name="version">The XML file's version.</param>
        public XmlContext(int version)
        {
            this.version = version;
        }


        private object ReadIntObject(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            // An absent element gives null, which lets callers tell "not written" apart from a
            // value of 0.
            if (element == null)
                return null;
            else
                return Converter.ToInt32(element.Value, 0);
        }


        private object ReadIntAttr(XName attributeName, XElement parentElement)
        {
            XAttribute attr = parentElement.Attribute(attributeName);

            if (attr == null)
                return null;
            else
                return Converter.ToInt32(attr.Value);
        }


        /// <summary>
        /// Reads a string value from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or null if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The string stored in the xml element or null.</returns>
        public string ReadString(XName elementName, XElement parentElement)
        {
            return ReadString(elementName, parentElement, null);
        }


        /// <summary>
        /// Reads a string value from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name or the default value if it can not be found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The string stored in the xml element or the default value.</returns>
        public string ReadString(XName elementName, XElement parentElement, string defaultValue)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return defaultValue;
            else
                return element.Value;
        }


        internal string ReadStringAttribute(XName attributeName, XElement parentElement)
        {
            XAttribute attr = parentElement.Attribute(attributeName);

            if (attr == null)
                return null;
            else
                return attr.Value;
        }


        /// <summary>
        /// Reads a boolean value from the given xml element.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The boolean stored in the xml element or false.</returns>
        public bool ReadBool(XName elementName, XElement parentElement)
        {
            return ReadBool(elementName, parentElement, false);
        }


        /// <summary>
        /// Reads a boolean value from the given xml element.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The boolean stored in the xml element or the default value.</returns>
        public bool ReadBool(XName elementName, XElement parentElement, bool defaultValue)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return defaultValue;

            // WriteBool writes "yes" or "no", so these two strings are checked before anything
            // else. Other text goes to Converter.ToBoolean.
            if (element.Value == "yes") return true;
            if (element.Value == "no") return false;

            return Converter.ToBoolean(element.Value);
        }


        /// <summary>
        /// Unlike ReadBool, this matches "true" and "false", the strings WriteBoolean writes. It
        /// gives null when the element is absent, not false.
        /// </summary>
        private bool? ReadBoolean(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return null;

            if (element.Value == "true") return true;
            if (element.Value == "false") return false;

            return Converter.ToBoolean(element.Value);
        }


        internal bool? ReadOptionalBoolAttribute(XName attributeName, XElement parentElement)
        {
            XAttribute attr = parentElement.Attribute(attributeName);

            if (attr == null)
                return null;

            if (attr.Value == "true") return true;
            if (attr.Value == "false") return false;

            return Converter.ToBoolean(attr.Value);
        }


        /// <summary>
        /// Reads an integer from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or the default value if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The integer stored in the xml element or zero.</returns>
        public int ReadInt(XName elementName, XElement parentElement)
        {
            return ReadInt(elementName, parentElement, 0);
        }


        /// <summary>
        /// Reads an integer from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or the default value if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The integer stored in the xml element or the default value.</returns>
        public int ReadInt(XName elementName, XElement parentElement, int defaultValue)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return defaultValue;
            else
                return Converter.ToInt32(element.Value, 0);
        }



        private int? ReadInt32(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return null;
            else
                return Converter.ToInt32(element.Value, 0);
        }


        internal int? ReadNullableIntAttribute(XName attributeName, XElement parentElement)
        {
            XAttribute attr = parentElement.Attribute(attributeName);

            if (attr == null)
                return null;
            else
                return Converter.ToInt32(attr.Value);
        }


        /// <summary>
        /// Reads a short integer from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or the default value if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The short integer stored in the xml element or zero.</returns>
        public short ReadShort(XName elementName, XElement parentElement)
        {
            return ReadShort(elementName, parentElement, 0);
        }


        /// <summary>
        /// Reads a short integer from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or the default value if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The short integer stored in the xml element or the default value.</returns>
        public short ReadShort(XName elementName, XElement parentElement, short defaultValue)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return defaultValue;
            else
                return Converter.ToInt16(element.Value);
        }


        /// <summary>
        /// Reads a long integer from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or zero if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The long integer stored in the xml element or zero.</returns>
        public long ReadLong(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return 0;
            else
                return Converter.ToInt64(element.Value);
        }


        /// <summary>
        /// Reads an unsigned byte value from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or zero if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The unsigned byte stored in the xml element or zero.</returns>
        public byte ReadByte(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return 0;
            else
                return Converter.ToByte(element.Value);
        }


        /// <summary>
        /// Reads a signed byte value from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or zero if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The signed byte stored in the xml element or zero.</returns>
        public sbyte ReadSByte(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return 0;
            else
                return Converter.ToSByte(element.Value);
        }


        /// <summary>
        /// Reads a character value from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or 'a' if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The character stored in the xml element or 'a'.</returns>
        public char ReadChar(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            // When the element is absent, this returns 'a', not '\0'.
            if (element == null)
                return 'a';
            else
                return Converter.ToChar(element.Value);
        }


        /// <summary>
        /// Reads a float value from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or zero if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The float stored in the xml element or zero.</returns>
        public float ReadFloat(XName elementName, XElement parentElement)
        {
            return ReadFloat(elementName, parentElement, 0.0f);
        }


        /// <summary>
        /// Reads a float value from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or the default value if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The float stored in the xml element or the default value.</returns>
        public float ReadFloat(XName elementName, XElement parentElement, float defaultValue)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return defaultValue;
            else
                return Converter.ToSingle(element.Value);
        }


        internal float? ReadNullableFloatAttribute(XName attributeName, XElement parentElement)
        {
            XAttribute attr = parentElement.Attribute(attributeName);

            if (attr == null)
                return null;
            else
                return Converter.ToSingle(attr.Value);
        }


        /// <summary>
        /// Reads a double-precision value from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or zero if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The double-precision stored in the xml element or zero.</returns>
        public double ReadDouble(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return 0.0;
            else
                return Converter.ToDouble(element.Value);
        }


        internal double? ReadNullableDoubleAttribute(XName attributeName, XElement parentElement)
        {
            XAttribute attr = parentElement.Attribute(attributeName);

            if (attr == null)
                return null;
            else
                return Converter.ToDouble(attr.Value);
        }



        private double? ReadNullableDouble(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return null;
            else
                return Converter.ToDouble(element.Value);
        }


        /// <summary>
        /// Reads a decimal from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or zero if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The decimal stored in the xml element or zero.</returns>
        public decimal ReadDecimal(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return 0;
            else
                return Converter.ToDecimal(element.Value);
        }


        /// <summary>
        /// Reads an unsigned integer from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or zero if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The unsigned integer stored in the xml element or zero.</returns>
        public uint ReadUInt(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return 0;
            else
                return Converter.ToUint32(element.Value);
        }


        /// <summary>
        /// Reads an unsigned short integer from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or zero if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The unsigned short integer stored in the xml element or zero.</returns>
        public ushort ReadUShort(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return 0;
            else
                return Converter.ToUint16(element.Value);
        }


        /// <summary>
        /// Reads an unsigned long integer from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or zero if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The unsigned long integer stored in the xml element or zero.</returns>
        public ulong ReadULong(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return 0;
            else
                return Converter.ToUint64(element.Value);
        }


        /// <summary>
        /// Reads a stream from the given xml element.
        /// The return value will be the first element that matches
        /// the requested name, or null if no such element is found.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        /// <returns>The stream stored in the xml element or null.</returns>
        public System.IO.Stream ReadStream(XName elementName, XElement parentElement)
        {
            // A missing element passes null to Converter.ToStream.
            return Converter.ToStream(ReadString(elementName, parentElement));
        }


        /// <summary>
        /// Reads a date/time value from the given xml element.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        public DateTime ReadDate(XName elementName, XElement parentElement)
        {
            // The element holds the tick count written by WriteDate. The tick count is turned
            // straight back into a DateTime, so the Kind is not kept.
            return new DateTime(Converter.ToInt64(ReadString(elementName, parentElement)));
        }


        /// <summary>
        /// Reads an object value from the given xml element.
        /// The object's type is specified as an integer in the 
        /// element's attribute and the object's value as a string.
        /// </summary>
        /// <param name="elementName">The name of the xml element
        /// containing the value.</param>
        /// <param name="parentElement">The element to search for the
        /// requested name.</param>
        public object ReadObject(XName elementName, XElement parentElement)
        {
            XElement element = parentElement.Element(elementName);

            if (element == null)
                return null;

            // The "Type" attribute is required. Calling .Value on a missing nullable int throws
            // InvalidOperationException. Its code picks the reader below and must match the codes
            // used in WriteObject.
            int type = ReadNullableIntAttribute("Type", element).Value;

            // Each branch reads the element again by name from the parent. That is the first child
            // with this name, which is the same element found above.
            if (type == 1)
                return ReadString(elementName, parentElement);
            else if (type == 2)
                return ReadBool(elementName, parentElement);
            else if (type == 3)
                return ReadByte(elementName, parentElement);
            else if (type == 4)
                return ReadChar(elementName, parentElement);
            else if (type == 5)
                return ReadDecimal(elementName, parentElement);
            else if (type == 6)
                return ReadDouble(elementName, parentElement);
            else if (type == 7)
                return ReadShort(elementName, parentElement);
            else if (type == 8)
                return ReadInt(elementName, parentElement);
            else if (type == 9)
                return ReadLong(elementName, parentElement);
            else if (type == 10)
                return ReadSByte(elementName, parentElement);
            else if (type == 11)
                return ReadFloat(elementName, parentElement);
            else if (type == 12)
                return ReadUShort(elementName, parentElement);
            else if (type == 13)
                return ReadUInt(elementName, parentElement);
            else if (type == 14)
                return ReadULong(elementName, parentElement);
            else if (type == 15)
                return new DateTime(ReadLong(elementName, parentElement));
            else if (type == 16)
                return new TimeSpan(ReadLong(elementName, parentElement));

            // An unknown type code gives null instead of throwing.
            return null;
        }


        /// <summary>
        /// Writes an enum value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="value">The enum value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        /// <returns>The xml element created.</returns>
        public XElement WriteEnum(object value, XName elementName, XElement parentElement)
        {
            // A null enum writes no element and returns null. Any other value is unboxed as int,
            // so the enum's underlying type must be int.
            if (value == null)
                return null;
            else
                return WriteInt((int)value, elementName, parentElement);
        }


        internal void WriteEnumAttribute(object value, XName attributeName, XElement element)
        {
            // A null value adds no attribute. Any other value is unboxed as int, as in WriteEnum.
            if (value != null)
                element.Add(new XAttribute(attributeName, Converter.FromInt32((int)value)));
        }


        /// <summary>
        /// Writes a string value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="value">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteString(string value, XName elementName, XElement parentElement)
        {
            // A null string adds no element, so reading it back gives the reader's default, not an
            // empty string.
            if (value == null)
                return null;

            return AddChildElement(elementName, parentElement, value);
        }


        internal void WriteStringAttribute(string value, XName attributeName, XElement element)
        {
            if (value != null)
                element.Add(new XAttribute(attributeName, value));
        }


        /// <summary>
        /// Writes a boolean value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="boolValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteBool(bool boolValue, XName elementName, XElement parentElement)
        {
            // This writes "yes"/"no" instead of "true"/"false". ReadBool expects this form, and
            // ReadObject code 2 depends on it.
            return AddChildElement(elementName, parentElement, 
                boolValue ? "yes" : "no");
        }


        /// <summary>
        /// A null value writes nothing, and ReadBoolean then returns null for the absent element.
        /// </summary>
        private XElement WriteBoolean(bool? value, XName elementName, XElement parentElement)
        {
            if (value == null)
                return null;

            return AddChildElement(elementName, parentElement,
                value.Value ? "true" : "false");
        }


        internal void WriteBoolAttribute(bool value, XName attributeName, XElement element)
        {
            element.Add(new XAttribute(attributeName, value ? "true" : "false"));
        }


        internal void WriteNullableBoolAttribute(bool? value, XName attributeName, XElement element)
        {
            if (value != null)
                element.Add(new XAttribute(attributeName, value == true ? "true" : "false"));
        }


        /// <summary>
        /// Writes an integer value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="intValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteInt(int intValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromInt32(intValue));
        }


        internal void WriteIntAttribute(int value, XName attributeName, XElement element)
        {
            element.Add(new XAttribute(attributeName, Converter.FromInt32(value)));
        }


        internal void WriteNullableIntAttribute(int? value, XName attributeName, XElement element)
        {
            if (value != null)
                element.Add(new XAttribute(attributeName, Converter.FromInt32(value.Value)));
        }


        /// <summary>
        /// Writes a short integer value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="shortValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteShort(short shortValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromInt16(shortValue));
        }


        /// <summary>
        /// Writes a long integer value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="longValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteLong(long longValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromInt64(longValue));
        }


        /// <summary>
        /// Writes an unsigned byte value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="byteValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteByte(byte byteValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromByte(byteValue));
        }


        /// <summary>
        /// Writes a signed byte value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="byteValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteSByte(sbyte byteValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromSByte(byteValue));
        }


        /// <summary>
        /// Writes a double-precision value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="doubleValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteDouble(double doubleValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromDouble(doubleValue));
        }


        private XElement WriteDouble(double? value, XName elementName, XElement parentElement)
        {
            if (value == null)
                return null;

            return AddChildElement(elementName, parentElement,
                Converter.FromDouble(value.Value));
        }


        internal void WriteNullableDoubleAttribute(double? value, XName attributeName, XElement element)
        {
            if (value != null)
                element.Add(new XAttribute(attributeName, Converter.FromDouble(value.Value)));
        }


        /// <summary>
        /// Writes an unsigned integer value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="uintValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteUInt(uint uintValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromUInt32(uintValue));
        }


        /// <summary>
        /// Writes an unsigned short integer value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="ushortValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteUShort(ushort ushortValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromUInt16(ushortValue));
        }


        /// <summary>
        /// Writes an unsigned long integer value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="ulongValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteULong(ulong ulongValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromUInt64(ulongValue));
        }


        /// <summary>
        /// Writes a character value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="charValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteChar(char charValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromChar(charValue));
        }


        /// <summary>
        /// Writes a decimal value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="decimalValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteDecimal(decimal decimalValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromDecimal(decimalValue));
        }


        /// <summary>
        /// Writes a float value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="floatValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteFloat(float floatValue, XName elementName, XElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                Converter.FromSingle(floatValue));
        }


        /// <summary>
        /// Writes a float attribute to the given element.
        /// </summary>
        public void WriteFloatAttribute(float value, XName name, XElement element)
        {
            element.Add(new XAttribute(name, Converter.FromSingle(value)));
        }


        /// <summary>
        /// Writes a stream value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="stream">The stream to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteStream(System.IO.Stream stream, XName elementName, XElement parentElement)
        {
            return WriteString(Converter.FromStream(stream), elementName, parentElement);
        }


        /// <summary>
        /// Writes a date/time value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="date">The date/time value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteDate(DateTime date, XName elementName, XElement parentElement)
        {
            // Only Ticks are written, so the DateTime's Kind is lost on a round trip through
            // ReadDate.
            return AddChildElement(elementName, parentElement,
                Converter.FromInt64(date.Ticks));
        }


        /// <summary>
        /// The order of the type tests fixes the codes written into "Type". The codes must stay in
        /// step with ReadObject, or saved files will load as the wrong type. Any other type throws
        /// InvalidOperationException, and nothing is added to the parent.
        /// </summary>
        private XElement WriteObject(object value, XName elementName, XElement parentElement, bool asAttribute)
        {
            if (value == null)
                return null;

            int type = 0;

            XElement el = null;

            if (value is string)
            {
                type = 1;
                el = WriteString(value as string, elementName, parentElement);
            }
            else if (value is bool)
            {
                type = 2;
                el = WriteBool((bool)value, elementName, parentElement);
            }
            else if (value is byte)
            {
                type = 3;
                el = WriteByte((byte)value, elementName, parentElement);
            }
            else if (value is char)
            {
                type = 4;
                el = WriteChar((char)value, elementName, parentElement);
            }
            else if (value is decimal)
            {
                type = 5;
                el = WriteDecimal((decimal)value, elementName, parentElement);
            }
            else if (value is double)
            {
                type = 6;
                el = WriteDouble((double)value, elementName, parentElement);
            }
            else if (value is short)
            {
                type = 7;
                el = WriteShort((short)value, elementName, parentElement);
            }
            else if (value is int)
            {
                type = 8;
                el = WriteInt((int)value, elementName, parentElement);
            }
            else if (value is long)
            {
                type = 9;
                el = WriteLong((long)value, elementName, parentElement);
            }
            else if (value is sbyte)
            {
                type = 10;
                el = WriteSByte((sbyte)value, elementName, parentElement);
            }
            else if (value is float)
            {
                type = 11;
                el = WriteFloat((float)value, elementName, parentElement);
            }
            else if (value is ushort)
            {
                type = 12;
                el = WriteUShort((ushort)value, elementName, parentElement);
            }
            else if (value is uint)
            {
                type = 13;
                el = WriteUInt((uint)value, elementName, parentElement);
            }
            else if (value is ulong)
            {
                type = 14;
                el = WriteULong((ulong)value, elementName, parentElement);
            }
            else if (value is DateTime)
            {
                // DateTime and TimeSpan are both stored as their Ticks through WriteLong, so only
                // the "Type" code tells them apart.
                type = 15;
                el = WriteLong(((DateTime)value).Ticks, elementName, parentElement);
            }
            else if (value is TimeSpan)
            {
                type = 16;
                el = WriteLong(((TimeSpan)value).Ticks, elementName, parentElement);
            }
            else
            {
                throw new InvalidOperationException("Serialization of objects of this type is not supported.");
            }

            // The type code is added as an attribute after the value element has been created.
            if (el != null)
                WriteIntAttribute(type, "Type", el);

            return el;
        }


        /// <summary>
        /// Writes an object value to the given element.
        /// An element with the given name will be added to the parent element.
        /// </summary>
        /// <param name="objectValue">The value to be saved.</param>
        /// <param name="elementName">The name of the xml element
        /// that will contain the value.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        public XElement WriteObject(object objectValue, XName elementName, XElement parentElement)
        {
            // This always passes true, so the element form is what gets written.
            return WriteObject(objectValue, elementName, parentElement, true);
        }


        internal void WriteActivity(Activity activity, XElement parent)
        {
            // Dates are saved as Ticks. ReadActivity reads them back with ReadDate under the same
            // names "sdt" and "edt".
            WriteDate(activity.StartTime, "sdt", parent);
            WriteDate(activity.EndTime, "edt", parent);
            WriteDouble(activity.Progress, "progress", parent);
            WriteString(activity.ActivityName, "ActivityName", parent);

            // The activity is numbered by how many activities were already recorded, so the first
            // gets 0, the second 1, and so on. Dependencies and allocations store these numbers
            // instead of the objects. Every activity must therefore be written before any
            // dependency or allocation that refers to it. Adding the same activity twice throws,
            // because the dictionary key already exists.
            this.activities.Add(activity, this.activities.Count);
        }


        internal void WriteDependency(Dependency dependency, XElement parent)
        {
            // If either end of the dependency was never passed to WriteActivity, the method
            // returns without adding attributes. The parent element is left empty, and
            // ReadDependency will later return null for it.
            object fromIndex;
            if (!this.activities.TryGetValue(dependency.From, out fromIndex))
                return;

            object toIndex;
            if (!this.activities.TryGetValue(dependency.To, out toIndex))
                return;

            // Only the activities' numbers are saved, not their contents. The link is rebuilt on
            // load through the activities map.
            WriteIntAttribute((int)fromIndex, "fa", parent);
            WriteIntAttribute((int)toIndex, "ta", parent);

            // The dependency type is stored as its integer value under "Type".
            WriteEnumAttribute(dependency.DependencyType, "Type", parent);
        }


        internal void WriteResource(Resource resource, XElement parent)
        {
            WriteString(resource.Description, "Description", parent);
            WriteString(resource.Title, "Title", parent);

            // Resources are numbered the same way as activities: 0, 1, 2 in writing order.
            // Allocations store the resource's number in the "r" attribute. Resources must
            // therefore be written before the allocations that use them.
            this.resources.Add(resource, this.resources.Count);
        }


        internal void WriteResourceAllocation(ResourceAllocation allocation, XElement parent)
        {
            // This follows the same rule as WriteDependency: an allocation whose activity or
            // resource was not written earlier in this context is skipped, and the parent is left
            // without attributes.
            object activityIndex;
            if (!this.activities.TryGetValue(allocation.Activity, out activityIndex))
                return;

            object resourceIndex;
            if (!this.resources.TryGetValue(allocation.Resource, out resourceIndex))
                return;

            // The short names "a", "r", "an", "sd", "ed" and "p" are the keys
            // ReadResourceAllocation looks for, so both sides must change together.
            WriteIntAttribute((int)activityIndex, "a", parent);
            WriteIntAttribute((int)resourceIndex, "r", parent);
            WriteString(allocation.ActivityName, "an", parent);

            WriteDate(allocation.StartTime, "sd", parent);
            WriteDate(allocation.EndTime, "ed", parent);
            WriteDouble(allocation.Progress, "p", parent);
        }


        internal Activity ReadActivity(XElement parent)
        {
            Activity a = new Activity();

            // These element names must match those used in WriteActivity.
            a.StartTime = ReadDate("sdt", parent);
            a.EndTime = ReadDate("edt", parent);
            a.Progress = ReadDouble("progress", parent);
            a.ActivityName = ReadString("ActivityName", parent);

            // This numbering must match WriteActivity, so the reader has to see activity elements
            // in the same order they were written. Three activities read in turn become keys 0, 1
            // and 2, and a dependency with fa="2" ta="0" then links the third back to the first.
            this.activities.Add(this.activities.Count, a);

            return a;
        }


        internal Dependency ReadDependency(XElement parent)
        {
            // If either index attribute is missing, the element is treated as an unusable link and
            // null is returned rather than an exception.
            int? fromIndex = ReadNullableIntAttribute("fa", parent);
            int? toIndex = ReadNullableIntAttribute("ta", parent);

            if (fromIndex == null || toIndex == null)
                return null;

            object fromObj, toObj;

            // An index that no activity read so far has claimed also gives null. This happens when
            // the dependency comes before its activities in the file, or when the activity was
            // skipped.
            if (!this.activities.TryGetValue(fromIndex.Value, out fromObj))
                return null;

            if (!this.activities.TryGetValue(toIndex.Value, out toObj))
                return null;

            Dependency dep = new Dependency();

            dep.From = fromObj;
            dep.To = toObj;
            // "Type" is read back as an int and then cast to the enum type, mirroring
            // WriteEnumAttribute.
            dep.DependencyType = (DependencyType)ReadIntAttr("Type", parent);

            return dep;
        }


        internal Resource ReadResource(XElement parent)
        {
            Resource r = new Resource();

            r.Description = ReadString("Description", parent);
            r.Title = ReadString("Title", parent);

            // The key is the running count, matching the numbers WriteResource gave out, so
            // resource elements must be read in the order they were written.
            this.resources.Add(this.resources.Count, r);

            return r;
        }


        internal ResourceAllocation ReadResourceAllocation(XElement parent)
        {
            // A missing index, or one with no matching entry read earlier, makes the method return
            // null.
            int? activityIndex = ReadNullableIntAttribute("a", parent);
            int? resourceIndex = ReadNullableIntAttribute("r", parent);

            if (activityIndex == null || resourceIndex == null)
                return null;

            object activityObj, resourceObj;

            if (!this.activities.TryGetValue(activityIndex.Value, out activityObj))
                return null;

            if (!this.resources.TryGetValue(resourceIndex.Value, out resourceObj))
                return null;

            // The allocation is also added to its resource's Allocations list here. Callers must
            // not add it again, or it will appear twice in that list.
            ResourceAllocation alloc = new ResourceAllocation();
            alloc.Activity = activityObj;
            alloc.Resource = resourceObj;


            ((Resource)resourceObj).Allocations.Add(alloc);

            alloc.ActivityName = ReadString("an", parent);
            alloc.StartTime = ReadDate("sd", parent);
            alloc.EndTime = ReadDate("ed", parent);
            alloc.Progress = ReadDouble("p", parent);

            return alloc;
        }


        /// <summary>
        /// Returns the version of the XML file.
        /// </summary>
        public int Version
        {
            get { return this.version; }
        }


        /// <summary>
        /// Adds a child element to the given element.
        /// </summary>
        /// <param name="elementName">The name of the element to be added.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        /// <returns>The xml element created.</returns>
        public XElement AddChildElement(XName elementName, XContainer parentElement)
        {
            XElement element = new XElement(elementName);
            // The new element is added to the parent before being returned, so the caller never
            // has to attach it.
            parentElement.Add(element);

            return element;
        }


        /// <summary>
        /// Adds a child element with the given name and inner text to
        /// the given element.
        /// </summary>
        /// <param name="elementName">The name of the element to be added.</param>
        /// <param name="parentElement">The element to add the new
        /// element to.</param>
        /// <param name="innerText">The inner text of the element.</param>
        /// <returns>The xml element created.</returns>
        public XElement AddChildElement(XName elementName, XContainer parentElement, string innerText)
        {
            XElement element = AddChildElement(elementName, parentElement);
            // Setting Value replaces any content with this text. LINQ to XML escapes the text when
            // the document is saved.
            element.Value = innerText;

            return element;
        }
    }
}
