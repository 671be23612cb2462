// Stand-in for the platform services that a Xamarin.Forms platform project registers in
// DependencyService (AndroidPlatformProvider, AndroidGraphicsFactory, AndroidChartPlatformProvider
// and their iOS and UWP kin): reflection lookups, image sizes read from PNG headers, the display
// density, a recording canvas (StandInGraphics) and the radial menu's items. Install() puts them
// and the Xamarin.Forms platform services in place, without Forms.Init.
using System;
using System.IO;
using System.Reflection;
using IxvoTran;
using IxvoTran.Charting;
using IxvoTran.Drawing;

namespace Xamarin.Forms.StandIn
{
	using Brush = IxvoTran.Drawing.Brush;

	public class StandInPlatformProvider : IChartPlatformProvider, IDisplayService
	{
		public static void Install()
		{
			Device.PlatformServices = new PlatformServices();
			DependencyService.Register<Xamarin.Forms.Internals.ISystemResourcesProvider, SystemResourcesProvider>();
			DependencyService.Register<IPlatformProvider, StandInPlatformProvider>();
			DependencyService.Register<IChartPlatformProvider, StandInPlatformProvider>();
			DependencyService.Register<IGraphicsFactory, StandInGraphicsFactory>();
		}

		public PropertyInfo GetProperty(Type type, string name) => type.GetRuntimeProperty(name);

		public ConstructorInfo GetConstructor(Type type, Type[] parameters) => type.GetConstructor(parameters);

		public Size GetImageSize(string fileName, bool isEmbedded)
		{
			if (!isEmbedded)
				return File.Exists(fileName) ? PngSize(File.OpenRead(fileName)) : Size.Zero;
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
				if (!assembly.IsDynamic && Array.IndexOf(assembly.GetManifestResourceNames(), fileName) >= 0)
					return PngSize(assembly.GetManifestResourceStream(fileName));
			return Size.Zero;
		}

		public Size GetImageSize(ImageSource source) => ImageSize(source);

		public void AddKeyboardNotifications(Element e) { }

		public string GetRenderedText(string text, Font font, Brush brush, Rectangle rect, StringFormat format) => text;

		public PlatformType PlatformType => PlatformType.Android;

		public IMenuItem CreateMenuItem(ImageSource source, Size buttonSize, Pen strokeColor, Brush fillBrush, Size imageSize) =>
			new StandInMenuItem(source, buttonSize, strokeColor, fillBrush, imageSize);

		public IDisplayService GetDisplayService() => this;

		public double DpiX => 160;

		public double DpiY => 160;

		internal static Size ImageSize(ImageSource source)
		{
			if (source is FileImageSource file)
				return File.Exists(file.File) ? PngSize(File.OpenRead(file.File)) : Size.Zero;
			if (source is StreamImageSource stream && stream.Stream != null)
				return PngSize(stream.Stream(System.Threading.CancellationToken.None).Result);
			return Size.Zero;
		}

		// Width and height stand big-endian at bytes 16 and 20 of a PNG (its IHDR chunk).
		static Size PngSize(Stream stream)
		{
			using (stream)
			{
				var header = new byte[24];
				if (stream == null || stream.Read(header, 0, 24) < 24 || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
					return Size.Zero;
				return new Size(BigEndian(header, 16), BigEndian(header, 20));
			}
		}

		static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
	}

	public class StandInGraphicsFactory : IGraphicsFactory
	{
		public bool IsContextReady => true;
		public IGraphics CreateGraphics() => new StandInGraphics();
		public IGraphics CreateImageGraphics(Rectangle bounds) => new StandInGraphics(bounds);
		public IGraphicsPath CreatePath() => new StandInGraphicsPath();
		public IGraphicsPath CreatePath(FillMode fillMode) => new StandInGraphicsPath(fillMode);

		public IGraphicsPath CreatePath(Rectangle rect)
		{
			var path = new StandInGraphicsPath();
			path.AddRectangle(rect);
			return path;
		}

		public IMatrix CreateMatrix() => new StandInMatrix();
	}
}
