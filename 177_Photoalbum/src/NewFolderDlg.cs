/*
 * Asks for a folder name in a modal dialog; OK sets a true DialogResult, which closes the window,
 * and stores the text box contents in FolderName, which the caller reads only when ShowDialog
 * returns true.
 */
using System.Windows;
using System.Windows.Controls;

namespace Photoalbum
{
    /// <summary>
    /// Interaction logic for NewFolderDlg.xaml
    /// </summary>
    public partial class NewFolderDlg : Window
    {
        public string FolderName { get; set; }

        public NewFolderDlg()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;

            this.FolderName = textBox.Text;

        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
