using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Drawing;
#if !MAUI
using Brush = IxvoTran.Drawing.Brush;
using Pen = IxvoTran.Drawing.Pen;
#endif
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
using GdiSolidBrush = IxvoTran.Drawing.SolidBrush;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
using GdiSolidBrush = System.Drawing.SolidBrush;
#endif

namespace IxvoTran.Diagramming.Manipulators
{
    /// <summary>
    /// Represents a diagram button.
    /// </summary>
    /// <remarks>
    /// Buttons can be placed directly on the diagram surface, or
    /// in a <see cref="DiagramItem">diagram item</see>, in which case they
    /// become a part of the item's <see cref="DiagramItem.Manipulators">Manipulators</see> collection.
    /// <para>Do not use this constructor. Buttons are created automatically by the library.</para>
    /// </remarks>
    public class Button : Manipulator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Button"/> class.
        /// </summary>
        /// <remarks>
        /// Do not use this constructor. Buttons are created automatically by the library.
        /// </remarks>
        public Button(DiagramItem item)
            : base(item)
        {
            image_align = ImageAlign.Center;
            text_color = Color.Black;
#if MAUI
            font = new Font("Tahoma", 4, FontStyle.Regular, GraphicsUnit.World);
#else
            font = new Font("Tahoma", 4, GraphicsUnit.World);
#endif
            text_format = new StringFormat();
            padding = 0;

            // Fills are gradients at 90 degrees, so colour changes top to bottom. The hovered and
            // pressed fills differ only slightly from the normal fill.
            brush = InternalUtils.LinearGradient(90,
                0, Color.FromArgb(244, 251, 253),
                0.4, Color.FromArgb(227, 247, 255),
                0.6, Color.FromArgb(211, 234, 255),
                1, Color.FromArgb(237, 246, 255));

            brushHovered = InternalUtils.LinearGradient(90,
                0, Color.FromArgb(244, 251, 253),
                0.4, Color.FromArgb(229, 249, 255),
                0.6, Color.FromArgb(213, 236, 255),
                1, Color.FromArgb(237, 246, 255));

            brushPressed = InternalUtils.LinearGradient(90,
                0, Color.FromArgb(211, 229, 253),
                0.4, Color.FromArgb(198, 240, 253),
                0.6, Color.FromArgb(174, 227, 255),
                1, Color.FromArgb(211, 238, 255));

            // Width 0 gives the thinnest outline at any zoom. Normal, hovered and pressed outlines
            // differ only in colour.
            pen = new Pen(Color.FromArgb(3, 59, 105), 0);
            penHovered = new Pen(Color.FromArgb(28, 84, 130), 0);
            penPressed = new Pen(Color.FromArgb(39, 141, 25), 0);
        }

        /// <summary>
        /// Implements the manipulator drawing logic.
        /// </summary>
        public override void Draw(IGraphics graphics)
        {
            // Bounds are recomputed from the owner item on every draw, so the button follows the
            // item when it moves or resizes.
            RectangleF bounds = GetBounds();

            // An image from ImageList takes the place of the whole default look: fill, outline,
            // Image and Text are all skipped.
            Image img = GetImage();
            if (img != null)
            {
                Utilities.DrawImage(graphics, img, bounds, ImageAlign.Fit);
            }
            else
            {
                Brush actual = GetBrush();
                // A gradient brush is built over the bounds, so a zero or negative size would give
                // an unusable gradient; fill is skipped then.
                if (actual != null && bounds.Width > 0 && bounds.Height > 0)
                    using (GdiBrush b = actual.CreateGdiBrush(bounds))
                        graphics.FillRectangle(b, bounds);

                Pen actualPen = GetPen();
                if (actualPen != null)
                {
                    // The GDI pen is created for this graphics and disposed right after the
                    // outline is drawn.
                    using (GdiPen p = actualPen.CreateGdiPen(graphics))
                        graphics.DrawRectangle(p, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                }

                // Padding shrinks each side. For example, 20x10 bounds with padding 3 leave a 14x4
                // content area; padding 5 leaves 10x0, and nothing is drawn inside.
                RectangleF inner = bounds;
                inner.Inflate(-padding, -padding);
                if (inner.Width > 0 && inner.Height > 0)
                {
                    // Image is drawn below Text, so text written over an image stays visible.
                    if(image != null)
                    {
                        Utilities.DrawImage(graphics, image, inner, image_align);
                    }

                    if (!String.IsNullOrEmpty(text))
                    {
                        // Text is drawn only when the diagram render scale is above 0.01 (1 percent).
                        // At smaller scales the 4-unit default font would be too small to read.
                        if (Item.Parent.RenderOptions.Scale > 0.01f)
                        {
                            using (GdiBrush textBrush = new GdiSolidBrush(text_color))
                                graphics.DrawString(text, font, textBrush, inner, text_format);
                        }
                    }
                }
            }

            // The focus rectangle is drawn 4 pixels inside the bounds with a 1-on, 2-off dash,
            // measured in pixels of the diagram unit. It is drawn even when an ImageList image is
            // shown.
            if (this.IsFocused)
            {
                float pixel = Constants.GetPixel(Item.Parent.MeasureUnit);
                RectangleF initial = bounds;
                initial.Inflate(-4 * pixel, -4 * pixel);
                using (GdiPen dashedPen = Utilities.NewPen(Color.Black, 0, graphics))
                {
#if MAUI
                    dashedPen.DashPattern = new double[] { pixel, 2 * pixel };
#else
                    dashedPen.DashPattern = new float[] { pixel, 2 * pixel };
#endif
                    graphics.DrawRectangle(dashedPen, initial.X, initial.Y, initial.Width, initial.Height);
                }
            }

            // CustomDraw runs after the built-in drawing, so handlers paint on top of it. It runs
            // before the disabled overlay, so that overlay also covers the custom drawing.
            OnCustomDraw(new DrawButtonEventArgs(graphics, this, bounds, state));

            // A half-transparent white layer shows the disabled look when there is no list image.
            // With a list, index 2 is meant to show that state.
            if (img == null && !this.IsEnabled)
                using (GdiBrush bgColor = new GdiSolidBrush(Color.FromArgb(128, Color.White)))
                    graphics.FillRectangle(bgColor, bounds);
        }

        /// <summary>
        /// Returns the image, used for rendering the specified button.
        /// </summary>
        /// <returns>An Image, which depicts the button.</returns>
        protected virtual Image GetImage()
        {
            // A null or empty list returns null, which makes Draw use the brush, pen, Image and
            // Text instead.
            if (image_list == null || image_list.Count == 0)
                return null;

            // With fewer than three images there is no disabled image, so a disabled button falls
            // through to its state image.
            if (!this.IsEnabled)
            {
                if (image_list.Count >= 3)
                    return image_list[2];
            }

            switch (state)
            {
                // Any state not listed falls back to image 0, so a one-image list covers every
                // state.
                default:
                case ButtonState.Normal:
                    return image_list[0];

                // List order is Normal, Pressed, Disabled, Hovered. States whose index is beyond
                // the list length use image 0.
                case ButtonState.Pressed:
                    if (image_list.Count >= 2)
                        return image_list[1];
                    else
                        return image_list[0];

                case ButtonState.Hovered:
                    if (image_list.Count >= 4)
                        return image_list[3];
                    else
                        return image_list[0];
            }
        }

        /// <summary>
        /// Gets the brush, used with the specified button.
        /// </summary>
        private Brush GetBrush()
        {
            switch (state)
            {
                case ButtonState.Normal:
                    return brush;
                case ButtonState.Hovered:
                    // Hovered falls back to the normal brush when null. Pressed has no fallback,
                    // so a null BrushPressed leaves the pressed button unfilled.
                    return (brushHovered != null) ? brushHovered : brush;
                case ButtonState.Pressed:
                    return brushPressed;
            }
            // States not listed here draw no fill.
            return null;
        }

        /// <summary>
        /// Gets the pen, used with the specified button.
        /// </summary>
        private Pen GetPen()
        {
            switch (state)
            {
                case ButtonState.Normal:
                    return pen;
                case ButtonState.Hovered:
                    // Same fallback as GetBrush. A null PenPressed draws no outline while pressed,
                    // and any other state uses the normal pen.
                    return (penHovered != null) ? penHovered : pen;
                case ButtonState.Pressed:
                    return penPressed;
                default:
                    return pen;
            }
        }

        /// <summary>
        /// Adds the bounds of the button to the specified rectangle.
        /// </summary>
        public override void AddToRepaintRect(ref RectangleF rect)
        {
            rect = RectangleF.Union(rect, GetBounds());
        }

        public override void OnClick(PointF point)
        {
        }

        /// <summary>
        /// Accepts all mouse messages.
        /// </summary>
        public override bool NeedsMouseMessages(PointF point)
        {
            // Only an enabled button takes mouse input, so a disabled button never changes state
            // or reports clicks.
            return this.IsEnabled;
        }

        /// <summary>
        /// Displays the mouse is pressed as a mouse down reaction.
        /// </summary>
        public override void OnMouseDown(PointF mousePosition)
        {
            // has_mouse marks that the press started on this button. OnMouseMove and OnMouseUp use
            // it to tell a press from a hover.
            this.has_mouse = true;
            this.IsFocused = true;
            SetState(ButtonState.Pressed);
        }

        /// <summary>
        /// Displays the hovered state when the mouse is moved over the button.
        /// </summary>
        public override void OnMouseMove(PointF mousePosition)
        {
            // While pressed, leaving the bounds shows Normal and coming back shows Pressed again,
            // but has_mouse stays set until release.
            if (HitTest(mousePosition))
            {
                if (has_mouse)
                    SetState(ButtonState.Pressed);
                else
                    SetState(ButtonState.Hovered);
            }
            else
            {
                SetState(ButtonState.Normal);
            }
        }

        /// <summary>
        /// Fires the clicked event if the mouse is pressed inside the button.
        /// </summary>
        public override void OnMouseUp(PointF mousePosition)
        {
            // Release without a press that started here does nothing, so dragging onto the button
            // from outside never clicks.
            if (has_mouse)
            {
                has_mouse = false;
                bool inButtonRect = HitTest(mousePosition);

                // State is set before Clicked is raised, so handlers already see the button back
                // in Hovered.
                if (inButtonRect)
                    SetState(ButtonState.Hovered);
                else
                    SetState(ButtonState.Normal);

                // Clicked is raised only when the release falls inside the button, so moving off
                // it before release cancels the click.
                if (inButtonRect)
                    OnClicked(EventArgs.Empty);
            }
        }

        public override bool OnKeyDown(Key keyCode, Key modifiers)
        {
            base.OnKeyDown(keyCode, modifiers);
            // Enter clicks the button without any state change or mouse check. Other keys are
            // reported as not handled.
            if (keyCode == Key.Enter)
            {
                OnClicked(EventArgs.Empty);
                return true;
            }
            return false;
        }

        public override void OnGotFocus()
        {
            base.OnGotFocus();
            // The focus rectangle appears or disappears, so the button is repainted on each focus
            // change.
            Invalidate();
        }

        public override void OnLostFocus()
        {
            base.OnLostFocus();
            Invalidate();
        }

        protected override void OnIsEnabledChanged()
        {
            base.OnIsEnabledChanged();
            // The disabled overlay and the list image depend on IsEnabled, so a change needs a
            // repaint.
            Invalidate();
        }

        /// <summary>
        /// Applies the specified button state.
        /// </summary>
        private void SetState(ButtonState state)
        {
            // Setting the same state again skips the repaint, so mouse moves inside the button do
            // not redraw it each time.
            if (this.state == state)
                return;

            this.state = state;
            Invalidate();
        }

        /// <summary>
        /// Tests whether the specified point is inside the manipulator's bounds.
        /// </summary>
        public override bool HitTest(PointF point)
        {
            return Utilities.PointInRect(point, GetBounds());
        }

        /// <summary>
        /// Returns whether the manipulator allows clipping of overlapping diagram items.
        /// </summary>
        public override bool SupportClipping()
        {
            return false;
        }

        /// <summary>
        /// Gets the button bounding rectangle.
        /// </summary>
        protected RectangleF GetBounds()
        {
            RectangleF nodeBounds = Item.GetBounds();
            // Bounds are percentages of the item's bounds. For example, an item at (10,20) sized
            // 200x100 with Bounds (50,0,25,20) gives (110,20) sized 50x20.
            return new RectangleF(
                nodeBounds.Left + nodeBounds.Width * bounds.Left / 100,
                nodeBounds.Top + nodeBounds.Height * bounds.Top / 100,
                nodeBounds.Width * bounds.Width / 100,
                nodeBounds.Height * bounds.Height / 100);
        }

        /// <summary>
        /// Repaints the button.
        /// </summary>
        protected void Invalidate()
        {
            // Only the button area is repainted, not the whole item.
            Item.Parent.Invalidate(GetBounds());
        }

        #region Public Interface

        /// <summary>
        /// Occurs when the button is clicked.
        /// </summary>
        public event EventHandler Clicked;

        /// <summary>
        /// Occurs when the specified button needs to be rendered.
        /// </summary>
        public event EventHandler<DrawButtonEventArgs> CustomDraw;

        /// <summary>
        /// Fires the Clicked event.
        /// </summary>
        /// <remarks>
        /// Calls any event handlers that are registered to receive the Clicked event.
        /// </remarks>
        protected virtual void OnClicked(EventArgs e)
        {
            if (Clicked != null)
                Clicked(this, e);
        }

        /// <summary>
        /// Paints this instance.
        /// </summary>
        protected virtual void OnCustomDraw(DrawButtonEventArgs e)
        {
            if (CustomDraw != null)
                CustomDraw(this, e);
        }

        /// <summary>
        /// Gets the current button state.
        /// </summary>
        protected ButtonState State
        {
            get { return state; }
        }

        /// <summary>
        /// Gets or sets the diagram button bounds.
        /// </summary>
        /// <remarks>
        /// The bounds of a button are interpreted as percentage values
        /// that depict the relative position of the button rectangle
        /// to the bounds of its owner diagram item.
        /// </remarks>
        public RectangleF Bounds
        {
            get { return bounds; }
            set
            {
                // Each setter below returns early when the value is unchanged, so it does not
                // invalidate again.
                if (bounds.Equals(value))
                    return;

                Invalidate();
                bounds = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the image that is displayed in the button.
        /// </summary>
        /// <remarks>
        /// This property is ignored if the ImageList property is set.
        /// The default value is <see langword="null"/>.
        /// </remarks>
        public Image Image
        {
            get { return image; }
            set
            {
                if (image == value)
                    return;

                image = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets how the image is fitted within the button rectangle.
        /// </summary>
        public ImageAlign ImageAlign
        {
            get { return image_align; }
            set
            {
                if (image_align == value)
                    return;

                image_align = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the text that is displayed in the button.
        /// </summary>
        /// <remarks>
        /// This property is ignored if the ImageList property is set.
        /// The default value is <see langword="null"/>.
        /// </remarks>
        public string Text
        {
            get { return text; }
            set
            {
                if (text == value)
                    return;

                text = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color, used for rendering the <see cref="Text"/> property.
        /// </summary>
        /// <remarks>
        /// The default value is Color.Black
        /// </remarks>
        public Color TextColor
        {
            get { return text_color; }
            set
            {
                if (text_color == value)
                    return;

                text_color = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the font, used for <see cref="Text"/> rendering.
        /// </summary>
        /// <remarks>
        /// This property is valid if the ImageList property is not set.
        /// The default value is 
        /// new Font("Tahoma", 4, GraphicsUnit.World).
        /// </remarks>
        public Font Font
        {
            get { return font; }
            set
            {
                // Draw passes font to DrawString without a null check, so null is refused here.
                if (value == null)
                    throw new ArgumentNullException("Font");

                if (font == value)
                    return;

                font = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets an object that contains text format information.
        /// </summary>
        /// <remarks>
        /// This property is valid if the ImageList property is not set.
        /// The default value is new StringFormat().
        /// </remarks>
        public StringFormat TextFormat
        {
            get { return text_format; }
            set
            {
                // Draw uses text_format without a null check, so null is refused here.
                if (value == null)
                    throw new ArgumentNullException("TextFormat");

                if (text_format == value)
                    return;

                text_format = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the amount of space by which the contents of the button
        /// must be padded from each edge of its bounds.
        /// </summary>
        /// <remarks>
        /// The default value is 0.
        /// </remarks>
        public float Padding
        {
            get { return padding; }
            set
            {
                if (padding == value)
                    return;

                padding = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the background that is displayed for a generic
        /// button.
        /// </summary>
        /// <remarks>
        /// This property is ignored if the ImageList property is set.
        /// The default value is
        /// new LinearGradientBrush(Point.Empty, new Point(0, 100), 
        /// new GradientStops(
        /// 0, Color.FromArgb(244, 251, 253),
        /// 0.4, Color.FromArgb(227, 247, 255),
        /// 0.6, Color.FromArgb(211, 234, 255),
        /// 1, Color.FromArgb(237, 246, 255)));
        /// </remarks>
        public Brush Brush
        {
            get { return brush; }
            set
            {
                if (brush == value)
                    return;

                brush = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the background that is displayed for a generic
        /// button when the mouse is over it.
        /// </summary>
        /// <remarks>
        /// This property is ignored if the ImageList property is set.
        /// The default value is
        /// new LinearGradientBrush(Point.Empty, new Point(0, 100), 
        /// new GradientStops(
        /// 0, Color.FromArgb(244, 251, 253),
        /// 0.4, Color.FromArgb(229, 249, 255),
        /// 0.6, Color.FromArgb(213, 236, 255),
        /// 1, Color.FromArgb(237, 246, 255)));
        /// </remarks>
        public Brush BrushHovered
        {
            get { return brushHovered; }
            set
            {
                if (brushHovered == value)
                    return;

                brushHovered = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the background that is displayed for a generic
        /// button when the mouse is pressed over it.
        /// </summary>
        /// <remarks>
        /// This property is ignored if the ImageList property is set.
        /// The default value is
        /// new LinearGradientBrush(Point.Empty, new Point(0, 100), 
        /// new GradientStops(
        /// 0, Color.FromArgb(211, 229, 253),
        /// 0.4, Color.FromArgb(198, 240, 253),
        /// 0.6, Color.FromArgb(174, 227, 255),
        /// 1, Color.FromArgb(211, 238, 255)));
        /// </remarks>
        public Brush BrushPressed
        {
            get { return brushPressed; }
            set
            {
                if (brushPressed == value)
                    return;

                brushPressed = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the outline that is drawn for a generic button.
        /// </summary>
        /// <remarks>
        /// This property is ignored if the ImageList property is set.
        /// The default value is
        /// new Pen(Color.FromArgb(3, 59, 105), 0);
        /// </remarks>
        public Pen Pen
        {
            get { return pen; }
            set
            {
                if (this.pen == value)
                    return;

                this.pen = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the outline that is drawn for a generic button
        /// when the mouse is hovered over it.
        /// </summary>
        /// <remarks>
        /// This property is ignored if the ImageList property is set.
        /// The default value is
        /// new Pen(Color.FromArgb(28, 84, 130), 0);
        /// </remarks>
        public Pen PenHovered
        {
            get { return penHovered; }
            set
            {
                if (this.penHovered == value)
                    return;

                this.penHovered = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the outline that is drawn for a generic button
        /// when the mouse is pressed over it.
        /// </summary>
        /// <remarks>
        /// This property is ignored if the ImageList property is set.
        /// The default value is
        /// new Pen(Color.FromArgb(39, 141, 25), 0);
        /// </remarks>
        public Pen PenPressed
        {
            get { return penPressed; }
            set
            {
                if (this.penPressed == value)
                    return;

                this.penPressed = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a list of images that depict the Normal, Pressed, Disabled and Hovered states of the button.
        /// </summary>
        /// <remarks>
        /// The images must have equal width and equal height, and must be 
        /// all of the same format.
        /// The default value is <see langword="null"/>.
        /// </remarks>
        public List<Image> ImageList
        {
            get { return image_list; }
            set
            {
                if (image_list == value)
                    return;

                image_list = value;
                Invalidate();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// True if the user has just pressed a mouse, but has not yet released it.
        /// </summary>
        bool has_mouse;

        /// <summary>
        /// Current state of the button.
        /// </summary>
        ButtonState state;

        /// <summary>
        /// Bounds of the button (relative to Bounds of the node).
        /// </summary>
        RectangleF bounds;

        /// <summary>
        /// Image that will be displayed on the button.
        /// </summary>
        Image image;

        /// <summary>
        /// Alignment of the image within the button.
        /// </summary>
        ImageAlign image_align;

        /// <summary>
        /// The caption of the button.
        /// </summary>
        string text;

        /// <summary>
        /// The color for rendering the text on the button.
        /// </summary>
        Color text_color;

        /// <summary>
        /// The font, used to render the Text property.
        /// </summary>
        Font font;

        /// <summary>
        /// Text formatting.
        /// </summary>
        StringFormat text_format;

        /// <summary>
        /// Amount of padding between button bounds and image or text.
        /// </summary>
        float padding;

        /// <summary>
        /// Brush fill for the button.
        /// by default it is a linear gradient going from top to bottom.
        /// </summary>
        Brush brush;

        /// <summary>
        /// Fill shown when mouse is hovered over the button.
        /// </summary>
        Brush brushHovered;

        /// <summary>
        /// Fill shown on button when mouse button is pressed.
        /// </summary>
        Brush brushPressed;

        /// <summary>
        /// Outline pen for button.
        /// </summary>
        Pen pen;

        /// <summary>
        /// Outline pen shown when mouse is hovered over the button.
        /// </summary>
        Pen penHovered;

        /// <summary>
        /// Outline pen shown when mouse is pressed the button.
        /// </summary>
        Pen penPressed;

        /// <summary>
        /// List of custom images: normal, pressed, grayed and hovered.
        /// </summary>
        List<Image> image_list;

        #endregion
    }
    
    /// <summary>
    /// Provides arguments for the <see cref="Manipulator"/> drawing events.
    /// </summary>
    public class DrawManipulatorEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrawManipulatorEventArgs"/> class.
        /// </summary>
        public DrawManipulatorEventArgs(IGraphics graphics, Manipulator manipulator, RectangleF bounds)
        {
            this.graphics = graphics;
            this.manipulator = manipulator;
            this.bounds = bounds;
        }

        /// <summary>
        /// Gets the graphics interface, used to draw the item.
        /// </summary>
        public IGraphics Graphics
        {
            get { return graphics; }
        }

        /// <summary>
        /// Gets the manipulator that needs to be drawn.
        /// </summary>
        public Manipulator Manipulator
        {
            get { return manipulator; }
        }

        /// <summary>
        /// Gets the manipulator bounds.
        /// </summary>
        public RectangleF Bounds
        {
            get { return bounds; }
        }

        IGraphics graphics;
        Manipulator manipulator;
        RectangleF bounds;
    }

    /// <summary>
    /// Provides arguments for the <see cref="Button"/>.CustomDraw event.
    /// </summary>
    /// <remarks>
    /// Whenever a button is rendered, the 
    /// <see cref="Button.CustomDraw">Button.CustomDraw</see> event occurs.
    /// </remarks>
    public class DrawButtonEventArgs : DrawManipulatorEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrawButtonEventArgs"/> class.
        /// </summary>
        public DrawButtonEventArgs(IGraphics graphics, Manipulator manipulator, RectangleF bounds, ButtonState state)
            : base(graphics, manipulator, bounds)
        {
            this.state = state;
        }

        /// <summary>
        /// Gets the state of the button that is being drawn.
        /// </summary>
        public ButtonState State
        {
            get { return state; }
        }

        ButtonState state;
    }
}
