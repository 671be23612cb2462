/*
 * Converts points and degrees to integer units, and builds relative package Uris by splitting on
 * '/'.
 */
using System;
using System.Linq;
using System.Text;

static class UriHelper
{
	/// <summary>
	/// The cast truncates toward zero, so 1.5 pt gives 19050.
	/// </summary>
	public static int PointsToEmu(double pt)
	{
		// 1 pt = 12700 EMU
		return (int)(pt * 12700);
	}

	public static int DegreesToAngle(double degrees)
	{
		// angles are stored in 1/60000 of a degree
		return (int)(degrees * 60000);
	}

	/// <summary>
	/// Returns path relative to the folder holding uri: after the common leading segments it adds
	/// one ../ per remaining folder of uri, then the rest of path, so xl/styles.xml against
	/// xl/worksheets/sheet1.xml gives ../styles.xml.
	/// </summary>
	public static Uri GetRelativeUri(Uri path, Uri uri)
	{
		string[] pathSegments = path.ToString().Split('/');
		string[] uriSegments = uri.ToString().Split('/');

		int match = 0;
		for (; match < pathSegments.Length && match < uriSegments.Length; match++)
			if (pathSegments[match] != uriSegments[match])
				break;

		StringBuilder builder = new StringBuilder();
		int index = match;
		// One "../" is added for each folder of uri below the common prefix.
		while (index < uriSegments.Length - 1)
		{
			builder.Append("../");
			index++;
		}

		for (int i = match; i < pathSegments.Length; i++)
		{
			builder.Append(pathSegments[i]);
			if (i != pathSegments.Length - 1)
				builder.Append('/');
		}

		return new Uri(builder.ToString(), UriKind.Relative);
	}

	public static Uri AppendToUri(Uri path, string next)
	{
		return new Uri(path.ToString() + next, UriKind.Relative);
	}

	public static Uri GetFileName(Uri uri)
	{
		string[] segments = uri.ToString().Split('/');
		return new Uri(segments[segments.Length - 1], UriKind.Relative);
	}

	public static Uri GetParentUri(Uri uri)
	{
		// Keeps everything up to the last '/', so xl/workbook.xml gives xl/, and a Uri without '/'
		// gives an empty one.
		string[] segments = uri.ToString().Split('/');
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < segments.Length - 1; i++)
		{
			builder.Append(segments[i]);
			builder.Append('/');
		}

		return new Uri(builder.ToString(), UriKind.Relative);
	}

}
