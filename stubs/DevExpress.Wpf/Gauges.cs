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
}
