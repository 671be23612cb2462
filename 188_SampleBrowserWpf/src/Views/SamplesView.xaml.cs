/*
 * Page that lists either a category's samples or its tutorials. The flag passed at construction
 * picks the array both for the data context and for both click handlers. Each handler maps the
 * clicked button back to an array entry and starts either the entry's process or one of its source
 * paths. Any exception in those handlers, whether from a bad index, parsing or a failed start,
 * shows the same "File not found!" message.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using SampleBrowser.Wpf.Models;

namespace SampleBrowser.Wpf.Views
{
    public partial class SamplesView : Page
    {
        public Category Category { get; }

        /// <summary>
        /// Chooses between Category.Samples and Category.Tutorials, so the handlers index the same
        /// array that is displayed.
        /// </summary>
        private bool samples = true;
        public SamplesView(Category selectedCategory, bool samples)
        {
            this.InitializeComponent();
            Category = selectedCategory;
            this.samples = samples;
            if (samples)
            {
                this.DataContext = Category.Samples;
            }
            else
            {
                this.DataContext = Category.Tutorials;
            }
        }
        
        void StartProcess(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = sender as Button;

                // The position of the button's data item in the list equals its array index; if it
                // is not found, IndexOf gives -1 and the array access throws, which the catch
                // handles.
                var index = SamplesViewTextBlock.Items.IndexOf(button.DataContext);
                
                if (samples)
                {
                    StartProcess(Category.Samples[index].Process);
                }
                else
                {
                    StartProcess(Category.Tutorials[index].Process);
                }
            }
            catch
            {
                MessageBox.Show("File not found!");
            }
        }
        
        /// <summary>
        /// Uses the executable's own folder as the working directory, so files it opens by relative
        /// path resolve there. A relative exePath is expanded against the current directory.
        /// </summary>
        void StartProcess(string exePath)
        {
            var executablePath = new FileInfo(exePath);
            var executableFile = executablePath.FullName;
            var executableDirectory = executablePath.Directory.FullName;
            var processStartInfo = new ProcessStartInfo
            {
                WorkingDirectory = executableDirectory,
                FileName = executableFile
            };

            Process.Start(processStartInfo);
        }

        void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = sender as Button;

                // Tag has the form SampleIndex-Index; for example, "3-1" selects Sources[1] of the
                // fourth entry. These positions are valid because the view model numbers each
                // category's lists from zero.
                var tag = button.Tag.ToString().Split(new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);
                var index1 = int.Parse(tag[0]);
                var index2 = int.Parse(tag[1]);

                if (samples)
                {
                    Process.Start(Category.Samples[index1].Sources.Sources[index2].Path);
                }
                else
                {
                    Process.Start(Category.Tutorials[index1].Sources.Sources[index2].Path);
                }
            }
            catch
            {
                MessageBox.Show("File not found!");
            }
        }
    }
}
