using System;
using Xamarin.Forms;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Represents a button that can be displayed by the calendar control.
  /// </summary>
  /// <remarks><para>The interface provides an API for menu button implementations outside the 
  /// calendar control.</para></remarks>
  public interface IMenuButton
  {
    event EventHandler<MenuButtonEventArgs> Clicked;

    /// <summary>
    /// Raises Clicked from outside the button, so the calendar can forward a click that it detected
    /// itself.
    /// </summary>
    void RaiseClicked(MenuButtonEventArgs e);

    Xamarin.Forms.ImageSource Image { get; set; }

    Xamarin.Forms.Size ImageSize { get; set; }

    Xamarin.Forms.Size ButtonSize { get; set; }

    IxvoTran.Drawing.Pen Stroke { get; set; }

    IxvoTran.Drawing.Brush FillBrush { get; set; }

    /// <summary>
    /// Bounds has no setter; the implementation computes it, so callers can read it but not place
    /// the button with it.
    /// </summary>
    Xamarin.Forms.Rectangle Bounds { get; }
  }
}
