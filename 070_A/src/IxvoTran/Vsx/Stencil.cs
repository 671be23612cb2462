/*
 * Holds a stencil's color table, its style sheets keyed by id and its masters, and moves them
 * between three forms: a namespaced XML file, a plain XML element and a binary stream. Each loader
 * reads colors first, then style sheets, then masters. Every sheet and master is built with this
 * stencil, so it can call back into the color and image helpers defined here. All color and image
 * conversion goes through the platform helper given to the constructor. That helper turns colors
 * to and from strings and images to and from streams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Xml;

namespace IxvoTran.Vsx
{
	/// <summary>
	/// Specifies platform-specific stencil API.
	/// </summary>
	/// <typeparam name="TColor">Platform color type.</typeparam>
	/// <typeparam name="TImage">Platform image type.</typeparam>
	public class Stencil<TColor, TImage>
		where TColor : struct
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Stencil{TColor, TImage}"/> class.
        /// </summary>
        /// <remarks>
        /// Once you have created a <b>Stencil</b> object, you can use the <see cref="LoadFromXml(string)"/> or
        /// <see cref="LoadFrom(BinaryReader)"/> methods to load a IxvoTran.Vsx stencil.
        /// </remarks>
        public Stencil(
            IPlatformHelper<TColor, TImage> platformHelper)
        {
            // Every color and image conversion needs the helper, so a stencil without one could
            // neither load nor save.
            if (platformHelper == null)
                throw new ArgumentNullException();

            PlatformHelper = platformHelper;
            // The collections are created once here; the setters are private, so later loads only
            // change their contents and callers holding a reference see the result.
            Masters = new List<Master<TColor,TImage>>();
            MastersByName = new Dictionary<string, Master<TColor, TImage>>();
            ColorTable = new List<TColor>();
            StyleSheets = new Dictionary<int, StencilStyle<TColor, TImage>>();
        }

        /// <summary>
        /// Loads stencil content from the specified XML file.
        /// </summary>
        public void LoadFromXml(string filePath)
        {
            // Clearing first makes this load a full replacement, while the other two loaders
            // append to whatever is already held.
            Masters.Clear();
            MastersByName.Clear();
            ColorTable.Clear();
            StyleSheets.Clear();

            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);
            XmlNamespaceManager nsMan = new XmlNamespaceManager(doc.NameTable);
            // Elements in this file format live in the PackageFactory_1_0 namespace, and the
            // manager is passed on so sheet and master readers can use the same pf prefix.
            nsMan.AddNamespace("pf", "PackageFactory_1_0");

            XmlElement root = doc.DocumentElement;
            foreach (XmlElement colorNode in root.SelectNodes("pf:ColorTable/pf:Color", nsMan))
            {
                // In this format the color string comes from a Value attribute, whereas
                // SaveTo(XmlElement) and LoadFrom(XmlElement) keep it as element text.
                TColor clr = PlatformHelper.CreateColor(colorNode.Attributes["Value"].Value);
                ColorTable.Add(clr);
            }

            // Colors are read first so that ColorTable is already filled when sheets and masters,
            // which receive this stencil, are read.
            foreach (XmlElement sheetNode in root.SelectNodes("pf:StyleSheets/pf:StyleSheet", nsMan))
            {
                StencilStyle<TColor, TImage> sheet = new StencilStyle<TColor, TImage>(this);
                sheet.ReadXml(sheetNode, nsMan);
                // Dictionary.Add throws ArgumentException if two sheets share an Id.
                StyleSheets.Add(sheet.Id, sheet);
            }

            XmlNodeList masterNodes = doc.DocumentElement.SelectNodes("pf:Masters/pf:Master", nsMan);
            foreach (XmlElement master in masterNodes)
            {
                Master<TColor, TImage> m = new Master<TColor, TImage>(this);
                m.ReadXml(master, nsMan);
                Masters.Add(m);
                // Masters with a null or empty universal name stay in Masters but are not indexed;
                // a later master with the same name replaces an earlier one in MastersByName.
                if (!string.IsNullOrEmpty(m.UniversalName))
                    MastersByName[m.UniversalName] = m;
            }
        }

        /// <summary>
        /// Writes the unqualified layout that LoadFrom(XmlElement) reads: ColorTable, StyleSheets
        /// and Masters children in that order, each color as element text.
        /// </summary>
        public void SaveTo(System.Xml.XmlElement element)
        {
            XmlElement colorTable = ModelUtils.AddChildElement(element, "ColorTable");
            foreach (TColor clr in ColorTable)
                ModelUtils.AddChildElement(colorTable, "Color").InnerText = PlatformHelper.ToString(clr);

            XmlElement sheets = ModelUtils.AddChildElement(element, "StyleSheets");
            foreach (StencilStyle<TColor, TImage> sheet in StyleSheets.Values)
            {
                XmlElement el = ModelUtils.AddChildElement(sheets, "StyleSheet");
                sheet.WriteXml(el);
            }

            XmlElement masters = ModelUtils.AddChildElement(element, "Masters");
            foreach (Master<TColor, TImage> m in Masters)
            {
                XmlElement el = ModelUtils.AddChildElement(masters, "Master");
                m.WriteXml(el);
            }
        }

        /// <summary>
        /// Loads stencil content from the specified XML element.
        /// </summary>
        public void LoadFrom(XmlElement element)
        {
            // Names are matched without a namespace here, so this reads the layout
            // SaveTo(XmlElement) writes, not the namespaced file, and nothing is cleared before
            // adding.
            foreach (XmlElement colorNode in element.SelectSingleNode("ColorTable").SelectNodes("Color"))
            {
                TColor clr = PlatformHelper.CreateColor(colorNode.InnerText);
                ColorTable.Add(clr);
            }

            foreach (XmlElement sheetNode in element.SelectSingleNode("StyleSheets").SelectNodes("StyleSheet"))
            {
                StencilStyle<TColor, TImage> sheet = new StencilStyle<TColor, TImage>(this);
                sheet.ReadXmlAttributes(sheetNode);
                StyleSheets.Add(sheet.Id, sheet);
            }

            XmlNodeList masterNodes = element.SelectSingleNode("Masters").SelectNodes("Master");
            foreach (XmlElement master in masterNodes)
            {
                Master<TColor, TImage> m = new Master<TColor, TImage>(this);
                m.ReadXmlAttributes(master);
                Masters.Add(m);
                if (!string.IsNullOrEmpty(m.UniversalName))
                    MastersByName[m.UniversalName] = m;
            }
        }

        public void SaveTo(BinaryWriter writer)
        {
            // The format version is the first Int32 of the stream, followed by three
            // count-prefixed sections: colors as nullable strings, then sheets, then masters, in
            // the order LoadFrom(BinaryReader) expects.
            writer.Write(2);

            writer.Write(ColorTable.Count);
            foreach (TColor clr in ColorTable)
                ModelUtils.WriteNullableString(writer, PlatformHelper.ToString(clr));

            writer.Write(StyleSheets.Count);
            foreach (StencilStyle<TColor, TImage> sheet in StyleSheets.Values)
                sheet.WriteBinary(writer);

            writer.Write(Masters.Count);
            foreach (Master<TColor, TImage> m in Masters)
                m.WriteBinary(writer);
        }

        public void LoadFrom(BinaryReader reader)
        {
            // Within this method the version only matters to the sheet and master readers; the
            // color section is read the same way regardless.
            int version = reader.ReadInt32();

            int cnt = reader.ReadInt32();
            for (int i = 0; i < cnt; ++i)
            {
                TColor clr = PlatformHelper.CreateColor(ModelUtils.ReadNullableString(reader));
                ColorTable.Add(clr);
            }

            cnt = reader.ReadInt32();
            for (int i = 0; i < cnt; ++i)
            {
                StencilStyle<TColor, TImage> sheet = new StencilStyle<TColor, TImage>(this);
                sheet.ReadBinary(reader, version);
                StyleSheets.Add(sheet.Id, sheet);
            }

            cnt = reader.ReadInt32();
            for (int i = 0; i < cnt; ++i)
            {
                Master<TColor, TImage> m = new Master<TColor, TImage>(this);
                m.ReadBinary(reader, version);
                Masters.Add(m);
                if (!string.IsNullOrEmpty(m.UniversalName))
                    MastersByName[m.UniversalName] = m;
            }
        }

        /// <summary>
        /// Resolves a parsed XML value to a color. For example, an int 3 gives ColorTable[3], and
        /// the string " 5 " parses with NumberStyles.Any to index 5. A string that is not an
        /// integer goes to CreateColor. Formulas and null are returned unchanged, and an index
        /// outside the table throws ArgumentOutOfRangeException.
        /// </summary>
        internal object GetColorValue(XmlNode valueNode)
        {
            object value = ModelUtils.ParseXmlNode(valueNode);
            if (value == null)
                return null;
            if (value is Formula)
                return value;
            if (value is int)
                return ColorTable[(int)value];

            string s = Convert.ToString(value, CultureInfo.InvariantCulture);
            int idx;
            if (int.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out idx))
                return ColorTable[idx];
            else
                return PlatformHelper.CreateColor(s);
        }

        /// <summary>
        /// A color gets its own child element marked type="color" so that GetColorAttribute can
        /// tell it apart from values written by WriteXmlValue.
        /// </summary>
        internal void SetAttributeValue(XmlElement element, string name, object value)
        {
            if (value is TColor)
            {
                XmlElement valueElement = ModelUtils.AddChildElement(element, name);
                valueElement.SetAttribute("type", "color");
                valueElement.InnerText = PlatformHelper.ToString((TColor)value);
            }
            else
                ModelUtils.WriteXmlValue(element, name, value);

        }

        internal object GetColorAttribute(XmlElement element, string valueName)
        {
            // A child named valueName must exist, since its attributes are read before any null
            // check.
            XmlNode valueNode = element.SelectSingleNode(valueName);
            XmlAttribute typedValue = valueNode.Attributes["type"];

            if (typedValue != null)
                if (typedValue.Value == "color")
                    return PlatformHelper.CreateColor(valueNode.InnerText);

            // Children without a type attribute, or with a type other than color, fall back to the
            // general value reader.
            return ModelUtils.SelectXmlValue(element, valueName);
        }

        internal void WriteColorValue(BinaryWriter writer, object value)
        {
            if (value is TColor)
            {
                // Tag byte 6 marks a color. GetColorValue(BinaryReader) checks for this tag before delegating,
                // so the writer and reader must use the same value.
                writer.Write((byte)6);
                ModelUtils.WriteNullableString(writer, PlatformHelper.ToString((TColor)value));
            }
            else
                ModelUtils.WriteValue(writer, value);
        }

        /// <summary>
        /// Reads one tag byte, then either a color string for tag 6 or hands the consumed tag to
        /// ReadValueOfKind for the rest of the value.
        /// </summary>
        internal object GetColorValue(BinaryReader reader)
        {
            byte typeId = reader.ReadByte();

            if (typeId == 6)
                return PlatformHelper.CreateColor(ModelUtils.ReadNullableString(reader));
            else
                return ModelUtils.ReadValueOfKind(reader, typeId);
        }

        /// <summary>
        /// Saves the specified image.
        /// </summary>
        internal void WriteImage(XmlElement element, string name, TImage image)
        {
            // A null image writes no child at all, which ReadImage reads back as default(TImage).
            if (image != null)
            {
                XmlElement child = ModelUtils.AddChildElement(element, name);
                using (MemoryStream ms = new MemoryStream())
                {
                    PlatformHelper.SaveImage(ms, image);
                    ms.Flush();
                    // Writing to a MemoryStream advances its position, so rewinding is what lets
                    // the following Read copy the whole image into data.
                    ms.Seek(0, SeekOrigin.Begin);
                    byte[] data = new byte[ms.Length];
                    ms.Read(data, 0, (int)ms.Length);
                    child.InnerText = Convert.ToBase64String(data);
                }
            }
        }

        internal TImage ReadImage(XmlElement element, string name)
        {
            return ReadImage(element, name, null);
        }

        internal TImage ReadImage(XmlElement element, string name, XmlNamespaceManager nsMan)
        {
            // Without a namespace manager the name is matched unqualified, as in
            // LoadFrom(XmlElement); callers reading the namespaced file pass the pf manager.
            XmlNode valueNode = nsMan != null?
                element.SelectSingleNode(name, nsMan):
                element.SelectSingleNode(name);
            if (valueNode != null)
            {
                // Trim drops whitespace around the Base64 text, such as indentation, which
                // Convert.FromBase64String would not accept at the ends.
                byte[] data = Convert.FromBase64String(valueNode.InnerText.Trim());
                using (MemoryStream ms = new MemoryStream(data))
                    return PlatformHelper.CreateImage(ms);
            }
            else
                return default(TImage);
        }

        internal void WriteBinaryImage(BinaryWriter writer, TImage image)
        {
            if (image != null)
            {
                // Binary layout: a flag byte 1, an Int32 byte count, then the image bytes; an
                // absent image is a single 0 byte, matching ReadBinaryImage.
                writer.Write((byte)1);
                using (MemoryStream ms = new MemoryStream())
                {
                    PlatformHelper.SaveImage(ms, image);
                    ms.Flush();
                    ms.Seek(0, SeekOrigin.Begin);
                    byte[] data = new byte[ms.Length];
                    ms.Read(data, 0, (int)ms.Length);
                    writer.Write(data.Length);
                    writer.Write(data);
                }
            }
            else
                writer.Write((byte)0);
        }

        internal TImage ReadBinaryImage(BinaryReader reader)
        {
            // Only a 0 flag means no image; any other flag value is read as a length and image
            // bytes.
            if (reader.ReadByte() == 0)
                return default(TImage);

            int dataLength = reader.ReadInt32();
            using (MemoryStream ms = new MemoryStream(reader.ReadBytes(dataLength)))
                return PlatformHelper.CreateImage(ms);
        }

        /// <summary>
        /// Gets the stencil's masters.
        /// </summary>
        public List<Master<TColor, TImage>> Masters
        {
            get;
            private set;
        }

        /// <summary>
        /// Masters by their Universal name
        /// </summary>
        public Dictionary<string, Master<TColor,TImage>> MastersByName
        {
            get;
            private set;
        }

        /// <summary>
        /// Integer color values in XML are indexes into this list, resolved in GetColorValue.
        /// </summary>
        internal List<TColor> ColorTable
        {
            get;
            private set;
        }

        /// <summary>
        /// Keyed by each sheet's Id, so insertion fails on a repeated id.
        /// </summary>
        internal Dictionary<int, StencilStyle<TColor, TImage>> StyleSheets
        {
            get;
            private set;
        }

        internal IPlatformHelper<TColor, TImage> PlatformHelper
        {
            get;
            private set;
        }

        private const int Version = 2;
    }

}
