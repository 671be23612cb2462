/*
 * Hands out shared SolidColorBrush instances for a fixed set of colors. Each property asks
 * GetBrush for its color, so repeated reads get one cached brush per color instead of a new
 * allocation. Some colors come from the Colors class; the rest are built from explicit ARGB bytes
 * whose alpha of 255 makes them fully opaque.
 */
using System.Collections.Generic;
using System.Windows.Media;
namespace App.MultiCalendarCells
{
	internal static class ColorBrushes
	{

		#region Cache

		/// <summary>
		/// Keyed by Color value, so two properties producing equal colors would share one brush;
		/// entries are never removed.
		/// </summary>
		private static Dictionary<Color, SolidColorBrush> brushCache = new Dictionary<Color, SolidColorBrush>();
		/// <summary>
		/// On a hit it returns the stored brush; on a miss it creates, stores and returns a new
		/// one, so only the first call per color allocates.
		/// </summary>
		private static SolidColorBrush GetBrush(Color color)
		{
			SolidColorBrush brush = null;
			if (brushCache.TryGetValue(color, out brush))
			{
				return brush;
			}
			
			brush = new SolidColorBrush(color);
			brushCache.Add(color, brush);

			return brush;
		}
		#endregion

		#region Brushes

		public static SolidColorBrush Black
		{
			get
			{
				return GetBrush(Colors.Black);
			}
		}

		public static SolidColorBrush White
		{
			get
			{
				return GetBrush(Colors.White);
			}
		}

		public static SolidColorBrush Orange
		{
			get
			{
				return GetBrush(Colors.Orange);
			}
		}

		public static SolidColorBrush WhiteSmoke
		{
			get
			{
				return GetBrush(Color.FromArgb(255, 245, 245, 245));
			}
		}

		public static SolidColorBrush SlateBlue
		{
			get
			{
				return GetBrush(Color.FromArgb(255, 106, 90, 205));
			}
		}

		public static SolidColorBrush DarkSlateBlue
		{
			get
			{
				return GetBrush(Color.FromArgb(255, 72, 61, 139));
			}
		}

		public static SolidColorBrush SteelBlue
		{
			get
			{
				return GetBrush(Color.FromArgb(255, 70, 130, 180));
			}
		}

		public static SolidColorBrush LightSteelBlue
		{
			get
			{
				return GetBrush(Color.FromArgb(255, 176, 196, 222));
			}
		}

		public static SolidColorBrush Purple
		{
			get
			{
				return GetBrush(Colors.Purple);
			}
		}

		public static SolidColorBrush Violet
		{
			get
			{
				return GetBrush(Color.FromArgb(255, 238, 130, 238));
			}
		}

		public static SolidColorBrush CornflowerBlue
		{
			get
			{
				return GetBrush(Color.FromArgb(255, 100, 149, 237));
			}
		}

		public static SolidColorBrush Gray
		{
			get
			{
				return GetBrush(Colors.Gray);
			}
		}

		public static SolidColorBrush Silver
		{
			get
			{
				return GetBrush(Color.FromArgb(255, 192, 192, 192));
			}
		}

		public static SolidColorBrush Transparent
		{
			get
			{
				// Transparent goes through the same cache, so it is one shared instance like the
				// others.
				return GetBrush(Colors.Transparent);
			}
		}
		#endregion
	}
}
