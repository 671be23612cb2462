/*
 * Holds an RGBA image in memory as raw PNG scanlines and hands them to PngEncoder for output.
 * Width and Height must be set first. The first SetPixel allocates the buffer, and after that any
 * size change is refused. Problems never throw; they are reported through the ImageError event and
 * pass silently when nobody subscribes.
 */
using System;
using System.Windows.Media;
using System.IO;

/// <exclude/>
namespace A {
internal class PngImage {

#region Members

	int width;
	int height;
	bool allocated = false;
	byte[] data;
	int rowSize;

#endregion

#region Constructor

	/// <summary>
	/// No handler can be subscribed yet, so a non-positive size here raises no visible error and
	/// leaves the field at 0.
	/// </summary>
	public PngImage (int W, int H) {
		Width = W;
		Height = H;
	}

	internal class ImageErrorEventArgs : EventArgs {
		private string message = string.Empty;

		public string ErrorMessage {
			get { return message; }
			set { message = value; }
		}
	}

	public event EventHandler <ImageErrorEventArgs>ImageError;

	public int Width {
		get { return width; }
		set {
			if (allocated) {
				OnError (StringTable.Get (3073));
				return;
			}

			if (value <= 0) {
				OnError (StringTable.Get (3217));
				return;
			}

			width = value;
		}
	}

	public int Height {
		get { return height; }
		set {
			if (allocated) {
				OnError (StringTable.Get (3296));
				return;
			}

			if (value <= 0) {
				OnError (StringTable.Get (3442));
				return;
			}

			height = value;
		}
	}

#endregion

	public void SetPixel (int X, int Y, Color color) {
		SetPixel (X, Y, color.R, color.G, color.B, color.A);
	}

	public void SetPixel (int X, int Y, byte r, byte g, byte b, byte a) {
		if (! allocated) {
			// Each row is one filter byte plus four bytes per pixel, so a width of 3 gives 13
			// bytes per row.
			rowSize = width * 4 + 1;
			data = new byte [rowSize * height];

			// Filter type is always none
			for (int i = 0; i < height; ++i)
				data [i * rowSize] = 0;

			allocated = true;
		}

		if (X >= width || X < 0) {
			OnError (StringTable.Get (3523));
			return;
		} else if (Y >= height || Y < 0) {
			OnError (StringTable.Get (3644));
			return;
		}

		// The +1 skips the row's filter byte. For width 3, pixel (2,1) starts at 13*1 + 2*4 + 1 =
		// 22.
		int offset = rowSize * Y + X * 4 + 1;
		data [offset] = r; // R
		data [offset + 1] = g; // G
		data [offset + 2] = b; // B
		data [offset + 3] = a; // A
	}

	public Color GetPixel (int x, int y) {
		if (x >= width || x < 0) {
			OnError (StringTable.Get (3523));
			return new Color ();
		} else if (y >= height || y < 0) {
			OnError (StringTable.Get (3644));
			return new Color ();
		}

		// Before any SetPixel there is no buffer, so an in-range read returns a default, all-zero
		// Color.
		Color result = new Color ();
		if (! allocated)
			return result;
		int offset = rowSize * y + x * 4 + 1;
		result.R = data [offset];
		result.G = data [offset + 1];
		result.B = data [offset + 2];
		result.A = data [offset + 3];
		return result;
	}

	/// <summary>
	/// Raises ImageError and returns null if no pixel was ever set.
	/// </summary>
	public Stream Save () {
		Stream result;
		if (! allocated) {
			OnError (StringTable.Get (3761));
			result = null;
		} else {
			result = PngEncoder.Encode (data, width, height);
		}

		return result;
	}

	void OnError (string message) {
		if (ImageError != null) {
			ImageErrorEventArgs args = new ImageErrorEventArgs ();
			args.ErrorMessage = message;
			ImageError (this, args);
		}
	}
}
}
