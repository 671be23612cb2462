/// <summary>
/// Provides data for the <c>PropertyChanged</c> event.
/// </summary>
internal class PrepareAwareChangedEventArgs : System.ComponentModel.PropertyChangedEventArgs
{
	/// <summary>
	/// Listeners read this through RequiresPrepare to decide whether cached effect data must be
	/// rebuilt before the next render.
	/// </summary>
	private bool requiresPrepare;

	/// <summary>
	/// Initializes an instance of PrepareAwareChangedEventArgs.
	/// </summary>
	/// <param name="propertyName">The name of the effect property.</param>
	public PrepareAwareChangedEventArgs(string propertyName)
		: this(propertyName, false)
	{
	}

	/// <summary>
	/// Initializes an instance of PrepareAwareChangedEventArgs.
	/// </summary>
	/// <param name="propertyName">The name of the effect property.</param>
	/// <param name="requiresPrepare">True to force cache recalculation,
	/// false otherwise.
	/// </param>
	public PrepareAwareChangedEventArgs(string propertyName, bool requiresPrepare)
		: base(propertyName)
	{
		this.requiresPrepare = requiresPrepare;
	}

	/// <summary>
	/// Gets a value indicating whether cache must be recalculated
	/// to update rendering.
	/// </summary>
	public bool RequiresPrepare
	{
		get { return this.requiresPrepare; }
	}
}
