using Xamarin.Forms;

namespace IxvoTran.Drawing
{
    /// <summary>
	/// Provides a static orientation-independent API for manipulations with (graphics, path, matrix) objects.
	/// </summary>
	/// <remarks>
	/// This utility class is not designed to be instantiated. It is a container
	/// for methods that create platform-specific Graphics, Path and Matrix objects.
	/// </remarks>
	public static class GraphicsFactory
    {
        /// <summary>
        /// Creates a graphics object that can be used to draw on the screen.
        /// </summary>
        /// <returns>Instance of a platform-specific graphics object.</returns>
        public static IGraphics CreateGraphics()
        {
            // Each call resolves the platform implementation again; a platform project must
            // register an IGraphicsFactory before drawing, or the Get call has nothing to return.
            return DependencyService.Get<IGraphicsFactory>().CreateGraphics();
        }

        /// <summary>
        /// Creates a graphics object that can be used to create vector images.
        /// </summary>
        public static IGraphics CreateImageGraphics(Rectangle bounds)
        {
            // The bounds are passed unchanged to the platform implementation, which decides how
            // they size the vector image.
            return DependencyService.Get<IGraphicsFactory>().CreateImageGraphics(bounds);
        }

        /// <summary>
        /// Creates a path-like object.
        /// </summary>
        /// <returns>Platform-specific path instance.</returns>
        public static IGraphicsPath CreatePath()
        {
            return DependencyService.Get<IGraphicsFactory>().CreatePath();
        }

        /// <summary>
        /// Creates a path-like object.
        /// </summary>
        /// <param name="fillMode">Determines whether the interior of the path is filled alternate or winding mode.</param>
        /// <returns>Platform-specific path instance.</returns>
        public static IGraphicsPath CreatePath(FillMode fillMode)
        {
            // The fill mode affects only how the platform path fills self-intersecting or nested
            // outlines.
            return DependencyService.Get<IGraphicsFactory>().CreatePath(fillMode);
        }

        /// <summary>
        /// Creates a path-like object representing a rectangle.
        /// </summary>
        /// <param name="rect">Bounds of the rectangle.</param>
        /// <returns>Platform-specific path instance.</returns>
        public static IGraphicsPath CreatePath(Rectangle rect)
        {
            return DependencyService.Get<IGraphicsFactory>().CreatePath(rect);
        }

        /// <summary>
        /// Creates a matrix object.
        /// </summary>
        /// <returns>Platform-specific matrix object instance.</returns>
        public static IMatrix CreateMatrix()
        {
            return DependencyService.Get<IGraphicsFactory>().CreateMatrix();
        }

        /// <summary>
        /// Returns value indicating whether the context providing access to the 
        /// underlying platform subsystem is initialized and measuring action can be performed.
        /// </summary>
        public static bool IsContextReady
        {
            get
            {
                // Check this before measuring, since the platform context may not exist yet early
                // in the app's start-up.
                return DependencyService.Get<IGraphicsFactory>().IsContextReady;
            }
        }
    }
}
