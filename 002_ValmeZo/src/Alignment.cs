using ValmeZo.Language;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Defines alignment constants.
    /// </summary>
    public enum Alignment
    {
        /// <summary>
        /// The object is aligned automatically, Data fields are right-aligned and other objects are left - aligned.
        /// </summary>
        [Description(typeof(Literals), "Automatic")]
        Auto,

        /// <summary>
        /// The object is aligned to the left side of its parent component.
        /// </summary>
        [Description(typeof(Literals), "Left")]
        Left,

        /// <summary>
        /// The object is aligned to the center of the section.
        /// </summary>
        [Description(typeof(Literals), "Centered")]
        Center,

        /// <summary>
        /// The object is aligned to the right side of its parent component.
        /// </summary>
        [Description(typeof(Literals), "Right")]
        Right,
    }
}
