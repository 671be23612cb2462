using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;

namespace IxvoTran.Common.WinForms
{
    /// <summary>
    /// Displays a list of files in specified directory.
    /// </summary>
    [SuppressMessage("Design", "RCS1110:Declare type inside namespace.")]
    [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
    [SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable")]
    [System.ComponentModel.DefaultProperty("Pattern")]
    [System.ComponentModel.Description("Displays a list of files in specified directory.")]
    [System.Drawing.ToolboxBitmap(typeof(FileListBox), "FileListBox")]
    public partial class FileListBox : UserControl
    {
        private bool formattingEnabled;

        private EventHandler? selectedIndexChanged;

        private string path;

        /// <summary>
        /// The default of "*" matches every file, so all files are listed until a pattern is set.
        /// </summary>
        private string pattern = "*";

        private string? fileName;

        private bool allowHidden;

        /// <summary>
        /// Creates a new FileListBox.
        /// </summary>
        public FileListBox()
        {
            InitializeComponent();
            Path = Directory.GetCurrentDirectory();
        }

        /// <summary>
        /// Gets or sets the path of the directory whose files are displayed.
        /// </summary>
        public string Path
        {
            get { return this.path; }
            set
            {
                // The full path is used for the comparison and is what gets stored, so the list
                // stays tied to the folder that was meant when the value was assigned.
                string path = System.IO.Path.GetFullPath(value);

                if (this.path != path)
                {
                    // The list is refilled whenever the stored full path differs from the full form
                    // of the new value.
                    this.path = path;
                    PopulateFileListView();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the currently selected file.
        /// </summary>
        public string? FileName
        {
            get
            {
                return this.fileName;
            }

            // The setter does not change the list's selection; it only records a name.
            set { this.fileName = value; }
        }

        /// <summary>
        /// Gets or sets the FormattingEnabled flag. The value is stored
        /// but does not affect the display.
        /// </summary>
        public bool FormattingEnabled
        {
            get
            {
                return this.formattingEnabled;
            }

            set
            {
                this.formattingEnabled = value;
            }
        }

        /// <summary>
        /// Enables or disables display of hidden files.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return this.allowHidden;
            }

            set
            {
                if (this.allowHidden != value)
                {
                    this.allowHidden = value;
                    // The setters for Hidden and Pattern refresh only on an actual change, so
                    // reassigning the same value does not rescan the folder.
                    PopulateFileListView();
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of files to be displayed in the FileListBox.
        /// </summary>
        public string Pattern
        {
            get { return this.pattern; }

            set
            {
                if (this.pattern != value)
                {
                    this.pattern = value;
                    PopulateFileListView();
                }
            }
        }

        /// <summary>
        /// Occurs when the selected index is changed.
        /// </summary>
        public event System.EventHandler SelectedIndexChanged
        {
            add { this.selectedIndexChanged += value; }
            remove { this.selectedIndexChanged -= value; }
        }

        private void PopulateFileListView()
        {
            this.listBox.Items.Clear();
            // A missing folder leaves the list empty rather than throwing.
            if (Directory.Exists(this.path))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(this.path);
                // GetFiles lists only the top-level files of the folder that match the pattern, so
                // "*.txt" skips other extensions.
                FileInfo[] files;
                try
                {
                    files = directoryInfo.GetFiles(this.Pattern);
                }
                catch (UnauthorizedAccessException)
                {
                    return;
                }

                foreach (var file in files)
                {
                    // Hidden files pass the filter only when Hidden is true. Every other file is
                    // always shown.
                    if ((file.Attributes & FileAttributes.Hidden) == 0 || this.Hidden)
                    {
                        this.listBox.Items.Add(GetListViewItemFromFileInfo(file));
                    }
                }
            }
        }

        private ListViewItem GetListViewItemFromFileInfo(FileInfo file)
        {
            return new ListViewItem
            {
                Text = file.Name,
                Tag = file,
            };
        }

        private FileInfo GetFileInfoFromListViewItem(ListViewItem item)
        {
            return (FileInfo)item.Tag;
        }

        private void OnSelectedIndexChanged(object? sender, System.EventArgs e)
        {
            // When the selection clears, FileName keeps the last selected name, but the event is
            // still raised.
            if (this.listBox.SelectedItems.Count > 0)
            {
                FileName = GetFileInfoFromListViewItem(this.listBox.SelectedItems[0]).Name;
            }

            if (this.selectedIndexChanged != null)
            {
                this.selectedIndexChanged(this, e);
            }
        }

        private void OnSizeChanged(object? sender, System.EventArgs e)
        {
            // The single column spans the control's width minus a vertical scroll bar, so names
            // don't force horizontal scrolling once that bar appears.
            this.listBox.Columns[0].Width = base.Size.Width - SystemInformation.VerticalScrollBarWidth;
        }

        ///<inheritdoc/>
        protected override void OnBackColorChanged(System.EventArgs e)
        {
            base.OnBackColorChanged(e);
            this.listBox.BackColor = this.BackColor;
        }

        ///<inheritdoc/>
        protected override void OnForeColorChanged(System.EventArgs e)
        {
            base.OnForeColorChanged(e);
            this.listBox.ForeColor = this.ForeColor;
        }

        ///<inheritdoc/>
        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            this.listBox.Font = this.Font;
        }

        ///<inheritdoc/>
        protected override void OnBackgroundImageChanged(System.EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            this.listBox.BackgroundImage = this.BackgroundImage;
        }
    }
}
