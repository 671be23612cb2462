// The images of the appointment, recurrence and task dialogs (Save, Delete, Bell, Recurrence).
// Their resource file is not part of this source: each image is a blank 16x16 placeholder.
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Scheduling.WinForms.Properties
{
	internal static class Resources
	{
		private static readonly Dictionary<string, Bitmap> images = new Dictionary<string, Bitmap>();

		private static Bitmap Placeholder(string name)
		{
			lock (images)
			{
				Bitmap image;
				if (!images.TryGetValue(name, out image))
				{
					image = new Bitmap(16, 16);
					images.Add(name, image);
				}
				return image;
			}
		}

		internal static Bitmap Save { get { return Placeholder("Save"); } }
		internal static Bitmap Delete { get { return Placeholder("Delete"); } }
		internal static Bitmap Bell { get { return Placeholder("Bell"); } }
		internal static Bitmap Recurrence { get { return Placeholder("Recurrence"); } }
	}
}
