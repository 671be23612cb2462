using System;

namespace A
{
	/// <summary>
	/// Event data pairing a WZJ value with an untyped parameter; both are fixed at construction.
	/// </summary>
	internal class QEJ : EventArgs
	{
		private WZJ type;
		private object parameter;

		internal QEJ(WZJ type, object parameter)
		{
			this.type = type;
			this.parameter = parameter;
		}

		public WZJ Type
		{
			get { return this.type; }
		}

		public object Parameter
		{
			get { return this.parameter; }
		}
	}
}
