using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;

namespace IxvoTran.Scheduling
{
    public sealed class XmlSerializationContext : SerializationContext
    {
        XmlDocument document_;
        Hashtable brushes;
        Hashtable images;
        BinaryFormatter formatter;

        int classVersion;

        XmlOptions xmlOptions;
        public XmlSerializationContext(
            Schedule schedule,
            int fileVersion,
            XmlDocument document)
            : base(schedule, fileVersion)
        {
            XmlOptions = schedule != null ? schedule.XmlOptions : new XmlOptions();

            document_ = document;
            brushes = new Hashtable();
            images = new Hashtable();
            formatter = new BinaryFormatter();
            formatter.Binder = new TypeNameBinder();
        }

        public XmlSerializationContext(
           Schedule schedule,
           XmlDocument document)
           : this(schedule, 7, document)
        {
        }

        internal void SaveItem(
            Item item,
            XmlElement itemElement,
            string elementName)
        {
            bool shouldAppendElement = false;
            XmlElement childElement;
            if (!string.IsNullOrEmpty(elementName))
            {
                shouldAppendElement = true;
                childElement = document_.CreateElement(elementName);
                itemElement.AppendChild(childElement);
            }
            else
            {
                childElement = itemElement;
            }

            if (Schedule.IdentifiableClasses.ContainsKey(item.GetType()))
            {
                var identityInfo = Schedule.IdentifiableClasses[item.GetType()];
                if (identityInfo != null)
                {
                    if (shouldAppendElement)
                    {
                        childElement.SetAttribute("classId", identityInfo.ClassId);
                        childElement.SetAttribute(
                            "classVersion",
                            StringValueConverter.IntToString(identityInfo.ClassVersion));
                    }
                    else
                    {
                        WriteString(identityInfo.ClassId, "classId", childElement);
                        WriteInt(identityInfo.ClassVersion, "classVersion", childElement);
                    }

                    item.SaveTo(childElement, this);

                    return;
                }
            }
            throw new InvalidOperationException(
                string.Format("Cannot serialize instances of {0}.", item));
        }

        internal void SaveResource(
            Resource resource,
            XmlElement itemElement,
            string elementName)
        {
            XmlElement childElement = document_.CreateElement(elementName);
            itemElement.AppendChild(childElement);

            if (Schedule.IdentifiableClasses.ContainsKey(resource.GetType()))
            {
                var identityInfo = Schedule.IdentifiableClasses[resource.GetType()];
                if (identityInfo != null)
                {
                    childElement.SetAttribute("classId", identityInfo.ClassId);
                    childElement.SetAttribute(
                        "classVersion",
                        StringValueConverter.IntToString(identityInfo.ClassVersion));

                    resource.SaveTo(childElement, this);

                    return;
                }
            }
            throw new InvalidOperationException(
                string.Format("Cannot serialize instances of {0}.", resource));
        }

        public XmlElement AddChildElement(string elementName, XmlElement parentElement)
        {
            XmlElement childElement = document_.CreateElement(elementName);
            parentElement.AppendChild(childElement);
            return childElement;
        }

        public XmlElement AddChildElement(
           string elementName,
           XmlElement parentElement,
           string innerText)
        {
            XmlElement childElement = AddChildElement(elementName, parentElement);
            childElement.InnerText = innerText;
            return childElement;
        }

        public XmlElement WriteString(string value, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, value);
        }

        public XmlElement WriteBool(bool value, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, StringValueConverter.BoolToString(value));
        }

        public XmlElement WriteChar(char value, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, StringValueConverter.CharToString(value));
        }

        public XmlElement WriteDecimal(decimal value, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, StringValueConverter.DecimalToString(value));
        }

        public XmlElement WriteByte(byte value, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, StringValueConverter.ByteToString(value));
        }

        [CLSCompliant(false)]
        public XmlElement WriteSByte(sbyte value, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, StringValueConverter.SByteToString(value));
        }

        public XmlElement WriteInt(int value, string elementName, XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, StringValueConverter.IntToString(value));
        }

        public XmlElement WriteShort(
            short value,
            string elementName,
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, StringValueConverter.ShortToString(value));
        }

        public XmlElement WriteLong(
            long value,
            string elementName,
            XmlElement parentElement)
        {
            return AddChildElement(
                elementName,
                parentElement,
                StringValueConverter.LongToString(value));
        }

        [CLSCompliant(false)]
        public XmlElement WriteUInt(
            uint value,
            string elementName,
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, StringValueConverter.UIntToString(value));
        }

        [CLSCompliant(false)]
        public XmlElement WriteUShort(
            ushort value,
            string elementName,
            XmlElement parentElement)
        {
            return AddChildElement(elementName, parentElement, StringValueConverter.UShortToString(value));
        }

        [CLSCompliant(false)]
        public XmlElement WriteULong(
           ulong value,
           string elementName,
           XmlElement parentElement)
        {
            return AddChildElement(
                elementName,
                parentElement,
                StringValueConverter.ULongToString(value));
        }

        public XmlElement WriteFloat(
            float value,
            string elementName,
            XmlElement parentElement)
        {
            return AddChildElement(
                elementName,
                parentElement,
                StringValueConverter.FloatToString(value));
        }

        public XmlElement WriteDouble(
            double value,
            string elementName,
            XmlElement parentElement)
        {
            return AddChildElement(
                elementName,
                parentElement,
                StringValueConverter.DoubleToString(value));
        }

        public XmlElement WriteSizeF(
           SizeF value,
           string elementName,
           XmlElement parentElement)
        {
            string sizeString = StringValueConverter.FloatToString(value.Width) + ",";
            sizeString += StringValueConverter.FloatToString(value.Height);
            return AddChildElement(elementName, parentElement, sizeString);
        }

        public XmlElement WriteRectangleF(
           RectangleF value,
           string elementName,
           XmlElement parentElement)
        {
            string rectString = StringValueConverter.FloatToString(value.X) + ",";
            rectString += StringValueConverter.FloatToString(value.Y) + ",";
            rectString += StringValueConverter.FloatToString(value.Width) + ",";
            rectString += StringValueConverter.FloatToString(value.Height);

            return AddChildElement(elementName, parentElement, rectString);
        }

        public XmlElement WritePointF(
            PointF value,
            string elementName,
            XmlElement parentElement)
        {
            return AddChildElement(
                elementName, 
                parentElement,
                GetPointFString(value));
        }

        private string GetPointFString(PointF value)
        {
            string pointString = StringValueConverter.FloatToString(value.X) + ",";
            pointString += StringValueConverter.FloatToString(value.Y);
            return pointString;
        }

#if !WPF && !XAMARIN
        public XmlElement WriteBrush(
            IxvoTran.Drawing.Brush brush,
            string elementName,
            XmlElement parentElement)
        {
            if (brush == null)
                return null;

            int brushId;
            if (brushes.Contains(brush))
            {
                brushId = (int)brushes[brush];
            }
            else
            {
                brushId = brushes.Count;
                brushes[brush] = brushId;
            }

            XmlElement brushElem = AddChildElement(elementName, parentElement);
            brushElem.SetAttribute("id", StringValueConverter.IntToString(brushId));

            return brushElem;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteBrushes(
            XmlElement parentElement)
        {
            XmlElement brushesElem = AddChildElement(
                "brushes",
                parentElement);

            foreach (IxvoTran.Drawing.Brush brush in brushes.Keys)
            {
                int key = (int)brushes[brush];
                XmlElement brushElem = AddChildElement("brush", brushesElem);
                brushElem.SetAttribute("key", StringValueConverter.IntToString(key));

                if (brush is IxvoTran.Drawing.SolidBrush)
                {
                    IxvoTran.Drawing.SolidBrush sb = brush as IxvoTran.Drawing.SolidBrush;
                    brushElem.SetAttribute("type", "solid");
                    WriteColor(sb.Color, "color", brushElem);
                }
                else if (brush is IxvoTran.Drawing.LinearGradientBrush)
                {
                    IxvoTran.Drawing.LinearGradientBrush lgb = brush as IxvoTran.Drawing.LinearGradientBrush;
                    brushElem.SetAttribute("type", "linear");
                    WriteFloat(lgb.Angle, "angle", brushElem);

                    if (lgb.Blend != null)
                    {
                        XmlElement blendElem = AddChildElement("blend", brushElem);
                        WriteFloatArray(lgb.Blend.Positions, "positions", "item", blendElem);
                        WriteFloatArray(lgb.Blend.Factors, "factors", "item", blendElem);
                    }

                    WriteColor(lgb.LinearColors[0], "color0", brushElem);
                    WriteColor(lgb.LinearColors[1], "color1", brushElem);

                    if (lgb.InterpolationColors != null)
                    {
                        XmlElement interpElem = AddChildElement("interpolation", brushElem);
                        WriteFloatArray(lgb.InterpolationColors.Positions, "positions", "item", interpElem);
                        WriteColorArray(lgb.InterpolationColors.Colors, "colors", "color", interpElem);
                    }
                }
                else if (brush is IxvoTran.Drawing.HatchBrush)
                {
                    IxvoTran.Drawing.HatchBrush hb = brush as IxvoTran.Drawing.HatchBrush;
                    brushElem.SetAttribute("type", "hatch");
                    WriteColor(hb.ForegroundColor, "foreground", brushElem);
                    WriteColor(hb.BackgroundColor, "background", brushElem);
                    WriteEnum(hb.HatchStyle, "style", brushElem);
                }
                else if (brush is IxvoTran.Drawing.PathGradientBrush)
                {
                    IxvoTran.Drawing.PathGradientBrush pgb = brush as IxvoTran.Drawing.PathGradientBrush;
                    brushElem.SetAttribute("type", "pathGradient");
                    WritePointF(pgb.CenterPoint, "center", brushElem);
                    WriteColor(pgb.CenterColor, "centerColor", brushElem);
                    WriteColor(pgb.SurroundingColor, "surrounding", brushElem);
                    if (pgb.InterpolationColors != null)
                    {
                        XmlElement interpElem = AddChildElement("blend", brushElem);
                        WriteFloatArray(pgb.InterpolationColors.Positions, "positions", "item", interpElem);
                        WriteColorArray(pgb.InterpolationColors.Colors, "colors", "color", interpElem);
                    }
                }
                else if (brush is IxvoTran.Drawing.TextureBrush)
                {
                    IxvoTran.Drawing.TextureBrush tb = brush as IxvoTran.Drawing.TextureBrush;
                    brushElem.SetAttribute("type", "texture");
                    WriteEnum(tb.WrapMode, "wrap", brushElem);
                    WriteImage(tb.Image, "image", brushElem);
                }
            }
        }
#endif

        public XmlElement WriteFloatArray(
           float[] array,
           string elementName,
           string subElementName,
           XmlElement parentElement)
        {
            if (array == null)
                return null;

            XmlElement arrayElem = AddChildElement(
                elementName,
                parentElement);

            foreach (float elem in array)
                WriteFloat(elem, subElementName, arrayElem);

            return arrayElem;
        }

        public XmlElement WriteColorArray(
           Color[] array,
           string elementName,
           string subElementName,
           XmlElement parentElement)
        {
            if (array == null)
                return null;

            XmlElement arrayElem = AddChildElement(
                elementName,
                parentElement);

            foreach (Color elem in array)
                WriteColor(elem, subElementName, arrayElem);

            return arrayElem;
        }

#if !WPF && !XAMARIN
        public XmlElement WritePen(
            IxvoTran.Drawing.Pen pen,
            string elementName,
            XmlElement parentElement)
        {
            if (pen == null)
                return null;

            XmlElement penElem =
                AddChildElement(elementName, parentElement);

            WriteBrush(pen.Brush, "brush", penElem);
            WriteColor(pen.Color, "color", penElem);
            WriteFloatArray(pen.CompoundArray, "compound", "item", penElem);
            WriteFloat(pen.DashOffset, "dashOffset", penElem);
            WriteFloatArray(pen.DashPattern, "dashPattern", "item", penElem);
            WriteEnum(pen.DashStyle, "dashStyle", penElem);
            WriteEnum(pen.LineJoin, "lineJoin", penElem);
            WriteFloat(pen.MiterLimit, "miterLimit", penElem);
            WriteFloat(pen.Width, "width", penElem);

            return penElem;
        }
#endif

        public XmlElement WriteDateTime(
            DateTime value,
            string elementName,
            XmlElement parentElement)
        {
            XmlElement dateElem =
                AddChildElement(elementName, parentElement);

            WriteInt(value.Year, "year", dateElem);
            WriteInt(value.Month, "month", dateElem);
            WriteInt(value.Day, "day", dateElem);
            WriteInt(value.Hour, "hour", dateElem);
            WriteInt(value.Minute, "minute", dateElem);
            WriteInt(value.Second, "second", dateElem);
            WriteInt(value.Millisecond, "millisecond", dateElem);

            return dateElem;
        }

        public XmlElement WriteReminder(
           Reminder reminder,
           string elementName,
           XmlElement parentElement)
        {
            XmlElement reminderElem = AddChildElement(elementName, parentElement);
            if (reminder != null)
            {
                reminder.SaveTo(reminderElem, this);
            }

            return reminderElem;
        }

        public XmlElement WriteRecurrence(
            Recurrence recurrence,
            string elementName,
            XmlElement parentElement)
        {
            XmlElement recurrenceElem = AddChildElement(elementName, parentElement);
            if (recurrence != null)
            {
                recurrence.SaveTo(recurrenceElem, this);
            }

            return recurrenceElem;
        }

#if !WPF && !XAMARIN
        public XmlElement WriteCustomBrushes(
           CustomBrushes customBrushes,
           string elementName,
           XmlElement parentElement)
        {
            XmlElement brushesElem = AddChildElement(elementName, parentElement);
            WriteBrush(customBrushes.PrimaryBrush, "brush1", brushesElem);
            WriteBrush(customBrushes.SecondaryBrush, "brush2", brushesElem);
            return brushesElem;
        }

        public XmlElement WriteStyle(
            Style style,
            string elementName,
            XmlElement parentElement)
        {
            XmlElement styleElem = AddChildElement(elementName, parentElement);

            if (style != null)
            {
                WriteColor(style.BorderBottomColor, "bbColor", styleElem);
                WriteInt(style.BorderBottomWidth, "bbWidth", styleElem);
                WriteColor(style.BorderLeftColor, "blColor", styleElem);
                WriteInt(style.BorderLeftWidth, "blWidth", styleElem);
                WriteColor(style.BorderRightColor, "brColor", styleElem);
                WriteInt(style.BorderRightWidth, "brWidth", styleElem);
                WriteColor(style.BorderTopColor, "btColor", styleElem);
                WriteInt(style.BorderTopWidth, "btWidth", styleElem);
                WriteBrush(style.Brush, "brush", styleElem);
                WriteColor(style.FillColor, "fillColor", styleElem);
                WriteFont(style.Font, "font", styleElem);

                WriteColor(style.HeaderBorderBottomColor, "hbbColor", styleElem);
                WriteInt(style.HeaderBorderBottomWidth, "hbbWidth", styleElem);
                WriteColor(style.HeaderBorderLeftColor, "hblColor", styleElem);
                WriteInt(style.HeaderBorderLeftWidth, "hblWidth", styleElem);
                WriteColor(style.HeaderBorderRightColor, "hbrColor", styleElem);
                WriteInt(style.HeaderBorderRightWidth, "hbrWidth", styleElem);
                WriteColor(style.HeaderBorderTopColor, "hbtColor", styleElem);
                WriteInt(style.HeaderBorderTopWidth, "hbtWidth", styleElem);
                WriteBrush(style.HeaderBrush, "hbrush", styleElem);
                WriteFont(style.HeaderFont, "hfont", styleElem);
                WriteString(style.HeaderTextAlignment.ToString(), "htextAlignment", styleElem);
                WriteInt(style.HeaderTextBottomMargin, "htbMargin", styleElem);
                WriteColor(style.HeaderTextColor, "htextColor", styleElem);
                WriteInt(style.HeaderTextLeftMargin, "htlMargin", styleElem);
                WriteInt(style.HeaderTextRightMargin, "htrMargin", styleElem);
                WriteInt(style.HeaderTextTopMargin, "httMargin", styleElem);
                WriteColor(style.HeaderTextShadowColor, "htshadowColor", styleElem);
                WriteInt(style.HeaderTextShadowOffset, "htshadowOffset", styleElem);
                WriteEnum(style.HeaderTextShadowStyle, "htshadowStyle", styleElem);

                WriteImage(style.Image, "image", styleElem);
                WriteString(style.ImageAlignment.ToString(), "imageAlignment", styleElem);
                WriteInt(style.ImageIndex, "imageIndex", styleElem);
                WriteInt(style.ImageTransparency, "imageTransp", styleElem);
                WriteColor(style.LineColor, "lineColor", styleElem);
                WriteString(style.TextAlignment.ToString(), "textAlignment", styleElem);
                WriteInt(style.TextBottomMargin, "tbMargin", styleElem);
                WriteColor(style.TextColor, "textColor", styleElem);
                WriteInt(style.TextLeftMargin, "tlMargin", styleElem);
                WriteInt(style.TextRightMargin, "trMargin", styleElem);
                WriteInt(style.TextTopMargin, "ttMargin", styleElem);

                WriteColor(style.TextShadowColor, "shadowColor", styleElem);
                WriteInt(style.TextShadowOffset, "shadowOffset", styleElem);
                WriteEnum(style.TextShadowStyle, "shadowStyle", styleElem);

                if (style.HeaderTextAngle_ != null)
                    WriteFloat((float)style.HeaderTextAngle_, "headerAngle", styleElem);
            }

            return styleElem;
        }
#endif

        public XmlElement WriteFont(
            Font font,
            string elementName,
            XmlElement parentElement)
        {
            if (font == null)
                return null;

            XmlElement fontElem =
                AddChildElement(elementName, parentElement);

            WriteString(font.Name, "name", fontElem);
            WriteFloat(font.Size, "size", fontElem);
            WriteEnum(font.Unit, "unit", fontElem);
            WriteBool(font.Bold, "bold", fontElem);
            WriteBool(font.Italic, "italic", fontElem);
            WriteBool(font.Underline, "underline", fontElem);
            WriteBool(font.Strikeout, "strikeout", fontElem);
            WriteInt(font.GdiCharSet, "gdiCharSet", fontElem);

            return fontElem;
        }

        public XmlElement WriteEnum(
            object value,
            string elementName,
            XmlElement parentElement)
        {
            return WriteInt((int)value, elementName, parentElement);
        }

        public XmlElement WriteStream(
            Stream stream,
            string elementName,
            XmlElement parentElement)
        {
            return WriteString(StringValueConverter.StreamToBase64(stream), elementName, parentElement);
        }

        public XmlElement WriteImage(
            Image image,
            string elementName,
            XmlElement parentElement)
        {
            if (image == null)
                return null;

            int imageId;
            if (images.Contains(image))
            {
                imageId = (int)images[image];
            }
            else
            {
                imageId = images.Count;
                images[image] = imageId;
            }

            XmlElement imageElem = AddChildElement(elementName, parentElement);
            imageElem.SetAttribute("id", StringValueConverter.IntToString(imageId));

            return imageElem;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteImages(
            XmlElement parentElement)
        {
            XmlElement imagesElem = AddChildElement(
                "images",
                parentElement);
            imagesElem.SetAttribute("count", StringValueConverter.IntToString(images.Count));

            foreach (Image image in images.Keys)
            {
                int key = (int)images[image];
                XmlElement imageElem = AddChildElement("image", imagesElem);
                imageElem.SetAttribute("key", StringValueConverter.IntToString(key));
                string strImage = StringValueConverter.ImageToBase64(image);
                imageElem.InnerText = strImage;
            }
        }

        public XmlElement WriteColor(
             Color color,
             string elementName,
             XmlElement parentElement)
        {
            return AddChildElement(
                elementName,
                parentElement,
                StringValueConverter.ColorToString(color));
        }

        public XmlElement WriteStringFormat(
            StringFormat stringFormat,
            string elementName,
            XmlElement parentElement)
        {
            if (stringFormat == null)
                return null;

            XmlElement formatElem =
                AddChildElement(elementName, parentElement);

            WriteEnum(stringFormat.Alignment, "alignment", formatElem);
            WriteEnum(stringFormat.FormatFlags, "flags", formatElem);
            WriteEnum(stringFormat.LineAlignment, "lineAlignment", formatElem);
            WriteEnum(stringFormat.Trimming, "trimming", formatElem);

            return formatElem;
        }

        public XmlElement WriteHashtable(
            Hashtable hashtable,
            string elementName,
            XmlElement parentElement)
        {
            if (hashtable == null)
                return null;

            XmlElement hashtableElem =
                AddChildElement(elementName, parentElement);

            foreach (object key in hashtable.Keys)
            {
                var value = hashtable[key];
                var subElem = AddChildElement("eValue", hashtableElem);

                WriteObject(key, "key", subElem);
                WriteObject(value, "value", subElem);
            }
            return hashtableElem;
        }

        public XmlElement WriteXmlObject(
            object objectValue,
            string elementName,
            XmlElement parentElement)
        {
            if (objectValue == null) return null;

            XmlElement element = AddChildElement(elementName, parentElement);
            element.SetAttribute("type", "XmlSerializer");
            element.SetAttribute("className", objectValue.GetType().FullName);

            var serializer = new XmlSerializer(objectValue.GetType());
            using (var writer = new StringWriter())
            {
                var settings = new XmlWriterSettings() { OmitXmlDeclaration = true };
                using (var xmlWriter = XmlWriter.Create(writer, settings))
                {
                    serializer.Serialize(xmlWriter, objectValue, new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
                }

                string xmlData = writer.ToString();
                var doc = new XmlDocument();
                doc.LoadXml(xmlData);
                element.AppendChild(element.OwnerDocument.ImportNode(doc.DocumentElement, true));
            }

            return element;
        }

        private XmlElement WriteObject(
            object value,
            string elementName,
            XmlElement parentElement,
            bool throwIfInvalid)
        {
            if (value == null)
                return null;

            int typeCode = 0;
            XmlElement resultElem = null;

            if (value is string)
            {
                typeCode = 1;
                resultElem = WriteString(
                    (string)value,
                    elementName,
                    parentElement);
            }
            else if (value is bool)
            {
                typeCode = 2;
                resultElem = WriteBool(
                    (bool)value,
                    elementName,
                    parentElement);
            }
            else if (value is byte)
            {
                typeCode = 3;
                resultElem = WriteByte(
                    (byte)value,
                    elementName,
                    parentElement);
            }
            else if (value is char)
            {
                typeCode = 4;
                resultElem = WriteChar(
                    (char)value,
                    elementName,
                    parentElement);
            }
            else if (value is decimal)
            {
                typeCode = 5;
                resultElem = WriteDecimal(
                    (decimal)value,
                    elementName,
                    parentElement);
            }
            else if (value is double)
            {
                typeCode = 6;
                resultElem = WriteDouble(
                    (double)value,
                    elementName,
                    parentElement);
            }
            else if (value is short)
            {
                typeCode = 7;
                resultElem = WriteShort(
                    (short)value,
                    elementName,
                    parentElement);
            }
            else if (value is int)
            {
                typeCode = 8;
                resultElem = WriteInt(
                    (int)value,
                    elementName,
                    parentElement);
            }
            else if (value is long)
            {
                typeCode = 9;
                resultElem = WriteLong(
                    (long)value,
                    elementName,
                    parentElement);
            }
            else if (value is sbyte)
            {
                typeCode = 10;
                resultElem = WriteSByte(
                    (sbyte)value,
                    elementName,
                    parentElement);
            }
            else if (value is float)
            {
                typeCode = 11;
                resultElem = WriteFloat(
                    (float)value,
                    elementName,
                    parentElement);
            }
            else if (value is ushort)
            {
                typeCode = 12;
                resultElem = WriteUShort(
                    (ushort)value,
                    elementName,
                    parentElement);
            }
            else if (value is uint)
            {
                typeCode = 13;
                resultElem = WriteUInt(
                    (uint)value,
                    elementName,
                    parentElement);
            }
            else if (value is ulong)
            {
                typeCode = 14;
                resultElem = WriteULong(
                    (ulong)value,
                    elementName,
                    parentElement);
            }
            else
            {
                typeCode = 0;

                if (this.XmlOptions.UseXmlSerializer)
                    resultElem = WriteXmlObject(value, elementName, parentElement);
                else
                {
#pragma warning disable SYSLIB0050
                    var stream = new MemoryStream();

                    // This call fails if the object is not serializable; unless
                    // throwIfInvalid is set, a type converter is tried instead.
                    bool failed = false;
                    try
                    {
                        formatter.Serialize(stream, value);
                    }
                    catch (SerializationException)
                    {
                        if (throwIfInvalid)
                        {
                            stream.Close();
                            throw;
                        }

                        failed = true;
                    }

                    if (!failed)
                    {
                        stream.Position = 0;
                        resultElem = WriteStream(stream, elementName, parentElement);
                    }
                    else
                    {
                        TypeConverter converter = TypeDescriptor.GetConverter(value);
                        if (converter != null && converter.CanConvertTo(typeof(string)))
                        {
                            // If the value is not serializable, check if we have a type converter for it. 
                            // The type name prefix is used to locate a converter on read.
                            string stringValue = string.Format(
                                "{0}:{1}",
                                value.GetType().FullName,
                                converter.ConvertTo(
                                    null,
                                    System.Globalization.CultureInfo.InvariantCulture,
                                    value,
                                    typeof(string)) as string);

                            resultElem = WriteString(
                                stringValue,
                                elementName,
                                parentElement);
                        }
                    }
#pragma warning restore SYSLIB0050
                }
            }

            if (resultElem != null)
                resultElem.SetAttribute("typeCode", StringValueConverter.IntToString(typeCode));

            return resultElem;
        }

        public XmlElement WriteObject(
            object value,
            string elementName,
            XmlElement parentElement)
        {
            return WriteObject(value, elementName, parentElement, true);
        }

        public XmlElement WriteTag(object item, object tagValue, string elementName, XmlElement parentElement)
        {
            if (tagValue == null)
                return null;

            var tagElem = AddChildElement(elementName, parentElement);

            if (!Schedule.SaveTag(item, tagValue, tagElem, this))
            {
                parentElement.RemoveChild(tagElem);
                tagElem = WriteObject(tagValue, elementName, parentElement, false);
            }

            return tagElem;
        }

        internal Item ReadItem(XmlElement element)
        {
            // Note: These choices are made in order to support an older version of 
            // the library, where the two properties were named differently.
            string classId;
            if (element.HasAttribute("classId"))
            {
                classId = element.GetAttribute("classId");
            }
            else
            {
                classId = element.GetAttribute("item1");
            }

            if (classId == "")
            {
                classId = ReadString("classId", element);
                if (classId == "")
                    classId = ReadString("item1", element);
            }

            if (classId == "")
            {
                classId = ReadString("item2", element);
            }

            int classVersion;
            if (element.HasAttribute("classVersion"))
            {
                classVersion = StringValueConverter.ParseInt(element.GetAttribute("classVersion"));
            }
            else
            {
                classVersion = ReadInt("classVersion", element);
            }

            Item result = CreateItem(classId);
            this.classVersion = classVersion;
            result.LoadFrom(element, this);
            return result;
        }

        internal Resource ReadResource(XmlElement element)
        {
            string classId;
            if (element.HasAttribute("classId"))
            {
                classId = element.GetAttribute("classId");
            }
            else
            {
                classId = element.GetAttribute("item1");
            }

            int classVersion = 1;
            if (element.HasAttribute("classVersion"))
            {
                classVersion = StringValueConverter.ParseInt(element.GetAttribute("classVersion"));
            }

            Resource result = CreateResource(classId);
            this.classVersion = classVersion;
            result.LoadFrom(element, this);
            return result;
        }

        public string ReadString(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem = ScheduleHelpers.SelectSingleElement(parentElement, elementName);
            if (resultElem == null)
                return "";

            return resultElem.InnerText;
        }

        public bool ReadBool(string elementName, XmlElement parentElement, bool defaultValue)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return defaultValue;

            return StringValueConverter.ParseBool(resultElem.InnerText);
        }

        public bool ReadBool(string elementName, XmlElement parentElement)
        {
            return ReadBool(elementName, parentElement, false);
        }

        public decimal ReadDecimal(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return decimal.Zero;

            return StringValueConverter.ParseDecimal(resultElem.InnerText);
        }

        public byte ReadByte(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return 0;

            return StringValueConverter.ParseByte(resultElem.InnerText);
        }

        [CLSCompliant(false)]
        public sbyte ReadSByte(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return 0;

            return StringValueConverter.ParseSByte(resultElem.InnerText);
        }

        public char ReadChar(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return 'a';

            return StringValueConverter.ParseFirstChar(resultElem.InnerText);
        }

        public int ReadInt(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return 0;

            return StringValueConverter.ParseIntOrDefault(resultElem.InnerText, 0);
        }

        public short ReadShort(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return 0;

            return StringValueConverter.ParseShort(resultElem.InnerText);
        }

        public long ReadLong(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return 0;

            return StringValueConverter.ParseLong(resultElem.InnerText);
        }

        [CLSCompliant(false)]
        public uint ReadUInt(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return 0;

            return StringValueConverter.ParseUInt(resultElem.InnerText);
        }

        [CLSCompliant(false)]
        public ushort ReadUShort(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return 0;

            return StringValueConverter.ParseUShort(resultElem.InnerText);
        }

        [CLSCompliant(false)]
        public ulong ReadULong(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return 0;

            return StringValueConverter.ParseULong(resultElem.InnerText);
        }

        public float ReadFloat(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return 0;

            return StringValueConverter.ParseFloat(resultElem.InnerText);
        }

        public double ReadDouble(string elementName, XmlElement parentElement)
        {
            XmlElement resultElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (resultElem == null)
                return 0.0;

            return StringValueConverter.ParseDouble(resultElem.InnerText);
        }

        public SizeF ReadSizeF(string elementName, XmlElement parentElement)
        {
            XmlNode resultNode = parentElement.SelectSingleNode(elementName);
            XmlElement resultElem = resultNode as XmlElement;
            if (resultElem == null) return SizeF.Empty;

            string[] parts = resultElem.InnerText.Split(',');

            SizeF result = new SizeF();
            result.Width = StringValueConverter.ParseFloat(parts[0].Trim());
            result.Height = StringValueConverter.ParseFloat(parts[1].Trim());

            return result;
        }

        public RectangleF ReadRectangleF(string elementName, XmlElement parentElement)
        {
            XmlNode resultNode = parentElement.SelectSingleNode(elementName);
            XmlElement resultElem = resultNode as XmlElement;
            if (resultElem == null) return RectangleF.Empty;

            string[] parts = resultElem.InnerText.Split(',');

            RectangleF result = new RectangleF();
            result.X = StringValueConverter.ParseFloat(parts[0].Trim());
            result.Y = StringValueConverter.ParseFloat(parts[1].Trim());
            result.Width = StringValueConverter.ParseFloat(parts[2].Trim());
            result.Height = StringValueConverter.ParseFloat(parts[3].Trim());

            return result;
        }

        public PointF ReadPointF(string elementName, XmlElement parentElement)
        {
            XmlNode result = parentElement.SelectSingleNode(elementName);

            XmlElement element = result as XmlElement;
            if (element == null)
                return PointF.Empty;

            return ReadPointF(element.InnerText);
        }

        private PointF ReadPointF(string value)
        {
            string[] parts = value.Split(',');

            PointF result = new PointF();
            result.X = StringValueConverter.ParseFloat(parts[0].Trim());
            result.Y = StringValueConverter.ParseFloat(parts[1].Trim());

            return result;
        }

#if !WPF && !XAMARIN
        public IxvoTran.Drawing.Brush ReadBrush(string elementName, XmlElement parentElement)
        {
            XmlElement brushElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (brushElem == null)
                return null;

            XmlElement classElem;

            if (brushElem.HasAttribute("id"))
            {
                int key = StringValueConverter.ParseInt(brushElem.GetAttribute("id"));
                if (!brushes.Contains(key))
                    return null;

                return brushes[key] as IxvoTran.Drawing.Brush;
            }
            else
            {
                classElem =
                    ScheduleHelpers.SelectSingleElement(brushElem, "item2");

                if (classElem != null)
                {
                    return IxvoTran.Drawing.GraphicObject.Deserialize(classElem.InnerText) as IxvoTran.Drawing.Brush;
                }
            }

            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ReadBrushes(
            XmlElement parentElement)
        {
            XmlElement brushesElem =
                ScheduleHelpers.SelectSingleElement(parentElement, "brushes");

            if (brushesElem == null)
                return;

            ArrayList elements = ScheduleHelpers.SelectNodesAsList(
                brushesElem,
                "brush");

            foreach (XmlElement element in elements)
            {
                IxvoTran.Drawing.Brush brush = null;

                int key = StringValueConverter.ParseInt(
                    element.GetAttribute("key"));

                string attrib = element.GetAttribute("type");

                if ("solid" == attrib)
                {
                    brush = new IxvoTran.Drawing.SolidBrush(Color.Empty);
                    (brush as IxvoTran.Drawing.SolidBrush).Color = ReadColor("color", element);
                }
                else if ("linear" == attrib)
                {
                    brush = new IxvoTran.Drawing.LinearGradientBrush(Color.Empty, Color.Empty, 0f);
                    (brush as IxvoTran.Drawing.LinearGradientBrush).Angle =
                        ReadFloat("angle", element);

                    XmlElement blendElem =
                        element.SelectSingleNode("blend") as XmlElement;

                    if (blendElem != null)
                    {
                        float[] positions = ReadFloatArray(
                            "positions",
                            "item",
                            blendElem);

                        float[] factors = ReadFloatArray(
                            "factors",
                            "item",
                            blendElem);

                        (brush as IxvoTran.Drawing.LinearGradientBrush).Blend =
                            new Blend();

                        (brush as IxvoTran.Drawing.LinearGradientBrush).Blend.Positions = positions;
                        (brush as IxvoTran.Drawing.LinearGradientBrush).Blend.Factors = factors;
                    }

                    (brush as IxvoTran.Drawing.LinearGradientBrush).LinearColors[0] =
                        ReadColor("color0", element);
                    (brush as IxvoTran.Drawing.LinearGradientBrush).LinearColors[1] =
                        ReadColor("color1", element);

                    XmlElement interpElem =
                        element.SelectSingleNode("interpolation") as XmlElement;

                    if (interpElem != null)
                    {
                        float[] positions = ReadFloatArray(
                            "positions",
                            "item",
                            interpElem);

                        Color[] colors = ReadColorArray(
                            "colors",
                            "color",
                            interpElem);

                        (brush as IxvoTran.Drawing.LinearGradientBrush).InterpolationColors =
                            new ColorBlend();

                        (brush as IxvoTran.Drawing.LinearGradientBrush).InterpolationColors.Positions = positions;
                        (brush as IxvoTran.Drawing.LinearGradientBrush).InterpolationColors.Colors = colors;
                    }
                }
                else if ("hatch" == attrib)
                {
                    brush = new IxvoTran.Drawing.HatchBrush(HatchStyle.Percent50, Color.Empty);
                    (brush as IxvoTran.Drawing.HatchBrush).ForegroundColor =
                        ReadColor("foreground", element);
                    (brush as IxvoTran.Drawing.HatchBrush).BackgroundColor =
                        ReadColor("background", element);
                    (brush as IxvoTran.Drawing.HatchBrush).HatchStyle =
                        (HatchStyle)ReadEnum("style", element);
                }
                else if ("pathGradient" == attrib)
                {
                    brush = new IxvoTran.Drawing.PathGradientBrush(Color.Empty, Color.Empty);
                    (brush as IxvoTran.Drawing.PathGradientBrush).CenterPoint =
                        ReadPointF("center", element);
                    (brush as IxvoTran.Drawing.PathGradientBrush).CenterColor =
                        ReadColor("centerColor", element);
                    (brush as IxvoTran.Drawing.PathGradientBrush).SurroundingColor =
                        ReadColor("surrounding", element);

                    XmlElement interpElem =
                        element.SelectSingleNode("blend") as XmlElement;

                    if (interpElem != null)
                    {
                        float[] positions = ReadFloatArray(
                            "positions",
                            "item",
                            interpElem);

                        Color[] colors = ReadColorArray(
                            "colors",
                            "color",
                            interpElem);

                        (brush as IxvoTran.Drawing.PathGradientBrush).InterpolationColors =
                            new ColorBlend();

                        (brush as IxvoTran.Drawing.PathGradientBrush).InterpolationColors.Positions = positions;
                        (brush as IxvoTran.Drawing.PathGradientBrush).InterpolationColors.Colors = colors;
                    }
                }
                else if ("texture" == attrib)
                {
                    brush = new IxvoTran.Drawing.TextureBrush((Image)null);
                    (brush as IxvoTran.Drawing.TextureBrush).WrapMode =
                        (WrapMode)ReadEnum("wrap", element);

                    (brush as IxvoTran.Drawing.TextureBrush).Image =
                        ReadImage("image", element);
                }

                brushes[key] = brush;
            }
        }
#endif

        public float[] ReadFloatArray(
            string elementName,
            string subElementName,
            XmlElement parentElement)
        {
            XmlElement arrayElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (arrayElem == null)
                return null;

            int count = 0;
            var elements = ScheduleHelpers.SelectNodesAsList(arrayElem, subElementName);
            float[] resultArray = new float[elements.Count];

            foreach (XmlElement elem in elements)
                resultArray[count++] = StringValueConverter.ParseFloat(elem.InnerText);

            return resultArray;
        }

        public Color[] ReadColorArray(
            string elementName,
            string subElementName,
            XmlElement parentElement)
        {
            XmlElement arrayElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (arrayElem == null)
                return null;

            int count = 0;
            var elements = ScheduleHelpers.SelectNodesAsList(arrayElem, subElementName);
            Color[] resultArray = new Color[elements.Count];

            foreach (XmlElement elem in elements)
                resultArray[count++] = StringValueConverter.ParseColor(elem.InnerText);

            return resultArray;
        }

#if !WPF && !XAMARIN
        public IxvoTran.Drawing.Pen ReadPen(string elementName, XmlElement parentElement)
        {
            XmlElement penElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (penElem == null)
                return null;

            IxvoTran.Drawing.Pen result = new IxvoTran.Drawing.Pen(Color.Empty);
            result.Brush = ReadBrush("brush", penElem);
            result.Color = ReadColor("color", penElem);
            result.CompoundArray = ReadFloatArray("compound", "item", penElem);
            result.DashOffset = ReadFloat("dashOffset", penElem);
            result.DashPattern = ReadFloatArray("dashPattern", "item", penElem);
            result.DashStyle =
                (DashStyle)ReadEnum("dashStyle", penElem);
            result.LineJoin =
                (LineJoin)ReadEnum("lineJoin", penElem);
            result.MiterLimit = ReadFloat("miterLimit", penElem);
            result.Width = ReadFloat("width", penElem);

            return result;
        }
#endif

        public DateTime ReadDateTime(string elementName, XmlElement parentElement)
        {
            XmlElement dateElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (dateElem == null)
                return DateTime.MinValue;

            return new DateTime(
                ReadInt("year", dateElem),
                ReadInt("month", dateElem),
                ReadInt("day", dateElem),
                ReadInt("hour", dateElem),
                ReadInt("minute", dateElem),
                ReadInt("second", dateElem),
                ReadInt("millisecond", dateElem));
        }

        public Reminder ReadReminder(
           string elementName,
           XmlElement parentElement)
        {
            XmlElement reminderElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (reminderElem == null)
                return null;

            if (reminderElem.IsEmpty)
                return null;

            Reminder reminder = new Reminder();
            reminder.LoadFrom(reminderElem, this);

            return reminder;
        }

        public Recurrence ReadRecurrence(
            string elementName,
            XmlElement parentElement)
        {
            XmlElement recurrenceElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (recurrenceElem == null)
                return null;

            if (recurrenceElem.IsEmpty)
                return null;

            Recurrence recurrence = new Recurrence();
            recurrence.LoadFrom(recurrenceElem, this);

            return recurrence;
        }

#if !WPF && !XAMARIN
        public CustomBrushes ReadCustomBrushes(
           string elementName,
           XmlElement parentElement)
        {
            XmlElement brushesElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (brushesElem == null)
                return null;

            CustomBrushes brushes = new CustomBrushes();
            brushes.PrimaryBrush = ReadBrush("brush1", brushesElem);
            brushes.SecondaryBrush = ReadBrush("brush2", brushesElem);

            return brushes;
        }

        public Style ReadStyle(
            string elementName,
            XmlElement parentElement)
        {
            XmlElement styleElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (styleElem == null)
                return null;

            if (styleElem.IsEmpty)
                return null;

            if (ScheduleHelpers.SelectSingleElement(styleElem, "styleName") != null)
                return new Style(ReadString("styleName", styleElem));

            Style style = new Style();
            style.BorderBottomColor = ReadColor("bbColor", styleElem);
            style.BorderBottomWidth = ReadInt("bbWidth", styleElem);
            style.BorderLeftColor = ReadColor("blColor", styleElem);
            style.BorderLeftWidth = ReadInt("blWidth", styleElem);
            style.BorderRightColor = ReadColor("brColor", styleElem);
            style.BorderRightWidth = ReadInt("brWidth", styleElem);
            style.BorderTopColor = ReadColor("btColor", styleElem);
            style.BorderTopWidth = ReadInt("btWidth", styleElem);
            style.Brush = ReadBrush("brush", styleElem);
            style.FillColor = ReadColor("fillColor", styleElem);
            style.Font = ReadFont("font", styleElem);

            style.HeaderBorderBottomColor = ReadColor("hbbColor", styleElem);
            style.HeaderBorderBottomWidth = ReadInt("hbbWidth", styleElem);
            style.HeaderBorderLeftColor = ReadColor("hblColor", styleElem);
            style.HeaderBorderLeftWidth = ReadInt("hblWidth", styleElem);
            style.HeaderBorderRightColor = ReadColor("hbrColor", styleElem);
            style.HeaderBorderRightWidth = ReadInt("hbrWidth", styleElem);
            style.HeaderBorderTopColor = ReadColor("hbtColor", styleElem);
            style.HeaderBorderTopWidth = ReadInt("hbtWidth", styleElem);
            style.HeaderBrush = ReadBrush("hbrush", styleElem);
            style.HeaderFont = ReadFont("hfont", styleElem);

            style.HeaderTextAlignment = (IxvoTran.Drawing.TextAlignment)
                StringValueConverter.ParseEnum(typeof(IxvoTran.Drawing.TextAlignment), ReadString("htextAlignment", styleElem));
            style.HeaderTextBottomMargin = ReadInt("htbMargin", styleElem);
            style.HeaderTextColor = ReadColor("htextColor", styleElem);
            style.HeaderTextLeftMargin = ReadInt("htlMargin", styleElem);
            style.HeaderTextRightMargin = ReadInt("htrMargin", styleElem);
            style.HeaderTextTopMargin = ReadInt("httMargin", styleElem);

            if (ScheduleHelpers.SelectSingleElement(styleElem, "htshadowColor") != null)
                style.HeaderTextShadowColor = ReadColor("htshadowColor", styleElem);
            if (ScheduleHelpers.SelectSingleElement(styleElem, "htshadowOffset") != null)
                style.HeaderTextShadowOffset = ReadInt("htshadowOffset", styleElem);
            if (ScheduleHelpers.SelectSingleElement(styleElem, "htshadowStyle") != null)
                style.HeaderTextShadowStyle = (ShadowStyle)ReadEnum("htshadowStyle", styleElem);

            style.Image = ReadImage("image", styleElem);
            style.ImageAlignment = (IxvoTran.Drawing.ImageAlignment)
                StringValueConverter.ParseEnum(typeof(IxvoTran.Drawing.ImageAlignment), ReadString("imageAlignment", styleElem));
            style.ImageIndex = ReadInt("imageIndex", styleElem);
            style.ImageTransparency = ReadInt("imageTransp", styleElem);
            style.LineColor = ReadColor("lineColor", styleElem);
            style.TextAlignment = (IxvoTran.Drawing.TextAlignment)
                StringValueConverter.ParseEnum(typeof(IxvoTran.Drawing.TextAlignment), ReadString("textAlignment", styleElem));
            style.TextBottomMargin = ReadInt("tbMargin", styleElem);
            style.TextColor = ReadColor("textColor", styleElem);
            style.TextLeftMargin = ReadInt("tlMargin", styleElem);
            style.TextRightMargin = ReadInt("trMargin", styleElem);
            style.TextTopMargin = ReadInt("ttMargin", styleElem);
            if (ScheduleHelpers.SelectSingleElement(styleElem, "shadowColor") != null)
                style.TextShadowColor = ReadColor("shadowColor", styleElem);
            if (ScheduleHelpers.SelectSingleElement(styleElem, "shadowOffset") != null)
                style.TextShadowOffset = ReadInt("shadowOffset", styleElem);
            if (ScheduleHelpers.SelectSingleElement(styleElem, "shadowStyle") != null)
                style.TextShadowStyle = (ShadowStyle)ReadEnum("shadowStyle", styleElem);
            if (ScheduleHelpers.SelectSingleElement(styleElem, "headerAngle") != null)
                style.HeaderTextAngle_ = ReadFloat("headerAngle", styleElem);

            return style;
        }
#endif

        public Font ReadFont(string elementName, XmlElement parentElement)
        {
            XmlElement fontElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (fontElem == null)
                return null;

            string name = ReadString("name", fontElem);
            float size = ReadFloat("size", fontElem);
            GraphicsUnit unit =
                (GraphicsUnit)ReadEnum("unit", fontElem);
            bool bold = ReadBool("bold", fontElem);
            bool italic = ReadBool("italic", fontElem);
            bool underline = ReadBool("underline", fontElem);
            bool strikeout = ReadBool("strikeout", fontElem);
            byte gdiCharSet = (byte)ReadInt("gdiCharSet", fontElem);

            FontStyle fontStyle = 0;

            if (bold)
                fontStyle |= FontStyle.Bold;
            if (italic)
                fontStyle |= FontStyle.Italic;
            if (underline)
                fontStyle |= FontStyle.Underline;
            if (strikeout)
                fontStyle |= FontStyle.Strikeout;

            return new Font(
                name,
                size,
                fontStyle,
                unit,
                gdiCharSet);
        }

        public object ReadEnum(string elementName, XmlElement parentElement)
        {
            return ReadInt(elementName, parentElement);
        }

        public Stream ReadStream(string elementName, XmlElement parentElement)
        {
            return StringValueConverter.Base64ToStream(ReadString(elementName, parentElement));
        }

        public Image ReadImage(
            string elementName,
            XmlElement parentElement)
        {
            XmlElement imageElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (imageElem == null)
                return null;

            int key = StringValueConverter.ParseInt(imageElem.GetAttribute("id"));
            if (!images.Contains(key))
                return null;

            return images[key] as System.Drawing.Image;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ReadImages(
            XmlElement parentElement)
        {
            XmlElement imagesElem =
                ScheduleHelpers.SelectSingleElement(parentElement, "images");

            if (imagesElem == null)
                return;

            ArrayList elements = ScheduleHelpers.SelectNodesAsList(
                imagesElem,
                "image");

            foreach (XmlElement element in elements)
            {
                int key = StringValueConverter.ParseInt(
                    element.GetAttribute("key"));

                Image image = StringValueConverter.Base64ToImage(element.InnerText);
                if (image != null)
                    images[key] = image;
            }
        }

        public Color ReadColor(string elementName, XmlElement parentElement)
        {
            XmlElement colorElem =
                ScheduleHelpers.SelectSingleElement(parentElement, elementName);

            if (colorElem == null)
                return Color.Black;

            return StringValueConverter.ParseColor(colorElem.InnerText);
        }

        public System.Drawing.StringFormat ReadStringFormat(
            string elementName,
            XmlElement parentElement)
        {
            XmlNode resultNode = parentElement.SelectSingleNode(elementName);
            XmlElement formatElem = resultNode as XmlElement;
            if (formatElem == null) return null;

            StringFormat result = new StringFormat();
            result.Alignment =
                (System.Drawing.StringAlignment)ReadEnum("alignment", formatElem);
            result.FormatFlags =
                (System.Drawing.StringFormatFlags)ReadEnum("flags", formatElem);
            result.LineAlignment =
                (System.Drawing.StringAlignment)ReadEnum("lineAlignment", formatElem);
            result.Trimming =
                (System.Drawing.StringTrimming)ReadEnum("trimming", formatElem);

            return result;
        }

        public Hashtable ReadHashtable(string elementName, XmlElement parentElement)
        {
            XmlElement hashtableElem = ScheduleHelpers.SelectSingleElement(parentElement, elementName);
            if (hashtableElem == null) return null;

            Hashtable result = new Hashtable();
            var elements = ScheduleHelpers.SelectNodesAsList(hashtableElem, "eValue");

            foreach (XmlElement elem in elements)
            {
                var key = ReadObject("key", elem);
                var value = ReadObject("value", elem);
                result[key] = value;
            }

            return result;
        }

        public object ReadXmlObject(string elementName, XmlElement parentElement)
        {
            var xmlObjElement = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (xmlObjElement == null)
                return null;

            var className = xmlObjElement.GetAttribute("className");
            if (string.IsNullOrEmpty(className))
                throw new InvalidOperationException("XmlSerializer className is not available.");

            var type = Type.GetType(className) ?? ScheduleHelpers.FindType(className);
            if (type == null) throw new InvalidOperationException($"Type {className} cannot be resolved");

            var dataElement = xmlObjElement.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            if (dataElement == null) return null;

            var serializer = new XmlSerializer(type);
            using (var stringReader = new StringReader(dataElement.OuterXml))
            {
                return serializer.Deserialize(stringReader);
            }
        }

        public object ReadStreamOrXml(
            string elementName,
            XmlElement parentElement)
        {
            var extendedObjectNode = parentElement.SelectSingleNode(elementName) as XmlElement;
            if (extendedObjectNode == null)
                return null;

            if (extendedObjectNode.HasAttribute("type") && extendedObjectNode.GetAttribute("type") == "XmlSerializer")
                return ReadXmlObject(elementName, parentElement);
            else
            {
                try
                {
                    // Read as stream or fallback to string.
                    var stream = ReadStream(elementName, parentElement);

                    // An empty stream means the value was written as a string.
                    if (stream.Length != 0)
                        return formatter.Deserialize(stream);
                }
                catch { }

                string[] parts = ReadString(elementName, parentElement).Split(
                    new char[] { ':' }, 2, StringSplitOptions.None);

                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                Type valueType = null;
                foreach (Assembly asm in assemblies)
                {
                    valueType = asm.GetType(parts[0], false);
                    if (valueType != null)
                        break;
                }

                if (valueType != null)
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(valueType);
                    if (converter != null && converter.CanConvertFrom(typeof(string)))
                        return converter.ConvertFrom(
                            null,
                            System.Globalization.CultureInfo.InvariantCulture,
                            parts[1]);
                }
            }

            return null;
        }

        public object ReadObject(string elementName, XmlElement parentElement)
        {
            XmlElement objectElem = ScheduleHelpers.SelectSingleElement(parentElement, elementName);
            if (objectElem == null)
                return null;

            int typeCode = 0;
            if (objectElem.HasAttribute("typeCode"))
                typeCode = StringValueConverter.ParseInt(objectElem.GetAttribute("typeCode"));

            if (typeCode == 0)
                return ReadStreamOrXml(elementName, parentElement);
            if (typeCode == 1)
                return ReadString(elementName, parentElement);
            if (typeCode == 2)
                return ReadBool(elementName, parentElement);
            if (typeCode == 3)
                return ReadByte(elementName, parentElement);
            if (typeCode == 4)
                return ReadChar(elementName, parentElement);
            if (typeCode == 5)
                return ReadDecimal(elementName, parentElement);
            if (typeCode == 6)
                return ReadDouble(elementName, parentElement);
            if (typeCode == 7)
                return ReadShort(elementName, parentElement);
            if (typeCode == 8)
                return ReadInt(elementName, parentElement);
            if (typeCode == 9)
                return ReadLong(elementName, parentElement);
            if (typeCode == 10)
                return ReadSByte(elementName, parentElement);
            if (typeCode == 11)
                return ReadFloat(elementName, parentElement);
            if (typeCode == 12)
                return ReadUShort(elementName, parentElement);
            if (typeCode == 13)
                return ReadUInt(elementName, parentElement);
            if (typeCode == 14)
                return ReadULong(elementName, parentElement);

            return null;
        }

        public object ReadTag(object item, string elementName, XmlElement parentElement)
        {
            var tagElement = ScheduleHelpers.SelectSingleElement(parentElement, elementName);
            if (tagElement == null)
                return null;

            object tag = null;
            if (!Schedule.LoadTag(item, ref tag, tagElement, this))
            {
                return ReadObject(elementName, parentElement);
            }

            return tag;
        }

        public XmlDocument XmlDocument
        {
            get { return document_; }
        }

        public int ClassVersion
        {
            get { return classVersion; }
        }

        public XmlOptions XmlOptions
        {
            get { return xmlOptions; }
            set { xmlOptions = value; }
        }
    }
}
