using Sydadex.Sql;

namespace ValmeZo
{
    [SDL("IMAGE", SerializationModes.SimpleValue)]
    public class ImageBytes : IImageBytes
    {
        public byte[] Bytes { get; set; }

        public ImageBytes() { }

        public ImageBytes(byte[] bytes) => Bytes = bytes;
    }
}
