using System;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Provides data for the event raised when a property grid's value box loses the focus.
	/// </summary>
	public class LostFocusEventArgs : EventArgs
	{
		public LostFocusEventArgs(object sender)
		{
			Sender = sender;
		}

		/// <summary>
		/// Gets the value box (a TextBox, or a ComboBox for enums and booleans) that lost the focus.
		/// </summary>
		public object Sender { get; private set; }
	}
}
