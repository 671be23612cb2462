namespace GaugeGeometry {
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;

/// <summary>
/// Resolves a named style or template by checking the root visual first, then application
/// resources, then the bundled dictionary, so the first match wins.
/// </summary>
internal static class ResourceFinder
{
    public static object FindResource(string name)
    {
#if SILVERLIGHT
        FrameworkElement root = Application.Current.RootVisual as FrameworkElement;
#else
        FrameworkElement root = Application.Current.MainWindow;
#endif
        if (root != null)
        {
            object resource = root.FindResourceInElement(name);
            if (resource != null)
                return resource;
        }

        if (Application.Current.Resources.Contains(name))
            return Application.Current.Resources[name];

        Uri uri = new Uri(StringPool.ReadString(1977), UriKind.Relative);
        System.Windows.Resources.StreamResourceInfo sr = Application.GetResourceStream(uri);
        string xaml;
        using (StreamReader reader = new StreamReader(sr.Stream))
        {
            xaml = reader.ReadToEnd();
        }
        // The bundled dictionary is reloaded and parsed on every call that reaches this point.
#if SILVERLIGHT
        ResourceDictionary dict = (ResourceDictionary)XamlReader.Load(xaml);
#else
        ResourceDictionary dict = (ResourceDictionary)XamlReader.Parse(xaml);
#endif
        return dict[name];
    }

    internal static object FindResourceInElement(
        this FrameworkElement element, string key)
    {
        if (element != null)
        {
            if (element.Resources.Contains(key))
                return element.Resources[key];
        }

        // A null element skips the resource check and reaches FindName, whose exception is
        // swallowed, so lookup returns null.
        try
        {
            return element.FindName(key);
        }
        catch
        {
        }

        return null;
    }
}
}
