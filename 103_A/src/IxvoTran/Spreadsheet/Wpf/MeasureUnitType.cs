namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Specifies the unit of measurement to use when passing DrawingContext.DrawXxx calls to DrawingContextWithTransforms.
	/// </summary>
	internal enum MeasureUnitType
	{
		/// <summary>
		/// DIU (Device independent units) unit of measurement is used. Measurement transform component is used to convert DIU to Device Unit.
		/// </summary>
		Logical,

		/// <summary>
		/// Device unit of measurement. No measurement unit transform is used.
		/// </summary>
		Device,

		/// <summary>
		/// The Units are Specified by each primitive Method : DrawText, DrawImage, DrawVideo.
		/// </summary>
		Special
	}
}
