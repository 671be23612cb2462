using System;
using System.IO;
using System.Linq;
using SampleBrowser.Wpf.ViewModels;
using Xunit;

namespace SampleBrowser.Wpf.Tests
{
    public class CategoriesViewModelTests
    {
        static string SamplesPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Samples.xml");

        [Fact]
        public void LoadsTheShippedCatalogAndNumbersItsSources()
        {
            var model = new CategoriesViewModel(SamplesPath);

            var category = model.Categories.Single();
            Assert.Equal(6, category.Samples.Length);
            Assert.Equal(1, category.TutorialsCount);
            var logEvents = category.Samples[1];
            Assert.EndsWith("LogEvents.exe", logEvents.Process);
            Assert.Equal(new[] { "1-0", "1-1" }, logEvents.Sources.Sources.Select(s => s.Tag).ToArray());
            Assert.Equal("↓ XAML", logEvents.Sources.Sources[1].LanguageViewModel);
            // Tutorials are numbered apart from the samples, from zero.
            Assert.Equal("0-0", category.Tutorials[0].Sources.Sources[0].Tag);
            Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "Resources/Blank.png"), logEvents.Image);
            // The source paths are relative to the browser's build folder.
            string browserFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../examples/SampleBrowser.Wpf/bin/Debug/net48");
            foreach (var sample in category.Samples.Concat(category.Tutorials))
                foreach (var source in sample.Sources.Sources)
                    Assert.True(File.Exists(Path.GetFullPath(Path.Combine(browserFolder, source.Path))), source.Path);
        }

        [Fact]
        public void CategoryWithoutTutorialsCountsNone()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "<Categories><Category><Name>A</Name><Samples><Sample><Image>a.png</Image><Sources><Source language=\"C#\">a.cs</Source><Source language=\"C#\">b.cs</Source></Sources></Sample></Samples></Category></Categories>");
                var category = new CategoriesViewModel(path).Categories[0];

                Assert.Null(category.Tutorials);
                Assert.Equal(0, category.TutorialsCount);
                Assert.Equal("0-1", category.Samples[0].Sources.Sources[1].Tag);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
