using System.Globalization;
using System.Windows.Controls;

namespace Drarotro.Look.BusinessProcesses.Interfaces
{
    /// <summary>
    /// A rule that the validation service resolves from a SetValidationRule attribute, hands the
    /// property's name, value and the attribute's parameters, then runs.
    /// </summary>
    public interface IValidationRule
    {
        string PropertyName { get; set; }
        object PropertyValue { get; set; }
        object[] ValidationParams { get; set; }
        ValidationResult Validate(object value, CultureInfo cultureInfo);
    }
}
