using System;
using IxvoTran.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Defines the UI of a single menu item
	/// </summary>
	public interface IMenuItem
	{
		/// <summary>
		/// Raises the Clicked event.
		/// </summary>
		/// <param name="e">Represents the properties of a menu item that has been clicked</param>
		void RaiseClicked(MenuItemEventArgs e);

		/// <summary>
		/// Specifies the size of the menu item's image.
		/// </summary>
		Size ImageSize { get; set; }
		/// <summary>
		/// Specifies the image of the menu item.
		/// </summary>
		ImageSource Image { get; set; }
		/// <summary>
		/// Specifies the size of the menu item.
		/// </summary>
		Size ItemSize { get; set; }
		/// <summary>
		/// Specifies the stroke theme of the menu item.
		/// </summary>
		Pen StrokeColor { get; set; }
		/// <summary>
		/// Specifies the fill theme of the menu item.
		/// </summary>
		Brush FillBrush { get; set; }

		/// <summary>
		/// Has only a getter, so the implementation decides the menu item's bounds and callers
		/// cannot set them.
		/// </summary>
		Rectangle Bounds { get; }

		/// <summary>
		/// Occurs when the menu item has been clicked.
		/// </summary>
		event EventHandler<MenuItemEventArgs> Clicked;
	}
}
