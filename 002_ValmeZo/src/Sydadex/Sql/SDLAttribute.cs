using System;

namespace Sydadex.Sql
{
    /// <summary>
    /// The tag under which a type is written in Sydadex's definition language, and how.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct, Inherited = true)]
    public class SDLAttribute : Attribute
    {
        public string Tag { get; }
        public SerializationModes Mode { get; }

        public SDLAttribute(string tag, SerializationModes mode = SerializationModes.Default)
        {
            Tag = tag;
            Mode = mode;
        }
    }
}
