#region Iterator
/// <summary>
/// Enables iteration through the elements of the cartesian product
/// of a collection of sets, given the size of each set.
/// </summary>
internal class Odometer
{
	private int[] max, counter;
	public Odometer(int[] max)
	{
		this.max = max;
		counter = new int[max.Length];
	}

	/// <summary>
	/// Counts like a mixed-radix number with the last digit fastest, and returns false once every
	/// digit has wrapped back to zero.
	/// </summary>
	public bool Increment()
	{
		int i = max.Length;
		do
		{
			i--;
			
			counter[i]++;
			if (counter[i] >= max[i])
				counter[i] = 0;
			else
				return true;
		}
		while (i > 0);

		return false;
	}

	public int[] Current
	{
		get { return counter; } 
	}
}
#endregion
