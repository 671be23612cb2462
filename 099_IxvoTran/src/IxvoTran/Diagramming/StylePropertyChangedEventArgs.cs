using System;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides data for the PropertyChanged event of a style. Written from its caller (Theme).
	/// </summary>
	public class StylePropertyChangedEventArgs : EventArgs
	{
		private string property;
		private object oldValue;
		private object newValue;

		internal StylePropertyChangedEventArgs(string property, object oldValue, object newValue)
		{
			this.property = property;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}

		/// <summary>
		/// Gets the name of the style property that changed.
		/// </summary>
		public string Property
		{
			get { return property; }
		}

		/// <summary>
		/// Gets the value the property had before the change.
		/// </summary>
		public object OldValue
		{
			get { return oldValue; }
		}

		/// <summary>
		/// Gets the value the property has now.
		/// </summary>
		public object NewValue
		{
			get { return newValue; }
		}
	}
}
