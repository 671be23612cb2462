/*
 * Hands out shared SolidColorBrush instances for a fixed set of named colors, creating each brush
 * the first time its color is asked for. Every property passes a Color to GetBrush, which looks it
 * up in a static dictionary keyed by Color and stores a new brush on a miss, so later calls return
 * the same object. Some colors come from the Colors class and others are built from explicit ARGB
 * bytes with full alpha.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ReportLayout2
{
	/// <summary>
	/// Provides cached instances of SolidColorBrush objects created from the
	/// <see cref="System.Windows.Media.Colors"/> class. These cached objects may be reused to
	/// improve performance and memory efficiency.
	/// </summary>
	internal static class BrushCache
	{
        /// <summary>
        /// Entries are only ever added here and kept for the life of the application domain;
        /// properties that yield equal Color values share one entry.
        /// </summary>
        static Dictionary<Color, SolidColorBrush> cache = new Dictionary<Color, SolidColorBrush>();
        
        static SolidColorBrush GetBrush(Color color)
        {
            SolidColorBrush ret = null;
            // On a hit the stored brush itself is returned, so changing its Color or Opacity would
            // affect every caller holding it.
            if (cache.TryGetValue(color, out ret))
                return ret;
            ret = new SolidColorBrush(color);
            // TryGetValue has just reported the color missing, so Add does not meet an existing
            // key.
            cache.Add(color, ret);
            return ret;
        }


        public static SolidColorBrush Black
        {
            get { return GetBrush(Colors.Black); }
        }

        public static SolidColorBrush White
        {
            get { return GetBrush(Colors.White); }
        }

        public static SolidColorBrush Red
        {
            get { return GetBrush(Colors.Red); }
        }

        public static SolidColorBrush Orange
        {
            get { return GetBrush(Colors.Orange); }
        }

        public static SolidColorBrush WhiteSmoke
        {
            // Built from ARGB bytes with alpha 0xff, so the brush is fully opaque.
            get { return GetBrush(Color.FromArgb(0xff, 0xf5, 0xf5, 0xf5)); }
        }

        public static SolidColorBrush SlateBlue
        {
			get { return GetBrush(Color.FromArgb(0xff,0x6a,0x5a,0xcd)); }
        }

        public static SolidColorBrush DarkSlateBlue
        {
			get { return GetBrush(Color.FromArgb(0xff,0x48,0x3d,0x8b)); }
        }

        public static SolidColorBrush SteelBlue
        {
			get { return GetBrush(Color.FromArgb(0xff,0x46,0x82,0xb4)); }
        }

        public static SolidColorBrush LightSteelBlue
        {
			get { return GetBrush(Color.FromArgb(0xff,0xb0,0xc4,0xde)); }
        }

        public static SolidColorBrush Purple
        {
            get { return GetBrush(Colors.Purple); }
        }

        public static SolidColorBrush Violet
        {
            get { return GetBrush(Color.FromArgb(0xff, 0xee,0x82,0xee)); }
        }

        public static SolidColorBrush CornflowerBlue
        {
			get { return GetBrush(Color.FromArgb(0xff,0x64,0x95,0xed)); }
        }


        public static SolidColorBrush Gray
        {
            get { return GetBrush(Colors.Gray); }
        }

        public static SolidColorBrush Silver
        {
			get { return GetBrush(Color.FromArgb(0xff,0xc0,0xc0,0xc0)); }
        }

        public static SolidColorBrush Transparent
        {
            get { return GetBrush(Colors.Transparent); }
        }
	}
}
