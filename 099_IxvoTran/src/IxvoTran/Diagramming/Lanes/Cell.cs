using System;
using System.ComponentModel;
using System.Xml.Linq;
using System.Runtime.CompilerServices;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// Represents a grid cell.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public partial class Cell : ICell, INotifyPropertyChanged
    {
        /// <summary>
        /// Never null: created here and the setter rejects null.
        /// </summary>
        private Style style;
        private double actualX;
        private double actualY;
        private double actualWidth;
        private double actualHeight;

        public Cell()
        {
            style = new Style();
        }

        internal void PersistTo(XElement node, XmlPersistContext ctx)
        {
            // Writes the cell as a child element holding its style.
            XElement thisNode = ctx.AddChildElement(CellNodeName, node);
            style.WriteXml(thisNode, ctx);
        }

        internal void FetchFrom(XElement node, XmlPersistContext ctx)
        {
            // Reads the first child with the cell element name; the style's reader gets null if
            // there is none.
            var thisNode = node.Element(CellNodeName);
            style.ReadXml(thisNode, ctx);
        }

        private void FirePropertyChanged(string propertyName)
        {
            FirePropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The handler is read twice, so a handler removed between the check and the call may still
        /// be invoked.
        /// </summary>
        private void FirePropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        /// <summary>
        /// Gets or sets the style of the cell.
        /// </summary>
        /// <value>An object that specifies the cell background, borders,
        /// and text appearance.</value>
        /// <exception cref="System.ArgumentNullException">Thrown when setting the
        /// property to <b>null</b>.</exception>
        public Style Style
        {
            get { return style; }
            set
            {
                // Null is rejected so Style can always be dereferenced without a check.
                if (value == null)
                    throw new ArgumentNullException("style");

                // Same instance is a no-op, so no change event fires; changes made inside the
                // style itself raise nothing here.
                if (style == value)
                    return;

                style = value;
                FirePropertyChanged("Style");
            }
        }

        /// <summary>
        /// Gets the X coordinate of the cell in grid space.
        /// </summary>
        /// <remarks>
        /// <note type="caution">
        /// This property is calculated during layout, so its value is
        /// only valid after the grid have been arranged.
        /// </note>
        /// </remarks>
        public double ActualX
        {
            get { return actualX; }
            set
            {
                // Exact equality check; a layout pass that writes the same value raises no event.
                if (actualX == value)
                    return;

                actualX = value;
                FirePropertyChanged("ActualX");
            }
        }

        /// <summary>
        /// Gets the Y coordinate of the cell in grid space.
        /// </summary>
        /// <remarks>
        /// <note type="caution">
        /// This property is calculated during layout, so its value is
        /// only valid after the grid have been arranged.
        /// </note>
        /// </remarks>
        public double ActualY
        {
            get { return actualY; }
            set
            {
                if (actualY == value)
                    return;

                actualY = value;
                FirePropertyChanged("ActualY");
            }
        }

        /// <summary>
        /// Gets the width of the cell.
        /// </summary>
        /// <remarks>
        /// <note type="caution">
        /// This property is calculated during layout, so its value is
        /// only valid after the grid have been arranged.
        /// </note>
        /// </remarks>
        public double ActualWidth
        {
            get { return actualWidth; }
            set
            {
                // Set by layout; meaningful only after the grid has been arranged.
                if (actualWidth == value)
                    return;

                actualWidth = value;
                FirePropertyChanged("ActualWidth");
            }
        }

        /// <summary>
        /// Gets the height of the cell.
        /// </summary>
        /// <remarks>
        /// <note type="caution">
        /// This property is calculated during layout, so its value is
        /// only valid after the grid have been arranged.
        /// </note>
        /// </remarks>
        public double ActualHeight
        {
            get { return actualHeight; }
            set
            {
                if (actualHeight == value)
                    return;

                actualHeight = value;
                FirePropertyChanged("ActualHeight");
            }
        }

        /// <summary>
        /// Notifies clients that a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
