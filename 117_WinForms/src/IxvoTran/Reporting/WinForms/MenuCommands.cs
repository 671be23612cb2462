/*
 * Defines the toolbox window's designer command ID within a command group whose GUID comes from a
 * string resource.
 */
using System;
using System.ComponentModel.Design;

namespace IxvoTran.Reporting.WinForms
{
    public static class MenuCommands
    {
        /// <summary>
        /// A malformed resource string makes the Guid constructor throw when the class first
        /// initializes.
        /// </summary>
        private static readonly Guid commandGroup = new Guid(StringResources.GetString(37755));

        public static readonly CommandID ToolboxWindow = new CommandID(commandGroup, 1);
    }
}
