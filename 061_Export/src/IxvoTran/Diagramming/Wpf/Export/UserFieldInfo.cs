/*
 * Holds one user-defined field (index, name, numeric value and formula) and renders it as an XML
 * User element through an explicit string conversion.
 */
using System.Globalization;

namespace IxvoTran.Diagramming.Wpf.Export
{
    internal class UserFieldInfo
    {
        /// <summary>
        /// Creates a new UserFieldInfo
        /// </summary>
        public UserFieldInfo(int index, string name, double value, string formula)
        {
            Index = index;
            Name = name;
            Formula = formula;
            Value = value;
        }

        public readonly int Index;
        public readonly string Name = string.Empty;
        public readonly double Value = 0;
        public readonly string Formula = string.Empty;

        /// <summary>
        /// Performs explicit conversion to string
        /// </summary>
        public static explicit operator string (UserFieldInfo ui)
        {
            // Copies the current culture's number format but forces a '.' decimal separator and no
            // grouping, so a value of 1234.5 prints as 1234.5 in every culture.
            NumberFormatInfo provider = new CultureInfo(
                CultureInfo.CurrentCulture.LCID).NumberFormat;

            provider.NumberDecimalSeparator = ".";
            provider.NumberGroupSeparator = "";

            // Name and formula are XML-escaped, so a<b becomes a&lt;b; Index and Value are written
            // without escaping.
            return string.Format(provider,
                @"<User NameU=""{0}"" ID=""{1}""><Value Unit=""IN"" F=""{2}"">{3}</Value></User>",
                System.Security.SecurityElement.Escape(ui.Name), ui.Index, System.Security.SecurityElement.Escape(ui.Formula), ui.Value);
        }
    }
}
