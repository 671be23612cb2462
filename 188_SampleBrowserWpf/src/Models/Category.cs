/*
 * Describes one category: its name, its documentation and web targets, and two sample arrays, of
 * which Tutorials may be null when absent.
 */
namespace SampleBrowser.Wpf.Models
{
    public class Category
    {
        public string Name { get; set; }
        public string Documentation { get; set; }
        public string Web { get; set; }

        public Sample[] Samples { get; set; }

        public Sample[] Tutorials { get; set; }

        /// <summary>
        /// Returns zero when Tutorials is null, instead of throwing.
        /// </summary>
        public int TutorialsCount
        {
            get
            {
                if (Tutorials != null)
                    return Tutorials.Length;
                else
                    return 0;
            }
        }
    }
}
