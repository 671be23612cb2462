using System.ComponentModel;
using System.ComponentModel.Design;

using System.Windows.Forms;
using System.Drawing;

namespace IxvoTran.Reporting.Design
{
    /// <summary>
    /// Represents the Designer object of the <see cref="ControlWrapper"/> class.
    /// </summary>
    internal class ControlWrapperDesigner : RectDesigner
    {
        /// <summary>
        /// Represents the inner border of report items.
        /// </summary>
        private static Pen pen;

        /// <summary>
        /// Initializes the <see cref="ControlWrapperDesigner"/> class.
        /// </summary>
        static ControlWrapperDesigner()
        {
            // A width of zero makes GDI+ draw a one-pixel line at any zoom level.
            pen = new Pen(Color.Red, 0.0f);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlWrapperDesigner"/> class.
        /// </summary>
        public ControlWrapperDesigner()
        {
        }

        /// <summary>
        /// Handles composition notifications.
        /// </summary>
        /// <param name="sender">The sender of the notification.</param>
        /// <param name="e">Notification arguments.</param>
        internal override void OnComponentChanged(
            object sender, ComponentChangedEventArgs e)
        {
            base.OnComponentChanged(sender, e);

            // The control is read through a property descriptor, so wrapped components that have
            // no Control property make this handler do nothing.
            PropertyDescriptor controlProp = GetProperty(Component, "Control");
            if (controlProp == null)
                return;

            Control control = controlProp.GetValue(Component) as Control;
            // The cached Image is cleared when the wrapped control changes or the wrapper is moved,
            // resized or changed as a whole, so it is rebuilt for the new state. e.Member is read
            // only when the wrapper itself is the changed component.
            if (control == e.Component || (Component == e.Component && 
                (e.Member == null ||
                e.Member.Name == "BoundingBox" ||
                e.Member.Name == "Location" ||
                e.Member.Name == "Size")))
            {
                (Component as ControlWrapper).Image = null;
            }
        }

        /// <summary>
        /// Draws the design representation of the item.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> object used for drawing.</param>
        /// <param name="context">A context structure.</param>
        public override void DrawDesign(Graphics graphics, DrawContext context)
        {
            base.DrawDesign(graphics, context);

            PropertyDescriptor borderProp = GetProperty(Component, "Border");
            Border border = null;
            if (borderProp != null)
                border = borderProp.GetValue(Component) as Border;

            PropertyDescriptor controlProp = GetProperty(Component, "Control");
            Control control = null;
            if (controlProp != null)
                control = controlProp.GetValue(Component) as Control;

            // draw inner border to help positioning items
            if (border == null || border.IsEmpty)
            {
                // The red outline shows only when there is no visible border and no control, so an
                // empty wrapper still has a visible outline on the design surface.
                if (control == null)
                {
                    RectangleF bbox = Utilities.AlignToDevice(BoundingBox, graphics);
                    graphics.DrawRectangle(pen, bbox.X, bbox.Y, bbox.Width, bbox.Height);
                }
            }

            DrawOrderingNumber(graphics);
        }
    }
}
