using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Domain;

namespace Drarotro.Look.Components {
    /// <summary>
    /// Interaction logic for RevisionArea.xaml
    /// </summary>
    public partial class RevisionArea {
        /// <summary>
        /// Its XAML declares only an empty Grid, with no named parts.
        /// </summary>
        public RevisionArea() {
            InitializeComponent();
        }
    }
}
