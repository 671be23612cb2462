using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Domain;

namespace Drarotro.Look.Components {
	/// <summary>
	/// Interaction logic for CodeValueColorEditor.xaml
	/// </summary>
	public partial class CodeValueColorEditor : UserControl {

		/// <summary>
		/// This control only loads its XAML, which is currently an empty grid.
		/// </summary>
		public CodeValueColorEditor() {
			InitializeComponent();
		}
	}
}
