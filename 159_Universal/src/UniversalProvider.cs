/*
 * Supplies the scheduling library's platform provider, which extends UniversalPlatformProvider
 * with a factory for menu buttons. Each MenuButton is a Forms Image whose Image property reads and
 * writes its Source. It also holds the image size, button size, pen and brush it was created with.
 * RaiseClicked calls the overridable OnClicked, which fires the Clicked event carrying
 * MenuButtonEventArgs.
 */
using System;
using Windows.Graphics.Display;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Xamarin.Forms;
using IxvoTran.Drawing;
using IxvoTran.Common.Universal;
using ImageSource = Xamarin.Forms.ImageSource;


/// <summary>
/// Platform.Init registers this type as the ICalendarPlatformProvider.
/// </summary>
internal class PlatformProvider : UniversalPlatformProvider, IxvoTran.Scheduling.ICalendarPlatformProvider
{
  public IxvoTran.Scheduling.IMenuButton CreateMenuButton(
    ImageSource image,
    Size imageSize,
    Size buttonSize,
    IxvoTran.Drawing.Pen stroke,
    IxvoTran.Drawing.Brush fillBrush)
  {
    return new MenuButton(image, imageSize, buttonSize, stroke, fillBrush);
  }
}


internal class MenuButton : Image, IxvoTran.Scheduling.IMenuButton
{
  IxvoTran.Drawing.Pen stroke;
  IxvoTran.Drawing.Brush fillBrush;

  public MenuButton(ImageSource image, Size imageSize, Size buttonSize, IxvoTran.Drawing.Pen stroke, IxvoTran.Drawing.Brush fillBrush)
  {
    Image = image;
    ImageSize = imageSize;
    ButtonSize = buttonSize;
    Stroke = stroke;
    FillBrush = fillBrush;
  }

  Size imageSize;
  public Size ImageSize
  {
    get { return imageSize; }
    set { imageSize = value; }
  }

  /// <summary>
  /// Hides the inherited member; reads and writes go straight to Source.
  /// </summary>
  public new ImageSource Image
  {
    get { return Source; }
    set { Source = value; }
  }

  Size buttonSize;
  public Size ButtonSize
  {
    get { return buttonSize; }
    set { buttonSize = value; }
  }
  
  public IxvoTran.Drawing.Pen Stroke
  {
    get { return stroke; }
    set { stroke = value; }
  }

  public IxvoTran.Drawing.Brush FillBrush
  {
    get { return fillBrush; }
    set { fillBrush = value; }
  }

  /// <summary>
  /// Read-only view of the base Bounds.
  /// </summary>
  public new Rectangle Bounds
  {
    get { return base.Bounds; }
  }

  public void RaiseClicked(IxvoTran.Scheduling.MenuButtonEventArgs e)
  {
    OnClicked(e);
  }

  /// <summary>
  /// Nothing happens when no handler is attached.
  /// </summary>
  public virtual void OnClicked(IxvoTran.Scheduling.MenuButtonEventArgs e)
  {
    Clicked?.Invoke(this, e);
  }

  /// <summary>
  /// Hides the base Clicked; handlers added through an Image-typed reference attach to the base
  /// event and are not raised here.
  /// </summary>
  public new event EventHandler<IxvoTran.Scheduling.MenuButtonEventArgs> Clicked;
}
