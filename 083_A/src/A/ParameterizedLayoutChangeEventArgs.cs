using System;

namespace A
{
	/// <summary>
	/// Event data pairing a LayoutChangeKind value with an untyped parameter; both are fixed at construction.
	/// </summary>
	internal class ParameterizedLayoutChangeEventArgs : EventArgs
	{
		private LayoutChangeKind type;
		private object parameter;

		internal ParameterizedLayoutChangeEventArgs(LayoutChangeKind type, object parameter)
		{
			this.type = type;
			this.parameter = parameter;
		}

		public LayoutChangeKind Type
		{
			get { return this.type; }
		}

		public object Parameter
		{
			get { return this.parameter; }
		}
	}
}
