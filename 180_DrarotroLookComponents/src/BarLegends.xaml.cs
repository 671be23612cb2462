using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Domain;

namespace Drarotro.Look.Components {
    /// <summary>
    /// Interaction logic for BarLegends.xaml
    /// </summary>
    public partial class BarLegends {
        /// <summary>
        /// Its XAML declares only an empty Grid, with no named parts.
        /// </summary>
        public BarLegends() {
            InitializeComponent();
        }
    }
}
