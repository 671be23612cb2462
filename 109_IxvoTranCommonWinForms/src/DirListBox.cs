/*
 * Shows a directory as a tree: the chain from the filesystem root down to the current directory,
 * with that directory's immediate subdirectories beneath it, all expanded. Setting Path normalises
 * the value to a full path and, if it differs, rebuilds the tree through DisplayFiles and raises
 * Change. Double-clicking a node sets Path, so navigation takes the same route. Each node's Tag
 * holds its DirectoryInfo. DirListCount, DirListIndex and the DirListProxy indexer share a lazily
 * built pre-order list of nodes, which is dropped whenever the tree is rebuilt or re-sorted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace IxvoTran.Common.WinForms
{
    /// <summary>
    /// Displays a directory tree.
    /// </summary>
    [SuppressMessage("Design", "RCS1110:Declare type inside namespace.")]
    [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
    [SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable")]
    [System.ComponentModel.DefaultProperty("Path")]
    [System.ComponentModel.Description("Displays a directory tree.")]
    [System.Drawing.ToolboxBitmap(typeof(DirListBox), "DirListBox")]
    public partial class DirListBox : UserControl
    {
        private DirListProxy? directoryList;

        /// <summary>
        /// Cache of every node in pre-order, which is the top-to-bottom display order; null means
        /// it must be rebuilt from the tree before use.
        /// </summary>
        private List<TreeNode>? expandedList;

        private bool formattingEnabled;

        private bool integralHeight;

        private EventHandler? change;

        /// <summary>
        /// Full path of the displayed directory; it is null only until the constructor assigns
        /// Path.
        /// </summary>
        private string? value;

        private Image? openedFolderImage;

        private Image? closedFolderImage;

        /// <summary>
        /// Creates a new DirListBox.
        /// </summary>
        public DirListBox()
        {
            InitializeComponent();
            // Builds the tree for the process's current directory before the folder images are
            // loaded.
            Path = Directory.GetCurrentDirectory();

            Assembly ctrAssembly = Assembly.GetExecutingAssembly();
            // Reads an embedded resource; if it is missing, the matching image field stays null.
            using (Stream? openedFolderImageStream = ctrAssembly.GetManifestResourceStream("IxvoTran.Common.WinForms.opened_folder.png"))
            {
                if (openedFolderImageStream != null)
                {
                    this.openedFolderImage = Image.FromStream(openedFolderImageStream);
                }
            }

            using (Stream? closedFolderImageStream = ctrAssembly.GetManifestResourceStream("IxvoTran.Common.WinForms.closed_folder.png"))
            {
                if (closedFolderImageStream != null)
                {
                    this.closedFolderImage = Image.FromStream(closedFolderImageStream);
                }
            }

            this.tree.ImageList = new ImageList();
            // Order matters: index 0 is the opened folder used for the current directory and its
            // ancestors, index 1 the closed folder used for subdirectories.
            this.tree.ImageList.Images.Add(openedFolderImage);
            this.tree.ImageList.Images.Add(closedFolderImage);
        }

        /// <summary>
        /// Gets or sets the path of the currently displayed directory.
        /// </summary>
        public string Path
        {
            get { return this.value; }
            set
            {
                // GetFullPath resolves relative values against the current directory and throws
                // for null or empty input, so a bad value leaves the previous path and tree
                // unchanged.
                string path = System.IO.Path.GetFullPath(value);

                // Compared as exact strings after normalisation, so a relative path naming the
                // same directory triggers neither a rebuild nor Change.
                if (this.value != path)
                {
                    this.value = path;
                    DisplayFiles();

                    if (change != null)
                    {
                        change(this, System.EventArgs.Empty);
                    }

                }
            }
        }

        /// <summary>
        /// Enables or disables sorting of the items in DirListBox.
        /// </summary>
        public bool Sorted
        {
            get { return this.tree.Sorted; }
            set
            {
                this.tree.Sorted = value;
                // Sorting reorders sibling nodes, so the cached display-order list no longer
                // matches and is rebuilt on next use.
                this.expandedList = null;
            }
        }

        /// <summary>
        /// Gets an object providing the full paths of the
        /// directories displayed in the DirListBox.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DirListProxy DirList
        {
            get
            {
                if (directoryList == null)
                {
                    directoryList = new DirListProxy(this);
                }

                return directoryList;
            }
        }

        /// <summary>
        /// Gets the number of expanded paths in the DirListBox.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int DirListCount
        {
            get
            {
                if (expandedList == null)
                {
                    expandedList = GetFlattenedDirsList(this.tree.Nodes);
                }

                return expandedList.Count;
            }
        }

        /// <summary>
        /// Gets or sets the selected expanded path index in DirListBox.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int DirListIndex
        {
            get
            {
                if (expandedList == null)
                {
                    expandedList = GetFlattenedDirsList(this.tree.Nodes);
                }

                if (tree.SelectedNode != null)
                {
                    // After DisplayFiles the selected node is the current directory, whose index
                    // equals its depth because each ancestor has only one child: for C:\a\b the
                    // order is C:\ (0), a (1), b (2).
                    return expandedList.IndexOf(tree.SelectedNode);
                }

                // -1 when nothing is selected, for example when Path names a directory that does
                // not exist and the tree is empty.
                return -1;
            }

            set
            {
                if (expandedList == null)
                {
                    expandedList = GetFlattenedDirsList(this.tree.Nodes);
                }

                // An index outside 0 to DirListCount-1 throws from the List indexer before the
                // selection is touched.
                this.tree.SelectedNode = expandedList[value];
            }
        }

        internal string GetDirListItem(int index)
        {
            if (expandedList == null)
            {
                expandedList = GetFlattenedDirsList(this.tree.Nodes);
            }

            return GetDirInfoFromNode(expandedList[index]).FullName;
        }

        private static List<TreeNode> GetFlattenedDirsList(TreeNodeCollection node)
        {
            List<TreeNode> result = new List<TreeNode>();
            foreach (TreeNode treeNode in FlattenCollection(node))
            {
                result.Add(treeNode);
            }

            return result;
        }

        /// <summary>
        /// Depth-first pre-order: each node is yielded before its children, which matches the fully
        /// expanded tree read from top to bottom.
        /// </summary>
        private static IEnumerable<TreeNode> FlattenCollection(TreeNodeCollection node)
        {
            foreach (TreeNode child in node)
            {
                yield return child;
                foreach (var gchild in FlattenCollection(child.Nodes))
                {
                    yield return gchild;
                }
            }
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
        /// Gets or sets the IntegralHeight flag. The value is stored
        /// but does not affect the display.
        /// </summary>
        public bool IntegralHeight
        {
            get { return this.integralHeight; }
            set { this.integralHeight = value; }
        }


        /// <summary>
        /// Occurs when the value of the <see cref="Path"/> property has changed.
        /// </summary>
        public event System.EventHandler Change
        {
            add { this.change += value; }
            remove { this.change -= value; }
        }

        private void DisplayFiles()
        {
            // The cached list refers to nodes about to be discarded, so it is dropped first.
            this.expandedList = null;
            this.tree.Nodes.Clear();
            // A directory that does not exist leaves the tree empty with no selection.
            if (Directory.Exists(this.value))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(this.value!);

                TreeNode root = CreateNodeFromDirInfo(directoryInfo);
                AddSubdirectories(directoryInfo, root);

                // Selects the node for the current directory itself, not the tree's top node.
                this.tree.SelectedNode = root;
            }

            // Expands the whole chain and the subdirectory level, so every node is visible and the
            // pre-order list matches the screen.
            this.tree.ExpandAll();
        }

        private TreeNode CreateNodeFromDirInfo(DirectoryInfo dirInfo)
        {
            // The current folder gets index 0, and its ancestors are created recursively, each
            // later overwritten to index 0 too. Only subfolders keep index 1.
            TreeNode node = CreateNodeFromDirInfoInner(dirInfo);
            node.ImageIndex = 0;

            DirectoryInfo? parent = dirInfo.Parent;
            // The recursion builds each ancestor's node and hangs this node under it; only the
            // topmost directory, which has no parent, becomes a top-level tree node. Example:
            // C:\a\b yields C:\ > a > b and returns the node for b.
            if (parent != null)
            {
                CreateNodeFromDirInfo(parent).Nodes.Add(node);
            }
            else
            {
                this.tree.Nodes.Add(node);
            }

            return node;
        }

        private void AddSubdirectories(DirectoryInfo currentDir, TreeNode node)
        {
            DirectoryInfo[] childDirs;
            try
            {
                // Only one level is listed; subdirectory nodes get no children of their own.
                childDirs = currentDir.GetDirectories();
            }
            catch (UnauthorizedAccessException)
            {
                // A directory that cannot be listed shows no subdirectories; other exceptions
                // propagate to the Path setter.
                return;
            }

            foreach (DirectoryInfo childDir in childDirs)
            {
                TreeNode childNode = CreateNodeFromDirInfoInner(childDir);
                node.Nodes.Add(childNode);
            }
        }

        private TreeNode CreateNodeFromDirInfoInner(DirectoryInfo dirInfo)
        {
            return new TreeNode
            {
                Text = dirInfo.Name,
                Tag = dirInfo,
                ImageIndex = 1,
            };
        }

        private DirectoryInfo GetDirInfoFromNode(TreeNode node)
        {
            // Every node is created by CreateNodeFromDirInfoInner, so Tag holds a DirectoryInfo.
            return (DirectoryInfo)node.Tag;
        }

        private void OnDoubleClickNode(object? sender, TreeNodeMouseClickEventArgs e)
        {
            DirectoryInfo dirInfo = GetDirInfoFromNode(e.Node);
            // Goes through the Path setter, so double-clicking rebuilds the tree around that
            // folder and raises Change; double-clicking the current folder does nothing.
            this.Path = dirInfo.FullName;
        }

        ///<inheritdoc/>
        protected override void OnBackColorChanged(System.EventArgs e)
        {
            base.OnBackColorChanged(e);
            // The inner tree covers the whole control, so appearance changes are forwarded to it
            // in order to show.
            this.tree.BackColor = this.BackColor;
        }

        ///<inheritdoc/>
        protected override void OnForeColorChanged(System.EventArgs e)
        {
            base.OnForeColorChanged(e);
            this.tree.ForeColor = this.ForeColor;
        }

        ///<inheritdoc/>
        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            this.tree.Font = this.Font;
        }

        ///<inheritdoc/>
        protected override void OnBackgroundImageChanged(System.EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            this.tree.BackgroundImage = this.BackgroundImage;
        }

        /// <summary>
        /// Provides indexed access to the full paths of the directories in a DirListBox.
        /// </summary>
        public class DirListProxy
        {
            /// <summary>
            /// Gets a formatted directory in the sequence of expanded directories.
            /// </summary>
            public string this[int index]
            {
                // Delegates to the owning control, so indices follow the same cached display order
                // as DirListIndex.
                get { return directoryListBox.GetDirListItem(index); }
            }

            private readonly DirListBox directoryListBox;

            /// <summary>
            /// Creates a new DirListProxy instance.
            /// </summary>
            public DirListProxy(DirListBox dirList)
            {
                this.directoryListBox = dirList;
            }
        }
    }
}
