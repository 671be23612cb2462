/*
 * Keeps one SolidColorBrush per Color in a static dictionary and creates it the first time that
 * color is asked for. Each named property builds its Color and passes it to GetBrush, so repeated
 * reads of the same property return the same brush instance instead of a new one each time.
 * Properties built from hex components create a fully opaque color with alpha 255.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace IxvoTran.Scheduling
{
	static class Brushes
	{
		/// <summary>
		/// Keyed by Color value, and entries are only added and never removed, so the cache grows
		/// by one brush per distinct color requested.
		/// </summary>
		static Dictionary<Color, SolidColorBrush>
            brushes = new Dictionary<Color, SolidColorBrush>();

		static SolidColorBrush GetBrush(Color color)
		{
			SolidColorBrush brush = null;
			// On a cache hit the stored brush is returned; on a miss a new brush is created,
			// stored under that color and then returned.
			if (brushes.TryGetValue(color, out brush))
				return brush;

			brush = new SolidColorBrush(color);
			brushes.Add(color, brush);
			return brush;
		}

        public static SolidColorBrush Black
        {
			get { return GetBrush(Colors.Black); }
        }

        public static SolidColorBrush White
        {
			get { return GetBrush(Colors.White); }
        }

        public static SolidColorBrush Orange
        {
			get { return GetBrush(Colors.Orange); }
        }

		// 0xF5F5F5
		public static SolidColorBrush WhiteSmoke
		{
			// The Color is rebuilt on every read, but because it is used as a dictionary key by
			// value, each read still finds the one cached brush.
			get { return GetBrush(Color.FromArgb(255, 0xf5, 0xf5, 0xf5)); }
        }

		// 0x6A5ACD
		public static SolidColorBrush SlateBlue
		{
			get { return GetBrush(Color.FromArgb(255, 0x6a, 0x5a, 0xcd)); }
		}

		// 0x483D8B
		public static SolidColorBrush DarkSlateBlue
		{
			get { return GetBrush(Color.FromArgb(255, 0x48, 0x3d, 0x8b)); }
		}

		// 0x4682B4
		public static SolidColorBrush SteelBlue
		{
			get { return GetBrush(Color.FromArgb(255, 0x46, 0x82, 0xb4)); }
        }

		// 0xB0C4DE
		public static SolidColorBrush LightSteelBlue
		{
			get { return GetBrush(Color.FromArgb(255, 0xB0, 0xC4, 0xDE)); }
		}

        public static SolidColorBrush Purple
        {
			get { return GetBrush(Colors.Purple); }
        }

		// 0xEE82EE
		public static SolidColorBrush Violet
		{
			get { return GetBrush(Color.FromArgb(255, 0xee, 0x82, 0xee)); }
		}

		// 0x6495ed
		public static SolidColorBrush CornflowerBlue
		{
			get { return GetBrush(Color.FromArgb(255, 0x64, 0x95, 0xed)); }
		}
        
        public static SolidColorBrush Gray
        {
			get { return GetBrush(Colors.Gray); }
        }

		// 0xC0C0C0
		public static SolidColorBrush Silver
		{
			get { return GetBrush(Color.FromArgb(255, 192, 192, 192)); }
		}

        public static SolidColorBrush Transparent
        {
			// Colors.Transparent has alpha 0, yet it is cached like any other color.
			get { return GetBrush(Colors.Transparent); }
        }
    }
}
