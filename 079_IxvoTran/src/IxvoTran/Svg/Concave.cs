/*
 * Traces the outline of the non-transparent pixels in a bitmap using marching squares. DoMarch
 * copies every pixel's alpha into a row-major byte buffer and takes the first non-zero pixel as
 * the start. From there it walks grid corners until it returns to the start or reaches a corner
 * with no direction. Each step samples the four pixels around the current corner through Get. The
 * state and previousState fields keep the last direction so the two diagonal cases can choose a
 * side.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Builds the concave edge of a set of points.
	/// </summary>
	public class Concave
	{
		private Bitmap bmp;
		/// <summary>
		/// Holds the direction of the step before the current one; it is read only to settle the
		/// diagonal cases 6 and 9.
		/// </summary>
		private MarchDirection previousState;
		private MarchDirection state;
		private byte[] buffer;

		public Concave(Bitmap bitmap)
		{
			bmp = bitmap;
		}

		/// <summary>
		/// Finds the concave edge of the set of points.
		/// </summary>
		/// <returns>A <see cref="List&lt;PointF&gt;"/> with the points that build the concave edge.</returns>
		public List<PointF> DoMarch()
		{
			// Pixel (x, y) lands at index x + y * Width, which is the layout that Get and
			// StartPixel index by.
			var temp = new List<byte>();

			for (int y = 0; y < bmp.Height; y++)
				for (int x = 0; x < bmp.Width; x++)
					temp.Add(bmp.GetPixel(x, y).A);

			buffer = new byte[temp.Count];
			temp.CopyTo(buffer);

			// With no opaque pixel this point is (0, 0), where every sample is empty, so the
			// outline is just that single point.
			PointF p = StartPixel();

			return MarchAroundShape((int)p.X, (int)p.Y);
		}

		private PointF StartPixel()
		{
			for (int i = 0; i < buffer.Length; i++)
				if (buffer[i] > 0)
					return new PointF(i % bmp.Width, i / bmp.Width);

			return PointF.Empty;
		}

		private List<PointF> MarchAroundShape(int x, int y)
		{
			if (x < 0)
				x = 0;
			if (x > bmp.Width)
				x = bmp.Width;
			if (y < 0)
				y = 0;
			if (y > bmp.Height)
				y = bmp.Height;

			var outline = new List<PointF>();
			int xx = x, yy = y;

			do
			{
				DoMarchingSquares(xx, yy);

				if (xx >= 0 && xx <= bmp.Width && yy >= 0 && yy <= bmp.Height)
					outline.Add(new PointF(xx, yy));

				if (state == MarchDirection.none)
					break;

				switch (state)
				{
					case MarchDirection.north:
						yy--;
						break;
					case MarchDirection.west:
						xx--;
						break;
					case MarchDirection.south:
						yy++;
						break;
					case MarchDirection.east:
						xx++;
						break;
				}
			} while (xx != x || yy != y);

			return outline;
		}

		private void DoMarchingSquares(int x, int y)
		{
			// Corner (x, y) is the top-left corner of pixel (x, y). At the start pixel only
			// downRight is set, because the scan found nothing above it or to its left, so square
			// is 8 and the walk first heads south.
			bool upLeft = Get(x - 1, y - 1);
			bool upRight = Get(x, y - 1);
			bool downLeft = Get(x - 1, y);
			bool downRight = Get(x, y);

			previousState = state;

			int square = 0;
			if (upLeft) square |= 1;
			if (upRight) square |= 2;
			if (downLeft) square |= 4;
			if (downRight) square |= 8;

			switch (square)
			{
				case 1:
					state = MarchDirection.north;
					break;
				case 2:
					state = MarchDirection.east;
					break;
				case 3:
					state = MarchDirection.east;
					break;
				case 4:
					state = MarchDirection.west;
					break;
				case 5:
					state = MarchDirection.north;
					break;
				case 6:
					// Here upRight and downLeft are set: arriving northward turns west, otherwise
					// east, so the approach direction picks the side.
					if (previousState == MarchDirection.north)
						state = MarchDirection.west;
					else
						state = MarchDirection.east;
					break;
				case 7:
					state = MarchDirection.east;
					break;
				case 8:
					state = MarchDirection.south;
					break;
				case 9:
					if (previousState == MarchDirection.east)
						state = MarchDirection.north;
					else
						state = MarchDirection.south;
					break;
				case 10:
					state = MarchDirection.south;
					break;
				case 11:
					state = MarchDirection.south;
					break;
				case 12:
					state = MarchDirection.west;
					break;
				case 13:
					state = MarchDirection.north;
					break;
				case 14:
					state = MarchDirection.west;
					break;
				default:
					state = MarchDirection.none;
					break;
			}
		}

		private bool Get(int x, int y)
		{
			if (x < 0 || x >= bmp.Width || y < 0 || y >= bmp.Height)
				return false;

			if (buffer[x + (y * bmp.Width)] > 0)
				return true;

			return false;
		}
	}
}
