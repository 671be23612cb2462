/*
 * Builds the report explorer's tree nodes. An abstract container node wraps a model container of
 * reports and folders and turns each child into a report node or a nested folder node. It exposes
 * commands to create reports and folders, to import a report from another saved dashboard file,
 * and to show or hide sheets. New nodes come from ChildSelector, while the Model methods only
 * forward changes to the wrapped container. The dashboard root node and the folder node each
 * extend the command list, and the folder adds rename, documentation and delete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Paneles;
using Microsoft.VisualBasic.CompilerServices;

namespace BellaLin.View
{
    /// <summary>
    /// Shared base for the dashboard root and for folders; ReportBaseContainer is the model that
    /// children are read from and imported into.
    /// </summary>
    public abstract class NodeReportContainer :NodeBaseForReports, INodeContainer<IReportBase> 
    {
        /// <summary>
        /// For the root this is the dashboard itself; for a folder it is the folder's
        /// IReportContainer.
        /// </summary>
        protected IContainer<IReportBase> ReportBaseContainer;

        private Comando _NewReportCommand;
        private Comando _NewFolderCommand;
        private Comando _ImportReportCommand;
        private Comando _ShowSheetsCommand;
        private Comando _HideSheetsCommand;

        /// <summary>
        /// Commands are created before ReportBaseContainer is assigned; this is harmless because
        /// their delegates run only when invoked or queried.
        /// </summary>
        public NodeReportContainer(IContainer<IReportBase> reportBaseContainer,Dashboard dashboard, WindowContent wc, bool changeSelected) : base(dashboard, wc, changeSelected)
        {
            this._NewReportCommand = new Comando(Literals.NewReport, delegate
            {
                NewReport();
            }, o => CanNewReport());
            this._NewFolderCommand = new Comando(Literals.NewFolder, delegate
            {
                NewFolder();
            }, o => CanNewFolder());
            this._ImportReportCommand = new Comando(Literals.ImportReport, o =>  ExecuteImportReport() , o => CanImportReport());
            // CanShowSheets tests the dashboard flag for false and CanHideSheets tests it for
            // true, so the two commands are not enabled together.
            _ShowSheetsCommand = new Comando(Literals.ShowSheets, delegate { ShowSheets(); }, o => CanShowSheets()) { BindVisibility = true };
            _HideSheetsCommand = new Comando(Literals.HideSheets, delegate { HideSheets(); }, o => CanHideSheets()) { BindVisibility = true };
            ReportBaseContainer = reportBaseContainer;
            AutoExpandir = true;

            // Each child model object is cast to IReportBase and mapped by ChildSelector; a child
            // that is not an IReportBase fails the cast.
            ConstructorNodos = o => ChildSelector((IReportBase) o);
            // Popup items are built once from Commands(), which is virtual, so overrides in
            // derived nodes run here before their own constructors have executed; a command they
            // yield here is created on first use, not in their constructors.
            PopupItems = Commands().CreateBarItems(true);
        }
        
        public Comando NewReportCommand
        {
            get
            {
                return this._NewReportCommand;
            }
        }

        public Comando NewFolderCommand
        {
            get
            {
                return this._NewFolderCommand;
            }
        }

        public Comando ImportReportCommand
        {
            get
            {
                return this._ImportReportCommand;
            }
        }

        public Comando ShowSheetsCommand { get { return this._ShowSheetsCommand; } }
        public Comando HideSheetsCommand { get { return this._HideSheetsCommand; } }

        /// <summary>
        /// The flag is dashboard-wide, so after setting it the node is refreshed through
        /// Actualizar.
        /// </summary>
        private void ChangeShowSheets(bool showSheets)
        {
            this.Dashboard.ShowSheetsInReportExplorer = showSheets;
            this.Actualizar();
        }

        /// <summary>
        /// The yield order is the popup order; the root appends to it and the folder wraps it.
        /// </summary>
        public virtual IEnumerable<Comando> Commands()
        {
            yield return this.NewReportCommand;
            yield return NewFolderCommand;
            yield return ImportReportCommand;
            yield return this.ShowSheetsCommand;
            yield return HideSheetsCommand;
        }

        /// <summary>
        /// Dashboard.CreateReport builds the report, it becomes a child node, and it is opened when
        /// a window content exists.
        /// </summary>
        private void NewReport()
        {
            Report report = Dashboard.CreateReport();
            this.AddNewChild<IReportBase>(report);
            this.WindowContent?.OpenReport(report); 
        }

        /// <summary>
        /// Picks an XML file, starting in the directory of the current definition when that is a
        /// file location. It rejects a missing file or the file already open, then deserializes it
        /// as a Dashboard. A dashboard that passes the catalog and report-count checks yields one
        /// report to import.
        /// </summary>
        private void ImportReport()
        {
            FileInfo fileInfo = OpenFileDialog.SelectFile(new OpenFileDialogOptions
            {
                Extensions = new[] { FileExtensions.xml }, InitialDirectory = (Dashboard?.ReportDefinition?.Location as FileLocation)?.File?.Directory, Title = Literals.SelectTheFileFromWhichWantImportTheReport
            });
            if (fileInfo != null)
            {
                if (!fileInfo.ExistsNow())
                {
                    UserInteraction.BoxError(string.Format(Literals.TheFileParameterBetweenQuotesDoesNotExists, fileInfo));
                    return;
                }
                string localizator = fileInfo.ToFileLocation().Localizator;
                // StrCmp with TextCompare false is a binary, case-sensitive comparison; 0 means
                // the new file's localizator matches the open definition's.
                if (StringType.StrCmp(localizator, Dashboard?.ReportDefinition?.Localizator(), false) == 0)
                {
                    UserInteraction.BoxError(Literals.TheSelectedFileIsTheSameOneCurrentlyOpen);
                    return;
                }

                // A failed deserialization shows a message and leaves dashboard null, so the block
                // below is skipped and nothing is imported.
                Dashboard dashboard = null;
                try
                {
                    dashboard = fileInfo.SydadexDeserialize<Dashboard>();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    UserInteraction.Box(Literals.AnErrorOccurredWhileReadingTheFile);
                    ProjectData.ClearProjectError();
                }

                if (dashboard != null)
                {

                    // A report whose dashboard uses a different catalog is refused.
                    if (StringType.StrCmp(dashboard.CatalogGuid, Dashboard.CatalogGuid, false) != 0)
                    {
                        UserInteraction.BoxWarning(Literals.TheReportsDoNotUseTheSameCatalogs);
                        return;
                    }

                    if (dashboard.ActualReports.Count() == 0)
                    {
                        UserInteraction.BoxWarning(Literals.TheSelectedFileDoesNotContainAnyReport);
                        return;
                    }
                    // With exactly one report it is renamed after the file and imported directly,
                    // so "Sales.xml" imports a report named "Sales".
                    if (dashboard.ActualReports.Count() == 1)
                    {
                        dashboard.ActualReports.Single().Name = fileInfo.NameWithoutExtension();
                        ImportReport(dashboard.ActualReports.Single());
                    }
                    else
                    {
                        // With several reports, the user picks from a tree built over the loaded
                        // dashboard, with no window content and changeSelected false; a null
                        // result means nothing was chosen.
                        var r = PanelSeleccionNodo.SelectSingleNode(new PanelSeleccionNodoOptions<NodeReport>
                            (new NodeDashboardReports(dashboard, null,false))
                        {
                            Title = Literals.SelectTheReportToImport,
                            SelectionValidator = ValidateReportToImport
                        });
                        if (r != null)
                            ImportReport((Report)r.Item);
                    }
                }
            }
        }

        /// <summary>
        /// The container's ImportReport returns the report to use, and that returned object is the
        /// one added as a node and opened.
        /// </summary>
        private void ImportReport(Report report)
        {
            report = this.ReportBaseContainer.ImportReport(report);
            base.AddItem(report);
            base.NotifyNodeChanged();
            this.WindowContent?.OpenReport(report);
        }

        /// <summary>
        /// Only a NodeReport is accepted; folders and other nodes show a warning and are rejected.
        /// </summary>
        private bool ValidateReportToImport(Nodo n)
        {
            bool result;
            if (!(n is NodeReport))
            {
                UserInteraction.BoxWarning(Literals.AReportMustBeSelected);
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Nothing is created when the entered name is null or empty.
        /// </summary>
        private void NewFolder()
        {
            string text = PanelCampoTexto.PreguntarTexto(Literals.FolderName, Literals.NewFolder, "");
            if (text.IsNotNullOrEmpty())
            {
                this.AddNewChild<IReportBase>(new ReportContainer
                {
                    Name = text
                });
            }
        }

        /// <summary>
        /// Report is tested first. Any other IReportContainer becomes a folder node sharing this
        /// node's dashboard, window content and ChangeSelected. Any other type throws
        /// NotSupportedException.
        /// </summary>
        private Nodo ChildSelector(IReportBase @base)
        {
            Nodo result;
            if (@base is Report)
                result = new NodeReport(@base as Report, WindowContent, ChangeSelected);
            else if (@base is IReportContainer) 
                result = new NodeReportFolder(@base.Cast<IReportContainer>(), Dashboard, WindowContent,ChangeSelected);
            else 
                throw new NotSupportedException();
            return result;
        }


        /// <summary>
        /// These methods change only the model container, not the node tree.
        /// </summary>
        public void AddItemInModel(IReportBase item)
        {
            this.ReportBaseContainer.AddItem(item);
        }

        public void InsertItemInModel(IReportBase item, IReportBase indexItem)
        {
            this.ReportBaseContainer.InsertItem(item, indexItem);
        }

        public void RemoveItemFromModel(IReportBase item)
        {
            this.ReportBaseContainer.RemoveItem(item);
        }

        /// <summary>
        /// The empty override keeps the base drag-enter handling from running on container nodes.
        /// </summary>
        protected override void NodoPreviewDragEnter(object sender, DragEventArgs e)
        {
            
        }

        private bool CanNewReport()
        {
            // A null Dashboard gives false because null == false is false. WindowContent is
            // required because a new report is opened there.
            return (WindowContent != null && Dashboard?.IsReadOnly == false);
        }

        private bool CanNewFolder()
        {
            // Unlike new reports, folders need no window content.
            return Dashboard?.IsReadOnly == false;
        }

        private void ExecuteImportReport()
        {
            ImportReport();
        }

        private bool CanImportReport()
        {
            return (WindowContent != null && Dashboard?.IsReadOnly == false);
        }

        private void ShowSheets()
        {
            ChangeShowSheets(true);
        }

        private bool CanShowSheets()
        {
            return Dashboard.ShowSheetsInReportExplorer == false;
        }

        private void HideSheets()
        {
            this.ChangeShowSheets(false);
        }

        private bool CanHideSheets()
        {
            return Dashboard.ShowSheetsInReportExplorer == true;
        }
    }

    /// <summary>
    /// Root node whose model container is the dashboard itself; its children come from
    /// dashboard.Reports.
    /// </summary>
    public class NodeDashboardReports : NodeReportContainer
    {
        /// <summary>
        /// The two-argument form defaults changeSelected to true.
        /// </summary>
        public NodeDashboardReports(Dashboard dashboard, WindowContent wc) : this(dashboard, wc,true)
        {
        }

        public NodeDashboardReports(Dashboard dashboard, WindowContent wc, bool changeSelected) : base(dashboard,dashboard, wc, changeSelected)
        {
            MostrarComoPadre = false;
            ObtenedorHijos = o => dashboard.Reports;
        }

        /// <summary>
        /// Dashboard documentation commands follow the base list; their edit predicate requires a
        /// writable dashboard.
        /// </summary>
        public override IEnumerable<Comando> Commands()
        {
            return base.Commands().Concat(Dashboard.DocumentationCommands(o => CanEditDocumentation()));
        }

        /// <summary>
        /// The root cannot be deleted, so asking for its delete prompt throws.
        /// </summary>
        public override string DeletePrompt()
        {
            throw new NotSupportedException();
        }

        private bool CanEditDocumentation()
        {
            return Dashboard?.IsReadOnly == false;
        }

    }
    /// <summary>
    /// Folder node; its container is also an IReportBase item, so it can be renamed, documented and
    /// deleted.
    /// </summary>
    public class NodeReportFolder :NodeReportContainer, INodeReorganizable<IReportBase>
    {
        private Comando ShowPropertiesCommand;

        /// <summary>
        /// Casts the wrapped container back to the item view; the constructor only ever receives an
        /// IReportContainer.
        /// </summary>
        public IReportBase Item => (IReportBase)ReportBaseContainer;

        public NodeReportFolder(IReportContainer reportBase, Dashboard dashboard, WindowContent wc, bool changeSelected ) : base(reportBase, dashboard, wc, changeSelected)
        {
            Icono = DorsaVel.Recursos.BitmapImage("/Resources/img/16x16/folder_closed.png");
            Texto = reportBase.Name;
            ObtenedorHijos = o => reportBase.Items;
            Focusable = false;
        }

        /// <summary>
        /// Renames only when the text is non-empty and differs under a case-sensitive comparison,
        /// so "Sales" to "sales" counts as a change. Both the model name and the node text are
        /// updated.
        /// </summary>
        private void ShowProperties()
        {
            string text = PanelCampoTexto.PreguntarTexto(Literals.FolderName, Literals.Properties, Item.Name);
            if ((text.IsNotNullOrEmpty()) && (StringType.StrCmp(text, Item.Name, false) != 0))
            {
                Item.Name = text;
                Texto = text;
            }
        }

        /// <summary>
        /// Properties comes first, then the base commands, then open and edit documentation, then
        /// delete. The Properties command is reused once created, but the documentation commands
        /// are built anew on each enumeration.
        /// </summary>
        public override IEnumerable<Comando> Commands()
        {
            if (this.ShowPropertiesCommand == null)
                this.ShowPropertiesCommand = new Comando(Literals.Properties, o => ShowProperties(), o => CanShowProperties());
            yield return this.ShowPropertiesCommand;
            foreach (Comando comando in base.Commands())
            {
                yield return comando;
            }

            // The edit command is given this open command.
            var openCommand = Item.CreateOpenDocumentationCommand();
            yield return openCommand;
            yield return Item.CreateEditDocumentationCommand(openCommand, o => CanEditDocumentation());
    
            yield return base.DeleteCommand;

        }

        /// <summary>
        /// The prompt names the folder; deleting it takes all its contents too.
        /// </summary>
        public override string DeletePrompt()
        {
            return string.Format(Literals.AskWantToDeleteTheFolderParameterBetweenQuotesAndAllItsContents, Item.Name);
        }

        private bool CanShowProperties()
        {
            return Dashboard?.IsReadOnly == false;
        }

        private bool CanEditDocumentation()
        {
            return Dashboard?.IsReadOnly == false;
        }
    }
}
