using System.Net.Http.Headers;

namespace Sydadex.MVC
{
    public static class ContentTypeString
    {
        /// <summary>
        /// The media type of a Content-Type text ("text/html; charset=utf-8"); null for none.
        /// </summary>
        public static MediaTypeHeaderValue GetMediaType(string contentType) =>
            string.IsNullOrEmpty(contentType) ? null : MediaTypeHeaderValue.Parse(contentType);
    }
}
