namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/IxvoTran.Diagramming.Silverlight.cs (Silverlight copy), the
	// values DiagramDocument.SaveToString chooses between.
	/// <summary>
	/// Specifies formats for saving to a string.
	/// </summary>
	public enum SaveToStringFormat
	{
		/// <summary>
		/// The XML text encoded as Base64.
		/// </summary>
		Base64,

		/// <summary>
		/// The XML text itself.
		/// </summary>
		Xml,

		/// <summary>
		/// The XML text compressed with GZip and encoded as Base64 (ported from 025's copy).
		/// </summary>
		CompressedXml
	}
}
