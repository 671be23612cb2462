/*
 * Stores an RGBA image as rows of 4-byte pixels, each row prefixed with a PNG filter-type byte of
 * 0, so the buffer can be handed directly to PngEncoder. The buffer is allocated on the first
 * SetPixelArgb call, and from then on width and height cannot change. Invalid sizes, out-of-range
 * coordinates and encoding before any pixel is set are reported through the ImageError event
 * instead of exceptions. With no subscriber, they are ignored.
 */
using System;
using System.IO;

internal class PixelImage
{
    int width, height;
    bool started;
    byte[] imageData;
    int rowStride;

    public PixelImage( int width, int height)
    {
        Width = width;
        Height = height;
    }

    public int Width
    {
        get { return width; }
        set 
        {
            // After the first pixel is set, the buffer size is fixed by the current dimensions, so
            // any change is reported and ignored.
            if (started)
            {
                Error( "Images using SetColor can't change width");
                return;
            }

            if (value <= 0)
            {
                Error( "Image width must be greater than 0");
                return;
            }

            width = value;
        }
    }

    public int Height
    {
        get { return height; }
        set 
        {
            if (started)
            {
                Error( "Images using SetColor can't change height");
                return;
            }

            if (value <= 0)
            {
                Error( "Image height must be greater than 0");
                return;
            }

            height = value;
        }
    }

    public void SetPixel( int x, int y, System.Drawing.Color color)
    {
        this.SetPixelArgb( x, y, color.R, color.G, color.B, color.A);
    }

    public void SetPixelArgb( int x, int y, byte r, byte g, byte b, byte a)
    {
        if (!started)
        {
            // Each row takes one filter byte plus 4 bytes per pixel. A width of 3 gives 13 bytes
            // per row, and with a height of 2 the buffer is 26 bytes.
            rowStride = width * 4 + 1;
            imageData = new byte[rowStride * height];

            // Add filter type for each image row
            for( int i=0; i<height; i++)
            {
                imageData[i*rowStride] = 0x00;
            }

            started = true;
        }

        // An out-of-range pixel is reported and not written.
        if (x >= width || x < 0)
        {
            Error( "");
            return;
        }
        else if (y >= height || y < 0)
        {
            Error( "");
            return;
        }

        // Skips y whole rows, then the filter byte, then x pixels. For width 3, pixel (2,1) starts
        // at 13 + 8 + 1 = 22, and its bytes are stored as R, G, B, A.
        int pos = rowStride * y + x * 4 + 1;

        imageData[pos] = r;
        imageData[pos+1] = g;
        imageData[pos+2] = b;
        imageData[pos+3] = a;
    }

    public System.Drawing.Color GetPixel( int x, int y)
    {
        if (x >= width || x < 0)
        {
            Error( "");
            return new System.Drawing.Color();
        }
        else if (y >= height || y < 0)
        {
            Error( "");
            return new System.Drawing.Color();
        }
        // Before any pixel is set, no buffer exists, so an in-range read returns a Color whose
        // channels are all 0.
        if (!started)
            return new System.Drawing.Color();

        int pos = rowStride * y + x * 4 + 1;

        byte r = imageData[pos];
        byte g = imageData[pos+1];
        byte b = imageData[pos+2];

        return System.Drawing.Color.FromArgb( imageData[pos+3], r, g, b);
    }

    /// <summary>
    /// Returns null and raises ImageError when no pixel has been set. Otherwise it passes the
    /// buffer and dimensions to PngEncoder.CreatePngStream.
    /// </summary>
    public Stream ToPngStream()
    {
        Stream result;

        if (!started)
        {
            Error( "");
            result = null;
        }
        else
        {
            result = PngEncoder.CreatePngStream( imageData, width, height);
        }

        return result;
    }

    /// <summary>
    /// Creates the event arguments only when a handler is attached, and passes this image as the
    /// sender.
    /// </summary>
    void Error( string message)
    {
        if (this.ImageError != null)
        {
            ImageErrorEventArgs args = new ImageErrorEventArgs();
            args.ErrorMessage = message;
            this.ImageError( this, args);
        }
    }

    public event EventHandler<ImageErrorEventArgs> ImageError;

    internal class ImageErrorEventArgs : EventArgs
    {
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        /// <summary>
        /// Defaults to empty. Several checks above also report an empty message.
        /// </summary>
        string errorMessage = string.Empty;
    }
}
