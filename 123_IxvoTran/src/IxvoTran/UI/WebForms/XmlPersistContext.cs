/*
 * Maps values of a web control's state to and from child elements of an XmlDocument, one element
 * per value, with the text of each element produced by the ValueConverter helpers. Each Write
 * method creates a child under a given parent through AddChildElement and returns it. Each Read
 * method finds a child by name with SelectSingleNode and returns a default when that child is
 * missing. Compound values are stored as comma-joined fields or as named nested children, so a
 * writer and its reader must agree on field order and names. WriteObject and ReadObject are paired
 * through a numeric serialization-type attribute, with a shared BinaryFormatter for types outside
 * the primitive set. Tags can first be offered to the control's ITagSerializable handlers.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Web.UI;
using System.Xml;
using IxvoTran.UI.WebForms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Globalization;
using System.Web.UI.WebControls;
using App.About;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Holds the control, the target document, a caller-given format number and one BinaryFormatter
    /// that every object write and read in this context uses. The unaltered-properties flag is only
    /// stored and exposed here.
    /// </summary>
    public class XmlPersistContext
    {
        /// <summary>
        /// Highest saved format number that CheckSchemaVersion accepts. It is a mutable static, so
        /// changing it affects every caller in the process.
        /// </summary>
        public static int LatestFormat = 1;

        /// <summary>
        /// Parses a saved format number; a format newer than LatestFormat can't be read.
        /// </summary>
        internal static int CheckSchemaVersion(string version)
        {
            // For example, "1" passes and is returned as 1, while "2" exceeds a LatestFormat of 1
            // and throws FileLoadException.
            int format = ValueConverter.ParseInt32(version);
            if (format > LatestFormat)
                throw new FileLoadException("The format " + format + " is newer than this version reads.");
            return format;
        }
        #region Construction
        /// <summary>
        /// The document creates every element the Write methods add, so parent elements passed in
        /// should belong to it; XmlNode.AppendChild throws when the child comes from another
        /// document. Unaltered properties are included by default.
        /// </summary>
        public XmlPersistContext(WebControl control, XmlDocument document, int fileVersion)
        {
            this._control = control;
            this._xmlDocument = document;
            this._fileVersion = fileVersion;
            _includeUnalteredProperties = true;
            // This one instance serves every binary object write and read made through this
            // context.
            this.formatter = new BinaryFormatter();
        }
        #endregion
        #region XmlPersistContext Members
        /// <summary>
        /// Every Write method goes through here. The element is created by the shared document and
        /// appended as the last child of parentElement, so siblings keep their call order. An empty
        /// innerText leaves the element with no text content.
        /// </summary>
        public XmlElement AddChildElement(string elementName, XmlElement parentElement, string innerText="")
        {
            XmlElement element = _xmlDocument.CreateElement(elementName);
            parentElement.AppendChild(element);
            element.InnerText = innerText;
            return element;
        }

        /// <summary>
        /// SelectSingleNode takes an XPath expression, so name is normally a plain child name. The
        /// cast gives null when nothing matches or when the first match is not an element.
        /// </summary>
        public XmlElement SelectNode(XmlElement parentElement, string name)
        {
            return parentElement.SelectSingleNode(name) as XmlElement;
        }

        /// <summary>
        /// Returns every node the XPath name matches under parentElement, not only elements.
        /// </summary>
        public XmlNodeList SelectNodes(XmlElement parentElement, string name)
        {
            return parentElement.SelectNodes(name);
        }

        /// <summary>
        /// Stores only the culture's Name, which ReadCulture passes back to the CultureInfo
        /// constructor.
        /// </summary>
        public XmlElement WriteCulture(CultureInfo value, string elementName, XmlElement parentElement)
        {
            XmlElement element = AddChildElement(elementName, parentElement, "");
            element.InnerText = value.Name;
            return element;
        }

        /// <summary>
        /// A null string and an empty string both produce an element with no text, so ReadString
        /// returns an empty string for either, never null.
        /// </summary>
        public XmlElement WriteString(string stringValue, string elementName, XmlElement parentElement)
        {
            XmlElement element = AddChildElement(elementName, parentElement, "");
            if (!String.IsNullOrEmpty(stringValue))
            {
                element.InnerText = stringValue;
            }

            return element;
        }

        /// <summary>
        /// The scalar writers from here to WriteDouble differ only in the ValueConverter method
        /// that renders the text. Each returns the new element so callers can add attributes, as
        /// WriteObjectCore does.
        /// </summary>
        public XmlElement WriteBool(bool boolValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.BooleanToString(boolValue));
        }

        public XmlElement WriteChar(char charValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.CharToString(charValue));
        }

        public XmlElement WriteDecimal(decimal decimalValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.DecimalToString(decimalValue));
        }

        public XmlElement WriteByte(byte byteValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.ByteToString(byteValue));
        }

        public XmlElement WriteSByte(sbyte byteValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.SByteToString(byteValue));
        }

        public XmlElement WriteInt(int intValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.Int32ToString(intValue));
        }

        public XmlElement WriteShort(short shortValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.Int16ToString(shortValue));
        }

        public XmlElement WriteLong(long longValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.Int64ToString(longValue));
        }

        public XmlElement WriteUInt(uint uintValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.UInt32ToString(uintValue));
        }

        public XmlElement WriteUShort(ushort ushortValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.UInt16ToString(ushortValue));
        }

        public XmlElement WriteULong(ulong ulongValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.UInt64ToString(ulongValue));
        }

        public XmlElement WriteFloat(float floatValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.SingleToString(floatValue));
        }

        public XmlElement WriteDouble(double doubleValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.DoubleToString(doubleValue));
        }

        /// <summary>
        /// A null value writes an empty element, which ReadDoubleNullable treats like a missing one
        /// and maps to its default.
        /// </summary>
        public XmlElement WriteDoubleNullable(double? doubleValue, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, doubleValue != null ? ValueConverter.DoubleToString(doubleValue.Value) : string.Empty);
        }

        /// <summary>
        /// Width comes before height, separated by a comma; ReadSizeF splits on that comma and
        /// reads the fields in the same order.
        /// </summary>
        public XmlElement WriteSizeF(SizeF size, string elementName, XmlElement parentElement)
        {
            string value =
                ValueConverter.SingleToString(size.Width) + "," +
                ValueConverter.SingleToString(size.Height);

            return AddChildElement(elementName, parentElement, value);
        }

        /// <summary>
        /// Same comma layout as WriteSizeF but with integer fields, matched by ReadSize.
        /// </summary>
        public XmlElement WriteSize(Size size, string elementName, XmlElement parentElement)
        {
            string value =
                ValueConverter.Int32ToString(size.Width) + "," +
                ValueConverter.Int32ToString(size.Height);

            return AddChildElement(elementName, parentElement, value);
        }

        /// <summary>
        /// Four fields in X, Y, Width, Height order, which ReadRectangleF reads as split fields 0
        /// to 3.
        /// </summary>
        public XmlElement WriteRectangleF(RectangleF rectangle, string elementName, XmlElement parentElement)
        {
            string value =
                ValueConverter.SingleToString(rectangle.X) + "," +
                ValueConverter.SingleToString(rectangle.Y) + "," +
                ValueConverter.SingleToString(rectangle.Width) + "," +
                ValueConverter.SingleToString(rectangle.Height);

            return AddChildElement(elementName, parentElement, value);
        }

        /// <summary>
        /// Writes the point as comma text in the element body. The overload below stores x and y as
        /// attributes instead, and ReadPointF(XmlElement) accepts either form but prefers the text.
        /// </summary>
        public XmlElement WritePointF(PointF point, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, WritePoint(point));
        }

        /// <summary>
        /// Attribute form: the element text stays empty, which is what makes ReadPointF fall
        /// through to the x and y attributes.
        /// </summary>
        public XmlElement WritePointF(float x, float y, string elementName, XmlElement parentElement)
        {
            XmlElement element = AddChildElement(elementName, parentElement, "");
            element.SetAttribute("x", ValueConverter.SingleToString(x));
            element.SetAttribute("y", ValueConverter.SingleToString(y));
            return element;
        }

        /// <summary>
        /// Shared text form for points, X before Y, which ParsePointF reads back.
        /// </summary>
        private string WritePoint(PointF point)
        {
            return ValueConverter.SingleToString(point.X) + "," +
                   ValueConverter.SingleToString(point.Y);
        }

        /// <summary>
        /// A null array writes nothing and returns null, so ReadFloatArray later finds no element
        /// and also returns null. An empty array writes an empty container, which reads back as a
        /// zero-length array. Each item becomes one subElementName child, in array order.
        /// </summary>
        public XmlElement WriteFloatArray(float[] array, string elementName, string subElementName, XmlElement parentElement)
        {
            if (array == null)
            {
                return null;
            }

            XmlElement element = AddChildElement(elementName, parentElement, "");
            foreach (float item in array)
            {
                XmlElement subelement = WriteFloat(item, subElementName, element);
            }

            return element;
        }

        /// <summary>
        /// Same container layout as WriteFloatArray, with each color rendered by WriteColor and
        /// read back by ReadColorArray.
        /// </summary>
        public XmlElement WriteColorArray(Color[] array, string elementName, string subElementName, XmlElement parentElement)
        {
            if (array == null)
            {
                return null;
            }

            XmlElement element = AddChildElement(elementName, parentElement, "");
            foreach (Color item in array)
            {
                XmlElement subelement = WriteColor(item, subElementName, element);
            }

            return element;
        }

        /// <summary>
        /// A null font writes nothing and returns null. The fields go into fixed child names that
        /// ReadFont looks up by name, so their order here does not matter for reading. The style is
        /// stored as four separate flags rather than one FontStyle value.
        /// </summary>
        public XmlElement WriteFont(System.Drawing.Font font, string elementName, XmlElement parentElement)
        {
            if (font == null)
            {
                return null;
            }

            XmlElement element = AddChildElement(elementName, parentElement, "");

            XmlElement fontelem = WriteString(font.Name, "name", element);
            XmlElement sizeelem = WriteFloat(font.Size, "size", element);
            // The GraphicsUnit is stored as its integer value through WriteEnum.
            XmlElement unitelem = WriteEnum(font.Unit, "unit", element);
            XmlElement boldelem = WriteBool(font.Bold, "bold", element);
            XmlElement italicelem = WriteBool(font.Italic, "italic", element);
            XmlElement underlineelem = WriteBool(font.Underline, "underline", element);
            XmlElement strikeoutelem = WriteBool(font.Strikeout, "strikeout", element);
            // GdiCharSet is a byte widened to int here; ReadFont narrows it back to byte.
            XmlElement gdicharsetelem = WriteInt(font.GdiCharSet, "gdicharset", element);

            return element;
        }

        /// <summary>
        /// Unboxes to int, so the argument must be a boxed int or a boxed enum whose underlying
        /// type is int. Enums based on byte, long or other types throw InvalidCastException.
        /// </summary>
        public XmlElement WriteEnum(object enumValue, string elementName, XmlElement parentElement)
        {
            return WriteInt((int)enumValue, elementName, parentElement);
        }

        /// <summary>
        /// The stream's bytes are stored as base64 text; ReadStream reverses this with
        /// Base64ToStream.
        /// </summary>
        public XmlElement WriteStream(Stream stream, string elementName, XmlElement parentElement)
        {
            return WriteString(ValueConverter.StreamToBase64(stream), elementName, parentElement);
        }

        /// <summary>
        /// The text comes from ColorToString and is read back with ParseColor.
        /// </summary>
        public XmlElement WriteColor(Color color, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, ValueConverter.ColorToString(color));
        }

        /// <summary>
        /// A null format writes nothing. Only these four properties are stored, each as an enum
        /// integer; ReadStringFormat builds a new StringFormat and sets the same four, leaving all
        /// other settings at their defaults.
        /// </summary>
        public XmlElement WriteStringFormat(StringFormat stringFormat, string elementName, XmlElement parentElement)
        {
            if (stringFormat == null)
            {
                return null;
            }

            XmlElement element = AddChildElement(elementName, parentElement, "");

            XmlElement alignelem = WriteEnum(stringFormat.Alignment, "alignment", element);
            XmlElement flagselem = WriteEnum(stringFormat.FormatFlags, "flags", element);
            XmlElement linealignelem = WriteEnum(stringFormat.LineAlignment, "linealignment", element);
            XmlElement trimmingelem = WriteEnum(stringFormat.Trimming, "trimming", element);

            return element;
        }

        /// <summary>
        /// Rendered by UnitToString and read back by ReadUnit through ParseUnit.
        /// </summary>
        public XmlElement WriteUnit(Unit unit, string elementName, XmlElement parentElement)
        {
            string value = ValueConverter.UnitToString(unit);
            return AddChildElement(elementName, parentElement, value);
        }

        /// <summary>
        /// Each entry becomes an Item element holding Key and Value children written by
        /// WriteObject, so the key and the value each carry their own serialization-type attribute.
        /// A null value writes no Value element, and ReadObject then returns null for it. Items
        /// follow the Hashtable's own key order.
        /// </summary>
        public XmlElement WriteHashtable(Hashtable hashtable, string elementName, XmlElement parentElement)
        {
            if (hashtable == null)
            {
                return null;
            }

            XmlElement element = AddChildElement(elementName, parentElement, "");
            foreach (object key in hashtable.Keys)
            {
                object value = hashtable[key];
                XmlElement item = AddChildElement("Item", element, "");
                WriteObject(key, "Key", item);
                XmlElement valueElem = WriteObject(value, "Value", item);
            }

            return element;
        }

        /// <summary>
        /// Picks a type code from the runtime type, writes the value with the matching typed writer
        /// and tags the element with that code so that ReadObject can choose the matching reader.
        /// Codes 1 to 14 must stay in step with the branches in ReadObject. Boxed enums do not
        /// match these type checks and fall through to code 0, which stores the BinaryFormatter
        /// output as base64. When failOnError is false, a SerializationException leaves nothing
        /// written and returns null.
        /// </summary>
        private XmlElement WriteObjectCore(object objectValue, string elementName, XmlElement parentElement, bool failOnError)
        {
            // Null writes no element and returns null; ReadObject later finds nothing and returns
            // its default.
            if (objectValue == null)
            {
                return null;
            }

            int serializationType;

            XmlElement element = null;
            if (objectValue is string)
            {
                serializationType = 1;
                element = WriteString(objectValue as string, elementName, parentElement);
            }
            else if (objectValue is bool)
            {
                serializationType = 2;
                element = WriteBool((bool)objectValue, elementName, parentElement);
            }
            else if (objectValue is byte)
            {
                serializationType = 3;
                element = WriteByte((byte)objectValue, elementName, parentElement);
            }
            else if (objectValue is char)
            {
                serializationType = 4;
                element = WriteChar((char)objectValue, elementName, parentElement);
            }
            else if (objectValue is decimal)
            {
                serializationType = 5;
                element = WriteDecimal((decimal)objectValue, elementName, parentElement);
            }
            else if (objectValue is double)
            {
                serializationType = 6;
                element = WriteDouble((double)objectValue, elementName, parentElement);
            }
            else if (objectValue is short)
            {
                serializationType = 7;
                element = WriteShort((short)objectValue, elementName, parentElement);
            }
            else if (objectValue is int)
            {
                serializationType = 8;
                element = WriteInt((int)objectValue, elementName, parentElement);
            }
            else if (objectValue is long)
            {
                serializationType = 9;
                element = WriteLong((long)objectValue, elementName, parentElement);
            }
            else if (objectValue is sbyte)
            {
                serializationType = 10;
                element = WriteSByte((sbyte)objectValue, elementName, parentElement);
            }
            else if (objectValue is float)
            {
                serializationType = 11;
                element = WriteFloat((float)objectValue, elementName, parentElement);
            }
            else if (objectValue is ushort)
            {
                serializationType = 12;
                element = WriteUShort((ushort)objectValue, elementName, parentElement);
            }
            else if (objectValue is uint)
            {
                serializationType = 13;
                element = WriteUInt((uint)objectValue, elementName, parentElement);
            }
            else if (objectValue is ulong)
            {
                serializationType = 14;
                element = WriteULong((ulong)objectValue, elementName, parentElement);
            }
            else
            {
                serializationType = 0;

                // The formatter writes into a memory buffer first, so nothing is appended to the
                // document unless serialization succeeds.
                MemoryStream ms = new MemoryStream();
                bool serialized = true;
                try
                {
                    formatter.Serialize(ms, objectValue);
                }
                catch (System.Runtime.Serialization.SerializationException x)
                {
                    // WriteObject asks for the exception to be rethrown; WriteSerializedTag passes
                    // false, so a tag that cannot be serialized is skipped.
                    if (failOnError)
                    {
                        ms.Close();
                        throw x;
                    }
                    serialized = false;
                }

                if (serialized)
                {
                    // Rewinds the buffer so StreamToBase64 reads the bytes that were just written
                    // rather than starting at the end.
                    ms.Position = 0;
                    element = WriteStream(ms, elementName, parentElement);
                }
            }

            // For example, an int writes text from Int32ToString and gets attribute value 8. A
            // skipped binary write leaves element null, so no attribute is set and null is
            // returned.
            if (element != null)
            {
                element.SetAttribute(Constants.SerializationType, ValueConverter.Int32ToString(serializationType));
            }
            return element;
        }

        /// <summary>
        /// Public entry point that always passes serialization failures on to the caller.
        /// </summary>
        public XmlElement WriteObject(object objectValue, string elementName, XmlElement parentElement)
        {
            return WriteObjectCore(objectValue, elementName, parentElement, true);
        }

        /// <summary>
        /// Tests the context's own control for ITagSerializable, not the control argument, and
        /// throws NotImplementedException before the null-tag check if the interface is absent. An
        /// empty element is created first so the handler can fill it through the event args. If the
        /// handler leaves Handled unset, that element is removed and the tag goes through
        /// WriteObjectCore without rethrowing, which can leave no element and return null.
        /// </summary>
        internal XmlElement WriteSerializedTag(object control, object tag, string elementName, XmlElement parentElement)
        {
            if (!(_control is ITagSerializable))
            {
                throw new NotImplementedException();
            }
            ITagSerializable intf = _control as ITagSerializable;
            if (tag == null)
            {
                return null;
            }

            XmlElement element = AddChildElement(elementName, parentElement, "");
            SerializeTagEventArgs sea = new SerializeTagEventArgs(control, tag, element, this);
            intf.OnSerializeTag(sea);

            if (!sea.Handled)
            {
                // Removing the element before the fallback write keeps the parent from holding two
                // elements with the same name.
                parentElement.RemoveChild(element);
                element = WriteObjectCore(tag, elementName, parentElement, false);
            }

            return element;
        }

        /// <summary>
        /// Stores seven named integer children rather than one formatted string; a null value
        /// leaves the element empty, which ReadDateTimeNullable maps to its default. DateTime.Kind
        /// and ticks below a millisecond are not stored, so a round trip does not keep them.
        /// </summary>
        public XmlElement WriteDateTimeNullable(DateTime? value, string elementName, XmlElement parentElement) 
        {
            XmlElement element = AddChildElement(elementName, parentElement, "");
            if (value != null)
            {
                XmlElement yearElem = this.WriteInt(value.Value.Year, "Year", element);
                XmlElement monthElem = this.WriteInt(value.Value.Month, "Month", element);
                XmlElement dayElem = this.WriteInt(value.Value.Day, "Day", element);
                XmlElement hourElem = this.WriteInt(value.Value.Hour, "Hour", element);
                XmlElement minuteElem = this.WriteInt(value.Value.Minute, "Minute", element);
                XmlElement secondElem = this.WriteInt(value.Value.Second, "Second", element);
                XmlElement millisecondElem = this.WriteInt(value.Value.Millisecond, "Millisecond", element);
            }

            return element;
        }

        /// <summary>
        /// Same layout as WriteDateTimeNullable but always filled; ReadDateTime reads the parts
        /// back by name.
        /// </summary>
        public XmlElement WriteDateTime(DateTime value, string elementName, XmlElement parentElement)
        {
            XmlElement element = AddChildElement(elementName, parentElement, "");

            XmlElement yearElem = this.WriteInt(value.Year, "Year", element);
            XmlElement monthElem = this.WriteInt(value.Month, "Month", element);
            XmlElement dayElem = this.WriteInt(value.Day, "Day", element);
            XmlElement hourElem = this.WriteInt(value.Hour, "Hour", element);
            XmlElement minuteElem = this.WriteInt(value.Minute, "Minute", element);
            XmlElement secondElem = this.WriteInt(value.Second, "Second", element);
            XmlElement millisecondElem = this.WriteInt(value.Millisecond, "Millisecond", element);

            return element;
        }

        /// <summary>
        /// A missing element gives the invariant culture.
        /// </summary>
        public CultureInfo ReadCulture(string elementName, XmlElement parentElement)
        {
            return ReadCulture(elementName, parentElement, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The stored name goes straight to the CultureInfo constructor, which throws
        /// CultureNotFoundException for a name it does not recognise.
        /// </summary>
        public CultureInfo ReadCulture(string elementName, XmlElement parentElement, CultureInfo defaultValue)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return new CultureInfo(element.InnerText);
        }

        /// <summary>
        /// Returns InnerText as stored, so an element written from a null string reads back as an
        /// empty string.
        /// </summary>
        public string ReadString(string elementName, XmlElement parentElement, string defaultValue = "")
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return element.InnerText;
        }

        /// <summary>
        /// The readers from here on follow one pattern: defaultValue is used only when the child
        /// element is missing, and a present child's text always goes to the ValueConverter parser.
        /// </summary>
        public bool ReadBool(string elementName, XmlElement parentElement, bool defaultValue = false)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseBoolean(element.InnerText);
        }

        public decimal ReadDecimal(string elementName, XmlElement parentElement, decimal defaultValue = 0)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseDecimal(element.InnerText);
        }

        public byte ReadByte(string elementName, XmlElement parentElement, byte defaultValue = 0)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseByte(element.InnerText);
        }

        public sbyte ReadSByte(string elementName, XmlElement parentElement, sbyte defaultValue = 0)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseSByte(element.InnerText);
        }

        /// <summary>
        /// When the element is missing, the result is 'a' unless the caller supplies another
        /// default.
        /// </summary>
        public char ReadChar(string elementName, XmlElement parentElement, char defaultValue = 'a')
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseChar(element.InnerText);
        }

        /// <summary>
        /// A present element's text goes to ParseInt32OrDefault with 0 as its fallback, so
        /// defaultValue covers only a missing element. ReadEnum, ReadFont and both DateTime readers
        /// depend on this method.
        /// </summary>
        public int ReadInt(string elementName, XmlElement parentElement, int defaultValue = 0)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseInt32OrDefault(element.InnerText, 0);
        }

        public short ReadShort(string elementName, XmlElement parentElement, short defaultValue = 0)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseInt16(element.InnerText);
        }

        public long ReadLong(string elementName, XmlElement parentElement, long defaultValue = 0)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseInt64(element.InnerText);
        }

        public uint ReadUInt(string elementName, XmlElement parentElement, uint defaultValue = 0)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseUInt32(element.InnerText);
        }

        public ushort ReadUShort(string elementName, XmlElement parentElement, ushort defaultValue = 0)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseUInt16(element.InnerText);
        }

        public ulong ReadULong(string elementName, XmlElement parentElement, ulong defaultValue = 0)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseUInt64(element.InnerText);
        }

        public float ReadFloat(string elementName, XmlElement parentElement, float defaultValue = 0)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseSingle(element.InnerText);
        }

        public double ReadDouble(string elementName, XmlElement parentElement, double defaultValue = 0)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseDouble(element.InnerText);
        }

        /// <summary>
        /// Overload whose default is null.
        /// </summary>
        public  double? ReadDoubleNullable(string elementName, XmlElement parentElement)
        {
            return ReadDoubleNullable(elementName, parentElement, null);
        }

        /// <summary>
        /// An element that is present but has empty text, as WriteDoubleNullable writes for null,
        /// counts as missing and returns defaultValue.
        /// </summary>
        public  double? ReadDoubleNullable(string elementName, XmlElement parentElement, double? defaultValue)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null || element.InnerText == string.Empty)
            {
                return defaultValue;
            }

            return ValueConverter.ParseDouble(element.InnerText);
        }

        /// <summary>
        /// This reader has no default overload, so a missing element gives SizeF.Empty. The text
        /// needs at least two comma-separated fields; for example "3,4" splits into "3" and "4",
        /// each trimmed and parsed as Width and then Height. Fewer fields throw
        /// IndexOutOfRangeException, and extra fields are ignored.
        /// </summary>
        public SizeF ReadSizeF(string elementName, XmlElement parentElement)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return SizeF.Empty;
            }

            string value = element.InnerText;
            string[] fields = value.Split(',');
            SizeF result = new SizeF();
            result.Width = ValueConverter.ParseSingle(fields[0].Trim());
            result.Height = ValueConverter.ParseSingle(fields[1].Trim());
            return result;
        }

        /// <summary>
        /// Overload whose default is Size.Empty.
        /// </summary>
        public Size ReadSize(string elementName, XmlElement parentElement)
        {
            return ReadSize(elementName, parentElement, Size.Empty);
        }

        /// <summary>
        /// Parses the same way as ReadSizeF but with integer fields and a default chosen by the
        /// caller.
        /// </summary>
        public Size ReadSize(string elementName, XmlElement parentElement, Size defaultValue)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            string value = element.InnerText;
            string[] fields = value.Split(',');
            Size result = new Size();
            result.Width = ValueConverter.ParseInt32(fields[0].Trim());
            result.Height = ValueConverter.ParseInt32(fields[1].Trim());
            return result;
        }

        public RectangleF ReadRectangleF(string elementName, XmlElement parentElement)
        {
            return ReadRectangleF(elementName, parentElement, RectangleF.Empty);
        }

        /// <summary>
        /// Needs four comma-separated fields in X, Y, Width, Height order. For example, "1, 2, 30,
        /// 40" gives X 1, Y 2, Width 30 and Height 40 once each field is trimmed. Fewer than four
        /// fields throw IndexOutOfRangeException.
        /// </summary>
        public RectangleF ReadRectangleF(string elementName, XmlElement parentElement, RectangleF defaultValue)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            string value = element.InnerText;
            string[] fields = value.Split(',');
            RectangleF result = new RectangleF();
            result.X = ValueConverter.ParseSingle(fields[0].Trim());
            result.Y = ValueConverter.ParseSingle(fields[1].Trim());
            result.Width = ValueConverter.ParseSingle(fields[2].Trim());
            result.Height = ValueConverter.ParseSingle(fields[3].Trim());
            return result;
        }

        /// <summary>
        /// A missing element gives PointF.Empty; otherwise either stored form is accepted.
        /// </summary>
        public PointF ReadPointF(string elementName, XmlElement parentElement)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return PointF.Empty;
            }

            return ReadPointF(element);
        }

        /// <summary>
        /// Text takes priority over attributes. Non-empty text is parsed as "x,y"; otherwise the x
        /// and y attributes are read if either one exists. An element with neither gives
        /// PointF.Empty. If only one attribute exists, GetAttribute hands ParseSingle an empty
        /// string for the other.
        /// </summary>
        public PointF ReadPointF(XmlElement element)
        {
            if (!string.IsNullOrEmpty(element.InnerText))
            {
                return ParsePointF(element.InnerText);
            }
            else if (element.HasAttribute("x") || element.HasAttribute("y"))
            {
                float x = ValueConverter.ParseSingle(element.GetAttribute("x"));
                float y = ValueConverter.ParseSingle(element.GetAttribute("y"));
                return new PointF(x, y);
            }

            return PointF.Empty;
        }

        /// <summary>
        /// Needs at least two fields; the first two are trimmed and parsed as X and Y.
        /// </summary>
        private PointF ParsePointF(string value)
        {
            string[] fields = value.Split(',');
            PointF result = new PointF();
            result.X = ValueConverter.ParseSingle(fields[0].Trim());
            result.Y = ValueConverter.ParseSingle(fields[1].Trim());
            return result;
        }

        /// <summary>
        /// The array is sized from the matched node count before filling, so each matched child
        /// fills one slot in document order. The foreach casts every match to XmlElement, so
        /// subElementName should select elements only. A missing container returns null, mirroring
        /// the null case in WriteFloatArray.
        /// </summary>
        public float[] ReadFloatArray(string elementName, string subElementName, XmlElement parentElement)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return null;
            }

            int index = 0;
            XmlNodeList items = element.SelectNodes(subElementName);
            float[] floats = new float[items.Count];
            foreach (XmlElement item in items)
            {
                floats[index++] = ValueConverter.ParseSingle(item.InnerText);
            }

            return floats;
        }

        /// <summary>
        /// Same layout and sizing as ReadFloatArray, with each item parsed by ParseColor.
        /// </summary>
        public Color[] ReadColorArray(string elementName, string subElementName, XmlElement parentElement)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return null;
            }

            int index = 0;
            XmlNodeList items = element.SelectNodes(subElementName);
            Color[] colors = new Color[items.Count];
            foreach (XmlElement item in items)
            {
                colors[index++] = ValueConverter.ParseColor(item.InnerText);
            }

            return colors;
        }

        /// <summary>
        /// Overload whose default is null, so a missing element returns null.
        /// </summary>
        public System.Drawing.Font ReadFont(string elementName, XmlElement parentElement)
        {
            return ReadFont(elementName, parentElement, null);
        }

        /// <summary>
        /// Rebuilds a Font from the children WriteFont wrote. Each missing child falls back to its
        /// reader's built-in default; for example, a missing size reads as 0 and a missing flag
        /// reads as false. The caller's defaultFont is returned as it is only when the whole
        /// element is absent.
        /// </summary>
        public System.Drawing.Font ReadFont(string elementName, XmlElement parentElement, System.Drawing.Font defaultFont)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultFont;
            }

            string name = ReadString("name", element);
            float size = ReadFloat("size", element);
            int unit = ReadInt("unit", element);
            // A stored unit value of 7 is replaced by GraphicsUnit.Point before the cast in the
            // Font constructor call.
            if (unit == 7)
            {
                unit = (int)GraphicsUnit.Point;
            }
            bool bold = ReadBool("bold", element);
            bool italic = ReadBool("italic", element);
            bool underline = ReadBool("underline", element);
            bool strikeout = ReadBool("strikeout", element);
            // The int from ReadInt is narrowed back to byte, the type WriteFont stored.
            byte gdicharset = (byte)ReadInt("gdicharset", element);

            // The four flags are OR-ed onto Regular; for example, bold and underline both true
            // give Bold | Underline.
            FontStyle fontStyle = FontStyle.Regular;
            if (bold)
            {
                fontStyle |= FontStyle.Bold;
            }
            if (italic)
            {
                fontStyle |= FontStyle.Italic;
            }
            if (underline)
            {
                fontStyle |= FontStyle.Underline;
            }
            if (strikeout)
            {
                fontStyle |= FontStyle.Strikeout;
            }

            return new System.Drawing.Font(name, (float)size, fontStyle, (GraphicsUnit)unit, gdicharset);
        }

        /// <summary>
        /// Returns a boxed int, not an enum value, so callers cast it, as ReadStringFormat does
        /// when it unboxes to each enum type.
        /// </summary>
        public object ReadEnum(string elementName, XmlElement parentElement)
        {
            return ReadInt(elementName, parentElement, 0);
        }

        /// <summary>
        /// defaultValue must be a boxed int or an int-based enum, for the same unboxing reason as
        /// WriteEnum.
        /// </summary>
        public object ReadEnum(string elementName, XmlElement parentElement, object defaultValue)
        {
            return ReadInt(elementName, parentElement, (int)defaultValue);
        }

        /// <summary>
        /// A missing element reads as an empty string, which is passed to Base64ToStream unchanged.
        /// </summary>
        public Stream ReadStream(string elementName, XmlElement parentElement)
        {
            return ValueConverter.Base64ToStream(ReadString(elementName, parentElement, ""));
        }

        /// <summary>
        /// Overload whose default is Color.Black.
        /// </summary>
        public Color ReadColor(string elementName, XmlElement parentElement)
        {
            return ReadColor(elementName, parentElement, Color.Black);
        }

        public Color ReadColor(string elementName, XmlElement parentElement, Color defaultValue)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseColor(element.InnerText);
        }

        public StringFormat ReadStringFormat(string elementName, XmlElement parentElement)
        {
            return ReadStringFormat(elementName, parentElement, null);
        }

        /// <summary>
        /// A missing element returns the supplied format object itself. Otherwise a new
        /// StringFormat receives the four stored enum values, each 0 if its child is absent.
        /// </summary>
        public StringFormat ReadStringFormat(string elementName, XmlElement parentElement, StringFormat defultFormat)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defultFormat;
            }

            StringFormat format = new StringFormat();
            format.Alignment = (StringAlignment)ReadEnum("alignment", element);
            format.FormatFlags = (StringFormatFlags)ReadEnum("flags", element);
            format.LineAlignment = (StringAlignment)ReadEnum("linealignment", element);
            format.Trimming = (StringTrimming)ReadEnum("trimming", element);

            return format;
        }

        /// <summary>
        /// Overload whose default is a zero Unit.
        /// </summary>
        public Unit ReadUnit(string elementName, XmlElement parentElement)
        {
            return ReadUnit(elementName, parentElement, new Unit(0));
        }

        /// <summary>
        /// Parsed by ParseUnit, the inverse of the UnitToString call in WriteUnit.
        /// </summary>
        public Unit ReadUnit(string elementName, XmlElement parentElement, Unit defaultValue)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            return ValueConverter.ParseUnit(element.InnerText);
        }

        /// <summary>
        /// Reads the Item/Key/Value layout that WriteHashtable produces. Items carrying the
        /// Constants.SerializedValue attribute take a separate path that parses the key text as an
        /// enum; all other items read both parts through ReadObject. Assigning through the indexer
        /// means a repeated key keeps its last value instead of throwing.
        /// </summary>
        public Hashtable ReadHashtable(string elementName, XmlElement parentElement)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return null;
            }

            Hashtable result = new Hashtable();
            foreach (XmlElement item in element.SelectNodes("Item"))
            {
                object key = null;
                object value = null;

                if (item.HasAttribute(Constants.SerializedValue))
                {
                    // The key text is split at its last colon: everything before it, with the
                    // remaining colons joined back as ", ", names the type, and the part after it
                    // names the enum member. For example, "A.B:Lib:Red" gives the type name "A.B,
                    // Lib" and the member "Red". Type.GetType is told to throw if the type cannot
                    // be found, and Enum.Parse throws for an unknown member.
                    string str = ReadString("Key", item, "");
                    int k = str.LastIndexOf(':');
                    string[] type = str.Substring(0, k).Split(':');
                    string val = str.Substring(k + 1);
                    key = Enum.Parse(Type.GetType(string.Join(", ", type), true), val);
                    // A second attribute, whose name comes from StringPool, decides whether the
                    // value is read as a plain int or through ReadObject.
                    if (item.HasAttribute(StringPool.ReadString(24234)))
                    {
                        value = ReadInt("Value", item, 0);
                    }
                    else
                    {
                        value = ReadObject("Value", item, null);
                    }
                }
                else
                {
                    key = ReadObject("Key", item, null);
                    value = ReadObject("Value", item, null);
                }

                result[key] = value;
            }

            return result;
        }

        /// <summary>
        /// Dispatches on the serialization-type attribute that WriteObjectCore set. Codes 1 to 14
        /// map back to the typed readers with their built-in defaults, code 0 deserializes the
        /// base64 payload with the shared BinaryFormatter, and any other code returns defaultValue.
        /// Each branch selects the element again by name, so the first child called elementName is
        /// the one read. For example, an element with attribute 8 goes to ReadInt and comes back
        /// boxed as an int.
        /// </summary>
        public object ReadObject(string elementName, XmlElement parentElement, object defaultValue = null)
        {
            XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (element == null)
            {
                return defaultValue;
            }

            int serializedValue = ValueConverter.ParseInt32(element.GetAttribute(Constants.SerializationType));

            if (serializedValue == 0)
            {
                // ReadStream re-reads the same element's base64 text; the resulting stream is
                // handed to the formatter and is not disposed here.
                return formatter.Deserialize(ReadStream(elementName, parentElement));
            }
            else
                if (serializedValue == 1)
                {
                    return ReadString(elementName, parentElement);
                }
                else
                    if (serializedValue == 2)
                    {
                        return ReadBool(elementName, parentElement);
                    }
                    else
                        if (serializedValue == 3)
                        {
                            return ReadByte(elementName, parentElement);
                        }
                        else
                            if (serializedValue == 4)
                            {
                                return ReadChar(elementName, parentElement);
                            }
                            else
                                if (serializedValue == 5)
                                {
                                    return ReadDecimal(elementName, parentElement);
                                }
                                else
                                    if (serializedValue == 6)
                                    {
                                        return ReadDouble(elementName, parentElement);
                                    }
                                    else
                                        if (serializedValue == 7)
                                        {
                                            return ReadShort(elementName, parentElement);
                                        }
                                        else
                                            if (serializedValue == 8)
                                            {
                                                return ReadInt(elementName, parentElement);
                                            }
                                            else
                                                if (serializedValue == 9)
                                                {
                                                    return ReadLong(elementName, parentElement);
                                                }
                                                else
                                                    if (serializedValue == 10)
                                                    {
                                                        return ReadSByte(elementName, parentElement);
                                                    }
                                                    else
                                                        if (serializedValue == 11)
                                                        {
                                                            return ReadFloat(elementName, parentElement);
                                                        }
                                                        else
                                                            if (serializedValue == 12)
                                                            {
                                                                return ReadUShort(elementName, parentElement);
                                                            }
                                                            else
                                                                if (serializedValue == 13)
                                                                {
                                                                    return ReadUInt(elementName, parentElement);
                                                                }
                                                                else
                                                                    if (serializedValue == 14)
                                                                    {
                                                                        return ReadULong(elementName, parentElement);
                                                                    }
                                                                    else
                                                                    {
                                                                        return defaultValue;
                                                                    }
        }

        /// <summary>
        /// Mirrors WriteSerializedTag. The handler receives the stored element and a null tag, and
        /// if it sets Handled its Tag is returned; otherwise the element goes through ReadObject.
        /// The interface check comes first, so a control without ITagSerializable throws even when
        /// the element is missing; once that check passes, a missing element returns null without
        /// calling the handler.
        /// </summary>
        internal object ReadSerializedTag(object control, string elementName, XmlElement parentElement) 
        {
            if (!(_control is ITagSerializable))
            {
                throw new NotImplementedException();
            }
            ITagSerializable intf = _control as ITagSerializable;

            XmlElement element = SelectNode(parentElement, elementName);
            if (element == null)
            {
                return null;
            }

            SerializeTagEventArgs sea = new SerializeTagEventArgs(control, null, element, this);
            intf.OnDeserializeTag(sea);
            
            if (!sea.Handled)
            {
                return ReadObject(elementName, parentElement);
            }

            return sea.Tag;
        }
        
        /// <summary>
        /// Overload whose default is null.
        /// </summary>
        public DateTime? ReadDateTimeNullable(string elementName, XmlElement parentElement)
        {
            return ReadDateTimeNullable(elementName, parentElement, null);            
        }

        /// <summary>
        /// A present but empty element, as WriteDateTimeNullable writes for null, counts as
        /// missing. A filled element is never empty because InnerText joins its children's text.
        /// Any missing part reads as 0, and the DateTime constructor throws
        /// ArgumentOutOfRangeException for a month or day of 0.
        /// </summary>
        public DateTime? ReadDateTimeNullable(string elementName, XmlElement parentElement, DateTime? defaultValue)
        {
            XmlElement element = this.SelectNode(parentElement, elementName);
            if (element == null || element.InnerText == string.Empty)
            {
                return defaultValue;
            }

            int year = ReadInt("Year", element, 0);
            int month = ReadInt("Month", element, 0);
            int day = ReadInt("Day", element, 0);
            int hour = ReadInt("Hour", element, 0);
            int minute = ReadInt("Minute", element, 0);
            int second = ReadInt("Second", element, 0);
            int millisecond = ReadInt("Millisecond", element, 0);

            return new DateTime(year, month, day, hour, minute, second, millisecond);  
        }

        /// <summary>
        /// Overload whose default is DateTime.MinValue.
        /// </summary>
        public DateTime ReadDateTime(string elementName, XmlElement parentElement)
        {
            return ReadDateTime(elementName, parentElement, DateTime.MinValue);
        }

        /// <summary>
        /// There is no empty-text check here, so an element written by WriteDateTimeNullable for
        /// null reads every part as 0, and the DateTime constructor then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DateTime ReadDateTime(string elementName, XmlElement parentElement, DateTime defaultValue)
        {
            XmlElement element = this.SelectNode(parentElement, elementName);
            if (element == null)
            {
                return defaultValue;
            }

            int year = ReadInt("Year", element, 0);
            int month = ReadInt("Month", element, 0);
            int day = ReadInt("Day", element, 0);
            int hour = ReadInt("Hour", element, 0);
            int minute = ReadInt("Minute", element, 0);
            int second = ReadInt("Second", element, 0);
            int millisecond = ReadInt("Millisecond", element, 0);

            return new DateTime(year, month, day, hour, minute, second, millisecond);  
        }
        #endregion
        #region XmlPersistContext Properties
        /// <summary>
        /// The control given at construction. The tag methods test this control, not their control
        /// argument, for ITagSerializable.
        /// </summary>
        public WebControl Control
        {
            get { return _control; }
        }

        public XmlDocument XmlDocument
        {
            get { return _xmlDocument; }
        }

        /// <summary>
        /// The format number given at construction, stored as it is and exposed only through this
        /// property.
        /// </summary>
        public int FileVersion
        {
            get { return this._fileVersion; }
        }

        /// <summary>
        /// Defaults to true in the constructor; this class only stores and exposes it.
        /// </summary>
        public bool IncludeUnalteredProperties
        {
            get { return _includeUnalteredProperties; }
            set { _includeUnalteredProperties = value; }
        }
        #endregion
        #region Data
        private WebControl _control;
        private XmlDocument _xmlDocument;
        private bool _includeUnalteredProperties;
        private int _fileVersion;
        /// <summary>
        /// Shared by WriteObjectCore and ReadObject for the code-0 binary payloads.
        /// </summary>
        private BinaryFormatter formatter;
        #endregion
    }
}
