/*
 * Turns SVG XML into a list of Svg roots, one for each element found under the root tag name, in
 * document order; the first root is outermost, and each later root gets it as Parent. For each
 * root, styles are read first, then definitions are loaded in repeated passes until the postponed
 * queue stops shrinking, then the element tree is walked recursively, with use references expanded
 * into copies, and finally text layout and markers are applied. Draw maps the first root's view
 * box or bounds onto a target rectangle. The hull, bounds and image methods all build on the
 * parsed roots. SplitGroups parses with grouping on and builds one trimmed SvgContent per page
 * group.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Collections;

using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using IxvoTran.Drawing;

namespace IxvoTran.Svg
{
    /// <summary>
    /// Represents a svg document.
    /// </summary>
    public class SvgContent
    {
        /// <summary>
        /// The first element of the last node list parsed; styles and definitions for every root
        /// are read from this element, not from each root's own element.
        /// </summary>
        private XmlElement svgElement;
        /// <summary>
        /// Roots in parse order; Draw uses index 0 as the outermost document. Parse only appends to
        /// this list, so a second Parse on the same instance adds roots after the existing ones.
        /// </summary>
        private System.Collections.Generic.List<Svg> result;
        /// <summary>
        /// XML elements still waiting to be resolved: definitions not yet loaded and use references
        /// whose target id was not found. It is recreated for each root in Parse.
        /// </summary>
        private System.Collections.Generic.List<XmlElement> postponed;
        /// <summary>
        /// Element names whose children ParseElements does not walk into, and which it skips when
        /// they appear as children.
        /// </summary>
        private System.Collections.Generic.List<string> defAndLinks;
        /// <summary>
        /// Filled only while parsing with splitGroups; each entry is an outermost group element,
        /// and its groups are collected for SplitGroups.
        /// </summary>
        private System.Collections.Generic.List<SvgPage> pages;
        /// <summary>
        /// Set by SplitGroups. When false, each outermost group becomes a single group of its page;
        /// when true, the groups nested directly inside it become the groups.
        /// </summary>
        private bool splitGroupsPages = false;

        /// <summary>
        /// Constructs a content object.
        /// </summary>
        public SvgContent()
        {
            // The result and page lists are created here; the splitting entry points replace
            // pages with a fresh list before parsing.
            this.result = new System.Collections.Generic.List<Svg>();
            this.pages = new System.Collections.Generic.List<SvgPage>();
            this.defAndLinks = new System.Collections.Generic.List<string>();
            this.defAndLinks.Add(Strings.GetString(38240));
            this.defAndLinks.Add(Strings.GetString(38195));
            this.defAndLinks.Add(Strings.GetString(38372));
            this.defAndLinks.Add(Strings.GetString(38358));
            this.defAndLinks.Add(Strings.GetString(38340));
        }

        #region Convex Hull
        /// <summary>
        /// Returns the convex hull of the svg objects in this content.
        /// </summary>
        /// <returns>An array of points representing the polygon of the convex hull.</returns>
        public PointF[] GetConvexHull()
        {
            // Collects the outlines of all visible element paths, so one hull can be computed over
            // their combined points.
            var gp = new GraphicsPath();

            foreach (Svg svg in this.SvgList)
            {
                foreach (SvgElement element in svg.VisibleElements)
                {
                    if (element.Path != null)
                    {
                        // Works on a clone because Widen changes the path in place, and the
                        // element's own path must stay unchanged.
                        GraphicsPath gPath = element.Path.Clone() as GraphicsPath;

                        if (element.Visible && gPath.PathData.Points.Length > 0)
                        {
                            // A stroked element is widened by its pen, so the hull covers the
                            // stroke and not just its centre line.
                            if (element.Pen != null && element.Pen.Width != 0)
                            {
                                try
                                {
                                    gPath.Widen(element.Pen);
                                    gp.AddPath(gPath, false);
                                }
                                catch (OutOfMemoryException)
                                {
                                }
                            }
                            else
                            {
                                gp.AddPath(gPath, false);
                            }
                        }

                        gPath.Dispose();
                    }
                }
            }

            // With no points at all, an empty array is returned instead of passing an empty point
            // set to Convex.
            if (gp.PathData.Points.Length == 0)
            {
                gp.Dispose();
                return new PointF[0];
            }

            // PathPoints includes curve control points, so the hull may extend to control points
            // that lie outside the drawn curve.
            Convex convex = new Convex(gp.PathPoints);
            var convexHull = convex.GenerateConvexHull();
            gp.Dispose();
            return convexHull.ToArray();
        }
        #endregion

        #region Concave Hull
        /// <summary>
        /// Returns the concave hull of the svg objects in this content.
        /// </summary>
        /// <returns>An array of points representing the polygon of the concave hull.</returns>
        public PointF[] GetConcaveHull()
        {
            var docBounds = GetBounds();
            // The bitmap extends from pixel 0 to the far edge of the bounds; bounds with X = -20
            // and Width = 100 give 120 pixels. This needs non-empty bounds, because a zero-sized
            // Bitmap cannot be created.
            var bmp = new Bitmap((int)Math.Ceiling(docBounds.Width + Math.Abs(docBounds.X)), (int)Math.Ceiling(docBounds.Height + Math.Abs(docBounds.Y)));
            var g = Graphics.FromImage(bmp);

            var graphics = new GdiGraphics(g);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Rasterizes the whole content into the bitmap with anti-aliasing; Concave then traces
            // the hull over the drawn pixels.
            Draw(graphics, docBounds);

            var concave = new Concave(bmp);
            var concaveHull = concave.DoMarch();

            g.Dispose();
            graphics.Dispose();
            bmp.Dispose();
            return concaveHull.ToArray();
        }
        #endregion

        /// <summary>
        /// Gets the bounds of the visible graphics elements.
        /// </summary>
        public RectangleF GetBounds()
        {
            // Unlike SvgContainer.GetBounds, this uses a flag to mark the first box; the result
            // stays Empty when there are no visible elements with positive width and height.
            RectangleF bounds = RectangleF.Empty;

            bool boundsSet = false;

            foreach (Svg element in this.SvgList)
            {
                foreach (SvgElement graphicsElement in element.VisibleElements)
                {
                    if (graphicsElement.Visible)
                    {
                        RectangleF currentBounds = graphicsElement.GetBounds();

                        if (!currentBounds.IsEmpty)
                        {
                            if (boundsSet)
                            {
                                // Example: (0,0,10,10) united with (20,5,5,5) gives (0,0,25,10).
                                bounds = RectangleF.Union(currentBounds, bounds);
                            }
                            else
                            {
                                bounds = currentBounds;
                                boundsSet = true;
                            }
                        }
                    }
                }
            }

            return bounds;
        }

        /// <summary>
        /// Loads an xml document and gets an image rendered at the given bounds.
        /// </summary>
        public System.Drawing.Image LoadImage(XmlDocument document, RectangleF bounds)
        {
            // Parses into this instance, so the image includes every root parsed earlier on the
            // same object.
            Parse(document, false);
            return DrawImage(bounds);
        }

        /// <summary>
        /// Loadd an image previously saved as an xml document.
        /// </summary>
        public System.Drawing.Image LoadImage(string fileName, RectangleF bounds)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // file.
            document.XmlResolver = null;

            document.Load(fileName);
            Parse(document, false);
            return DrawImage(bounds);
        }

        /// <summary>
        /// Parses an xml document.
        /// </summary>
        /// <param name="document">The svg xml document.</param>
        public void Parse(XmlDocument document)
        {
            Parse(document, false);
        }

        /// <summary>
        /// Parses an xml document.
        /// </summary>
        /// <param name="document">The svg xml document.</param>
        /// <param name="splitGroups">True to split the content into individual groups.</param>
        public void Parse(XmlDocument document, bool splitGroups)
        {
            // GetElementsByTagName also returns nested matches, so every matching element at any
            // depth becomes its own root.
            XmlNodeList elements = document.GetElementsByTagName(Strings.GetString(38313));

            Parse(elements, splitGroups);
        }

        /// <summary>
        /// Parses an xml document containing a svg image.
        /// </summary>
        /// <param name="fileName">The document's full name.</param>
        public void Parse(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;

            document.Load(fileName);
            Parse(document, false);
        }

        /// <summary>
        /// Parses an xml document containing a svg image.
        /// </summary>
        /// <param name="fileName">The document's full name.</param>
        /// <param name="splitGroups">True to split the document elements into individual groups.</param>
        public void Parse(string fileName, bool splitGroups)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;

            document.Load(fileName);

            // Only this overload and SplitGroups reset the page list; Parse(XmlDocument, bool)
            // keeps appending to it.
            pages = new System.Collections.Generic.List<SvgPage>();

            Parse(document, splitGroups);
        }

        /// <summary>
        /// Load svg document from a file.
        /// </summary>
        /// <param name="fileName">Name of the file that contains the svg document.</param>
        public static SvgContent FromFile(string fileName)
        {
            SvgContent content = new SvgContent();
            content.Parse(fileName);
            return content;
        }

        /// <summary>
        /// Load svg document from a stream.
        /// </summary>
        public static SvgContent FromStream(Stream stream)
        {
            XmlDocument document = new XmlDocument();

            document.XmlResolver = null;
            // The stream is read from its current position; it is not closed here.
            document.Load(stream);

            SvgContent content = new SvgContent();
            content.Parse(document);
            return content;
        }

        /// <summary>
        /// Gets the xml element of this SvgContent instance.
        /// </summary>
        public XmlElement SvgElement
        {
            get { return svgElement; }
        }

        /// <summary>
        /// Gets the collection of Svg graphics elements.
        /// </summary>
        public System.Collections.Generic.List<Svg> SvgList
        {
            get { return result; }
        }

        /// <summary>
        /// Expands one use reference into styled, transformed copies of the element it points at.
        /// For a container, each leaf is expanded on its own, and every copy goes to the same
        /// parent.
        /// </summary>
        private void ExpandUseElement(SvgElement element, XmlElement xElement, Svg rootSvg, SvgElement parent)
        {
            if (element is SvgContainer)
            {
                for (var j = 0; j < (element as SvgContainer).Elements.Count; j++)
                {
                    ExpandUseElement((element as SvgContainer).Elements[j], xElement, rootSvg, parent);
                }
                return;
            }

            // A temporary element is loaded from the use XML only to read its attributes, id and
            // transforms; it is then removed from any list that loading placed it in.
            var useElement = new SvgElement(rootSvg);
            useElement.LoadFromXml(xElement);
            rootSvg.Elements.Remove(useElement);

            if (useElement.Container != null)
            {
                (useElement.Container as SvgContainer).Elements.Remove(useElement);
            }

            // SvgText span elements are assigned to the copy explicitly, so the copied text shares
            // its source's span list.
            var copyItem = element.Copy();
            if (element is SvgText)
            {
                (copyItem as SvgText).SpanElements = (element as SvgText).SpanElements;
            }

            copyItem.CloneAttributes = useElement.Attributes;
            var copyItemHandler = new ElementStyler(copyItem);
            copyItemHandler.ApplyCloneAttributes(copyItem);
            copyItem.Id = useElement.Id;

            // The copy takes over the use element's transform list instance itself; the AddRange
            // below then appends the source's commands after the use's commands in that same list.
            copyItem.TransformCommands = useElement.TransformCommands;
            if (copyItem.Container != null)
            {
                (copyItem.Container as SvgContainer).Elements.Remove(copyItem);
            }

            if (useElement.Attributes[Strings.GetString(38293)] != null)
            {
                // Parsed with the invariant culture, so a value such as 12.5 shifts by 12.5
                // whatever the system decimal separator is; the first attribute checked shifts
                // horizontally and the second vertically.
                var x = ((IConvertible)useElement.Attributes[Strings.GetString(38293)].ToString()).ToSingle(System.Globalization.CultureInfo.InvariantCulture);
                copyItem.Translate(x, 0);
            }

            if (useElement.Attributes[Strings.GetString(38289)] != null)
            {
                var y = ((IConvertible)useElement.Attributes[Strings.GetString(38289)].ToString()).ToSingle(System.Globalization.CultureInfo.InvariantCulture);
                copyItem.Translate(0, y);
            }
            if (copyItem.Path != null)
            {
                // Three matrices are applied in order: the source element's, the use element's,
                // and the use element's again with both flags set.
                copyItem.Path.Transform(TransformHelper.GetMatrix(element, false, false));
                copyItem.Path.Transform(TransformHelper.GetMatrix(useElement, false, false));
                copyItem.Path.Transform(TransformHelper.GetMatrix(useElement, true, true));
            }
            copyItem.ApplyStyle();
            // A container parent receives the copy as a child; a marker parent merges the copy's
            // outline into its own path, and an invisible marker hides the copy.
            if (parent is SvgContainer)
            {
                (parent as SvgContainer).Elements.Add(copyItem);
            }
            else if (parent is SvgMarker)
            {
                (parent as SvgMarker).Path.AddPath(copyItem.Path, true);

                if (!parent.Visible)
                {
                    copyItem.Visible = false;
                }

            }

            // Outside an ancestor with the checked name, the copy is forced visible and added to
            // the root's drawable list, overriding the marker rule above.
            if (!SvgHelper.HasAncestorNamed(xElement, Strings.GetString(38284)))
            {

                copyItem.Visible = true;
                rootSvg.VisibleElements.Add(copyItem);

            }
            copyItem.TransformCommands.AddRange(element.TransformCommands);

            // Once a postponed reference has been expanded, it leaves the queue, so later retries
            // skip it.
            if (postponed.Count > 0 && postponed.Contains(xElement))
            {
                postponed.Remove(xElement);
            }
        }

        /// <summary>
        /// Walks one XML element and its subtree, building SVG objects for the given root; the
        /// created element objects are not kept by this method.
        /// </summary>
        private void ParseElements(XmlElement xElement, Svg rootSvg, bool splitGroups)
        {
            // Children of a different element with the root tag name are skipped, so only the root
            // built for that nested element parses them.
            if (xElement.Name != Strings.GetString(38040))
            {
                if (xElement.ParentNode.Name == Strings.GetString(38040))
                {
                    if (rootSvg.xmlElement != xElement.ParentNode)
                    {
                        return;
                    }
                }
            }

            if (xElement.Name == Strings.GetString(38036))
            {
                // The first character of the reference is dropped to get the id, so a
                // five-character value yields its last four characters; an empty value makes
                // Remove throw.
                string sourceId = xElement.GetAttribute(Strings.GetString(38781)).Remove(0, 1);

                SvgElement parent;
                var e = rootSvg.GetElementById(sourceId);

                if (e != null)
                {
                    // The copies go to the object built from the use element's XML parent, or to
                    // the root when there is none.
                    parent = rootSvg.GetElement((XmlElement)(xElement.ParentNode));
                    if (parent == null)
                    {
                        parent = rootSvg;
                    }

                    if (e is SvgContainer)
                    {
                        for (int i = 0; i < (e as SvgContainer).Elements.Count; i++)
                        {
                            ExpandUseElement((e as SvgContainer).Elements[i], xElement, rootSvg, parent);
                        }
                    }
                    else
                    {
                        ExpandUseElement(e, xElement, rootSvg, parent);
                    }
                }
                else if (!postponed.Contains(xElement))
                {
                    // An unresolved reference is queued once, so it can be retried after more of
                    // the document has been parsed.
                    postponed.Add(xElement);
                }
            }

            if (xElement.Name == Strings.GetString(36874) || xElement.Name == Strings.GetString(37883) ||
                    xElement.Name == Strings.GetString(37827) || xElement.Name == Strings.GetString(37799) ||
                    xElement.Name == Strings.GetString(37777) || xElement.Name == Strings.GetString(37471)
                    )
            {
                var container = new SvgContainer(rootSvg);
                container.LoadFromXml(xElement);

                // In split mode, an outermost group starts a new page, and a nested group joins
                // the page found from its XML parent. Groups whose parent is not a page element
                // find no page and are not collected.
                if (xElement.Name == Strings.GetString(36874) && splitGroups)
                {
                    if (SvgHelper.HasNoAncestorNamed(xElement, Strings.GetString(36874)))
                    {
                        SvgPage pg = new SvgPage(xElement);
                        this.pages.Add(pg);

                        if (!this.splitGroupsPages)
                        {
                            pg.Groups.Add(new SvgGroup(pg, container, xElement));
                        }
                    }
                    else
                    {
                        SvgPage p = SvgPage.GetPage(this.pages, (XmlElement)xElement.ParentNode);
                        if (p != null && this.splitGroupsPages)
                        {
                            p.Groups.Add(new SvgGroup(p, container, xElement));
                        }
                    }
                }
            }
            else if (xElement.Name == Strings.GetString(37457))
            {
                SvgText text = new SvgText(rootSvg);
                text.LoadFromXml(xElement);
            }
            else if (xElement.Name == Strings.GetString(37417))
            {
                SvgRect rect = new SvgRect(rootSvg);
                rect.LoadFromXml(xElement);
            }
            else if (xElement.Name == Strings.GetString(37410))
            {
                SvgEllipse e = new SvgEllipse(rootSvg);
                e.LoadFromXml(xElement);
            }
            else if (xElement.Name == Strings.GetString(37381))
            {
                SvgCircle c = new SvgCircle(rootSvg);
                c.LoadFromXml(xElement);

            }
            else if (xElement.Name == Strings.GetString(37630))
            {
                SvgPolygon poly = new SvgPolygon(rootSvg);
                poly.LoadFromXml(xElement);
            }
            else if (xElement.Name == Strings.GetString(37622))
            {
                SvgLine line = new SvgLine(rootSvg);
                line.LoadFromXml(xElement);

            }
            else if (xElement.Name == Strings.GetString(37615))
            {
                SvgPolyline polyline = new SvgPolyline(rootSvg);
                polyline.LoadFromXml(xElement);
            }
            else if (xElement.Name == Strings.GetString(37603))
            {
                SvgPath path = new SvgPath(rootSvg);
                path.LoadFromXml(xElement);
            }
            else if (xElement.Name == Strings.GetString(37598))
            {
                SvgImage image = new SvgImage(rootSvg);
                image.LoadFromXml(xElement);
            }

            // After each element that is not itself postponed, every queued element is parsed
            // again. Skipping this retry for postponed elements keeps the retries from recursing
            // into each other without end.
            if (postponed.Count > 0)
            {
                if (!postponed.Contains(xElement))
                {
                    for (int i = 0; i < postponed.Count; i++)
                    {
                        ParseElements(postponed[i], rootSvg, splitGroups);
                    }
                }
            }

            XmlNodeList children = xElement.ChildNodes;

            // Listed names are not descended into, and children with listed names are skipped;
            // their contents come from ParseDefs or from the use expansion instead.
            if (!defAndLinks.Contains(xElement.Name))
            {
                foreach (XmlNode node in children)
                {
                    if (node is XmlElement && !defAndLinks.Contains(node.Name))
                    {
                        ParseElements((XmlElement)node, rootSvg, splitGroups);
                    }
                }
            }
        }

        /// <summary>
        /// Loads each definition kind found anywhere below the element. A definition that loads is
        /// removed from the queue and added to the root only if it is not already there, so
        /// repeated passes do not duplicate it. The first four kinds are matched by XML element,
        /// the last two by Id.
        /// </summary>
        private void ParseDefs(XmlElement xElement, Svg rootSvg)
        {
            foreach (XmlElement gElement in xElement.GetElementsByTagName(Strings.GetString(37535)))
            {
                SvgLinearGradient gradient = new SvgLinearGradient(rootSvg);

                if (gradient.LoadFromXml(gElement))
                {
                    postponed.Remove(gElement);
                    if (rootSvg.GetElement(gradient.xmlElement) == null)
                    {
                        rootSvg.Elements.Add(gradient);
                    }
                }
            }


            foreach (XmlElement gElement in xElement.GetElementsByTagName(Strings.GetString(37520)))
            {
                SvgRadialGradient gradient = new SvgRadialGradient(rootSvg);
                if (gradient.LoadFromXml(gElement))
                {
                    postponed.Remove(gElement);
                    if (rootSvg.GetElement(gradient.xmlElement) == null)
                    {
                        rootSvg.Elements.Add(gradient);
                    }
                }
            }
            foreach (XmlElement gElement in xElement.GetElementsByTagName(Strings.GetString(40319)))
            {
                SvgPattern gradient = new SvgPattern(rootSvg);
                if (gradient.LoadFromXml(gElement))
                {
                    postponed.Remove(gElement);

                    if (rootSvg.GetElement(gradient.xmlElement) == null)
                    {
                        rootSvg.Elements.Add(gradient);
                    }
                }
            }
            foreach (XmlElement gElement in xElement.GetElementsByTagName(Strings.GetString(40267)))
            {
                // Elements of this kind count only when their direct parent has the checked name.
                if (gElement.ParentNode.Name == Strings.GetString(40248))
                {
                    SvgText t = new SvgText(rootSvg);
                    if (t.LoadFromXml(gElement))
                    {
                        postponed.Remove(gElement);

                        if (rootSvg.GetElement(t.xmlElement) == null)
                        {
                            rootSvg.Elements.Add(t);
                        }
                    }
                }
            }
            foreach (XmlElement gElement in xElement.GetElementsByTagName(Strings.GetString(40243)))
            {
                SvgContainer container = new SvgContainer(rootSvg);

                if (container.LoadFromXml(gElement))
                {
                    postponed.Remove(gElement);
                    if (rootSvg.GetElementById(container.Id) == null)
                    {
                        rootSvg.Elements.Add(container);
                    }
                }
            }
            foreach (XmlElement gElement in xElement.GetElementsByTagName(Strings.GetString(40236)))
            {
                var marker = new SvgMarker(rootSvg);

                if (marker.LoadFromXml(gElement))
                {
                    postponed.Remove(gElement);
                    if (rootSvg.GetElementById(marker.Id) == null)
                    {
                        rootSvg.Elements.Add(marker);
                    }
                }
            }
        }

        /// <summary>
        /// Collects style rules from the text and CDATA children of every style element below the
        /// given element into the root's Styles table. Other child nodes are skipped.
        /// </summary>
        private void ParseStyles(XmlElement xElement, Svg rootSvg)
        {
            foreach (XmlElement styleElement in xElement.GetElementsByTagName(Strings.GetString(40200)))
            {
                foreach (XmlNode childElement in styleElement.ChildNodes)
                {
                    if (!(childElement is XmlCDataSection))
                    {
                        if (!(childElement is XmlText))
                        {
                            continue;
                        }
                    }
                    string cData = childElement.Value;
                    cData = cData.Replace(Strings.GetString(40194), Strings.GetString(40192));
                    cData = cData.Replace(Strings.GetString(40441), "");
                    string commentPattern = Strings.GetString(40439);
                    cData = Regex.Replace(cData, commentPattern, string.Empty);
                    cData = cData.Replace(Strings.GetString(40416), Strings.GetString(40192));
                    // The text is normalized and stripped of comments before this pattern splits
                    // it into rules; blank matches are dropped.
                    var re = new Regex(Strings.GetString(40413), RegexOptions.Multiline);
                    var mc = new ArrayList();
                    foreach (Match m in re.Matches(cData))
                    {
                        if (m.Value.Trim() != "")
                            mc.Add(m.Value);
                    }

                    for (int i = 0; i < mc.Count; i++)
                    {
                        string t = mc[i].ToString();
                        char[] splitData = new char[] { '{' };
                        if (t.Contains(Strings.GetString(40380)))
                        {
                            // The text is split at the first '{' for the selector and at the
                            // second piece for the body, so in a rule such as s{b} that passes the
                            // check, the key is "s" and the stored body is "b". Anything after a
                            // second '{' is lost.
                            var key = t.Split(splitData)[0].Trim();
                            var value = t.Split(splitData)[1].Trim();
                            // The last character of the body is dropped. A repeated selector
                            // replaces the earlier body.
                            rootSvg.Styles[key] = value.Substring(0, value.Length - 1);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Parses an xml document containing a svg image.
        /// </summary>
        /// <param name="xmlElements">List of xml elements representing svg items.</param>
        public void Parse(XmlNodeList xmlElements)
        {
            Parse(xmlElements, false);
        }

        /// <summary>
        /// Parses an xml document containing a svg image.
        /// </summary>
        /// <param name="xmlElements">List of xml elements representing svg items.</param>
        /// <param name="splitGroups">True to split the document elements into individual groups.</param>
        public void Parse(XmlNodeList xmlElements, bool splitGroups)
        {
            if (xmlElements.Count > 0)
            {
                // Only the first node is stored, so styles and definitions for later roots also
                // come from it.
                this.svgElement = (XmlElement)xmlElements[0];
            }


            foreach (XmlElement xElement in xmlElements)
            {
                Svg rootSvg = new Svg();
                // The first root parsed on this instance is outermost; every later one, including
                // those from later Parse calls, gets it as Parent.
                rootSvg.IsOutermost = (result.Count == 0);
                if (!rootSvg.IsOutermost)
                {
                    rootSvg.Parent = result[0];
                }

                result.Add(rootSvg);

                // Styles are stored before the root's LoadFromXml runs, so its Styles table is
                // filled by then.
                ParseStyles(this.svgElement, rootSvg);

                rootSvg.LoadFromXml(xElement);


                // The queue is seeded with every definition-like element of the stored element,
                // with one kind included only under a parent of a given name.
                postponed = new System.Collections.Generic.List<XmlElement>();

                foreach (XmlElement defsElement in this.svgElement.GetElementsByTagName(Strings.GetString(40363)))
                {
                    postponed.Add(defsElement);
                }

                foreach (XmlElement defsElement in this.svgElement.GetElementsByTagName(Strings.GetString(40330)))
                {
                    postponed.Add(defsElement);
                }

                foreach (XmlElement gElement in this.svgElement.GetElementsByTagName(Strings.GetString(40059)))
                {
                    postponed.Add(gElement);
                }

                foreach (XmlElement gElement in this.svgElement.GetElementsByTagName(Strings.GetString(40051)))
                {
                    if (gElement.ParentNode.Name == Strings.GetString(40041))
                    {
                        postponed.Add(gElement);
                    }
                }

                foreach (XmlElement gElement in this.svgElement.GetElementsByTagName(Strings.GetString(40871)))
                {
                    postponed.Add(gElement);

                }

                // ParseDefs repeats until the queue is empty or a pass removes nothing. With 5
                // items queued, a pass that resolves 3 leaves 2, and if the next pass resolves
                // none, the loop stops. The 2 left are retried during ParseElements.
                int itemCount = postponed.Count;

                while (postponed.Count != 0)
                {
                    ParseDefs(this.svgElement, rootSvg);
                    if (postponed.Count == itemCount)
                    {
                        break;
                    }
                    itemCount = postponed.Count;
                }


                // Text layout runs before markers; both run only after every element, including
                // the use copies, is in place.
                ParseElements(xElement, rootSvg, splitGroups);
                ApplyTextLayout(rootSvg);
                ApplyMarkers(rootSvg);
            }
        }

        /// <summary>
        /// Lays out each visible text element on the root's drawable list with a new renderer, then
        /// re-applies its style. The measuring graphics object is shared and disposed at the end.
        /// </summary>
        internal void ApplyTextLayout(Svg markerSvg)
        {
            var graphics = new IxvoTran.Drawing.GdiGraphics();
            foreach (var element in markerSvg.VisibleElements)
            {
                if (element.Visible)
                {
                    if (element is SvgText)
                    {
                        var renderer = new TextLayoutRenderer(markerSvg);
                        renderer.Layout(graphics, element);

                        element.ApplyStyle();
                    }
                }
            }
            graphics.Dispose();
        }

        /// <summary>
        /// Draws markers only for visible elements that reference at least one of the four marker
        /// kinds.
        /// </summary>
        internal void ApplyMarkers(Svg markerSvg)
        {
            var graphics = new IxvoTran.Drawing.GdiGraphics();
            foreach (var element in markerSvg.VisibleElements)
            {
                if (element.Visible)
                {
                    if (element.MarkerStart != null || element.MarkerMid != null || element.MarkerEnd != null ||
                        element.Marker != null)
                    {
                        GeometryHelper.DrawMarkers(graphics, element);
                    }
                }
            }
            graphics.Dispose();
        }
        /// <summary>
        /// Draws the svg document.
        /// </summary>
        /// <param name="graphics">The graphics context to render the document in.</param>
        /// <param name="bounds">The container that the document will be rendered in.</param>
        public void Draw(IGraphics graphics, RectangleF bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            // At least one root must have been parsed; the first root's view box, or its bounds
            // when the view box is empty, defines the source area.
            RectangleF docBounds = result[0].ViewBox;
            if (docBounds.IsEmpty)
            {
                docBounds = result[0].GetBounds();
            }

            if (docBounds.Width == 0 || docBounds.Height == 0)
            {
                // A zero-sized source area falls back to the target size at the origin, which
                // gives a scale of 1.
                docBounds = new RectangleF(0, 0, bounds.Width, bounds.Height);
            }

            if (docBounds.IsEmpty || float.IsNaN(docBounds.Width) || float.IsNaN(docBounds.Height))
            {
                return;
            }


            var gs = graphics.Save();
            CalculateMapping(graphics, docBounds, bounds);

            foreach (Svg svg in this.result)
            {
                docBounds = svg.GetBounds();

                if (!docBounds.IsEmpty && !float.IsNaN(docBounds.Width) && !float.IsNaN(docBounds.Height))
                {
                    var gs1 = graphics.Save();
                    var matrix = TransformHelper.GetMatrix(svg, true, false);
                    var path = new GraphicsPath();

                    // Nested roots are clipped to their own x, y, width and height, transformed by
                    // their matrix, and then drawn shifted to (X, Y).
                    if (!svg.IsOutermost)
                    {
                        var r = new RectangleF(svg.X, svg.Y, svg.Width, svg.Height);
                        if (r.Width != 0 && r.Height != 0)
                        {
                            path.AddRectangle(r);
                            path.Transform(matrix);
                            graphics.SetClip(path);
                        }


                        graphics.TranslateTransform(svg.X, svg.Y);
                        graphics.MultiplyTransform(matrix);
                    }

                    // Each root is drawn using its own bounds size, and its graphics state is
                    // restored afterwards, so its clip and transform do not reach the next root.
                    svg.Draw(graphics, docBounds.Width, docBounds.Height);
                    graphics.Restore(gs1);
                }
            }
            graphics.Restore(gs);
        }

        /// <summary>
        /// Maps docBounds onto bounds, with separate x and y scales, so the aspect ratio is not
        /// kept. For doc (10,20,100,50) and target (0,0,200,200), the scales are 2 and 4; the point
        /// (10,20) lands at (0,0) and (110,70) at (200,200).
        /// </summary>
        private void CalculateMapping(IGraphics g, RectangleF docBounds, RectangleF bounds)
        {
            g.TranslateTransform(bounds.X, bounds.Y);
            g.ScaleTransform(bounds.Width / docBounds.Width,bounds.Height / docBounds.Height);
            g.TranslateTransform(-docBounds.X, -docBounds.Y);
        }

        /// <summary>
        /// Draws the svg document in an image.
        /// </summary>
        /// <param name="bounds">The container that the document will be rendered in.</param>
        public System.Drawing.Image DrawImage(RectangleF bounds)
        {
            // The size is truncated to whole pixels, and Draw still applies the bounds' X and Y
            // offset inside the bitmap; the caller owns the returned image.
            var image = new Bitmap((int)bounds.Width, (int)bounds.Height);
            var gdi = Graphics.FromImage(image);
            IGraphics g = new GdiGraphics(gdi);
            Draw(g, bounds);
            gdi.Dispose();
            return image;
        }

        /// <summary>
        /// Splits the svg document's groups in individual svg contents.
        /// </summary>
        /// <param name="fileName">The document's full name.</param>
        /// <param name="topLevelGroupIsPage">True if the svg document is composed of pages.</param>
        public System.Collections.Generic.List<SvgGroup> SplitGroups(string fileName, bool topLevelGroupIsPage)
        {
            var result = new System.Collections.Generic.List<SvgGroup>();

            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;

            document.Load(fileName);
            // Pages are reset and the page mode is set before parsing, because ParseElements reads
            // both while it collects groups.
            this.pages = new System.Collections.Generic.List<SvgPage>();
            this.splitGroupsPages = topLevelGroupIsPage;
            Parse(document, true);

            foreach (SvgPage page in this.pages)
            {
                foreach (SvgGroup group in page.Groups)
                {
                    SvgContent content = new SvgContent();

                    // The new content's object model holds only the group's visible leaf elements,
                    // which keep their original coordinates; only its XML is shifted below.
                    content.Setup(this, group.Container);

                    // Each group works on a fresh clone of the root XML, so trimming one group's
                    // copy leaves the source tree and the other groups untouched.
                    XmlElement svgContent = (XmlElement)(this.SvgElement.Clone());

                    svgContent.RemoveAttribute(Strings.GetString(40858));
                    XmlElement copy = SvgHelper.FindElementByOuterXml(svgContent, group.Element);

                    // Keeps only the group's parent under the root and only the group under that
                    // parent.
                    SvgHelper.RemoveOtherChildren(svgContent, (XmlElement)(copy.ParentNode));
                    SvgHelper.RemoveOtherChildren((XmlElement)copy.ParentNode, group.Element);

                    content.svgElement = svgContent;

                    RectangleF bounds = content.GetBounds();

                    //write a transform for moving the group into its upper left corner.
                    XmlElement move = document.CreateElement(Strings.GetString(40567), document.DocumentElement.NamespaceURI);
                    move.SetAttribute(Strings.GetString(40563), string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.GetString(40553), -bounds.X, -bounds.Y));
                    // The wrapper is inserted into the group's parent, and the group is then moved
                    // inside it, so bounds at (30,40) give offsets -30 and -40.
                    copy.ParentNode.AppendChild(move);
                    move.AppendChild(copy);

                    // Width and height come from the group's bounds, written with the invariant
                    // culture and a fixed suffix.
                    svgContent.SetAttribute(Strings.GetString(40534), bounds.Width.ToString(System.Globalization.CultureInfo.InvariantCulture) + Strings.GetString(40528));
                    svgContent.SetAttribute(Strings.GetString(40525), bounds.Height.ToString(System.Globalization.CultureInfo.InvariantCulture) + Strings.GetString(40528));

                    group.Content = content;

                    result.Add(group);
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces this instance's roots with a single clone of the container's root whose
        /// drawable list is the container's flattened visible leaves.
        /// </summary>
        private void Setup(SvgContent instance, SvgContainer container)
        {
            var containerElements = new System.Collections.Generic.List<SvgElement>();

            containerElements.AddRange(container.GetFlatVisibleElements());

            Svg svg = container.Parent.Clone();
            svg.VisibleElements = containerElements;

            var svgList = new System.Collections.Generic.List<Svg>();
            svgList.Add(svg);

            this.result = svgList;
        }
    }

}
