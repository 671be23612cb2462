using System.IO;
using ValmeZo;
using Sydadex.Sql;

namespace Sydadex.MVC
{
    /// <summary>
    /// A request to an API endpoint as the controllers' methods receive it: its path, host,
    /// headers, query, body, the values its route takes from the path, and the user.
    /// </summary>
    public class ApiRequest
    {
        public string Path { get; }
        public string Host { get; set; }
        public Stream Body { get; set; }
        public StringDictionary<string> Headers { get; set; }
        public StringDictionary<string> QueryString { get; set; }
        public StringDictionary<string> PathDictionary { get; set; }
        public AuthenticatedUser User { get; set; }

        public ApiRequest(string path) => Path = path;

        /// <summary>
        /// The JSON body as an object of the given type; null for an empty body.
        /// </summary>
        public object ConvertBodyTo(System.Type type)
        {
            var text = Body?.ReadString();
            return text.IsNullOrEmpty() ? null : Newtonsoft.Json.JsonConvert.DeserializeObject(text, type);
        }
    }
}
