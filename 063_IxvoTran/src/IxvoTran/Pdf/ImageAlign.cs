namespace IxvoTran.Pdf
{
	/// <summary>
	/// How Tools.FitImageDim places an image in its target rectangle: stretched over it, or
	/// scaled to fit inside it with its aspect ratio kept and centered.
	/// </summary>
	internal enum ImageAlign
	{
		stretch,
		keepAspectRatio
	}
}
