namespace IxvoTran.Common.Wpf
{
	/// <summary>
	/// The decoder that the dialogs' StringHelper and ResourceLoader call for their hidden
	/// resources. Its key and the resources are not part of the sources, so it decodes nothing: it
	/// hands back the bytes it reads (none when the resource is absent).
	/// </summary>
	internal static class Utils
	{
		internal static byte[] ExtractBytes(long key, System.IO.Stream stream)
		{
			return IxvoTran.Spreadsheet.Wpf.StandardForms.NTH.EE(key, stream);
		}
	}
}
