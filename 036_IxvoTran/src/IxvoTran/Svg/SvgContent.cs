/*
 * Turns SVG XML into a tree of Svg objects and SvgElement shapes, then measures and draws them.
 * Parsing works one svg element at a time: CSS class rules are read, the elements that others
 * point to are gathered into the shared referencedElements list, and CreateGradients builds
 * gradients, patterns, text spans, groups and markers until that list stops shrinking.
 * ProcessDocumentElement then walks the XML tree, building shapes and expanding use references
 * through CloneElement, after which the text and marker helpers run over the visible elements.
 * GetBounds, GetViewbox, GetConvexHull and Draw read the resulting svgList. SplitGroups reparses
 * with group splitting, fills the pages list, and gives each page group its own SvgContent.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.IO;
using System.Xml;
using System.Windows.Media.Effects;
using System.Xml.XPath;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;


namespace IxvoTran.Svg
{
    /// <summary>
    /// Contains the entire content of the SVG file in the form
    /// of XML and vector elements (SvgElement).
    /// </summary>
    public class SvgContent
    {
        //SVG-document content.
        private XmlElement svgElement;
        /// <summary> The collection of SVG-images</summary>
        private List<Svg> svgList;

        //list with XmlElements that are referenced in other XmlElements
        //and their representation needs to be created first.
        private List<XmlElement> referencedElements;

        //the elements that we should not look for in the content,
        // because they don't hold graphics information.
        private List<string> dontSearchForElements;

        /// <summary>
        /// Starting matrix for every Svg drawn by Draw; the constructor sets it to identity and
        /// nothing in this class changes it.
        /// </summary>
        private Matrix svgTransform;

        /// <summary>
        /// Pages found while splitting groups; it stays null until Parse(string, bool) or
        /// SplitGroups creates it, so parsing with splitGroups true needs one of those first
        /// because ProcessDocumentElement adds to it.
        /// </summary>
        private List<SvgPage> pages;

        /// <summary>
        /// Copied onto each Svg and SvgText created during parsing and onto the sub-contents made
        /// by SplitGroups; defaults to true.
        /// </summary>
        private bool preserveWhitespace;
        // Added for generating additional pages of SVG groups
        private bool topLevelGroupIsPage;

        /// <summary>
        /// If true, whitespace is preserved when using the <c>&lt;text&gt;</c>
        /// svg element. Otherwise, whitespace in text is trimmed/collapsed.
        /// The handling of the <c>xml:space</c> attribute takes hierarchy
        /// and priority into account.
        /// </summary>
        /// <seealso cref="SvgText.PreserveWhitespace"/>
        public bool PreserveWhitespace
        {
            get { return preserveWhitespace; }
            set { preserveWhitespace = value; }
        }

        /// <summary>
        /// Sets up the skip list, the identity transform and the default whitespace handling;
        /// referencedElements and pages are left null here and are created by the parse entry
        /// points.
        /// </summary>
        public SvgContent()
        {
            svgList = new List<Svg>();

            // ProcessDocumentElement neither descends into these names nor visits children that
            // carry them, so for example the tspans inside a text are built by CreateGradients
            // rather than by the tree walk.
            dontSearchForElements = new List<string>();
            dontSearchForElements.Add("defs");
            dontSearchForElements.Add("mask");
            dontSearchForElements.Add("clipPath");
            dontSearchForElements.Add("text");
            dontSearchForElements.Add("marker");

            svgTransform = Matrix.Identity;

            preserveWhitespace = true;
        }        

        /// <summary>
        /// Gathers the visible, non-empty path geometries of every Svg, flattens them into line
        /// pieces and hands the resulting points to Convex; when no figure was gathered the result
        /// is an empty array.
        /// </summary>
        public Point[] GetConvexHull()
        {
            // Obtain path geometry
            PathGeometry all = new PathGeometry();

            PathGeometry path;
            foreach (Svg svg in svgList)
            {
                foreach (SvgElement el in svg.VisibleElements)
                {
                    if (el.Path == null)
                        continue;

                    // Cloned so that adding it to the combined geometry leaves the element's own
                    // path untouched.
                    path = el.Path.Clone();
                    if (el.Visible && path.Figures.Count > 0)
                    {
                        // Stroked elements are added inside a guard: if AddGeometry throws
                        // OutOfMemoryException that element is skipped and the rest still
                        // contribute.
                        if (el.Pen != null && el.Pen.Thickness != 0)
                        {
                            try
                            {
                                all.AddGeometry(path);
                                continue;
                            }
                            catch (OutOfMemoryException)
                            {
                                continue;
                            }
                        }
                        all.AddGeometry(path);
                    }
                }
            }

            // With no figures there is nothing to flatten or wrap, so the empty array stands for
            // "no content".
            if (all.Figures.Count == 0)
                return new Point[0];

            // Obtain flattened points
            PathGeometry geo = all.GetFlattenedPathGeometry();

            // Each flattened figure contributes its start point followed by the end point of each
            // segment, so a figure from (0,0) through (4,0) to (4,3) adds those three points.
            List<Point> points = new List<Point>();
            foreach (PathFigure figure in geo.Figures)
            {
                points.Add(figure.StartPoint);

                for (int i = 0; i < figure.Segments.Count; i++)
                    points.Add((figure.Segments[i] as LineSegment).Point);
            }

            // Only the point set reaches Convex; pen thickness is not added to it, so the hull
            // follows the path geometry itself.
            Convex c = new Convex(points.ToArray());
            return c.GenerateConvexHull().ToArray();
        }

        /// <summary> Obtain the ViewBox from svg. </summary>
        public Rect GetViewbox()
        {
            // Only the first Svg's ViewBox counts; when it is missing or judged empty, the union
            // of visible element bounds is used instead.
            if (svgList.Count > 0)
            {
                if (!GeometryHelper.IsEmptyRect(svgList[0].ViewBox))
                    return svgList[0].ViewBox;
            }

            return GetBounds();
        }

        /// <summary> Obtains the SVG content bounds.
        /// 
        /// These bounds do not include any transformations.
        /// Therefore, the result will not reflect the resized or moved SVG content.
        /// </summary>
        /// <returns>The SVG content bounds.</returns>
        public Rect GetBounds()
        {
            // Rect.Empty comes back unchanged when no visible element has non-empty bounds.
            var result = Rect.Empty;
            // first turns true once a rectangle has been taken, and each later one is unioned in;
            // e.g. (0,0,10,10) then (5,5,10,10) gives (0,0,15,15).
            var first = false;

            foreach (var svg in svgList)
            {
                foreach (var e in svg.VisibleElements)
                {
                    // Both membership in VisibleElements and the element's own Visible flag must
                    // hold for it to count.
                    if (!e.Visible)
                        continue;

                    var rect = e.GetBounds();
                    if (!rect.IsEmpty)
                    {
                        if (first)
                        {
                            result = Rect.Union(rect, result);
                            continue;
                        }

                        result = rect;
                        first = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method uses XmlDocument as parameter and WPF
        /// ImageSource as result.
        /// </summary>
        /// <param name="document">Loaded XmlDocument.</param>
        /// <param name="bounds">Result image width and height.</param>
        /// <returns>WPF ImageSource, which can be used in Image control.</returns>
        public ImageSource LoadImage(XmlDocument document, Rect bounds)
        {
            // Parsing appends to svgList without clearing it, so loading a second image into the
            // same instance keeps the first one's Svg entries.
            Parse(document);
            return DrawImage(bounds);
        }

        /// <summary>
        /// This method uses string as parameter and WPF
        /// ImageSource as result.
        /// </summary>
        /// <param name="fileName">Path to the SVG file.</param>
        /// <param name="bounds">Result image width and height.</param>
        /// <returns>WPF ImageSource, which can be used in Image control.</returns>
        public ImageSource LoadImage(string fileName, Rect bounds)
        {
            var document = new XmlDocument();
            // With no resolver set, XmlDocument resolves no external DTDs or entities while
            // loading.
            document.XmlResolver = null;
            document.Load(fileName);
            Parse(document);
            return DrawImage(bounds);
        }

        /// <summary>
        /// This method uses XmlDocument as parameter.
        /// The SVG elements are extracted in VectorElements
        /// hierarchy.
        /// </summary>
        public void Parse(XmlDocument document)
        {
            Parse(document, false);
        }

        public void Parse(XmlDocument document, bool splitGroups)
        {
            // Every svg element in the document is returned, nested ones included, in document
            // order; the first one becomes the outermost Svg in Parse(XmlNodeList, bool).
            var elements = document.GetElementsByTagName(Literals.Svg);
            Parse(elements, splitGroups);
        }

        /// <summary>
        /// This method is overloaded method of Parse method with
        /// file path as parameter.
        /// </summary>
        /// <param name="fileName">String that represents path to SVG file.</param>
        public void Parse(string fileName)
        {
            var document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            Parse(document);
        }

        /// <summary>
        /// PreserveWhitespace is set before parsing because parsing is when it gets copied onto
        /// each Svg and SvgText.
        /// </summary>
        public static SvgContent FromFile(string fileName, bool preserveWhitespace = true)
        {
            var content = new SvgContent() { PreserveWhitespace = preserveWhitespace };
            content.Parse(fileName);
            return content;
        }

        public static SvgContent FromStream(Stream stream, bool preserveWhitespace = true)
        {
            var document = new XmlDocument() { XmlResolver = null };
            document.Load(stream);
            return FromXml(document, preserveWhitespace);
        }



        public static SvgContent FromXml(XmlDocument doc, bool preserveWhitespace = true)
        {
            var content = new SvgContent() { PreserveWhitespace = preserveWhitespace };
            content.Parse(doc);
            return content;
        }

        /// <summary>
        /// The pages list is created before parsing because ProcessDocumentElement adds to it when
        /// splitGroups is true; a second call starts a fresh list but keeps appending to svgList.
        /// </summary>
        public void Parse(string fileName, bool splitGroups)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);
            pages = new List<SvgPage>();
            Parse(doc, splitGroups);
        }

        public XmlElement SvgElement
        {
            get { return svgElement; }
        }

        public List<Svg> SvgList
        {
            get { return svgList; }
        }

        /// <summary>
        /// Expands one reference: copyTo is the already built element being referenced, referenced
        /// is the XML element doing the referencing, and the copy goes into destContainer.
        /// Containers are not copied themselves; their children are cloned one by one, recursively,
        /// so only leaf elements are duplicated.
        /// </summary>
        void CloneElement(SvgElement copyTo, XmlElement referenced, Svg sourceContent, SvgElement destContainer)
        {
            if (copyTo is SvgContainer)
            {
                for (int i = 0; i < (copyTo as SvgContainer).Elements.Count; i++)
                    CloneElement((copyTo as SvgContainer).Elements[i], referenced, sourceContent, destContainer);
                return;
            }

            // A temporary element is built from the referencing XML only to read its attributes,
            // id and transform commands; it is then taken out of sourceContent.Elements and out of
            // any container so it does not appear in the output itself.
            var referencedElement = new SvgElement(sourceContent);
            referencedElement.LoadFromXml(referenced);

            sourceContent.Elements.Remove(referencedElement);
            if (referencedElement.Container != null)
                (referencedElement.Container as SvgContainer).Elements.Remove(referencedElement);

            // Text spans are assigned after Copy so the clone keeps the span list of the source
            // text.
            var clone = copyTo.Copy();
            if (copyTo is SvgText)
                (clone as SvgText).SpanElements = (copyTo as SvgText).SpanElements;

            // The referencing element's attributes are laid over the copy, and its id and
            // transform commands replace the copy's own.
            clone.CloneAttributes = referencedElement.Attributes;
            var copier = new SvgAttributeParser(clone);
            copier.ParseClone(clone);

            clone.Id = referencedElement.Id;
            clone.TransformCommands = referencedElement.TransformCommands;
            // The clone is detached from the container it was copied with, since it is about to be
            // placed into destContainer.
            if (clone.Container != null)
                (clone.Container as SvgContainer).Elements.Remove(clone);

            // Composition order is the clone's existing path transform, then the source element's
            // matrix, then the two matrices of the referencing element; Append applies each new
            // matrix after the current one, so if the source gives translate(5,0) and the
            // referencing ones add up to translate(0,10), point (1,1) ends at (6,11).
            if (clone.Path != null)
            {
                Matrix transf = clone.Path.Transform.Value;
                transf.Append(SvgTransformHandler.ComputeMatrix(copyTo, false, false));
                transf.Append(SvgTransformHandler.ComputeMatrix(referencedElement, false, false));
                transf.Append(SvgTransformHandler.ComputeMatrix(referencedElement, true, true));

                clone.Path.Transform = new MatrixTransform(transf);
            }
            clone.CloneElementTransform();

            // A container receives the clone as a child; a marker instead absorbs the clone's
            // geometry into its own path and passes its hidden state on to the clone.
            if (destContainer is SvgContainer)
            {
                (destContainer as SvgContainer).Elements.Add(clone);
            }
            else if (destContainer is SvgMarker)
            {
                (destContainer as SvgMarker).Path.AddGeometry(clone.Path);
                if (!destContainer.Visible)
                    clone.Visible = false;
            }

            // Unless the referencing XML carries the attribute looked up through ResourceStrings,
            // the clone is forced visible and registered among sourceContent's visible elements.
            if (!SvgHelper.HasAttribute(referenced, ResourceStrings.GetString(22200)))
            {
                clone.Visible = true;
                sourceContent.VisibleElements.Add(clone);
            }

            // The source element's transform commands are added after those taken from the
            // referencing element.
            clone.TransformCommands.AddRange(copyTo.TransformCommands);

            // Once expanded, the referencing element leaves the pending list so later retries in
            // ProcessDocumentElement do not expand it again.
            if (referencedElements.Count > 0 && referencedElements.Contains(referenced))
                referencedElements.Remove(referenced);
        }

        /// <summary>
        /// Recursive walk over one Svg's XML: it builds the matching SvgElement type for each known
        /// name, expands use references, records pages when splitting groups, retries pending
        /// references and then descends into children unless the name is on the skip list.
        /// </summary>
        private void ProcessDocumentElement(XmlElement element, Svg sourceContent, bool splitGroups)
        {
            if (element.Name != Literals.Defs)
            {
                // Children of a defs element are skipped unless that defs is the Svg's own root
                // node, so definitions are not drawn in place.
                if (element.ParentNode.Name == Literals.Defs && (sourceContent.RootDocument != element.ParentNode))
                    return;
            }

            // A use element is expanded only when its target has already been built; otherwise it
            // is queued in referencedElements and retried as later elements are walked.
            if (element.Name == Literals.Use)
            {
                var referencedId = element.GetAttribute(ResourceStrings.GetString(22252));

                // The first character of the attribute value is dropped before the id lookup, so a
                // value such as '#shape' searches for 'shape'.
                var id = referencedId.Substring(1);
                var referenced = sourceContent.GetElementById(id);

                if (referenced != null)
                {
                    // The copies go into the element built for the use element's parent; when no
                    // such element exists they go straight into the Svg.
                    var dest = sourceContent.GetElement((element.ParentNode as XmlElement));
                    if (dest == null)
                        dest = sourceContent;

                    // Referencing a container copies each of its children into the destination, so
                    // the container itself is not duplicated.
                    if (referenced is SvgContainer)
                    {
                        for (int i = 0; i < (referenced as SvgContainer).Elements.Count; i++)
                            CloneElement((referenced as SvgContainer).Elements[i], element, sourceContent, dest);
                    }
                    else
                        CloneElement(referenced, element, sourceContent, dest);
                }
                else
                {
                    if (!referencedElements.Contains(element))
                        referencedElements.Add(element);
                }            
            }

            // Grouping-like elements each get an SvgContainer; for g it is also the unit that
            // group splitting works with.
            if (element.Name == Literals.G
                || element.Name == Literals.Marker
                || element.Name == Literals.Symbol
                || element.Name == Literals.VSymbol
                || element.Name == Literals.A
                || element.Name == Literals.View)
            {
                var container = new SvgContainer(sourceContent);
                container.LoadFromXml(element);

                // With splitGroups, each top-level g starts a new page. If topLevelGroupIsPage is
                // false, that g is the page's single group; if true, the page's groups are instead
                // the nested g elements whose parent element SvgPage.GetPage maps to a page.
                if (element.Name == Literals.G && splitGroups)
                {
                    if (SvgHelper.IsElementTopLevelInDocumentTree(element, Literals.G))
                    {
                        var newPage = new SvgPage(element);
                        pages.Add(newPage);

                        if (!topLevelGroupIsPage)
                            newPage.Groups.Add(new SvgGroup(newPage, container, element));
                    }
                    else
                    {
                        var page = SvgPage.GetPage(pages, element.ParentNode as XmlElement);

                        if (page != null && topLevelGroupIsPage)
                            page.Groups.Add(new SvgGroup(page, container, element));
                    }
                }
            }

            // The text element gets the content-wide whitespace setting before loading; tspans
            // below it are not walked here because text is on the skip list.
            if (element.Name == "text")
            {
                var text = new SvgText(sourceContent) { PreserveWhitespace = PreserveWhitespace };
                text.LoadFromXml(element);
            }

            // Each shape name maps to its own SvgElement type built against sourceContent; the
            // local is not kept, so what the shape contributes depends on what its constructor and
            // LoadFromXml register with sourceContent.
            if (element.Name == "rect")
            {
                var rect = new SvgRect(sourceContent);
                rect.LoadFromXml(element);
            }

            if (element.Name == "ellipse")
            {
                var ell = new SvgEllipse(sourceContent);
                ell.LoadFromXml(element);
            }

            if (element.Name == "circle")
            {
                var circle = new SvgCircle(sourceContent);
                circle.LoadFromXml(element);
            }

            if (element.Name == "polygon")
            {
                var pg = new SvgPolygon(sourceContent);
                pg.LoadFromXml(element);
            }

            if (element.Name == "line")
            {
                var line = new SvgLine(sourceContent);
                line.LoadFromXml(element);
            }

            if (element.Name == "polyline")
            {
                var pl = new SvgPolyline(sourceContent);
                pl.LoadFromXml(element);
            }

            if (element.Name == "path")
            {
                var path = new SvgPath(sourceContent);
                path.LoadFromXml(element);
            }

            if (element.Name == "image")
            {
                var image = new SvgImage(sourceContent);
                image.LoadFromXml(element);
            }

            // Pending references are retried after each element that is not itself pending, so a
            // use placed before its target is expanded once the target has been built; an expanded
            // one leaves the list through CloneElement.
            if (referencedElements.Count > 0 && !referencedElements.Contains(element))
            {
                for (int i = 0; i < referencedElements.Count; i++)
                    ProcessDocumentElement(referencedElements[i], sourceContent, splitGroups);
            }

            // Children are visited in document order; skip-listed names are neither entered nor
            // visited as children.
            if (!(dontSearchForElements.Contains(element.Name)))
            {
                var elements = element.ChildNodes;
                foreach (var xmlEl in elements)
                {
                    if (xmlEl is XmlElement && !dontSearchForElements.Contains((xmlEl as XmlNode).Name))
                        ProcessDocumentElement(xmlEl as XmlElement, sourceContent, splitGroups);
                }
            }
        }

        /// <summary>
        /// Builds linear and radial gradients, patterns, tspans inside text, g containers and
        /// markers from the whole subtree of element, in that order. Each XML element that loads
        /// successfully is removed from referencedElements, which is how the loop in Parse sees
        /// progress.
        /// </summary>
        void CreateGradients(XmlElement element, Svg sourceContent)
        {
            var linearGradients = element.GetElementsByTagName(Literals.LinearGradient);
            foreach (XmlElement linearGradient in linearGradients)
            {
                var gr = new SvgLinearGradient(sourceContent);
                if (gr.LoadFromXml(linearGradient))
                {
                    referencedElements.Remove(linearGradient);
                    sourceContent.Elements.Add(gr);
                }
            }

            var radialGradients = element.GetElementsByTagName(Literals.RadialGradient);
            foreach (XmlElement radialGradient in radialGradients)
            {
                var gr = new SvgRadialGradient(sourceContent);
                if (gr.LoadFromXml(radialGradient))
                {
                    referencedElements.Remove(radialGradient);
                    sourceContent.Elements.Add(gr);
                }
            }

            var patterns = element.GetElementsByTagName(Literals.Pattern);
            foreach (XmlElement pattern in patterns)
            {
                var pDef = new SvgPattern(sourceContent);
                if (pDef.LoadFromXml(pattern))
                {
                    referencedElements.Remove(pattern);
                    // Patterns and tspans are added only when no element for the same XML node
                    // exists yet, so repeated passes do not duplicate them; g and marker use the
                    // id for that check instead.
                    if (sourceContent.GetElement(pDef.RootDocument) == null)
                        sourceContent.Elements.Add(pDef);
                }
            }

            var tspans = element.GetElementsByTagName(Literals.Tspan);
            foreach (XmlElement tspan in tspans)
            {
                // Only tspans directly under a text become SvgText elements here.
                if (tspan.ParentNode.Name == Literals.Text)
                {
                    var novi = new SvgText(sourceContent);
                    if (novi.LoadFromXml(tspan))
                    {
                        referencedElements.Remove(tspan);
                        if (sourceContent.GetElement(novi.RootDocument) == null)
                            sourceContent.Elements.Add(novi);
                    }
                }
            }

            var containers = element.GetElementsByTagName(Literals.G);
            foreach (XmlElement container in containers)
            {
                var gr = new SvgContainer(sourceContent);
                if (gr.LoadFromXml(container))
                {
                    referencedElements.Remove(container);
                    if (sourceContent.GetElementById(gr.Id) == null)
                        sourceContent.Elements.Add(gr);
                }
            }
            var markers = element.GetElementsByTagName(Literals.Marker);
            foreach (XmlElement marker in markers)
            {
                var gr = new SvgMarker(sourceContent);
                if (gr.LoadFromXml(marker))
                {
                    referencedElements.Remove(marker);
                    if (sourceContent.GetElementById(gr.Id) == null)
                        sourceContent.Elements.Add(gr);
                }
            }
        }

        /// <summary>
        /// Reads class rules from the text or CDATA of every style element and stores them in
        /// sourceContent.Styles, keyed by the class name without its leading dot.
        /// </summary>
        private void LoadCss(XmlElement svgElement, Svg sourceContent)
        {
            var styleElements = svgElement.GetElementsByTagName(Literals.Style).Cast<XmlElement>();
            foreach (var styleElement in styleElements)
            {
                foreach (XmlNode node in styleElement.ChildNodes)
                {
                    if (!(node is XmlCDataSection || node is XmlText))
                        continue;

                    var cssContent = node.Value;
                    // Each match is either an at-rule with one nested block or a plain selector up
                    // to its first closing brace; e.g. '.a{fill:red} .b{stroke:blue}' yields two
                    // rules.
                    var regex = new Regex(@"(@.*?{[^{]*{.*?}\s*})|(.*?{.*?})");

                    var rules = new ArrayList();

                    foreach (Match match in regex.Matches(cssContent))
                    {
                        if (match.Value.Trim() != "")
                            rules.Add(match.Value);
                    }

                    for (int i = 0; i < rules.Count; i++)
                    {
                        string styleBlock = rules[i].ToString();
                        char[] separator = new char[] { '{' };

                        //getting rid of lines that we don't handle (we can handle one class)
                        if (styleBlock.Contains("."))
                        {
                            // Example: '.a { fill:red }' splits at '{' into '.a ' and ' fill:red
                            // }'; after trimming, the key loses its first character and becomes
                            // 'a', and the value loses its last character and becomes 'fill:red '.
                            string key = styleBlock.Split(separator)[0].Trim();
                            string value = styleBlock.Split(separator)[1].Trim();

                            sourceContent.Styles.Add(key.Substring(1, key.Length - 1), value.Substring(0, value.Length - 1));
                        }
                    }
                }

            }
        }

        public void Parse(XmlNodeList xmlElements)
        {
            Parse(xmlElements, false);
        }

        /// <summary>
        /// Each svg element in the list becomes one Svg in svgList; the first is outermost and the
        /// rest get it as Parent. CSS and the pending reference list always come from the first svg
        /// element's subtree, even while a nested one is being parsed.
        /// </summary>
        public void Parse(XmlNodeList xmlElements, bool splitGroups)
        {
            // An empty list leaves svgElement unchanged and parses nothing.
            if (xmlElements.Count > 0)
                svgElement = (xmlElements[0] as XmlElement);

            foreach (XmlElement element in xmlElements)
            {
                var sourceContent = new Svg();
                sourceContent.PreserveWhitespace = PreserveWhitespace;

                sourceContent.IsOutermost = svgList.Count == 0;
                if (!sourceContent.IsOutermost)
                    sourceContent.Parent = svgList[0];

                svgList.Add(sourceContent);
   
                // Styles are filled in before sourceContent.LoadFromXml runs, so they are already
                // present during that call.
                LoadCss(svgElement, sourceContent);
                sourceContent.LoadFromXml(element);

                // The pending list is rebuilt for each Svg from use, a, svg and marker elements
                // plus symbols directly inside defs.
                referencedElements = new List<XmlElement>();
                var nodes = svgElement.GetElementsByTagName(Literals.Use);
                foreach (XmlElement el in nodes)
                    this.referencedElements.Add(el);

                nodes = svgElement.GetElementsByTagName(Literals.A);
                foreach (XmlElement el in nodes)
                    this.referencedElements.Add(el);

                nodes = svgElement.GetElementsByTagName(Literals.Svg);
                foreach (XmlElement el in nodes)
                    this.referencedElements.Add(el);

                nodes = svgElement.GetElementsByTagName("symbol");
                foreach (XmlElement el in nodes)
                {
                    if (el.ParentNode.Name == Literals.Defs)
                        this.referencedElements.Add(el);
                }

                nodes = svgElement.GetElementsByTagName(Literals.Marker);
                foreach (XmlElement el in nodes)
                    this.referencedElements.Add(el);

                // CreateGradients repeats until a pass removes nothing; e.g. with 2 markers and 3
                // use elements pending, the first pass removes the markers (5 to 3) and the second
                // removes none, so the loop stops with the use elements left for
                // ProcessDocumentElement.
                int prev = this.referencedElements.Count;

                while (this.referencedElements.Count != 0)
                {
                    CreateGradients(svgElement, sourceContent);

                    if (this.referencedElements.Count == prev)
                        break;
                    prev = this.referencedElements.Count;
                }

                // The tree walk comes after that loop so referenced definitions already exist when
                // use elements are expanded; the text and marker passes come last because they
                // read the finished VisibleElements list.
                ProcessDocumentElement(element, sourceContent, splitGroups);

                RenderTextElements(sourceContent);

                RenderMarkers(sourceContent);
            }
        }

        /// <summary>
        /// Runs the text layout renderer over each visible SvgText of one Svg; the DrawingVisual is
        /// local, and nothing drawn into it is returned or stored here.
        /// </summary>
        internal void RenderTextElements(Svg element)
        {
            DrawingVisual visual = new DrawingVisual();
            DrawingContext context = visual.RenderOpen();

            foreach (var e in element.VisibleElements)
            {
                if (!e.Visible || !(e is SvgText))
                    continue;

                TextLayoutRenderer text = new TextLayoutRenderer(element);
                text.RenderTextSpans(context, e);
            }
        }

        /// <summary>
        /// Same pattern for markers: only visible elements with at least one marker reference are
        /// handed to PathGeometryHelper.DrawMarkers.
        /// </summary>
        internal void RenderMarkers(Svg element)
        {
            DrawingVisual visual = new DrawingVisual();
            DrawingContext context = visual.RenderOpen();

            foreach (var e in element.VisibleElements)
            {
                if (!e.Visible)
                    continue;

                if (e.MarkerStart == null && e.MarkerEnd == null
                    && e.MarkerMid == null && e.Marker == null)
                    continue;

                PathGeometryHelper.DrawMarkers(context, e);
            }
        }

        /// <summary> Draw all svg elements. </summary>
        /// <remarks> Bounds are the image bounds. </remarks>
        public void Draw(DrawingContext graphics, Rect bounds, Rect? svgBounds)
        {
            // A non-positive target size draws nothing and pushes nothing onto the context.
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;


            // The view box falls through svgBounds, then the first Svg's ViewBox, then its content
            // bounds, then the target size at the origin; e.g. content that is one horizontal line
            // has zero height, so with bounds 300x200 the box becomes (0,0,300,200). When
            // svgBounds is null, at least one parsed Svg is needed.
            Rect docViewBox;

            //if no bounds are provided in the svg file, the whole document should be processed.
            if (svgBounds != null)
                docViewBox = (Rect)svgBounds;
            else
                docViewBox = svgList[0].ViewBox;

            if (docViewBox.IsEmpty || docViewBox.Width == 0 || docViewBox.Height == 0)
                docViewBox = svgList[0].GetBounds();

            if (docViewBox.Width == 0 || docViewBox.Height == 0)
                docViewBox = new Rect(0, 0, bounds.Width, bounds.Height);

            //if element bounds are NaN
            if (docViewBox.IsEmpty || double.IsNaN(docViewBox.Width) || double.IsNaN(docViewBox.Height))
                return;

            Matrix orgTransfom = svgTransform;

            // Maps docViewBox onto bounds for everything drawn afterwards.
            ApplyBaseTransform(graphics, docViewBox, bounds);

            foreach (var sourceContent in svgList)
            {
                Rect viewBox = sourceContent.GetBounds();

                if (viewBox.IsEmpty
                    || double.IsNaN(viewBox.Width) || double.IsNaN(viewBox.Height))
                    continue;

                // Each Svg starts from the base matrix; nested ones add their X,Y offset and then
                // their own transform, so a nested svg at (20,30) with an identity transform draws
                // its content shifted by 20,30.
                var matrix = orgTransfom;
                var transf = SvgTransformHandler.ComputeMatrix(sourceContent, true, false);

                PathGeometry clipGeo = new PathGeometry();

                if (!sourceContent.IsOutermost)
                {
                    // Nested svg content is clipped to its own X, Y, Width, Height rectangle,
                    // moved by the same transform; a zero width or height means no clip is pushed.
                    Rect clipRect = new Rect(sourceContent.X, sourceContent.Y,
                        sourceContent.Width, sourceContent.Height);

                    if (clipRect.Width != 0 && clipRect.Height != 0)
                    {
                        clipGeo.AddGeometry(new RectangleGeometry(clipRect));
                        clipGeo.Transform = new MatrixTransform(Matrix.Multiply(clipGeo.Transform.Value, transf));
                        graphics.PushClip(clipGeo);
                    }

                    matrix.Translate(sourceContent.X, sourceContent.Y);
                    matrix.Append(transf);
                }

                sourceContent.Draw(graphics, viewBox.Width, viewBox.Height, matrix);
            }

            graphics.Pop();
        }

        public ImageSource DrawImage(Rect bounds)
        {
            return null;
        }

        /// <summary>
        /// The result is translate(rect origin) after scale(rect size / view box size) after
        /// translate(minus view box origin), with the scale not kept uniform; with view box
        /// (0,0,200,100) and rect (10,20,400,400) the scale is 2 by 4, so (50,50) maps to
        /// (110,220).
        /// </summary>
        private void ApplyBaseTransform(DrawingContext ctx, Rect docViewBox, Rect rect)
        {
            Matrix newTransform = Matrix.Identity;

            newTransform.TranslatePrepend(rect.X, rect.Y);
            newTransform.ScalePrepend(
                rect.Width / docViewBox.Width,
                rect.Height / docViewBox.Height);
            newTransform.TranslatePrepend(-docViewBox.X, -docViewBox.Y);
            ctx.PushTransform(new MatrixTransform(newTransform));
        }

        /// <summary>
        /// Reparses the file with group splitting and wraps each collected group in its own
        /// SvgContent, carried by the returned SvgGroup objects; this instance's svgList also grows
        /// by the reparse.
        /// </summary>
        public List<SvgGroup> SplitGroups(string fileName, bool topLevelGroupIsPage)
        {
            List<SvgGroup> result = new List<SvgGroup>();

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);
            pages = new List<SvgPage>();
            this.topLevelGroupIsPage = topLevelGroupIsPage;

            Parse(doc, true);

            foreach (var page in pages)
            {
                foreach (var group in page.Groups)
                {
                    var subSvg = new SvgContent();
                    subSvg.PreserveWhitespace = PreserveWhitespace;
                    // The sub-content shows only the group's flattened visible elements, on a
                    // clone of the group's parent Svg.
                    subSvg.SetSvgWithGroup(this, group.Container);

                    // The XML for each group is a clone of the first svg element with the page
                    // attribute removed, then adjusted around the group's element by the two
                    // SvgHelper calls.
                    XmlElement source = SvgElement.Clone() as XmlElement;
                    source.RemoveAttribute(Literals.SvgPage);
                    XmlElement element = SvgHelper.FindDescendantByName(source, group.Element);
                    SvgHelper.RemoveChildFromParentNode(source, element.ParentNode as XmlElement);
                    SvgHelper.RemoveChildFromParentNode(element.ParentNode as XmlElement, group.Element);
                    subSvg.svgElement = source;

                    // The group is wrapped in a new g translated by minus the origin of its
                    // bounds, so bounds starting at (30,40) move to (0,0), and the root's width
                    // and height are set to the bounds size in points.
                    Rect rect = subSvg.GetBounds();
                    string svg_ns = doc.DocumentElement.NamespaceURI;

                    XmlElement xe = doc.CreateElement("g", svg_ns);

                    xe.SetAttribute("transform",
                        String.Format("translate({0}, {1})", -rect.X, -rect.Y));

                    element.ParentNode.AppendChild(xe);
                    xe.AppendChild(element);

                    source.SetAttribute("width", rect.Width.ToString() + "pt");
                    source.SetAttribute("height", rect.Height.ToString() + "pt");

                    group.Content = subSvg;
                    result.Add(group);
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces this instance's svgList with a single Svg: a clone of the group's parent whose
        /// VisibleElements is the group's flattened visible list, so bounds and drawing of the
        /// sub-content see only that group.
        /// </summary>
        private void SetSvgWithGroup(SvgContent content, SvgContainer svgGroup)
        {
            List<SvgElement> ve = new List<SvgElement>();
            ve.AddRange(svgGroup.GetFlatVisibleElements());

            var svg = svgGroup.Parent.Clone();
            svg.PreserveWhitespace = content.PreserveWhitespace;
            svg.VisibleElements = ve;
            List<Svg> svgList = new List<Svg>();
            svgList.Add(svg);
            this.svgList = svgList;
        }
    }
}
