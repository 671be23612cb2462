using System;
using IxvoTran.Charting;

/// <summary>
/// Utility class that determines the extreme data values of DataSeries that are
/// combined with additional series that may be statically defined or combine with data.
/// </summary>
class SeriesRangeCalculator
{
	/// <summary>
	/// Initializes a new instance of the SeriesRangeCalculator class.
	/// </summary>
	public SeriesRangeCalculator()
	{
		DomainDimension = 0;
	}
	
	/// <summary>
	/// Gets or sets a value that determines in the domain dimension of the series
	/// is that signified by DomainDimension.X or DomainDimension.Y.
	/// </summary>
	public int DomainDimension
	{
		get { return domainDimension; }
		set { domainDimension = value; }
	}
	private int domainDimension;

	/// <summary>
	/// Gets the X value of the data at the specified index.
	/// </summary>
	public double GetXValue(Series series, int index)
	{
		// With two or more dimensions X is read from the data. A one-dimensional series whose
		// domain is X uses the index as X, e.g. item 3 plots at x = 3.
		if (series.Dimensions > 1)
			return series.GetValue(index, 0);
		else if (DomainDimension != 0)
			return series.GetValue(index, 0);
		return index;
	}

	/// <summary>
	/// Gets the Y value of the data at the specified index.
	/// </summary>
	public double GetYValue(Series series, int index)
	{
		// A one-dimensional series whose domain is Y uses the index as Y. Otherwise Y is the
		// series' only value, read from dimension 0.
		if (series.Dimensions > 1)
			return series.GetValue(index, 1);
		else if (DomainDimension != 1)
			return series.GetValue(index, 0);
		return index;
	}

	/// <summary>
	/// Determines whether the series is sorted.
	/// </summary>
	public bool IsXSorted(Series series)
	{
		if (series.Dimensions > 1)
			return series.IsSorted(0);
		// The index-based X is always ascending, so it counts as sorted without asking the series.
		return (DomainDimension == 0) ||
			series.IsSorted(0);
	}

	/// <summary>
	/// Determines whether the series is sorted.
	/// </summary>
	public bool IsYSorted(Series series)
	{
		if (series.Dimensions > 1)
			return series.IsSorted(1);
		return (DomainDimension == 1) ||
			series.IsSorted(0);
	}

	/// <summary>
	/// Determines the minimum X value of the series.
	/// </summary>
	public double GetMinX(Series series)
	{
		if (series.Dimensions > 1)
		{
			if (series.IsSorted(0))
				return series.GetValue(0, 0);

			// An empty series leaves +Infinity as the result, and callers must handle that.
			double val = double.PositiveInfinity;
			for (int i = 0; i < series.Size; ++i)
				val = Math.Min(val, GetXValue(series, i));
			return val;
		} 
		else if (DomainDimension == 1)
		{
			if (series.IsSorted(0))
				return series.GetValue(0, 0);

			double val = double.PositiveInfinity;
			for (int i = 0; i < series.Size; ++i)
				val = Math.Min(val, GetXValue(series, i));
			return val;
		}
		return 0.0;
	}

	/// <summary>
	/// Determines the maximum X value of the series.
	/// </summary>
	public double GetMaxX(Series series)
	{
		if (series.Dimensions > 1)
		{
			if (series.IsSorted(0))
				return series.GetValue(series.Size - 1, 0);

			double val = double.NegativeInfinity;
			for (int i = 0; i < series.Size; ++i)
				val = Math.Max(val, GetXValue(series, i));
			return val;
		} 
		else if (DomainDimension == 1)
		{
			if (series.IsSorted(0))
				return series.GetValue(series.Size - 1, 0);

			double val = double.NegativeInfinity;
			for (int i = 0; i < series.Size; ++i)
				val = Math.Max(val, GetXValue(series, i));
			return val;
		}
		// One-dimensional data with an X domain uses index X, so the maximum is Size - 1, e.g. 5
		// points give 4. An empty series gives -1.
		return series.Size - 1;
	}

	/// <summary>
	/// Determines the minimum Y value of the series.
	/// </summary>
	public double GetMinY(Series series)
	{
		// skip x oprimization dimension == x
		
		// sorted yValues
		if (((series.Dimensions > 1) &&
			 (series.IsSorted(1))))
			return series.GetValue(0, 1);
		else if ((series.Dimensions == 1) && 
			(DomainDimension == 1))
			return 0.0;
		else if ((series.Dimensions == 1) &&
			(series.IsSorted(0)))
			return series.GetValue(0, 0);
		
		// An empty series yields +Infinity here. GetMaxY yields -Infinity in the same case.
		double val = double.PositiveInfinity;
		for (int i = 0; i < series.Size; ++i)
			val = Math.Min(val, GetYValue(series, i));
		
		return val;
	}

	/// <summary>
	/// Determines the maximum Y value of the series.
	/// </summary>
	public double GetMaxY(Series series)
	{
		// skip x oprimization dimension == x
		
		// sorted yValues
		if (((series.Dimensions > 1) &&
			 (series.IsSorted(1))))
			return series.GetValue(series.Size - 1, 1);
		else if ((series.Dimensions == 1) && 
			(domainDimension == 1))
			return series.Size - 1;
		else if ((series.Dimensions == 1) &&
			(series.IsSorted(0)))
			return series.GetValue(series.Size - 1, 0);
		
		double val = double.NegativeInfinity;
		for (int i = 0; i < series.Size; ++i)
			val = Math.Max(val, GetYValue(series, i));
		
		return val;
	}
	
	/// <summary>
	/// Gets the index of the first value inside the specified interval along the data set
	/// X axis. The next point's value is not within the interval.
	/// </summary>
	/// <param name="series">Tells which series to process.</param>
	/// <param name="axis">Tells which axis to consider</param>
	/// <param name="f">Returns the X value at the given index.</param>
	/// <returns>The index of the next X value, inside the interval. If there's
	/// no such X value, a numerical approximation of the lower interval bound's
	/// index will be returned.
	/// </returns>
	public int FindFirstInRange(
		Series series, 
		Axis axis, 
		ValueSelector f)
	{
		// This is a binary search, so it assumes f is ascending over the indices. Unsorted data
		// gives an arbitrary index.
		Series data = series;
		int c = series.Size;

		// binary search
		int min = 0;
		int max = c-1;
		int cur = min + (max-min)/2;

		// The first-in-range point is one that is inside the axis while its predecessor is not. At
		// cur = 0 this probes index -1, so f must tolerate it.
		bool found = (axis.InRange(f(data, cur))
			&& !axis.InRange(f(data, cur - 1)));

		while (!found && (max >= min))
		{
			cur = min + (max-min)/2;
			// Hitting index 0 or the current upper bound ends the search there, so a range
			// containing no points still returns a usable edge index.
			if (cur == 0)
				return 0;
			if (cur == max)
				return max;

			found = (axis.InRange(f(data, cur))
				&& !axis.InRange(f(data, cur - 1)));

			if ((f(data, cur) > axis.EffectiveMaxValue))
				max = cur;
			else if (f(data, cur) < axis.EffectiveMinValue)
				min = cur + 1;
			else if (axis.InRange(f(data, cur)))
				max = cur - 1;
			else 
				min = cur + 1;
		}
		return cur;
	}

	/// <summary>
	/// Gets The count of the first values inside the data set X axis interval, 
	/// that are not completely inside the interval.
	/// </summary>
	/// <param name="series">Tells which series to process.</param>
	/// <param name="axis">Tells which axis to consider</param>
	/// <param name="f">Returns the X value at the given index.</param>
	/// <returns>The index of the next X value, inside the interval. If there's
	/// no such X value, a numerical approximation of the lower interval bound's
	/// index will be returned.
	/// </returns>
	public int FindLastInRange(Series series, Axis axis, ValueSelector f)
	{
		Series data = series;
		int c = series.Size;

		// binary search for the max index, f(cur) < max && f(cur+1) > max
		int min = 0;
		int max = c-1;
		int cur = min + (max-min)/2;
		// Mirror of FindFirstInRange: the point is inside the axis and its successor is not. The
		// probe at cur + 1 can reach index Size.
		bool found = (axis.InRange(f(data, cur))
			&& !axis.InRange(f(data, cur+1)));

		while (!found && (max >= min))
		{
			cur = min + (max-min)/2;
			if (cur == 0)
				return 0;
			if (cur == max)
				return max;

			found = (axis.InRange(f(data, cur))
				&& !axis.InRange(f(data, cur+1)));

			if (f(data, cur) > axis.EffectiveMaxValue)
				max = cur;
			else if (f(data, cur) < axis.EffectiveMinValue)
				min = cur + 1;
			else if (!axis.InRange(f(data, cur)))
				max = cur - 1;
			else 
				min = cur + 1;
		}
		return cur;
	}

	/// <summary>
	/// Determines a value along a data set's X axis for extreme purposes.
	/// </summary>
	public delegate double ValueSelector(Series series, int index);
}
