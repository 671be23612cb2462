/*
 * Event data carrying a Confirm flag that starts true; handlers may clear it.
 */
using System;

class ConfirmEventArgs : EventArgs
{
	private bool confirm;

	public ConfirmEventArgs()
	{
		confirm = true;
	}

	public bool Confirm
	{
		get { return confirm; }
		set { confirm = value; }
	}
}
