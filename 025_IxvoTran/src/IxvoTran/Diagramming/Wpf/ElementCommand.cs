using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a command to undo/redo the design of an ElementPrototype or a ShapeBuilder.
    /// </summary>
    internal abstract class ElementCommand
        : ShapeDesignCommand
    {
        /// <summary>
        /// Represents the element we are editing.
        /// </summary>
        protected ElementBuilder prototype;

        /// <summary>
        /// The prototype is null when a subclass works from an OutlineComposite.
        /// </summary>
        protected ElementCommand(ElementBuilder prototype, Point dropLocation)
            : base(dropLocation)
        {
            this.prototype = prototype;
        }

        public override void DrawHighlight(DrawingContext drawingContext)
        {

        }
    }

    /// <summary>
    /// A command to replace an element instance on the outline.
    /// </summary>
    internal class ReplaceElementCommand
        : ElementCommand
    {
        /// <summary>
        /// The replaced instance.
        /// </summary>
        private ElementBuilder element;

        /// <summary>
        /// The outline collection containing the element.
        /// </summary>
        private List<ElementBuilder> target;

        /// <summary>
        /// The element index.
        /// </summary>
        private int elementIndex;

        /// <summary>
        /// The new element instance.
        /// </summary>
        private ElementBuilder newElement;

        /// <summary>
        /// The replaced element is kept so Undo can put the same instance back.
        /// </summary>
        public ReplaceElementCommand(ElementBuilder prototype, Point dropLocation, ElementBuilder element, int elementIndex, List<ElementBuilder> target)
            : base(prototype, dropLocation)
        {
            this.element = element;
            this.elementIndex = elementIndex;
            this.target = target;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="canvas">The canvas where the interaction being processed now takes place.</param>
        public override void Execute(ShapeDesignerCanvas canvas)
        {
            // The instance is created only here. Redo puts back this same object, so it keeps its
            // shape.
            newElement = prototype.NewInstance();

            int count = target.Count;
            // Neighbors wrap around the closed outline. With 4 elements, index 3 has next 0, and
            // index 0 has prev 3. With a single element both neighbors are the element being
            // replaced.
            int next = (elementIndex + 1) % count;
            int prev = (elementIndex > 0) ? elementIndex - 1 : count - 1;

            ElementBuilder nextElement = target[next];
            ElementBuilder prevElement = target[prev];
            // Orienting before the swap makes the new element span from the end of the previous
            // element to the start of the next one, so the outline stays joined.
            newElement.Orientate(prevElement.GetEndPoint(), nextElement.GetStartPoint());

            canvas.ReplaceOutline(elementIndex, newElement, target);
            canvas.Adorner.InvalidateVisual();

            // Only an outline that belongs to a filled decoration needs the decorations redrawn.
            if (target != canvas.ShapeBuilder.Outline)
                canvas.InvalidateFilledDecorations();
        }

        /// <summary>
        /// Undoes an executed command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Undo(ShapeDesignerCanvas canvas)
        {
            canvas.ReplaceOutline(elementIndex, element, target);

            // Selection is cleared because the selected element may no longer be on the outline.
            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();

            if (target != canvas.ShapeBuilder.Outline)
                canvas.InvalidateFilledDecorations();
        }

        /// <summary>
        /// Redoes a previously undone command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Redo(ShapeDesignerCanvas canvas)
        {
            // Orientate is not called again. The instance keeps the orientation from Execute,
            // which assumes its neighbors are back in the same state.
            canvas.ReplaceOutline(elementIndex, newElement, target);

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();

            if (target != canvas.ShapeBuilder.Outline)
                canvas.InvalidateFilledDecorations();
        }

        /// <summary>
        /// Highlights the item being affected by the command.
        /// </summary>
        /// <param name="drawingContext">The context where to draw the highlight.</param>
        public override void DrawHighlight(DrawingContext drawingContext)
        {
            // The stroke is scaled by PixelSize so the highlight stays about 4 pixels wide at any
            // zoom. Alpha 100 keeps the element visible underneath.
            Pen pen = new Pen(new SolidColorBrush(Color.FromArgb(100, 255, 0, 0)), 4 * element.PixelSize());
            element.Draw(drawingContext, pen);
        }
    }

    /// <summary>
    /// A command to insert an element on the outline.
    /// </summary>
    internal class InsertElementCommand
        : ElementCommand
    {
        /// <summary>
        /// The index of the new element.
        /// </summary>
        private int elementIndex;

        /// <summary>
        /// The outline collection where the new element will be added.
        /// </summary>
        private List<ElementBuilder> target;

        /// <summary>
        /// The new element.
        /// </summary>
        private ElementBuilder newElement;

        /// <summary>
        /// The state before shrinking the next element.
        /// </summary>
        private object nextState;

        /// <summary>
        /// The state before shrinking the previous element.
        /// </summary>
        private object prevState;

        public InsertElementCommand(ElementBuilder prototype, Point dropLocation, int elementIndex, List<ElementBuilder> target)
            : base(prototype, dropLocation)
        {
            this.elementIndex = elementIndex;
            this.target = target;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="canvas">The canvas where the interaction being processed now takes place.</param>
        public override void Execute(ShapeDesignerCanvas canvas)
        {
            newElement = prototype.NewInstance();
            // Inserting first places the new element at elementIndex, so the neighbor indices
            // below are taken around it.
            canvas.InsertOutline(elementIndex, newElement, target);

            int count = target.Count;
            int next = (elementIndex + 1) % count;
            int prev = (elementIndex > 0) ? elementIndex - 1 : count - 1;

            ElementBuilder nextElement = target[next];
            // Each neighbor's state is saved before it is shrunk, so Undo can restore it exactly.
            this.nextState = nextElement.SaveState();
            // The next element shrinks to two thirds toward its end point, which frees its start.
            // The previous element shrinks toward its start point, which frees its end. A 90-unit
            // segment becomes 60.
            nextElement.Scale(2.0d / 3.0d, nextElement.GetEndPoint());
            nextElement.InvalidateVisual();

            ElementBuilder prevElement = target[prev];
            this.prevState = prevElement.SaveState();
            prevElement.Scale(2.0d / 3.0d, prevElement.GetStartPoint());
            prevElement.InvalidateVisual();

            // The new element fills the gap freed by the two shrunk neighbors.
            newElement.Orientate(prevElement.GetEndPoint(), nextElement.GetStartPoint());
            canvas.Adorner.InvalidateVisual();

            if (target != canvas.ShapeBuilder.Outline)
                canvas.InvalidateFilledDecorations();
        }

        /// <summary>
        /// Undoes an executed command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Undo(ShapeDesignerCanvas canvas)
        {
            canvas.RemoveOutline(elementIndex, target);

            int count = target.Count;
            // After removal, the old next element has moved down to elementIndex. Example: with 3
            // left and elementIndex 3, next is 0.
            int next = elementIndex % count;
            int prev = (elementIndex > 0) ? elementIndex - 1 : count - 1;

            ElementBuilder nextElement = target[next];
            nextElement.LoadState(this.nextState);
            nextElement.InvalidateVisual();

            ElementBuilder prevElement = target[prev];
            prevElement.LoadState(this.prevState);
            prevElement.InvalidateVisual();

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();

            if (target != canvas.ShapeBuilder.Outline)
                canvas.InvalidateFilledDecorations();
        }

        /// <summary>
        /// Redoes a previously undone command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Redo(ShapeDesignerCanvas canvas)
        {
            // Redo scales again instead of loading saved after-states. This only gives the same
            // result if Undo has restored the neighbors exactly.
            canvas.InsertOutline(elementIndex, newElement, target);

            int count = target.Count;
            int next = (elementIndex + 1) % count;
            int prev = (elementIndex > 0) ? elementIndex - 1 : count - 1;

            ElementBuilder nextElement = target[next];
            nextElement.Scale(2.0d / 3.0d, nextElement.GetEndPoint());
            nextElement.InvalidateVisual();

            ElementBuilder prevElement = target[prev];
            prevElement.Scale(2.0d / 3.0d, prevElement.GetStartPoint());
            prevElement.InvalidateVisual();

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();

            if (target != canvas.ShapeBuilder.Outline)
                canvas.InvalidateFilledDecorations();
        }

        /// <summary>
        /// Highlights the item being affected by the command.
        /// </summary>
        /// <param name="drawingContext">The context where to draw the highlight.</param>
        public override void DrawHighlight(DrawingContext drawingContext)
        {
            Pen pen = new Pen(new SolidColorBrush(Color.FromArgb(100, 0, 255, 0)), 3);
            // Marks the insertion point with a 5-unit circle.
            drawingContext.DrawEllipse(null, pen, dropLocation, 5, 5);
        }
    }

    /// <summary>
    /// A command to replace in the entire outline.
    /// </summary>
    internal class ReplaceOutlineCommand
        : ElementCommand
    {
        /// <summary>
        /// The target shape.
        /// </summary>
        private ShapeBuilder shape;

        /// <summary>
        /// The outline prototype.
        /// </summary>
        private OutlineComposite composite;

        /// <summary>
        /// The target filled decoration.
        /// </summary>
        internal FilledDecorationBuilder filledDecoration;

        /// <summary>
        /// The list of primitives comprising the old outline.
        /// </summary>
        private ElementBuilder[] oldOutline;

        /// <summary>
        /// The list of primitives comprising the new outline.
        /// </summary>
        private ElementBuilder[] newOutline;

        /// <summary>
        /// With an ElementBuilder prototype, composite stays null, so Execute builds a rounded
        /// rectangle.
        /// </summary>
        public ReplaceOutlineCommand(ElementBuilder prototype, Point dropLocation, ShapeBuilder shape)
            : base(prototype, dropLocation)
        {
            this.shape = shape;
        }

        public ReplaceOutlineCommand(OutlineComposite prototype, Point dropLocation, ShapeBuilder shape)
            : base(null, dropLocation)
        {
            this.composite = prototype;
            this.shape = shape;
        }

        /// <summary>
        /// For a filled decoration, shape stays null. DrawHighlight and Execute then use
        /// filledDecoration instead.
        /// </summary>
        public ReplaceOutlineCommand(OutlineComposite prototype, Point dropLocation, FilledDecorationBuilder filledDecoration)
            : base(null, dropLocation)
        {
            this.composite = prototype;
            this.filledDecoration = filledDecoration;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="canvas">The canvas where the interaction being processed now takes place.</param>
        public override void Execute(ShapeDesignerCanvas canvas)
        {
            // A filled decoration takes precedence over the shape's own outline.
            if (filledDecoration != null)
            {
                // The bounds are read before clearing, so the new outline fits the area of the old
                // one.
                Rect bounds = filledDecoration.GetBounds();
                oldOutline = canvas.ClearOutline(filledDecoration);

                if (this.composite != null)
                {
                    List<ElementBuilder> proto = this.composite.GetElements(bounds);
                    foreach (ElementBuilder e in proto)
                    {
                        canvas.AppendOutline(e, filledDecoration);
                    }

                    newOutline = proto.ToArray();
                }
                else
                {
                    RoundedRectBuilder rect = new RoundedRectBuilder(bounds);
                    canvas.AppendOutline(rect, filledDecoration);
                    newOutline = new ElementBuilder[] { rect };
                }
            }
            else
            {
                oldOutline = canvas.ClearOutline();

                if (this.composite != null)
                {
                    // A shape outline is built in a fixed 100 by 100 box.
                    List<ElementBuilder> proto = this.composite.GetElements(new Rect(0, 0, 100, 100));
                    foreach (ElementBuilder e in proto)
                    {
                        canvas.AppendOutline(e);
                    }

                    newOutline = proto.ToArray();
                }
                else
                {
                    RoundedRectBuilder rect = new RoundedRectBuilder(
                        Shapes.RoundRect.Outline[0] as RoundRectangleTemplate);
                    canvas.AppendOutline(rect);
                    newOutline = new ElementBuilder[] { rect };
                }
            }

            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Undoes an executed command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Undo(ShapeDesignerCanvas canvas)
        {
            if (this.filledDecoration != null)
            {
                canvas.ClearOutline(filledDecoration);

                // The old instances are appended back in their original order.
                foreach (ElementBuilder e in oldOutline)
                {
                    canvas.AppendOutline(e, filledDecoration);
                }
            }
            else
            {
                canvas.ClearOutline();

                foreach (ElementBuilder e in oldOutline)
                {
                    canvas.AppendOutline(e);
                }
            }

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Redoes a previously undone command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Redo(ShapeDesignerCanvas canvas)
        {
            if (this.filledDecoration != null)
            {
                canvas.ClearOutline(filledDecoration);

                foreach (ElementBuilder e in newOutline)
                {
                    canvas.AppendOutline(e, filledDecoration);
                }
            }
            else
            {
                canvas.ClearOutline();

                foreach (ElementBuilder e in newOutline)
                {
                    canvas.AppendOutline(e);
                }
            }

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Highlights the item being affected by the command.
        /// </summary>
        /// <param name="drawingContext">The context where to draw the highlight.</param>
        public override void DrawHighlight(DrawingContext drawingContext)
        {
            // Highlights the outline that is about to be replaced. One pen, sized from the first
            // element, serves all of them. An empty outline draws nothing.
            List<ElementBuilder> outline = filledDecoration != null ?
                this.filledDecoration.Outline :
                    this.shape.Outline;

            Pen pen = null;
            foreach (ElementBuilder e in outline)
            {
                if (pen == null)
                    pen = new Pen(new SolidColorBrush(Color.FromArgb(100, 255, 0, 0)), 4 * e.PixelSize());

                e.Draw(drawingContext, pen);
            }
        }
    }

    /// <summary>
    /// A command to add new filled decoration to an shape design canvas.
    /// </summary>
    internal class AddFilledDecorationCommand
        : ElementCommand
    {
        /// <summary>
        /// The outline prototype.
        /// </summary>
        private OutlineComposite composite;

        /// <summary>
        /// The new filled decoration.
        /// </summary>
        private FilledDecorationBuilder newDecoration;

        /// <summary>
        /// Composite stays null here, so Execute creates a rounded rectangle.
        /// </summary>
        public AddFilledDecorationCommand(ElementBuilder prototype, Point dropLocation)
            : base(prototype, dropLocation)
        {

        }

        public AddFilledDecorationCommand(OutlineComposite prototype, Point dropLocation)
            : base(null, dropLocation)
        {
            this.composite = prototype;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="canvas">The canvas where the interaction being processed now takes place.</param>
        public override void Execute(ShapeDesignerCanvas canvas)
        {
            // A 50 by 50 box centered on the drop point. Example: a drop at (100,100) gives
            // (75,75)–(125,125).
            Rect bounds = new Rect(dropLocation, dropLocation);
            bounds.Inflate(25, 25);

            if (this.composite != null)
            {
                List<ElementBuilder> elements = this.composite.GetElements(bounds);
                newDecoration = new FilledDecorationBuilder(elements);
                canvas.AddFilledDecoration(newDecoration);
            }
            else
            {
                RoundedRectBuilder rect = new RoundedRectBuilder(bounds);
                newDecoration = new FilledDecorationBuilder(
                    new List<ElementBuilder> { rect });
                canvas.AddFilledDecoration(newDecoration);
            }

            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Undoes an executed command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Undo(ShapeDesignerCanvas canvas)
        {
            canvas.RemoveElement(newDecoration);

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Redoes a previously undone command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Redo(ShapeDesignerCanvas canvas)
        {
            // Re-adds the instance from Execute, with its outline unchanged.
            canvas.AddFilledDecoration(newDecoration);

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Highlights the item being affected by the command.
        /// </summary>
        /// <param name="drawingContext">The context where to draw the highlight.</param>
        public override void DrawHighlight(DrawingContext drawingContext)
        {

        }
    }

    /// <summary>
    /// A command to add a new decoration to a shape.
    /// </summary>
    internal class AddDecorationCommand
        : ElementCommand
    {
        private ShapeBuilder builder;
        private ElementBuilder newDecoration;

        public AddDecorationCommand(ElementBuilder prototype, Point dropLocation, ShapeBuilder builder)
            : base(prototype, dropLocation)
        {
            this.builder = builder;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="canvas">The canvas where the interaction being processed now takes place.</param>
        public override void Execute(ShapeDesignerCanvas canvas)
        {
            // Only Execute places the decoration at the drop point. Redo re-adds the same
            // instance, which keeps that position.
            newDecoration = prototype.NewInstance();
            canvas.AddDecoration(newDecoration, dropLocation);
        }

        /// <summary>
        /// Undoes an executed command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Undo(ShapeDesignerCanvas canvas)
        {
            canvas.RemoveElement(newDecoration);

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Redoes a previously undone command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Redo(ShapeDesignerCanvas canvas)
        {
            canvas.AddDecoration(newDecoration);

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();
        }
    }

    /// <summary>
    /// A command to add a new anchor point to a shape.
    /// </summary>
    internal class AddAnchorCommand
        : ShapeDesignCommand
    {
        private AnchorPointBuilder prototype;
        private AnchorPointBuilder newAnchor;

        public AddAnchorCommand(AnchorPointBuilder prototype, Point dropLocation)
            : base(dropLocation)
        {
            this.prototype = prototype;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="canvas">The canvas where the interaction being processed now takes place.</param>
        public override void Execute(ShapeDesignerCanvas canvas)
        {
            // As with decorations, Redo re-adds this instance without a drop point, so it keeps
            // its position.
            newAnchor = prototype.NewInstance();
            canvas.AddAnchor(newAnchor, dropLocation);
        }

        /// <summary>
        /// Undoes an executed command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Undo(ShapeDesignerCanvas canvas)
        {
            canvas.RemoveElement(newAnchor);

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Redoes a previously undone command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Redo(ShapeDesignerCanvas canvas)
        {
            canvas.AddAnchor(newAnchor);

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Highlights the item being affected by the command.
        /// </summary>
        /// <param name="drawingContext">The context where to draw the highlight.</param>
        public override void DrawHighlight(DrawingContext drawingContext)
        {

        }
    }

    /// <summary>
    /// Removes an element and keeps what the canvas reports about the removal, so Undo can put the
    /// element back where it was.
    /// </summary>
    internal class RemoveElementCommand
        : ShapeDesignCommand
    {
        private int type;
        private InteractiveElement element;
        private List<ElementBuilder> target;
        private int index;
        private Object prevState;
        private Object nextState;

        public RemoveElementCommand(InteractiveElement element)
            : base(InternalUtils.EmptyPoint)
        {
            this.element = element;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="canvas">The canvas where the interaction being processed now takes place.</param>
        public override void Execute(ShapeDesignerCanvas canvas)
        {
            RemoveElementResult result = canvas.RemoveElement(element);
            // When the result is null, type stays 0 and target stays null, so Undo re-inserts
            // nothing for an outline element.
            if (result != null)
            {
                this.type = result.Type;
                this.target = result.Target;
                this.index = result.Index;
                this.prevState = result.PrevState;
                this.nextState = result.NextState;
            }

            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Undoes an executed command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Undo(ShapeDesignerCanvas canvas)
        {

            // The specific builder types are tested first. ElementBuilder is the general case.
            if (this.element is AnchorPointBuilder)
            {
                canvas.AddAnchor((AnchorPointBuilder)this.element);
            }
            else if (this.element is FilledDecorationBuilder)
            {
                canvas.AddFilledDecoration((FilledDecorationBuilder)this.element);
            }
            else if (this.element is ElementBuilder)
            {
                ElementBuilder builder = (ElementBuilder)this.element;
                // Type 0 is an outline element and type 2 a decoration. Any other type restores
                // nothing.
                if (this.type == 0)
                {
                    // Outline Element
                    if (this.target != null)
                    {
                        // The element goes back at its original index. Then the neighbors get back
                        // the states the canvas saved before removing it.
                        canvas.InsertOutline(this.index, builder, this.target);

                        int count = target.Count;
                        int next = (this.index + 1) % count;
                        int prev = (this.index > 0) ? this.index - 1 : count - 1;

                        ElementBuilder nextElement = target[next];
                        nextElement.LoadState(this.nextState);
                        nextElement.InvalidateVisual();

                        ElementBuilder prevElement = target[prev];
                        prevElement.LoadState(this.prevState);
                        prevElement.InvalidateVisual();
                        canvas.Adorner.InvalidateVisual();

                        if (target != canvas.ShapeBuilder.Outline)
                            canvas.InvalidateFilledDecorations();
                    }
                }
                else if (this.type == 2)
                {
                    // Decoration
                    canvas.AddDecoration(builder);
                }
            }

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Redoes a previously undone command.
        /// </summary>
        /// <param name="canvas">The current canvas.</param>
        public override void Redo(ShapeDesignerCanvas canvas)
        {
            // Removes again through the canvas. The recorded result from Execute is kept for the
            // next Undo.
            canvas.RemoveElement(this.element);

            canvas.SelectedElement = null;
            canvas.Adorner.InvalidateVisual();
        }

        /// <summary>
        /// Highlights the item being affected by the command.
        /// </summary>
        /// <param name="drawingContext">The context where to draw the highlight.</param>
        public override void DrawHighlight(DrawingContext drawingContext)
        {

        }
    }
}
