using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Holds event data for the mouse events of interactive objects.
	/// </summary>
	public class ObjectMouseEventArgs : ObjectEventArgs
	{
        /// <summary>
        /// Only code in this assembly can create these. x and y are stored as given, so they use
        /// the same coordinate space as the caller.
        /// </summary>
        internal ObjectMouseEventArgs
			(InteractiveObject obj, MouseButtons button, int x, int y, int clicks) 
			: base(obj)
		{
            // MouseButtons is a flags enum, so this can hold more than one button.
            this.Button = button;
            this.X = x;
            this.Y = y;
			this.Clicks = clicks;
		}

		/// <summary>
		/// Gets the state of mouse buttons.
		/// </summary>
        public MouseButtons Button { get; private set; }

        /// <summary>
        /// Horizontal coordinate of the mouse.
        /// </summary>
        public int X { get; private set; }

        /// <summary>
        /// Vertical coordinate of the mouse.
        /// </summary>
        public int Y { get; private set; }

        /// <summary>
        /// Number of clicks.
        /// </summary>
        public int Clicks { get; private set; }
    }
}
