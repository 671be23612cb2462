using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Converts a picture's image (the model keeps a System.Drawing image) to a WPF image source for
	/// the PicturePresenter's template.
	/// </summary>
	public class GdiImageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var image = value as System.Drawing.Image;
			if (image == null)
				return null;

			var stream = new MemoryStream();
			image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
			stream.Position = 0;

			var source = new BitmapImage();
			source.BeginInit();
			source.CacheOption = BitmapCacheOption.OnLoad;
			source.StreamSource = stream;
			source.EndInit();
			source.Freeze();
			return source;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
