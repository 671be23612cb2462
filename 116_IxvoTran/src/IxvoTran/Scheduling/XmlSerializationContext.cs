using Converters;
using IxvoTran.Drawing;
using IxvoTran.Scheduling.Localization;
using IxvoTran.Scheduling;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents a context used for serializing and deserializing schedules
    /// in Xml files.
    /// </summary>
    public sealed class XmlSerializationContext : SerializationContext
    {
        #region private members

        XmlDocument document = null;

        Hashtable streams;

        Hashtable images;
        BinaryFormatter formatter;
        int classVersion;

        #endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlSerializationContext" /> class.
		/// </summary>
		/// <param name="schedule">The schedule component to save or load.</param>
		/// <param name="fileVersion">The file format version.</param>
		/// <param name="document">The XmlDocument that is the context of serialization.</param>
        public XmlSerializationContext(Schedule schedule, int fileVersion, XmlDocument document)
            : base(schedule, fileVersion)
        {
            this.document = document;
            streams = new Hashtable();
            images = new Hashtable();
            formatter = new BinaryFormatter();
            formatter.Binder = new LenientTypeBinder();
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlSerializationContext" /> class using
		/// version 6 of the file format.
		/// </summary>
		/// <param name="schedule">The schedule component to save or load.</param>
		/// <param name="document">The XmlDocument that is the context of serialization.</param>
        public XmlSerializationContext(Schedule schedule, XmlDocument document)
            : this(schedule, 6, document)
        {
        }

        internal void WriteItem(Item item, XmlElement parentElement, string elementName)
        {
            bool createdElement = false;
            XmlElement xe;
            if (!string.IsNullOrEmpty(elementName))
            {
                createdElement = true;
                xe = document.CreateElement(elementName);
                XmlNode xn = parentElement.AppendChild(xe);
            }
            else
            {
                xe = parentElement;
            }

            if (Schedule.classesByType.ContainsKey(item.GetType())) // Only registered items are serialized
            {
                ClassEntry itemClass = Schedule.classesByType[item.GetType()];
                if (itemClass != null)
                {
                    if (createdElement)
                    {
                        xe.SetAttribute("cid", itemClass.ClassId);
                        xe.SetAttribute("cv", ValueConverter.FormatInt32(itemClass.ClassVersion));
                    }
                    else
                    {
                        XmlElement xsid = this.WriteString(itemClass.ClassId, "cid", xe);
                        XmlElement xsv = this.WriteInt(itemClass.ClassVersion, "cv", xe);
                    }

                    item.SaveTo(xe, this);
                    return;
                }
            }
            throw new InvalidOperationException(string.Format(Strings.SchedulingError9, item));
        }

        internal void WriteResource(Resource resource, XmlElement parentElement, string elementName)
        {
            XmlElement xe = document.CreateElement(elementName);
            XmlNode xn = parentElement.AppendChild(xe);

            if (Schedule.classesByType.ContainsKey(resource.GetType()))
            {// Only registered resources are serialized
                ClassEntry itemClass = Schedule.classesByType[resource.GetType()];
                if (itemClass != null)
                {
                    xe.SetAttribute("cid", itemClass.ClassId);
                    xe.SetAttribute("cv", ValueConverter.FormatInt32(itemClass.ClassVersion));
                    resource.SaveTo(xe, this);
                    return;
                }
            }
            throw new InvalidOperationException(string.Format(StringTable.GetString(1564), resource));
        }        

        //------------------------------------------------------------------------------------ 

        // XmlDocument methods
        /// <summary>
        /// Creates a child element in the specified parent element.
        /// </summary>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement AddChildElement(string elementName, XmlElement parentElement)
        {
            XmlElement newElement = document.CreateElement(elementName);
            XmlNode xn = parentElement.AppendChild(newElement);
            return newElement;
        }

        /// <summary>
        /// Creates a child element in the specified parent element with the specified inner text.
        /// </summary>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <param name="innerText">The inner text of the newly created element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement AddChildElement(string elementName, XmlElement parentElement, 
            string innerText)
        {
            XmlElement newElement = AddChildElement(elementName, parentElement);
            newElement.InnerText = innerText;
            return newElement;
        }

        //------------------------------------------------------------------------------------ 

        // Save methods
        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified string value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteString(string value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, value);
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified Boolean value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteBool(bool value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatBool(value));
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified character value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteChar(char value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatChar(value));
        }


        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified decimal value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteDecimal(decimal value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatDecimal(value));
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified byte value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteByte(Byte value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatByte(value));
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified signed byte value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteSByte(SByte value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatSByte(value));
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified integer value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteInt(int value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatInt32(value));
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified short value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteShort(short value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatInt16(value));
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified long value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteLong(long value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatInt64(value));
        }
                    
        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified unsigned integer value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteUInt(UInt32 value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatUInt32(value));
        }
            
        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified unsigned short value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteUShort(UInt16 value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatUInt16(value));
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified unsigned long value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteULong(UInt64 value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatUInt64(value));
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified floating-point value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteFloat(float value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatSingle(value));
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified double value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteDouble(double value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                ValueConverter.FormatDouble(value));
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified SizeF value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteSizeF(SizeF value, string elementName, 
            XmlElement parentElement)
        {
            string innerText = ValueConverter.FormatSingle(value.Width) + 
                "," + ValueConverter.FormatSingle(value.Height);
            return AddChildElement(elementName, parentElement, innerText);
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified Rectangle value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteRectangleF(RectangleF value, string elementName, 
            XmlElement parentElement)
        {
            string innerText = ValueConverter.FormatSingle(value.X) + 
                "," + ValueConverter.FormatSingle(value.Y) + 
                "," + ValueConverter.FormatSingle(value.Width) + 
                "," + ValueConverter.FormatSingle(value.Height);
            return AddChildElement(elementName, parentElement, innerText);
        }


        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified PointF value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WritePointF(PointF value, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement,
                GetPointFAsString(value));
        }

        private string GetPointFAsString(PointF pointF)
        {
            return ValueConverter.FormatSingle(pointF.X) + "," + ValueConverter.FormatSingle(pointF.Y);
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified array of floating-point values.
        /// </summary>
        /// <param name="array">The value to write.</param>
        /// <param name="elementName">The name of the main element.</param>
        /// <param name="subElementName">The name of the element that is
        /// a child of the main element and contains each floating-point value.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteFloatArray(float[] array, string elementName, 
            string subElementName, XmlElement parentElement)
        {
            if (array == null) //note: this will write no element
                return null;
            
            XmlElement element = AddChildElement(elementName, parentElement);
            foreach (float f in array)
            {
                this.WriteFloat(f, subElementName, element);
            }
            return element;
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified array of color values.
        /// </summary>
        /// <param name="array">The value to write.</param>
        /// <param name="elementName">The name of the main element.</param>
        /// <param name="subElementName">The name of the element that is
        /// a child of the main element and contains each color value.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteColorArray(Color[] array, string elementName, 
            string subElementName, XmlElement parentElement)
        {
            if (array == null) //note: this will write no element
                return null;

            XmlElement element = AddChildElement(elementName, parentElement);
            foreach (Color c in array)
            {
                XmlElement subElement = WriteColor(c, subElementName, element);
            }
            return element;
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified DateTime value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteDateTime(DateTime value, string elementName, 
            XmlElement parentElement)
        {
            XmlElement xe = AddChildElement(elementName, parentElement);
            XmlElement xeYear = WriteInt(value.Year, "Year", xe);
            XmlElement xeMonth = WriteInt(value.Month, "Month", xe);
            XmlElement xeDay = WriteInt(value.Day, "Day", xe);
            XmlElement xeHour = WriteInt(value.Hour, "Hour", xe);
            XmlElement xeMinute = WriteInt(value.Minute, "Minute", xe);
            XmlElement xeSecond = WriteInt(value.Second, "Second", xe);
            XmlElement xeMillisecond = WriteInt(value.Millisecond, "Millisecond", xe);
            return xe;
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified Reminder value.
        /// </summary>
        /// <param name="reminder">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteReminder(Reminder reminder, string elementName, 
            XmlElement parentElement)
        {
            XmlElement xe = AddChildElement(elementName, parentElement);
            if (reminder != null)
                reminder.SaveTo(xe, this);
            
            return xe;
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified Recurrence value.
        /// </summary>
        /// <param name="recurrence">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteRecurrence(Recurrence recurrence, string elementName, 
            XmlElement parentElement)
        {
            XmlElement xe = AddChildElement(elementName, parentElement);
            if (recurrence != null)
                recurrence.SaveTo(xe, this);

            return xe;
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified Style value.
        /// </summary>
        /// <param name="style">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteStyle(Style style, string elementName, XmlElement parentElement)
        {
            XmlElement xe = AddChildElement(elementName, parentElement);

			if (style != null)
			{
                XmlElement xeBorders = WriteCssBorderStyle(style.Borders, "Borders", xe);
                XmlElement xeBrush = WriteCssBackground(style.Brush, "Brush", xe);
            }

            return xe;
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified HeaderStyle value.
        /// </summary>
        /// <param name="style">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteHeaderStyle(HeaderStyle style, string elementName, XmlElement parentElement)
        {
            XmlElement xe = WriteStyle(style, elementName, parentElement);

			if (style != null)
			{
				XmlElement xeHeaderFont = WriteFontInfo(style.Font, "Font", xe);
                XmlElement xeHeaderTextAlignment = WriteEnum(style.TextAlignment, "TextAlignment", xe);
                XmlElement xeTextMargins = WriteThickness(style.TextMargins, "TextMargins", xe);
                XmlElement xeTextColor = WriteColor(style.TextColor, "TextColor", xe);
            }

            return xe;
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified ItemStyle value.
        /// </summary>
        /// <param name="style">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteItemStyle(ItemStyle style, string elementName, 
            XmlElement parentElement)
        {
            XmlElement xe = WriteHeaderStyle(style, elementName, parentElement);

			if (style != null)
			{
				XmlElement xeHeaderFont = WriteFontInfo(style.HeaderFont, "HeaderFont", xe);
                XmlElement xeHeaderTextAlignment = WriteEnum(style.HeaderTextAlignment, 
					"HeaderTextAlignment", xe);
                XmlElement xeHeaderTextMargins = WriteThickness(style.HeaderTextMargins, 
					"HeaderTextMargins", xe);
				XmlElement xeHeaderTextColor = WriteColor(style.HeaderTextColor, 
					"HeaderTextColor", xe);
                XmlElement xeLineColor = WriteColor(style.LineColor, "LineColor", xe);
                XmlElement xeFillColor = WriteColor(style.FillColor, "FillColor", xe);
            }

            return xe;
        }

        internal XmlElement WriteCssBorderStyle(CssBorderStyle borderStyle, string elementName,
            XmlElement parentElement)
        {
            if (borderStyle == null) //note: this will write no element
                return null;
            XmlElement xe = AddChildElement(elementName, parentElement);
            XmlElement xeAllColor = WriteColor(borderStyle.AllColor, "AllColor", xe);
            XmlElement xeAllWidth = WriteUnit(borderStyle.AllWidth, "AllWidth", xe);
            XmlElement xeAllStyle = WriteEnum(borderStyle.AllStyle, "AllStyle", xe);
            XmlElement xeBottomColor = WriteColor(borderStyle.BottomColor, "BottomColor", xe);
            XmlElement xeBottomWidth = WriteUnit(borderStyle.BottomWidth, "BottomWidth", xe);
            XmlElement xeBottomStyle = WriteEnum(borderStyle.BottomStyle, "BottomStyle", xe);
            XmlElement xeLeftColor = WriteColor(borderStyle.LeftColor, "LeftColor", xe);
            XmlElement xeLeftWidth = WriteUnit(borderStyle.LeftWidth, "LeftWidth", xe);
            XmlElement xeLeftStyle = WriteEnum(borderStyle.LeftStyle, "LeftStyle", xe);
            XmlElement xeRightColor = WriteColor(borderStyle.RightColor, "RightColor", xe);
            XmlElement xeRightWidth = WriteUnit(borderStyle.RightWidth, "RightWidth", xe);
            XmlElement xeRightStyle = WriteEnum(borderStyle.RightStyle, "RightStyle", xe);
            XmlElement xeTopColor = WriteColor(borderStyle.TopColor, "TopColor", xe);
            XmlElement xeTopWidth = WriteUnit(borderStyle.TopWidth, "TopWidth", xe);
            XmlElement xeTopStyle = WriteEnum(borderStyle.TopStyle, "TopStyle", xe);
            return xe;
        }

        internal XmlElement WriteCssBackground(CssBackground background, string elementName,
                                               XmlElement parentElement)
        {
            if (background == null) //note: this will write no element
                return null;
            XmlElement xe = AddChildElement(elementName, parentElement);
            XmlElement xeAttachment = WriteEnum(background.Attachment, "Attachment", xe);
            XmlElement xeColor = WriteColor(background.Color, "Color", xe);
            XmlElement xeImage = WriteString(background.Image, "Image", xe);
            XmlElement xePositionX = WriteString(background.PositionX, "PositionX", xe);
            XmlElement xePositionY = WriteString(background.PositionY, "PositionY", xe);
            XmlElement xeRepeat = WriteEnum(background.Repeat, "Repeat", xe);
            return xe;
        }

        internal XmlElement WriteThickness(Thickness thickness, string elementName,
                                               XmlElement parentElement)
        {
            if (thickness == null) //note: this will write no element
                return null;
            XmlElement xe = AddChildElement(elementName, parentElement);
            XmlElement xeAll = WriteUnit(thickness.All, "All", xe);
            XmlElement xeBottom = WriteUnit(thickness.Bottom, "Bottom", xe);
            XmlElement xeLeft = WriteUnit(thickness.Left, "Left", xe);
            XmlElement xeRight = WriteUnit(thickness.Right, "Right", xe);
            XmlElement xeTop = WriteUnit(thickness.Top, "Top", xe);
            return xe;
        }

        internal XmlElement WriteFontUnit(FontUnit funit, string elementName,
                                               XmlElement parentElement)
        {
            return WriteString(ValueConverter.FormatFontUnit(funit), elementName, parentElement);            
        }

        internal XmlElement WriteStringArray(string[] cssClasses, string elementName,
                                               XmlElement parentElement)
        {
            return WriteString(ValueConverter.FormatFontNames(cssClasses), elementName, parentElement);
        }

        internal XmlElement WriteFontInfo(FontInfo fontInfo, string elementName, 
            XmlElement parentElement)
        {
            if (fontInfo == null) //note: this will write no element
                return null;

            XmlElement xe = AddChildElement(elementName, parentElement);
            XmlElement xeName = WriteString(fontInfo.Name, "Name", xe);
            XmlElement xeSize = WriteFontUnit(fontInfo.Size, "Size", xe);
            XmlElement xeBold = WriteBool(fontInfo.Bold, "Bold", xe);
            XmlElement xeItalic = WriteBool(fontInfo.Italic, "Italic", xe);
            XmlElement xeUnderline = WriteBool(fontInfo.Underline, "Underline", xe);
            XmlElement xeStrikeout = WriteBool(fontInfo.Strikeout, "Strikeout", xe);
            XmlElement xeOverline = WriteBool(fontInfo.Overline, "Overline", xe);
            XmlElement xeNames = WriteStringArray(fontInfo.Names, "Names", xe);

            return xe;
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified Font value.
        /// </summary>
        /// <param name="font">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteFont(Font font, string elementName, 
            XmlElement parentElement)
        {
            if (font == null) //note: this will write no element
                return null;

            XmlElement xe = AddChildElement(elementName, parentElement);
            XmlElement xeName = WriteString(font.Name, "Name", xe);
            XmlElement xeSize = WriteFloat(font.Size, "Size", xe);
            XmlElement xeUnit = WriteEnum(font.Unit, "Unit", xe);
            XmlElement xeBold = WriteBool(font.Bold, "Bold", xe);
            XmlElement xeItalic = WriteBool(font.Italic, "Italic", xe);
            XmlElement xeUnderline = WriteBool(font.Underline, "Underline", xe);
            XmlElement xeStrikeout = WriteBool(font.Strikeout, "Strikeout", xe);
            XmlElement xeGdiCharSet = WriteInt(font.GdiCharSet, "GdiCharSet", xe);

            return xe;
        }
            
        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified enumeration value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteEnum(object value, string elementName, 
            XmlElement parentElement)
        {
            return WriteInt((int)value, elementName, parentElement);
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified Unit value.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteUnit(Unit value, string elementName, 
            XmlElement parentElement)
        {
            return WriteString(ValueConverter.FormatUnit(value), elementName, parentElement);
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified Stream value.
        /// </summary>
        /// <param name="stream">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteStream(Stream stream, string elementName, 
            XmlElement parentElement)
        {
            return WriteString(ValueConverter.StreamToBase64(stream), elementName, parentElement);
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified Image value.
        /// </summary>
        /// <param name="image">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteImage(System.Drawing.Image image, string elementName, 
            XmlElement parentElement)
        {
            if (image == null) //note: this will write no element
                return null;

            int index;
            if (images.Contains(image))
                index = (int)images[image];
            else
            {
                index = images.Count;
                images[image] = index;
            }

            XmlElement xe = AddChildElement(elementName, parentElement);
            xe.SetAttribute("si", ValueConverter.FormatInt32(index));
            return xe;
        }

        internal void WriteImages(XmlElement parentElement)
        {
            XmlElement xe = AddChildElement("Bitmaps", parentElement);
            xe.SetAttribute("cnt", ValueConverter.FormatInt32(images.Count));
            foreach (System.Drawing.Image image in images.Keys)
            {                
                int index = (int)images[image];
                XmlElement xn = AddChildElement("Bmp", xe);
                xn.SetAttribute("id", ValueConverter.FormatInt32(index));
                xn.InnerText = ValueConverter.ImageToBase64(image);
            }
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified Color value.
        /// </summary>
        /// <param name="color">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteColor(Color color, string elementName, 
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, 
                ValueConverter.FormatColor(color));
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified StringFormat value.
        /// </summary>
        /// <param name="stringFormat">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteStringFormat(StringFormat stringFormat, string elementName,
            XmlElement parentElement)
        {
            if (stringFormat == null) //note: this will write no element
                return null;

            XmlElement xe = AddChildElement(elementName, parentElement);
            XmlElement xeAlignment = WriteEnum(stringFormat.Alignment, "Alignment", xe);
            XmlElement xeFormatFlags = WriteEnum(stringFormat.FormatFlags, "FormatFlags", xe);
            XmlElement xeLineAlignment = WriteEnum(stringFormat.LineAlignment, "LineAlignment", xe);
            XmlElement xeTrimming = WriteEnum(stringFormat.Trimming, "Trimming", xe);

            return xe;
        }

        /// <summary>
        /// Creates a child element in the specified parent element and writes
        /// the specified Hashtable value.
        /// </summary>
        /// <param name="hashtable">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The newly created child element.</returns>
        public XmlElement WriteHashtable(Hashtable hashtable, string elementName,
            XmlElement parentElement)
        {
            if (hashtable == null) //note: this will write no element
                return null;

            XmlElement xe = AddChildElement(elementName, parentElement);
            foreach (object key in hashtable.Keys)
            {
                object o = hashtable[key];
                XmlElement xeEntry = AddChildElement("e", xe);
                XmlElement xeKey = WriteObject(key, "k", xeEntry);
                XmlElement xeValue = WriteObject(o, "v", xeEntry);
            }
            return xe;
        }

		/// <summary>
		/// Writes an object to the specified XML element.
		/// The object is serialized in case it is not supported directly.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">The name of the element.</param>
		/// <param name="parentElement">The parent element.</param>
		/// <param name="supportStreamsOnException">Whether to fall back to a type converter
		/// when binary serialization fails, instead of rethrowing the error.</param>
		/// <returns>The element that holds the value, or null if nothing was written.</returns>
		private XmlElement WriteObjectFallbackStream(object value, string elementName, 
            XmlElement parentElement, bool supportStreamsOnException)
        {
            if (value == null) //note: this will write no element
                return null;
            int type = 0;
            XmlElement xe = null;
            if (value is string)
            {
                type = 1;
                xe = WriteString((string)value, elementName, parentElement);
            }
            else if (value is bool)
            {
                type = 2;
                xe = WriteBool((bool)value, elementName, parentElement);
            }
            else if (value is byte)
            {
                type = 3;
                xe = WriteByte((byte)value, elementName, parentElement);
            }
            else if (value is char)
            {
                type = 4;
                xe = WriteChar((char)value, elementName, parentElement);
            }
            else if (value is decimal)
            {
                type = 5;
                xe = WriteDecimal((decimal)value, elementName, parentElement);
            }
            else if (value is double)
            {
                type = 6;
                xe = WriteDouble((double)value, elementName, parentElement);
            }
            else if (value is short)
            {
                type = 7;
                xe = WriteShort((short)value, elementName, parentElement);
            }
            else if (value is int)
            {
                type = 8;
                xe = WriteInt((int)value, elementName, parentElement);
            }
            else if (value is long)
            {
                type = 9;
                xe = WriteLong((long)value, elementName, parentElement);
            }
            else if (value is sbyte)
            {
                type = 10;
                xe = WriteSByte((sbyte)value, elementName, parentElement);
            }
            else if (value is float)
            {
                type = 11;
                xe = WriteFloat((float)value, elementName, parentElement);
            }
            else if (value is ushort)
            {
                type = 12;
                xe = WriteUShort((ushort)value, elementName, parentElement);
            }
            else if (value is uint)
            {
                type = 13;
                xe = WriteUInt((uint)value, elementName, parentElement);
            }
            else if (value is ulong)
            {
                type = 14;
                xe = WriteULong((ulong)value, elementName, parentElement);
            }
            else
            {
                type = 0;
                MemoryStream m = new MemoryStream();
                bool needStreams = false;
                try
                {
                    formatter.Serialize(m, value);
                }
                catch (System.Runtime.Serialization.SerializationException)
                {
                    if (!supportStreamsOnException)
                    {
                        m.Close();
                        throw;
                    }
                    needStreams = true;
                }
                if (!needStreams)
                {
                    m.Position = 0;
                    xe = WriteStream(m, elementName, parentElement);
                }
                else
                {
                    TypeConverter convertor = TypeDescriptor.GetConverter(value);
                    if (convertor != null)
                    {
                        if (convertor.CanConvertTo(typeof(string)))
                        {
                            string sValue = value.GetType().FullName + ":" +
                                (convertor.ConvertTo(value, typeof(string)) as string);
                            xe = WriteString(sValue, elementName, parentElement);
                        }
                    }
                }
            }
            if (xe != null)
            {
                xe.SetAttribute("t", ValueConverter.FormatInt32(type));
            }
            return xe;
        }


        /// <summary>
        /// Writes an object to the specified XML element.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The element that holds the value, or null if nothing was written.</returns>
        public XmlElement WriteObject(object value, string elementName, XmlElement parentElement)
        {
            return WriteObjectFallbackStream(value, elementName, parentElement, false);
        }

        /// <summary>
        /// Writes an object to the specified XML element. In this overload,
        /// indexed tag properties are supported.
        /// </summary>
        /// <param name="item">The object that owns the tag.</param>
        /// <param name="tagValue">The value to write.</param>
        /// <param name="elementName">The name of the element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The element created for the tag.</returns>
        public XmlElement WriteTag(object item, object tagValue, string elementName, XmlElement parentElement)
        {
            if (tagValue == null)
                return null;

            XmlElement result = AddChildElement(elementName, parentElement);
            if (!Schedule.RaiseSerializeTag(item, tagValue, result, this))
            {
                // Write tag value, default algorithm
                parentElement.RemoveChild(result);
                result = WriteObjectFallbackStream(tagValue, elementName, parentElement, true);
            }
            return result;
        }

        internal Item ReadItem(XmlElement parentElement)
        {
            string sct;
            if (parentElement.HasAttribute("cid"))
                sct = parentElement.GetAttribute("cid");
            else
                sct = parentElement.GetAttribute("sct");

            if (sct == "")
            {
                sct = ReadString("cid", parentElement);
                if (sct == "")
                    sct = ReadString("sct", parentElement);
            }
            if (sct == "")
                sct = ReadString("type", parentElement);

            int version;
            if (parentElement.HasAttribute("cv"))
                version = ValueConverter.ParseInt32(parentElement.GetAttribute("cv"));
            else
                version = ReadInt("cv", parentElement);

            Item item = CreateItem(sct);
            classVersion = version;
            item.LoadFrom(parentElement, this);
            return item;
        }

        internal Resource ReadResource(XmlElement parentElement)
        {
            string sct;
            // serialized type
            if (parentElement.HasAttribute("cid"))
                sct = parentElement.GetAttribute("cid");
            else
                sct = parentElement.GetAttribute("sct");

            int version = 1;
            if (parentElement.HasAttribute("cv"))
                version = ValueConverter.ParseInt32(parentElement.GetAttribute("cv"));

            Resource resource = CreateResource(sct);
            classVersion = version;
            resource.LoadFrom(parentElement, this);
            return resource;
        }
        /// <summary>
        /// Reads a string value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The string value.</returns>
        public string ReadString(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return "";

            return xe.InnerText;
        }

        /// <summary>
        /// Reads a Boolean value from the specified element, using a default
        /// value in case the read is unsuccessful.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The Boolean value.</returns>
        public bool ReadBool(string elementName, XmlElement parentElement, bool defaultValue)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return defaultValue;

            return ValueConverter.ParseBool(xe.InnerText);
        }

        /// <summary>
        /// Reads a Boolean value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The Boolean value.</returns>
        public bool ReadBool(string elementName, XmlElement parentElement)
        {
            return ReadBool(elementName, parentElement, false);
        }

        /// <summary>
        /// Reads a decimal value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The decimal value.</returns>
        public decimal ReadDecimal(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return decimal.Zero;

            return ValueConverter.ParseDecimal(xe.InnerText);
        }

        /// <summary>
        /// Reads a byte value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The byte value.</returns>
        public byte ReadByte(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return 0;

            return ValueConverter.ParseByte(xe.InnerText);
        }

        /// <summary>
        /// Reads a signed byte value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The signed byte value.</returns>
        public sbyte ReadSByte(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return 0;

            return ValueConverter.ParseSByte(xe.InnerText);
        }

        /// <summary>
        /// Reads a character value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The character value.</returns>
        public Char ReadChar(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return 'a';

            return ValueConverter.ParseChar(xe.InnerText);
        }

        /// <summary>
        /// Reads an integer value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The integer value.</returns>
        public int ReadInt(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return 0;

            return ValueConverter.ParseInt32(xe.InnerText, 0);
        }

        /// <summary>
        /// Reads a short value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The short value.</returns>
        public short ReadShort(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return 0;

            return ValueConverter.ParseInt16(xe.InnerText);
        }

        /// <summary>
        /// Reads a long value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The long value.</returns>
        public long ReadLong(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return 0;

            return ValueConverter.ParseInt64(xe.InnerText);
        }

        /// <summary>
        /// Reads an unsigned integer value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The unsigned integer value.</returns>
        public UInt32 ReadUInt(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return 0;

            return ValueConverter.ParseUInt32(xe.InnerText);
        }

        /// <summary>
        /// Reads an unsigned short value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The unsigned short value.</returns>
        public UInt16 ReadUShort(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return 0;

            return ValueConverter.ParseUInt16(xe.InnerText);
        }

        /// <summary>
        /// Reads an unsigned long value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The unsigned long value.</returns>
        public UInt64 ReadULong(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return 0;

            return ValueConverter.ParseUInt64(xe.InnerText);
        }

        /// <summary>
        /// Reads a floating-point value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The floating-point value.</returns>
        public float ReadFloat(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return 0;

            return ValueConverter.ParseSingle(xe.InnerText);
        }

        /// <summary>
        /// Reads a double value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The double value.</returns>
        public double ReadDouble(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return 0;

            return ValueConverter.ParseDouble(xe.InnerText);
        }

        /// <summary>
        /// Reads a SizeF value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The SizeF value.</returns>
        public SizeF ReadSizeF(string elementName, XmlElement parentElement)
        {
            XmlElement xe = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (xe == null)
                return SizeF.Empty;

            string[] coords = xe.InnerText.Split(new char[] { ',' });
            return new SizeF()
            {
                Width = ValueConverter.ParseSingle(coords[0].Trim()),
                Height = ValueConverter.ParseSingle(coords[1].Trim())
            };
        }

        /// <summary>
        /// Reads a RectangleF value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The RectangleF value.</returns>
        public RectangleF ReadRectangleF(string elementName, XmlElement parentElement)
        {
            XmlElement xe = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (xe == null)
                return RectangleF.Empty;

            string[] coords = xe.InnerText.Split(new char[] { ',' });
            return new RectangleF()
            {
                X = ValueConverter.ParseSingle(coords[0].Trim()),
                Y = ValueConverter.ParseSingle(coords[1].Trim()),
                Width = ValueConverter.ParseSingle(coords[2].Trim()),
                Height = ValueConverter.ParseSingle(coords[3].Trim())
            };
        }

        /// <summary>
        /// Reads a PointF value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The PointF value.</returns>
        public PointF ReadPointF(string elementName, XmlElement parentElement)
        {
            XmlElement xe = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (xe == null)
                return PointF.Empty;

            return GetPointFFromString(xe.InnerText);
        }

        private static PointF GetPointFFromString(string coords)
        {
            string[] values = coords.Split(new char[] { ',' });
            return new PointF()
            {
                X = ValueConverter.ParseSingle(values[0].Trim()),
                Y = ValueConverter.ParseSingle(values[1].Trim())
            };
        }

        /// <summary>
        /// Reads an array of floating-point values from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="subElementName">Name of the sub-element for each value
        /// in the array.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The float array value.</returns>
        public float[] ReadFloatArray(string elementName, string subElementName, 
            XmlElement parentElement)
        {
            XmlElement array = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (array == null)
                return null;

            int i = 0;
            ArrayList values = ScheduleDateHelpers.SelectNodeList(array, subElementName);
            float[] result = new float[values.Count];
            foreach (XmlElement xe in values)
                result[i++] = ValueConverter.ParseSingle(xe.InnerText);

            return result;
        }

        /// <summary>
        /// Reads an array of color values from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="subElementName">Name of the sub-element for each value
        /// in the array.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The color array value.</returns>
        public Color[] ReadColorArray(string elementName, string subElementName, 
            XmlElement parentElement)
        {
            XmlElement array = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (array == null)
                return null;

            int i = 0;
            ArrayList values = ScheduleDateHelpers.SelectNodeList(array, subElementName);
            Color[] result = new Color[values.Count];
            foreach (XmlElement xe in values)
                result[i++] = ValueConverter.ParseColor(xe.InnerText);

            return result;
        }

        /// <summary>
        /// Reads a DateTime value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The DateTime value.</returns>
        public DateTime ReadDateTime(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return DateTime.MinValue;

            return new DateTime(ReadInt("Year", xe), ReadInt("Month", xe), 
                ReadInt("Day", xe), ReadInt("Hour", xe), ReadInt("Minute", xe),
                ReadInt("Second", xe), ReadInt("Millisecond", xe)
                );
        }

        /// <summary>
        /// Reads a Reminder value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The Reminder value.</returns>
        public Reminder ReadReminder(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return null;

            if (xe.IsEmpty)
                return null;
            
            Reminder result = new Reminder();
            result.LoadFrom(xe, this);
            return result;
        }

        /// <summary>
        /// Reads a Recurrence value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The Recurrence value.</returns>
        public Recurrence ReadRecurrence(string elementName, XmlElement parentElement)
        {
            XmlElement xeRec = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xeRec == null)
                return null;

            if (xeRec.IsEmpty)
                return null;

            Recurrence result = new Recurrence();
            result.LoadFrom(xeRec, this);
            return result;
        }

        /// <summary>
        /// Reads a Style value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The Style value.</returns>
        public Style ReadStyle(string elementName, XmlElement parentElement)
        {
			XmlElement xeStyle = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xeStyle == null)
                return null;

            if (xeStyle.IsEmpty)
                return null;

            if (ScheduleDateHelpers.SelectSingleElement(xeStyle, "ContainerName") != null)
            {
                // backwards compatibility
                return new Style(ReadString("ContainerName", xeStyle));
            }

            Style result = new Style();
            result.Borders.CopyFrom(ReadCssBorderStyle("Borders", xeStyle));
            result.Brush = ReadCssBackground("Brush", xeStyle);

            return result;
		}

        /// <summary>
        /// Reads a HeaderStyle value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The HeaderStyle value.</returns>
        public HeaderStyle ReadHeaderStyle(string elementName, XmlElement parentElement)
        {
			XmlElement xeStyle = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xeStyle == null)
                return null;

            if (xeStyle.IsEmpty)
                return null;

            if (ScheduleDateHelpers.SelectSingleElement(xeStyle, "ContainerName") != null)
            {
                // backwards compatibility
                return new HeaderStyle(ReadString("ContainerName", xeStyle));
            }

            HeaderStyle result = new HeaderStyle();
            result.Borders.CopyFrom(ReadCssBorderStyle("Borders", xeStyle));
            result.Brush = ReadCssBackground("Brush", xeStyle);
            result.Font.CopyFrom(ReadFontInfo("Font", xeStyle));
            result.TextAlignment = (TextAlignment)ReadEnum("TextAlignment", xeStyle);
            result.TextColor = ReadColor("TextColor", xeStyle);
            result.TextMargins.CopyFrom(ReadThickness("TextMargins", xeStyle));

            return result;
		}

        /// <summary>
        /// Reads an ItemStyle value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The ItemStyle value.</returns>
        public ItemStyle ReadItemStyle(string elementName, XmlElement parentElement)
        {
			XmlElement xeStyle = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xeStyle == null)
                return null;

            if (xeStyle.IsEmpty)
                return null;

            if (ScheduleDateHelpers.SelectSingleElement(xeStyle, "ContainerName") != null)
            {
                // backwards compatibility
                return new ItemStyle(ReadString("ContainerName", xeStyle));
            }

            ItemStyle result = new ItemStyle();
            result.Borders.CopyFrom(ReadCssBorderStyle("Borders", xeStyle));
            result.Brush = ReadCssBackground("Brush", xeStyle);
            result.Font.CopyFrom(ReadFontInfo("Font", xeStyle));
            result.TextAlignment = (TextAlignment)ReadEnum("TextAlignment", xeStyle);
            result.TextColor = ReadColor("TextColor", xeStyle);
            result.TextMargins.CopyFrom(ReadThickness("TextMargins", xeStyle));

			result.HeaderFont.CopyFrom(ReadFontInfo("HeaderFont", xeStyle));
            result.HeaderTextAlignment = (TextAlignment)ReadEnum("HeaderTextAlignment", xeStyle);
            result.HeaderTextColor = ReadColor("HeaderTextColor", xeStyle);
            result.HeaderTextMargins.CopyFrom(ReadThickness("HeaderTextMargins", xeStyle));
            result.LineColor = ReadColor("LineColor", xeStyle);
            result.FillColor = ReadColor("FillColor", xeStyle);

            return result;
		}

        internal FontInfo ReadFontInfo(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return null;

            string name = ReadString("Name", xe);
            FontUnit size = ReadFontUnit("Size", xe);
            bool bold = ReadBool("Bold", xe);
            bool italic = ReadBool("Italic", xe);
            bool underline = ReadBool("Underline", xe);
            bool strikeout = ReadBool("Strikeout", xe);
            bool overline = ReadBool("Overline", xe);
            string[] names = ReadStringArray("Names", xe);

            WebControl c = new WebControl(HtmlTextWriterTag.Button);
            FontInfo fontInfo = c.Font;
            fontInfo.Bold = bold;
            fontInfo.Name = name;
            fontInfo.Italic = italic;
            fontInfo.Underline = underline;
            fontInfo.Strikeout = strikeout;
            fontInfo.Names = names;
            fontInfo.Size = size;
            fontInfo.Overline = overline;
            return fontInfo;
        }

        internal CssBorderStyle  ReadCssBorderStyle(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return null;

            return new CssBorderStyle()
            {
                AllColor = ReadColor("AllColor", xe),
                AllWidth = ReadUnit("AllWidth", xe),
                AllStyle = (System.Web.UI.WebControls.BorderStyle)ReadEnum("AllStyle", xe),
                BottomColor = ReadColor("BottomColor", xe),
                BottomWidth = ReadUnit("BottomWidth", xe),
                BottomStyle = (System.Web.UI.WebControls.BorderStyle)ReadEnum("BottomStyle", xe),
                LeftColor = ReadColor("LeftColor", xe),
                LeftWidth = ReadUnit("LeftWidth", xe),
                LeftStyle = (System.Web.UI.WebControls.BorderStyle)ReadEnum("LeftStyle", xe),
                RightColor = ReadColor("RightColor", xe),
                RightWidth = ReadUnit("RightWidth", xe),
                RightStyle = (System.Web.UI.WebControls.BorderStyle)ReadEnum("RightStyle", xe),
                TopColor = ReadColor("TopColor", xe),
                TopWidth = ReadUnit("TopWidth", xe),
                TopStyle = (System.Web.UI.WebControls.BorderStyle)ReadEnum("TopStyle", xe)
            };
        }

        internal CssBackground ReadCssBackground(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return null;

            return new CssBackground()
            {
                Attachment = (BackgroundAttachment)ReadEnum("Attachment", xe),
                Color = ReadColor("Color", xe),
                Image = ReadString("Image", xe),
                PositionX = ReadString("PositionX", xe),
                PositionY = ReadString("PositionY", xe),
                Repeat = (BackgroundRepeat)ReadEnum("Repeat", xe)
            };
        }

        internal Thickness ReadThickness(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return null;

            return new Thickness()
            {
                All = ReadUnit("All", xe),
                Bottom = ReadUnit("Bottom", xe),
                Left = ReadUnit("Left", xe),
                Right = ReadUnit("Right", xe),
                Top = ReadUnit("Top", xe)
            };
        }

        /// <summary>
        /// Reads a Font value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The Font value.</returns>
        public Font ReadFont(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return null;

            string name = ReadString("Name", xe);
            float size = ReadFloat("Size", xe);
            GraphicsUnit unit = (GraphicsUnit)ReadEnum("Unit", xe);
            bool bold = ReadBool("Bold", xe);
            bool italic = ReadBool("Italic", xe);
            bool underline = ReadBool("Underline", xe);
            bool strikeout = ReadBool("Strikeout", xe);
            int gdiCharSet = ReadInt("GdiCharSet", xe);

            FontStyle fontStyle = FontStyle.Regular;
            if (bold)
            {
                fontStyle = fontStyle | FontStyle.Bold;
            }
            if (italic)
            {
                fontStyle = fontStyle | FontStyle.Italic;
            }
            if (underline)
            {
                fontStyle = fontStyle | FontStyle.Underline;
            }
            if (strikeout)
            {
                fontStyle = fontStyle | FontStyle.Strikeout;
            }
            return new Font(name, size, fontStyle, unit, (byte)gdiCharSet);
        }

        internal Unit ReadUnit(string elementName, XmlElement parentElement)
        {
            return ValueConverter.ParseUnit(ReadString(elementName, parentElement));
        }

        internal string[] ReadStringArray(string elementName, XmlElement parentElement)
        {
            return ValueConverter.ParseFontNames(ReadString(elementName, parentElement));
        }

        internal FontUnit ReadFontUnit(string elementName, XmlElement parentElement)
        {
            return ValueConverter.ParseFontUnit(ReadString(elementName, parentElement));
        }

        /// <summary>
        /// Reads a value from the specified element.
        /// </summary>
         /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The value as an enumeration.</returns>
        public object ReadEnum(string elementName, XmlElement parentElement)
        {
            return ReadInt(elementName, parentElement);
        }

        /// <summary>
        /// Reads a Stream value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The Stream value.</returns>
        public Stream ReadStream(string elementName, XmlElement parentElement)
        {
            return ValueConverter.Base64ToStream(ReadString(elementName, parentElement));
        }

        /// <summary>
        /// Reads an Image value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The Image value.</returns>
        public System.Drawing.Image ReadImage(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return null;

            int index = ValueConverter.ParseInt32(xe.GetAttribute("si"));
            if (!images.Contains(index))
                return null;

            return images[index] as System.Drawing.Image;
        }

        internal void ReadImages(XmlElement parentElement)
        {
            XmlElement ximgs = ScheduleDateHelpers.SelectSingleElement(parentElement, "Bitmaps");
            if (ximgs != null)
            {
                foreach (XmlElement item in ScheduleDateHelpers.SelectNodeList(ximgs, "Bmp"))
                {
                    int id = ValueConverter.ParseInt32(item.GetAttribute("id"));
                    System.Drawing.Image im = ValueConverter.Base64ToImage(item.InnerText);
                    if (im != null)
                        images[id] = im;
                }
            }
        }
        
        /// <summary>
        /// Reads a Color value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The Color value.</returns>
        public Color ReadColor(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return Color.Black;

            return ValueConverter.ParseColor(xe.InnerText);
        }

        /// <summary>
        /// Reads a StringFormat value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The StringFormat value.</returns>
        public StringFormat ReadStringFormat(string elementName, XmlElement parentElement)
        {
            XmlElement xe = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (xe == null)
                return null;

            return new StringFormat()
            {
                Alignment = (StringAlignment)ReadEnum("Alignment", xe),
                FormatFlags = (StringFormatFlags)ReadEnum("FormatFlags", xe),
                LineAlignment = (StringAlignment)ReadEnum("LineAlignment", xe),
                Trimming = (StringTrimming)ReadEnum("Trimming", xe)
            };
        }

        /// <summary>
        /// Reads a Hashtable value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The Hashtable value.</returns>
        public Hashtable ReadHashtable(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return null;

            Hashtable result = new Hashtable();
            foreach (XmlElement xeEntry in ScheduleDateHelpers.SelectNodeList(xe, "e"))
            {
                object key = ReadObject("k", xeEntry);
                object value = ReadObject("v", xeEntry);
                result[key] = value;
            }
            return result;
        }

        /// <summary>
        /// Reads an Object value from the specified element.
        /// </summary>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The Object value.</returns>
        public object ReadObject(string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return null;

            int type = 0;
            if (xe.HasAttribute("t"))
                type = ValueConverter.ParseInt32(xe.GetAttribute("t"));

            if (type == 0)
            {
                try
                {
                    Stream st = ReadStream(elementName, parentElement);
                    if (st.Length != 0)
                        return formatter.Deserialize(st);
                }
                catch
                {
                }
                string[] typeAndValue = ReadString(elementName, parentElement).Split(new char[] { ':' }, 2, StringSplitOptions.None);
                Type t = null;
                foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    t = assembly.GetType(typeAndValue[0], false);
                    if (t != null)
                        break;
                }
                if (t != null)
                {
                    TypeConverter convertor = TypeDescriptor.GetConverter(t);
                    if (convertor != null)
                    {
                        if (convertor.CanConvertFrom(typeof(string)))
                        {
                            return convertor.ConvertFrom(typeAndValue[1]);
                        }
                    }
                }
            }
            if (type == 1)
            {
                return ReadString(elementName, parentElement);
            } else if (type == 2)
            {
                return ReadBool(elementName, parentElement);
            }
            else if (type == 3)
            {
                return ReadByte (elementName, parentElement);
            }
            else if (type == 4)
            {
                return ReadChar(elementName, parentElement);
            }
            else if (type == 5)
            {
                return ReadDecimal(elementName, parentElement);
            }
            else if (type == 6)
            {
                return ReadDouble(elementName, parentElement);
            }
            else if (type == 7)
            {
                return ReadShort(elementName, parentElement);
            }
            else if (type == 8)
            {
                return ReadInt(elementName, parentElement);
            }
            else if (type == 9)
            {
                return ReadLong(elementName, parentElement);
            }
            else if (type == 10)
            {
                return ReadSByte(elementName, parentElement);
            }
            else if (type == 11)
            {
                return ReadFloat(elementName, parentElement);
            }
            else if (type == 12)
            {
                return ReadUShort(elementName, parentElement);
            }
            else if (type == 13)
            {
                return ReadUInt(elementName, parentElement);
            } 
            else if (type == 14)
            {
                return ReadULong(elementName, parentElement);
            }                            

            return null;
        }


        /// <summary>
        /// Reads an object from the specified XML element. In this overload,
        /// indexed tag properties are supported.
        /// </summary>
        /// <param name="item">The object that owns the tag.</param>
        /// <param name="elementName">Name of the element to read from.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <returns>The tag value.</returns>
        public object ReadTag(object item, string elementName, XmlElement parentElement)
        {
            XmlElement xe = ScheduleDateHelpers.SelectSingleElement(parentElement, elementName);
            if (xe == null)
                return null;

            object tag = null;
            if (!Schedule.RaiseDeserializeTag(item, ref tag, xe, this))
            {
                // Read tag value, default algorithm
                return ReadObject(elementName, parentElement);
            }
            return tag;
        }

        //------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the XmlDocument object of the context.
        /// </summary>
        public XmlDocument XmlDocument
        {
            get { return document; }
        }

        public int ClassVersion
        {
            get
            {
                return classVersion;
            }
        }        
    }
}
