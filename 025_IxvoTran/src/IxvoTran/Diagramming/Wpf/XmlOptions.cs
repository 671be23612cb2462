namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies options for the XML read/write operations.
	/// </summary>
	public class XmlOptions
	{
		/// <summary>
		/// Initializes new instance of the XmlOptions class.
		/// </summary>
		public XmlOptions()
		{
			// A default instance saves styles, the theme and extra shape data.
			SerializeStyles = true;
			SerializeTheme = true;
			UseXmlSerializer = true;
		}

		/// <summary>
		/// Plain backing fields with no validation, so any combination of the three flags is
		/// allowed.
		/// </summary>
		bool serializeStyles, serializeTheme,
			useXmlSerializer;

		/// <summary>
		/// Specifies whether to persist diagram styles or not.
		/// </summary>
		public bool SerializeStyles
		{
			get { return serializeStyles; }
			set { serializeStyles = value; }
		}

		/// <summary>
		/// Specifies whether to persist diagram theme or not.
		/// </summary>
		public bool SerializeTheme
		{
			get { return serializeTheme; }
			set { serializeTheme = value; }
		}

		/// <summary>
		/// Specifies whether to use System.Xml.Serialization to
		/// serialize extra shape properties or not.
		/// </summary>
		public bool UseXmlSerializer
		{
			get { return useXmlSerializer; }
			set { useXmlSerializer = value; }
		}
	}
}
