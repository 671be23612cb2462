/*
 * Event data that carries an UpdateType and an untyped parameter, both fixed at construction and
 * read through getter-only properties.
 */
using System;

namespace IxvoTran.Scheduling.Silverlight
{
	internal class UpdateEventArgs : EventArgs
	{
		private UpdateType type;
		private object parameter;

		internal UpdateEventArgs(UpdateType type, object parameter)
		{
			this.type = type;
			this.parameter = parameter;
		}

		public UpdateType Type
		{
			get { return type; }
		}

		public object Parameter
		{
			get {
				return parameter;
			}
		}
	}
}
