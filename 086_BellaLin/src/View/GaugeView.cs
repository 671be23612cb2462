using System;
using System.Data;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Gauges;
using ValmeZo;

namespace BellaLin.View
{
    /// <summary>
    /// The gauge panel: the first indicator of the first row on a circular gauge, whose scale
    /// runs from the panel's minimum to its maximum.
    /// </summary>
    public class GaugeView : PanelDataView
    {
        public static readonly DependencyProperty GaugeStyleTypeProperty = DependencyProperty.Register("GaugeStyleType", typeof(GaugeStyleTypes), typeof(GaugeView), new FrameworkPropertyMetadata((d, e) => ((GaugeView)d).Gauge.Model = VelocimetroFactory.CreateModelByStyleType((GaugeStyleTypes)e.NewValue)));

        public static readonly DependencyProperty AngulosVelocimetroProperty = DependencyProperty.Register("AngulosVelocimetro", typeof(AngulosVelocimetro), typeof(GaugeView), new FrameworkPropertyMetadata((d, e) => ((GaugeView)d).SetAngles((AngulosVelocimetro)e.NewValue)));

        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(GaugeView), new FrameworkPropertyMetadata(0d, (d, e) => ((GaugeView)d).Scale.StartValue = (double)e.NewValue));

        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(GaugeView), new FrameworkPropertyMetadata(100d, (d, e) => ((GaugeView)d).Scale.EndValue = (double)e.NewValue));

        private readonly CircularGaugeControl Gauge = new CircularGaugeControl();
        private readonly ArcScale Scale = new ArcScale();
        private readonly ArcScaleNeedle Needle = new ArcScaleNeedle();

        public GaugeView()
        {
            Gauge.Model = VelocimetroFactory.CreateModelByStyleType(default(GaugeStyleTypes));
            Scale.StartValue = MinValue;
            Scale.EndValue = MaxValue;
            Scale.Needles.Add(Needle);
            Gauge.Scales.Add(Scale);
            Content = Gauge;
        }

        public GaugeStyleTypes GaugeStyleType
        {
            get => (GaugeStyleTypes)GetValue(GaugeStyleTypeProperty);
            set => SetValue(GaugeStyleTypeProperty, value);
        }

        public AngulosVelocimetro AngulosVelocimetro
        {
            get => (AngulosVelocimetro)GetValue(AngulosVelocimetroProperty);
            set => SetValue(AngulosVelocimetroProperty, value);
        }

        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public override void Actualizar()
        {
            var indicator = ColumnsSource?.IndicadoresUtiles().FirstOrDefault();
            var row = DataSource?.Rows.Cast<DataRow>().FirstOrDefault();
            Needle.Value = row is null || indicator is null ? 0 : NumberOf(row[indicator.AliasInterno]);
        }

        private static double NumberOf(object value) => value is null || value is DBNull ? 0 : Convert.ToDouble(value);

        /// <summary>
        /// The arc the scale takes (degrees, clockwise from three o'clock).
        /// </summary>
        private void SetAngles(AngulosVelocimetro angulos)
        {
            (Scale.StartAngle, Scale.EndAngle) = angulos switch
            {
                AngulosVelocimetro.CuartoIzquierdo => (-180d, -90d),
                AngulosVelocimetro.CuartoDerecho => (-90d, 0d),
                AngulosVelocimetro.Semicircular => (-180d, 0d),
                AngulosVelocimetro.Circular => (-90d, 270d),
                _ => (-225d, 45d),
            };
        }
    }
}
