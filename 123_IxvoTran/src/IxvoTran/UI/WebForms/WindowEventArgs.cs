using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.Design;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Event arguments for floating window events.
	/// </summary>
	public class WindowEventArgs : EventArgs
	{
		private Window window;

		/// <summary>
		/// Constructs a new WindowEventArgs object.
		/// </summary>
		public WindowEventArgs(Window window)
		{
			// Null is not rejected here, so handlers may receive a null Window.
			this.window = window;
		}

		/// <summary>
		/// Gets the floating window.
		/// </summary>
		public Window Window
		{
			get
			{
				return window;
			}
		}
	}
}
