using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Domain;

namespace Drarotro.Look.Components {
    /// <summary>
    /// Interaction logic for LineLegends.xaml
    /// </summary>
    public partial class LineLegends {
        /// <summary>
        /// Its XAML declares only an empty Grid, with no named parts.
        /// </summary>
        public LineLegends() {
            InitializeComponent();
        }
    }
}
