using System;
using System.Windows.Media;

namespace IxvoTran.Reporting.Silverlight.Export
{
    /// <summary>
    /// A class that holds information for custom actions performed 
    /// before an image is encoded to the PDF output.
    /// </summary>
    public class ImageEncodeEventArgs : EventArgs
    {
        /// <summary>
        /// The image is handed over untouched. Result starts as null until a handler fills it in.
        /// </summary>
        internal ImageEncodeEventArgs(ImageSource image)
        {
            Image = image;
        }

        /// <summary>
        /// The image in source format.
        /// </summary>
        public ImageSource Image { get; private set; }

        /// <summary>
        /// Results of the encoding process.
        /// </summary>
        public byte[] Result { get; set; }
    }
}
