/*
 * Holds the relative path of the XML file that lists the sample categories, resolved against the
 * current working directory.
 */
namespace SampleBrowser.Wpf
{
    public static class GlobalConstants
    {
        public const string CategoriesSamplesPath = "./Resources/Samples.xml";
    }
}
