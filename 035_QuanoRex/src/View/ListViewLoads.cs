/*
 * Lists the loads held in a QuanoRexConfiguration and lets the user add, edit, delete, inspect and
 * run them. Setting the configuration makes Items the very same ObservableCollection as the
 * configuration's Loads, so list edits change the configuration directly. Every collection change
 * then saves that configuration into its workbook. Creating and editing go through PanelLoad.
 * Running goes through QuanoRexController, and ShowData reads the load's source table from the
 * workbook.
 */
using System.Windows;
using System.Windows.Controls;
using DorsaVel;
using Sydadex.Sql;
using ValmeZo;
using ValmeZo.Language;
using DorsaVel.Controls;
using System.Collections.ObjectModel;
using QuanoRex.Model;
using Microsoft.Office.Interop.Excel;
using DorsaVel.Paneles;
using System.Windows.Data;
using Excel = Microsoft.Office.Interop.Excel;

namespace QuanoRex.View
{
    public class ListViewLoads : DorsaVel.Controls.ListViewBase<Model.Load>
    {
        public static readonly DependencyProperty QuanoRexConfigurationProperty = DependencyProperty.Register("QuanoRexConfiguration", typeof(QuanoRexConfiguration), typeof(ListViewLoads), new FrameworkPropertyMetadata(
            (a0, a1) => OnQuanoRexConfigurationPropertyChanged((ListViewLoads)a0, a1)
        ));
        public QuanoRexConfiguration QuanoRexConfiguration
        {
            get
            {
                return (QuanoRexConfiguration)GetValue(QuanoRexConfigurationProperty);
            }
            set
            {
                SetValue(QuanoRexConfigurationProperty, value);
            }
        }
        /// <summary>
        /// A null configuration clears the list. Any other value rebinds Items to that
        /// configuration's Loads.
        /// </summary>
        static void OnQuanoRexConfigurationPropertyChanged(ListViewLoads lvl, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                lvl.Items = null;
                return;
            }
            if (lvl.QuanoRexConfiguration.Loads is ObservableCollection<Model.Load>)
            {
                lvl.Items = (ObservableCollection < Model.Load >) lvl.QuanoRexConfiguration.Loads;
            }
            else
            {
                // A non-observable Loads, or null through EmptyIfNull, is replaced by an
                // observable copy. The list and the configuration then share one instance, and add
                // or delete changes reach the configuration.
                lvl.QuanoRexConfiguration.Loads = new ObservableCollection<Model.Load>(lvl.QuanoRexConfiguration.Loads.EmptyIfNull());
                lvl.Items = (ObservableCollection<Model.Load>)lvl.QuanoRexConfiguration.Loads;
            }
        }
        
        /// <summary>
        /// Gives every ListViewLoads a shared item template that draws a 16-pixel icon beside each
        /// load's DisplayName.
        /// </summary>
        static ListViewLoads()
        {
            OverrideTemplate(typeof(ListViewLoads));
            var se = new FrameworkElementFactory(typeof(ImagenConTexto));
            se.SetValue(ImagenConTexto.ImageSourceProperty, DorsaVel.Recursos.BitmapImage("/Resources/img/16x16/flash.png"));
            se.SetValue(ImagenConTexto.ImageSizeProperty, 16.0);
            se.SetValue(ImagenConTexto.TextProperty, new Binding("DisplayName"));
            var d = new System.Windows.DataTemplate();
            d.VisualTree = se;

            ItemTemplatePropertyKey.OverrideMetadata(typeof(ListViewLoads), new FrameworkPropertyMetadata(d));
        }

        /// <summary>
        /// Throws if QuanoRexConfiguration has not been set.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Workbook Workbook { get { return QuanoRexConfiguration.Workbook; } }

        public override string Caption
        {
            get
            {
                return Literals.Loads;
            }
        }
        public ListViewLoads()
        {
            // Show data is enabled only when a load is passed. Double-clicking an item runs that
            // load.
            _ShowDataCommand = new Comando(Literals.ShowData, (a)=>ShowData((Load)a), ds => ds != null);
            _ExecuteLoadCommand = new Comando(Literals.Execute, (a) => ExecuteLoad((Load)a));

            _ExecuteAllCommand = new Comando(Literals.ExecuteLoads, (a) => ExecuteAll());
            // List-level commands are new and run all. Edit is relabelled as properties for item
            // menus.
            ListViewCommands = new Comando[] { NewItemCommand, ExecuteAllCommand };
            EditCommand.Name = Literals.Properties;
            ItemCommands = new Comando[]
            {
                EditCommand, ShowDataCommand, ExecuteLoadCommand, DeleteCommand
            };
            ItemDoubleClickCommand = ExecuteLoadCommand;
        }

        private DorsaVel.Comando _ShowDataCommand;
        public DorsaVel.Comando ShowDataCommand
        {
            get { return _ShowDataCommand; }
        }

        private Comando _ExecuteLoadCommand;

        public Comando ExecuteLoadCommand
        {
            get { return _ExecuteLoadCommand; }
        }

        private Comando _ExecuteAllCommand;

        public Comando ExecuteAllCommand
        {
            get { return _ExecuteAllCommand; }
        }

        public void ExecuteLoad(Model.Load u)
        {
            QuanoRexController.ExecuteLoad(u, Workbook);
        }
        public void ExecuteAll()
        {
            // Runs every load currently in the list, in list order, as one batch.
            QuanoRexController.ExecuteLoads(this.Items, this.Workbook);
        }
        public void ShowData(Model.Load u)
        {
            // Looks the source table up by name. If it is missing, the user gets a message and no
            // data panel opens.
            var lo = this.Workbook.FindTableByName(u.SourceTableName);
            if (lo == null)
            {
                UserInteraction.Box(string.Format(Literals.CouldNotFindTableParameterBetweenQuotesInThisWorkbook, u.SourceTableName));
                return;
            }
            PanelDataTable.Show(lo.ToDataTable());
        }

        /// <summary>
        /// Opens the load dialog on a blank Load. Returns it when confirmed, otherwise null.
        /// </summary>
        protected override Load CreateNewItem()
        {
            Load u = new Model.Load();
            if (PanelLoad.Show(u, QuanoRexConfiguration))
            {
                return u;
            }
            return null;
        }

        /// <summary>
        /// Returns the same item when the dialog is confirmed, otherwise null.
        /// </summary>
        protected override Load EditItem(Load item)
        {
            if (PanelLoad.Show(item, QuanoRexConfiguration))
            {
                return item;
            }
            return null;
        }
        public override void OnItemsCollectionChanged()
        {
            base.OnItemsCollectionChanged();
            // Persists after the base handling, so each add, edit or delete is written to the
            // workbook. This needs QuanoRexConfiguration set, since Workbook reads it.
            this.Workbook.SaveConfiguration(QuanoRexConfiguration);
        }
    }

}
