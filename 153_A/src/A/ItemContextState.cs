/*
 * Holds one level of ItemContext settings: measure unit, data context and font family, size,
 * weight and style. Its constructor copies each value from a given source state, so a new level
 * starts with the values of the level below it.
 */
using IxvoTran.Reporting.Wpf;

namespace A
{
    class ItemContextState
    {
        private IxvoTran.Reporting.Wpf.GraphicsUnit measureUnit;
        private object dataContext;
        private System.Windows.Media.FontFamily fontFamily;
        private double fontSize;
        private System.Windows.FontWeight fontWeight;
        private System.Windows.FontStyle fontStyle;

        public ItemContextState(ItemContextState source)
        {
            // A null source leaves every field at its default: null references, a size of 0, and
            // the default value of each struct or enum.
            if (source != null)
            {
                this.MeasureUnit = source.MeasureUnit;
                // Reference values such as the data context and font family are shared with the
                // source, not cloned. Changes made inside those objects show at both levels, but
                // assigning a new object here does not affect the source.
                this.DataContext = source.DataContext;

                this.FontFamily = source.FontFamily;
                this.FontSize = source.FontSize;
                this.FontWeight = source.FontWeight;
                this.FontStyle = source.FontStyle;
            }
        }

        public IxvoTran.Reporting.Wpf.GraphicsUnit MeasureUnit
        {
            get { return measureUnit; }
            set { measureUnit = value; }
        }

        public object DataContext
        {
            get { return dataContext; }
            set { dataContext = value; }
        }

        public System.Windows.Media.FontFamily FontFamily
        {
            get { return fontFamily; }
            set { fontFamily = value; }
        }

        public double FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        public System.Windows.FontWeight FontWeight
        {
            get { return fontWeight; }
            set { fontWeight = value; }
        }

        public System.Windows.FontStyle FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }
    }
}
