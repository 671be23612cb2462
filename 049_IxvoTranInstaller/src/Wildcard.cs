using System;
using System.Text.RegularExpressions;


namespace IxvoTran.Installer
{
	/// <summary>
	/// A file name pattern as the installer's tasks take it: '*' stands for any run of characters,
	/// '?' for one character, everything else for itself. The whole name must match.
	/// </summary>
	class Wildcard : Regex
	{
		public Wildcard(string pattern)
			: base(WildcardToRegex(pattern))
		{
		}

		public Wildcard(string pattern, RegexOptions options)
			: base(WildcardToRegex(pattern), options)
		{
		}

		public static string WildcardToRegex(string pattern)
		{
			return "^" + Regex.Escape(pattern).
				Replace("\\*", ".*").
				Replace("\\?", ".") + "$";
		}
	}
}
