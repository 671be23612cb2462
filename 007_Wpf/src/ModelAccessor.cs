using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

/// <summary>
/// Reads and writes the values of a data item through the binding paths a chart is given (or the
/// property names of the built-in data items), converted by the chart's value converter. A view
/// model keeps one and hears of the data item's changes through <see cref="ValueChanged"/>.
/// </summary>
internal class ModelAccessor : FrameworkElement
{
	public static readonly DependencyProperty NameValueProperty = Register("NameValue");
	public static readonly DependencyProperty StartProperty = Register("Start");
	public static readonly DependencyProperty EndProperty = Register("End");
	public static readonly DependencyProperty DurationProperty = Register("Duration");
	public static readonly DependencyProperty ActivityProperty = Register("Activity");
	public static readonly DependencyProperty ResourceProperty = Register("Resource");

	static DependencyProperty Register(string name)
	{
		return DependencyProperty.Register(name, typeof(object), typeof(ModelAccessor),
			new PropertyMetadata(null, (d, e) => (d as ModelAccessor).OnValueChanged(e.Property)));
	}

	object model;
	IValueConverter converter;

	internal ModelAccessor(object model, IValueConverter converter)
	{
		this.model = model;
		this.converter = converter;
	}

	/// <summary>
	/// Occurs when a bound value changes, in the data item or through this accessor.
	/// </summary>
	internal event EventHandler<PropertyChangedEventArgs> ValueChanged;

	/// <summary>
	/// Binds the value two-way to the path, or to the default path when no path is given; with
	/// neither, the value stays unbound.
	/// </summary>
	internal void Bind(DependencyProperty property, string path, string defaultPath, string parameter)
	{
		if (string.IsNullOrEmpty(path))
			path = defaultPath;
		if (string.IsNullOrEmpty(path))
			return;

		SetBinding(property, new Binding(path)
		{
			Source = model,
			Mode = BindingMode.TwoWay,
			Converter = converter,
			ConverterParameter = parameter
		});
	}

	internal bool IsBound(DependencyProperty property)
	{
		return BindingOperations.IsDataBound(this, property);
	}

	internal DateTime GetDate(DependencyProperty property)
	{
		object value = GetValue(property);
		return value is DateTime ? (DateTime)value : DateTime.MinValue;
	}

	internal TimeSpan GetTimeSpan(DependencyProperty property)
	{
		object value = GetValue(property);
		return value is TimeSpan ? (TimeSpan)value : TimeSpan.Zero;
	}

	/// <summary>
	/// Gets the end of the data item's period: the bound end, or the start plus the bound duration
	/// when the data item stores a duration.
	/// </summary>
	internal DateTime GetEndTime()
	{
		if (IsBound(DurationProperty))
			return GetDate(StartProperty) + GetTimeSpan(DurationProperty);
		return GetDate(EndProperty);
	}

	internal void SetEndTime(DateTime value)
	{
		if (IsBound(DurationProperty))
			SetValue(DurationProperty, value - GetDate(StartProperty));
		else
			SetValue(EndProperty, value);
	}

	private void OnValueChanged(DependencyProperty property)
	{
		if (ValueChanged != null)
			ValueChanged(this, new PropertyChangedEventArgs(property.Name));
	}
}
