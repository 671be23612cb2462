using System;
using Newtonsoft.Json;

namespace ValmeZo
{
    /// <summary>
    /// A session of an application: who used which product, when.
    /// </summary>
    public class SessionInfo
    {
        public string Product { get; set; }
        public string UserName { get; set; } = Environment.UserName;
        public DateTime StartDate { get; set; } = DateTime.Now;
        public DateTime? EndDate { get; set; }

        public string JsonSerialize() => JsonConvert.SerializeObject(this);
    }
}
