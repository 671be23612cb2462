using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;


namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Provides functionality for modifying Shape instances.
    /// </summary>
    internal class ShapeBuilder
    {
        /// <summary>
        /// Initializes a new instance of the ShapeBuilder class.
        /// </summary>
        public ShapeBuilder()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ShapeBuilder class.
        /// </summary>
        public ShapeBuilder(Shape shape)
        {
            // Each part missing from the shape leaves its list null rather than empty. ExportShape
            // passes those nulls back unchanged.
            if (shape.Outline != null)
                Outline = CreateBuilders(shape.Outline);

            if (shape.Decorations != null)
                Decorations = CreateBuilders(shape.Decorations);

            if (shape.ShapeDecorations != null)
            {
                FilledDecorations = new List<FilledDecorationBuilder>();

                foreach (ShapeDecoration sd in shape.ShapeDecorations)
                {
                    var fill = new FilledDecorationBuilder(CreateBuilders(sd.Elements));

                    // Only a solid brush carries its color over. Any other brush leaves FillColor
                    // at the builder's default.
                    SolidColorBrush fillBrush = sd.Brush as SolidColorBrush;
                    if (fillBrush != null)
                        fill.FillColor = fillBrush.Color;

                    FilledDecorations.Add(fill);
                }
            }

            if (shape.AnchorPattern != null)
            {
                AnchorPoints = new List<AnchorPointBuilder>();

                // Each anchor's position and direction flags are read. A point allowing both
                // directions becomes BothWays, an outgoing-only point Out, and any other point In.
                foreach (AnchorPoint point in shape.AnchorPattern.Points)
                {
                    AnchorType type = point.AllowIncoming && point.AllowOutgoing ? AnchorType.BothWays
                        : (point.AllowOutgoing ? AnchorType.Out : AnchorType.In);
                    var anchorPoint = new AnchorPointBuilder(point.X, point.Y, 20.0, type);
                    AnchorPoints.Add(anchorPoint);
                }
            }
        }

        /// <summary>
        /// Gets or sets the build shape's outline.
        /// </summary>
        public List<ElementBuilder> Outline
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the shape's decorations.
        /// </summary>
        public List<ElementBuilder> Decorations
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the fillable decorations for this shape.
        /// </summary>
        public List<FilledDecorationBuilder> FilledDecorations
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the anchor points for this shape.
        /// </summary>
        public List<AnchorPointBuilder> AnchorPoints
        {
            get;
            set;
        }

        private List<ElementBuilder> CreateBuilders(ElementTemplate[] elements)
        {
            var builders = new List<ElementBuilder>();
            foreach (ElementTemplate element in elements)
            {
                builders.Add(CreateBuilder(element));
            }

            return builders;
        }

        private ElementBuilder CreateBuilder(ElementTemplate element)
        {
            LineTemplate line = element as LineTemplate;
            if (line != null)
                return new LineBuilder(line);

            BezierTemplate bezier = element as BezierTemplate;
            if (bezier != null)
                return new BezierBuilder(bezier);

            ArcTemplate arc = element as ArcTemplate;
            if (arc != null)
                return new ArcBuilder(arc);

            RoundRectangleTemplate roundRect = element as RoundRectangleTemplate;
            if (roundRect != null)
                return new RoundedRectBuilder(roundRect);

            return null;
        }

        /// <summary>
        /// Creates a Shape instance from this object's current data.
        /// </summary>
        /// <param name="shapeId">The identifier of the resulting Shape instance.</param>
        /// <returns>Shape instance.</returns>
        public Shape ExportShape(string shapeId)
        {
            // The third argument is null. Both the shape and its filled decorations use the
            // nonzero fill rule.
            var shape = new Shape(
                ExportElements(Outline),
                ExportElements(Decorations),
                null,
                FillRule.Nonzero,
                shapeId,
                ExportFilledDecorations(FilledDecorations));

            // A non-null but empty list still yields an empty anchor pattern. Only a null list
            // leaves the pattern unset.
            if (AnchorPoints != null)
            {
                AnchorPattern anchors = (shape.AnchorPattern = new AnchorPattern());
                foreach (AnchorPointBuilder builder in AnchorPoints)
                {
                    var center = builder.Center;
                    // The two flags follow the anchor type: In gives (true, false), Out gives
                    // (false, true), and BothWays gives (true, true). Any other value adds no
                    // point.
                    if (builder.AnchorType == AnchorType.In)
                        anchors.Points.Add(new AnchorPoint(center.X, center.Y, true, false));

                    if (builder.AnchorType == AnchorType.Out)
                        anchors.Points.Add(new AnchorPoint(center.X, center.Y, false, true));

                    if (builder.AnchorType == AnchorType.BothWays)
                        anchors.Points.Add(new AnchorPoint(center.X, center.Y, true, true));
                }
            }

            return shape;
        }

        private ElementTemplate[] ExportElements(List<ElementBuilder> elementBuilders )
        {
            // Null stays null and an empty list becomes an empty array, so the two cases stay
            // distinct after export.
            if (elementBuilders == null)
                return null;

            var elements = new List<ElementTemplate>();
            foreach (ElementBuilder builder in elementBuilders)
                elements.Add(builder.ExportElement());

            return elements.ToArray();
        }

        private ShapeDecoration[] ExportFilledDecorations(List<FilledDecorationBuilder> filledDecorationBuilders)
        {
            if (filledDecorationBuilders == null)
                return null;

            var elements = new List<ShapeDecoration>();
            foreach (FilledDecorationBuilder builder in filledDecorationBuilders)
            {
                var shapeDecoration = new ShapeDecoration(
                    ExportElements(builder.Outline),
                    null,
                    FillRule.Nonzero,
                    null);
                // The brush is always rebuilt as a solid color from FillColor, whatever brush the
                // shape was loaded with.
                shapeDecoration.Brush = new SolidColorBrush(builder.FillColor);
                shapeDecoration.Pen = builder.CreatePen();
                elements.Add(shapeDecoration);
            }

            return elements.ToArray();
        }

        /// <summary>
        /// Counts the elements with visual representation in this shape builder.
        /// </summary>
        public int CountPrimitives()
        {
            // This total and the index ranges in GetVisual must stay in step. Each filled
            // decoration counts once for itself and once per element of its outline, which must be
            // non-null here.
            int count = 0;

            if (Outline != null)
                count += Outline.Count;

            if (Decorations != null)
                count += Decorations.Count;

            if (FilledDecorations != null)
            {
                foreach (FilledDecorationBuilder fill in FilledDecorations)
                {
                    count += 1 + fill.Outline.Count;
                }
            }

            // This adds up to AnchorPoints.Count.
            if (AnchorPoints != null)
            {
                foreach (AnchorPointBuilder anchorPoint in AnchorPoints)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Retrieves the visual object, indicated by the specified index.
        /// </summary>
        /// <param name="i">Primitive index.</param>
        /// <returns>A ElementBuilder instance, or a FilledDecorationBuilder instance.</returns>
        public Visual GetVisual(int i)
        {
            // Indices run through anchors, outline and decorations, then each filled decoration
            // followed by its outline. Example: 2 anchors, 3 outline elements, 1 decoration and
            // one fill with 4 outline elements give 11 primitives. These are 0–1 anchors, 2–4
            // outline, 5 the decoration, 6 the fill and 7–10 its outline.
            int offset = AnchorPoints != null ? AnchorPoints.Count : 0;
            if (i < offset)
                return AnchorPoints[i];

            i -= offset;
            offset = Outline != null ? Outline.Count : 0;
            if (i < offset)
                return Outline[i];

            i -= offset;
            offset = Decorations != null ? Decorations.Count : 0;
            if (i < offset)
                return Decorations[i];

            i -= offset;
            if (FilledDecorations != null)
            {
                foreach (FilledDecorationBuilder fill in FilledDecorations)
                {
                    // Within each fill's slice, 0 is the fill itself. After the decrement, indices
                    // below its outline count select one of its elements.
                    if (i == 0)
                        return fill;

                    i--;

                    if (i < fill.Outline.Count)
                        return fill.Outline[i];

                    i -= fill.Outline.Count;
                }
            }
            // Indices at or beyond CountPrimitives() end here.
            return null;
        }

        /// <summary>
        /// Determines the shape's primitive, at the specified point, that can accomodate a new decoration.
        /// </summary>
        /// <param name="point">Query point.</param>
        /// <param name="newElement">Element to be inserted.</param>
        /// <returns>A ElementCommand that can be executed to accomodate the specified element.</returns>
        public ElementCommand HitTestDropTarget(Point point, ElementBuilder newElement)
        {
            // A rounded rectangle dropped within 5.0 of any outline element replaces the whole
            // outline, not one element. That is why this test runs before the per-element tests
            // below. The main outline is tried before any filled decoration.
            if (newElement is RoundedRectBuilder)
            {
                // Test for circle hit
                // If circle is hit then assume decoration change is desired
                if (NearestElement(point, 5.0, Outline) != null)
                    return new ReplaceOutlineCommand(newElement, point, this);

                if (FilledDecorations != null)
                {
                    foreach (FilledDecorationBuilder filledDecoration in FilledDecorations)
                    {
                        // The first filled decoration in list order whose outline lies within 5.0
                        // wins.
                        if (NearestElement(point, 5.0, filledDecoration.Outline) != null)
                        {
                            return new ReplaceOutlineCommand(newElement, point, null)
                                {
                                    filledDecoration = filledDecoration
                                };
                        }
                    }
                }
            }

            // Test for outline modification first
            var result = HitTestOutlineTarget(Outline, point, newElement);
            // The main outline takes precedence over filled decoration outlines. A drop that hits
            // none of them becomes a free decoration.
            if (result != null)
                return result;

            if (FilledDecorations != null)
            {
                foreach (FilledDecorationBuilder filledDecoration in FilledDecorations)
                {
                    var innerResult = HitTestOutlineTarget(filledDecoration.Outline, point, newElement);
                    if (innerResult != null)
                        return innerResult;
                }
            }

            return new AddDecorationCommand(newElement, point, this);
        }

        /// <summary>
        /// Determines the shape's primitive, at the specified point, that can accomodate a new decoration.
        /// </summary>
        /// <param name="point">Query point.</param>
        /// <param name="composite">Anchors to be considered.</param>
        /// <returns>A ElementCommand that can be executed to accomodate the specified element.</returns>
        public ElementCommand HitTestDropTarget(Point point, OutlineComposite composite)
        {
            // An outline composite near the main outline replaces it. Near a filled decoration's
            // outline, it replaces that outline instead. Otherwise it starts a new filled
            // decoration.
            if (NearestElement(point, 5.0, Outline) != null)
                return new ReplaceOutlineCommand(composite, point, this);

            if (FilledDecorations != null)
            {
                foreach (FilledDecorationBuilder filledDecoration in FilledDecorations)
                {
                    if (NearestElement(point, 5.0, filledDecoration.Outline) != null)
                    {
                        return new ReplaceOutlineCommand(composite, point, filledDecoration);
                    }
                }
            }
 
            return new AddFilledDecorationCommand(composite, point);
        }

        private ElementCommand HitTestOutlineTarget(List<ElementBuilder> outline, Point point, ElementBuilder newElement)
        {
            // #First check for handle hit (inserts "holes" - a blank lines)
            int count = outline != null ? outline.Count : 0;
            // Handles are checked on every element before any element body, and with a wider
            // tolerance (7.0 against 5.0). A drop near a joint therefore inserts rather than
            // replaces.
            for (int i = 0; i < count; i++)
            {
                ElementBuilder builder = outline[i];
                if (builder.HitTestHandle(point, 7.0) == builder.GetFirstHandle())
                {
                    // Inserting at index i places the new element before element i, starting where
                    // element i starts.
                    return new InsertElementCommand(newElement, builder.GetStartPoint(), i, outline);
                }
            }

            // #Test for element hit; make change only if found
            ElementBuilder element = NearestElement(point, 5.0, outline);
            if (element != null)
            {
                return new ReplaceElementCommand(newElement, point, element, outline.IndexOf(element), outline);
            }

            // Null lets the caller go on to the next outline.
            return null;
        }

        /// <summary>
        /// Determines which element of the shape is located at the specified point.
        /// </summary>
        /// <param name="point">Document coordinates.</param>
        /// <param name="activeElement">Shape element which boundary to test against the specified point.</param>
        public ElementController HitTest(Point point, InteractiveElement activeElement)
        {
            // Only the active element is tested; no other element can be returned from here.
            if (activeElement == null)
                return null;

            InteractiveElement result = activeElement;

            // An anchor is handled only while it belongs to this builder's list. The handle
            // tolerance in this method is 4.0 throughout.
            if (AnchorPoints != null && result is AnchorPointBuilder)
            {
                bool isAnchorPoint = AnchorPoints.IndexOf(activeElement as AnchorPointBuilder) > -1;
                if (isAnchorPoint)
                {
                    int handle = result.HitTestHandle(point, 4.0);
                    if (handle != -1)
                        return new ElementController(result, handle, null);
                }
            }

            var filledDecoration = activeElement as FilledDecorationBuilder;
            if (filledDecoration != null)
            {
                var handle = filledDecoration.HitTestHandle(point, 4.0);
                // Handle 0 moves the filled decoration and handle 1 resizes it. Any other handle
                // falls through to the checks below.
                if (handle == 0)
                    return new FilledDecorationMoveController(filledDecoration, handle);

                if (handle == 1)
                    return new FilledDecorationResizeController(filledDecoration, handle);
            }

            ElementBuilder child = activeElement as ElementBuilder;
            if (child == null)
                return null;

            // The main outline is searched before decorations and filled decoration outlines, so
            // an element is matched in the first list that holds it.
            if (Outline != null)
            {
                ElementController c = HitTestOutline(Outline, child, point, null);
                if (c != null)
                    return c;
            }

            if (Decorations != null && Decorations.IndexOf(child) > -1)
            {
                int handle = child.HitTestHandle(point, 4.0);
                if (handle != -1)
                    return new ElementController(child, handle, null);
            }

            if (FilledDecorations != null)
            {
                foreach (FilledDecorationBuilder fill in FilledDecorations)
                {
                    ElementController c = HitTestOutline(fill.Outline, child, point, fill);
                    if (c != null)
                        return c;
                }
            }

            return null;
        }

        private ElementController HitTestOutline(List<ElementBuilder> outline, ElementBuilder child, Point point, FilledDecorationBuilder filledDecoration)
        {
            int count = outline != null ? outline.Count : 0;
            int index = outline.IndexOf(child);
            if (index > -1)
            {
                int handle = child.HitTestHandle(point, 4.0);
                // With more than one element, the outline is a closed chain. The first handle is
                // shared with the previous element's last handle, and the last handle with the
                // next element's first, so dragging a joint moves both. Indices wrap: with 4
                // elements, element 0's predecessor is 3 and element 3's successor is 0.
                if (count > 1 && handle == child.GetFirstHandle())
                {
                    ElementBuilder prev = outline[index - 1 < 0 ? count - 1 : index - 1];
                    return new OutlineController(child, handle, prev, prev.GetLastHandle(), filledDecoration);
                }
                if (count > 1 && handle == child.GetLastHandle())
                {
                    ElementBuilder next = outline[(index + 1) % count];
                    return new OutlineController(child, handle, next, next.GetFirstHandle(), filledDecoration);
                }

                // A lone element, or a handle other than its endpoints, is dragged on its own.
                if (handle != -1)
                    return new ElementController(child, handle, filledDecoration);
            }
            
            return null;
        }

        /// <summary>
        /// Adds an element to the list of non-participating decoration elements.
        /// </summary>
        /// <param name="element">Element instance.</param>
        public void AddDecoration(ElementBuilder element)
        {
            if (Decorations == null)
                Decorations = new List<ElementBuilder>();

            Decorations.Add(element);
        }

        public void AddAnchor(InteractiveElement element)
        {
            if (AnchorPoints == null)
                AnchorPoints = new List<AnchorPointBuilder>();

            AnchorPoints.Add(element as AnchorPointBuilder);
        }

        /// <summary>
        /// Returns the element that is closest to the specified point.
        /// </summary>
        /// <param name="point">Query point.</param>
        /// <param name="maxDist">Maximum distance from the specified point.</param>
        /// <returns>An Element instance, or null.</returns>
        public InteractiveElement NearestElement(Point point, double maxDist)
        {
            return NearestElement(point, maxDist, AllElements());
        }

        /// <summary>
        /// Returns the element of the specified list that is closest to the given point.
        /// </summary>
        /// <param name="point">Description.</param>
        /// <param name="maxDist">Maximum distance from the specified point.</param>
        /// <param name="elements">Element instances.</param>
        /// <returns>An Element instance, or null.</returns>
        public ElementBuilder NearestElement(Point point, double maxDist, IEnumerable<ElementBuilder> elements)
        {
            // Ties keep the earlier element. The bound is strict, so a distance of exactly maxDist
            // is no match. An empty sequence returns null.
            if (elements == null)
                return null;

            ElementBuilder nearest = null;
            double minDist = double.MaxValue;

            foreach (ElementBuilder element in elements)
            {
                double dist = element.Distance(point);
                // An element whose Distance returns double.MaxValue is never chosen, since that is
                // not less than the starting minimum.
                if (dist < minDist)
                {
                    minDist = dist;
                    nearest = element;
                }
            }

            return (minDist < maxDist) ? nearest : null;
        }
        /// <summary>
        /// Returns the element of the specified list (including anchor points) that is closest to the given point.
        /// </summary>
        /// <param name="point">Description.</param>
        /// <param name="maxDist">Maximum distance from the specified point.</param>
        /// <param name="elements">Element instances.</param>
        /// <returns>An Element instance, or null.</returns>
        public InteractiveElement NearestElement(Point point, double maxDist, IEnumerable<InteractiveElement> elements)
        {
            // The sequence is enumerated twice, so it must be re-enumerable. AllElements restarts
            // its iterator on each pass.
            if (elements == null)
                return null;

            InteractiveElement nearest = null;
            InteractiveElement nearestAnchor = null; 

            double minDist = double.MaxValue;
            double minAnchorDist = double.MaxValue;

            foreach (InteractiveElement element in elements)
            {
                if (element is AnchorPointBuilder)
                {
                    double dist = element.Distance(point);
                    if (dist < minAnchorDist)
                    {
                        minAnchorDist = dist;
                        nearestAnchor = element;
                    }
                }
            }

            foreach(InteractiveElement element in elements)
            {
                double dist = element.Distance(point);
                if (dist < minDist)
                {
                    minDist = dist;
                    nearest = element;
                }
            }

            const double focusRadius = 5.0;
            // An anchor within 5.0 (inclusive) wins over a closer non-anchor element and
            // regardless of maxDist. Anchors lying on an outline therefore stay pickable.
            if (minAnchorDist <= focusRadius)
            {
                return nearestAnchor;
            }

            // Otherwise the nearest element of any kind, anchors included, counts only if strictly
            // within maxDist.
            return (minDist < maxDist) ? nearest : null;
        }

        /// <summary>
        /// The yield order decides ties in NearestElement: outline, then decorations, then anchors,
        /// then each filled decoration followed by its own outline.
        /// </summary>
        private IEnumerable<InteractiveElement> AllElements()
        {
            if (Outline != null)
            {
                foreach (ElementBuilder element in Outline)
                    yield return element;
            }

            if (Decorations != null)
            {
                foreach (ElementBuilder element in Decorations)
                    yield return element;
            }

            if (AnchorPoints != null)
            {
                foreach (AnchorPointBuilder anchorPoint in AnchorPoints)
                    yield return anchorPoint;
            }

            if (FilledDecorations != null)
            {
                foreach (var filledDecoration in FilledDecorations)
                {
                    yield return filledDecoration;

                    foreach (ElementBuilder element in filledDecoration.Outline)
                        yield return element;
                }
            }
        }

        /// <summary>
        /// Adds an element to the shape's outline.
        /// </summary>
        /// <param name="element">Element instance.</param>
        public void AddToOutline(ElementBuilder element)
        {
            if (Outline == null)
                Outline = new List<ElementBuilder>();

            Outline.Add(element);
        }

        /// <summary>
        /// Removes an element from this shape.
        /// </summary>
        /// <param name="intrElement">Element instance.</param>
        /// <returns>A RemoveElementResult value.</returns>
        public RemoveElementResult RemoveElement(InteractiveElement intrElement)
        {
            // Remove filled decoration
            var filledDecoration = intrElement as FilledDecorationBuilder;
            // Removing a filled decoration or an anchor returns a result with no target or index
            // set.
            if (filledDecoration != null)
            {
                FilledDecorations.Remove(filledDecoration);
                return new RemoveElementResult();
            }

            // #Remove anchor
            bool isAnchorPoint = AnchorPoints != null && intrElement is AnchorPointBuilder;
            if (isAnchorPoint && AnchorPoints.Remove(intrElement as AnchorPointBuilder))
                return new RemoveElementResult();

            ElementBuilder element = intrElement as ElementBuilder;
            if (element == null)
                return null;

            int index;
            object prevState, nextState;

            // #Remove a line from both ends, leaving a hole if a line is split
            if (Outline != null)
            {
                // An outline removal reports the list, the former index, and the neighbours'
                // states saved before they were reshaped.
                index = RemoveFromOutline(Outline, element, out prevState, out nextState);
                if (index != -1)
                {
                    return new RemoveElementResult()
                    {
                        Target = Outline,
                        Index = index,
                        PrevState = prevState,
                        NextState = nextState
                    };
                }
            }

            // #Remove a decoration
            if (Decorations != null && Decorations.Remove(element))
                return new RemoveElementResult() { Type = RemoveElementResult.RemovedElementType.Decoration };

            if (FilledDecorations != null)
            {
                foreach (FilledDecorationBuilder fill in FilledDecorations)
                {
                    index = RemoveFromOutline(fill.Outline, element, out prevState, out nextState);
                    if (index != -1)
                    {
                        // The fill's own visual is refreshed because its outline changed; the main
                        // outline path does no such refresh.
                        fill.InvalidateVisual();
                        return new RemoveElementResult()
                        {
                            Target = fill.Outline,
                            Index = index,
                            PrevState = prevState,
                            NextState = nextState
                        };
                    }
                }
            }

            // Null means the element was in none of the lists, or sat only in an outline of fewer
            // than three elements.
            return null;
        }

        private int RemoveFromOutline(List<ElementBuilder> outline, ElementBuilder element, out object prevState, out object nextState)
        {
            // An outline of fewer than three elements is left intact and reports -1, so the
            // element is then looked for in the remaining lists. From three elements up, the
            // predecessor and successor are distinct.
            if (outline.Count < 3)
            {
                prevState = null;
                nextState = null;
                return -1;
            }
            
            int index = outline.IndexOf(element);
            if (index > -1)
            {
                int count = outline.Count;
                // Indices wrap around the closed outline. Removing index 0 of 5 elements uses 4 as
                // predecessor and 1 as successor.
                int nextIndex = (index + 1) % count;
                int prevIndex = (index > 0 ? index - 1 : count - 1);

                ElementBuilder next = outline[nextIndex];
                ElementBuilder prev = outline[prevIndex];
                // States are saved before either neighbour changes.
                prevState = prev.SaveState();
                nextState = next.SaveState();

                // When removing a Line, leave a "hole" by modifying
                // the start point of the preceding element and the ending
                // point of the following element.
                var center = element.GetCenter();

                // The center is read before removal. The predecessor is then made to end at it and
                // the successor to start at it, so the two neighbours meet at the removed
                // element's center. Example: removing B from [A, B, C, D] makes A end and C start
                // at B's center.
                outline.Remove(element);
                prev.Orientate(prev.GetStartPoint(), center);
                prev.InvalidateVisual();

                next.Orientate(center, next.GetEndPoint());
                next.InvalidateVisual();

                return index;
            }

            prevState = null;
            nextState = null;

            return -1;
        }

        /// <summary>
        /// Adds a filled decoration to this shape.
        /// </summary>
        /// <param name="decoration">Filled decoration builder.</param>
        public void AddFilledDecoration(FilledDecorationBuilder decoration)
        {
            if (FilledDecorations == null)
                FilledDecorations = new List<FilledDecorationBuilder>();

            FilledDecorations.Add(decoration);
        }
    }
}
