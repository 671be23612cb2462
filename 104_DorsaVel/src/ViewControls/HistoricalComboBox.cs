using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DorsaVel.ViewControls
{
    /// <summary>
    /// A combo box whose chosen item is DataTarget (bound two way by default).
    /// </summary>
    public class HistoricalComboBox : ComboBox
    {
        public static readonly DependencyProperty DataTargetProperty = DependencyProperty.Register(nameof(DataTarget), typeof(object), typeof(HistoricalComboBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object DataTarget { get => GetValue(DataTargetProperty); set => SetValue(DataTargetProperty, value); }

        public HistoricalComboBox() => SetBinding(SelectedItemProperty, new Binding(nameof(DataTarget)) { Source = this, Mode = BindingMode.TwoWay });
    }
}
