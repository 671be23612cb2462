namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// The keys of a SlideshowItem in the JSON that the Slideshow exchanges with its client.
    /// </summary>
    internal static class PropertyNames
    {
        internal const string TitleName = "title";
        internal const string ImageUrlName = "imageUrl";
        internal const string ThumbnailUrlName = "thumbnailUrl";
        internal const string NavigateUrlName = "navigateUrl";
        internal const string NavigateTargetName = "navigateTarget";
        internal const string ValueName = "value";
    }
}
