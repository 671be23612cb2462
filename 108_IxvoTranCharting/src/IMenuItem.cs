using System;
using Xamarin.Forms;
using IxvoTran.Common;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Represents an item of a chart menu.
    /// </summary>
    public interface IMenuItem
    {
        /// <summary>
        /// Raises the Clicked event.
        /// </summary>
        /// <param name="e">The event data.</param>
        void RaiseClicked(MenuItemEventArgs e);

        /// <summary>
        /// Gets or sets the size of the item image.
        /// </summary>
        Size ImageSize { get; set; }

        /// <summary>
        /// Gets or sets the item image.
        /// </summary>
        Xamarin.Forms.ImageSource Image { get; set; }

        /// <summary>
        /// Gets or sets the size of the item.
        /// </summary>
        Size ItemSize { get; set; }

        /// <summary>
        /// Gets or sets the pen used to draw the item outline.
        /// </summary>
        Pen StrokeColor { get; set; }

        /// <summary>
        /// Gets or sets the brush used to fill the item.
        /// </summary>
        Brush FillBrush { get; set; }

        /// <summary>
        /// Raised when the item is clicked.
        /// </summary>
        event EventHandler<MenuItemEventArgs> Clicked;

        /// <summary>
        /// Gets the bounds of the item.
        /// </summary>
        Rectangle Bounds { get; }
    }
}
