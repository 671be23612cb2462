/// <summary>
/// Holds two values.
/// </summary>
internal struct Pair<T0, T1>
{
	/// <summary>
	/// An immutable value pair; default(Pair) holds default values for both fields.
	/// </summary>
	private T0 first;
	private T1 second;

	/// <summary>
	/// Initializes a new Pair instance.
	/// </summary>
	public Pair(T0 first, T1 second)
	{
		this.first = first;
		this.second = second;
	}

	/// <summary>
	/// Gets the first value.
	/// </summary>
	public T0 First
	{
		get
		{
			return first;
		}
	}

	/// <summary>
	/// Gets the second value.
	/// </summary>
	public T1 Second
	{
		get
		{
			return second;
		}
	}
}
