namespace A;

/// <summary>
/// Converts values between measure units, with a check that goes before each conversion.
/// </summary>
internal interface HCV
{
    bool V(IxvoTran.Spreadsheet.Wpf.MeasureUnit V, IxvoTran.Spreadsheet.Wpf.MeasureUnit K);

    /// <summary>
    /// Converts value J from unit V to unit K, using a ConversionAxis mode and an extra context object.
    /// </summary>
    double K(IxvoTran.Spreadsheet.Wpf.MeasureUnit V, IxvoTran.Spreadsheet.Wpf.MeasureUnit K, double J, ConversionAxis W, object U);

    bool J(IxvoTran.Spreadsheet.Wpf.MeasureUnit V, IxvoTran.Spreadsheet.Wpf.MeasureUnit K);

    double W(IxvoTran.Spreadsheet.Wpf.MeasureUnit V, IxvoTran.Spreadsheet.Wpf.MeasureUnit K, double J, ConversionAxis W, object U);
}
