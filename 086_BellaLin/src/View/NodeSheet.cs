/*
 * Shows one sheet as a node in an explorer tree, under a report. The _Sheet property subscribes to
 * the sheet's IsVisibleChanged and NameChanged events, so the node text follows the sheet name and
 * a sheet that becomes visible gets selected. Each of the four commands calls the report view
 * model with this node's sheet and is disabled while that view model is read-only. Selecting the
 * node opens the sheet in the window content and then focuses the node.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using ValmeZo;
using ValmeZo.Language;
using DorsaVel;

namespace BellaLin.View;

public class NodeSheet : Nodo, INodeReorganizable<Sheet>
{
    private WindowContent _WindowContent;

    private ReportViewModel _ReportViewModel;

    /// <summary>
    /// Fixed at construction; when false, selecting the node never opens the sheet.
    /// </summary>
    private readonly bool ChangeSelected;

    [field: AccessedThroughProperty("_Sheet")]
    private Sheet __Sheet;

    private Comando _InsertNewSheetCommand;

    private Comando _DuplicateCommand;

    private Comando _PropertiesCommand;

    private Comando _RemoveCommand;
    
    public WindowContent WindowContent => _WindowContent;

    public ReportViewModel ReportViewModel => _ReportViewModel;

    public Sheet Item => _Sheet;

    /// <summary>
    /// Only the setter attaches handlers: it detaches both from the previous sheet and attaches
    /// them to the new one, and assigning null only detaches.
    /// </summary>
    private Sheet _Sheet
    {
        get => __Sheet;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            var isVisibleChangedEventHandler = new Sheet.IsVisibleChangedEventHandler(OnIsVisibleChanged);
            var nameChangedEventHandler = new Sheet.NameChangedEventHandler(OnNameChanged);
            var sheet = __Sheet;
            if (sheet != null)
            {
                sheet.IsVisibleChanged -= isVisibleChangedEventHandler;
                sheet.NameChanged -= nameChangedEventHandler;
            }
            __Sheet = value;
            sheet = __Sheet;
            if (sheet != null)
            {
                sheet.IsVisibleChanged += isVisibleChangedEventHandler;
                sheet.NameChanged += nameChangedEventHandler;
            }
        }
    }
    
    public Comando InsertNewSheetCommand => _InsertNewSheetCommand;

    public Comando DuplicateCommand => _DuplicateCommand;

    public Comando PropertiesCommand => _PropertiesCommand;

    public Comando RemoveCommand => _RemoveCommand;

    public NodeSheet(Sheet sheet, ReportViewModel rvm, WindowContent wc, bool changeSelected)
    {
        // The commands are created before the fields are set, which works because the delegates
        // read ReportViewModel and Item only when they are executed or queried.
        _InsertNewSheetCommand = new Comando(Literals.NewSheet, delegate
        {
            ReportViewModel.InsertNewSheet(Item);
        }, (object _) => !ReportViewModel.IsReadOnly)
        {
            Icono = DXFunctions.CargarImagenDevExpress("actions", "AddFile_16x16.png")
        };
        _DuplicateCommand = new Comando(Literals.DuplicateSheet, delegate
        {
            ReportViewModel.DuplicateSheet(Item);
        }, (object _) => !ReportViewModel.IsReadOnly)
        {
            Icono = DXFunctions.CargarImagenDevExpress("edit", "Copy_16x16.png")
        };
        _PropertiesCommand = new Comando(Literals.Properties, delegate
        {
            ReportViewModel.SheetProperties(Item);
        }, (object _) => !ReportViewModel.IsReadOnly);
        _RemoveCommand = new Comando(Literals.Delete, delegate
        {
            ReportViewModel.RemoveSheet(Item);
        }, (object _) => !ReportViewModel.IsReadOnly)
        {
            Icono = Recursos.BitmapImage("/Resources/img/16x16/delete2.png")
        };
        ChangeSelected = changeSelected;
        _WindowContent = wc;
        _ReportViewModel = rvm;
        // Assigned through the property rather than the field, so the sheet events get their
        // handlers.
        _Sheet = sheet;
        base.Texto = sheet.Nombre;
        base.Icono = DXFunctions.CargarImagenDevExpress("actions", "New_16x16.png");
        // Order in the menu: insert, duplicate, properties, the sheet's documentation commands,
        // and delete last. Concat is lazy, so Comandos is a deferred sequence, not a list.
        Comandos = new Comando[3]
        {
            InsertNewSheetCommand,
            DuplicateCommand,
            PropertiesCommand
        }.Concat(Item.DocumentationCommands()).Concat(new Comando[1] { RemoveCommand });
    }

    protected override void OnSelected(RoutedEventArgs e)
    {
        base.OnSelected(e);
        // The routed event is marked handled before the sheet is opened, so it is not processed
        // further along its route.
        e.Handled = true;
        if (!DragDropHelper.IsPerformingDragOperation && ChangeSelected && IsSelected && WindowContent != null)
        {
            WindowContent.OpenSheet(Item);
            base.Dispatcher.BeginInvoke(() =>
            {
                Focus();
            }, DispatcherPriority.Render);
        }
    }

    private void OnIsVisibleChanged()
    {
        // Visibility can only select the node; a sheet that becomes hidden leaves the selection as
        // it is.
        if (Item.EsVisible && !IsSelected)
        {
            IsSelected = true;
        }
    }

    private void OnNameChanged()
    {
        base.Texto = Item.Nombre;
    }
}
