namespace IxvoTran.Scheduling.Localization
{
	/// <summary>
	/// The messages of the exceptions the scheduling classes throw; the format items are filled by
	/// <see cref="StateMessages.GetString"/> or String.Format at the throw.
	/// </summary>
	internal static class Strings
	{
		internal const string ParameterCannotBeNull = "The parameter '{0}' cannot be null.";
		internal const string AddScriptManager = "The Calendar control needs a ScriptManager on the page.";
		internal const string CannotBeSetToNegative = "{0} is not a valid value for {1}: it cannot be less than {2}.";
		internal const string PropertyChangeFailed = "value";
		internal const string SchedulingError9 = "The class of {0} is not registered.";
		internal const string InvalidItemLoaded = "The item class {0} cannot be created.";
		internal const string InvalidResourceLoaded = "The resource class {0} cannot be created.";
	}
}
