using System.Reflection;

namespace ValmeZo
{
    public static class ExtensionesDeLanguages
    {
        /// <summary>
        /// Whether the user interface is translated into the language.
        /// </summary>
        public static bool IsUITranslationAvailable(this Languages language) =>
            typeof(Languages).GetField(language.ToString())?.GetCustomAttribute<UITranslationAvailableAttribute>() != null;
    }
}
