/// <summary>
/// Represents a generic pair of items.
/// </summary>
/// <typeparam name="T0">The first type of the pair.</typeparam>
/// <typeparam name="T1">The second type of the pair.</typeparam>
internal class Pair<T0, T1>
{
	#region Fields
	/// <summary>
	/// The first object in the pair.
	/// </summary>
	private T0 first;

	/// <summary>
	/// The second object in the pair.
	/// </summary>
	private T1 second;
	#endregion

	#region Ctor
	/// <summary>
	/// Initializes a new instance of the <see cref="Pair{T0, T1}"/> class.
	/// </summary>
	public Pair()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="Pair{T0, T1}"/> class.
	/// </summary>
	/// <param name="first">The first item of the pair.</param>
	/// <param name="second">The second item of the pair.</param>
	public Pair(T0 first, T1 second)
	{
		// The parameterless constructor leaves both items at their type defaults.
		this.first = first;
		this.second = second;
	}
	#endregion

	#region Properties
	/// <summary>
	/// Gets or sets the first item of the pair.
	/// </summary>
	public T0 First
	{
		get
		{
			return first;
		}
		set
		{
			first = value;
		}
	}

	/// <summary>
	/// Gets or sets the second item of the pair.
	/// </summary>
	public T1 Second
	{
		get
		{
			return second;
		}
		set
		{
			second = value;
		}
	}
	#endregion
}
