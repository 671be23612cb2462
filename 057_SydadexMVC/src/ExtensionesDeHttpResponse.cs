/*
 * Copies HTTP responses between ASP.NET Core's HttpResponse and HttpResponseMessage in both
 * directions, carrying the status, content type, Location or the X-SydadexWebException marker, and
 * the body. The writes block on their tasks with Wait and SyncResult, so callers run
 * synchronously.
 */
using System.IO;
using System.Linq;

using ValmeZo;
using Sydadex.Sql;

using Microsoft.AspNetCore.Http;
using System.Net;
using System.Net.Http;

namespace Sydadex.MVC
{
    public static class ExtensionesDeHttpResponse
    {

        public static void WriteMessage(this HttpResponse response, HttpResponseMessage msg)
        {
            response.StatusCode = (int)msg.StatusCode;
            response.ContentType = msg.ContentType();
            var content = msg.Content;

            // Location takes precedence: when a message has both, the exception marker is not
            // copied.
            if (msg.Headers.Location != null)
            {
                response.Headers.SetLocation(msg.Headers.Location);
            }
            else if (msg.Headers.Contains("X-SydadexWebException"))
            {
                response.Headers.SetSydadexWebException();
            }

            response.Headers.SetContentDisposition(msg.Content.Headers?.ContentDisposition);

            // String content is written as text, and any other content as raw bytes.
            if (content is StringContent)
            {
                response.WriteAsync(msg.Content.ReadAsStringAsync().SyncResult()).Wait();
            }
            else if (msg.Content != null)
            {
                var buffer = msg.Content.ReadAsByteArrayAsync().SyncResult();
                response.Body.WriteAsync(buffer, 0, buffer.Length).Wait();
            }
        }

        public static void WriteMessage(this HttpResponse response, HttpStatusCode statusCode)
        {
            // Builds a message from the status code alone, passing null as the argument, and then
            // writes it the same way.
            response.WriteMessage(statusCode.ToHttpResponseMessage(null));
        }

        public static HttpResponseMessage ToHttpResponseMessage(this HttpResponse response)
        {
            // Reads the whole response body into memory and wraps it in a new stream for the
            // message content.
            var buffer = response.Body.ToByteArray();

            var result = new HttpResponseMessage();

            result.StatusCode = (HttpStatusCode)response.StatusCode;
            result.Content = new StreamContent(new MemoryStream(buffer));
            result.Content.Headers.ContentType = ContentTypeString.GetMediaType(response.ContentType);
            result.Headers.Location = response.Headers.Location();
            if (response.Headers.ContainsKey("X-SydadexWebException"))
            {
                result.Headers.Add("X-SydadexWebException", response.Headers["X-SydadexWebException"].Single().ToString());
            }

            return result;
        }

        public static HttpResponseMessage AddCors(this HttpResponseMessage message)
        {
            const string AccessControlAllowOrigin = "Access-Control-Allow-Origin";

            // Headers.Add appends to an existing header, so the old value is removed first to
            // leave exactly one wildcard origin.
            if (message.Headers.Contains(AccessControlAllowOrigin))
            {
                message.Headers.Remove(AccessControlAllowOrigin);
            }

            message.Headers.Add(AccessControlAllowOrigin, "*");

            return message;
        }
    }
}
