using System;
using System.Collections.Generic;
using IxvoTran.Charting;
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
  /// <summary>
  /// An interface implemented by data objects that can be represented
  /// in GraphElements.
  /// </summary>
  public interface Series
  {
    /// <summary>
    /// Returns one value for the data in the set.
    /// </summary>
    /// <param name="index">The index of the data object</param>
    /// <param name="dimension">
    /// The dimension of the returned value
    /// </param>
    /// <returns>
    /// A value from the data object, indicated by its index, at the
    /// indicated dimension. A Series object may have one or more dimensions.
    /// When representing the data it contains, each dimension is responsible
    /// for the value of one axis in the GraphElement.
    /// </returns>
    /// <remarks>
    /// If the dimension value provided is outside the boundaries of the
    /// Series, the method should return 0.0
    /// </remarks>
    double GetValue(int index, int dimension);
    
    /// <summary>
    /// Returns a text label for the data in the set.
    /// </summary>
    /// <param name="index">
    /// An index that identifies the object in the set
    /// </param>
    /// <param name="kind">
    /// A LabelKinds constant that determines on what kind of an element the
    /// label may be shown
    /// </param>
    /// <returns>
    /// A label that identifies an item from a Series instance
    /// </returns>
    string GetLabel (int index, LabelKinds kind);
      
    /// <summary>
    /// Indicates whether the points in a Series instance are sorted according
    /// to one of their values.
    /// </summary>
    /// <param name="dimension">
    /// A dimension index whose sorted state needs to be checked.
    /// </param>
    /// <returns>
    /// True when the points are known to be sorted, false otherwise.
    /// </returns>
    /// <remarks>
    /// This method may be used by the chart component to optimize its layout
    /// algorithms.
    /// </remarks>
    bool IsSorted (int dimension);

    /// <summary>
    /// Determines whether a given data point should be marked as emphasised.
    /// </summary>
    /// <param name="index">
    /// The index of the data point to check.
    /// </param>
    /// <returns>
    /// true if the specified data point is emphasised; false otherwise.
    /// </returns>
    bool IsEmphasized(int index);
    
    /// <summary>
    /// Gets the number of values in the set.
    /// </summary>
    int Size { get; }
      
    /// <summary>
    /// Gets the number of dimensions in the set.
    /// </summary>
    /// <remarks>
    /// Dimensions are commonly used to establish a relationship between
    /// the individual values in a set and the axis of a chart. For example,
    /// a two-dimensional Series can be drawn on a chart as scatter charts.
    /// </remarks>
    int Dimensions { get; }
      
    /// <summary>
    /// Gets the title of the Series
    /// </summary>
    string Title { get; }

    /// <summary>
    /// Gets a value indicating which label kinds the series provides.
    /// </summary>
    LabelKinds SupportedLabels { get; }

    /// <summary>
    /// Occurs when the data points in the set change.
    /// </summary>
    event EventHandler DataChanged;
  }

  /// <summary>
  /// Defines an interface for containers that can host multiple data series.
  /// </summary>
  public interface SeriesContainer
  {
    /// <summary>
    /// Returns an enumeration of the data series contained in the object.
    /// </summary>
    IEnumerable<Series> EnumSeries();

    /// <summary>
    /// Gets the domain dimension for the specified series.
    /// </summary>
    int DomainDimension(Series series);
  }

  /// <summary>
  /// Defines an object that provides color information for data series.
  /// </summary>
  public interface SeriesStyle
  {
    /// <summary>
    /// Returns the fill color to use when rendering specified data point
    /// from the given series.
    /// </summary>
    /// <param name="seriesIndex">The index of a series.</param>
    /// <param name="dataIndex">The index of a data point.</param>
    /// <returns>
    /// Returns a Brush instance to use for fill, or null to use avaialble
    /// fallback styling.
    /// </returns>
    Brush Fill(int seriesIndex, int dataIndex);

    /// <summary>
    /// Returns the stroke brush to use when rendering specified data point
    /// from the given series.
    /// </summary>
    /// <param name="seriesIndex">The index of a series.</param>
    /// <param name="dataIndex">The index of a data point.</param>
    /// <returns>
    /// Returns a Brush instance to use for stroke, or null to use availabe
    /// fallback styling.
    /// </returns>
    Brush Stroke(int seriesIndex, int dataIndex);

    /// <summary>
    /// A null result means the element's own thickness is used, matching the null fallback of Fill
    /// and Stroke.
    /// </summary>
    double? StrokeThickness(int seriesIndex, int dataIndex);

#if MAUI || XAMARIN
    DashStyle? StrokeDashStyle(
#else
    System.Drawing.Drawing2D.DashStyle? StrokeDashStyle(
#endif
        int seriesIndex, int dataIndex);
  }
}
