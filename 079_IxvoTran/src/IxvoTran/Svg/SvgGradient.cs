/*
 * Reads an SVG gradient element and its stop children into three parallel arrays of offsets,
 * colours and opacities. SvgGradient.LoadFromXml reads the shared attributes and loads each stop
 * through SvgGradientStop. It then tidies repeated offsets, pins the ends to 0 and 1, parses style
 * transforms, and last calls CopyFromXLink, which can replace the arrays with those of a
 * referenced gradient. SvgGradientStop works out one stop's colour and opacity from its
 * attributes, its inline style, and the class and id rules in the parent document's Styles table.
 * The linear and radial subclasses read their geometry first and then call this base loader.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace IxvoTran.Svg
{
    /// <summary>
    ///  abstract element that defines a gradient,  <br />
    ///  can't  be used by itself 
    /// </summary>
    public class SvgGradient : SvgElement
    {
        /// <summary>
        /// Kept parallel to gradientColors and stopOpacity: index i of each array describes the
        /// same stop.
        /// </summary>
        private float[] gradientOffsets;
        private Color[] gradientColors;
        private float[] stopOpacity;
        private string spreadMethod;
        private string xlink;
        private string gradientUnits;

        public SvgGradient(Svg parent) : base(parent) { }

        /// <summary>
        /// Returns false only when an href names an id that the parent document cannot resolve. The
        /// stop arrays are already filled from this element's own stops before that check.
        /// </summary>
        public virtual bool LoadFromXml(XmlElement xmlElement)
        {
            Id = xmlElement.GetAttribute("id");
            // The namespaced xlink:href wins, and a plain href is read only when it is absent.
            // When neither is present, XLink is left empty, which CopyFromXLink treats as no
            // reference.
            if (xmlElement.HasAttribute("xlink:href"))
            {
                XLink = xmlElement.GetAttribute("xlink:href");
            }
            else
            {
                XLink = xmlElement.GetAttribute("href");
            }
            // Absent attributes fall back to pad and objectBoundingBox, the SVG defaults.
            SpreadMethod = xmlElement.GetAttribute("spreadMethod") != String.Empty ? xmlElement.GetAttribute("spreadMethod") : "pad";
            GradientUnits = xmlElement.GetAttribute("gradientUnits") != String.Empty ? xmlElement.GetAttribute("gradientUnits") : "objectBoundingBox";

            XmlElement[] stops = SvgHelper.GetChildElementsByName(xmlElement, "svg:stop").ToArray();

            ArrayList offsetList = new ArrayList();
            ArrayList colorList = new ArrayList();
            ArrayList opacityList = new ArrayList();

            for (int k = 0; k < stops.Length; k++)
            {
                SvgGradientStop svgGradientStop = new SvgGradientStop(this.Parent);
                svgGradientStop.LoadFromXml(stops[k]);

                // Each stop is compared only with the last entry kept so far. On a repeated
                // nonzero offset, the earlier one is nudged down by 0.00001 so the two differ and
                // the colour changes in a sharp step: 0.5, 0.5 becomes 0.49999, 0.5. At offset 0
                // the earlier stop is dropped instead, so stops at 0, 0, 1 keep just the second
                // and third.
                if (k > 0)
                {

                    int last = offsetList.Count - 1;
                    if (svgGradientStop.Offset == (float)offsetList[last])
                    {
                        if (svgGradientStop.Offset != 0)
                        {
                            offsetList[last] = (float)offsetList[last] - 0.00001f;
                        }
                        else
                        {
                            opacityList.RemoveAt(last);
                            colorList.RemoveAt(last);
                            offsetList.RemoveAt(last);
                        }
                    }
                    opacityList.Add(svgGradientStop.StopOpacity);
                    offsetList.Add(svgGradientStop.Offset);
                    // Opacity is folded into the alpha channel. For example, opacity 0.5 gives
                    // floor(127.5) = 127.
                    colorList.Add(Color.FromArgb((int)System.Math.Floor(svgGradientStop.StopOpacity * 255), svgGradientStop.StopColor));

                }
                else
                {
                    opacityList.Add(svgGradientStop.StopOpacity);
                    offsetList.Add(svgGradientStop.Offset);
                    colorList.Add(Color.FromArgb((int)System.Math.Floor(svgGradientStop.StopOpacity * 255), svgGradientStop.StopColor));
                }
            }

            // The ArrayLists are copied into typed arrays with the same index, so the three
            // sequences stay aligned.
            GradientOffsets = new float[offsetList.Count];
            GradientColors = new Color[colorList.Count];
            StopOpacity = new float[opacityList.Count];
            for (int i = 0; i < offsetList.Count; i++)
            {
                GradientOffsets[i] = (float)offsetList[i];
                GradientColors[i] = (Color)colorList[i];
                StopOpacity[i] = (float)opacityList[i];
            }
            // The first and last offsets are forced to 0 and 1 whatever the stops say, so stops at
            // 0.2 and 0.7 become 0 and 1. A single stop at 0.3 is first set to 0, then, being also
            // the last, to 1.
            if (GradientOffsets.Length != 0 && GradientOffsets[0] != 0)
                GradientOffsets[0] = 0;
            if (GradientOffsets.Length != 0 && GradientOffsets[GradientOffsets.Length - 1] != 1)
                GradientOffsets[GradientOffsets.Length - 1] = 1;

            //do not render the gradients itself
            this.Visible = false;

            // This runs before CopyFromXLink, which inherits transform commands only when
            // TransformCommands is still empty.
            TransformHelper svgStyle = new TransformHelper(this);
            svgStyle.ParseStyleTransforms(xmlElement.GetAttribute("style"));

            return this.CopyFromXLink();
        }

        /// <summary>
        /// Drops the first character of XLink and looks up the rest as an id, so "#g1" looks up
        /// "g1". A linear or radial match replaces this element's offsets, colours and opacities
        /// even if it had stops of its own. The arrays are assigned by reference, so both gradients
        /// share them. Transform commands are added only if this element has none. Any other
        /// element type copies nothing and still returns true.
        /// </summary>
        public bool CopyFromXLink()
        {
            if (XLink != "")
            {
                string idRef = XLink.Remove(0, 1);
                SvgElement svgElement = Parent.GetElementById(idRef);
                if (svgElement == null)
                {
                    return false;
                }

                if (svgElement is SvgLinearGradient)
                {
                    GradientOffsets = ((SvgLinearGradient)svgElement).GradientOffsets;
                    GradientColors = ((SvgLinearGradient)svgElement).GradientColors;
                    StopOpacity = ((SvgLinearGradient)svgElement).StopOpacity;
                    if (TransformCommands.Count == 0)
                        TransformCommands.AddRange(((SvgLinearGradient)svgElement).TransformCommands);
                }
                if (svgElement is SvgRadialGradient)
                {
                    GradientOffsets = ((SvgRadialGradient)svgElement).GradientOffsets;
                    GradientColors = ((SvgRadialGradient)svgElement).GradientColors;
                    StopOpacity = ((SvgRadialGradient)svgElement).StopOpacity;
                    if (TransformCommands.Count == 0)
                        TransformCommands.AddRange(((SvgRadialGradient)svgElement).TransformCommands);
                }
            }

            return true;
        }

        public float[] GradientOffsets
        {
            get => gradientOffsets;
            set => gradientOffsets = value;
        }

        public Color[] GradientColors
        {
            get => gradientColors;
            set => gradientColors = value;
        }

        public float[] StopOpacity
        {
            get => stopOpacity;
            set => stopOpacity = value;
        }

        public string SpreadMethod
        {
            get => spreadMethod;
            set => spreadMethod = value;
        }

        public string XLink
        {
            get => xlink;
            set => xlink = value;
        }

        public string GradientUnits
        {
            get => gradientUnits;
            set => gradientUnits = value;
        }
    }

    /// <summary>
    /// Holds one stop's offset, colour and opacity while SvgGradient.LoadFromXml builds its arrays.
    /// </summary>
    public class SvgGradientStop
    {
        private Svg parent;
        private float offset;
        private Color stopColor;
        private float stopOpacity;

        public SvgGradientStop(Svg parent)
        {
            this.Parent = parent;
        }

        /// <summary>
        /// Values apply in rising priority: attributes, then the inline style, then the class rule,
        /// then the id rule. Each later call overwrites what an earlier one set. A missing
        /// stop-opacity defaults to 1.
        /// </summary>
        public void LoadFromXml(XmlElement xmlElement)
        {

            Offset = SvgHelper.ParseLength(xmlElement.GetAttribute("offset"));
            StopColor = (Color)SvgHelper.ParseColorOrTransparent(xmlElement.GetAttribute("stop-color"));
            StopOpacity = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("stop-opacity"), 1);

            // get attributes from style element (overrides all other style attributes)

            string style = xmlElement.GetAttribute("style");
            SetStyleStopColorOpacity(style);


            string cls = xmlElement.GetAttribute("class");
            if (cls != string.Empty)
            {
                // The key is "." plus the whole class attribute, so class="a b" looks up ".a b" as
                // one key. A null or empty result is ignored by SetStyleStopColorOpacity.
                style = (string)Parent.Styles["." + cls];
                SetStyleStopColorOpacity(style);
            }


            string id = xmlElement.GetAttribute("id");
            if (id != string.Empty)
            {
                style = (string)Parent.Styles["#" + id];
                SetStyleStopColorOpacity(style);
            }
        }

        /// <summary>
        /// For example, "stop-color:red; stop-opacity:0.4" sets StopColor to red and StopOpacity to
        /// 0.4. Only the text between the first and second ':' is used as a value. A colour is
        /// taken only when ParseColorOrTransparent returns non-null, so an unparsable colour keeps
        /// the earlier one. Stop-opacity has no such guard.
        /// </summary>
        private void SetStyleStopColorOpacity(string style)
        {
            if (!string.IsNullOrEmpty(style))
            {
                string[] styles = style.Trim().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                Hashtable styleElements = new Hashtable();

                foreach (string styleString in styles)
                {
                    // A declaration without a ':' is skipped. A property name that repeats within
                    // one style keeps its last value.
                    if (styleString.IndexOf(':') >= 0)
                        styleElements[styleString.Split(':')[0].Trim()] = styleString.Split(':')[1].Trim();
                }

                foreach (string s in styleElements.Keys)
                {
                    if (s == "stop-color" && SvgHelper.ParseColorOrTransparent((string)styleElements[s]) != null)
                    {
                        StopColor = (Color)SvgHelper.ParseColorOrTransparent((string)styleElements[s]);
                    }
                    if (s == "stop-opacity")
                    {
                        StopOpacity = SvgHelper.ParseLength((string)styleElements[s]);
                    }
                }
            }
        }

        public float Offset
        {
            get => offset;
            set => offset = value;
        }

        public Color StopColor
        {
            get => stopColor;
            set => stopColor = value;
        }

        public float StopOpacity
        {
            get => stopOpacity;
            set => stopOpacity = value;
        }

        public Svg Parent
        {
            get => parent;
            set => parent = value;
        }
    }
}
