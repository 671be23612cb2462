/*
 * A WPF control that lists cube files found in a folder and exposes two commands that open panels.
 * Assigning LocalCubesFolder fires a change callback, which rebuilds the read-only Cubes
 * collection from that folder's files. The control's template comes from a resource dictionary
 * loaded once in the static constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ValmeZo;
using DorsaVel.Paneles;

// Type "ControlCubesManagement"
namespace DorsaVel.Controls
{
    public class ControlCubesManagement : Control
    {

        public static readonly DependencyProperty LocalCubesFolderProperty;
        private static readonly DependencyPropertyKey CubesPropertyKey;
        public static readonly DependencyProperty CubesProperty;

        private Comando _SelectDefaultConnectionCommand;
        private Comando _CheckLocalDBCommand;

        static ControlCubesManagement()
        {
            LocalCubesFolderProperty =
                DependencyProperty.Register(nameof(LocalCubesFolder), typeof(DirectoryInfo), typeof(ControlCubesManagement),
                    new FrameworkPropertyMetadata(
                        (a, e) => OnLocalCubesFolderPropertyChanged((ControlCubesManagement)a, e)));
            // Cubes is registered read-only, so it can only be set through this key, which the
            // private setter uses.
            CubesPropertyKey = DependencyProperty.RegisterReadOnly("Cubes", typeof(ObservableCollection<Cube>), typeof(ControlCubesManagement),
                                                      new FrameworkPropertyMetadata());
            CubesProperty = CubesPropertyKey.DependencyProperty;

            var res = new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/DorsaVel;component/Themes/ControlCubesManagementTemplate.xaml", UriKind.Absolute)
            };
            // The template is looked up in the dictionary by the control's type as key and becomes
            // the default Template for every instance of this class.
            TemplateProperty.OverrideMetadata(typeof(ControlCubesManagement), new FrameworkPropertyMetadata(res[typeof(ControlCubesManagement)]));
        }

        public ControlCubesManagement()
        {
            _SelectDefaultConnectionCommand = new Comando(a => PanelSelectDefaultConnection.Show());
            _CheckLocalDBCommand = new Comando(a => PanelComprobacionLocalDB.Mostrar());
        }

        public DirectoryInfo LocalCubesFolder
        {
            get => (DirectoryInfo)GetValue(LocalCubesFolderProperty);
            set => SetValue(LocalCubesFolderProperty, value);
        }

        private static void OnLocalCubesFolderPropertyChanged(ControlCubesManagement ccm, DependencyPropertyChangedEventArgs e)
        {
            // This runs on every change of the folder, including a change to null, and rebuilds
            // the whole list each time.
            ccm.ReadLocalCubes();
        }

        public ObservableCollection<Cube> Cubes
        {
            get => (ObservableCollection<Cube>)GetValue(CubesProperty);
            private set => SetValue(CubesPropertyKey, value);
        }

        public Comando SelectDefaultConnectionCommand
        {
            get => _SelectDefaultConnectionCommand;
        }


        public Comando CheckLocalDBCommand
        {
            get => _CheckLocalDBCommand;
        }

        private void ReadLocalCubes()
        {
            // A new collection is assigned rather than the old one being cleared, so bindings see
            // a property change. When the folder is null or does not exist, Cubes ends up empty,
            // not null.
            Cubes = new ObservableCollection<Cube>();
            if (LocalCubesFolder != null && LocalCubesFolder.Exists)
            {
                // One Cube is added per file returned for the cube extension patterns.
                foreach (var item in LocalCubesFolder.GetFilesTopDirectory(FileExtensions.cube.Patterns()))
                {
                    Cubes.Add(new Cube(new FileLocation(item)));
                }
            }
        }

    }

}
