using Xamarin.Forms;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Describes a factory for graphics objects.
	/// </summary>
	public interface IGraphicsFactory
	{
		/// <summary>
		/// Gets whether graphics context has been properly initialized.
		/// </summary>
		bool IsContextReady { get; }

		/// <summary>
		/// Creates graphics context.
		/// </summary>
		IGraphics CreateGraphics();

		/// <summary>
		/// Creates a graphics path.
		/// </summary>
		IGraphicsPath CreatePath();

		/// <summary>
		/// Creates a graphics path.
		/// </summary>
		IGraphicsPath CreatePath(FillMode fillMode);

		/// <summary>
		/// Creates a graphics path.
		/// </summary>
		IGraphicsPath CreatePath(Rectangle rect);

		/// <summary>
		/// Creates a transformation matrix.
		/// </summary>
		IMatrix CreateMatrix();
	}
}
