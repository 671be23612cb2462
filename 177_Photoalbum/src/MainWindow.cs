/*
 * Builds and maintains a photo-album tree in a diagram control: folder nodes carry the tag
 * "Folder" and image nodes an empty tag, and that tag decides which nodes open the context menu or
 * accept dropped children. On load, thirteen fixed folder nodes are created. Images from the first
 * nine second-level subfolders under the Images directory are hung beneath nodes 4 to 12, and
 * hard-coded links join the folders. Clicking a node stores it in SelectedNode, which the menu
 * handlers use as the parent of a new folder or image. Every structural change ends in Rearrange,
 * which reuses one tree layout.
 */
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Layout;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Photoalbum
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Resolved against the process's current working directory; this directory must exist when
        /// the window loads, or Directory.GetDirectories throws.
        /// </summary>
        private const string path = @".\Images";
        /// <summary>
        /// Created lazily by Rearrange on its first call and kept for every later call.
        /// </summary>
        TreeLayout layout = null;
        /// <summary>
        /// Written only by diagram_NodeClicked, so it keeps the last clicked node until another
        /// node is clicked; both add handlers use it as the parent of what they create.
        /// </summary>
        ShapeNode SelectedNode = null;

        public MainWindow()
        {
            InitializeComponent();

            diagram.LinkHeadShapeSize = 12;
            diagram.LinkHeadShape = ArrowHeads.Triangle;

            // The theme maps item types to styles and is assigned to the diagram only after both
            // styles below are registered.
            Theme theme = new Theme();

            Style linkStyle = new Style();
            // The link fill matches the fill CreateImage gives image nodes, and the stroke and
            // head stroke share one grey so arrowheads match the link lines.
            linkStyle.Setters.Add(new Setter(DiagramItem.BrushProperty,
                new SolidColorBrush(Color.FromRgb(245, 245, 240))));
            linkStyle.Setters.Add(new Setter(DiagramItem.StrokeProperty,
                new SolidColorBrush(Color.FromRgb(191, 191, 191))));
            linkStyle.Setters.Add(new Setter(DiagramLink.HeadStrokeProperty,
                new SolidColorBrush(Color.FromRgb(191, 191, 191))));

            theme.RegisterStyle(typeof(DiagramLink), linkStyle);


            Style nodeStyle = new Style();
            nodeStyle.Setters.Add(new Setter(DiagramItem.StrokeProperty,
                new SolidColorBrush(Color.FromRgb(191, 191, 191))));
            nodeStyle.Setters.Add(new Setter(DiagramItem.FontFamilyProperty,
                new FontFamily("Lato")));

            theme.RegisterStyle(typeof(ShapeNode), nodeStyle);


            diagram.Theme = theme;
        }

        /// <summary>
        /// Order matters: all thirteen folders are added before any image, so indexes 0 to 12 in
        /// diagram.Nodes stay folders and the hard-coded GetAt calls find them, while images land
        /// at index 13 and beyond.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlock.Text = @"The photoalbum example represents a tree-layout gallery. By right-clicking on a folder the user can add a subfolder or a new image. The user can also move images and folders by drag-and-droping them onto their new parent or deleting diagram items by selecting one or several and pressing the Del button.";

            // Positions carry meaning: 0 is the root, 1 to 3 are the top categories, and 4 to 12
            // are the nine leaf folders that receive images and are linked three per category
            // below.
            string[] categories = new string[] { "Images", "Events", "Family", "Tourism", "Autoexibition 2014 Detroit", "Depeche Mode Concert 2016", "Third March", "Nora`s birthday", "New year 2017", "Tim`s graduation",
            "Brazil and Argentina", "Italy 2013", "Summer 2017"};


            for (int i = 0; i < categories.Length; i++)
            {
                ShapeNode category = CreateFolder(categories[i]);
                diagram.Nodes.Add(category);
            }

            // Counts every second-level folder found, even past nine, so the Math.Min below limits
            // the image loop to the slots actually filled.
            int counter = 0;
            // Example: with folders A and B under Images holding 5 and 6 subfolders, A's five fill
            // slots 0 to 4, B's first four fill slots 5 to 8, and counter ends at 11.
            string[] directories = Directory.GetDirectories(path);
            // Only the first nine second-level folders found are used, one per leaf folder node.
            string[] innerContents = new string[9];
            for (int i = 0; i < directories.Length; i++)
            {
                string[] subDirs = Directory.GetDirectories(directories[i]);
                for (int j = 0; j < subDirs.Length; j++)
                {
                    if (counter < innerContents.Length)
                        innerContents[counter] = subDirs[j];
                    counter++;
                }
            }


            // Slot i maps to node i + 4, so slot 0 feeds node 4 ("Autoexibition 2014 Detroit") and
            // slot 8 feeds node 12; the pairing follows the order GetDirectories returned, not
            // folder names, and fewer than nine subfolders leaves the last leaf folders empty.
            for (int i = 0; i < Math.Min(counter, innerContents.Length); i++)
            {
                // Every file in the folder is passed to CreateImage, whatever its extension.
                string[] filenames = Directory.GetFiles(innerContents[i]);
                LoadImages(filenames, diagram.Nodes.GetAt(i + 4) as ShapeNode);
            }

            // create category links
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(0) as ShapeNode, diagram.Nodes.GetAt(1) as ShapeNode);
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(0) as ShapeNode, diagram.Nodes.GetAt(2) as ShapeNode);
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(0) as ShapeNode, diagram.Nodes.GetAt(3) as ShapeNode);

            //create second-level folders links
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(1) as ShapeNode, diagram.Nodes.GetAt(4) as ShapeNode);
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(1) as ShapeNode, diagram.Nodes.GetAt(5) as ShapeNode);
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(1) as ShapeNode, diagram.Nodes.GetAt(6) as ShapeNode);
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(2) as ShapeNode, diagram.Nodes.GetAt(7) as ShapeNode);
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(2) as ShapeNode, diagram.Nodes.GetAt(8) as ShapeNode);
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(2) as ShapeNode, diagram.Nodes.GetAt(9) as ShapeNode);
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(3) as ShapeNode, diagram.Nodes.GetAt(10) as ShapeNode);
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(3) as ShapeNode, diagram.Nodes.GetAt(11) as ShapeNode);
            diagram.Factory.CreateDiagramLink(diagram.Nodes.GetAt(3) as ShapeNode, diagram.Nodes.GetAt(12) as ShapeNode); ;
            // Layout runs last, once every link exists, because the tree it arranges is defined by
            // those links.
            Rearrange();

        }

        /// <summary>
        /// Folders differ from images only by the non-empty Tag set here; both the context menu and
        /// drag reparenting test Tag length, not the node's type.
        /// </summary>
        private ShapeNode CreateFolder(string text)
        {
            ShapeNode folder = new ShapeNode();
            folder.Text = text;
            folder.Tag = "Folder";
            folder.Transparent = true;
            folder.TextAlignment = TextAlignment.Center;
            folder.TextVerticalAlignment = System.Windows.Media.AlignmentY.Center;
            folder.Expandable = true;

            // Needs a BitmapImage resource keyed "Folder" reachable from this window;
            // ResizeToFitImage then sizes the node to that bitmap.
            BitmapImage bi = this.FindResource("Folder") as BitmapImage;
            folder.Image = bi;
            folder.ResizeToFitImage();

            return folder;
        }

        /// <summary>
        /// The empty Tag marks the node as an image, so it never opens the folder menu or becomes a
        /// drop target in diagram_NodeModified.
        /// </summary>
        private ShapeNode CreateImage(string path)
        {
            ShapeNode image = new ShapeNode();
            image.Shape = Shapes.RoundRect;
            image.Brush = new SolidColorBrush(Color.FromRgb(245, 245, 240));
            image.Tag = "";

            // RelativeOrAbsolute accepts both the absolute paths from the open dialog and the
            // relative ones built from the Images path.
            Uri uriSource = new Uri(path, UriKind.RelativeOrAbsolute);
            BitmapImage bi = new BitmapImage(uriSource);
            image.Image = bi;

            return image;
        }

        /// <summary>
        /// Each image gets its own link from parent, so every image of a folder becomes a direct
        /// child of that folder node.
        /// </summary>
        private void LoadImages(string[] filenames, DiagramNode parent)
        {
            for (int i = 0; i < filenames.Length; i++)
            {
                ShapeNode image = CreateImage(@filenames[i]);
                diagram.Nodes.Add(image);
                diagram.Factory.CreateDiagramLink(parent, image);
            }
        }

        /// <summary>
        /// The layout is built once around diagram.Nodes.GetAt(0); later calls only re-run Arrange
        /// on the current diagram.
        /// </summary>
        private void Rearrange()
        {
            if (layout == null)
            {
                layout = new TreeLayout(
                   diagram.Nodes.GetAt(0), TreeLayoutType.Cascading,
                   false, TreeLayoutLinkType.Cascading2,
                   TreeLayoutDirections.TopToBottom, 40, 20, true, new Size(15, 15));
            }
            layout.Arrange(diagram);
        }

        /// <summary>
        /// The new folder is linked under SelectedNode when one exists; otherwise it is added with
        /// no incoming link.
        /// </summary>
        private void AddFolderMenuItem_Click(object sender, RoutedEventArgs e)
        {
            NewFolderDlg ndlg = new NewFolderDlg();
            if (ndlg.ShowDialog() == true)
            {
                ShapeNode n = CreateFolder(ndlg.FolderName);
                diagram.Nodes.Add(n);
                if (SelectedNode != null)
                    diagram.Factory.CreateDiagramLink(SelectedNode, n);
                Rearrange();
            }
        }

        private void AddImageMenuItem_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // The dialog offers only .png and .jpg files; the chosen file becomes a node exactly
            // like the album images.
            dlg.Filter = "Image files| *.png;*.jpg;";

            if (dlg.ShowDialog() == true)
            {
                ShapeNode image = this.CreateImage(dlg.FileName);
                diagram.Nodes.Add(image);
                if (SelectedNode != null)
                    diagram.Factory.CreateDiagramLink(SelectedNode, image);
                Rearrange();
            }
        }

        /// <summary>
        /// Any mouse button updates SelectedNode; the menu opens only on a right click over a node
        /// with a non-empty Tag, that is a folder.
        /// </summary>
        private void diagram_NodeClicked(object sender, NodeEventArgs e)
        {
            SelectedNode = e.Node as ShapeNode;

            if (e.MouseButton == IxvoTran.Diagramming.Wpf.MouseButton.Right && SelectedNode.Tag.ToString().Length > 0)
            {
                ContextMenu nodeContextMenu = this.FindResource("ContextMenu") as ContextMenu;
                nodeContextMenu.Placement = PlacementMode.Mouse;
                nodeContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Runs after a node is moved; a drop counts as reparenting only when the number of nodes
        /// under the pointer is not exactly one, as when the moved node lies over another node.
        /// </summary>
        private void diagram_NodeModified(object sender, NodeEventArgs e)
        {
            if (diagram.GetNodesAt(e.MousePosition).Count != 1)
            {
                ShapeNode prevSelectedNode = e.Node as ShapeNode;
                ShapeNode newParent = null;

                bool reassigned = false;
                // Every tagged node under the pointer other than the moved one qualifies, and
                // later matches overwrite earlier ones, so the last one GetNodesAt returns wins.
                foreach (ShapeNode test in diagram.GetNodesAt(e.MousePosition))
                {
                    if (test.Tag.ToString().Length > 0 && test != prevSelectedNode)
                    {
                        newParent = test;
                        reassigned = true;
                    }
                }

                if (reassigned)
                {
                    // Only the first incoming link is removed before the new one is added; for
                    // example, dragging an image onto "Summer 2017" drops its link from the old
                    // folder and adds a link from Summer 2017 to the image.
                    if (prevSelectedNode.IncomingLinks.Count > 0 && prevSelectedNode.IncomingLinks.GetAt(0) is DiagramLink)
                        diagram.Links.Remove(prevSelectedNode.IncomingLinks.GetAt(0) as DiagramLink);

                    diagram.Factory.CreateDiagramLink(newParent, prevSelectedNode);
                }
            }

            // Arrange runs even when nothing was reparented, so a plain move is also followed by a
            // fresh layout pass.
            Rearrange();
        }
    }

}
