using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Defines a horizontal scroll bar, which can be added to user-defined forms and dialog boxes.
    /// </summary>
    public class HScrollBar : ScrollBar
    {
        /// <summary>
        /// Initializes a new instance of the HScrollBar class.
        /// </summary>
        public HScrollBar() : base(false)
        {
        }

        /// <summary>
        /// Gets the default size of the HScrollBar control.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                // The height follows the system's horizontal scroll bar height, so the control
                // matches the current metrics and DPI settings.
                return new Size(80, SystemInformation.HorizontalScrollBarHeight);
            }
        }
    }
}
