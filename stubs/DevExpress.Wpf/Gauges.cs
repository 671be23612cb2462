// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
namespace DevExpress.Xpf.Gauges
{
    /// <summary>
    /// The look of a circular gauge; each model below names one.
    /// </summary>
    public abstract class CircularGaugeModel : System.Windows.Freezable
    {
        protected override System.Windows.Freezable CreateInstanceCore() => (System.Windows.Freezable)System.Activator.CreateInstance(GetType());
    }

    public class CircularDefaultModel : CircularGaugeModel { }
    public class CircularCleanWhiteModel : CircularGaugeModel { }
    public class CircularCosmicModel : CircularGaugeModel { }
    public class CircularSmartModel : CircularGaugeModel { }
    public class CircularRedClockModel : CircularGaugeModel { }
    public class CircularProgressiveModel : CircularGaugeModel { }
    public class CircularEcoModel : CircularGaugeModel { }
    public class CircularFutureModel : CircularGaugeModel { }
    public class CircularClassicModel : CircularGaugeModel { }
    public class CircularIStyleModel : CircularGaugeModel { }
    public class CircularYellowSubmarineModel : CircularGaugeModel { }
    public class CircularMagicLightModel : CircularGaugeModel { }
    public class CircularFlatLightModel : CircularGaugeModel { }
    public class CircularFlatDarkModel : CircularGaugeModel { }

    /// <summary>
    /// A circular gauge: its model (look) and its arc scales.
    /// </summary>
    public class CircularGaugeControl : System.Windows.Controls.Control
    {
        public CircularGaugeModel Model { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<ArcScale> Scales { get; } = new System.Collections.ObjectModel.ObservableCollection<ArcScale>();
    }

    /// <summary>
    /// A scale from StartValue to EndValue drawn between two angles (degrees), with its needles.
    /// </summary>
    public class ArcScale : System.Windows.DependencyObject
    {
        public double StartValue { get; set; }
        public double EndValue { get; set; } = 100;
        public double StartAngle { get; set; } = -225;
        public double EndAngle { get; set; } = 45;
        public System.Collections.ObjectModel.ObservableCollection<ArcScaleNeedle> Needles { get; } = new System.Collections.ObjectModel.ObservableCollection<ArcScaleNeedle>();
    }

    public class ArcScaleNeedle : System.Windows.DependencyObject
    {
        public double Value { get; set; }
    }
}
