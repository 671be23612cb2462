/*
 * WPF control that shows, in a grid, the authorizations that apply to a directory, gathered from
 * that directory and from each folder its ParentDirectoriesIncludingMe returns. Its look comes
 * from a XAML template loaded once in the static constructor. OnApplyTemplate then finds the tree
 * and grid parts and fills the grid from Location. Selecting a tree node that carries file-system
 * authorizations reloads the grid for that node's directory, and later AuthorizationsChanged
 * events from that node reload it again. Each authorization is wrapped with BindingConfiguration
 * and the folder it came from.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic;
using UserInteraction = ValmeZo.UserInteraction;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using ValmeZo;
using DorsaVel;
using DorsaVel.Themes;
using Sydadex.Sql;

namespace TalviRia.View

{
    public class DirectoryAuthorizationsTreeView : Control
    {

        // MostrarAutorizacionesEnTreeview
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(IDirectoryLocation), typeof(DirectoryAuthorizationsTreeView));

        /// <summary>
        /// Passed to every AuthorizationVM that LoadAuthorizations builds; it is read at load time,
        /// so a new value shows only on the next reload.
        /// </summary>
        public static readonly DependencyProperty BindingConfigurationProperty = DependencyProperty.Register("BindingConfiguration", typeof(BindingConfiguration), typeof(DirectoryAuthorizationsTreeView));

        /// <summary>
        /// The default is a single array shared by every instance.
        /// </summary>
        public static readonly DependencyProperty FileExtensionFilterProperty = DependencyProperty.Register("FileExtensionFilter", typeof(IEnumerable<FileExtensions>), typeof(DirectoryAuthorizationsTreeView), new FrameworkPropertyMetadata(new FileExtensions[] { FileExtensions.Root, FileExtensions.ASPNetMVC, FileExtensions.SydadexPages2020}));

        public DirectoryAuthorizationsTreeView()
        {
        }

        /// <summary>
        /// Runs once for the type: it loads the template dictionary from the TalviRia assembly and
        /// makes the entry keyed by this type the default Template for all instances. The XAML must
        /// therefore exist as a Resource with that key.
        /// </summary>
        static DirectoryAuthorizationsTreeView()
        {
            var TheResourceDictionary = new ResourceDictionary() { Source = new Uri("pack://application:,,,/TalviRia;component/View/Themes/DirectoryAuthorizationsTreeViewTemplate.xaml", System.UriKind.Absolute) };
            DirectoryAuthorizationsTreeView.TemplateProperty.OverrideMetadata(typeof(DirectoryAuthorizationsTreeView), new FrameworkPropertyMetadata(TheResourceDictionary[typeof(DirectoryAuthorizationsTreeView)]));
        }

        public IDirectoryLocation Location
        {
            get
            {
                return (IDirectoryLocation)GetValue(LocationProperty);
            }

            set
            {
                SetValue(LocationProperty, value);
            }
        }

        public BindingConfiguration BindingConfiguration
        {
            get
            {
                return (BindingConfiguration)GetValue(BindingConfigurationProperty);
            }

            set
            {
                SetValue(BindingConfigurationProperty, value);
            }
        }

        public IEnumerable<FileExtensions> FileExtensionFilter
        {
            get
            {
                return (IEnumerable<FileExtensions>)GetValue(FileExtensionFilterProperty);
            }

            set
            {
                SetValue(FileExtensionFilterProperty, value);
            }
        }
        private DorsaVel.Controls.TreeViewExtendido __TreeView;

        /// <summary>
        /// The setter moves the SelectedItemChanged subscription from the old tree to the new one,
        /// so a replaced tree stops driving the grid. The method-group delegate compares equal
        /// across calls, so the removal matches the earlier add.
        /// </summary>
        private DorsaVel.Controls.TreeViewExtendido _TreeView
        {
            get
            {
                return __TreeView;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                RoutedPropertyChangedEventHandler<object> TreeView_SelectedItemChangedEventHandler = default;
                TreeView_SelectedItemChangedEventHandler = new RoutedPropertyChangedEventHandler<object>(OnTreeViewSelectedItemChanged);
                if (__TreeView != null)
                {
                    __TreeView.SelectedItemChanged -= TreeView_SelectedItemChangedEventHandler;
                }

                __TreeView = value;
                if (__TreeView != null)
                {
                    __TreeView.SelectedItemChanged += TreeView_SelectedItemChangedEventHandler;
                }
            }
        }

        private GridControl _GridControl;

        /// <summary>
        /// Both parts must be found before LoadAuthorizations, which writes to the grid; the tree
        /// setter also attaches the selection handler here, so selecting a node does nothing before
        /// the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Extraer los controles del template
            _TreeView = this.FindTemplateElement<DorsaVel.Controls.TreeViewExtendido>("PART_TreeView");
            _GridControl =  this.FindTemplateElement<GridControl>("PART_GridControl");

            LoadAuthorizations(Location);
        }

        private INodeFileSystemAuthorization _SelectedNodeFileSystem;

        /// <summary>
        /// The node whose AuthorizationsChanged event triggers reloads; it is set only from the
        /// tree's selection handler.
        /// </summary>
        private INodeFileSystemAuthorization SelectedNodeFileSystem
        {
            get
            {
                return _SelectedNodeFileSystem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler SelectedNode_AuthorizationsChangedEventHandler = default;
                SelectedNode_AuthorizationsChangedEventHandler = new EventHandler((a0, a1) => OnSelectedNodeAuthorizationsChanged());
                if (_SelectedNodeFileSystem != null)
                {
                    _SelectedNodeFileSystem.AuthorizationsChanged -= SelectedNode_AuthorizationsChangedEventHandler;
                }

                _SelectedNodeFileSystem = value;
                if (_SelectedNodeFileSystem != null)
                {
                    _SelectedNodeFileSystem.AuthorizationsChanged += SelectedNode_AuthorizationsChangedEventHandler;
                }
            }
        }

        /// <summary>
        /// A selection that is not an INodeFileSystemAuthorization clears the tracked node but
        /// leaves the grid showing the last loaded list.
        /// </summary>
        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue is INodeFileSystemAuthorization)
            {
                SelectedNodeFileSystem = (INodeFileSystemAuthorization)e.NewValue;
                LoadAuthorizations(SelectedNodeFileSystem);
            }
            else
            {
                SelectedNodeFileSystem = null;
            }
        }

        private void OnSelectedNodeAuthorizationsChanged()
        {
            LoadAuthorizations(SelectedNodeFileSystem);
        }

        /// <summary>
        /// Reads DirectoryLocation from the node, so the node must not be null.
        /// </summary>
        private void LoadAuthorizations(INodeFileSystemAuthorization node)
        {
            LoadAuthorizations(node.DirectoryLocation);
        }

        /// <summary>
        /// Builds a fresh list on each call: for every folder, in the order
        /// ParentDirectoriesIncludingMe yields them, it appends that folder's
        /// OwnAuthorizations(true), each wrapped with the current BindingConfiguration and the
        /// folder. For example, two folders with two and one authorizations give three rows, the
        /// first folder's two first. A null or non-existent directory gives an empty list, which
        /// clears the grid.
        /// </summary>
        private void LoadAuthorizations(IDirectoryLocation directory)
        {
            var Destino = new List<IAuthorization>();

            // Añadir, en orden, las autorizaciones en cascada de su propio directorio
            if (directory != null && directory.Exists())
            {
                foreach (IDirectoryLocation aspFolder in directory.ParentDirectoriesIncludingMe())
                {
                    foreach (var authorization in aspFolder.OwnAuthorizations(true).EmptyIfNull())
                    {
                        Destino.Add((IAuthorization)new AuthorizationVM(authorization, BindingConfiguration, aspFolder));
                    }
                }
            }

            // Needs OnApplyTemplate to have run, since _GridControl is set only there; replacing
            // ItemsSource drops the previous rows.
            _GridControl.ItemsSource = Destino;
        }

    }

}
