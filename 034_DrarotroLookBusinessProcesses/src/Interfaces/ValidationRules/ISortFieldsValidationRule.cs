namespace Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules
{
    public interface ISortFieldsValidationRule : IValidationRule
    {
    }
}
