/*
 * Plain data holder of server facts for IServerInfo: address, startup time, user, machine and OS
 * details, version, log database state and site bindings. Every member is a property with no
 * logic.
 */
using System;
using System.Collections.Generic;
using ValmeZo;

namespace TalviRia
{
    public class ServerConfig : IServerInfo
    {
        public Uri BaseUri { get; set; }

        public string StartupTime { get; set; }

        public AuthenticatedUser User { get; set; }

        public string ComputerName { get; set; }

        public string Version { get; set; }

        public DateTime VersionDate { get; set; }

        public string SydadexSqlVersion { get; set; }

        public string DeviceGuid { get; set; }

        public string Arquitecture { get; set; }

        public string OSFullName { get; set; }

        public bool IsLogEnabled { get; set; }

        public string LogDataBase { get; set; }

        public string LogDatabaseStatus { get; set; }

        public Uri LogsUrl { get; set; }

        public IEnumerable<IBindingInfo> Bindings { get; set; }

        /// <summary>
        /// Get-only with no initializer, so this property and the three below always hold their
        /// defaults, false or null.
        /// </summary>
        public bool UseHttpsRedirection { get; }

        public string Forest { get; }

        public string ComputerDomain { get; }

        public string ActiveDirectoryRootPath { get; }
    }
}
