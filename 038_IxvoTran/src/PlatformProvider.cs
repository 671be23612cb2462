using System;
using System.Reflection;
using Xamarin.Forms;

namespace IxvoTran;

/// <summary>
/// Provides access to platform-specific members of the types defined in IxvoTran.Common.
/// </summary>
public static class PlatformProvider
{
    /// <summary>
    /// Searches the type's hierarchy for a property with the specified name.
    /// </summary>
    /// <param name="type">The type which members will be searched for with the specified name</param>
    /// <param name="name">The property child of this type to be obtained</param>
    /// <returns>PropertyInfo object containing the platform-specific implementation information, or null if no
    /// property with the given name is found.</returns>
    public static PropertyInfo GetProperty(Type type, string name)
    {
        // Every member resolves the platform implementation through DependencyService on each
        // call. The implementation must be registered for the running platform before any of these
        // methods are used.
        return DependencyService.Get<IPlatformProvider>().GetProperty(type, name);
    }

    /// <summary>
    /// Searches the type's hierarchy for a constructor with the specified parameter types.
    /// </summary>
    /// <param name="type">The type which members will be searched for with the specified name</param>
    /// <param name="parameters">The parameter types to be obtained</param>
    /// <returns>ConstructorInfo object containing the platform-specific implementation information, or null if no
    /// matching constructor is found.</returns>
    public static ConstructorInfo GetConstructor(Type type, Type[] parameters)
    {
        return DependencyService.Get<IPlatformProvider>().GetConstructor(type, parameters);
    }

    /// <summary>
    /// Evaluates the size of the given image.
    /// </summary>
    /// <param name="fileName">The resource imageSource to the image</param>
    /// <param name="isEmbedded">Determines if the image is an embedded resource</param>
    /// <returns>The size of the image</returns>
    [Obsolete("This method is deprecated. Use the GetImageSize(ImageSource) overload instead.")]
    public static Size GetImageSize(string fileName, bool isEmbedded)
    {
        return DependencyService.Get<IPlatformProvider>().GetImageSize(fileName, isEmbedded);
    }

    /// <summary>
    /// Evaluates the size of the given image.
    /// </summary>
    /// <param name="source">Image source</param>
    /// <returns>The size of the image</returns>
    public static Size GetImageSize(ImageSource source)
    {
        return DependencyService.Get<IPlatformProvider>().GetImageSize(source);
    }

    /// <summary>
    /// Hooks up the event key listeners to the provided Element
    /// </summary>
    /// <param name="e">The element to receive the notifications</param>
    public static void AddKeyboardNotifications(Element e)
    {
        DependencyService.Get<IPlatformProvider>().AddKeyboardNotifications(e);
    }

    /// <summary>
    /// Text measuring and rendering depend on the platform, so it is forwarded as is with the font,
    /// brush, rectangle and format.
    /// </summary>
    public static string GetRenderedText(string text, Font font, Drawing.Brush brush, Rectangle rect, Drawing.StringFormat format)
    {
        return DependencyService.Get<IPlatformProvider>().GetRenderedText(text, font, brush, rect, format);
    }

    /// <summary>
    /// Returns the current platform type.
    /// </summary>
    /// <value>A <see cref="PlatformType"/> value.</value>
    public static PlatformType PlatformType => DependencyService.Get<IPlatformProvider>().PlatformType;

    /// <summary>
    /// Returns an object that provides information about the current display.
    /// </summary>
    /// <returns>An <see cref="IDisplayService"/> instance.</returns>
    public static IDisplayService GetDisplayService()
    {
        return DependencyService.Get<IPlatformProvider>().GetDisplayService();
    }
}
