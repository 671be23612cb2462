/*
 * Holds a list of child SvgElements and keeps the XML element it was loaded from, so Clone can
 * build a new container under the same parent and reload it from that XML. GetBounds,
 * GetFlatVisibleElements and TranslateCopies all work on the Elements list. GetBounds unites the
 * bounds of the visible children. GetFlatVisibleElements walks nested containers depth-first and
 * returns only visible leaf elements. TranslateCopies replaces the children with shifted copies.
 * Only the constructor that takes a parent creates the Elements list; the parameterless one leaves
 * it null until it is assigned.
 */
using System.Xml;

using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace IxvoTran.Svg
{
    /// <summary>
    /// Represents a container element.
    /// </summary>
    public class SvgContainer : SvgElement
    {
        /// <summary>
        /// Set by LoadFromXml and read by Clone, which reloads the new container from it; it stays
        /// null until LoadFromXml has run.
        /// </summary>
        private XmlElement element;
        private System.Collections.Generic.List<SvgElement> svgElements;

        /// <summary>
        /// Constructs a SvgContainer.
        /// </summary>
        public SvgContainer()
        { }

        /// <summary>
        /// Creates a container object within a specified parent.
        /// </summary>
        public SvgContainer(Svg parent)
            : base(parent)
        {
            // The list is created empty here, and GetBounds, GetFlatVisibleElements and
            // TranslateCopies rely on it being non-null.
            this.Elements = new System.Collections.Generic.List<SvgElement>();
        }


        /// <summary>
        /// Loads the container from its XML representation.
        /// </summary>
        public override bool LoadFromXml(XmlElement xmlElement)
        {
            element = xmlElement;
            // The XML is stored before the base load, so Clone can reuse it later; the base result
            // is ignored, and true is returned either way.
            base.LoadFromXml(xmlElement);
            return true;
        }

        /// <summary>
        /// Retursn a copy of the container.
        /// </summary>
        public override SvgElement Clone(Hashtable attributes)
        {
            var g = new SvgContainer(Parent);
            g.CloneAttributes = attributes;
            // The clone gets the same list instance, not a copy, so children added to or removed
            // from either container show up in both.
            g.Elements = Elements;
            g.LoadFromXml(element);
            return g;
        }

        /// <summary>
        /// Gets or sets the collection of elements in the container.
        /// </summary>
        public System.Collections.Generic.List<SvgElement> Elements
        {
            get { return svgElements; }
            set { svgElements = value; }
        }

        internal void TranslateCopies(float offsetX, float offsetY)
        {
            // Each child is copied first and then shifted, so the children listed before the call
            // are not moved by the translation.
            var copies = new System.Collections.Generic.List<SvgElement>();
            foreach (SvgElement element in this.Elements)
            {
                SvgElement copy = element.Copy();

                copies.Add(copy);
            }

            foreach (SvgElement element in copies)
            {
                if (element.Path != null)
                {
                    // A translation-only matrix, so a point (2, 3) with offsets (10, -5) ends at
                    // (12, -2); children without a path are kept but not moved.
                    element.Path.Transform(new Matrix(1, 0, 0, 1, offsetX, offsetY));
                }
            }

            Elements = copies;
        }

        public override SvgElement Copy()
        {
            // Returns the same instance, so a container that passes through TranslateCopies or a
            // use expansion is shared, not duplicated.
            return this;
        }

        public override RectangleF GetBounds()
        {
            RectangleF bounds = RectangleF.Empty;

            foreach (SvgElement element in this.Elements)
            {
                if (element.Visible)
                {
                    RectangleF elementBounds = element.GetBounds();

                    // RectangleF.IsEmpty is true when the width or height is zero or less, so a
                    // flat shape such as a horizontal line adds nothing to the bounds.
                    if (!elementBounds.IsEmpty)
                    {
                        // The first non-empty box seeds the result instead of being united with
                        // Empty, because a union with (0,0,0,0) would pull in the origin: a child
                        // at (10,10,5,5) would give (0,0,15,15).
                        if (bounds.IsEmpty)
                        {
                            bounds = elementBounds;
                        }
                        else
                        {
                            bounds = RectangleF.Union(bounds, elementBounds);
                        }
                    }
                }
            }

            return bounds;
        }

        /// <summary>
        /// An invisible container drops its whole subtree, and containers themselves never appear
        /// in the result, only their visible leaves in document order.
        /// </summary>
        internal System.Collections.Generic.List<SvgElement> GetFlatVisibleElements()
        {
            System.Collections.Generic.List<SvgElement> result = new System.Collections.Generic.List<SvgElement>();
            foreach (SvgElement element in this.Elements)
            {
                if (element.Visible)
                {
                    if (element is SvgContainer)
                    {
                        result.AddRange((element as SvgContainer).GetFlatVisibleElements());
                    }
                    else
                    {
                        result.Add(element);
                    }
                }
            }

            return result;
        }
    }
}
