/*
 * Loads an SVG pattern element as a hidden container. It reads the units (with defaults), the
 * position and size, an optional href and a viewBox, then lets the base container load its
 * contents and parses the pattern transform. CopyFromXLink then overwrites the units, position and
 * size with those of the pattern named by the href. It takes that pattern's transform only when
 * this one has none. CopyElementsFromXLink separately appends the children of each pattern along
 * the href chain.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows;

namespace IxvoTran.Svg
{
    public class SvgPattern : SvgContainer
    {
        private string patternUnits;
        private string patternContentUnits;

        private double x;
        private double y;
        private double width;
        private double height;

        private string xLink;

        private Rect viewBox;

        public SvgPattern(Svg parent)
                                        : base(parent)
        {
        }

        /// <summary>
        /// Loads one pattern XML element
        /// </summary>
        /// <param name="xmlElement">XML element that is going to be loaded</param>
        public virtual bool LoadFromXml(XmlElement xmlElement)
        {
            Id = xmlElement.GetAttribute("id");

            // An absent or empty attribute falls back to "objectBoundingBox" here and to
            // "userSpaceOnUse" for the content units below.
            PatternUnits = xmlElement.GetAttribute("patternUnits") != "" ? xmlElement.GetAttribute("patternUnits") : "objectBoundingBox";

            PatternContentUnits = xmlElement.GetAttribute("patternContentUnits") != "" ? xmlElement.GetAttribute("patternContentUnits") : "userSpaceOnUse";

            X = SvgHelper.GetNumber(xmlElement.GetAttribute("x"), 0);
            Y = SvgHelper.GetNumber(xmlElement.GetAttribute("y"), 0);
            Width = SvgHelper.GetNumber(xmlElement.GetAttribute("width"), 0);
            Height = SvgHelper.GetNumber(xmlElement.GetAttribute("height"), 0);

            XLink = xmlElement.GetAttribute("xlink:href");

            string viewBoxRect = xmlElement.GetAttribute("viewBox");

            if (viewBoxRect != "")
            {
                // Four comma-separated values are expected after "px" is stripped, e.g.
                // "0,0,10,10" gives a 10 by 10 box at the origin. Fewer than four values make the
                // indexing below throw.
                viewBoxRect = viewBoxRect.Replace("px", "");

                string[] coordinates = viewBoxRect.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                ViewBox = new Rect((double)Conversions.ParseSingle(coordinates[0]),
                    (double)Conversions.ParseSingle(coordinates[1]),
                    (double)Conversions.ParseSingle(coordinates[2]),
                    (double)Conversions.ParseSingle(coordinates[3]));
            }

            // Hide this graphical object
            Visible = false;


            // The base load runs first, and the linked values are copied last, so they replace the
            // units, position and size read above.
            base.LoadFromXml(xmlElement);

            SvgTransformHandler parser = new SvgTransformHandler(this);
            parser.ParseTransformCommands(xmlElement.GetAttribute("patternTransform"));

            // The load succeeds only if the href is empty or resolves to a pattern.
            return CopyFromXLink();
        }

        public bool CopyFromXLink()
        {
            if (XLink != "")
            {
                // Drops the first character, the expected '#', so "#p1" looks up "p1".
                string id = XLink.Remove(0, 1);
                // A missing id and an element that is not a pattern both give null, and the load
                // then reports false.
                var element = Parent.GetElementById(id) as SvgPattern;

                if (element == null)
                {
                    // XLink points to an non-existing element
                    return false;
                }

                PatternUnits = ((SvgPattern)element).PatternUnits;
                PatternContentUnits = ((SvgPattern)element).PatternContentUnits;

                X = ((SvgPattern)element).X;
                Y = ((SvgPattern)element).Y;

                Width = ((SvgPattern)element).Width;
                Height = ((SvgPattern)element).Height;

                // A transform parsed from this element's own patternTransform takes precedence
                // over the linked one.
                if (TransformCommands.Count == 0)
                    TransformCommands.AddRange(((SvgPattern)element).TransformCommands);

                return true;
            }

            return true;
        }

        public void CopyElementsFromXLink()
        {
            List<SvgElement> elements = new List<SvgElement>();
            // The collected elements are appended after any children this pattern already holds.
            Elements.AddRange(GetElementsFromXLink(this, elements));
        }

        public List<SvgElement> GetElementsFromXLink(SvgPattern pattern, List<SvgElement> elements)
        {
            // Seeding the set with this pattern stops cycles, e.g. with A linking to B and B back
            // to A, B's elements are added once and the walk ends.
            HashSet<SvgPattern> visited = new HashSet<SvgPattern>();
            visited.Add(this);

            SvgPattern current = this;
            while (!string.IsNullOrEmpty(current.XLink))
            {
                string id = current.XLink.Remove(0, 1);
                SvgPattern linked = current.Parent.GetElementById(id) as SvgPattern;

                if (linked == null || !visited.Add(linked))
                    break;

                // Elements are appended in chain order, nearest link first, into the caller's
                // list, which is also the return value.
                elements.AddRange(linked.Elements);
                current = linked;
            }

            return elements;
        }

        /// <summary>
        /// Gets or sets patternUnits parameter
        /// </summary>
        public string PatternUnits
        {
            get { return patternUnits; }
            set { patternUnits = value; }
        }

        /// <summary>
        /// Gets or sets patternContentUnits parameter
        /// </summary>
        public string PatternContentUnits
        {
            get { return patternContentUnits; }
            set { patternContentUnits = value; }
        }

        /// <summary>
        /// Gets or sets x parameter
        /// </summary>
        public double X
        {
            get { return x; }
            set { x = value; }
        }

        /// <summary>
        /// Gets or sets y parameter
        /// </summary>
        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        /// <summary>
        /// Gets or sets width parameter
        /// </summary>
        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Gets or sets height parameter
        /// </summary>
        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Gets or sets xLink parameter
        /// </summary>
        public string XLink
        {
            get { return xLink; }
            set { xLink = value; }
        }

        /// <summary>
        /// Gets or sets viewBox parameter
        /// </summary>
        public Rect ViewBox
        {
            get { return viewBox; }
            set { viewBox = value; }
        }
    }
}
