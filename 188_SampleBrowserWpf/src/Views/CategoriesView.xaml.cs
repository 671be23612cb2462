/*
 * Top-level view that loads the categories and places the side bar in one frame and the first
 * category's samples in the other. The side bar calls ChangeSamplesView to replace the samples
 * frame.
 */
using SampleBrowser.Wpf.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace SampleBrowser.Wpf.Views
{
    public partial class CategoriesView
    {
        public CategoriesViewModel CategoriesViewModel { get; }
        public CategoriesView()
        {
            this.InitializeComponent();
            CategoriesViewModel = new CategoriesViewModel(GlobalConstants.CategoriesSamplesPath);
            SideBarFrame.Navigate(new SideBarView(CategoriesViewModel, this));
            // Requires the file to contain at least one category.
            SamplesFrame.Navigate(new SamplesView(CategoriesViewModel.Categories[0], true));
        }

        /// <summary>
        /// categoryIndex is a position in Categories; false shows that category's tutorials instead
        /// of its samples.
        /// </summary>
        public void ChangeSamplesView(int categoryIndex, bool samples)
        {
            this.SamplesFrame.Navigate(new SamplesView(this.CategoriesViewModel.Categories[categoryIndex], samples));
        }
    }
}
