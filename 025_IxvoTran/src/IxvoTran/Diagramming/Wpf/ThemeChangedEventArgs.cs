using System;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Provides information about changes in a control style.
	/// </summary>
	internal class ThemeChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The type is expected to be the control class whose style changed; both styles are passed
		/// through unchanged and may be null.
		/// </summary>
		public ThemeChangedEventArgs(Type type, Style oldStyle, Style newStyle)
		{
			this.type = type;
			this.oldStyle = oldStyle;
			this.newStyle = newStyle;
		}

		/// <summary>
		/// Gets the control type owning the changed style.
		/// </summary>
		public Type Type
		{
			get { return type; }
		}

		/// <summary>
		/// Gets the old style.
		/// </summary>
		public Style OldStyle
		{
			get { return oldStyle; }
		}

		/// <summary>
		/// Gets the new style.
		/// </summary>
		public Style NewStyle
		{
			get { return newStyle; }
		}

		/// <summary>
		/// Fields are set only in the constructor, so the event data does not change after it is
		/// raised.
		/// </summary>
		private Type type;
		private Style oldStyle;
		private Style newStyle;
	}
}
