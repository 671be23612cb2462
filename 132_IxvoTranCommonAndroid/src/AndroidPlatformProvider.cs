/*
 * Supplies the Android side of IPlatformProvider: reflection lookups, image sizing and a display
 * service. Image sizes come either from decoding only the bounds of a drawable resource or, for
 * embedded images, from a number in the file name. Text rendering returns the text unchanged, and
 * keyboard notifications do nothing.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Android.Graphics;

namespace IxvoTran.Common.Android
{
    public class AndroidPlatformProvider : IPlatformProvider
    {
        public ConstructorInfo GetConstructor(Type type, Type[] parameters)
        {
            return type.GetConstructor(parameters);
        }

        public PlatformType PlatformType => PlatformType.Android;

        public string GetRenderedText(string text, 
            Font font, Drawing.Brush brush, Rectangle rect, Drawing.StringFormat format)
        {
            return text;
        }

        public Size GetImageSize(ImageSource source)
        {
            var graphics = Drawing.GraphicsFactory.CreateGraphics();
            return graphics.GetImageSize(source);
        }

        public Size GetImageSize(string fileName, bool isEmbedded)
        {
            var options = new global::Android.Graphics.BitmapFactory.Options();
            // Only the bounds are decoded, so no pixel data is loaded; the size is read from
            // OutWidth and OutHeight.
            options.InJustDecodeBounds = true;

            if (!isEmbedded)
            {
                var context = global::Android.App.Application.Context;
                if (context == null)
                    return Size.Zero;

                // Turns the file name into a drawable name for the lookup, so "icon-48.png"
                // becomes "icon_48".
                fileName = fileName.Replace('-', '_').Replace(".png", "");
                var imageResourceId = context.Resources.GetIdentifier(
                    fileName, "drawable", context.PackageName);
                global::Android.Graphics.BitmapFactory.DecodeResource(
                    context.Resources, imageResourceId, options);

                return new Size(options.OutWidth, options.OutHeight);
            }
            else
            {
                // Reads the digits before the first dot in the last six characters as both width
                // and height: "logo48.png" gives "48.png", then "48", so 48x48.
                var suffix = fileName.Substring(fileName.Length - Math.Min(6, fileName.Length));
                int dotIndex = suffix.IndexOf('.');
                suffix = suffix.Substring(0, dotIndex);
                int size = int.Parse(suffix);
                return new Size(size, size);
            }
        }

        public void AddKeyboardNotifications(Element elem)
        {
        }

        public PropertyInfo GetProperty(Type type, string name)
        {
            return type.GetProperty(name);
        }

        public IDisplayService GetDisplayService()
        {
            return new AndroidDisplayService();
        }

        public class AndroidDisplayService : IDisplayService
        {
            /// <summary>
            /// Fixed at 160 on both axes, whatever the device.
            /// </summary>
            public double DpiX => 160;
            public double DpiY => 160;
        }
    }
}
