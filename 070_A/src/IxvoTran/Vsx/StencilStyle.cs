/*
 * Holds one stencil style's id together with its line and fill attributes as raw values, and moves
 * them between four forms. Import reads them from a source XML element using namespace-aware
 * queries. SaveTo and LoadFrom on an XmlElement round-trip them through a child-element layout,
 * and the BinaryWriter/BinaryReader pair round-trips them in a fixed order. Color values always go
 * through the owning stencil's W, K and YE; every other value goes through VsxHelper.
 */
using System;
using System.IO;
using System.Xml;
using System.Globalization;

namespace IxvoTran.Vsx
{
    /// <summary>
    /// TValue and TItem are only passed through to the owning Stencil; nothing in this class uses
    /// them directly.
    /// </summary>
    internal class StencilStyle<TValue, TItem> where TValue : struct
    {
        /// <summary>
        /// The owning stencil, used in all four load and save paths to convert the three color
        /// values.
        /// </summary>
        private Stencil<TValue, TItem> stencil;

        /// <summary>
        /// Stays 0 on a new instance when Import finds no parseable id attribute.
        /// </summary>
        private int id;

        /// <summary>
        /// Each raw field keeps exactly what its load path produced, so a non-color value may be a
        /// KFM, a double, a string or null rather than a plain number.
        /// </summary>
        private object lineColor;

        private object lineColorTransparency;

        private object lineWeight;

        private object linePattern;

        private object lineRounding;

        /// <summary>
        /// The two arrow fields are optional in stored data: both LoadFrom methods can leave them
        /// untouched.
        /// </summary>
        private object lineBeginArrow;

        private object lineEndArrow;

        private object backgroundColor;

        private object backgroundColorTransparency;

        private object foregroundColor;

        private object foregroundColorTransparency;

        private object fillPattern;

        /// <summary>
        /// Every property here has a private setter, so values change only through the load methods
        /// of this class.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
            private set
            {
                id = value;
            }
        }

        public object LineColorRaw
        {
            get
            {
                return lineColor;
            }
            private set
            {
                lineColor = value;
            }
        }

        public object LineColorTransparencyRaw
        {
            get
            {
                return lineColorTransparency;
            }
            private set
            {
                lineColorTransparency = value;
            }
        }

        public object LineWeightRaw
        {
            get
            {
                return lineWeight;
            }
            private set
            {
                lineWeight = value;
            }
        }

        public object LinePatternRaw
        {
            get
            {
                return linePattern;
            }
            private set
            {
                linePattern = value;
            }
        }

        public object LineRoundingRaw
        {
            get
            {
                return lineRounding;
            }
            private set
            {
                lineRounding = value;
            }
        }

        public object LineBeginArrowRaw
        {
            get
            {
                return lineBeginArrow;
            }
            private set
            {
                lineBeginArrow = value;
            }
        }

        public object LineEndArrowRaw
        {
            get
            {
                return lineEndArrow;
            }
            private set
            {
                lineEndArrow = value;
            }
        }

        public object BackgroundColorRaw
        {
            get
            {
                return backgroundColor;
            }
            private set
            {
                backgroundColor = value;
            }
        }

        public object BackgroundColorTransparencyRaw
        {
            get
            {
                return backgroundColorTransparency;
            }
            private set
            {
                backgroundColorTransparency = value;
            }
        }

        public object ForegroundColorRaw
        {
            get
            {
                return foregroundColor;
            }
            private set
            {
                foregroundColor = value;
            }
        }

        public object ForegroundColorTransparencyRaw
        {
            get
            {
                return foregroundColorTransparency;
            }
            private set
            {
                foregroundColorTransparency = value;
            }
        }

        public object FillPatternRaw
        {
            get
            {
                return fillPattern;
            }
            private set
            {
                fillPattern = value;
            }
        }

        /// <summary>
        /// Leaves every attribute null and Id at 0 until a load method runs.
        /// </summary>
        public StencilStyle(Stencil<TValue, TItem> stencil)
        {
            this.stencil = stencil;
        }

        /// <summary>
        /// Reads a style from a source XML element whose attributes are children of a line section
        /// and a fill section. A missing section leaves its fields unchanged; inside a present
        /// section, a missing non-color child becomes null through ParseValue.
        /// </summary>
        internal void Import(XmlElement element, XmlNamespaceManager namespaceManager)
        {
            XmlAttribute xmlAttribute = element.Attributes[UCM.U(12)];
            // A missing or non-numeric id attribute keeps the current Id instead of failing;
            // NumberStyles.Any also accepts surrounding spaces and a leading sign.
            if (xmlAttribute != null)
            {
                string value = xmlAttribute.Value;
                int id;
                if (int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out id))
                {
                    this.Id = id;
                }
            }
            XmlNode lineNode = element.SelectSingleNode(UCM.U(1703), namespaceManager);
            if (lineNode != null)
            {
                XmlNode lineColorNode = lineNode.SelectSingleNode(UCM.U(1720), namespaceManager);
                // Colors are handed to the stencil's W; the remaining line values go through
                // ParseValue.
                this.LineColorRaw = this.stencil.W(lineColorNode);
                XmlNode lineColorTransparencyNode = lineNode.SelectSingleNode(UCM.U(1747), namespaceManager);
                this.LineColorTransparencyRaw = VsxHelper.ParseValue(lineColorTransparencyNode);
                XmlNode lineWeightNode = lineNode.SelectSingleNode(UCM.U(1784), namespaceManager);
                this.LineWeightRaw = VsxHelper.ParseValue(lineWeightNode);
                XmlNode linePatternNode = lineNode.SelectSingleNode(UCM.U(1813), namespaceManager);
                this.LinePatternRaw = VsxHelper.ParseValue(linePatternNode);
                XmlNode lineRoundingNode = lineNode.SelectSingleNode(UCM.U(1844), namespaceManager);
                this.LineRoundingRaw = VsxHelper.ParseValue(lineRoundingNode);
                XmlNode lineBeginArrowNode = lineNode.SelectSingleNode(UCM.U(1869), namespaceManager);
                this.LineBeginArrowRaw = VsxHelper.ParseValue(lineBeginArrowNode);
                XmlNode lineEndArrowNode = lineNode.SelectSingleNode(UCM.U(1898), namespaceManager);
                this.LineEndArrowRaw = VsxHelper.ParseValue(lineEndArrowNode);
            }
            // The fill section follows the same pattern: the two colors go through W, the rest
            // through ParseValue.
            XmlNode fillNode = element.SelectSingleNode(UCM.U(1923), namespaceManager);
            if (fillNode != null)
            {
                XmlNode backgroundColorNode = fillNode.SelectSingleNode(UCM.U(1940), namespaceManager);
                this.BackgroundColorRaw = this.stencil.W(backgroundColorNode);
                XmlNode backgroundColorTransparencyNode = fillNode.SelectSingleNode(UCM.U(1967), namespaceManager);
                this.BackgroundColorTransparencyRaw = VsxHelper.ParseValue(backgroundColorTransparencyNode);
                XmlNode foregroundColorNode = fillNode.SelectSingleNode(UCM.U(2004), namespaceManager);
                this.ForegroundColorRaw = this.stencil.W(foregroundColorNode);
                XmlNode foregroundColorTransparencyNode = fillNode.SelectSingleNode(UCM.U(2035), namespaceManager);
                this.ForegroundColorTransparencyRaw = VsxHelper.ParseValue(foregroundColorTransparencyNode);
                XmlNode fillPatternNode = fillNode.SelectSingleNode(UCM.U(2076), namespaceManager);
                this.FillPatternRaw = VsxHelper.ParseValue(fillPatternNode);
            }
        }

        /// <summary>
        /// Writes the id as an attribute and every value as a child element, in the layout
        /// LoadFrom(XmlElement) reads back. A non-color null still produces an empty child.
        /// </summary>
        internal void SaveTo(XmlElement element)
        {
            element.SetAttribute(UCM.U(70), Convert.ToString(this.Id, CultureInfo.InvariantCulture));
            this.stencil.K(element, UCM.U(2999), this.LineColorRaw);
            VsxHelper.WriteValue(element, UCM.U(3018), this.LineColorTransparencyRaw);
            VsxHelper.WriteValue(element, UCM.U(3061), this.LineWeightRaw);
            VsxHelper.WriteValue(element, UCM.U(3082), this.LinePatternRaw);
            VsxHelper.WriteValue(element, UCM.U(3105), this.LineRoundingRaw);
            VsxHelper.WriteValue(element, UCM.U(3130), this.LineBeginArrowRaw);
            VsxHelper.WriteValue(element, UCM.U(3159), this.LineEndArrowRaw);
            this.stencil.K(element, UCM.U(3265), this.BackgroundColorRaw);
            VsxHelper.WriteValue(element, UCM.U(3296), this.BackgroundColorTransparencyRaw);
            this.stencil.K(element, UCM.U(3351), this.ForegroundColorRaw);
            VsxHelper.WriteValue(element, UCM.U(3382), this.ForegroundColorTransparencyRaw);
            VsxHelper.WriteValue(element, UCM.U(3437), this.FillPatternRaw);
        }

        /// <summary>
        /// Reads the layout that SaveTo(XmlElement) writes. The id is required: GetAttribute
        /// returns an empty string when it is missing, and Convert.ToInt32 then throws a
        /// FormatException.
        /// </summary>
        internal void LoadFrom(XmlElement element)
        {
            this.Id = Convert.ToInt32(element.GetAttribute(UCM.U(70)), CultureInfo.InvariantCulture);
            this.LineColorRaw = this.stencil.YE(element, UCM.U(2999));
            this.LineColorTransparencyRaw = VsxHelper.ReadValue(element, UCM.U(3018));
            this.LineWeightRaw = VsxHelper.ReadValue(element, UCM.U(3061));
            this.LinePatternRaw = VsxHelper.ReadValue(element, UCM.U(3082));
            this.LineRoundingRaw = VsxHelper.ReadValue(element, UCM.U(3105));
            // Arrow children are read only when the begin-arrow child exists, so elements without
            // arrow values still load. In that case both arrow fields keep their previous values.
            if (element.SelectSingleNode(UCM.U(3130)) != null)
            {
                this.LineBeginArrowRaw = VsxHelper.ReadValue(element, UCM.U(3130));
                this.LineEndArrowRaw = VsxHelper.ReadValue(element, UCM.U(3159));
            }
            this.BackgroundColorRaw = this.stencil.YE(element, UCM.U(3265));
            this.BackgroundColorTransparencyRaw = VsxHelper.ReadValue(element, UCM.U(3296));
            this.ForegroundColorRaw = this.stencil.YE(element, UCM.U(3351));
            this.ForegroundColorTransparencyRaw = VsxHelper.ReadValue(element, UCM.U(3382));
            this.FillPatternRaw = VsxHelper.ReadValue(element, UCM.U(3437));
        }

        /// <summary>
        /// The order of these writes is the binary format and must match LoadFrom(BinaryReader,
        /// int) step for step. The arrow values come last so that a reader told the data is version
        /// 1 can stop after the fill pattern.
        /// </summary>
        internal void SaveTo(BinaryWriter writer)
        {
            // The id is written as a bare four-byte integer with no kind byte, unlike every value
            // after it.
            writer.Write(this.Id);
            this.stencil.K(writer, this.LineColorRaw);
            VsxHelper.WriteValue(writer, this.LineColorTransparencyRaw);
            VsxHelper.WriteValue(writer, this.LineWeightRaw);
            VsxHelper.WriteValue(writer, this.LinePatternRaw);
            VsxHelper.WriteValue(writer, this.LineRoundingRaw);
            this.stencil.K(writer, this.BackgroundColorRaw);
            VsxHelper.WriteValue(writer, this.BackgroundColorTransparencyRaw);
            this.stencil.K(writer, this.ForegroundColorRaw);
            VsxHelper.WriteValue(writer, this.ForegroundColorTransparencyRaw);
            VsxHelper.WriteValue(writer, this.FillPatternRaw);
            VsxHelper.WriteValue(writer, this.LineBeginArrowRaw);
            VsxHelper.WriteValue(writer, this.LineEndArrowRaw);
        }

        internal void LoadFrom(BinaryReader reader, int version)
        {
            // Reads in exactly the order SaveTo(BinaryWriter) writes. Any mismatch shifts every
            // later value, so the kind bytes that VsxHelper.ReadValue expects land on payload
            // data.
            this.Id = reader.ReadInt32();
            this.LineColorRaw = this.stencil.YE(reader);
            this.LineColorTransparencyRaw = VsxHelper.ReadValue(reader);
            this.LineWeightRaw = VsxHelper.ReadValue(reader);
            this.LinePatternRaw = VsxHelper.ReadValue(reader);
            this.LineRoundingRaw = VsxHelper.ReadValue(reader);
            this.BackgroundColorRaw = this.stencil.YE(reader);
            this.BackgroundColorTransparencyRaw = VsxHelper.ReadValue(reader);
            this.ForegroundColorRaw = this.stencil.YE(reader);
            this.ForegroundColorTransparencyRaw = VsxHelper.ReadValue(reader);
            this.FillPatternRaw = VsxHelper.ReadValue(reader);
            // Only versions above 1 carry arrow values; for version 1, both arrow fields keep what
            // they held before.
            if (version > 1)
            {
                this.LineBeginArrowRaw = VsxHelper.ReadValue(reader);
                this.LineEndArrowRaw = VsxHelper.ReadValue(reader);
            }
        }
    }
}
