/*
 * A WPF user control that shows a recent-files collection as two filtered views, pinned and
 * unpinned, and offers a command to remove an entry. Assigning ItemsSource builds both views from
 * the collection's Pinned and Unpinned lists and installs a filter on each. Changing Filter or
 * ShowRemoteRecentFiles installs that filter again, so the views re-evaluate their items. An item
 * passes only if the caller's Filter accepts it and, unless remote files are shown, it is local.
 * The remaining properties carry title, image and item-command settings for the XAML side.
 */
using ValmeZo;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

// Type "RecentFilesControl"
namespace DorsaVel.Controls
{
    public partial class RecentFilesControl : UserControl
    {

        private Comando _RemoveRecentFileCommand;

        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty
            .Register(nameof(ImageSource),
                      typeof(ImageSource),
                      typeof(RecentFilesControl));

        public static readonly DependencyProperty ImageSourceMemberProperty =
            DependencyProperty
            .Register(nameof(ImageSourceMember),
                      typeof(string),
                      typeof(RecentFilesControl));

        public static readonly DependencyProperty ImageConverterProperty =
            DependencyProperty
            .Register(nameof(ImageConverter),
                      typeof(IValueConverter),
                      typeof(RecentFilesControl));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty
            .Register(nameof(Title),
                      typeof(string),
                      typeof(RecentFilesControl));

        public static readonly DependencyProperty ItemCommandProperty =
            DependencyProperty
            .Register(nameof(ItemCommand),
                      typeof(ICommand),
                      typeof(RecentFilesControl));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty
            .Register(nameof(SelectedItem),
                      typeof(RecentFile),
                      typeof(RecentFilesControl));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty
            .Register(nameof(ItemsSource),
                      typeof(IRecentFileCollection),
                      typeof(RecentFilesControl),
                      new FrameworkPropertyMetadata(ItemsSourceChanged));

        /// <summary>
        /// Pinned and unpinned views are read-only properties. They are set only from
        /// ItemsSourceChanged, through their keys.
        /// </summary>
        private static readonly DependencyPropertyKey PinnedRecentDocumentsPropertyKey =
            DependencyProperty
            .RegisterReadOnly(nameof(PinnedRecentDocuments),
                              typeof(ICollectionView),
                              typeof(RecentFilesControl),
                              new FrameworkPropertyMetadata());

        public static readonly DependencyProperty PinnedRecentDocumentsProperty = PinnedRecentDocumentsPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey UnpinnedRecentDocumentsPropertyKey =
            DependencyProperty
            .RegisterReadOnly(nameof(UnpinnedRecentDocuments),
                              typeof(ICollectionView),
                              typeof(RecentFilesControl),
                              new FrameworkPropertyMetadata());

        public static readonly DependencyProperty UnpinnedRecentDocumentsProperty = UnpinnedRecentDocumentsPropertyKey.DependencyProperty;

        /// <summary>
        /// This casts each item to RecentFile, so the views must hold only RecentFile items.
        /// </summary>
        readonly Predicate<object> OnlyLocalRecentFilesFilter = rf => !((RecentFile)rf).IsRemote;

        public static DependencyProperty FilterProperty =
            DependencyProperty
            .Register(nameof(Filter),
                      typeof(Predicate<object>),
                      typeof(RecentFilesControl),
                      new FrameworkPropertyMetadata(FilterChanged));


        /// <summary>
        /// This shares the FilterChanged callback, so toggling it re-filters both views. As a bool
        /// property its default is false, which hides remote files.
        /// </summary>
        public static DependencyProperty ShowRemoteRecentFilesProperty =
           DependencyProperty
           .Register(nameof(ShowRemoteRecentFiles),
                     typeof(bool),
                     typeof(RecentFilesControl),
                     new FrameworkPropertyMetadata(FilterChanged));

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public string ImageSourceMember
        {
            get => (string)GetValue(ImageSourceMemberProperty);
            set => SetValue(ImageSourceMemberProperty, value);
        }

        public IValueConverter ImageConverter
        {
            get => (IValueConverter)GetValue(ImageConverterProperty);
            set => SetValue(ImageConverterProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ICommand ItemCommand
        {
            get => (ICommand)GetValue(ItemCommandProperty);
            set => SetValue(ItemCommandProperty, value);
        }

        public RecentFile SelectedItem
        {
            get => (RecentFile)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public RecentFilesControl()
        {
            // The command parameter is cast to RecentFile, so the binding must pass the item
            // itself.
            _RemoveRecentFileCommand =
                new Comando(rf => RemoveRecentFile((RecentFile)rf));
            InitializeComponent();

        }

        public Comando RemoveRecentFileCommand => _RemoveRecentFileCommand;

        private void RemoveRecentFile(RecentFile rf)
        {
            // The item is removed from its list first. The confirmation box is shown afterwards.
            rf.Remove();
            UserInteraction.Box(ValmeZo.Language.Literals.FileRemovedFromRecentList);
        }

        public IRecentFileCollection ItemsSource
        {
            get => (IRecentFileCollection)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public ICollectionView PinnedRecentDocuments
        {
            get => (ICollectionView)GetValue(PinnedRecentDocumentsProperty);
            private set => SetValue(PinnedRecentDocumentsPropertyKey, value);
        }

        public ICollectionView UnpinnedRecentDocuments
        {
            get => (ICollectionView)GetValue(UnpinnedRecentDocumentsProperty);
            private set => SetValue(UnpinnedRecentDocumentsPropertyKey, value);
        }

        private static void ItemsSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var control = (RecentFilesControl)obj;
            // Clearing ItemsSource also clears both views, and FilterChanged then skips them
            // because they are null.
            if (e.NewValue == null)
            {
                control.PinnedRecentDocuments = null;
                control.UnpinnedRecentDocuments = null;
            }
            else
            {
                // GetDefaultView returns the shared default view of each list. The filter set
                // below therefore also applies to any other binding that uses those default views.
                control.PinnedRecentDocuments =
                    CollectionViewSource.GetDefaultView(control.ItemsSource.Pinned);
                control.UnpinnedRecentDocuments =
                    CollectionViewSource.GetDefaultView(control.ItemsSource.Unpinned);
                // The lambdas call ExecuteFilter, which reads Filter and ShowRemoteRecentFiles
                // each time an item is tested, not when the lambda is created.
                control.PinnedRecentDocuments.Filter = a => control.ExecuteFilter((RecentFile)a);
                control.UnpinnedRecentDocuments.Filter = a => control.ExecuteFilter((RecentFile)a);
            }
        }

        public Predicate<object> Filter
        {
            get => (Predicate<object>)GetValue(FilterProperty);
            set => SetValue(FilterProperty, value);
        }

        public bool ShowRemoteRecentFiles
        {
            get => (bool)GetValue(ShowRemoteRecentFilesProperty);
            set => SetValue(ShowRemoteRecentFilesProperty, value);
        }

        private static void FilterChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var control = (RecentFilesControl)obj;
            // Assigning Filter again, even with an equivalent lambda, makes the view re-run the
            // test on every item. Without it, a new Filter or remote setting would not show until
            // the view refreshed for some other reason.
            if (control.PinnedRecentDocuments != null)
                control.PinnedRecentDocuments.Filter = a => control.ExecuteFilter((RecentFile)a);
            if (control.UnpinnedRecentDocuments != null)
                control.UnpinnedRecentDocuments.Filter = a => control.ExecuteFilter((RecentFile)a);
        }

        private bool ExecuteFilter(RecentFile rf)
        {
            // A null Filter accepts everything.
            bool f = Filter == null || Filter(rf);
            if (ShowRemoteRecentFiles) return f;
            // Example: with Filter null and ShowRemoteRecentFiles false, a remote file gives f =
            // true but the local check fails, so it is hidden. A local file that Filter rejects is
            // hidden whatever the remote setting is.
            return OnlyLocalRecentFilesFilter(rf) && f;
        }

    }

}
