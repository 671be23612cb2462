using System;
using System.Linq;
using System.Text;

internal static class PackageUtils
{
	public static int PointsToEmu(double points)
	{
		// One point is 12700 EMUs, so 2.5 points gives 31750. The cast truncates instead of
		// rounding.
		return (int)(points * 12700);
	}

	/// <summary>
	/// Angles are written in 1/60000 degree units, so 1.5 gives 90000.
	/// </summary>
	public static int ToAngleUnits(double thousandths)
	{
		return (int)(thousandths * 60000);
	}

	/// <summary>
	/// Compares the '/'-separated segments and keeps only the part of target after the shared
	/// prefix. For example, "xl/worksheets/sheet1.xml" against "xl/workbook.xml" gives
	/// "worksheets/sheet1.xml". One "../" is added for each folder of other below the prefix.
	/// </summary>
	public static Uri GetRelativeUri(Uri target, Uri other)
	{
		string[] targetParts = target.ToString().Split('/');
		string[] otherParts = other.ToString().Split('/');

		int i = 0;
		for (; i < targetParts.Length && i < otherParts.Length; i++)
		{
			if (targetParts[i] != otherParts[i])
				break;
		}

		StringBuilder sb = new StringBuilder();
		int j = i;
		while (j < otherParts.Length - 1)
		{
			sb.Append("../");
			j++;
		}

		for (int k = i; k < targetParts.Length; k++)
		{
			sb.Append(targetParts[k]);
			if (k != targetParts.Length - 1)
				sb.Append('/');
		}

		return new Uri(sb.ToString(), UriKind.Relative);
	}

	/// <summary>
	/// Constructs an <see cref="Uri"/> containing a part name extension (".rels" for example).
	/// </summary>
	/// <param name="target">An <see cref="Uri"/>.</param>
	/// <param name="extension">An extension.</param>
	/// <returns>An extension <see cref="Uri"/>.</returns>
	/// <remarks>
	/// <para>
	/// The method is usefull for opening the corresponding relationship part for a <paramref name="target"/> <see cref="Uri"/>.
	/// </para>
	/// </remarks>
	public static Uri AppendToUri(Uri target, string extension)
	{
		return new Uri(target.ToString() + extension, UriKind.Relative);
	}

	public static Uri GetFileName(Uri target)
	{
		string[] targetParts = target.ToString().Split('/');
		// The last segment is returned, which is empty when the Uri ends in '/'.
		return new Uri(targetParts[targetParts.Length - 1], UriKind.Relative);
	}

	public static Uri GetDirectory(Uri target)
	{
		string[] targetParts = target.ToString().Split('/');
		StringBuilder sb = new StringBuilder();
		// The last segment is dropped and the trailing '/' is kept, so "xl/workbook.xml" gives
		// "xl/". A Uri with no '/' gives an empty relative Uri.
		for (int i = 0; i < targetParts.Length - 1; i++)
		{
			sb.Append(targetParts[i]);
			sb.Append('/');
		}

		return new Uri(sb.ToString(), UriKind.Relative);
	}
}
