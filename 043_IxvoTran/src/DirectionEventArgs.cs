using System;

/// <summary>
/// Provides event data that carries a navigation direction.
/// </summary>
internal class DirectionEventArgs : EventArgs
{
	/// <summary>
	/// Mutable after construction, so handlers may change the direction a raiser then reads back.
	/// </summary>
	private NavigationDirection _direction;

	/// <summary>
	/// Initializes a new instance of the <see cref="DirectionEventArgs"/> class.
	/// </summary>
	/// <param name="direction">The direction.</param>
	public DirectionEventArgs(
		NavigationDirection direction)
	{
		_direction = direction;
	}

	/// <summary>
	/// Gets or sets the direction.
	/// </summary>
	public NavigationDirection Direction
	{
		get
		{
			return _direction;
		}
		set
		{
			_direction = value;
		}
	}
}
