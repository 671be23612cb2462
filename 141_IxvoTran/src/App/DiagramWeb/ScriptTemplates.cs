namespace App.DiagramWeb
{
	/// <summary>
	/// Format strings of the short client statements the image-map adapter registers. Written
	/// from its caller (141's DiagramWebAdapter).
	/// </summary>
	internal static class ScriptTemplates
	{
		/// <summary>
		/// Assigns a value ({1}, a script expression) to the form field with id {0}.
		/// </summary>
		public const string AssignValueScript = "document.getElementById('{0}').value = {1};";

		/// <summary>
		/// Assigns a value ({2}) to a property ({1}) of the element with id {0}.
		/// </summary>
		public const string AssignPropertyScript = "document.getElementById('{0}').{1} = {2};";
	}
}
