/*
 * Message name strings, each equal to its constant's own name. Being const, the values are copied
 * into callers at compile time, so changing one needs those callers rebuilt.
 */
namespace Drarotro.Look.Constants
{
	public static class MessageNames
	{
		public const string OptionsChanged = "OptionsChanged";
		public const string ZoomIn = "ZoomIn";
		public const string ZoomOut = "ZoomOut";
		public const string CurrentTemplateChanged = "CurrentTemplateChanged";
		public const string TimeScaleVisibleCountChange = "TimeScaleVisibleCountChange";
		public const string SaveCurrentTemplate = "SaveCurrentTemplate";
		public const string RevertCurrentTemplate = "RevertCurrentTemplate";
		public const string SaveCurrentTemplateAs = "SaveCurrentTemplateAs";
		public const string RerouteAllLinks = "RerouteAllLinks";
	}
}
