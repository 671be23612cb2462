namespace SampleBrowser.Wpf.Models
{
    /// <summary>
    /// One entry of a category's Samples or Tutorials in Resources/Samples.xml: the program that
    /// StartProcess runs, the picture on its button and its source files.
    /// </summary>
    public class Sample
    {
        public string Image { get; set; }

        public string Process { get; set; }

        public SourceCollection Sources { get; set; }
    }
}
