namespace Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules
{
    public interface ITimeScaleFinishDateValidationRule : IValidationRule
    {
    }
}
