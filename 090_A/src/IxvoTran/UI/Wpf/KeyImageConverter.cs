using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// An IValueConverter, which loads a BitmapImage based
	/// on a string representing the image path.
	/// </summary>
	/// <remarks>
	/// The following example demonstrates displaying a key image with a <code>&lt;Image&gt;</code> element
	/// using a word template:
	/// <code>
	/// <![CDATA[
	/// <Image Source="{Binding Converter={local:KeyImageConverter}, Path=Word}"
	///      Width="32" Height="32" RenderOptions.BitmapScalingMode="Fant" />
	/// ]]>
	/// </code>
	/// 
	/// Where local namespace is declared as:
	/// <code>xmlns:local="clr-namespace:IxvoTran.UI.Wpf;assembly=IxvoTran.Keyboard.Wpf"</code>
	/// </remarks>
	/// <seealso cref="KeyboardView"/>
	/// <seealso cref="Key.Word"/>
	/// <seealso cref="Key.Image"/>
	public class KeyImageConverter : IValueConverter
	{
		private ImageSourceLocation sourceLocation;

		/// <summary>
		/// Controls how the converter resolves the actual location of an image specified as a file name.
		/// </summary>
		/// <seealso cref="ImageSourceLocation"/>
		public ImageSourceLocation SourceLocation
		{
			get { return sourceLocation; }
			set { sourceLocation = value; }
		}

		/// <summary>
		/// Creates a new instance of the KeyImageConverter class.
		/// </summary>
		public KeyImageConverter()
		{
			// Probe is the default, so resource lookup runs first and the disk is used only when
			// that fails.
			SourceLocation = ImageSourceLocation.Probe;
		}

		/// <summary>
		/// Converts an image path to an image object.
		/// </summary>
		/// <remarks>
		/// Returns DependencyProperty.UnsetValue if the path is empty
		/// or the image cannot be loaded.
		/// </remarks>
		/// <include file='Help/Xml.xml' path='Key/Converter[@name="Convert"]/*'/>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string path = value as string;
			// Non-string values are treated like an empty path, so the binding falls back rather
			// than throwing.
			if (String.IsNullOrEmpty(path))
				return DependencyProperty.UnsetValue;

			switch (SourceLocation)
			{
				case ImageSourceLocation.Resource:
					return LoadFromResource(path);

				case ImageSourceLocation.File:
					return LoadFromDisk(path);

				case ImageSourceLocation.Probe:
				default:
					{
						// UnsetValue is the failure marker in this method, so compare against it
						// rather than null.
						object image = LoadFromResource(path);
						if (image != DependencyProperty.UnsetValue)
							return image;

						return LoadFromDisk(path);
					}
			}
		}

		private object LoadFromResource(string path)
		{
			try
			{
				// Accepts pack URIs and paths relative to the application. A malformed path throws
				// inside the try and ends up as UnsetValue.
				StreamResourceInfo info = Application.GetResourceStream(
					new Uri(path, UriKind.RelativeOrAbsolute));
				if (info != null)
				{
					var bitmap = new BitmapImage();
					bitmap.BeginInit();
					// The image is decoded on load, so the resource stream can be closed afterwards.
					bitmap.CacheOption = BitmapCacheOption.OnLoad;
					using (Stream stream = info.Stream)
					{
						bitmap.StreamSource = stream;
						bitmap.EndInit();
					}
					return bitmap;
				}
			}
			catch (Exception)
			{ }

			// Every failure, including an exception, gives UnsetValue so that WPF uses the
			// fallback value.
			return DependencyProperty.UnsetValue;
		}

		private object LoadFromDisk(string path)
		{
			try
			{
				// Relative paths are first resolved against the current working directory.
				if (File.Exists(path))
					return new BitmapImage(new Uri(Path.GetFullPath(path), UriKind.Absolute));
			}
			catch (Exception)
			{ }

			try
			{
				// Next, relative to the executable's folder. For example, "img/a.png" with the exe
				// in C:\App resolves to C:\App\img\a.png. Path.Combine returns the path unchanged
				// if it is already rooted.
				Assembly main = Assembly.GetEntryAssembly();
				// The entry assembly can be null, for example when hosted from unmanaged code.
				if (main != null)
				{
					string folder = Path.GetDirectoryName(main.Location);
					if(folder != null)
					{
						string rel = Path.Combine(folder, path);

						if (File.Exists(rel))
							return new BitmapImage(new Uri(rel, UriKind.Absolute));
					}
				}
			}
			catch (Exception)
			{ }

			return DependencyProperty.UnsetValue;
		}

		/// <summary>
		/// Not supported by this converter.
		/// </summary>
		/// <include file='Help/Xml.xml' path='Key/Converter[@name="ConvertBack"]/*'/>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Images are one-way only and cannot be converted back to a path.
			throw new NotImplementedException();
		}
	}
}
