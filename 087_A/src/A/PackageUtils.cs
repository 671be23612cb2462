/*
 * Converts points and degrees to integer package units, and splits URIs on '/' to get a file name
 * or a folder, append a suffix, or build a path relative to a base part. Every URI returned is
 * relative.
 */
using System;

namespace A
{
	static class PackageUtils
    {
        /// <summary>
        /// Uses 12700 units per point and truncates toward zero, so 1.5 points gives 19050.
        /// </summary>
        public static int PointsToEmu(double points)
        {
            return (int)(points*12700);
        }
		/// <summary>
		/// Uses 60000 units per degree, so 90 degrees gives 5400000.
		/// </summary>
		public static int ToAngleUnits(double degrees)
		{
			return (int)(degrees * 60000);
		}

		public static Uri MakeRelative(Uri target, Uri basePart)
		{
			string		targetText = target.ToString();
			string[]	targetSegments = targetText.Split('/');

			string		baseText = basePart.ToString();
			string[]	baseSegments = baseText.Split('/');

			// Counts the leading segments both paths share; for "/a/b/c.xml" and "/a/d.xml" the
			// segments are ["", "a", "b", "c.xml"] and ["", "a", "d.xml"], so common is 2.
			int		common = 0;
			for (; common < targetSegments.Length && common < baseSegments.Length; common++)
			{
				if (targetSegments[common] != baseSegments[common])
					break;
			}

			System.Text.StringBuilder	builder = new System.Text.StringBuilder();

			int level = common;
			// The KHY.I(5207) prefix is added at most once, only when the base has more than
			// common + 1 segments; in the example 2 is not less than 2, so no prefix is written.
			if (level < baseSegments.Length - 1)
			{
                builder.Append(KHY.I(5207));
				level++;
			}

			// Writes the target's remaining segments joined by KHY.I(4163), giving "b", the
			// separator and "c.xml" in the example.
			for (int index = common; index < targetSegments.Length; index++)
			{
				builder.Append(targetSegments[index]);
				if (index != targetSegments.Length - 1)
				{
                    builder.Append(KHY.I(4163));
				}
			}

			return new Uri(builder.ToString(), UriKind.Relative);
		}

		public static Uri Append(Uri uri, string suffix)
		{
            return new Uri(uri.ToString() + suffix, UriKind.Relative);
		}

        /// <summary>
        /// Takes the text after the last '/', so a URI ending in '/' yields an empty name.
        /// </summary>
        public static Uri GetFileName(Uri uri)
        {
			string[]	segments = uri.ToString().Split('/');
			return new Uri(segments[segments.Length - 1], UriKind.Relative);
        }

		/// <summary>
		/// Keeps every segment but the last, each followed by '/', so "/a/b/c.xml" gives "/a/b/".
		/// </summary>
		public static Uri GetFolder(Uri uri)
		{
			string[]		segments = uri.ToString().Split('/');
			System.Text.StringBuilder	builder = new System.Text.StringBuilder();
			for (int index = 0; index < segments.Length - 1; index++)
			{
				builder.Append(segments[index]);
				builder.Append('/');
			}
			return new Uri(builder.ToString(), UriKind.Relative);
		}
	}
}
