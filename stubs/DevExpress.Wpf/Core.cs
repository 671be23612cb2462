// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXTabControl : TabControl { }

    public class DXTabItem : TabItem { }

    public interface IDropTarget { }

    public class DocumentInfo { }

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
    }

    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; }
    }
}

namespace DevExpress.Xpf.Core.Native { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Utils { internal static class NamespaceAnchor { } }
