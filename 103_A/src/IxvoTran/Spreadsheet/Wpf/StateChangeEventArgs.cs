/*
 * Event arguments carrying a state's previous and new values as untyped objects, fixed by the
 * constructor because both setters are private.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	using System;

	internal class StateChangeEventArgs : EventArgs
	{
		private object oldState;

		private object newState;

		public StateChangeEventArgs(object oldValue, object newValue)
		{
			this.OldState = oldValue;
			this.NewState = newValue;
		}

		public object OldState
		{
			get
			{
				return this.oldState;
			}
			private set
			{
				this.oldState = value;
			}
		}

		public object NewState
		{
			get
			{
				return this.newState;
			}
			private set
			{
				this.newState = value;
			}
		}
	}
}
