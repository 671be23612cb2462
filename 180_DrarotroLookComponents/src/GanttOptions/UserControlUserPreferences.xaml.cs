/*
 * Code-behind that only loads the control's XAML content through InitializeComponent and adds no
 * behavior of its own.
 */
using System.Windows.Controls;

namespace Drarotro.Look.Components.GanttOptions {
	/// <summary>
	/// Interaction logic for UserControlUserPreferences.xaml
	/// </summary>
	public partial class UserControlUserPreferences : UserControl {

		#region Constructor(s)

		public UserControlUserPreferences() {
			InitializeComponent();
		}

		#endregion
	}
}
