/*
 * Declares validation of one named column of a data object, returning a WPF ValidationResult.
 */
using System.Windows.Controls;

namespace Drarotro.Look.BusinessProcesses.Interfaces
{
    public interface IValidationRuleService
    {
        ValidationResult Validate(object dataObject,string columnName);
    }
}
