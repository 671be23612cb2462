/*
 * Shows the list of values that the bound Objeto supplies, lets the user select one or many of
 * them (optionally through checkboxes), filter them by text and drag them out, and can show a
 * leading ItemTodos entry wrapping SelectAll.Value. Setting Objeto calls Actualizar, which loads
 * the values on a worker task, wraps each one in an ItemSeleccionable, rebuilds ListViewItems
 * through EstablecerListViewItems and reapplies the earlier selection. Selection state lives on
 * each item's Seleccionado flag, and ValoresSeleccionados, ValorSeleccionado and SelectedValues
 * are all derived from it. Changes go back out through RaiseSeleccionadoCambiado. The
 * actualizandoTodos and IsChangingSelectedValues flags keep the handlers from re-entering each
 * other while ItemTodos and the item flags are updated together.
 */
#pragma warning disable IDE0079
#pragma warning disable CA1801
#pragma warning disable IDE0060
#pragma warning disable CA2200

#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ValmeZo;
using Sydadex.Sql;
using Microsoft.VisualBasic.CompilerServices;
using static Sydadex.Sql.SelectAll;

#endregion

namespace DorsaVel.Controls;

public partial class ControlListValores : UserControl
{
    /// <summary>
    /// Defaults to true and has no change callback, so no code in this class reacts when it
    /// changes.
    /// </summary>
    public static readonly DependencyProperty MostrarCuadroDeBusquedaProperty = DependencyProperty.Register("MostrarCuadroDeBusqueda", typeof(bool), typeof(ControlListValores), new PropertyMetadata(true));

    /// <summary>
    /// The change callback rebuilds the shown list, so ItemTodos is inserted or removed at once.
    /// </summary>
    public static readonly DependencyProperty MostrarSiempreItemTodosProperty = DependencyProperty.Register("MostrarSiempreItemTodos", typeof(bool), typeof(ControlListValores), new PropertyMetadata(MostrarSiempreItemTodos_Cambiado));

    /// <summary>
    /// Defaults to Extended. When it switches to Single, SelectionMode_Changed cuts the current
    /// selection down to one entry.
    /// </summary>
    public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register("SelectionMode", typeof(SelectionMode), typeof(ControlListValores), new FrameworkPropertyMetadata(SelectionMode.Extended, SelectionMode_Changed));

    /// <summary>
    /// Any change, including setting it to null, reloads the list through Actualizar.
    /// </summary>
    public static readonly DependencyProperty ObjetoProperty = DependencyProperty.Register("Objeto", typeof(ICommonBusinessItem), typeof(ControlListValores), new PropertyMetadata(Objeto_Cambiado));

    /// <summary>
    /// ValorSeleccionado_Cambiado turns a change here into a replacement of ValoresSeleccionados.
    /// </summary>
    public static readonly DependencyProperty ValorSeleccionadoProperty = DependencyProperty.Register("ValorSeleccionado", typeof(object), typeof(ControlListValores), new PropertyMetadata(ValorSeleccionado_Cambiado));

    /// <summary>
    /// The callback ignores writes that come from RaiseSeleccionadoCambiado, which are marked by
    /// IsChangingSelectedValues.
    /// </summary>
    public static readonly DependencyProperty SelectedValuesProperty = DependencyProperty.Register("SelectedValues", typeof(IEnumerable<object>), typeof(ControlListValores), new FrameworkPropertyMetadata((d, e) => OnSelectedValuesChanged((ControlListValores)d, e)));

    /// <summary>
    /// Holds the items actually shown: the filtered list plus ItemTodos at index 0 when it is
    /// visible. After construction it is written only through EstablecerListViewItems.
    /// </summary>
    public static readonly DependencyProperty ListViewItemsProperty = DependencyProperty.Register("ListViewItems", typeof(IEnumerable<ItemSeleccionable>), typeof(ControlListValores));

    public static readonly DependencyProperty MostrarCheckBoxesProperty = DependencyProperty.Register("MostrarCheckBoxes", typeof(bool), typeof(ControlListValores), new FrameworkPropertyMetadata((d, e) => MostrarCheckBoxes_Cambiado((ControlListValores)d, e)));

    /// <summary>
    /// When true, Actualizar calls ForgetListOfValues on the object before it asks for ListOfValues
    /// again.
    /// </summary>
    public static readonly DependencyProperty SobreescribirListaAlActualizarProperty = DependencyProperty.Register("SobreescribirListaAlActualizar", typeof(bool), typeof(ControlListValores), new FrameworkPropertyMetadata(false));

    /// <summary>
    /// Read-only registration, so only this class can change IsLoading, through the protected
    /// setter.
    /// </summary>
    private static readonly DependencyPropertyKey IsLoadingPropertyKey = DependencyProperty.RegisterReadOnly("IsLoading", typeof(bool), typeof(ControlListValores), new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty IsLoadingProperty = IsLoadingPropertyKey.DependencyProperty;

    public event SeleccionadoCambiadoEventHandler SeleccionadoCambiado;

    /// <summary>
    /// The triggering path decides pressedValue: it may be the first added list item, the Valor of
    /// a checkbox's item, or null.
    /// </summary>
    public delegate void SeleccionadoCambiadoEventHandler(object sender, object pressedValue);

    public event MouseButtonEventHandler ListaDobleClick;

    private string _HashCode;
    /// <summary>
    /// True only while RaiseSeleccionadoCambiado writes SelectedValues, so that the write is not
    /// fed back into ValoresSeleccionados.
    /// </summary>
    private bool IsChangingSelectedValues;

    public string HashCode => _HashCode;

    public bool MostrarCuadroDeBusqueda
    {
        get => Conversions.ToBoolean(GetValue(MostrarCuadroDeBusquedaProperty));
        set => SetValue(MostrarCuadroDeBusquedaProperty, value);
    }

    public bool MostrarSiempreItemTodos
    {
        get => Conversions.ToBoolean(GetValue(MostrarSiempreItemTodosProperty));
        set => SetValue(MostrarSiempreItemTodosProperty, value);
    }

    private static void MostrarSiempreItemTodos_Cambiado(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var clv = (ControlListValores)obj;
        if (clv.TodosItems is not null)
        {
            // Copied with ToList because ItemsSeleccionados is a lazy query over the Seleccionado
            // flags. Its setter clears every flag before setting the new ones, and a lazy value
            // would then yield nothing.
            var itemsSeleccionados = clv.ItemsSeleccionados.ToList();
            clv.EstablecerListViewItems(clv.TodosItems.ToList());
            clv.ItemsSeleccionados = itemsSeleccionados;
            if (clv.ItemsSeleccionados.Count() != 0)
                clv.ListView.Focus();
        }
    }

    private ItemSeleccionable _ItemTodos;

    /// <summary>
    /// The setter moves the PropertyChanged subscription from the old item to the new one, so only
    /// the current ItemTodos triggers ItemSeleccionarTodos_PropertyChanged.
    /// </summary>
    private ItemSeleccionable ItemTodos
    {
        set
        {
            PropertyChangedEventHandler handle = ItemSeleccionarTodos_PropertyChanged;
            var val = _ItemTodos;
            if (val is not null)
                val.PropertyChanged -= handle;
            _ItemTodos = value;
            val = _ItemTodos;
            if (val is not null)
                val.PropertyChanged += handle;
        }

        get => _ItemTodos;
    }

    public SelectionMode SelectionMode
    {
        get => (SelectionMode)Conversions.ToInteger(GetValue(SelectionModeProperty));
        set => SetValue(SelectionModeProperty, value);
    }

    /// <summary>
    /// Runs only when the mode becomes Single with more than one item selected. With checkboxes
    /// shown and ItemTodos checked, ItemTodos alone stays selected. Otherwise only the last
    /// selected real item in list order stays: if A, B and C are checked, C remains.
    /// </summary>
    private static void SelectionMode_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var clv = (ControlListValores)obj;
        if (clv.SelectionMode == SelectionMode.Single && clv.ItemsSeleccionados.Count() > 1)
        {
            bool? seleccionado;
            if (!clv.ItemTodos.Seleccionado.HasValue || clv.ItemTodos.Seleccionado.GetValueOrDefault())
            {
                seleccionado = clv.MostrarCheckBoxes ? clv.ItemTodos.Seleccionado : default;
                if (seleccionado.HasValue)
                {
                    clv.ItemsSeleccionados = new[] { clv.ItemTodos };
                    return;
                }
            }

            clv.ItemsSeleccionados = new[] { clv.ItemsSeleccionados.Last() };
        }
    }

    public ICommonBusinessItem Objeto
    {
        get => (ICommonBusinessItem)GetValue(ObjetoProperty);
        set => SetValue(ObjetoProperty, value);
    }

    /// <summary>
    /// Actualizar is async void, so this returns before the new values have loaded.
    /// </summary>
    private static void Objeto_Cambiado(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        ((ControlListValores)obj).Actualizar();
    }

    public object ValorSeleccionado
    {
        get => GetValue(ValorSeleccionadoProperty);
        set => SetValue(ValorSeleccionadoProperty, value);
    }

    /// <summary>
    /// Replaces the selection when Single mode holds several values, or when the first selected
    /// value is not equal to the new one according to SydadexConvert.IsEqual. Because
    /// RaiseSeleccionadoCambiado sets this property to that same first value, the second condition
    /// stops the round trip from resetting the selection.
    /// </summary>
    private static void ValorSeleccionado_Cambiado(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var clv = (ControlListValores)obj;
        if ((clv.SelectionMode == SelectionMode.Single && clv.ValoresSeleccionados.Count() > 1) || !SydadexConvert.IsEqual(clv.ValoresSeleccionados.FirstOrDefault(), e.NewValue))
            clv.ValoresSeleccionados = new[] { e.NewValue };
    }

    public IEnumerable<object> SelectedValues
    {
        get => (IEnumerable<object>)GetValue(SelectedValuesProperty);
        set => SetValue(SelectedValuesProperty, value);
    }

    private static void OnSelectedValuesChanged(ControlListValores clv, DependencyPropertyChangedEventArgs e)
    {
        if (!clv.IsChangingSelectedValues)
        {
            clv.ValoresSeleccionados = (IEnumerable<object>)e.NewValue;
        }
    }

    /// <summary>
    /// If ItemTodos is checked, the result is the single SelectAll.Value marker and not the
    /// individual values. Otherwise it is the values of the checked shown items joined with the
    /// pending values; Union drops duplicates.
    /// </summary>
    public IEnumerable<object> ValoresSeleccionados
    {
        get
        {
            if (ItemTodos.Seleccionado.HasValue && ItemTodos.Seleccionado.GetValueOrDefault())
                return new object[] { Value };

            // Only items in Items are read, so checked items hidden by the current filter are left
            // out of the result.
            return ItemsSeleccionados.Where(v => v.Seleccionado.GetValueOrDefault())
                                     .Select(v => v.Valor)
                                     .Union(_ValoresSeleccionadosNoCreados)
                                     .ToList();
        }

        // Null counts as an empty selection. The pending list is cleared on every set, so only the
        // latest request is kept.
        set
        {
            value ??= new object[0];
            _ValoresSeleccionadosNoCreados.Clear();
            if (value.Contains(Value))
            {
                // Checking ItemTodos runs ItemSeleccionarTodos_PropertyChanged, which updates the
                // real items unless actualizandoTodos is set.
                ItemTodos.Seleccionado = true;
            }
            else if (TodosItems.IsNullOrEmpty())
            {
                // No items have been loaded yet, so the values are held as pending and still
                // reported by the getter until a later set.
                _ValoresSeleccionadosNoCreados.AddRange(value);
            }
            else
            {
                // A requested value matches an item either by equality or by the item value's
                // string form. For example, with int items 1, 2 and 3, a request of "2" selects
                // item 2.
                var nuevaLista = new HashSet<object>(value);
                ItemsSeleccionados = Items.Where(v =>
                {
                    return nuevaLista.Contains(v.Valor) || nuevaLista.Contains(v.Valor.ToString());
                }).ToList();
            }
        }
    }

    public IEnumerable<ItemSeleccionable> ListViewItems
    {
        get => (IEnumerable<ItemSeleccionable>)GetValue(ListViewItemsProperty);
        set => SetValue(ListViewItemsProperty, value);
    }

    public bool MostrarCheckBoxes
    {
        get => Conversions.ToBoolean(GetValue(MostrarCheckBoxesProperty));
        set => SetValue(MostrarCheckBoxesProperty, value);
    }

    /// <summary>
    /// Before the control has loaded, OnLoaded applies the checkbox mode instead.
    /// </summary>
    private static void MostrarCheckBoxes_Cambiado(ControlListValores clv, DependencyPropertyChangedEventArgs e)
    {
        if (clv.IsLoaded)
            clv.LoadCheckBoxes();
    }

    /// <summary>
    /// Rebuilds from the current Items, so the filter is kept while ItemTodos is added or removed,
    /// and then the copied selection is restored. ListView can still be null if the template has
    /// not been applied.
    /// </summary>
    private void LoadCheckBoxes()
    {
        var itemsSeleccionados = ItemsSeleccionados.ToList();
        EstablecerListViewItems(Items.ToList());
        ItemsSeleccionados = itemsSeleccionados;
        if (ItemsSeleccionados.Count() != 0)
            if (ListView is not null)
                ListView.Focus();
    }

    public bool SobreescribirListaAlActualizar
    {
        get => Conversions.ToBoolean(GetValue(SobreescribirListaAlActualizarProperty));
        set => SetValue(SobreescribirListaAlActualizarProperty, value);
    }

    public bool IsLoading
    {
        get => Conversions.ToBoolean(GetValue(IsLoadingProperty));
        protected set => SetValue(IsLoadingPropertyKey, value);
    }

    internal ListView ListView => _ListView;

    private ListView _ListView;
    /// <summary>
    /// Backing delegate for ErrorActualizar, updated through Interlocked in the accessors.
    /// </summary>
    private EventHandler<Exception> ErrorActualizarEvent;
    /// <summary>
    /// The full list from the last load, which never contains ItemTodos. Filtrar and the rebuild
    /// methods derive Items from it.
    /// </summary>
    private IEnumerable<ItemSeleccionable> TodosItems;
    /// <summary>
    /// Guard flag. While it is true, ActualizarEstadoTodos, ItemSeleccionarTodos_PropertyChanged
    /// and RadioButton_Checked do nothing, which breaks the loops between ItemTodos and the item
    /// flags.
    /// </summary>
    private bool actualizandoTodos;
    private Comando _ClearFilterCommand;
    private Comando _FilterCommand;
    /// <summary>
    /// The selected count captured on mouse down and read on mouse up.
    /// </summary>
    private int _SelectedItemsCountBeforeClick;

    public ControlListValores()
    {
        Loaded += OnLoaded;
        // Taken once at construction and kept as a string.
        _HashCode = Conversions.ToString(GetHashCode());
        // ItemTodos and the pending list are created before InitializeComponent, because
        // ValoresSeleccionados reads both of them.
        ItemTodos = new ItemSeleccionable(SelectAll.Value, null);
        // A drag may start only while at least one value is selected.
        DragDropHelper = new DragDropHelper(this, () => ValoresSeleccionados.Count() > 0);
        _ValoresSeleccionadosNoCreados = new List<object>();
        actualizandoTodos = false;
        _ClearFilterCommand = new Comando(a0 => ClearFilter());
        _FilterCommand = new Comando(a0 => Filtrar());
        InitializeComponent();
        ListViewItems = new List<ItemSeleccionable>();
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // ListView stays null until the template is applied, which is why several methods check it
        // before use.
        _ListView = (ListView)Template.FindName("ListView", this);
    }

    public event EventHandler<Exception> ErrorActualizar
    {
        // Lock-free subscribe. The handler is combined with a snapshot, and CompareExchange stores
        // the result only if the field still holds that snapshot; otherwise the loop retries, so
        // no handler added at the same moment is lost.
        add
        {
            var handle = ErrorActualizarEvent;
            EventHandler<Exception> eventHandler;
            do
            {
                eventHandler = handle;
                var combined = (EventHandler<Exception>)Delegate.Combine(eventHandler, value);
                handle = Interlocked.CompareExchange(ref ErrorActualizarEvent, combined, eventHandler);
            }
            while (!ReferenceEquals(handle, eventHandler));
        }

        // Same retry loop as add, with Delegate.Remove.
        remove
        {
            var handle = ErrorActualizarEvent;
            EventHandler<Exception> eventHandler;
            do
            {
                eventHandler = handle;
                var removed = (EventHandler<Exception>)Delegate.Remove(eventHandler, value);
                handle = Interlocked.CompareExchange(ref ErrorActualizarEvent, removed, eventHandler);
            }
            while (!ReferenceEquals(handle, eventHandler));
        }
    }

    public async void Actualizar()
    {
        await Actualizar(SobreescribirListaAlActualizar);
    }

    private async Task Actualizar(bool sobrescribir)
    {
        TodosItems = new ItemSeleccionable[0];
        if (Objeto is not null && Objeto.HasListOfValues() && ((IBusinessItem)Objeto).Catalog is not null)
        {
            IsLoading = true;
            // Held in a local so the worker task and the item wrappers use the same object even if
            // Objeto changes during the await.
            var objeto = Objeto;
            IEnumerable<object> valores = new object[0];
            Exception ex = null;
            if (sobrescribir)
                objeto.ForgetListOfValues();
            try
            {
                // In tests the list is loaded on the calling thread; otherwise on a pool thread,
                // so the UI stays responsive while IsLoading is true.
                if (CurrentDomain.IsTesting)
                {
                    valores = (List<object>)objeto.ListOfValues();
                }
                else
                {
                    await Task.Run(() => { valores = (List<object>)objeto.ListOfValues(); });
                }
            }
            catch (Exception exception)
            {
                // A failed load leaves an empty list. The exception is reported through
                // ErrorActualizar only after IsLoading has been reset.
                ex = exception;
                valores = new object[0];
            }

            TodosItems = valores.Select(obj => new ItemSeleccionable(obj, objeto)).ToList();
            IsLoading = false;
            if (ex is not null && ErrorActualizarEvent is not null)
                ErrorActualizarEvent(this, ex);
        }
        else
        {
            TodosItems = new ItemSeleccionable[0];
        }

        // Taken before Items is replaced, so it reads the old wrappers. Assigning it back then
        // matches those values to the new wrappers: if A was selected and the new list holds A and
        // B, the new A is checked.
        var valoresSeleccionados = ValoresSeleccionados.ToList();
        Items = TodosItems;
        // If nothing was selected, ValorSeleccionado is used as the selection to restore.
        if (valoresSeleccionados.Count == 0 && ValorSeleccionado is not null)
            valoresSeleccionados.Add(ValorSeleccionado);
        ValoresSeleccionados = valoresSeleccionados;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        if (MostrarCheckBoxes)
            LoadCheckBoxes();
    }

    /// <summary>
    /// The guard stays set for the whole handler, so the ItemTodos change and the ValorSeleccionado
    /// update do not cascade. With MostrarSiempreItemTodos set, a change that does not add
    /// ItemTodos and is made without Ctrl unchecks ItemTodos.
    /// </summary>
    private void RaiseSeleccionadoCambiado(object sender, SelectionChangedEventArgs e)
    {
        actualizandoTodos = true;
        if (MostrarSiempreItemTodos && !e.AddedItems.Contains(ItemTodos) && !Device.IsControlKeyDown)
            ItemTodos.Seleccionado = false;
        ValorSeleccionado = ValoresSeleccionados.FirstOrDefault();
        RaiseSeleccionadoCambiado(e.AddedItems.FirstNotNull<object>());
        actualizandoTodos = false;
    }

    private void RaiseListaDobleClick(object sender, MouseButtonEventArgs e)
    {
        ListaDobleClick?.Invoke(this, e);
    }

    private IEnumerable<ItemSeleccionable> Items
    {
        get => ListViewItems.EmptyIfNull();
        set => EstablecerListViewItems(value.ToList());
    }

    /// <summary>
    /// Changes the list it is given, so callers pass a fresh ToList copy. Shown ItemTodos is
    /// inserted at index 0 if missing; hidden ItemTodos is removed.
    /// </summary>
    private void EstablecerListViewItems(List<ItemSeleccionable> newItems)
    {
        var mostrarItemTodos = MostrarSiempreItemTodos || MostrarCheckBoxes;
        if (mostrarItemTodos & !newItems.Contains(ItemTodos))
        {
            newItems.Insert(0, ItemTodos);
        }
        else if (!mostrarItemTodos & newItems.Contains(ItemTodos))
        {
            _ = newItems.Remove(ItemTodos);
        }

        ListViewItems = newItems;
    }

    private IEnumerable<ItemSeleccionable> ItemsSeleccionados
    {
        // Lazy: each enumeration reads the current flags of the shown items, with ItemTodos
        // excluded.
        get => Items.Where(v => v.Seleccionado == true && !ReferenceEquals(v, ItemTodos));
        set
        {
            // The caller's guard value is saved and restored, so nested calls from guarded
            // handlers stay guarded.
            var tempActualizandoTodos = actualizandoTodos;
            actualizandoTodos = true;
            if (ListView is not null)
            {
                // The ListView's own selection is cleared, so only the Seleccionado flags carry
                // the new state.
                if (SelectionMode == SelectionMode.Single)
                {
                    ListView.SelectedItem = null;
                }
                else
                {
                    ListView.SelectedItems.Clear();
                }
            }

            // With checkboxes, containing ItemTodos or matching the real items by TieneLoMismo
            // checks every real item. Otherwise all are unchecked and only those in value are
            // checked. Value is enumerated several times, so callers pass lists.
            if (MostrarCheckBoxes && (value.Contains(ItemTodos) || value.TieneLoMismo(Items.Except(new[] { ItemTodos }))))
            {
                Items.Except(new[] { ItemTodos }).ForEach(v => v.Seleccionado = true);
            }
            else
            {
                Items.Except(new[] { ItemTodos }).ForEach(v => v.Seleccionado = false);
                value.Except(new[] { ItemTodos }).ForEach(v => v.Seleccionado = true);
            }

            // If value is exactly ItemTodos, ItemTodos is checked while the guard is still set, so
            // its handler does not run. Otherwise the guard is restored first, so
            // ActualizarEstadoTodos runs unless the caller itself was guarded.
            if (value.Count() != 1 || !ReferenceEquals(value.Single(), ItemTodos))
            {
                actualizandoTodos = tempActualizandoTodos;
                ActualizarEstadoTodos(null, null);
            }
            else
            {
                ItemTodos.Seleccionado = true;
                actualizandoTodos = tempActualizandoTodos;
            }
        }
    }

    private void ActualizarEstadoTodos(object sender, RoutedEventArgs e)
    {
        var cb = sender as CheckBox;
        if (!actualizandoTodos)
        {
            if (cb is null || cb.DataContext is ItemSeleccionable && !ReferenceEquals(cb.DataContext, ItemTodos))
            {
                var numSeleccionados = ItemsSeleccionados.Count();
                bool? seleccionado = default;
                if (numSeleccionados == 0)
                {
                    seleccionado = false;
                }
                else if (numSeleccionados == TodosItems.Count())
                {
                    seleccionado = true;
                }

                // Set under the guard so ItemSeleccionarTodos_PropertyChanged does not push the
                // new state back to the items.
                actualizandoTodos = true;
                ItemTodos.Seleccionado = seleccionado;
                actualizandoTodos = false;
                RaiseSeleccionadoCambiado(((ItemSeleccionable)cb?.DataContext)?.Valor);
            }
        }
    }

    /// <summary>
    /// Reacts to any property change on ItemTodos. It does nothing to the items when the value is
    /// null or the mode is Single, but it still raises the event.
    /// </summary>
    private void ItemSeleccionarTodos_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (!actualizandoTodos)
        {
            actualizandoTodos = true;
            var seleccionado = ItemTodos.Seleccionado;
            if (seleccionado.HasValue && SelectionMode != SelectionMode.Single)
            {
                if (MostrarCheckBoxes)
                {
                    // The predicate ignores the item, so true selects every shown item, including
                    // ItemTodos, which checks all of them; false gives an empty list, which
                    // unchecks every item.
                    ItemsSeleccionados = Items.Where(v => seleccionado.GetValueOrDefault()).ToList();
                }
                else
                {
                    // Without checkboxes, the selection becomes ItemTodos alone.
                    ItemsSeleccionados = new[] { ItemTodos };
                }
            }

            actualizandoTodos = false;
            RaiseSeleccionadoCambiado(null);
        }
    }

    private void RadioButton_Checked(object sender, RoutedEventArgs e)
    {
        var radioButton = (RadioButton)sender;
        // Only a real item's radio button counts. ItemTodos and guarded updates are skipped, and
        // the selection is replaced with that one item.
        if (!actualizandoTodos && radioButton.DataContext is ItemSeleccionable)
        {
            if (radioButton is null || !ReferenceEquals(radioButton.DataContext, ItemTodos))
            {
                ItemsSeleccionados = new[] { (ItemSeleccionable)radioButton?.DataContext };
            }
        }
    }

    /// <summary>
    /// Publishes to SelectedValues under IsChangingSelectedValues so OnSelectedValuesChanged does
    /// not apply the values again, then notifies subscribers.
    /// </summary>
    private void RaiseSeleccionadoCambiado(object pressedValue)
    {
        IsChangingSelectedValues = true;
        SelectedValues = ValoresSeleccionados;
        IsChangingSelectedValues = false;
        SeleccionadoCambiado?.Invoke(this, pressedValue);
    }

    public Comando ClearFilterCommand => _ClearFilterCommand;

    public Comando FilterCommand => _FilterCommand;

    private void ClearFilter()
    {
        ((TextBoxConBoton)Template.FindName("PART_SearchBox", this)).Text = string.Empty;
        Filtrar(string.Empty);
    }

    private void Filtrar()
    {
        Filtrar(((TextBoxConBoton)Template.FindName("PART_SearchBox", this)).Text);
    }

    /// <summary>
    /// Case-insensitive substring match on each value's string form, using ToUpperInvariant on both
    /// sides: "ab" matches "Cab" and "ABC". AsOrdered keeps the original order, and the Items
    /// setter adds ItemTodos back.
    /// </summary>
    public void Filtrar(string texto)
    {
        if (TodosItems is not null)
        {
            var items = TodosItems.Where(o => o.Valor.ToString().ToUpperInvariant().Contains(texto.ToUpperInvariant()))
                                  .AsParallel()
                                  .AsOrdered()
                                  .WithDegreeOfParallelism(10)
                                  .ToList();
            Items = items;
        }
    }

    #region DragDropHelpers

    private DragDropHelper DragDropHelper;

    public void ItemPreviewMouseMove(object sender, MouseEventArgs e)
    {

        // A selected row drags every selected value; an unselected row drags only its own value.
        // The payload is registered under the ObjetoFiltrado type.
        if (DragDropHelper.CanDoDragDrop(e))
        {
            var item = (System.Windows.Controls.ListViewItem)sender;
            IEnumerable<object> itemsSeleccionados;
            if (item.IsSelected)
            {
                itemsSeleccionados = ValoresSeleccionados;
            }
            else
            {
                itemsSeleccionados = new[] { ((ItemSeleccionable)item.DataContext).Valor }.ToList();
            }

            DragDropHelper.DoDragDrop(typeof(ObjetoFiltrado), new ObjetoFiltrado(Objeto, itemsSeleccionados));
        }
    }

    #endregion

    /// <summary>
    /// In Extended mode, a left press while items are already selected is marked handled, so the
    /// press does not collapse the selection at once; mouse up applies the click instead.
    /// </summary>
    private void listaValores_PreviewMouseDown(object sender, MouseEventArgs e)
    {
        _SelectedItemsCountBeforeClick = ListView.SelectedItems.Count;
        e.Handled = SelectionMode == SelectionMode.Extended && e.LeftButton == MouseButtonState.Pressed && _SelectedItemsCountBeforeClick > 0;
    }

    private void listaValores_PreviewMouseUp(object sender, MouseEventArgs e)
    {
        if (SelectionMode == SelectionMode.Extended)
        {
            // Skipped when Ctrl is held and nothing was selected before the press.
            if (!(Device.IsControlKeyDown && _SelectedItemsCountBeforeClick == 0))
            {
                DependencyObject originalSource = (DependencyObject)e.OriginalSource;
                while (originalSource is not null && originalSource is not ListViewItem)
                {
                    // A Run is a text element, not a visual, so its logical parent is followed
                    // before VisualTreeHelper.GetParent is asked.
                    while (originalSource is Run)
                        originalSource = ((Run)originalSource).Parent;
                    originalSource = VisualTreeHelper.GetParent(originalSource);
                }

                // Calls the ListView's non-public NotifyListItemClicked through reflection, so the
                // click is applied with the ListView's own selection rules.
                if (originalSource is not null && originalSource is ListViewItem)
                    typeof(ListView).GetMethod("NotifyListItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ListView, new object[] { originalSource, MouseButton.Left });
            }
        }
    }

    /// <summary>
    /// Values requested while no items were loaded. They are merged into ValoresSeleccionados and
    /// cleared on each set.
    /// </summary>
    private List<object> _ValoresSeleccionadosNoCreados;
}
