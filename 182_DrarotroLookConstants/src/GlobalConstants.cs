/*
 * Two file name constants; the template path is relative, with one escaped backslash.
 */
namespace Drarotro.Look.Constants
{
	public class GlobalConstants
	{
		public GlobalConstants() { }

		public const string TSLDHelpFile = "tsldhelp.chm";
		public const string fulltemplateXMLFile = "Drarotro P6 Professional\\templates.xml";
	}
}
