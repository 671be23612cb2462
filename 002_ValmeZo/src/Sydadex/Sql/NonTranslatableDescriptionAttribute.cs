using System;

namespace Sydadex.Sql
{
    /// <summary>
    /// A description that is a fixed literal (an identifier, a region name...), never translated.
    /// </summary>
    public class NonTranslatableDescriptionAttribute : DescriptionAttribute
    {
        public NonTranslatableDescriptionAttribute(string text) : base(text) { }
    }
}
