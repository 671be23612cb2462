using System.Windows.Forms;

namespace IxvoTran.Charting.WinForms
{
	/// <summary>
	/// Provides custom cursors used by the chart.
	/// </summary>
	public class CustomCursor
	{
		private static Cursor zoomCursor;

		/// <summary>
		/// The cursor is built once for the type and shared by every chart.
		/// </summary>
		static CustomCursor()
		{
			zoomCursor = new Cursor(global::IxvoTran.Charting.WinForms.Properties.Resources.zoom.GetHicon());
		}

		public CustomCursor()
		{
		}

		public static Cursor ZoomCursor
		{
			get { return zoomCursor; }
		}
	}
}
