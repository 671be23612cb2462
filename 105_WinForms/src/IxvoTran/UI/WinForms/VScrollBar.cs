using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Represents a vertical scroll bar in DockControl.
	/// </summary>
	public class VScrollBar : ScrollBar
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VScrollBar"/> class.
		/// </summary>
		public VScrollBar()
			: base(true)
		{
		}

		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		protected override Size DefaultSize
		{
			// The width follows the system scroll bar width so it matches native bars; 80 is only
			// the initial height.
			get { return new Size(SystemInformation.VerticalScrollBarWidth, 80); }
		}
	}
}
