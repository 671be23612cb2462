/*
 * Holds one SVG viewport's element lists, shared Styles table, position, size and viewBox, and
 * draws it through SvgRenderer. LoadFromXml reads X, Y, Width, Height, ViewBox and the two
 * PreserveAspectRatio tokens kept in ew and ex, then defers to the base container. Draw maps the
 * viewBox onto Width and Height with a uniform scale and an alignment branch, but only for an Svg
 * that is not outermost. Draw00 instead stretches the content bounds to the draw size under a
 * clip. IsOutermost has to be set before LoadFromXml, since it decides whether X and Y are read.
 */
namespace IxvoTran.Svg
{
    using global::IxvoTran.Drawing;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Xml;

    public class Svg : SvgContainer
    {
        /// <summary>
        /// eo to ey back VisibleElements, Styles, X, Y, Width, Height, ViewBox, PreserveAspectRatio
        /// and IsOutermost; ew and ex have no property and are only set by LoadFromXml.
        /// </summary>
        private List<SvgElement> eo = default(List<SvgElement>);
        private Hashtable ep = default(Hashtable);
        private float eq = default(float);
        private float er = default(float);
        private float es = default(float);
        private float et = default(float);
        private RectangleF eu = default(RectangleF);
        private string ev = default(string);
        /// <summary>
        /// Alignment token taken from PreserveAspectRatio; Draw chooses its translation branch by
        /// comparing it.
        /// </summary>
        private string ew = default(string);
        /// <summary>
        /// Token after the alignment; when it equals the compared string Draw scales by the smaller
        /// axis ratio, otherwise by the larger.
        /// </summary>
        private string ex = default(string);
        private bool ey = default(bool);

        /// <summary>
        /// Passes null to the base container and creates empty lists and an empty Styles table, so
        /// none of them is null on a new instance.
        /// </summary>
        public Svg()
            :
            base(null)
        {
            this.VisibleElements = new List<SvgElement>();
            this.Elements = new List<SvgElement>();
            this.Styles = new Hashtable();
            this.TransformCommands = new ArrayList();
        }

        /// <summary>
        /// Copies field values into new lists holding the same element objects. Styles and Pen are
        /// shared, so changing the Styles table of either instance changes both, while adding an
        /// element to one instance's list does not affect the other.
        /// </summary>
        public Svg
            Clone()
        {
            Svg clone = new Svg();
            clone.VisibleElements.AddRange(this.VisibleElements);
            clone.Elements.AddRange(this.Elements);
            clone.Styles = this.Styles;
            clone.TransformCommands.AddRange(this.TransformCommands);
            clone.eq = this.eq;
            clone.er = this.er;
            clone.es = this.es;
            clone.et = this.et;
            clone.eu = this.eu;
            clone.ev = this.ev;
            clone.ew = this.ew;
            clone.ex = this.ex;
            clone.ey = this.ey;
            clone.Pen = this.Pen;
            return clone;
        }

        public
            void Draw(IGraphics graphics)
        {
            this.Draw(graphics, this.es, this.et);
        }

        /// <summary>
        /// Maps the viewBox only when ViewBox is non-empty and the Svg is not outermost; otherwise
        /// the renderer draws under the current transform. A viewBox with zero or negative width or
        /// height counts as empty, so the divisions below never divide by a zero viewBox size.
        /// </summary>
        public void Draw(IGraphics graphics, float width, float height)
        {
            var svgWidth = this.es;
            var svgHeight = this.et;

            var graphicsState = graphics.Save();
            var rect = this.eu;
            if (!rect.IsEmpty && !IsOutermost)
            {
                Matrix matrix = new Matrix();
                var res1 = svgWidth / rect.Width;
                var res2 = svgHeight / rect.Height;
                var scale = 1f;
                if (this.ex == global::Strings.GetString(38223))
                {
                    // With Width 200, Height 100 and a 50 by 50 viewBox, res1 is 4 and res2 is 2,
                    // so this branch gives 2 and the other gives 4.
                    scale = Math.Min(res1, res2);
                }
                else
                {
                    scale = Math.Max(res1, res2);
                }
                // Desired total width and height of the 'zoomed' part
                var errWidth = rect.Width * scale;
                // The leftover, size minus scaled size, sets the offsets below: none for the
                // start, half for the middle, all for the end. With scale 2 in the example the
                // leftover is 100 across and 0 down; with scale 4 it turns negative and the
                // content shifts up or left.
                var errHeight = rect.Height * scale;

                var align = this.ew;
                // This branch scales each axis separately, so the aspect ratio is not preserved,
                // and the stretched area fills the target from its origin.
                if (align == global::Strings.GetString(38181))
                {
                    var scaleX = svgWidth / rect.Width;
                    var scaleY = svgHeight / rect.Height;
                    // This branch scales, then moves the view origin to zero. Because Matrix
                    // operations prepend by default, points are shifted by the view origin first,
                    // then scaled.
                    matrix.Scale(scaleX, scaleY);
                    matrix.Translate(-rect.X, -rect.Y);
                }
                else if (align == global::Strings.GetString(38176))
                {
                    // No offset is added, so the viewBox origin lands at the local origin.
                    matrix.Scale(scale, scale);
                    matrix.Translate(-rect.X, -rect.Y);
                }
                else if (align == global::Strings.GetString(38144))
                {
                    matrix.Translate(svgWidth / 2 - errWidth / 2,
                                     0);
                    matrix.Scale(scale, scale);
                    matrix.Translate(-rect.X, -rect.Y);
                }
                else if (align == global::Strings.GetString(38349))
                {
                    matrix.Translate(svgWidth - errWidth, 0);
                    matrix.Scale(scale, scale);
                    matrix.Translate(-rect.X, -rect.Y);
                }
                else if (align == global::Strings.GetString(38167))
                {
                    matrix.Translate(0,
                                     svgHeight / 2 - errHeight/2);
                    matrix.Scale(scale, scale);
                    matrix.Translate(-rect.X, -rect.Y);
                }
                else if (align == global::Strings.GetString(38381))
                {
                    // With scale 2 and a leftover of 100 by 0, the offset is 50, 0, centring the
                    // scaled viewBox across.
                    matrix.Translate(svgWidth / 2 - errWidth / 2,
                                     svgHeight / 2 - errHeight/2);
                    matrix.Scale(scale, scale);
                    matrix.Translate(-rect.X, -rect.Y);
                }
                else if (align == global::Strings.GetString(38331))
                {
                    matrix.Translate(svgWidth - errWidth,
                                     svgHeight / 2 - errHeight/2);
                    matrix.Scale(scale, scale);
                    matrix.Translate(-rect.X, -rect.Y);
                }
                else if (align == global::Strings.GetString(38153))
                {
                    matrix.Translate(0,
                                     svgHeight - errHeight);
                    matrix.Scale(scale, scale);
                    matrix.Translate(-rect.X, -rect.Y);
                }
                else if (align == global::Strings.GetString(38367))
                {
                    matrix.Translate(svgWidth / 2 - errWidth/2,
                                     svgHeight - errHeight);
                    matrix.Scale(scale, scale);
                    matrix.Translate(-rect.X, -rect.Y);
                }
                else if (align == global::Strings.GetString(38322))
                {
                    matrix.Translate(svgWidth - errWidth,
                                     svgHeight - errHeight);
                    matrix.Scale(scale, scale);
                    matrix.Translate(-rect.X, -rect.Y);
                }

                // apply transformation
                foreach (var item in VisibleElements)
                    if (item.Pen != null)
                        item.Pen.Transform = new Matrix(
                            rect.Width / svgWidth / Pen.Width, 0,
                             0, rect.Height / svgHeight / Pen.Width,
                            0, 0);

                // If ew matched no branch the matrix is still identity. Each visible element's Pen
                // gets viewBox size over target size, divided by this Svg's Pen width: a 50-wide
                // viewBox, Width 200 and pen width 1 give 0.25. Prepend applies the mapping in
                // this Svg's local coordinates, before any transform already on the graphics.
                graphics.MultiplyTransform(matrix, MatrixOrder.Prepend);

            }
            // The renderer draws under the changed transform; Restore then removes it so later
            // drawing on the same graphics is unaffected.
            global::SvgRenderer renderer = new global::SvgRenderer(this);
            renderer.Draw(graphics);
            graphics.Restore(graphicsState);
        }

        /// <summary>
        /// Stretches the content bounds, narrowed to the viewBox or the declared area, to fill the
        /// draw size, scaling each axis separately.
        /// </summary>
        public void Draw00
            (IGraphics graphics,
            float width,
            float height)
        {
            float drawWidth = this.es;
            float drawHeight = this.et;
            // A zero Width or Height falls back to the argument; if either is still zero nothing
            // is drawn, and that return comes before Save, so there is no state to restore.
            if (drawWidth == 0) drawWidth = width;
            if (drawHeight == 0) drawHeight = height;
            if (drawWidth == 0 || drawHeight == 0) return;
            GraphicsState state = graphics.Save();
            // The clip is one unit larger than the draw size in each direction and stays in effect
            // until Restore.
            graphics.SetClip(
                new RectangleF(this.eq, this.er, drawWidth + 1, drawHeight + 1), CombineMode.Intersect);
            System.Drawing.RectangleF bounds = this.eu;
            if (bounds.IsEmpty)
            {
                bounds = new System.Drawing.RectangleF(
                    this.eq,
                    this.er,
                    drawWidth,
                    drawHeight);
                // When both Width and Height were zero the declared area came from the arguments,
                // so the content bounds alone are used; otherwise the area is narrowed to its
                // overlap with the content. RectangleF.Intersect gives an empty rectangle when
                // they do not overlap, and then no transform is applied.
                if (this.es == 0 && this.et == 0)
                    bounds = this.GetBounds();
                else
                    bounds = System.Drawing.RectangleF.Intersect(
                        bounds,
                        this.GetBounds());
            }
            else
            {
                bounds = System.Drawing.RectangleF.Intersect(
                    bounds,
                    this.GetBounds());
            }
            if (!bounds.IsEmpty)
            {
                if (bounds.Width <= 0 || bounds.Height <= 0) return;
                Matrix matrix = new Matrix();
                // Bounds at 10, 10 of size 50 by 25 drawn into 100 by 100 give scales 2 and 4, and
                // the translation moves the bounds' corner to the origin before scaling.
                float scaleX = drawWidth / bounds.Width;
                float scaleY = drawHeight / bounds.Height;
                matrix.Scale(scaleX, scaleY);
                matrix.Translate(-bounds.X, -bounds.Y);
                graphics.MultiplyTransform(
                    matrix,
                    MatrixOrder.Prepend);
            }
            global::SvgRenderer renderer = new
                global::SvgRenderer(this);
            renderer.Draw(graphics);
            graphics.Restore(state);
        }

        /// <summary>
        /// Returns the first element with an equal Id, searching Elements before VisibleElements,
        /// or null when neither list has one; a null id matches an element whose Id is null.
        /// </summary>
        public SvgElement
            GetElementById
            (string id)
        {
            foreach (SvgElement element in this.Elements)
                if (element.Id == id) return element;
            foreach (SvgElement element in this.VisibleElements)
                if (element.Id == id) return element;
            return null;
        }

        /// <summary>
        /// Matches by reference to the XmlElement and searches only Elements, not VisibleElements.
        /// </summary>
        public SvgElement
            GetElement
            (XmlElement element)
        {
            foreach (SvgElement item in this.Elements)
                if (item.xmlElement == element) return item;
            return null;
        }

        public override
            bool LoadFromXml
            (XmlElement xmlElement)
        {
            // An outermost Svg ignores its position attributes and sits at 0, 0.
            if (!this.ey)
            {
                this.X = SvgHelper.ParseLength(
                    xmlElement.GetAttribute(global::Strings.GetString(38004)));
                this.Y = SvgHelper.ParseLength(
                    xmlElement.GetAttribute(global::Strings.GetString(38000)));
            }
            else
            {
                this.X = 0;
                this.Y = 0;
            }
            // A missing or unreadable width or height becomes 0; a value of exactly 1 is also
            // stored as 0, so Draw00 treats it like an absent size and uses its argument.
            this.Width = SvgHelper.ParseLengthOrDefault(
                xmlElement.GetAttribute(global::Strings.GetString(37996)),
                0);
            if (this.Width == 1) this.Width = 0;
            this.Height = SvgHelper.ParseLengthOrDefault(
                xmlElement.GetAttribute(global::Strings.GetString(37971)),
                0);
            if (this.Height == 1) this.Height = 0;
            string viewBox = xmlElement.GetAttribute(global::Strings.GetString(37964));
            // GetAttribute returns an empty string for a missing attribute, so only a present
            // viewBox is parsed.
            if (viewBox != "")
            {
                viewBox = viewBox.Replace(global::Strings.GetString(37956), global::Strings.GetString(37954));
                // Empty parts from repeated commas are dropped and the first four become X, Y,
                // Width and Height, read with the invariant culture. Fewer than four parts throw
                // IndexOutOfRangeException, and a non-numeric part throws FormatException.
                var vb = viewBox.Split(new char[] { ',' },
                    StringSplitOptions.RemoveEmptyEntries);
                this.eu = new RectangleF(
                    Convert.ToSingle(vb[0], CultureInfo.InvariantCulture),
                    Convert.ToSingle(vb[1], CultureInfo.InvariantCulture),
                    Convert.ToSingle(vb[2], CultureInfo.InvariantCulture),
                    Convert.ToSingle(vb[3], CultureInfo.InvariantCulture));
            }
            this.ev = xmlElement.GetAttribute(global::Strings.GetString(37952));
            var parts = this.PreserveAspectRatio.Split(new char[] { ',', ' ' },
                StringSplitOptions.RemoveEmptyEntries);

            int index = 0;
            // An optional leading token equal to the compared string is skipped; the next token
            // sets ew and the one after sets ex, each with its own default. An empty attribute
            // therefore gives both defaults.
            if (index < parts.Length && parts[index] == global::Strings.GetString(37932)) index++;

            if (index < parts.Length) this.ew = parts[index];
            else this.ew = global::Strings.GetString(37926);
            index++;
            if (index < parts.Length) this.ex = parts[index];
            else this.ex = global::Strings.GetString(37917);

            // Returns the base container's result, after this Svg's own fields are set.
            return base.LoadFromXml(xmlElement);
        }

        /// <summary>
        /// Unions the bounds of VisibleElements only. RectangleF.IsEmpty is true for zero or
        /// negative width or height, so an element with zero height adds nothing. Returns
        /// RectangleF.Empty when no element has non-empty bounds.
        /// </summary>
        public override
            RectangleF GetBounds()
        {
            RectangleF bounds = RectangleF.Empty;
            foreach (SvgElement item in this.VisibleElements)
            {
                RectangleF rectangle = item.GetBounds();
                if (!rectangle.IsEmpty)
                {
                    if (bounds.IsEmpty)
                    {
                        bounds = rectangle;
                    }
                    else
                    {
                        bounds = RectangleF.Union(bounds, rectangle);
                    }
                }
            }
            return bounds;
        }

        /// <summary>
        /// ElementStyler reads tag names and prefixed class and id names as keys here, each mapping
        /// to a style string; Clone shares this table between instances.
        /// </summary>
        public Hashtable Styles
        {
            get { return this.ep; }
            set { this.ep = value; }
        }

        public float X
        {
            get { return this.eq; }
            set { this.eq = value; }
        }

        public float Y
        {
            get { return this.er; }
            set { this.er = value; }
        }

        public float Width
        {
            get { return this.es; }
            set { this.es = value; }
        }

        public float Height
        {
            get { return this.et; }
            set { this.et = value; }
        }

        public RectangleF ViewBox
        {
            get { return this.eu; }
            set { this.eu = value; }
        }

        public string PreserveAspectRatio
        {
            get { return this.ev; }
            set { this.ev = value; }
        }

        /// <summary>
        /// GetBounds unions this list, Draw's pen loop walks it, and GetElementById searches it
        /// after Elements.
        /// </summary>
        public List<SvgElement> VisibleElements
        {
            get { return this.eo; }
            set { this.eo = value; }
        }

        /// <summary>
        /// When true, LoadFromXml leaves X and Y at 0 and Draw skips the viewBox mapping, so it
        /// must be set before loading.
        /// </summary>
        internal bool IsOutermost
        {
            get { return ey; }
            set { ey = value; }
        }
    }
}
