/*
 * Shows the accessible paths of a registered server in a tree view template part and keeps the
 * selection in step with the SelectedPath string. Setting SelectedPath selects the node with that
 * full path. Selecting a node sets the read-only SelectedAccessiblePath from it.
 * UpdateServerCommand refreshes the tree from its NodoPadre. It is enabled only when a Server is
 * set and IsUpdating is false, and it is re-evaluated when Server changes.
 * AllowManagementCommands, ShowOnlyFiles and FileExtensions are plain dependency properties with
 * no logic in this class.
 */
using System;
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Controls
{
    public class ControlRegisteredServerAccessiblePaths : Control
    {
        #region DependencyProperties
        public static readonly DependencyProperty AllowManagementCommandsProperty = DependencyProperty.Register(nameof(AllowManagementCommands), typeof(bool), typeof(ControlRegisteredServerAccessiblePaths));
        public bool AllowManagementCommands
        {
            get => (bool)GetValue(AllowManagementCommandsProperty);
            set => SetValue(AllowManagementCommandsProperty, value);
        }

        public static readonly DependencyProperty ServerProperty = DependencyProperty.Register(nameof(Server), typeof(RegisteredServer), typeof(ControlRegisteredServerAccessiblePaths), new FrameworkPropertyMetadata((d, e) => OnServerPropertyChanged((ControlRegisteredServerAccessiblePaths)d, e)));
        public RegisteredServer Server
        {
            get => (RegisteredServer)GetValue(ServerProperty);
            set => SetValue(ServerProperty, value);
        }
        /// <summary>
        /// CanUpdateServer depends on Server, so the command's enabled state must be re-evaluated
        /// on each change.
        /// </summary>
        private static void OnServerPropertyChanged(ControlRegisteredServerAccessiblePaths crsap, DependencyPropertyChangedEventArgs e)
        {
            crsap.UpdateServerCommand.RaiseCanExecuteChanged();
        }

        private static readonly DependencyPropertyKey IsUpdatingPropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsUpdating), typeof(bool), typeof(ControlRegisteredServerAccessiblePaths), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsUpdatingProperty = IsUpdatingPropertyKey.DependencyProperty;
        public bool IsUpdating
        {
            get => (bool)GetValue(IsUpdatingProperty);
            protected set => SetValue(IsUpdatingPropertyKey, value);
        }

        public static readonly DependencyProperty SelectedPathProperty = DependencyProperty.Register(nameof(SelectedPath), typeof(string), typeof(ControlRegisteredServerAccessiblePaths), new FrameworkPropertyMetadata(new PropertyChangedCallback((d, e) => OnSelectedPathPropertyChanged((ControlRegisteredServerAccessiblePaths)d, e))));
        public string SelectedPath
        {
            get => (string)GetValue(SelectedPathProperty);
            set => SetValue(SelectedPathProperty, value);
        }
        private static void OnSelectedPathPropertyChanged(ControlRegisteredServerAccessiblePaths crsap, DependencyPropertyChangedEventArgs e)
        {
            crsap.OnSelectedPathChanged(e);
        }
        /// <summary>
        /// With no tree yet nothing happens here, because OnApplyTemplate selects the node later. A
        /// search runs only when SelectedPath differs from the current node's FullPath, which
        /// counts as null when no node is selected.
        /// </summary>
        private void OnSelectedPathChanged(DependencyPropertyChangedEventArgs e)
        {
            if (_TreeView is object)
            {
                if (!SelectedPath.IsEqual((_TreeView.SelectedItem as NodeServerAccessiblePath)?.FullPath))
                {
                    UpdateSelectedPathOnTreeView();
                }
            }
        }

        public static readonly DependencyProperty ShowOnlyFilesProperty = DependencyProperty.Register(nameof(ShowOnlyFiles), typeof(bool), typeof(ControlRegisteredServerAccessiblePaths));
        public bool ShowOnlyFiles
        {
            get => (bool)GetValue(ShowOnlyFilesProperty);
            set => SetValue(ShowOnlyFilesProperty, value);
        }

        /// <summary>
        /// The default holds one entry, all. The property name hides the enum type inside this
        /// class, so the namespace-qualified name is needed to reach the enum value.
        /// </summary>
        public static readonly DependencyProperty FileExtensionsProperty = DependencyProperty.Register(nameof(FileExtensions), typeof(IEnumerable<FileExtensions>), typeof(ControlRegisteredServerAccessiblePaths), new FrameworkPropertyMetadata(new FileExtensions[1] { ValmeZo.FileExtensions.all }));
        public IEnumerable<FileExtensions> FileExtensions
        {
            get => (IEnumerable<FileExtensions>)GetValue(FileExtensionsProperty);
            set => SetValue(FileExtensionsProperty, value);
        }

        /// <summary>
        /// The field is private and the CLR setter throws, so only this class changes the value,
        /// through SetValue in OnTreeViewSelectedItemChanged.
        /// </summary>
        private static readonly DependencyProperty SelectedAccessiblePathProperty = DependencyProperty.Register(nameof(SelectedAccessiblePath), typeof(AccessiblePath), typeof(ControlRegisteredServerAccessiblePaths));
        public AccessiblePath SelectedAccessiblePath
        {
            get => (AccessiblePath)GetValue(SelectedAccessiblePathProperty);
            set => throw new SydadexException(string.Format(Literals.ThePropertyParameterIsReadOnly, nameof(SelectedAccessiblePath)));
        }
        #endregion

        #region Commands
        private readonly Comando _UpdateServerCommand;
        public Comando UpdateServerCommand { get => _UpdateServerCommand; }
        #endregion

        #region ControlProperties
        private TreeViewExtendido _TreeView;
        #endregion

        #region Constructor
        public ControlRegisteredServerAccessiblePaths()
        {
            // Both delegates ignore the command parameter.
            _UpdateServerCommand = new(parameter => UpdateServer(), parameter => CanUpdateServer());
        }
        #endregion

        #region Constructor estático
        static ControlRegisteredServerAccessiblePaths()
        {
            ResourceDictionary resourceDictionary = new()
            {
                Source = new Uri(@"pack://application:,,,/DorsaVel;component/Themes/ControlRegisteredServerAccessiblePathsTemplate.xaml", UriKind.Absolute)
            };
            Control.TemplateProperty.OverrideMetadata(typeof(ControlRegisteredServerAccessiblePaths), new FrameworkPropertyMetadata(resourceDictionary[typeof(ControlRegisteredServerAccessiblePaths)]));
        }
        #endregion

        #region Overrides
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _TreeView = this.FindTemplateElement<TreeViewExtendido>(@"PART_TreeView");
            _TreeView.SelectedItemChanged += OnTreeViewSelectedItemChanged;
            // Pushes a SelectedPath that was set before the template existed into the newly found
            // tree.
            UpdateSelectedPathOnTreeView();
        }
        #endregion

        #region Métodos
        private void UpdateSelectedPathOnTreeView()
        {
            if (_TreeView is object)
            {
                // A null FullPath and a null SelectedPath both count as empty, so a null
                // SelectedPath matches a node with a null or empty FullPath. The match is ordinal
                // and case-sensitive: "C:\Data" does not match "c:\data".
                _TreeView.SelectNode<NodeServerAccessiblePath>(node => string.CompareOrdinal(node.FullPath ?? string.Empty, SelectedPath ?? string.Empty) == 0);
            }
        }
        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null selection, or one that is not a NodeServerAccessiblePath, sets
            // SelectedAccessiblePath to null.
            SetValue(SelectedAccessiblePathProperty, (_TreeView.SelectedItem as NodeServerAccessiblePath)?.AccessiblePath);
        }
        #endregion

        #region Handlers
        private void UpdateServer()
        {
            // Does nothing when the template has not been applied or NodoPadre is null.
            _TreeView?.NodoPadre?.Actualizar();
        }
        private bool CanUpdateServer()
        {
            return Server is object && !IsUpdating;
        }
        #endregion
    }
}
