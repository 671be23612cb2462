using System;

namespace ValmeZo
{
    /// <summary>
    /// Marks the languages into which the user interface is translated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class UITranslationAvailableAttribute : Attribute
    {
    }
}
