/*
 * Carries one piece of text together with the formatting HtmlText found active around it.
 */
namespace IxvoTran.Reporting.Wpf
{
    internal class HtmlSpan
    {
        private string value;

        public HtmlSpan(string value)
        {
            this.value = value;
        }

        public string Value
        {
            get
            {
                return value;
            }
        }

        public System.Windows.Media.Color? Color { get; set; }

        public string FontFamily { get; set; }

        /// <summary>
        /// 0 means no size was set, and ToInline applies only nonzero sizes; the nullable
        /// properties use null for unset.
        /// </summary>
        public double FontSize { get; set; }

        public System.Windows.FontWeight? FontWeight { get; set; }

        public System.Windows.FontStyle? FontStyle { get; set; }
    }
}
