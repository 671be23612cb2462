// Stand-in for the third-party web suite (not served here): whether localized client texts are
// written into the page as script blocks instead of the localization script.
namespace DevExpress.Web.Internal
{
	public static class RenderUtils
	{
		public static bool RegisterLocalizationResourcesAsScriptBlocks { get; set; }
	}
}
