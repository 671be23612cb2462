namespace IxvoTran.Layout;

#pragma warning disable CS1591

/// <summary>
/// Specifies the preferred layout algorithm for a subgraph in a series.
/// </summary>
public enum BaseLayout
{
  /// <summary>
  /// The numeric values are explicit; changing them changes any stored or serialized setting.
  /// </summary>
  Layered = 0,
  Grid = 1,
  Custom = 2,
  Cascading = 3
}
