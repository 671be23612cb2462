/*
 * Gathers what varies by platform: reflection lookups, image sizes, keyboard notifications, text
 * rendering with a font, brush, rectangle and format, the platform type and a display service.
 * Callers should use the ImageSource overload of GetImageSize.
 */
using System;

namespace IxvoTran
{
	public interface IPlatformProvider
	{
		System.Reflection.PropertyInfo GetProperty(Type type, string name);
		System.Reflection.ConstructorInfo GetConstructor(Type type, Type[] parameters);

		[Obsolete("This method is deprecated. Use the GetImageSize(ImageSource) overload instead.")]
		Xamarin.Forms.Size GetImageSize(string fileName, bool isEmbedded);
		Xamarin.Forms.Size GetImageSize(Xamarin.Forms.ImageSource source);
		void AddKeyboardNotifications(Xamarin.Forms.Element e);
		string GetRenderedText(string text, Xamarin.Forms.Font font, Drawing.Brush brush, Xamarin.Forms.Rectangle rect, Drawing.StringFormat format);

		PlatformType PlatformType { get; }
		IDisplayService GetDisplayService();
	}
}
