// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Map
{
    /// <summary>
    /// A point on a map, by longitude and latitude.
    /// </summary>
    public class GeoPoint
    {
        public GeoPoint() { }
        public GeoPoint(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public GeoPoint Offset(double longitudeOffset, double latitudeOffset) => new GeoPoint(Latitude + latitudeOffset, Longitude + longitudeOffset);
    }

    public abstract class MapItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ToolTipPatternProperty = DependencyProperty.Register(nameof(ToolTipPattern), typeof(string), typeof(MapItem));
        public string ToolTipPattern { get => (string)GetValue(ToolTipPatternProperty); set => SetValue(ToolTipPatternProperty, value); }
        public object ItemId { get; set; }

        /// <summary>
        /// Gives the item its colour from the colorizer.
        /// </summary>
        protected virtual void ColorizeCore(MapColorizer colorizer) { }
    }

    public class MapItemAttribute
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class MapItemAttributeCollection : Collection<MapItemAttribute>
    {
        public MapItemAttribute this[string name] => this.FirstOrDefault(a => a.Name == name);
    }

    public class PieSegment : FrameworkContentElement
    {
        public object Argument { get; set; }
        public double Value { get; set; }
        public MapItemAttributeCollection Attributes { get; } = new MapItemAttributeCollection();
    }

    /// <summary>
    /// A pie drawn at a location: its segments' values make its total.
    /// </summary>
    public class MapPie : MapItem
    {
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(nameof(Size), typeof(double), typeof(MapPie));
        public double Size { get => (double)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }
        public GeoPoint Location { get; set; } = new GeoPoint();
        public ObservableCollection<PieSegment> Segments { get; } = new ObservableCollection<PieSegment>();
        public double TotalValue => Segments.Sum(s => s.Value);
    }

    public abstract class MapColorizer : Freezable
    {
        public Collection<Color> Colors { get; } = new Collection<Color>();
        protected override Freezable CreateInstanceCore() => (Freezable)System.Activator.CreateInstance(GetType());
    }

    public interface IColorizerItemKeyProvider { }

    public class IdItemKeyProvider : IColorizerItemKeyProvider { }

    public class KeyColorColorizer : MapColorizer
    {
        public IColorizerItemKeyProvider ItemKeyProvider { get; set; }
    }

    /// <summary>
    /// The map: its layers, drawn over each other.
    /// </summary>
    public class MapControl : System.Windows.Controls.Control
    {
        public ObservableCollection<LayerBase> Layers { get; } = new ObservableCollection<LayerBase>();
    }

    public abstract class LayerBase : FrameworkElement { }

    public abstract class MapDataAdapterBase : DependencyObject { }

    /// <summary>
    /// Items given one by one.
    /// </summary>
    public class MapItemStorage : MapDataAdapterBase
    {
        public ObservableCollection<MapItem> Items { get; } = new ObservableCollection<MapItem>();
    }

    /// <summary>
    /// A layer of vector items; the user's selection of them raises SelectionChanged.
    /// </summary>
    public class VectorLayer : LayerBase
    {
        public MapDataAdapterBase Data { get; set; }
        public MapColorizer Colorizer { get; set; }
        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();
        public event System.EventHandler SelectionChanged;

        public VectorLayer()
        {
            SelectedItems.CollectionChanged += (s, e) => SelectionChanged?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
