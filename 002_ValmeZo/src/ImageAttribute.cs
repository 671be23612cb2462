using System;

namespace ValmeZo
{
    /// <summary>
    /// The icons of an enum member: a small one and a large one (24 or 32 pixels).
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class ImageAttribute : Attribute
    {
        public Images16? Small { get; }
        public Images24? Medium { get; }
        public Images32? Large { get; }

        public ImageAttribute(Images16 small) => Small = small;
        public ImageAttribute(Images24 medium) => Medium = medium;
        public ImageAttribute(Images32 large) => Large = large;
        public ImageAttribute(Images16 small, Images32 large) : this(small) => Large = large;
        public ImageAttribute(Images16 small, Images24 medium) : this(small) => Medium = medium;
    }
}
