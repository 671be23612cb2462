/*
 * Reports Android as the platform, passes reflection lookups straight to System.Type, builds
 * Android menu buttons, and measures images from a size encoded in embedded file names or from the
 * bounds of drawable resources.
 */
using Android.Graphics;
using System;
using System.Reflection;
using Xamarin.Forms;

namespace IxvoTran.Scheduling.Android
{
	internal class AndroidPlatformProvider : IPlatformProvider
	{
		public PropertyInfo GetProperty(System.Type type, string name)
		{
			return type.GetProperty(name);
		}

		public ConstructorInfo GetConstructor(System.Type type, System.Type[] parameters)
		{
			return type.GetConstructor(parameters);
		}

		public IMenuButton CreateMenuButton(ImageSource source, Size imageSize, Size buttonSize, Drawing.Pen stroke, Drawing.Brush fillBrush)
		{
			return new AndroidMenuButton(source, imageSize, buttonSize, stroke, fillBrush);
		}

		public Size GetImageSize(string fileName, bool isEmbedded)
		{
			// InJustDecodeBounds makes DecodeResource fill only OutWidth and OutHeight, without
			// allocating pixel data.
			BitmapFactory.Options options = new BitmapFactory.Options
			{
				InJustDecodeBounds = true,
			};

			if (isEmbedded)
			{
				// load image width & height from file name
				string oneImageSize = fileName.Substring(fileName.Length - Math.Min(6, fileName.Length));
				// The digits before the first dot are taken as both width and height, e.g.
				// "icon32.png" gives "32.png", then 32 by 32.
				int nPicturePos = oneImageSize.IndexOf('.');
				int nPictureSize = Int32.Parse(oneImageSize.Substring(0, nPicturePos));

				return new Size(nPictureSize, nPictureSize);
			}
			else
			{
				// Turns the file name into a drawable resource name, e.g. "my-icon.png" becomes
				// "my_icon".
				fileName = fileName.Replace('-', '_').Replace(".png", "");
				int id =
					Forms.Context.Resources.GetIdentifier(
						fileName,
						"drawable",
						Forms.Context.PackageName);
				BitmapFactory.DecodeResource(Forms.Context.Resources, id, options);
				return new Size(options.OutWidth, options.OutHeight);
			}
		}

		public PlatformType PlatformType => PlatformType.Android;
	}
}
