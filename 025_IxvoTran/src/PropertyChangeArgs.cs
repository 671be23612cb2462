using System;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Carries a changed dependency property with its old and new values; private setters keep each
/// instance fixed after construction.
/// </summary>
internal class PropertyChangeArgs : EventArgs
{
	public PropertyChangeArgs(DependencyProperty p, object o, object n)
	{
		this.Property = p;
		this.OldValue = o;
		this.NewValue = n;
	}

	public DependencyProperty Property { get; private set; }
	public object OldValue { get; private set; }
	public object NewValue { get; private set; }
}
