namespace Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules
{
    public interface ITimeScaleStartDateValidationRule : IValidationRule
    {
    }
}
