using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using IxvoTran.Common.WinForms;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WinForms
{
    /// <summary>
    /// Displays image buttons representing selected shapes defined via the Shape class.
    /// </summary>
    /// <remarks>
    /// The contents of the control are generated from the shapes defined in the Shape class.
    /// If more shapes are created after ShapeToolBar instance has been already initialized
    /// call RecreateImages to display the newly created shapes.
    /// </remarks>
    [ToolboxBitmap(typeof(ShapeToolBar), "ShapeToolBar")]
    [Description("Displays image buttons representing selected shapes defined via the Shape class.")]
    public class ShapeToolBar : ToolStrip
    {
        private static readonly SizeF defaultSize = new SizeF(20, 20);
        private EventHandler<DrawNodeEventArgs>? drawNode;
        private EventHandler<ShapeEventArgs>? shapeClicked;

        private string[]? shapes;
        private Color shapeFillColor;
        private ImageList imageList;
        private bool showText;
        private bool showImages;
        private bool allowDrag;
        private SizeF defaultNodeSize;
        private Size buttonImageSize;
        private readonly RenderOptions renderOptions;
        private Rectangle dragRect = Rectangle.Empty;

        public ShapeToolBar()
        {
            renderOptions = new RenderOptions();
            shapeFillColor = Color.FromArgb(150, 180, 210);

            imageList = new ImageList();
            showImages = true;
            showText = false;

            allowDrag = false;
            defaultNodeSize = new SizeF(20f, 20f);
            buttonImageSize = new Size(16, 16);

            ItemClicked += ShapeToolBox_ItemClicked;

            shapes = null;

            // Subscribe to global events
            Shape.ShapeAdded += ShapeToolBox_ShapeAdded;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Shape.ShapeAdded -= ShapeToolBox_ShapeAdded;
                imageList.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The drag threshold is a system drag-size box centred on the press point; a drag
                // starts only once the pointer leaves it, so small jitters during a click stay
                // clicks.
                dragRect = new Rectangle(e.X - SystemInformation.DragSize.Width / 2,
                    e.Y - SystemInformation.DragSize.Height / 2,
                    SystemInformation.DragSize.Width,
                    SystemInformation.DragSize.Height);
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            dragRect = Rectangle.Empty;

            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            string? buttonId = "";

            string defaultValue = "";

            foreach (ToolStripButton button in Items)
            {
                // Hit-testing uses strict inequalities, so a pointer exactly on a button's edge
                // matches no button and leaves the id empty, which blocks a drag.
                Rectangle layout = button.Bounds;
                if (e.X > layout.Left && e.X < layout.Right && e.Y > layout.Top && e.Y < layout.Bottom)
                {
                    // A button without a Tag yields a null id, which differs from the empty
                    // default and so still passes the drag check below.
                    buttonId = button.Tag?.ToString();
                    break;
                }
            }

            // Check if AllowDrag is set to true and if a shapeToolBar button was pressed
            if (allowDrag && buttonId != defaultValue
                          && dragRect != Rectangle.Empty && !dragRect.Contains(e.X, e.Y))
            {
                // Start drag-and-drop
                DraggedShape data = new DraggedShape(buttonId, DefaultNodeSize);

                // DoDragDrop blocks until the drop completes or is cancelled; the rectangle is
                // cleared afterwards so one press cannot start a second drag.
                DoDragDrop(data, DragDropEffects.Copy);

                // Reset drag detection
                dragRect = Rectangle.Empty;
            }

            base.OnMouseMove(e);
        }

        private void ShapeToolBox_ShapeAdded(object? sender, EventArgs e)
        {
            RecreateImages();
        }

        private void ShapeToolBox_ItemClicked(object? sender, ToolStripItemClickedEventArgs e)
        {
            // Layout is suspended while check states change so the strip relayouts once rather
            // than per button, leaving exactly the clicked button checked.
            SuspendLayout();

            foreach (ToolStripButton button in Items)
            {
                if (button == e.ClickedItem)
                    button.Checked = true;
                else if (button.Checked)
                    button.Checked = false;
            }

            ResumeLayout();

            if (shapeClicked != null)
                shapeClicked(this, new ShapeEventArgs(Shape.FromId(e.ClickedItem.Tag?.ToString())));
        }

        private void InitializeButtons()
        {
            Items.Clear();

            int index = 0;
            // A null or empty Shapes list means every registered shape except arrowheads;
            // otherwise the listed ids are used in order.
            if (shapes == null || shapes.Length == 0)
            {
                foreach (Shape shape in Shape.Shapes)
                {
                    // skip arrowheads because they only make sense with polyline
                    if (!shape.IsArrowhead)
                        AddButton(shape, index++);
                }
            }
            else
            {
                // An id that Shape.FromId cannot resolve is skipped and the index does not
                // advance, staying aligned with the image list, where RenderShape also
                // skips it.
                foreach (string s in shapes)
                {
                    Shape? shape = Shape.FromId(s);
                    if (shape != null)
                        AddButton(shape, index++);
                }
            }
        }

        private void AddButton(Shape? shape, int index)
        {
            if (shape == null)
                return;

            // Text is set only when ShowText is on; the tooltip always carries the display name so
            // buttons stay identifiable without labels.
            ToolStripButton shapeButton = new ToolStripButton(showText ? shape.DisplayName : "");

            shapeButton.Tag = shape.Id;
            // ImageIndex refers to the list attached through UpdateImages; with ShowImages off no
            // list is attached and the index shows nothing.
            shapeButton.ImageIndex = index;
            shapeButton.ToolTipText = shape.DisplayName;

            Items.Add(shapeButton);
        }

        /// <summary>
        /// Renders the specified shape instance into an image.
        /// </summary>
        /// <param name="shape">The shape which will be drawn in an image.</param>
        /// <param name="brush">A brush used for clearing the background before drawing.</param>
        /// <param name="diagram">Operate context needed to draw the shape.</param>
        private void RenderShape(Shape? shape, Brush brush, Diagram diagram)
        {
            if (shape == null)
                return;

            // Instantiate a temporary shape node
            ShapeNode tempNode = new ShapeNode((Diagram)diagram);
            // The node is added to the scratch diagram so it draws with that diagram's pixel unit
            // and its DrawNode handlers; that diagram is disposed after all shapes render.
            diagram.Nodes.Add(tempNode);

            // Copy default style properties for proper rendering
            tempNode.Bounds = new RectangleF(1, 1, buttonImageSize.Width - 4, buttonImageSize.Height - 4);
            tempNode.Shape = shape;
            tempNode.Pen = tempNode.EffectivePen.Clone() as IxvoTran.Drawing.Pen;
            tempNode.Pen.Width = 0;
            tempNode.ShadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(40, Color.Black));
            tempNode.ShadowOffsetX = tempNode.ShadowOffsetY = 1;
            tempNode.Brush = new IxvoTran.Drawing.SolidBrush(shapeFillColor);
            // Additional custom drawing lets DrawNode subscribers paint over the standard shape
            // instead of replacing it.
            tempNode.CustomDraw = CustomDraw.Additional;

            // Render the shape to a bitmap
            Bitmap image = new Bitmap(buttonImageSize.Width, buttonImageSize.Height);
            Graphics graphics = Graphics.FromImage(image);
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Clear the background (ignoring transparency doesn't work in design mode)
            graphics.FillRectangle(brush, -1, -1, buttonImageSize.Width + 1, buttonImageSize.Height + 1);

            IxvoTran.Drawing.IGraphics g = new IxvoTran.Drawing.GdiGraphics(graphics);
            tempNode.DrawShadow(g, renderOptions);
            tempNode.Draw(g, renderOptions);

            // Append the image to the list
            imageList.Images.Add(image);

            graphics.Dispose();
        }

        private void InitializeImages()
        {
            // A fresh list replaces the old one each time, so images from an earlier shape set or
            // size never mix with the new ones.
            imageList.Dispose();
            imageList = new ImageList();
            imageList.ImageSize = buttonImageSize;
            // The control colour used to clear the background is marked transparent, so the
            // cleared area shows through on the buttons.
            imageList.TransparentColor = SystemColors.Control;

            // don't store the diagram otherwise its Dispose will be called before the ShapeToolbar one
            Diagram diagram = new Diagram();
            diagram.MeasureUnit = MeasureUnit.Pixel;
            // Handlers are copied into this diagram at build time; handlers added to DrawNode
            // later take effect only after the images are rebuilt.
            diagram.DrawNode += drawNode;

            Brush brush = new SolidBrush(SystemColors.Control);

            if (shapes == null || shapes.Length == 0)
            {
                foreach (Shape shape in Shape.Shapes)
                {
                    // skip arrowheads because they only make sense with polylines
                    if (!shape.IsArrowhead)
                        RenderShape(shape, brush, diagram);
                }
            }
            else
            {
                foreach (string shapeId in shapes)
                    RenderShape(Shape.FromId(shapeId), brush, diagram);
            }

            brush.Dispose();
            diagram.Dispose();
        }

        private void UpdateTextProperty()
        {
            SuspendLayout();

            foreach (ToolStripButton button in Items)
                button.Text = showText ? Shape.FromId(button.Tag?.ToString()).DisplayName : "";

            ResumeLayout();
        }

        private void UpdateImages()
        {
            base.ImageList = showImages ? imageList : null;
        }

        private void RegenerateImages()
        {
            // Images must exist before buttons are created, and the list is attached first, so new
            // buttons resolve their ImageIndex against current images.
            InitializeImages();
            UpdateImages();
            InitializeButtons();
        }

        /// <summary>
        /// Creates the shape images.
        /// </summary>
        public void RecreateImages()
        {
            RegenerateImages();
        }

        #region Properties

        /// <summary>
        /// This property is here just to hide the same one from the ToolStrip class.
        /// </summary>
        /// <remarks>ShapeToolBox should not allow assignment of new ImageList, i.e. Buttons collection</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public ToolStripItemCollection Buttons
        {
            get
            {
                // An empty collection is returned, because ShapeToolBox forbids explicit addition of items to the toolbar
                return new ToolStripItemCollection(this, new ToolStripItem[0]);
            }
        }

        /// <summary>
        /// This property is here just to hide the same one from the ToolStrip class.
        /// </summary>
        /// <remarks>ShapeToolBox should not allow assignment of new ImageList, i.e. Buttons collection</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new ImageList? ImageList
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets or sets whether text labels will be visible on the buttons.
        /// </summary>
        [Category("Appearance"),
         DefaultValue(false)]
        public bool ShowText
        {
            get
            {
                return showText;
            }
            set
            {
                if (showText == value)
                    return;

                showText = value;
                UpdateTextProperty();
            }
        }

        /// <summary>
        /// Gets or sets whether pictures will be visible on the buttons.
        /// </summary>
        [Category("Appearance"),
         DefaultValue(true)]
        public bool ShowImages
        {
            get
            {
                return showImages;
            }
            set
            {
                if (showImages == value)
                    return;

                showImages = value;
                UpdateImages();
            }
        }

        /// <summary>
        /// This property is here just to hide the same one from the ToolStrip class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new bool AllowDrop
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Specifies what node shapes should be displayed in the toolbar.
        /// </summary>
        [Description("Specifies what node shapes should be displayed in the toolbar.")]
        [Editor("StringArrayEditor", "UITypeEditor")]
        [TypeConverter("ArrayConverter")]
        public string[]? Shapes
        {
            get
            {
                return shapes;
            }
            set
            {
                shapes = value;

                RegenerateImages();
            }
        }

        /// <summary>
        /// Specifies whether users are allowed to drag items from this control into the target Diagram.
        /// </summary>
        [Category("Behavior"),
         DefaultValue(false)]
        public bool AllowDrag
        {
            get
            {
                return allowDrag;
            }
            set
            {
                allowDrag = value;
            }
        }

        /// <summary>
        /// Specifies the size of the shape that is created by dragging toolbar items
        /// </summary>
        [Category("Misc"),
         Description("Specifies the size of the shape that is created by dragging toolbar items")]
        public SizeF DefaultNodeSize
        {
            get
            {
                return defaultNodeSize;
            }
            set
            {
                defaultNodeSize = value;
            }
        }

        private bool ShouldSerializeDefaultNodeSize()
        {
            // Serialized only when it differs from the 20x20 default; ResetDefaultNodeSize
            // restores that value.
            return !defaultSize.Equals(defaultNodeSize);
        }

        private void ResetDefaultNodeSize()
        {
            DefaultNodeSize = defaultSize;
        }


        /// <summary>
        /// Gets and sets the size of the images displayed to represent the shapes
        /// </summary>
        [Category("Appearance"),
        DefaultValue(typeof(Size), "16, 16")]
        public Size ButtonImageSize
        {
            get
            {
                return buttonImageSize;
            }
            set
            {
                if (buttonImageSize.Equals(value))
                    return;

                buttonImageSize = value;

                // A size change rebuilds and reattaches the images but keeps the existing buttons,
                // whose indices still match because the shape set is unchanged.
                InitializeImages();
                UpdateImages();
            }
        }

        /// <summary>
        /// Gets or sets the color used to fill the shape images.
        /// </summary>
        [Category("Behavior"),
         DefaultValue(typeof(Color), "150, 180, 210")]
        public Color ShapeFillColor
        {
            get
            {
                return shapeFillColor;
            }
            set
            {
                shapeFillColor = value;

                InitializeImages();
                UpdateImages();
            }
        }

        /// <summary>
        /// Gets a handle to the currently selected shape.
        /// </summary>
        public Shape? SelectedShape
        {
            get
            {
                // Search for the pressed button
                foreach (ToolStripButton button in Items)
                {
                    // The first checked button wins; with nothing checked, as before any click,
                    // the result is null.
                    if (!button.Checked)
                        continue;

                    return Shape.FromId(button.Tag?.ToString());
                }

                // Not found
                return null;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs before a shape is drawn, enabling the application to draw the shape image.
        /// </summary>
        public event EventHandler<DrawNodeEventArgs>? DrawNode
        {
            add
            {
                drawNode += value;
            }
            remove
            {
                drawNode -= value;
            }
        }

        /// <summary>
        /// Occurs when the user clicks on a shape image.
        /// </summary>
        public event EventHandler<ShapeEventArgs>? ShapeClicked
        {
            add
            {
                shapeClicked += value;
            }
            remove
            {
                shapeClicked -= value;
            }
        }

        #endregion
    }
}
