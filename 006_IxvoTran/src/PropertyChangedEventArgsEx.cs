/*
 * Property-change event args carrying a RequiresUpdate flag, which the single-argument constructor
 * sets to true.
 */
using System.ComponentModel;

internal class PropertyChangedEventArgsEx : PropertyChangedEventArgs
{
	private bool requiresUpdate;

	public PropertyChangedEventArgsEx(string name)
		: this(name, true)
	{
	}

	public PropertyChangedEventArgsEx(string name, bool requiresUpdate)
		: base(name)
	{
		this.requiresUpdate = requiresUpdate;
	}

	public bool RequiresUpdate => requiresUpdate;
}
