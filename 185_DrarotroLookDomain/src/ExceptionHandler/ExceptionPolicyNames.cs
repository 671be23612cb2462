namespace Drarotro.Look.ExceptionHandler
{
    /// <summary>
    /// Names of the exception handling policies of the program's configuration.
    /// </summary>
    public static class ExceptionPolicyNames
    {
        public const string GlobalPolicy = "Global Policy";
    }
}
