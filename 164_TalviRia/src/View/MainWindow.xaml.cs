/*
 * Code-behind for the main window. The constructor loads the XAML, shows the licence's
 * organisation in the status label when a licence exists, and sets a MainWindowViewModel holding
 * this window as the DataContext.
 */
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel;
using DevExpress.Xpf.Bars;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

namespace TalviRia.View
{
    public partial class MainWindow : Window, IComponentConnector
    {
        #region Constructor

        public MainWindow()
        {
            // This must run first, because OrganizationLabel is only assigned when the loaded XAML
            // connects its element.
            InitializeComponent();
            if (LicenceConfiguration.Licence is not null)
            {
                OrganizationLabel.Content = string.Format(Literals.OrganizationColonParameter, LicenceConfiguration.Licence.Company);
            }
            _ = CurrentDomain.BaseDirectory;
            DataContext = new MainWindowViewModel(this);
        }

        #endregion Constructor

        #region SelectSydadexServerFolder

        /// <summary>
        /// Returns the chosen folder, or current when the dialog returns null. The dialog starts in
        /// current only if that folder still exists.
        /// </summary>
        private static DirectoryInfo SelectSydadexServerFolder(DirectoryInfo current)
        {
            DirectoryInfo Result;
            DirectoryInfo Selected = SelectFolderDialog.SelectFolder(new SelectFolderDialogOptions()
            {
                Title = Literals.SelectSydadexServerFolder,
                InitialDirectory = current != null && current.ExistsNow() ? current : null
            });
            if (Selected != null) { Result = Selected; }
            else { Result = current; }
            return Result;
        }

        #endregion SelectSydadexServerFolder

        #region OrganizationLabel

        /// <summary>
        /// Assigned by the generated Connect method while the XAML loads.
        /// </summary>
        internal virtual BarStaticItem OrganizationLabel
        {
            get => _OrganizationLabel;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _OrganizationLabel = value;
        }

        #endregion OrganizationLabel
    }
}
