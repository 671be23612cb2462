using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using IxvoTran.Drawing;
using Xamarin.Forms;
using Brush = IxvoTran.Drawing.Brush;

namespace IxvoTran.Common.Universal
{
  /// <summary>
  ///  Provides information about the Universal platform.
  /// </summary>
  public class UniversalPlatformProvider : IPlatformProvider
  {
    /// <summary>
    ///  Specifies a Universal platform.
    /// </summary>
    public PlatformType PlatformType
    {
      get { return PlatformType.UWP; }
    }

    /// <summary>
    /// Do nothing as the notifications are already registered
    /// by the application.
    /// </summary>
    public void AddKeyboardNotifications(Element e)
    {
    }

    /// <summary>
    /// The Universal renderer will manage the text rendering.
    /// </summary>
    public string GetRenderedText(string text, Font font, Brush brush,
      Rectangle rect, StringFormat format)
    {
      return text;
    }

    /// <summary>
    /// Returns a constructor based on reflection.
    /// </summary>
    public ConstructorInfo GetConstructor(Type type, Type[] parameters)
    {
      return type.GetConstructor(parameters);
    }

    /// <summary>
    /// Returns a property based on reflection.
    /// </summary>
    public PropertyInfo GetProperty(Type type, string name)
    {
      return type.GetProperty(name);
    }

    /// <summary>
    /// Gets the size of the specified image.
    /// </summary>
    public Size GetImageSize(ImageSource source)
    {
      return GraphicsFactory.CreateGraphics().GetImageSize(source);
    }

    /// <summary>
    /// Returns the size of the image.
    /// </summary>
    public Size GetImageSize(string fileName, bool isEmbedded)
    {
      if (!isEmbedded)
      {
        var graphics = GraphicsFactory.CreateGraphics();
        ImageSource source;

        // The cache is keyed by file name only, so a later call from another assembly with the
        // same name gets the first cached source.
        if (cachedImages.ContainsKey(fileName))
        {
          source = cachedImages[fileName];
        }
        else
        {
          // Frame 2 skips this method and its direct caller, so resources are looked up in the
          // assembly of the caller's caller.
          var callingAssembly = new StackFrame(2).GetMethod().DeclaringType.GetTypeInfo().Assembly;
          source = ImageSource.FromResource(fileName, callingAssembly);
          cachedImages.Add(fileName, source);
        }

        return graphics.GetImageSize(source);
      }
      else
      {
        var fileNameWithoutExtension = fileName;
        var numericPart = "";

        // All digits in the name are joined, wherever they appear: "icon24x24" gives "2424", so
        // the size is 2424 by 2424.
        foreach (char symbol in fileNameWithoutExtension)
        {
          if (Char.IsDigit(symbol))
            numericPart += symbol;
        }

        // A name with no digits gives an empty size.
        if (String.IsNullOrEmpty(numericPart))
          return new Size(0, 0);

        int dpi;
        // TryParse fails when the digits exceed int.MaxValue, and that also gives an empty size.
        if (!int.TryParse(numericPart, out dpi))
          return new Size(0, 0);

        return new Size(dpi, dpi);
      }
    }

    static Dictionary<string, ImageSource> cachedImages = new Dictionary<string, ImageSource>();

    /// <summary>
    ///  Returns an IDisplayService instance for the Universal platform.
    /// </summary>
    public IDisplayService GetDisplayService()
    {
      return new UniversalDisplayService();
    }
  }
}
