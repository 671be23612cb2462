using System;
using System.Collections.Generic;

namespace ValmeZo
{
    /// <summary>
    /// What a running Sydadex server tells of itself (its "config" address answers it).
    /// </summary>
    public interface IServerInfo
    {
        Uri BaseUri { get; }
        string ComputerName { get; }
        string Version { get; }
        DateTime VersionDate { get; }
        IEnumerable<IBindingInfo> Bindings { get; }
    }
}
