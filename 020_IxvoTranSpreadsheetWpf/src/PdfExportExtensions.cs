using System.Drawing;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Pdf;
using Point = System.Windows.Point;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The conversions that PdfExporter calls as extension methods. Written from its calls.
	/// </summary>
	internal static class PdfExportExtensions
	{
		public static RectangleF ToRectangleF(this Rect rect)
		{
			if (rect.IsEmpty)
				return RectangleF.Empty;
			return new RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
		}

		public static PointF ToPointF(this Point point)
		{
			return new PointF((float)point.X, (float)point.Y);
		}

		public static System.Drawing.Drawing2D.Matrix ToSystemMatrix(this System.Windows.Media.Matrix matrix)
		{
			return new System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12,
				(float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY);
		}

		/// <summary>
		/// Elements report WPF's IsVisible; other visuals count as visible.
		/// </summary>
		public static bool IsVisible(this Visual visual)
		{
			var element = visual as UIElement;
			return element == null || element.IsVisible || element.Visibility == Visibility.Visible;
		}

		/// <summary>
		/// The page size in points (IxvoTran.Pdf's PageSizes; A4 where it has none), turned for
		/// landscape.
		/// </summary>
		public static SizeF Dimensions(this PageSize pageSize, PageOrientation orientation)
		{
			var field = typeof(PageSizes).GetField(pageSize.ToString());
			SizeF size = field != null ? (SizeF)field.GetValue(null) : PageSizes.A4;
			return orientation == PageOrientation.Landscape ? new SizeF(size.Height, size.Width) : size;
		}
	}
}
