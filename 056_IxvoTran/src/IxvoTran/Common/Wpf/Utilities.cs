using System;
using System.Linq;
using System.Windows;
using WPF = System.Windows.Media;

namespace IxvoTran.Common.Wpf
{
	/// <summary>
	/// Utility class for useful functions.
	/// </summary>
	public class Utilities
	{
		/// <summary>
		/// Converts angle from degrees to radians.
		/// </summary>
		/// <param name="degrees">The angle to convert.</param>
		/// <returns>The converted value.</returns>
		public static double Radians(double degrees)
		{
			// 90 degrees gives PI / 2; no range is enforced, so 540 gives 3 * PI.
			return degrees / 180 * Math.PI;
		}

		/// <summary>
		/// Calculates distance between coordinate system origin and a point.
		/// </summary>
		/// <param name="x">X axis of the point.</param>
		/// <param name="y">Y axis of the point.</param>
		/// <returns>The distance.</returns>
		public static double Distance(double x, double y)
		{
			return Math.Sqrt(x * x + y * y);
		}

		/// <summary>
		/// Converts polar coordinates to cartesian.
		/// </summary>
		/// <param name="coordCenter">The coordinate system center.</param>
		/// <param name="a">The angle of the point.</param>
		/// <param name="r">The radius of the point.</param>
		/// <returns>The cartesian coordinates.</returns>
		public static Point PolarToCartesian(Point coordCenter, double a, double r)
		{
			double rad = Radians(a);
			double x = coordCenter.X + Math.Cos(rad) * r;
			// Y is subtracted because screen Y grows downward, so positive angles turn
			// counter-clockwise on screen; a = 90, r = 10 around (0, 0) gives (0, -10).
			double y = coordCenter.Y - Math.Sin(rad) * r;

			return new Point(x, y);
		}

		/// <summary>
		/// Converts cartesian coordinatess to polar.
		/// </summary>
		/// <param name="coordCenter">The coordinate system center.</param>
		/// <param name="point">Point to convert.</param>
		/// <param name="a">The angle.</param>
		/// <param name="r">The radius.</param>
		public static void CartesianToPolar(Point coordCenter, Point point, ref double a, ref double r)
		{
			// A point on the center has no defined angle, so both outputs are set to zero instead
			// of dividing zero by zero.
			if (coordCenter == point)
			{
				a = 0;
				r = 0;
				return;
			}

			double x = point.X - coordCenter.X;
			double y = point.Y - coordCenter.Y;
			r = Distance(x, y);
			// Y is negated to match PolarToCartesian's upward angles. Atan alone only covers -90
			// to 90 degrees; x == 0 gives an infinite ratio and so ±90.
			a = Math.Atan(-y / x) * 180.0 / Math.PI;
			// Points left of the center are shifted by half a turn, so results run from -90 to 270
			// degrees; (-1, 0) gives 180.
			if (x < 0) a += 180;
		}

		internal static WPF.Color BlendColors(WPF.Color c1, WPF.Color c2)
		{
			// Channels are summed as int before halving, so 255 + 255 cannot overflow a byte; odd
			// sums round down, 255 and 0 give 127.
			return WPF.Color.FromArgb(
			   (byte)((c1.A + c2.A) / 2),
			   (byte)((c1.R + c2.R) / 2),
			   (byte)((c1.G + c2.G) / 2),
			   (byte)((c1.B + c2.B) / 2));
		}

		/// <summary>
		/// Gets the already loaded <see cref="System.Type"/> instance by specifying its type.
		/// </summary>
		/// <param name="typeName">The full name of the <see cref="System.Type"/>.</param>
		/// <returns>A <see cref="System.Type"/> if the type is loaded, null otherwise.</returns>
		/// <remarks>It is useful when knowing type assembly access cannot be used.</remarks>
		public static System.Type GetLoadedType(string typeName)
		{
			// Only assemblies already in the current domain are searched, and nothing is loaded;
			// the first assembly that defines the name wins.
			foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				System.Type type = assembly.GetType(typeName, false);
				if (type != null)
					return type;
			}

			return null;
		}

		/// <summary>
		/// Gets the already loaded <see cref="System.Type"/> instance by specifying its type.
		/// </summary>
		/// <param name="typeName">The full name of the <see cref="System.Type"/>.</param>
		/// <param name="asmName">The assembly name  who declared type.</param>
		/// <returns>A <see cref="System.Type"/> if the type is loaded, null otherwise.</returns>
		/// <remarks>It is useful when knowing type assembly access cannot be used.</remarks>
		public static System.Type GetLoadedType(string typeName, string asmName)
		{
			foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				// Matching uses the simple name only, so version and culture are ignored. Only the
				// first matching assembly is asked for the type, even if it does not define it.
				if (assembly.GetName().Name == asmName)
					return assembly.GetType(typeName, false);
			}

			return null;
		}

		/// <summary>
		/// Gets the already loaded <see cref="System.Reflection.Assembly"/> instance by specifying assembly name.
		/// </summary>
		/// <param name="asmName">The <see cref="System.Reflection.Assembly.FullName"/> of the assembly.</param>
		/// <returns>
		/// A <see cref="System.Reflection.Assembly"/> if the assembly with the specified name is loaded, null otherwise.
		/// </returns>
		public static System.Reflection.Assembly GetLoadedAssembly(string asmName)
		{
			foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				// This compares against the full display name, so a simple name alone never
				// matches.
				if (assembly.FullName == asmName)
					return assembly;
			}

			return null;
		}
	}
}
