namespace Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules
{
    public interface IMinMaxRuleValidation : IValidationRule
    {
    }
}
