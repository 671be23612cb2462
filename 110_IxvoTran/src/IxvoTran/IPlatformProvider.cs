/*
 * Declares what each platform supplies to shared code: property and constructor lookups by
 * reflection, menu button creation, image sizes from file names and the running platform type.
 */
using System;
using System.Reflection;

namespace IxvoTran
{
    public interface IPlatformProvider
    {
        /// <exclude />
        PropertyInfo GetProperty(Type type, string name);

        /// <exclude />
        ConstructorInfo GetConstructor(Type type, Type[] parameters);

        IxvoTran.Scheduling.IMenuButton CreateMenuButton(Xamarin.Forms.ImageSource image, Xamarin.Forms.Size imageSize, Xamarin.Forms.Size buttonSize,
            IxvoTran.Drawing.Pen stroke, Drawing.Brush fillBrush);

        Xamarin.Forms.Size GetImageSize(string fileName, bool isEmbedded);

        /// <summary>
        /// Returns the platform on which this is executed.
        /// </summary>
        PlatformType PlatformType { get; }
    }

	/// <exclude />
	public enum PlatformType
	{
		/// <summary>
		/// Android is 0, and each later value is one more, in declared order.
		/// </summary>
		Android,
		IOS,
		WindowsMobile,
		UWP
	}
}
