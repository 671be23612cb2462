using System.Net;
using System.Net.Http;

namespace Sydadex.MVC
{
    public static class ExtensionesDeHttpResponseMessage
    {
        public static string ContentType(this HttpResponseMessage msg) => msg.Content?.Headers?.ContentType?.ToString();

        public static HttpResponseMessage ToHttpResponseMessage(this HttpStatusCode statusCode, HttpContent content) =>
            new HttpResponseMessage(statusCode) { Content = content };
    }
}
