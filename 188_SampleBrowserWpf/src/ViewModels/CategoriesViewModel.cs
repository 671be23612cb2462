/*
 * Loads the category tree from an XML file and then prepares it for the views. Each source gets
 * the position of its sample and its own position, and each sample's image path is made absolute.
 * After loading, nothing else changes the collection. The views read Categories by index, and the
 * numbers assigned here must match the array positions they use.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using SampleBrowser.Wpf.Models;

namespace SampleBrowser.Wpf.ViewModels
{
    public class CategoriesViewModel
    {
        public ObservableCollection<Category> Categories { get; set; }

        /// <summary>
        /// Reading and numbering both happen here. A missing file or malformed XML throws out of
        /// the constructor.
        /// </summary>
        public CategoriesViewModel(string path)
        {
            Categories =
                new ObservableCollection<Category>(DeserializeXmlFile<CategoryCollection>(path).Categories);
            EnumerateSamples();
        }

        /// <summary>
        /// Opens the file read-only and disposes the stream once deserialization returns or throws.
        /// </summary>
        private T DeserializeXmlFile<T>(string filePath)
        {
            var ser = new XmlSerializer(typeof(T));
            using (Stream reader = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                return (T) ser.Deserialize(reader);
            }
        }

        /// <summary>
        /// Numbering restarts for each category and for each of its two lists, so indices are array
        /// positions within Samples or within Tutorials. For example, the second source of a
        /// category's third tutorial gets SampleIndex 2 and Index 1. Every category must have
        /// Samples, and every sample must have a Sources element, or a NullReferenceException is
        /// thrown.
        /// </summary>
        private void EnumerateSamples()
        {
            var sampleIndex = 0;
            var sourceIndex = 0;

            foreach (var category in Categories)
            {
                foreach (var sample in category.Samples)
                {
                    foreach (var source in sample.Sources.Sources)
                    {
                        source.Index = sourceIndex;
                        source.SampleIndex = sampleIndex;
                        sourceIndex++;
                    }

                    // Path.Combine keeps Image unchanged if it is already absolute; otherwise it
                    // is placed under the current directory.
                    sample.Image = Path.Combine(Directory.GetCurrentDirectory(), sample.Image);
                    sampleIndex++;
                    // Source numbering starts again at zero for the next sample.
                    sourceIndex = 0;
                }

                // Resets the counter so the tutorials are numbered from zero, separately from the
                // samples.
                sampleIndex = 0;

                if (category.Tutorials != null)
                {
                    foreach (var sample in category.Tutorials)
                    {
                        foreach (var source in sample.Sources.Sources)
                        {
                            source.Index = sourceIndex;
                            source.SampleIndex = sampleIndex;
                            sourceIndex++;
                        }

                        sample.Image = Path.Combine(Directory.GetCurrentDirectory(), sample.Image);
                        sampleIndex++;
                        sourceIndex = 0;
                    }
                }

                // Resets the counter for the next category's samples.
                sampleIndex = 0;
            }
        }
    }
}
