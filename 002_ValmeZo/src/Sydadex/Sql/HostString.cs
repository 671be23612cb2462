namespace Sydadex.Sql
{
    /// <summary>
    /// The host (and port) a site answers on ("reports.example.com:8080"); "*" or empty: any
    /// host. Kept in definitions as its text.
    /// </summary>
    [SDL("HOST", SerializationModes.SimpleValue)]
    public struct HostString
    {
        public string Value { get; }

        public HostString(string value) => Value = value;

        /// <summary>
        /// The host without its port.
        /// </summary>
        public string Host => Value == null || Value == "*" ? null : Value.Split(':')[0];

        public int? Port => Value != null && Value.Contains(":") && int.TryParse(Value.Substring(Value.LastIndexOf(':') + 1), out var p) ? p : (int?)null;

        public static explicit operator HostString(string value) => new HostString(value);

        public static explicit operator string(HostString host) => host.Value;

        public override string ToString() => Value;
    }
}
