namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// The names under which the charts and the barcode register their dependency properties
	/// (the shared Silverlight/WPF files read them from here). Each is the name of the CLR
	/// property it backs, so XAML and bindings find it.
	/// </summary>
	internal static class Localization
	{
		internal const string LineChart_StrokeProperty = "Stroke";
		internal const string LineChart_StrokeThicknessProperty = "StrokeThickness";
		internal const string LineChart_TickProperty = "Tick";
		internal const string LineChart_HorizontalLabelAlignmentProperty = "HorizontalLabelAlignment";
		internal const string LineChart_VerticalLabelAlignmentProperty = "VerticalLabelAlignment";
		internal const string LineChart_CustomLabelPositionProperty = "CustomLabelPosition";
		internal const string LineChart_LabelFormatProperty = "LabelFormat";
		internal const string LineChart_LabelOffsetProperty = "LabelOffset";
		internal const string LineChart_ValueFormatProperty = "ValueFormat";
		internal const string BarChart_BarTypeProperty = "BarType";
		internal const string BarChart_TopLabelsProperty = "TopLabels";
		internal const string Barcode_ContentProperty = "Content";
		internal const string Barcode_FormatProperty = "Format";
		internal const string Barcode_QRCorrectionLevelProperty = "QRCorrectionLevel";
		internal const string Barcode_ForegroundProperty = "Foreground";
		internal const string AxesChart_XDataProperty = "XData";
		internal const string AxesChart_XLabelsProperty = "XLabels";
		internal const string AxesChart_XLabelTypeProperty = "XLabelType";
		internal const string AxesChart_XIntervalProperty = "XInterval";
		internal const string AxesChart_YDataProperty = "YData";
		internal const string AxesChart_YLabelsProperty = "YLabels";
		internal const string AxesChart_YLabelTypeProperty = "YLabelType";
		internal const string AxesChart_YIntervalProperty = "YInterval";
		internal const string AxesChart_XMinValueProperty = "XMinValue";
		internal const string AxesChart_YMinValueProperty = "YMinValue";
		internal const string AxesChart_XMaxValueProperty = "XMaxValue";
		internal const string AxesChart_YMaxValueProperty = "YMaxValue";
	}
}
