/*
 * Title area control that hides its subtitle block when the subtitle text is empty.
 */
using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Domain;

namespace Drarotro.Look.Components {
    /// <summary>
    /// Interaction logic for MainTitleArea.xaml
    /// </summary>
    public partial class MainTitleArea {
        public MainTitleArea() {
            InitializeComponent();
        }


        #region Events
        /// <summary>
        /// Only checked on load; Collapsed, unlike Hidden, also releases the block's layout space.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            if (SubTitleBlock.Text.Length == 0) {
               SubTitleBlock.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
