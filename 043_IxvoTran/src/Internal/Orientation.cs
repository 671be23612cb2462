/*
 * Declares a two-value internal enum distinguishing vertical from horizontal.
 */
namespace Internal
{
    internal enum Orientation
    {
        /// <summary>
        /// First member is zero, so an uninitialized Orientation reads as Vertical.
        /// </summary>
        Vertical,

        Horizontal
    }
}
