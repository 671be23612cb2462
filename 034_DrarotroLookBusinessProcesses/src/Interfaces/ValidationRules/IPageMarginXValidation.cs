namespace Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules
{
    public interface IPageMarginXValidation : IValidationRule
    {
    }
}
