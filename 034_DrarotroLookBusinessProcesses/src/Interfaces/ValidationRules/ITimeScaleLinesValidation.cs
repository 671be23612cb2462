namespace Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules
{
    public interface ITimeScaleLinesValidation : IValidationRule
    {
    }
}
