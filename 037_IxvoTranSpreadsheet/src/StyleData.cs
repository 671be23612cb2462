using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Serialization stores one byte-array entry named "ArrayBuffer" instead of separate field
    /// values, so ToArray and FromArray must keep the same order: header, rectangle, region count,
    /// then each region.
    /// </summary>
    [Serializable]
    public class StyleData : ISerializable
    {
        internal StyleData(Rectangle sourceRect, List<PlainRegion> styleRegions)
        {
            SourceRect = sourceRect;
            StyleRegions = styleRegions;
        }
        
        /// <summary>
        /// This is the deserialization constructor. It rebuilds both properties from the buffer
        /// that GetObjectData stored.
        /// </summary>
        private StyleData(SerializationInfo information, StreamingContext context)
        {
            FromArray(information.GetValue("ArrayBuffer", typeof(byte[])));
        }

        void ISerializable.GetObjectData(SerializationInfo information, StreamingContext context)
        {
            information.AddValue("ArrayBuffer", ToArray(), typeof(byte[]));
        }

        private object ToArray()
        {
            var stream = new MemoryStream();

            BinaryContext context = new BinaryContext(null, stream, BinaryContext.LatestFormat);
            context.WriteHeader();

            context.WriteRectangle(SourceRect);

            // The count is written before the regions so that FromArray knows how many records to
            // read; three regions write 3 followed by three region records.
            context.WriteInt(StyleRegions.Count);
            foreach (var style in StyleRegions)
                context.WriteStyleRegion(style);

            stream.Flush();
            // Writing leaves the position at the end, so rewinding is needed or the read below
            // would copy nothing.
            stream.Seek(0, SeekOrigin.Begin);
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, (int)stream.Length);

            return buffer;
        }

        private void FromArray(object buffer)
        {
            // GetValue returns object, so the type is checked before the cast.
            if (!(buffer is byte[]))
                throw new ArgumentException("The buffer is not a byte array.");

            MemoryStream stream = new MemoryStream((byte[])buffer);

            BinaryContext context = new BinaryContext(null, stream, BinaryContext.LatestFormat);
            context.ReadHeader();

            SourceRect = context.ReadRectangle().Value;

            List<PlainRegion> styles = new List<PlainRegion>();
            var styleCount = context.ReadInt().Value;
            // Regions are read back in the order ToArray wrote them.
            for (int i = 0; i < styleCount; i++)
            {
                styles.Add(context.ReadStyleRegion(null));
            }
            StyleRegions = styles;
        }

        internal Rectangle SourceRect { get; private set; }

        internal List<PlainRegion> StyleRegions { get; private set; }
    }
}
