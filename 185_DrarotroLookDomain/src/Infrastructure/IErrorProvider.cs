namespace Drarotro.Look.Infrastructure
{
    /// <summary>
    /// An object that keeps the result of the validation rules run on its properties.
    /// </summary>
    public interface IErrorProvider
    {
        bool HasError { get; }
        void SetValidationPass(string propertyName);
        void SetValidationFail(string propertyName);
    }
}
