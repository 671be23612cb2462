/*
 * WPF control that lists site binding configurations and lets the user add, edit and delete them,
 * saving the whole list to the server configuration file after each confirmed change. Setting
 * Bindings wraps the model collection in a linked view-model collection, exposed read-only as
 * DataTarget, whose items give the template a display name, an icon and an enabled state. The
 * three commands are built in the instance constructor and call NewBinding, EditBinding and
 * DeleteBinding. Adds and edits go through PanelBindingConfiguration.Show, and deletes go through
 * a confirmation prompt. The template is loaded once from XAML in the static constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using DorsaVel;
using DorsaVel.Themes;
using ValmeZo.Model;
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using System.Windows.Media;

namespace TalviRia.View
{
    /// <summary>
    /// Control de usuario para mostrar y administrar las configuraciones
    /// </summary>
    public class ListViewBindings : System.Windows.Controls.Control, ISortableListControl<ListViewBindings.BindingViewModel>
    {
        #region Dependency Property ListViewBindings.Bindings
        /// <summary>
        /// Replacing this property rebuilds the view-model collection through
        /// OnBindingsPropertyChange; adding to or removing from the same collection does not call
        /// that callback.
        /// </summary>
        public static readonly DependencyProperty BindingsProperty = DependencyProperty.Register(nameof(Bindings), typeof(ObservableCollection<BindingConfiguration>), typeof(ListViewBindings), new FrameworkPropertyMetadata(OnBindingsPropertyChange));

        public ObservableCollection<BindingConfiguration> Bindings
        {
            get
            {
                return (ObservableCollection<BindingConfiguration>)GetValue(BindingsProperty);
            }
            set
            {
                SetValue(BindingsProperty, value);
            }
        }
        #endregion

        #region Dependency Property ListViewBindings.BindingsConfigurations
        /// <summary>
        /// Registered read-only, so only this class can set it, through the key; outside code sees
        /// BindingsConfigurationsProperty.
        /// </summary>
        private readonly static DependencyPropertyKey BindingsConfigurationsPropertyKey = DependencyProperty.RegisterReadOnly("BindingsConfigurations", typeof(ObservableCollection<BindingViewModel>), typeof(ListViewBindings), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty BindingsConfigurationsProperty = BindingsConfigurationsPropertyKey.DependencyProperty;

        /// <summary>
        /// Replaces the wrapper and never updates it: a new collection gets a new linked wrapper
        /// whose factory turns each configuration into a BindingViewModel, and a null collection
        /// sets the wrapper to null.
        /// </summary>
        private static void OnBindingsPropertyChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var lvs = (ListViewBindings)d;
            ObservableCollection<BindingViewModel> DataTarget = null;

            if (e.NewValue != null)
            {
                // Reads lvs.Bindings, which equals e.NewValue here because the callback runs after
                // the new value is stored.
                DataTarget = new LinkedModelToViewModelObservableCollection<BindingConfiguration, BindingViewModel>(lvs.Bindings, dir => new BindingViewModel(dir));
            }

            lvs.SetValue(ListViewBindings.BindingsConfigurationsPropertyKey, DataTarget);
        }

        public ObservableCollection<BindingViewModel> DataTarget
        {
            get
            {
                return (ObservableCollection<BindingViewModel>)GetValue(BindingsConfigurationsProperty);
            }
        }
        #endregion


        /// <summary>
        /// The same object as DataTarget, cast to its concrete type so GetViewModel can be used; it
        /// is null while Bindings is null.
        /// </summary>
        public LinkedModelToViewModelObservableCollection<BindingConfiguration, BindingViewModel> ViewModels
        {
            get
            {
                return (LinkedModelToViewModelObservableCollection<BindingConfiguration, BindingViewModel>)DataTarget;
            }
        }

        public class BindingViewModel : ViewModelBase<BindingConfiguration>
        {
            public string Name
            {
                get
                {
                    return this.Model.Name;
                }
            }

            public string DisplayName
            {
                get
                {
                    // For example, Name "Main" and Host "localhost" give "Main (localhost)".
                    return this.Model.Name + " (" + this.Model.Host + ")";
                }
            }

            public string FullName
            {
                get
                {
                    // Null when the configuration has no Location.
                    return this.Model.Location?.Localizator;
                }
            }

            public ImageSource Icon
            {
                get
                {
                    // CDN, NuGet packages and Other get fixed icons; every other type falls
                    // through to the location-based choice below.
                    switch ( this.Model.Properties.Type )
                    {
                        case SiteTypes.CDN:
                            return Recursos.BitmapImage("/Resources/img/16x16/earth.png");
                        case SiteTypes.NuGetPackages:
                            return Recursos.BitmapImage("/Resources/img/16x16/package.png");
                        case SiteTypes.Other:
                            return Recursos.BitmapImage("/Resources/img/16x16/warning.png");
                        default:
                            // A missing Location also lands here, because the null-conditional
                            // yields null, so it gets the server icon.
                            if( this.Model.Location?.Drive == null )
                            {
                                return Recursos.BitmapImage("/Resources/img/16x16/server.png");
                            }
                            else
                            {
                                return this.Model.Location?.Icon16().ToBitmapImage();
                            }
                    }
                }
            }

            public bool IsEnabled
            {
                get
                {
                    return this.Model.IsEnabled;
                }
            }



            /// <summary>
            ///     Constructor.
            /// </summary>
            internal BindingViewModel( BindingConfiguration binding ) : base( binding )
            {

                // Raises the change notice once, so bindings read the model's current values.
                this.ReloadBinding();
            }

            public void ReloadBinding()
            {
                // A null property name tells WPF bindings that every property changed, so all
                // display values are read again from the model.
                this.RaisePropertyChanged( null );
            }
        }

        /// <summary>
        /// Edit and delete are enabled only when the command parameter is non-null; a non-null
        /// parameter must be a BindingConfiguration, or the cast throws.
        /// </summary>
        public ListViewBindings()
        {
            _NewBindingCommand = new Comando(a => NewBinding());
            _EditBindingCommand = new Comando(a => EditBinding((BindingConfiguration)a), ds => ds != null);
            _DeleteBindingCommand = new Comando(a => DeleteBinding((BindingConfiguration)a), ds => ds != null);
        }

        /// <summary>
        /// Loads the template dictionary once for the type and makes the entry keyed by
        /// ListViewBindings the default Template; the XAML must be a Resource in the TalviRia
        /// assembly.
        /// </summary>
        static ListViewBindings()
        {
            var Diccionario = new ResourceDictionary() { Source = new Uri("pack://application:,,,/TalviRia;component/View/Themes/ListViewBindingsTemplate.xaml",UriKind.Absolute)};
            ListViewBindings.TemplateProperty.OverrideMetadata(typeof(ListViewBindings), new FrameworkPropertyMetadata(Diccionario[typeof(ListViewBindings)]));
        }

        private Comando _NewBindingCommand;
        private Comando _EditBindingCommand;
        private Comando _DeleteBindingCommand;

        public Comando NewBindingCommand
        {
            get
            {
                return _NewBindingCommand;
            }
        }

        public Comando EditBindingCommand
        {
            get
            {
                return _EditBindingCommand;
            }
        }

        public Comando DeleteBindingCommand
        {
            get
            {
                return _DeleteBindingCommand;
            }
        }

        /// <summary>
        /// Hands this control, as ISortableListControl, and the template's PART_ListView to a
        /// SortableListHelper; the helper is not stored in a field.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var PART_ListaConfiguraciones = this.FindTemplateElement<ListView>("PART_ListView");
            var SortableListHelper = new SortableListHelper<BindingViewModel>(this, PART_ListaConfiguraciones);
        }

        /// <summary>
        /// Rewrites the whole Bindings collection under the "Bindings" header of the server
        /// configuration file, creating the file first if needed. Callers run it only after the
        /// in-memory list has changed.
        /// </summary>
        private void SaveBindings()
        {
            Files.ServerConfiguration.CreateIfNotExists();
            Files.ServerConfiguration.WriteHeaderProperty<System.Collections.Generic.IEnumerable<BindingConfiguration>>("Bindings", Bindings);
        }

        /// <summary>
        /// The new configuration joins Bindings and the file only when the dialog returns true.
        /// </summary>
        public void NewBinding()
        {
            var TheBinding = new BindingConfiguration();
            if (ShowEditBinding(TheBinding,true))
            {
                Bindings.Add(TheBinding);
                SaveBindings();
            }
        }

        /// <summary>
        ///     Editar una configuración.
        /// </summary>
        public void EditBinding(BindingConfiguration binding)
        {
            // The dialog works on the same object, so on success only its view model needs a
            // refresh before saving.
            if (ShowEditBinding(binding, false))
            {
                ViewModels.GetViewModel(binding).ReloadBinding();
                SaveBindings();
            }
        }

        private bool ShowEditBinding(BindingConfiguration binding, bool isNewBinding)
        {
            return PanelBindingConfiguration.Show(binding,isNewBinding);
        }

        /// <summary>
        ///     Borrar una configuración
        /// </summary>
        public void DeleteBinding(BindingConfiguration binding)
        {
            // Removal and saving happen only when the prompt returns true.
            var Opcion = UserInteraction.PreguntaCancelable(Literals.AskEnsureWantDeleteBinding, true);
            if( Opcion )
            {
                this.Bindings.Remove(binding);
                SaveBindings();
            }
        }
    }
}
