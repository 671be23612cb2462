/*
 * Shows the rows of a bound DataTable as read-only appointments in a DevExpress scheduler and maps
 * the scheduler's selection back to those rows. Actualizar reloads only when a different table
 * instance is bound. It clears the old appointments and cached column lookups, then builds one
 * appointment per row: the first date dimension gives the start, and a second date dimension can
 * give the end. Subject and description come from the visible columns, and labels come from the
 * category column's list of values. Each appointment keeps its source DataRow in the "DataRow"
 * custom field, which FilasSeleccionadas and SetSeleccion use to go between appointments and rows.
 * ViewType and the scheduler's active view are kept in step in both directions.
 */
#pragma warning disable 108,114
#pragma warning disable 612,618
#pragma warning disable 162,219
#pragma warning disable 105

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorsaVel.Reports;
using ValmeZo;
using Sydadex.Sql;
using SysData = System.Data;
using Microsoft.VisualBasic.CompilerServices;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;
using DorsaVel;

namespace BellaLin.View
{
  [DesignerGenerated]
  public partial class SchedulerView : UserControl, IPanelContentView, IControlConSeleccion
  {
    
    #region Constructores

    public SchedulerView()
    {
      // Nothing else in this class writes this field, so UpdateOnActivateView always reports true.
      _UpdateOnActivateView = true;
      this.InitializeComponent();

      // Copy, create, delete, drag, edit and in-place editing are all turned off so the
      // appointments cannot change the underlying rows; only the appointment form stays on Auto.
      Scheduler.OptionsCustomization.AllowAppointmentCopy = DevExpress.XtraScheduler.UsedAppointmentType.None;
      Scheduler.OptionsCustomization.AllowAppointmentCreate = DevExpress.XtraScheduler.UsedAppointmentType.None;
      Scheduler.OptionsCustomization.AllowAppointmentDelete = DevExpress.XtraScheduler.UsedAppointmentType.None;
      Scheduler.OptionsCustomization.AllowAppointmentDrag = DevExpress.XtraScheduler.UsedAppointmentType.None;
      Scheduler.OptionsCustomization.AllowAppointmentDragBetweenResources = DevExpress.XtraScheduler.UsedAppointmentType.None;
      Scheduler.OptionsCustomization.AllowAppointmentEdit = DevExpress.XtraScheduler.UsedAppointmentType.None;
      Scheduler.OptionsCustomization.AllowDisplayAppointmentForm = DevExpress.XtraScheduler.AllowDisplayAppointmentForm.Auto;
      Scheduler.OptionsCustomization.AllowInplaceEditor = DevExpress.XtraScheduler.UsedAppointmentType.None;
      // Declares the "DataRow" custom field that Actualizar fills with each appointment's source
      // row. It is mapped to DummyFieldMappingMember rather than to any column of the table.
      Appointments.CustomFieldMappings.Add(new SchedulerCustomFieldMapping("DataRow", DummyFieldMappingMember));
    }

    #endregion
  
    #region Public Properties

    public bool UpdateOnActivateView
    {
      get
      {
        return _UpdateOnActivateView;
      }
    }

    /// <summary>
    /// There is no change callback here, so binding a new table does nothing until Actualizar is
    /// called.
    /// </summary>
    public SysData.DataTable ItemsSource
    {
      get { return (SysData.DataTable)this.GetValue(ItemsSourceProperty); }
      set { this.SetValue(ItemsSourceProperty, value); }
    }
    /// <summary>Identifica la propiedad de dependencia ItemsSource.</summary>
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(SysData.DataTable), typeof(SchedulerView));

    public ValmeZo.SchedulerViewType ViewType
    {
      get
      {
      return (ValmeZo.SchedulerViewType)Conversions.ToInteger(GetValue(ViewTypeProperty));
      }
      set
      {
      SetValue(ViewTypeProperty, value);
      }
    }
    /// <summary>Identifica la propiedad de dependencia ViewType.</summary>
    public static readonly DependencyProperty ViewTypeProperty = DependencyProperty.Register(nameof(ViewType), typeof(ValmeZo.SchedulerViewType), typeof(SchedulerView), new FrameworkPropertyMetadata(new PropertyChangedCallback((DependencyObject d, DependencyPropertyChangedEventArgs e) => { OnSchedulerViewPropertyChanged((SchedulerView)d, e); }),null));

    private static void OnSchedulerViewPropertyChanged(SchedulerView sv, DependencyPropertyChangedEventArgs e)
    {
      // OnSchedulerActiveViewChanged maps the other way. Writing the same value back does not run
      // this callback again, because a dependency property only raises changes for a different
      // value.
      sv.Scheduler.ActiveViewType = SchedulerView.XtraSchedulerViewTypeFromSchedulerView(sv.ViewType);
   
    }

    public SchedulerRepresentationMode SchedulerRepresentationMode
    {
      get
      {
      return (SchedulerRepresentationMode)Conversions.ToInteger(GetValue(SchedulerRepresentationModeProperty));
      }
      set
      {
      SetValue(SchedulerRepresentationModeProperty, value);
      }
    }
    /// <summary>Identifica la propiedad de dependencia SchedulerRepresentationMode.</summary>
    public static readonly DependencyProperty SchedulerRepresentationModeProperty = DependencyProperty.Register(nameof(SchedulerRepresentationMode), typeof(SchedulerRepresentationMode), typeof(SchedulerView), new FrameworkPropertyMetadata(new PropertyChangedCallback((DependencyObject d, DependencyPropertyChangedEventArgs e) => { OnSchedulerRepresentationModePropertyChanged((SchedulerView)d, e); }),null));

    private static void OnSchedulerRepresentationModePropertyChanged(SchedulerView sv, DependencyPropertyChangedEventArgs e)
    {
      // The cached end date alias follows the mode, so the same table is loaded again.
      sv.LoadedDataTable = null;
      // If ItemsSource is also null, LoadedDataTable already equals it and Actualizar does
      // nothing.
      sv.Actualizar();
    }

    /// <summary>
    /// Any ValmeZo view type outside these six cases throws NotImplementedException instead of
    /// falling back to a default view.
    /// </summary>
    private static DevExpress.XtraScheduler.SchedulerViewType XtraSchedulerViewTypeFromSchedulerView(ValmeZo.SchedulerViewType viewType)
    {
      DevExpress.XtraScheduler.SchedulerViewType result;
      switch (viewType)
      {
        case ValmeZo.SchedulerViewType.Day:
          result = DevExpress.XtraScheduler.SchedulerViewType.Day;
          break;

        case ValmeZo.SchedulerViewType.GanttView:
          result = DevExpress.XtraScheduler.SchedulerViewType.Gantt;
          break;

        case ValmeZo.SchedulerViewType.Month:
          result = DevExpress.XtraScheduler.SchedulerViewType.Month;
          break;

        case ValmeZo.SchedulerViewType.Timeline:
          result = DevExpress.XtraScheduler.SchedulerViewType.Timeline;
          break;

        case ValmeZo.SchedulerViewType.Week:
          result = DevExpress.XtraScheduler.SchedulerViewType.Week;
          break;

        case ValmeZo.SchedulerViewType.WorkWeek:
          result = DevExpress.XtraScheduler.SchedulerViewType.WorkWeek;
          break;

        default:
          throw new NotImplementedException(string.Format(ValmeZo.Language.Literals.ParameterNotDefined, "SchedulerViewType"));
      }
      return result;
    }

    /// <summary>
    /// This is the reverse of XtraSchedulerViewTypeFromSchedulerView, and any other active view
    /// type throws.
    /// </summary>
    private static ValmeZo.SchedulerViewType SchedulerViewFromXtraSchedulerViewType(DevExpress.XtraScheduler.SchedulerViewType viewType)
    {
      ValmeZo.SchedulerViewType result;
      switch (viewType)
      {
        case DevExpress.XtraScheduler.SchedulerViewType.Gantt:
          result = ValmeZo.SchedulerViewType.GanttView;
          break;

        case DevExpress.XtraScheduler.SchedulerViewType.Month:
          result = ValmeZo.SchedulerViewType.Month;
          break;

        case DevExpress.XtraScheduler.SchedulerViewType.Timeline:
          result = ValmeZo.SchedulerViewType.Timeline;
          break;

        case DevExpress.XtraScheduler.SchedulerViewType.Week:
          result = ValmeZo.SchedulerViewType.Week;
          break;

        case DevExpress.XtraScheduler.SchedulerViewType.WorkWeek:
          result = ValmeZo.SchedulerViewType.WorkWeek;
          break;

        case DevExpress.XtraScheduler.SchedulerViewType.Day:
          result = ValmeZo.SchedulerViewType.Day;
          break;

        default:
          throw new NotImplementedException(string.Format(ValmeZo.Language.Literals.ParameterNotDefined, "SchedulerViewType"));
      }
      return result;
    }

    private string AliasDimensionStartDate
    {
      get
      {
        if (_AliasDimensionStartDate == null)
        {
          // The first DateTime dimension is the start date. If there is none, the cache stays null
          // and this lookup runs again on every read.
          QueryColumn firstDimensionDate = this.ColumnsSource.DimensionsOfType<DateTime>().FirstOrDefault<QueryColumn>();
          this._AliasDimensionStartDate = (firstDimensionDate == null ? null : firstDimensionDate.AliasInterno);
        }
        return _AliasDimensionStartDate;
      }
    }

    private string AliasDimensionEndDate
    {
      get
      {
        if (_AliasDimensionEndDate == null)
        {
          var datesCols = this.ColumnsSource.DimensionsOfType<DateTime>().ToList();
          // In SingleDate mode, or with fewer than two date dimensions, the end alias is the start
          // alias, which makes every appointment all-day. For example, with two date columns in
          // another mode, the second column becomes the end.
          if (SchedulerRepresentationMode == SchedulerRepresentationMode.SingleDate || datesCols.Count <= 1)
          {
            _AliasDimensionEndDate = AliasDimensionStartDate;
          }
          else
          {
            _AliasDimensionEndDate = datesCols.ElementAt(1).AliasInterno;
          }
        }
        return _AliasDimensionEndDate;
      }
    }

    private QueryColumn DimensionCategory
    {
      get
      {
        if (_DimensionCategory == null)
        {
          // The result is cached until ClearData. A null result is looked up again on every
          // access.
          this._DimensionCategory = this.ColumnsSource.DimensionsOfDistinctType<DateTime>().FirstOrDefault<QueryColumn>();
        }
        return _DimensionCategory;
      }
    }

    public QueryColumnCollection ColumnsSource
    {
      get { return (QueryColumnCollection)this.GetValue(ColumnsSourceProperty); }
      set { this.SetValue(ColumnsSourceProperty, value); }
    }
    /// <summary>Identifica la propiedad de dependencia ColumnsSource.</summary>
    public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register(nameof(ColumnsSource), typeof(QueryColumnCollection), typeof(SchedulerView));

    public IEnumerable<System.Data.DataRow> FilasSeleccionadas
    {
      get
      {
        IEnumerable<System.Data.DataRow> result;
        
        // Explicitly selected appointments take priority over the selected time interval. Rows
        // that are Deleted or Detached are dropped in both branches, and ToList returns a
        // snapshot.
        if (Scheduler.SelectedAppointments != null && Scheduler.SelectedAppointments.Count > 0)
        {
          result = (from appointment in Scheduler.SelectedAppointments.Where<DevExpress.XtraScheduler.Appointment>(ap => ap.CustomFields["DataRow"] is System.Data.DataRow)
                          select new { appointment, row = (SysData.DataRow)((IPersistentObject)appointment).CustomFields["DataRow"] }).Where(c => c.row.RowState != SysData.DataRowState.Deleted && c.row.RowState != SysData.DataRowState.Detached).Select(c => c.row).ToList();
        }
        else if (Scheduler.SelectedInterval != null)
        {
          // Only appointments whose whole start-to-end interval lies inside the selected interval
          // count.
          result = (from appointment in (Appointments.Items.Where<DevExpress.XtraScheduler.Appointment>(ap => Scheduler.SelectedInterval.Contains(new DevExpress.XtraScheduler.TimeInterval(ap.Start, ap.End)) && ap.CustomFields["DataRow"] is System.Data.DataRow))
                          select new { appointment, row = (SysData.DataRow)((IPersistentObject)appointment).CustomFields["DataRow"] }).Where(c => c.row.RowState != SysData.DataRowState.Deleted && c.row.RowState != SysData.DataRowState.Detached).Select(c => c.row).ToList();
        }
        else
        {
          // With no selection of either kind, an empty array is returned, never null.
          result = new SysData.DataRow[0];
        }
        return result;
      }
    }

    #endregion

    #region Private Fields

    private const string DummyFieldMappingMember = "Campo inexistenteXXXXXX";

    private bool _UpdateOnActivateView;
    private string _AliasDimensionStartDate;
    private string _AliasDimensionEndDate;
    private QueryColumn _DimensionCategory;

    /// <summary>
    /// The last table loaded. Actualizar compares it by reference with ItemsSource to decide
    /// whether to rebuild.
    /// </summary>
    private SysData.DataTable LoadedDataTable;

    #endregion

    /// <summary>
    /// Resetting the caches makes the aliases and category be looked up again from the current
    /// ColumnsSource. Setting ViewType to Month also switches the scheduler through the property
    /// callback.
    /// </summary>
    private void ClearData()
    {
      this.Appointments.Clear();
      this._AliasDimensionStartDate = null;
      this._AliasDimensionEndDate = null;
      this._DimensionCategory = null;
      this.Appointments.Labels.Clear();
      this.ViewType = ValmeZo.SchedulerViewType.Month;
    }

    private bool CanCategorize()
    { 
      // Labels and label keys are used only when a category column exists and TieneListaValores is
      // true for it.
      return DimensionCategory != null && DimensionCategory.TieneListaValores();
    }

    public void Actualizar()
    {
      // Reloading happens only when a different DataTable instance is bound or the representation
      // mode changes; changes inside the same table are not picked up until another table is set.
      if (LoadedDataTable != ItemsSource)
      {
        LoadedDataTable = ItemsSource;
        ClearData();

        // The control stays empty unless the table has rows, its column count equals
        // ColumnsSource.Count, and DataPanel.ComprobacionesDeSchedule returns null or empty.
        if (ItemsSource != null && ItemsSource.Rows.Count > 0 && ItemsSource.Columns.Count == this.ColumnsSource.Count && DataPanel.ComprobacionesDeSchedule(this.ColumnsSource).IsNullOrEmpty())
        {
          if (CanCategorize())
          {
            foreach (var itemCat in DimensionCategory.ListOfValues())
            {
              // Each label's colour comes from the hash of the value's text, so the same value
              // gets the same colour on every load.
              Appointments.Labels.Add((itemCat?.ToString().ToColorFromHashCode()).Value, itemCat?.ToString());
            }
          }

          foreach (SysData.DataRow row in ItemsSource.Rows)
          {
            DevExpress.XtraScheduler.Appointment apt = NewApointmentOrNothing(row);
            if (apt != null)
            {
              // All-day applies exactly when start and end come from the same column.
              apt.AllDay = string.CompareOrdinal(AliasDimensionStartDate, AliasDimensionEndDate) == 0;
              var lineaDescripcion = new List<string>();//dialabajo with infobox
              var lineaSubject = new List<string>(); //dentro del propio componente
              foreach (QueryColumn col in ColumnsSource)
              {
                if (col.Visible)
                {
                  var valor = row[col.AliasInterno];
                  string valToShow = string.Format(col.StringFormat.DisplayFormatToFormatPattern(), valor);
                  lineaDescripcion.Add($"{col.Alias}: {valToShow}");
                  // The description lists every visible column. The subject leaves out null values
                  // and the start and end date columns, since the appointment's position already
                  // shows those dates.
                  if (valor != DBNull.Value && string.CompareOrdinal(col.AliasInterno, AliasDimensionEndDate) != 0 && string.CompareOrdinal(col.AliasInterno, AliasDimensionStartDate) != 0)
                  {
                    lineaSubject.Add(valToShow);
                  }
                }
              }
              apt.Description =string.Join("\r\n", lineaDescripcion);
              apt.Subject = string.Join("  ", lineaSubject);
              ((IPersistentObject)apt).CustomFields["DataRow"] = row;
              // LabelKey is the row's value's index in ListOfValues, which matches the order the
              // labels were added above. For example, with list [A, B, C] and value B, the key is
              // 1; a value not in the list gives IndexOf's -1.
              if (CanCategorize())
              {
                apt.LabelKey = DimensionCategory.ListOfValues().IndexOf(row[DimensionCategory.AliasInterno]);
              }
              Appointments.Add(apt);
            }
          }
          
          if (this.Appointments.Count > 0)
          {
            // Moves the visible range to the earliest start date in the table.
            Scheduler.Start = ItemsSource.Compute<DateTime>("Min(" + AliasDimensionStartDate.EncorchetaSiToca() + ")");
          }
          
        }

      }
    }

    private DevExpress.XtraScheduler.Appointment NewApointmentOrNothing(System.Data.DataRow row)
    {
      DevExpress.XtraScheduler.Appointment result;
      object startObj = row[AliasDimensionStartDate];
      object endObj = row[AliasDimensionEndDate];

      // A null date becomes DateTime.MaxValue, so it sorts after every real date in the comparison
      // below.
      DateTime startDate = Microsoft.VisualBasic.CompilerServices.Conversions.ToDate(startObj == DBNull.Value ? DateTime.MaxValue : startObj);
      DateTime endDate = Microsoft.VisualBasic.CompilerServices.Conversions.ToDate(endObj == DBNull.Value ? DateTime.MaxValue : endObj);

      DateTime realStart;
      DateTime realEnd;

      // Start and end are swapped if needed so start is never after end. For example, start 10 Mar
      // and end 5 Mar give 5 Mar to 10 Mar. With start null and end 5 Mar, the result is 5 Mar to
      // MaxValue.
      if(DateTime.Compare(startDate,endDate)< 0)
      {
        realStart = startDate;
        realEnd = endDate;
      }else
      {
        realStart = endDate;
        realEnd = startDate;
      }

      // realStart stays MaxValue only when both dates are null, and then the row gets no
      // appointment.
      if (DateTime.Compare(realStart, DateTime.MaxValue) < 0)
      {
        var apt = this.Appointments.CreateAppointment(AppointmentType.Normal);

      apt.Start = realStart;
      apt.End = realEnd;
        result = apt;
      }
      else
      {
        result = null;
      }
      return result;
    }

    private void OnSchedulerActiveViewChanged(object sender, EventArgs e)
    {
      // Keeps ViewType equal to the view the user picked in the scheduler.
      ViewType = SchedulerViewFromXtraSchedulerViewType(Scheduler.ActiveViewType);
    }

    #region IControlConSeleccion

    public void ClearSelection()
    {
      // Only the appointment selection is cleared; the selected time interval is left as it is.
      Scheduler.SelectedAppointments.Clear();
    }

    public void SetSeleccion(IEnumerable<SysData.DataRowView> rowViews)
    {
      // Each row view is matched to the appointment whose stored row is the same DataRow
      // reference, and rows without an appointment are skipped. The matches are added to the
      // current selection without clearing it first.
      Scheduler.SelectedAppointments.AddRange((
        from rowView in rowViews
        select new
        {
          rowView,
          appointment = Appointments.Items.FirstOrDefault(ap => (DataRow)((IPersistentObject)ap).CustomFields["DataRow"] == rowView.Row)
        }).Where(c => c.appointment != null).Select(c => c.appointment).ToList());
    }

    public event EventHandler SelectionChanged;

    private void OnSchedulerSeleccionChanged(object sender, EventArgs e)
    {
      // The handler is copied to a local first so a subscriber removed between the null check and
      // the call cannot cause a null invocation.
      var handler = SelectionChanged;
      handler?.Invoke(this, e);
    }

    #endregion
     
  }
}
