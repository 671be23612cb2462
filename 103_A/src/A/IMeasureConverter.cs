namespace A;

/// <summary>
/// Converts values between measure units, with a check that goes before each conversion.
/// </summary>
internal interface IMeasureConverter
{
    bool CanConvertTo(IxvoTran.Spreadsheet.Wpf.MeasureUnit source, IxvoTran.Spreadsheet.Wpf.MeasureUnit destination);

    /// <summary>
    /// Converts amount from unit source to unit destination, using a ConversionAxis mode and an extra context object.
    /// </summary>
    double ConvertTo(IxvoTran.Spreadsheet.Wpf.MeasureUnit source, IxvoTran.Spreadsheet.Wpf.MeasureUnit destination, double amount, ConversionAxis axis, object context);

    bool CanConvertFrom(IxvoTran.Spreadsheet.Wpf.MeasureUnit source, IxvoTran.Spreadsheet.Wpf.MeasureUnit destination);

    double ConvertFrom(IxvoTran.Spreadsheet.Wpf.MeasureUnit source, IxvoTran.Spreadsheet.Wpf.MeasureUnit destination, double amount, ConversionAxis axis, object context);
}
