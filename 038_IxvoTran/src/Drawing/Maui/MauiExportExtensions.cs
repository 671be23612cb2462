// Written for the MAUI flavour from its callers (045's Visio writer: RenderGraphics, ExportShape,
// GraphicsExtensions): the members they call on the path and matrix interfaces and on Utilities,
// which those types don't declare. MauiGraphicsPath and MauiMatrix, the flavour's only
// implementations, hold them.
namespace IxvoTran.Drawing
{
	/// <summary>
	/// Members of <see cref="IGraphicsPath"/>, <see cref="IMatrix"/> and <see cref="IxvoTran.Utilities"/>
	/// that the Visio writer calls.
	/// </summary>
	public static class MauiExportExtensions
	{
		extension(IGraphicsPath path)
		{
			/// <summary>
			/// Creates an exact copy of the path.
			/// </summary>
			public IGraphicsPath Clone()
			{
				return ((MauiGraphicsPath)path).Clone();
			}

			/// <summary>
			/// Appends the figures of another path; with connect, its first figure continues the
			/// open figure of this one.
			/// </summary>
			public void AddPath(IGraphicsPath other, bool connect)
			{
				((MauiGraphicsPath)path).AddPath((MauiGraphicsPath)other, connect);
			}

			public void Dispose()
			{
				((MauiGraphicsPath)path).Dispose();
			}
		}

		extension(IMatrix matrix)
		{
			/// <summary>
			/// The six elements M11, M12, M21, M22, M31 (dx), M32 (dy).
			/// </summary>
			public float[] Elements
			{
				get { return ((MauiMatrix)matrix).Elements; }
			}
		}

		extension(IxvoTran.Utilities)
		{
			/// <summary>
			/// Pixels per MAUI point of the bitmaps the exporters draw on: one.
			/// </summary>
			public static double MauiPointScale
			{
				get { return 1; }
			}
		}
	}
}
