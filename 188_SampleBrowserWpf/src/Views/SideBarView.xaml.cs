/*
 * Side bar page bound to the shared categories view model. Each hyperlink handler finds which
 * category row was clicked. It then either asks the owning CategoriesView to show that category's
 * samples or tutorials, or starts the category's documentation or web target through
 * Process.Start.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SampleBrowser.Wpf.ViewModels;

namespace SampleBrowser.Wpf.Views
{
    public partial class SideBarView : Page
    {
        public CategoriesViewModel CategoriesViewModel { get; }

        /// <summary>
        /// Kept so the handlers can call back and replace the samples frame.
        /// </summary>
        private readonly CategoriesView categoriesView;
        public SideBarView(CategoriesViewModel categoriesViewModel, CategoriesView categoriesView)
        {
            this.InitializeComponent();
            this.CategoriesViewModel = categoriesViewModel;
            this.categoriesView = categoriesView;
            this.DataContext = CategoriesViewModel;
        }

        private void OnSamplesClick(object sender, EventArgs e)
        {
            // The hyperlink's parent must be a TextBlock whose DataContext is the row's category;
            // otherwise the cast throws.
            var textBlock = (TextBlock)((Hyperlink)sender).Parent;
            // This list position is used as an index into Categories, so the list's items must
            // stay in the same order; an item that is not found gives -1.
            var index = SideBarListView.Items.IndexOf(textBlock.DataContext);
            this.categoriesView.ChangeSamplesView(index, true);
        }

        private void OnDocumentationClick(object sender, EventArgs e)
        {
            var textBlock = (TextBlock)((Hyperlink)sender).Parent; 
            var index = SideBarListView.Items.IndexOf(textBlock.DataContext);
            // Starts whatever the Documentation string names; errors from Process.Start propagate
            // from this handler.
            Process.Start(CategoriesViewModel.Categories[index].Documentation);
        }

        private void OnWebClick(object sender, EventArgs e)
        {
            var textBlock = (TextBlock)((Hyperlink)sender).Parent;
            var index = SideBarListView.Items.IndexOf(textBlock.DataContext);
            Process.Start(CategoriesViewModel.Categories[index].Web);
        }

        /// <summary>
        /// Same lookup as OnSamplesClick, but passes false so the frame shows the category's
        /// tutorials.
        /// </summary>
        private void OnTutorialsClick(object sender, RoutedEventArgs e)
        {
            var textBlock = (TextBlock)((Hyperlink)sender).Parent;
            var index = SideBarListView.Items.IndexOf(textBlock.DataContext);
            this.categoriesView.ChangeSamplesView(index, false);
        }
    }
}
