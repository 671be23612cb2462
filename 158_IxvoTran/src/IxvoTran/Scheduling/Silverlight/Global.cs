/*
 * Builds relative component URIs for resources embedded in the assembly named by AssemblyName, and
 * loads images from them. LoadAssemblyImage resolves the URI through Application.GetResourceStream
 * and decodes the stream into a BitmapImage.
 */
using System;
using System.Windows;
using System.IO;
using System.Windows.Resources;
using System.Windows.Media.Imaging;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Provides global access to resources
	/// </summary>
	internal static class Global
	{
		public static readonly string AssemblyName = "IxvoTran.Scheduling.Silverlight";

		/// <summary>
		/// Builds a relative pack URI of the form
		/// "IxvoTran.Scheduling.Silverlight;component/{path}".
		/// </summary>
		public static Uri BuildAssemblyResourceUri(string relativeResourcePath)
		{
			// For "Images/a.png" the URI is
			// "IxvoTran.Scheduling.Silverlight;component/Images/a.png", relative because it names
			// no scheme.
			return new Uri
				(
					string.Format("{0};component/{1}", AssemblyName, relativeResourcePath),
					UriKind.Relative
				);
		}

		public static BitmapImage LoadAssemblyImage(string relativeImagePath)
		{
			Uri assemblyImageUri = Global.BuildAssemblyResourceUri(relativeImagePath);
			StreamResourceInfo assemblyImageInfo = Application.GetResourceStream(assemblyImageUri);
			// GetResourceStream returns null when no resource matches the URI, so callers get null
			// rather than an exception.
			if (assemblyImageInfo == null)
				return null;

			BitmapImage assemblyImage = new BitmapImage();
			// The using block disposes the resource stream as soon as SetSource returns.
			using (Stream assemblyImageStream = assemblyImageInfo.Stream)
				assemblyImage.SetSource(assemblyImageStream);

			return assemblyImage;
		}
	}
}
