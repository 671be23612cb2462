/*
 * Code-behind for a Gantt options panel whose reroute button broadcasts a "RerouteAllLinks"
 * message through a Messenger resolved from the shared container.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Drarotro.Look.Domain;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.Components.GanttOptions {
	/// <summary>
	/// Interaction logic for UserControlGanttOptionsAdvancedOptions.xaml
	/// </summary>
	public partial class UserControlGanttOptionsAdvancedOptions : UserControl {

		public UserControlGanttOptionsAdvancedOptions() {
			InitializeComponent();
		}

		private void RerouteAllButton_Click(object sender, RoutedEventArgs e) {
			// The Messenger is resolved again on each click rather than held in a field.
			Messenger messenger = DomainRepository.Container.Resolve<Messenger>();
			if (messenger != null)
				messenger.NotifyColleagues("RerouteAllLinks");
		}

	}
}
