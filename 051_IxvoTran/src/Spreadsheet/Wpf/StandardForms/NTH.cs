namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// The decoder of the dialogs' hidden resources (StringTable, ResourceResolver). Its key and
	/// the resources are not part of the sources, so it decodes nothing: it hands back the bytes it
	/// reads (none when the resource is absent).
	/// </summary>
	internal static class NTH
	{
		internal static byte[] EE(long key, System.IO.Stream stream)
		{
			if (stream == null)
				return null;
			using (var bytes = new System.IO.MemoryStream())
			{
				stream.CopyTo(bytes);
				return bytes.ToArray();
			}
		}
	}
}
