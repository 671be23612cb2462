using System.IO;

namespace IxvoTran.Vsx
{
    /// <summary>
    /// Converts stencil colors and images to and from the platform's types. A
    /// <see cref="Stencil{TColor, TImage}"/> passes every color and image through it.
    /// </summary>
    /// <typeparam name="TColor">Platform color type.</typeparam>
    /// <typeparam name="TImage">Platform image type.</typeparam>
    public interface IPlatformHelper<TColor, TImage>
        where TColor : struct
    {
        /// <summary>
        /// Creates a color from its text in a stencil, as written by <see cref="ToString(TColor)"/>.
        /// </summary>
        TColor CreateColor(string value);

        /// <summary>
        /// Creates a color from its red, green and blue components (0 to 255), as the RGB function
        /// of a shape formula does.
        /// </summary>
        TColor CreateColor(int red, int green, int blue);

        /// <summary>
        /// Gets the red component of the specified color.
        /// </summary>
        int GetR(TColor color);

        /// <summary>
        /// Gets the green component of the specified color.
        /// </summary>
        int GetG(TColor color);

        /// <summary>
        /// Gets the blue component of the specified color.
        /// </summary>
        int GetB(TColor color);

        /// <summary>
        /// Gets the text a stencil stores for the specified color.
        /// </summary>
        string ToString(TColor color);

        /// <summary>
        /// Reads an image from the specified stream.
        /// </summary>
        TImage CreateImage(Stream stream);

        /// <summary>
        /// Writes the specified image to the stream.
        /// </summary>
        void SaveImage(Stream stream, TImage image);
    }
}
