/*
 * Collects the standard values for the name attribute of HTML meta tags as string constants, so
 * the render targets can key their meta tag dictionary without repeating literals. All are
 * lowercase apart from one.
 */
namespace IxvoTran.Reporting.Silverlight.Export
{
	public static class MetaTagNames
	{
        public const string Abstract = "abstract";
        public const string Author = "author";
        public const string Classification = "classification";
        public const string Copyright = "copyright";
        public const string Description = "description";
        public const string Distribution = "distribution";
        public const string DocClass = "doc-class";
        public const string DocRights = "doc-rights";
        public const string DocType = "doc-type";
        public const string Expires = "expires";
        /// <summary>
        /// Equals the literal key that MhtmlRenderTarget's constructor writes. That match is what
        /// lets Save read the same entry back when it builds the From header.
        /// </summary>
        public const string Generator = "generator";
        public const string Googlebot = "googlebot";
        public const string Keywords = "keywords";
        public const string MSSmartTagsPreventParsing = "MSSmartTagsPreventParsing";
        public const string Owner = "owner";
        public const string ProgId = "progid";
        public const string Rating = "rating";
        public const string Refresh = "refresh";
        public const string ReplyTo = "reply-to";
        public const string ResourceType = "resource-type";
        public const string RevisitAfter = "revisit-after";
        public const string Robots = "robots";
	}
}
