/*
 * Maps system colors to shared SolidColorBrush instances through a private cache. The cache works
 * like the one in ColorBrushes but is separate from it, so an equal color fetched through both
 * classes yields two distinct brushes. Each property reads its SystemColors value on every get and
 * passes it to GetBrush, so the returned brush follows the current system color. If that color
 * changes, the next read finds no entry for the new value and creates another brush, while the old
 * one stays cached.
 */
using System.Collections.Generic;
using System.Windows.Media;
namespace App.MultiCalendarCells
{
	internal static class SystemBrushes
	{

		#region Cache

		/// <summary>
		/// Holds one brush per distinct color seen so far; it only grows, since nothing removes
		/// entries.
		/// </summary>
		private static Dictionary<Color, SolidColorBrush> brushCache = new Dictionary<Color, SolidColorBrush>();
		/// <summary>
		/// Looks up the color first and returns the stored brush on a hit; otherwise it builds,
		/// stores and returns a new one. Add runs only after TryGetValue missed, so the key is new
		/// at that point.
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
		/// <summary>
		/// A read returns a brush whose color matches the system value at that moment; a caller
		/// holding an earlier brush keeps the old color.
		/// </summary>
		public static SolidColorBrush ActiveBorderBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.ActiveBorderColor);
			}
		}

		public static SolidColorBrush ActiveCaptionBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.ActiveCaptionColor);
			}
		}

		public static SolidColorBrush ActiveCaptionTextBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.ActiveCaptionTextColor);
			}
		}

		public static SolidColorBrush AppWorkspaceBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.AppWorkspaceColor);
			}
		}

		public static SolidColorBrush ControlBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.ControlColor);
			}
		}

		public static SolidColorBrush ControlDarkBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.ControlDarkColor);
			}
		}

		public static SolidColorBrush ControlDarkDarkBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.ControlDarkDarkColor);
			}
		}

		public static SolidColorBrush ControlLightBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.ControlLightColor);
			}
		}

		public static SolidColorBrush ControlLightLightBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.ControlLightLightColor);
			}
		}

		public static SolidColorBrush ControlTextBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.ControlTextColor);
			}
		}

		public static SolidColorBrush DesktopBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.DesktopColor);
			}
		}

		public static SolidColorBrush GrayTextBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.GrayTextColor);
			}
		}

		public static SolidColorBrush HighlightBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.HighlightColor);
			}
		}

		public static SolidColorBrush HighlightTextBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.HighlightTextColor);
			}
		}

		public static SolidColorBrush InactiveBorderBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.InactiveBorderColor);
			}
		}

		public static SolidColorBrush InactiveCaptionBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.InactiveCaptionColor);
			}
		}

		public static SolidColorBrush InactiveCaptionTextBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.InactiveCaptionTextColor);
			}
		}

		public static SolidColorBrush InfoBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.InfoColor);
			}
		}

		public static SolidColorBrush InfoTextBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.InfoTextColor);
			}
		}

		public static SolidColorBrush MenuBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.MenuColor);
			}
		}

		public static SolidColorBrush MenuTextBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.MenuTextColor);
			}
		}

		public static SolidColorBrush ScrollBarBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.ScrollBarColor);
			}
		}

		public static SolidColorBrush WindowBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.WindowColor);
			}
		}

		public static SolidColorBrush WindowFrameBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.WindowFrameColor);
			}
		}

		/// <summary>
		/// Because the cache is keyed by color, any two properties whose system colors are
		/// currently equal return the very same brush instance.
		/// </summary>
		public static SolidColorBrush WindowTextBrush
		{
			get
			{
				return GetBrush(System.Windows.SystemColors.WindowTextColor);
			}
		}
	}
}
