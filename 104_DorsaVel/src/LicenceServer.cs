namespace DorsaVel
{
    /// <summary>
    /// Stand-in for the maker's licence server, which can't be reached: it answers no licence
    /// key and no registration (every request is refused).
    /// </summary>
    public static class LicenceServer
    {
        /// <summary>
        /// The licence the server grants for the key; null: refused.
        /// </summary>
        public static Licence Activate(string licenceKey, string company, string name, string mail) => null;

        /// <summary>
        /// Whether the server registered the user; false: refused.
        /// </summary>
        public static bool Register(string company, string name, string mail) => false;
    }
}
