using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents a data series, bound to an external object.
	/// </summary>
	public class DataBoundSeries : Series
	{
		/// <summary>
		/// Creates new instance of the DataBoundSeries class.
		/// </summary>
		/// <param name="dataSource">External object that contains series data.</param>
		public DataBoundSeries(object dataSource)
		{
			DataSource = dataSource;
		}

		#region Data source

		/// <summary>
		/// Gets or sets the external object that contains series data.
		/// </summary>
		public object DataSource
		{
			get { return dataSource; }
			set
			{
				if (value == dataSource)
					return;

				// Values that are neither IList, IListSource nor IEnumerable are ignored silently,
				// and the previous source stays bound.
				if (!(value is IList))
					if (!(value is IListSource) &&
						!(value is IEnumerable))
						return;

				// The old source is unhooked before the field is replaced; otherwise its change
				// events would keep raising DataChanged on this series.
				this.UnhookDataSource(dataSource);

				dataSource = value;
				enumerableDataSource = null;
				// A plain IEnumerable is copied once into a snapshot list, because indexed access
				// needs a list. Later changes to that sequence are not seen until DataSource is
				// set again.
				if (!(value is IList) && (value is IEnumerable))
				{
					enumerableDataSource = new List<object>();
					foreach (object obj in value as IEnumerable)
						enumerableDataSource.Add(obj);
				}

				this.HookDataSource(dataSource);
			}
		}
		private object dataSource;
		private List<object> enumerableDataSource;
		
		private void HookDataSource(object ds)
		{
			// INotifyCollectionChanged wins when a source implements both interfaces, so only one
			// handler is ever attached. UnhookDataSource must test in the same order.
			if (ds is System.Collections.Specialized.INotifyCollectionChanged)
				(ds as System.Collections.Specialized.INotifyCollectionChanged).CollectionChanged += DataSourceChanged;
			else if (ds is IBindingList)
				(ds as IBindingList).ListChanged += DataSourceChanged;
		}

		private void UnhookDataSource(object ds)
		{
			if (ds is System.Collections.Specialized.INotifyCollectionChanged)
				(ds as System.Collections.Specialized.INotifyCollectionChanged).CollectionChanged -= DataSourceChanged;
			else if (ds is IBindingList)
				(ds as IBindingList).ListChanged -= DataSourceChanged;
		}

		private void DataSourceChanged(object sender, EventArgs e)
		{
			OnDataSourceChanged(e);
		}

		private void OnDataSourceChanged(EventArgs e)
		{
			if (e is System.Collections.Specialized.NotifyCollectionChangedEventArgs)
				OnDataChanged(e);
			else if (e is ListChangedEventArgs)
				OnDataChanged(e);
			else
				OnDataChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Raises the DataChanged event.
		/// </summary>
		protected void OnDataChanged(EventArgs e)
		{
			if (DataChanged != null)
				DataChanged(this, e);
		}

		/// <summary>
		/// Returns the data soruce, if it is an IList instance.
		/// </summary>
		private IList ListDataSource
		{
			get { return dataSource as IList; }
		}

		/// <summary>
		/// Returns the data source, if it is an IEnumerable instance
		/// </summary>
		private IEnumerable EnumerableDataSource
		{
			get { return dataSource as IEnumerable; }
		}
		
		/// <summary>
		/// Returns the data source, if it is an IListSource instance.
		/// </summary>
		private IListSource ListSourceDataSource
		{
			get { return dataSource as IListSource; }
		}

		/// <summary>
		/// Returns the data source, if it is an IBindingList instance.
		/// </summary>
		private IBindingList BindingListDataSource
		{
			get { return dataSource as IBindingList; }
		}

		#endregion

		#region Data fields

		/// <summary>
		/// Gets or sets the name of an X data field. Points are points contains
		/// a field whose name matches this one.
		/// </summary>
		public string XDataField
		{
			get { return xDataField; }
			set { xDataField = value; }
		}
		private string xDataField;

		/// <summary>
		/// Gets or sets the name of an Y data field. Points are points contains
		/// a field whose name matches this one.
		/// </summary>
		public string YDataField
		{
			get { return yDataField; }
			set { yDataField = value; }
		}
		private string yDataField;

		/// <summary>
		/// Gets or sets the name of an Z data field. Points are points contains
		/// a field whose name matches this one.
		/// </summary>
		public string ZDataField
		{
			get { return zDataField; }
			set { zDataField = value; }
		}
		private string zDataField;

		/// <summary>
		/// Gets or sets the name of a data field, containing inner label. Points are points contains
		/// a data field whose name matches this one.
		/// </summary>
		public string InnerLabelsDataField
		{
			get { return innerLabelsDataField; }
			set { innerLabelsDataField = value; }
		}
		private string innerLabelsDataField;

		/// <summary>
		/// Gets or sets the name of a data field, containing outer label. Points are points contains
		/// a data field whose name matches this one.
		/// </summary>
		public string OuterLabelsDataField
		{
			get { return outerLabelsDataField; }
			set { outerLabelsDataField = value; }
		}
		private string outerLabelsDataField;

		/// <summary>
		/// Gets or sets the name of a data field, containing tool tip. Points are points contains
		/// a data field whose name matches this one.
		/// </summary>
		public string ToolTipsDataField
		{
			get { return toolTipsDataField; }
			set { toolTipsDataField = value; }
		}
		private string toolTipsDataField;

		/// <summary>
		/// Gets or sets the name of a data field, containing labels on X axes. Points are points contains
		/// a data field whose name matches this one.
		/// </summary>
		public string XAxisLabelsDataField
		{
			get { return xAxisLabelsDataField; }
			set { xAxisLabelsDataField = value; }
		}
		private string xAxisLabelsDataField;

		/// <summary>
		/// Gets or sets the name of a data field, containing labels on Y axes. Points are points contains
		/// a data field whose name matches this one.
		/// </summary>
		public string YAxisLabelsDataField
		{
			get { return yAxisLabelsDataField; }
			set { yAxisLabelsDataField = value; }
		}
		private string yAxisLabelsDataField;

		/// <summary>
		/// Gets or sets the name of a data field, containing labels on Z axes. Points are points contains
		/// a data field whose name matches this one.
		/// </summary>
		public string ZAxisLabelsDataField
		{
			get { return zAxisLabelsDataField; }
			set { zAxisLabelsDataField = value; }
		}
		private string zAxisLabelsDataField;

		#endregion

		#region Parsing utilities

		/// <summary>
		/// Returns null when the index is past the end of the snapshot, or when an IListSource
		/// holds a list collection. Callers treat null as "no value".
		/// </summary>
		private object DataSourceItem(int index)
		{
			object item = null;
			if (ListDataSource != null)
				item = ListDataSource[index];
			else if (ListSourceDataSource != null)
			{
				if (!ListSourceDataSource.ContainsListCollection)
					item = ListSourceDataSource.GetList()[index];
			}
			else if ((EnumerableDataSource != null) &&
				(enumerableDataSource != null) &&
				(enumerableDataSource.Count > index))
				item = enumerableDataSource[index];
			return item;
		}

		/// <summary>
		/// Uses the invariant culture, so numeric strings in the source must use '.' as the decimal
		/// separator regardless of the machine's locale.
		/// </summary>
		private static double ConvertToDouble(object obj)
		{
			return Convert.ToDouble(obj, provider);
		}
		
		private string GetItemString(object obj)
		{
			if (obj is DateTime)
			{
				if (!String.IsNullOrEmpty(DateTimeFormat))
					return ((DateTime)obj).ToString(DateTimeFormat, provider);
			}
			
			return Convert.ToString(obj, provider);
		}

		/// <summary>
		/// Gets or sets the format used for converting the DateTime instances to a string.
		/// </summary>
		public string DateTimeFormat
		{
			get { return dateTimeFormat; }
			set { dateTimeFormat = value; }
		}
        private string dateTimeFormat;

		#endregion

		#region Series implementation

		/// <summary>
		/// Gets the value at the given data point along the specified data source dimension.
		/// </summary>
		/// <param name="index">Index of a data point in the series.</param>
		/// <param name="dimension">0 for X data dimension; 1 for Y data dimension.</param>
		/// <returns>The data at the specified index and dimension.</returns>
		public double GetValue(int index, int dimension)
		{
			// A missing item yields 0 instead of throwing, so out-of-range snapshot indices plot
			// at zero.
			object item = DataSourceItem(index);
			if (item == null)
				return 0;

			if (dimension == 0)
			{
				if (!String.IsNullOrEmpty(XDataField))
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item); 
					PropertyDescriptor prop = props[XDataField];

					if (prop != null)
						return ConvertToDouble(prop.GetValue(item));
				}
				// With no usable X field the item itself is converted, which lets a list of plain
				// numbers act as X values. Y and Z have no such fallback and give 0.
				return ConvertToDouble(item);
			}
			else if (dimension == 1)
			{
				if (!String.IsNullOrEmpty(YDataField))
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);
					PropertyDescriptor prop = props[YDataField];
					if (prop != null)
						return ConvertToDouble(prop.GetValue(item));
				}
			}
			else if (dimension == 2)
			{
				if (!String.IsNullOrEmpty(ZDataField))
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);
					PropertyDescriptor prop = props[ZDataField];
					if (prop != null)
						return ConvertToDouble(prop.GetValue(item));
				}
			}
			return 0.0;
		}

		/// <summary>
		/// Gets the label at the specified index. Only one label can be
		/// returned from one pair of values.
		/// </summary>
		/// <param name="index">Index of the data point for which the label is requested.</param>
		/// <param name="kind">Describes the location where the label shoud appear.</param>
		/// <returns>The label corresponding to the given data point information.</returns>
		public string GetLabel(int index, LabelKinds kind)
		{
			object item = DataSourceItem(index);
			if (item == null)
				return "";

			// Flags are tested in a fixed order and the first configured field wins. If kind
			// combines several flags, only one label is returned.
			if ((kind & LabelKinds.InnerLabel) == LabelKinds.InnerLabel)
				if (!String.IsNullOrEmpty(InnerLabelsDataField))
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);
					PropertyDescriptor prop = props[InnerLabelsDataField];

					if (prop != null)
						return GetItemString(prop.GetValue(item));
				}

			if ((kind & LabelKinds.OuterLabel) == LabelKinds.OuterLabel)
				if (!String.IsNullOrEmpty(OuterLabelsDataField))
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);
					PropertyDescriptor prop = props[OuterLabelsDataField];

					if (prop != null)
						return GetItemString(prop.GetValue(item));
				}

			if ((kind & LabelKinds.ToolTip) == LabelKinds.ToolTip)
				if (!String.IsNullOrEmpty(ToolTipsDataField))
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);
					PropertyDescriptor prop = props[ToolTipsDataField];

					if (prop != null)
						return GetItemString(prop.GetValue(item));
				}

			if ((kind & LabelKinds.XAxisLabel) == LabelKinds.XAxisLabel)
				if (!String.IsNullOrEmpty(XAxisLabelsDataField))
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);
					PropertyDescriptor prop = props[XAxisLabelsDataField];

					if (prop != null)
						return GetItemString(prop.GetValue(item));
				}

			if ((kind & LabelKinds.YAxisLabel) == LabelKinds.YAxisLabel)
				if (!String.IsNullOrEmpty(YAxisLabelsDataField))
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);
					PropertyDescriptor prop = props[YAxisLabelsDataField];

					if (prop != null)
						return GetItemString(prop.GetValue(item));
				}

			if ((kind & LabelKinds.ZAxisLabel) == LabelKinds.ZAxisLabel)
				if (!String.IsNullOrEmpty(ZAxisLabelsDataField))
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);
					PropertyDescriptor prop = props[ZAxisLabelsDataField];

					if (prop != null)
						return GetItemString(prop.GetValue(item));
				}

			return "";
		}

		/// <summary>
		/// Determines whether the specified datapoint should be drawn in a different
		/// fasion. There is no standard visual representation of emphasized datapoints.
		/// </summary>
		/// <param name="index">Index of a datapoint in the series.</param>
		/// <returns>false;</returns>
		public bool IsEmphasized(int index)
		{
			return false;
		}

		/// <summary>
		/// Determines whether the specified datasource dimensoin is sorted.
		/// </summary>
		/// <param name="dimension">Tells which dimension to check - x or y.</param>
		/// <returns>true if the dimension is sorted, false otherwise.</returns>
		public bool IsSorted(int dimension)
		{
			// Only an IBindingList that supports sorting can report being sorted. The same answer
			// is returned for every dimension.
			if (BindingListDataSource != null)
				if (BindingListDataSource.SupportsSorting)
					return BindingListDataSource.IsSorted;
			return false;
		}

		/// <summary>
		/// Gets the size of the series, i.e. the count of the underlying data points.
		/// </summary>
		public int Size
		{
			get
			{
				if (ListDataSource != null)
					return ListDataSource.Count;
				// When the IListSource contains list collections, the size is the count of its
				// first inner collection, or 0 if that is not an ICollection.
				if (ListSourceDataSource != null)
					if (ListSourceDataSource.ContainsListCollection)
					{
						if ((ListSourceDataSource.GetList().Count > 0) &&
							(ListSourceDataSource.GetList()[0] is System.Collections.ICollection))
							return (ListSourceDataSource.GetList()[0] as System.Collections.ICollection).Count;
					}
					else
						return ListSourceDataSource.GetList().Count;
				if ((EnumerableDataSource != null) &&
					(enumerableDataSource != null))
					return enumerableDataSource.Count;
				return 0;
			}
		}

		/// <summary>
		/// Gets the count of the data dimensions, this data source provides.
		/// </summary>
		public int Dimensions
		{
			get 
			{
				// Counts configured field names, not fields that actually exist on the items. A
				// misspelled field still adds a dimension.
				return (String.IsNullOrEmpty(XDataField) ? 0 : 1) +
					(String.IsNullOrEmpty(YDataField) ? 0 : 1) +
					(String.IsNullOrEmpty(ZDataField) ? 0 : 1);
			}
		}

		#endregion

		#region IDataSeries Members

		/// <summary>
		/// Gets or sets the series title (curently unused)
		/// </summary>
		public string Title
		{
			get { return title; }
			set { title = value; }
		}
		private string title;

		/// <summary>
		/// Gets a value indicating what types of labels the series supports.
		/// </summary>
		public LabelKinds SupportedLabels
		{
		    get
		    {
			    LabelKinds sl = LabelKinds.None;
			    if (!string.IsNullOrEmpty(innerLabelsDataField)) sl |= LabelKinds.InnerLabel;
			    if (!string.IsNullOrEmpty(outerLabelsDataField)) sl |= LabelKinds.OuterLabel;
			    if (!string.IsNullOrEmpty(toolTipsDataField)) sl |= LabelKinds.ToolTip;
				if (!string.IsNullOrEmpty(xAxisLabelsDataField)) sl |= LabelKinds.XAxisLabel;
				if (!string.IsNullOrEmpty(yAxisLabelsDataField)) sl |= LabelKinds.YAxisLabel;
				if (!string.IsNullOrEmpty(zAxisLabelsDataField)) sl |= LabelKinds.ZAxisLabel;
			    return sl;
		    }
		}

		/// <summary>
		/// Occurs when the data source is changed.
		/// </summary>
		public event EventHandler DataChanged;
		
		#endregion

		private static System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.InvariantCulture;
	}
}
