namespace IxvoTran.Spreadsheet.Wpf
{
	using System;

#if DEVELOP_WPF
	using IxvoTran.Spreadsheet;
	using IxvoTran.Spreadsheet.WpfViews;
	using IxvoTran.Spreadsheet.Shapes.WpfViews;
#endif
	
	internal class MeasureUnitConverterABSOLUTE : IMeasureConverter
    {
        public MeasureUnitConverterABSOLUTE()
		{ }

		public bool CanConvertTo(MeasureUnit source, MeasureUnit destination)
		{
			return destination.Type == MeasureUnitKind.V;
		}

		public double ConvertTo(MeasureUnit source, MeasureUnit destination, double amount, 
			ConversionAxis helper, object context)
		{
			if (destination.Type != MeasureUnitKind.V)
				throw new InvalidOperationException(AMV.K(34197));

			double dpi = (helper == ConversionAxis.ToHorizontal) ? dpiX(context) : dpiY(context);
			return (source.Amount / dpi) * amount / destination.Amount;
		}

		public bool CanConvertFrom(MeasureUnit source, MeasureUnit destination)
		{
			return destination.Type == MeasureUnitKind.V;
		}

		public double ConvertFrom(MeasureUnit source, MeasureUnit destination, double amount,
			ConversionAxis helper, object context)
		{
			if (destination.Type != MeasureUnitKind.V)
				throw new InvalidOperationException(AMV.K(34197));

			double dpi = (helper == ConversionAxis.ToHorizontal) ? dpiX(context) : dpiY(context);
			return amount * dpi * destination.Amount / source.Amount;
		}

		private double dpiX(object context)
		{
			if (context is IDisplayResolution)
			{
				return ((IDisplayResolution)context).DpiX;
			}

			return 96;
		}
        
		private double dpiY(object context)
		{
			if (context is IDisplayResolution)
			{
				return ((IDisplayResolution)context).DpiY;
			}

			return 96;
		}

    }
}
