/*
 * Code-behind for the relationship-lines options panel, which loads its XAML and turns a button
 * click into a "RerouteAllLinks" message sent through the shared Messenger.
 */
namespace Drarotro.Look.Components.GanttOptions
{
    using System.Windows;
    using System.Windows.Controls;
    using Infrastructure;
    using Microsoft.Practices.Unity;
    using Drarotro.Look.Domain;

    /// <summary>
    /// Interaction logic for UserControlGanttOptionsRelationshipLines.xaml
    /// </summary>
    public partial class UserControlGanttOptionsRelationshipLines : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlGanttOptionsRelationshipLines()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ask for links reroute.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rerouteLinesButton_Click(object sender, RoutedEventArgs e)
        {
            // The Messenger is looked up from the static domain container on each click, not held
            // by the control.
            var messenger = DomainRepository.Container.Resolve<Messenger>();

            if (messenger != null)
            {
                // Only the message key is sent, with no link data, so the rerouting itself is left
                // to whatever handles this key.
                messenger.NotifyColleagues("RerouteAllLinks");
            }
        }
    }
}
