using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Domain;

namespace Drarotro.Look.Components {
    /// <summary>
    /// Interaction logic for DateLegends.xaml
    /// </summary>
    public partial class DateLegends {
        /// <summary>
        /// Its XAML declares only an empty Grid, with no named parts.
        /// </summary>
        public DateLegends() {
            InitializeComponent();
        }
    }
}
