// Stand-in for Silverlight's WriteableBitmap.Pixels (not in WPF): the bitmap's pixels as
// premultiplied ARGB integers, row by row. Here the array is a copy, made at the first read and
// made again after the bitmap changes; writing into it doesn't change the bitmap.
using System.Runtime.CompilerServices;

namespace System.Windows.Media.Imaging
{
	public static class WriteableBitmapPixels
	{
		static readonly ConditionalWeakTable<WriteableBitmap, int[]> copies = new ConditionalWeakTable<WriteableBitmap, int[]>();

		extension(WriteableBitmap bitmap)
		{
			public int[] Pixels
			{
				get
				{
					return copies.GetValue(bitmap, b =>
					{
						// One handler per copy: it goes with the copy it drops.
						EventHandler dropCopy = null;
						dropCopy = (sender, e) => { b.Changed -= dropCopy; copies.Remove(b); };
						b.Changed += dropCopy;
						BitmapSource source = b.Format == PixelFormats.Pbgra32
							? (BitmapSource)b : new FormatConvertedBitmap(b, PixelFormats.Pbgra32, null, 0);
						int[] pixels = new int[b.PixelWidth * b.PixelHeight];
						source.CopyPixels(pixels, b.PixelWidth * 4, 0);
						return pixels;
					});
				}
			}
		}
	}
}
