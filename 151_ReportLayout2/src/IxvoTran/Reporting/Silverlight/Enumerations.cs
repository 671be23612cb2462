using System;

#if SILVERLIGHT
namespace IxvoTran.Reporting.Silverlight
#else
namespace IxvoTran.Reporting.Wpf
#endif
{
	// <summary>
	// This enum is used to specify measurement unit.
	// </summary>
	public enum MeasureUnit
	{
		/// <summary>
		/// Specifies measurement units in inches.
		/// </summary>
		Inch,
		/// <summary>
		/// Specifies measurement units in millimeters.
		/// </summary>
		Millimeter,
		/// <summary>
		/// Specifies measurement units in points.
		/// </summary>
		Point,
		/// <summary>
		/// Specifies measurement units in points.
		/// </summary>
		WpfPoint,
		/// <summary>
		/// Specifies measurement units in document units.
		/// </summary>
		Document,
		/// <summary>
		/// Specifies measurement units in percent.
		/// </summary>
		Percent,
		/// <summary>
		/// Specifies measurement units in percent of currently available space after all specified are resolved.
		/// </summary>
		PercentRemainder,
#if !SILVERLIGHT
		/// <summary>
		/// Specifies measurement units in device-independent pixels.
		/// </summary>
		Pixel,
#endif
	}
	
	// The viewer's page arrangement is Silverlight's: in the WPF build PageLayout names the page
	// node of the layout engine (153's BreakNodes.cs).
#if SILVERLIGHT
	// <summary>
	// This enum is used to specify the report pages layout.
	// </summary>
	public enum PageLayout
	{
		/// <summary>
		/// The pages are arranged normally: one per time with one column/one row. 
		/// </summary>
		Normal,
		/// <summary>
		/// The width of the pages equals the width of the available space.
		/// </summary>
		PageWidth,
		/// <summary>
		/// Fits the whole report into the available space.
		/// </summary>
		FitPage,
		/// <summary>
		/// The pages are arranged two per time with one column/two rows.
		/// </summary>
		TwoPage,
		/// <summary>
		/// The settings specified in Column and Row properties of MultiPageViewer are used.
		/// </summary>
		Manual,
	}
#endif

	// <summary>
	// This enum is used to describe the type of a report parameter.
	// </summary>
	public enum ReportParameterType
	{
		/// <summary>
		/// A type that doesn't relates to any of the rest types defined for parameters.
		/// </summary>
		Unknown,
		/// <summary>
		/// A type that represents the managed Int32 type.
		/// </summary>
		Integer,
		/// <summary>
		/// A type that represents the managed Double type.
		/// </summary>
		Double,
		/// <summary>
		/// A type that represents the managed String type.
		/// </summary>
		Text,
		/// <summary>
		/// A type that represents the managed Boolean type.
		/// </summary>
		Boolean,
		/// <summary>
		/// A type that represents the managed DateTime type.
		/// </summary>
		Date,
		/// <summary>
		/// A type that allows specifying an expression against report nodes resolving to ReportsDataTable.
		/// </summary>
		Expression,
	}

	// <summary>
	// This enum is used to specify page orientation.
	// </summary>
	public enum PageOrientation
	{
		/// <summary>
		/// Specifies landscape page orientation.
		/// </summary>
		Landscape,
		/// <summary>
		/// Specifies portrait page orientation.
		/// </summary>
		Portrait,
	}
}
