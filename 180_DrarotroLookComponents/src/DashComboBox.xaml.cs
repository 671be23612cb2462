/*
 * User control that exposes a string DashStyle dependency property, defaulting to "1" when no
 * value is set, next to a shared static list of dash pattern strings.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Drarotro.Look.Components {
	public partial class DashComboBox : UserControl {
		#region Fields

		private const string DefaultDashStyle = "1";
		
		public static readonly DependencyProperty DashStyleProperty = DependencyProperty.Register("DashStyle", typeof(string), typeof(DashComboBox), new FrameworkPropertyMetadata(DefaultDashStyle));
		/// <summary>
		/// This list is static and mutable, so any change to it is seen by every instance; apart
		/// from the first entry, items are space-separated numbers.
		/// </summary>
		public static Collection<string> DashArrays = new Collection<string> { "", "2 1", "3 2", "2 2", "5 1", "5 1 1 1", "1 1", "6 1 1 1 1 1 6 1", "6 1 1 1 1 6 1", "2 1 1 1 1 2 1" };
		#endregion

		#region Constructor(s)

		/// <summary>
		/// Initializes a new instance of the <see cref="DashComboBox"/> class.
		/// </summary>
		public DashComboBox() {
			InitializeComponent();
		}

		#endregion Constructor(s)

		#region Properties

		/// <summary>
		/// WPF bindings and styles call GetValue and SetValue directly, so logic added to these
		/// accessors would be skipped for them.
		/// </summary>
		public string DashStyle {
			get { return (string)GetValue(DashStyleProperty); }
			set { SetValue(DashStyleProperty, value); }
		}

		#endregion Properties

	}
}
