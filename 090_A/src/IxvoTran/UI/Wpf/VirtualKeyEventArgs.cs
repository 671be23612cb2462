using System;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Event data naming the virtual keyboard key that was pressed.
	/// </summary>
	public class VirtualKeyEventArgs : EventArgs
	{
		public VirtualKeyEventArgs(Key key)
		{
			Key = key;
		}

		/// <summary>Gets the pressed key.</summary>
		public Key Key { get; private set; }
	}
}
