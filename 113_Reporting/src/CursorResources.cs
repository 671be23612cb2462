/*
 * Loads the rotate cursor once from the "Rotate" resource bytes and falls back to the arrow cursor
 * on any failure; Rotate returns null until LoadRotateCursor runs.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.IO;
using System.Resources;
using IxvoTran.Reporting;

internal static class CursorResources
{
	private static Cursor rotateCursor;
	
	internal static void LoadRotateCursor(ResourceManager rm)
	{
		if (rotateCursor != null)
			return;

		try
		{
			MemoryStream stream = new MemoryStream((byte[])rm.GetObject("Rotate"));
			rotateCursor = new Cursor(stream);
			stream.Close();
		}
		catch (Exception)
		{
			rotateCursor = Cursors.Arrow;
		}
	}

	public static Cursor Rotate
	{
		get { return rotateCursor; }
	}
}
