// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.TreeMap
{
    /// <summary>
    /// A tree map of the items its data adapter makes.
    /// </summary>
    public class TreeMapControl : Control
    {
        public static readonly DependencyProperty DataAdapterProperty = DependencyProperty.Register(nameof(DataAdapter), typeof(TreeMapDataAdapterBase), typeof(TreeMapControl));
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(TreeMapControl));
        public static readonly DependencyProperty ToolTipPatternProperty = DependencyProperty.Register(nameof(ToolTipPattern), typeof(string), typeof(TreeMapControl));
        public static readonly DependencyProperty ToolTipGroupPatternProperty = DependencyProperty.Register(nameof(ToolTipGroupPattern), typeof(string), typeof(TreeMapControl));
        public TreeMapDataAdapterBase DataAdapter { get => (TreeMapDataAdapterBase)GetValue(DataAdapterProperty); set => SetValue(DataAdapterProperty, value); }
        public IList SelectedItems { get => (IList)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public string ToolTipPattern { get => (string)GetValue(ToolTipPatternProperty); set => SetValue(ToolTipPatternProperty, value); }
        public string ToolTipGroupPattern { get => (string)GetValue(ToolTipGroupPatternProperty); set => SetValue(ToolTipGroupPatternProperty, value); }
        public TreeMapColorizerBase Colorizer { get; set; }
    }

    public abstract class TreeMapDataAdapterBase : FrameworkContentElement { }

    /// <summary>
    /// Makes the items from the rows of a flat data source, grouped by the group members.
    /// </summary>
    public class TreeMapFlatDataAdapter : TreeMapDataAdapterBase
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(nameof(DataSource), typeof(object), typeof(TreeMapFlatDataAdapter));
        public static readonly DependencyProperty LabelDataMemberProperty = DependencyProperty.Register(nameof(LabelDataMember), typeof(string), typeof(TreeMapFlatDataAdapter));
        public static readonly DependencyProperty ValueDataMemberProperty = DependencyProperty.Register(nameof(ValueDataMember), typeof(string), typeof(TreeMapFlatDataAdapter));
        public object DataSource { get => GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public string LabelDataMember { get => (string)GetValue(LabelDataMemberProperty); set => SetValue(LabelDataMemberProperty, value); }
        public string ValueDataMember { get => (string)GetValue(ValueDataMemberProperty); set => SetValue(ValueDataMemberProperty, value); }
        public Collection<TreeMapGroupDefinition> Groups { get; } = new Collection<TreeMapGroupDefinition>();
    }

    public class TreeMapGroupDefinition
    {
        public string GroupDataMember { get; set; }
    }

    public class CustomPalette
    {
        public Collection<Color> Colors { get; } = new Collection<Color>();
    }

    public abstract class TreeMapColorizerBase { }

    /// <summary>
    /// Colours the items from a palette.
    /// </summary>
    public class TreeMapPaletteColorizer : TreeMapColorizerBase
    {
        public CustomPalette Palette { get; set; }
    }
}
