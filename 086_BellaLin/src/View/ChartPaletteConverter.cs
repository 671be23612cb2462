/*
 * Converts between the application's Common.ChartPalette values and DevExpress PredefinedPalette
 * objects, using ChartFactory.PaletaColoresDevExpress in one direction and the ChartPalete
 * extension in the other. Input of any other type gives null. The static Convert overloads go
 * through one shared instance, created on first use, so code can convert without a binding.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using DevExpress.Xpf.Charts;
using Microsoft.VisualBasic;
using DorsaVel;

namespace BellaLin.View
{
    public class ChartPaletteConverter : IValueConverter
    {
        static ChartPaletteConverter _singleton;

        public ChartPaletteConverter()
        {
        }

        static ChartPaletteConverter Singleton
        {
            get
            {
                if (_singleton == null)
                    _singleton = new ChartPaletteConverter();
                return _singleton;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Common.ChartPalette ? ChartFactory.PaletaColoresDevExpress((Common.ChartPalette)value) : null;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            return value is PredefinedPalette ? ((PredefinedPalette)value).ChartPalete() : null;
        }

        /// <summary>
        /// This overload runs ConvertBack, turning a DevExpress palette into the application's
        /// ChartPalette.
        /// </summary>
        public static object Convert(PredefinedPalette palete)
        {
            return Singleton.ConvertBack(palete, null, null, null);
        }
        public static object Convert(Common.ChartPalette palete)
        {
            return Singleton.Convert(palete, null, null, null);
        }
    }
}
