namespace IxvoTran.Swf.Properties;

/// <summary>
///    The assembly's ordinary resources, looked up by name.
/// </summary>
internal static class Resources
{
	/// <summary>
	///    The page written beside a movie; {0} is the movie's file name.
	/// </summary>
	internal static string HtmlTemplate
	{
		get
		{
			return "<html>\r\n<body>\r\n<object type=\"application/x-shockwave-flash\" data=\"{0}\">\r\n<param name=\"movie\" value=\"{0}\" />\r\n</object>\r\n</body>\r\n</html>";
		}
	}
}
