using System;
using System.Windows;
using System.Windows.Media;
using Sydadex.Sql;
using System.ComponentModel;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows.Markup;
using ValmeZo;
using DorsaVel;
using Microsoft.VisualBasic.CompilerServices;
using ValmeZo.Model;

namespace DorsaVel.Reports;

[DesignerGenerated()]
public partial class ControlOrdenacionConsulta : UserControl, IExchangeListsControl<ControlOrdenacionConsulta.ControlSortItem>, ISortableListControl<NameWithIcon>, IComponentConnector
{
	private Comando _ToggleOrderModeCommand;

	/// <summary>
	/// Flag to manage recursive selections
	/// </summary>
	private bool _IsChangingSelectedGroupColumns = false;
	private bool _IsChangingSelectedOrderColumns = false;

	private bool _contentLoaded;

	#region DependencyProperty

	/// <summary>
	/// The AvailableColumns property
	/// </summary>
	public static readonly DependencyProperty AvailableColumnsProperty = DependencyProperty.Register("AvailableColumns", typeof(IEnumerable<NameWithIcon>), typeof(ControlOrdenacionConsulta), new FrameworkPropertyMetadata(new PropertyChangedCallback((a0, a1) => OnAvailableColumnsPropertyChanged((ControlOrdenacionConsulta)a0, a1))));

	/// <summary>
	/// The AvailableColumnsCollection property
	/// </summary>
	private static readonly DependencyPropertyKey AvailableColumnsCollectionPropertyKey = DependencyProperty.RegisterReadOnly("AvailableColumnsCollection", typeof(ObservableCollection<ControlSortItem>), typeof(ControlOrdenacionConsulta), new FrameworkPropertyMetadata());
	public static readonly DependencyProperty AvailableColumnsCollectionProperty = AvailableColumnsCollectionPropertyKey.DependencyProperty;

	/// <summary>
	/// The SelectedOrderColumns property
	/// </summary>
	public static readonly DependencyProperty SelectedOrderColumnsProperty = DependencyProperty.Register("SelectedOrderColumns", typeof(IEnumerable<IColumnOrder>), typeof(ControlOrdenacionConsulta), new FrameworkPropertyMetadata(new PropertyChangedCallback((a0, a1) => OnSelectedOrderColumnsPropertyChanged((ControlOrdenacionConsulta)a0, a1))));

	/// <summary>
	/// The SelectedGroupColumns property
	/// </summary>
	public static readonly DependencyProperty SelectedGroupColumnsProperty = DependencyProperty.Register("SelectedGroupColumns", typeof(IEnumerable<string>), typeof(ControlOrdenacionConsulta), new FrameworkPropertyMetadata(new PropertyChangedCallback((a0, a1) => OnSelectedGroupColumnsPropertyChanged((ControlOrdenacionConsulta)a0, a1))));

	/// <summary>
	/// The UsedOrderColumns property
	/// </summary>
	private static readonly DependencyPropertyKey UsedOrderColumnsPropertyKey = DependencyProperty.RegisterReadOnly("UsedOrderColumns", typeof(ObservableCollection<ControlSortItem>), typeof(ControlOrdenacionConsulta), new FrameworkPropertyMetadata(new PropertyChangedCallback((a0, a1) => OnUsedOrderColumnsPropertyChanged((ControlOrdenacionConsulta)a0, a1))));
	public static readonly DependencyProperty UsedOrderColumnsProperty = UsedOrderColumnsPropertyKey.DependencyProperty;

	/// <summary>
	/// The UsedGroupColumns property
	/// </summary>
	private static readonly DependencyPropertyKey UsedGroupColumnsPropertyKey = DependencyProperty.RegisterReadOnly("UsedGroupColumns", typeof(ObservableCollection<NameWithIcon>), typeof(ControlOrdenacionConsulta), new FrameworkPropertyMetadata(new PropertyChangedCallback((a0, a1) => OnUsedGroupColumnsPropertyChanged((ControlOrdenacionConsulta)a0, a1))));
	public static readonly DependencyProperty UsedGroupColumnsProperty = UsedGroupColumnsPropertyKey.DependencyProperty;

	/// <summary>
	/// The ShowGroupList property
	/// </summary>
	public static readonly DependencyProperty ShowGroupListProperty = DependencyProperty.Register("ShowGroupList", typeof(bool), typeof(ControlOrdenacionConsulta), new FrameworkPropertyMetadata(false));

	/// <summary>
	/// Gets or sets the AvailableColumns property value
	/// </summary>
	public IEnumerable<NameWithIcon> AvailableColumns
	{
		get => (IEnumerable<NameWithIcon>)GetValue(AvailableColumnsProperty);
		set => SetValue(AvailableColumnsProperty, value);
	}

	/// <summary>
	/// Handles changes to the AvailableColumns property
	/// </summary>
	private static void OnAvailableColumnsPropertyChanged(ControlOrdenacionConsulta control, DependencyPropertyChangedEventArgs e)
	{
		control.CalculateUsedOrderColumns();
		control.CalculateUsedGroupColumns();
	}

	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	ObservableCollection<ControlSortItem> IExchangeListsControl<ControlSortItem>.DataSource
	{
		get => (ObservableCollection<ControlSortItem>)GetValue(AvailableColumnsCollectionProperty);
		set => SetValue(AvailableColumnsCollectionPropertyKey, value);
	}

	/// <summary>
	/// Gets or sets the SelectedOrderColumns property value
	/// </summary>
	public IEnumerable<IColumnOrder> SelectedOrderColumns
	{
		get => (IEnumerable<IColumnOrder>)GetValue(SelectedOrderColumnsProperty);
		set => SetValue(SelectedOrderColumnsProperty, value);
	}

	private static void OnSelectedOrderColumnsPropertyChanged(ControlOrdenacionConsulta control, DependencyPropertyChangedEventArgs e)
	{
		if (!control._IsChangingSelectedOrderColumns)
		{
			control.CalculateUsedOrderColumns();
		}
	}

	/// <summary>
	/// Gets or sets the SelectedGroupColumns property value
	/// </summary>
	public IEnumerable<string> SelectedGroupColumns
	{
		get => (IEnumerable<string>)GetValue(SelectedGroupColumnsProperty);
		set => SetValue(SelectedGroupColumnsProperty, value);
	}

	private static void OnSelectedGroupColumnsPropertyChanged(ControlOrdenacionConsulta control, DependencyPropertyChangedEventArgs e)
	{
		if (!control._IsChangingSelectedGroupColumns)
		{
			control.CalculateUsedGroupColumns();
		}
	}

	ObservableCollection<ControlSortItem> ISortableListControl<ControlSortItem>.DataTarget => (ObservableCollection<ControlSortItem>)GetValue(UsedOrderColumnsProperty);
	private ObservableCollection<ControlSortItem> UsedOrderColumns
	{
		set => SetValue(UsedOrderColumnsPropertyKey, value);
	}

	private static void OnUsedOrderColumnsPropertyChanged(ControlOrdenacionConsulta control, DependencyPropertyChangedEventArgs e)
	{
		control._UsedOrderColumns = (ObservableCollection<ControlSortItem>)e.NewValue;
	}

	ObservableCollection<NameWithIcon> ISortableListControl<NameWithIcon>.DataTarget => (ObservableCollection<NameWithIcon>)GetValue(UsedGroupColumnsProperty);
	private ObservableCollection<NameWithIcon> UsedGroupColumns
	{
		set => SetValue(UsedGroupColumnsPropertyKey, value);
	}

	private static void OnUsedGroupColumnsPropertyChanged(ControlOrdenacionConsulta control, DependencyPropertyChangedEventArgs e)
	{
		control._UsedGroupColumns = (ObservableCollection<NameWithIcon>)e.NewValue;
	}

	/// <summary>
	/// Gets or sets the ShowGroupList property value
	/// </summary>
	public bool ShowGroupList
	{
		get => Conversions.ToBoolean(GetValue(ShowGroupListProperty));
		set => SetValue(ShowGroupListProperty, value);
	}

	#endregion

	public Comando ToggleOrderModeCommand
	{
		get => _ToggleOrderModeCommand;
		set => _ToggleOrderModeCommand = value;
	}

	private void ToggleItemOrderMode(ControlSortItem item)
	{
		item.ToggleOrderMode();

		IColumnOrder columnOrder = SelectedOrderColumns.FirstOrDefault(o => o.ColumnName.EsEquivalente(item.Name));
		if (columnOrder != null)
		{
			columnOrder.OrderMode = item.OrderMode;
		}
	}

	private ObservableCollection<NameWithIcon> _UsedGroupColumns
	{
		get => __UsedGroupColumns;

		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			var eventHandler = new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.OnUsedGroupColumnsCollectionChanged);
			if (__UsedGroupColumns != null)
			{
				__UsedGroupColumns.CollectionChanged -= eventHandler;
			}

			__UsedGroupColumns = value;
			if (__UsedGroupColumns != null)
			{
				__UsedGroupColumns.CollectionChanged += eventHandler;
			}
		}
	}

	private ObservableCollection<ControlSortItem> _UsedOrderColumns
	{
		get => __UsedOrderColumns;

		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			var eventHandler = new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.OnUsedOrderColumnsCollectionChanged);
			if (__UsedOrderColumns != null)
			{
				__UsedOrderColumns.CollectionChanged -= eventHandler;
			}

			__UsedOrderColumns = value;
			if (__UsedOrderColumns != null)
			{
				__UsedOrderColumns.CollectionChanged += eventHandler;
			}
		}
	}

	internal class ControlSortItem : NotifyPropertyChanged
	{
		private string _Name;
		private ImageSource _Icon;
		private OrderMode _OrderMode;
		private NameWithIcon _NameIcon;

		public string Name => _Name;

		public ImageSource Icon => _Icon;

		public OrderMode OrderMode
		{
			get => _OrderMode;
			set
			{
				_OrderMode = value;
				RaisePropertyChanged("OrderMode");
			}
		}

		public NameWithIcon NameIcon => _NameIcon;

		public ControlSortItem(NameWithIcon nameIcon)
		{
			_OrderMode = OrderMode.None;
			_NameIcon = nameIcon;
			_Name = nameIcon.Name;
			_Icon = nameIcon.Icon;
		}

		public void ToggleOrderMode()
		{
			if (OrderMode == OrderMode.None)
				OrderMode = OrderMode.Asc;
			else
				OrderMode = OrderMode.None;
		}

		public IColumnOrder CreateColumnOrder()
		{
			return new ColumnOrder()
			{
				ColumnName = Name,
				OrderMode = OrderMode
			};
		}
	}

	private readonly ExchangeListsHelper<ControlSortItem> ExchangeLists;
	private readonly SortableListHelper<NameWithIcon> SortableGroup;
	public ControlOrdenacionConsulta()
	{
		ToggleOrderModeCommand = new Comando((a0) => ToggleItemOrderMode((ControlSortItem)a0));
		_RemoveGroupCommand = new Comando((a0) => RemoveGroup((NameWithIcon)a0));
		InitializeComponent();
		UsedOrderColumns = new ObservableCollection<ControlSortItem>();
		UsedGroupColumns = new ObservableCollection<NameWithIcon>();
		ExchangeLists = new ExchangeListsHelper<ControlSortItem>(this, listDisponibles, listOrdenadas);
		SortableGroup = new SortableListHelper<NameWithIcon>(this, listGroup);
	}

	private Comando _RemoveGroupCommand;
	private System.Collections.ObjectModel.ObservableCollection<NameWithIcon> __UsedGroupColumns;

	public Comando RemoveGroupCommand
	{
		get
		{
			return _RemoveGroupCommand;
		}
	}

	private System.Collections.ObjectModel.ObservableCollection<ControlSortItem> __UsedOrderColumns;
	internal virtual System.Windows.Controls.ListView listDisponibles
	{
		get => _listDisponibles;
		[MethodImpl(MethodImplOptions.Synchronized)]
		set => _listDisponibles = value;
	}

	private System.Windows.Controls.ListView _listDisponibles;
	internal virtual System.Windows.Controls.ListView listGroup
	{
		get => _listGroup;
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			System.Windows.DragEventHandler __DropEventHandler = OnListGroupDrop;
			if (_listGroup != null)
			{
				_listGroup.Drop -= __DropEventHandler;
			}

			_listGroup = value;
			if (_listGroup != null)
			{
				_listGroup.Drop += __DropEventHandler;
			}
		}
	}

	private System.Windows.Controls.ListView _listGroup;
	internal virtual System.Windows.Controls.ListView listOrdenadas
	{
		get => _listOrdenadas;
		[MethodImpl(MethodImplOptions.Synchronized)]
		set => _listOrdenadas = value;
	}

	private System.Windows.Controls.ListView _listOrdenadas;

	[GeneratedCode("PresentationBuildTasks", "7.0.4.0"), DebuggerNonUserCode()]
	public void InitializeComponent()
	{
		if (_contentLoaded)
		{
			return;
		}

		_contentLoaded = true;
		var resourceLocater = new System.Uri("/DorsaVel;V23.15.2400;component/editorconsulta/controls/controlordenacionconsulta.xaml", System.UriKind.Relative);

#line 1 "..\..\..\..\..\DorsaVel\Editor Consultas\Controls\ControlOrdenacionConsulta.xaml"
		System.Windows.Application.LoadComponent(this, resourceLocater);

#line default
#line hidden
	}

	[GeneratedCode("PresentationBuildTasks", "7.0.4.0"), DebuggerNonUserCode(), EditorBrowsable(EditorBrowsableState.Never)]
	public void Connect(int connectionId, object target)
	{
		switch (connectionId)
		{
			case 1:
				{
					this.listDisponibles = (System.Windows.Controls.ListView)target;
					break;
				}

			case 2:
				{
					this.listGroup = (System.Windows.Controls.ListView)target;
					break;
				}

			case 3:
				{
					this.listOrdenadas = (System.Windows.Controls.ListView)target;
					break;
				}

			default:
				{
					this._contentLoaded = true;
					break;
				}
		}
	}
}
