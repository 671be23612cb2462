namespace Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules
{
    public interface IPageMarginYValidation : IValidationRule
    {
    }
}
