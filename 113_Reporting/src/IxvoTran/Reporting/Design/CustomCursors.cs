using System;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace IxvoTran.Reporting.Design
{
	/// <summary>
	/// Provides custom cursors in original style.
	/// </summary>
	internal static class CustomCursors
	{
		/// <summary>
		/// Predefined cursor.
		/// </summary>
		static Cursor _rotate;

		/// <summary>
		/// Initializes the cursors.
		/// </summary>
		/// <param name="manager">A <see cref="ResourceManager"/> object.</param>
		internal static void Init(ResourceManager manager)
		{
			// Later calls do nothing, so only the first ResourceManager is used.
			if (_rotate != null)
				return;

			// A missing or invalid "cur_rotate" resource falls back to the arrow cursor, so Rotate
			// is non-null after Init. If the Cursor constructor throws, the stream is not closed.
			try
			{
				MemoryStream stream = null;
				stream = new MemoryStream((byte[])manager.GetObject("cur_rotate"));
				_rotate = new Cursor(stream);
				stream.Close();
			}
			catch (Exception)
			{
				_rotate = Cursors.Arrow;
			}
		}
		
		/// <summary>
		/// Gets the rotate cursor.
		/// </summary>
		public static Cursor Rotate
		{
			get
			{
				return _rotate;
			}
		}
	}
}
