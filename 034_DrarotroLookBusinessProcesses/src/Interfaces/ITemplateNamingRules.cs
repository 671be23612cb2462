/*
 * Declares a method that returns a validated name, given an owner window, a title and two flags.
 */
using System.Windows;

namespace Drarotro.Look.BusinessProcesses.Interfaces
{
    public interface ITemplateNamingRules
    {
        string GetValidatedName(string aName, Window owner, string Title, bool forceNewName, bool ShowNamePrompt);
    }
}
