/*
 * Shows a report as a node in an explorer tree and keeps that node in step with the report's view
 * model. The ReportViewModel property subscribes to the view model's PropertyChanged, so renames
 * update the node text and visibility changes select and focus the node. The constructor builds
 * the node's child sheets, which appear only while the dashboard shows sheets, and its command
 * list. The INodeContainer members forward sheet additions, insertions and removals to the view
 * model. Selecting the node opens the report in the window.
 */
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel;

namespace BellaLin.View;

public class NodeReport : NodeReportBase, INodeContainer<Sheet>, INodeContainerChooseItemValidator<Sheet>
{
    /// <summary>
    /// Set only through ReportViewModel, so the PropertyChanged subscription always follows the
    /// current view model.
    /// </summary>
    [field: AccessedThroughProperty("ReportViewModel")]
    private ReportViewModel _ReportViewModel;
    private readonly Comando DuplicateCommand;
    
    /// <summary>
    /// Read-only state seen at the last right click; it starts false, so the first right click on a
    /// read-only dashboard refreshes the commands.
    /// </summary>
    private bool LastTimeWasReadonly;

    private ReportViewModel ReportViewModel
    {
        get => _ReportViewModel;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            var propertyChangedHandler = new PropertyChangedEventHandler(OnReportViewModelPropertyChanged);
            var reportViewModel = _ReportViewModel;
            if (reportViewModel != null)
            {
                reportViewModel.PropertyChanged -= propertyChangedHandler;
            }
            _ReportViewModel = value;
            reportViewModel = _ReportViewModel;
            if (reportViewModel != null)
            {
                reportViewModel.PropertyChanged += propertyChangedHandler;
            }
        }
    }

    /// <summary>
    /// The node of a report: its view model is the one the window keeps for the report, and its
    /// sheets are its children while the dashboard shows sheets in the report explorer.
    /// </summary>
    public NodeReport(Report report, WindowContent wc, bool changeSelected) : base(report, report.Dashboard, wc, changeSelected)
    {
        // The comparison with true leaves duplication enabled when Dashboard is null and disables
        // it only on a read-only dashboard.
        DuplicateCommand = new Comando(Literals.DuplicateReport, _ => Duplicate(), _ => Dashboard?.IsReadOnly != true);
        ReportViewModel = (ReportViewModel)wc?.ReportViewModelFromReport(report);
        // Yields report.Sheets only while ShowSheetsInReportExplorer is true; otherwise, or with a
        // null Dashboard, the report has no child nodes.
        ObtenedorHijos = o => Dashboard?.ShowSheetsInReportExplorer == true ? report.Sheets : Enumerable.Empty<Sheet>();
        ConstructorNodos = o => new NodeSheet((Sheet)o, ReportViewModel, WindowContent, ChangeSelected);
        // ToList runs the iterator once, so the command set is fixed here; a view model assigned
        // later adds no commands.
        Comandos = Commands().ToList();
    }

    public IEnumerable<Comando> Commands()
    {
        // Without a view model the node offers no commands at all.
        if (ReportViewModel == null)
        {
            yield break;
        }
        yield return ReportViewModel.PropertiesCommand;
        yield return DuplicateCommand;

        var openDocumentationCommand = Item.CreateOpenDocumentationCommand();
        yield return openDocumentationCommand;
        // The edit command is built around the open command just created, and is enabled only when
        // the dashboard is not read-only.
        yield return Item.CreateEditDocumentationCommand(openDocumentationCommand, (object _) => (!Dashboard?.IsReadOnly).Value);
        yield return DeleteCommand;
    }

    private void OnReportViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            // A null property name means every property may have changed, so it refreshes the text
            // as a rename does.
            case null:
            case "Name":
                Texto = ReportViewModel.Name;
                break;
            case "IsVisible":
                {
                    IsSelected = ReportViewModel.IsVisible;
                    if (IsSelected)
                    {
                        // Focus is queued at Render priority instead of being set inside the
                        // change notification.
                        base.Dispatcher.BeginInvoke(() =>
                        {
                            Focus();
                        }, DispatcherPriority.Render);
                    }

                    break;
                }
        }
    }

    public override string DeletePrompt()
    {
        return string.Format(Literals.AskWantDeleteTheReportParameterBetweenQuotes, Item.Name);
    }

    protected override void OnSelected(RoutedEventArgs e)
    {
        base.OnSelected(e);
        // Nothing opens while a drag is in progress or when the node was built with ChangeSelected
        // false.
        if (!DragDropHelper.IsPerformingDragOperation && IsSelected && WindowContent != null && ChangeSelected)
        {
            WindowContent.OpenReport(ReportViewModel.Report);
        }
    }

    private void Duplicate()
    {
        // The layout is saved before the report is duplicated; the parent node is then refreshed
        // with Actualizar.
        ReportViewModel?.SaveLayout();
        Item.Cast<Report>().Duplicate();
        base.NodoPadre.Actualizar();
    }

    public void AddItemInModel(Sheet item)
    {
        ReportViewModel.AddSheet(item);
    }

    public void InsertItemInModel(Sheet item, Sheet indexItem)
    {
        ReportViewModel.InsertSheet(item, indexItem);
    }

    public void RemoveItemFromModel(Sheet item)
    {
        // Removal through the tree asks no confirmation.
        ReportViewModel.RemoveSheetWithoutConfirmation(item);
    }

    /// <summary>
    /// Both arguments are ignored; the move is valid only if the user answers yes.
    /// </summary>
    public bool IsValidItem(object initialObject, Sheet item)
    {
        return UserInteraction.Question(Literals.AskEnsureWantMoveSheetToThisNewPosition);
    }

    protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
    {
        base.OnPreviewMouseRightButtonDown(e);
        // Commands are refreshed only when read-only state has flipped since the last right click.
        // For example, after the dashboard becomes read-only, the next right click compares false
        // with true, stores true and re-raises CanExecuteChanged on every command.
        if (Dashboard != null && LastTimeWasReadonly != Dashboard.IsReadOnly)
        {
            LastTimeWasReadonly = Dashboard?.IsReadOnly ?? false;
            Comandos.EmptyIfNull().ForEach(delegate(Comando c)
            {
                c.RaiseCanExecuteChanged();
            });
        }
    }
}
