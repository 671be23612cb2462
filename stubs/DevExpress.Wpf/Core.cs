// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXTabControl : TabControl
    {
        public object SelectedItemContent => SelectedContent;
    }

    public class DXTabItem : TabItem
    {
        public static readonly DependencyProperty SelectedBackgroundTemplateProperty = DependencyProperty.Register(nameof(SelectedBackgroundTemplate), typeof(DataTemplate), typeof(DXTabItem));
        public static readonly DependencyProperty NormalBackgroundTemplateProperty = DependencyProperty.Register(nameof(NormalBackgroundTemplate), typeof(DataTemplate), typeof(DXTabItem));
        public DataTemplate SelectedBackgroundTemplate { get => (DataTemplate)GetValue(SelectedBackgroundTemplateProperty); set => SetValue(SelectedBackgroundTemplateProperty, value); }
        public DataTemplate NormalBackgroundTemplate { get => (DataTemplate)GetValue(NormalBackgroundTemplateProperty); set => SetValue(NormalBackgroundTemplateProperty, value); }

        static DXTabItem()
        {
            // The header in a bordered presenter named "container".
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.PaddingProperty, new Thickness(6, 2, 6, 2));
            var header = new FrameworkElementFactory(typeof(HeaderContainerPresenter), "container");
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            border.AppendChild(header);
            TemplateProperty.OverrideMetadata(typeof(DXTabItem), new FrameworkPropertyMetadata(new ControlTemplate(typeof(DXTabItem)) { VisualTree = border }));
        }
    }

    /// <summary>
    /// Presents a tab's header in the tab item's template.
    /// </summary>
    public class HeaderContainerPresenter : ContentPresenter { }

    public interface IDropTarget { }

    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }

    public class HeaderItemControl : ContentControl { }

    /// <summary>
    /// A named look of the controls.
    /// </summary>
    public class Theme
    {
        public string Name { get; }

        public Theme(string name) => Name = name;

        public static readonly Theme Office2019White = new Theme("Office2019White");

        /// <summary>
        /// Makes the themes of the predefined palettes available (palette name + theme name).
        /// </summary>
        public static void RegisterPredefinedPaletteThemes() { }
    }

    public class ThemePalette
    {
        public string Name { get; }

        public ThemePalette(string name) => Name = name;
    }

    public static class PredefinedThemePalettes
    {
        public static readonly ThemePalette SpruceLeaves = new ThemePalette("SpruceLeaves");
        public static readonly ThemePalette RedWine = new ThemePalette("RedWine");
        public static readonly ThemePalette Brickwork = new ThemePalette("Brickwork");
        public static readonly ThemePalette CobaltBlue = new ThemePalette("CobaltBlue");
    }

    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; }
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        /// <summary>
        /// The first element of that name in the element's visual tree (the element included).
        /// </summary>
        public static FrameworkElement FindElementByName(FrameworkElement root, string name)
        {
            if (root == null || root.Name == name) return root;
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(root); i++)
            {
                var found = FindElementByName(System.Windows.Media.VisualTreeHelper.GetChild(root, i) as FrameworkElement, name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
namespace DevExpress.Xpf.Utils { internal static class NamespaceAnchor { } }
