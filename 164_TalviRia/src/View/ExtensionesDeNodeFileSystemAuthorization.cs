/*
 * Adds to any INodeFileSystemAuthorization node a command that opens the folder-authorization
 * panel for the node's directory and binding configuration.
 */
using ValmeZo.Language;
using DorsaVel;
using DorsaVel.Paneles;

namespace TalviRia.View
{
    internal static class ExtensionesDeNodeFileSystemAuthorization
    {
        internal static Comando CreateManageAuthorizationsCommand(this INodeFileSystemAuthorization node, string text)
        {
            return new Comando(text, a => ManageAuthorizations(node));
        }

        internal static void ManageAuthorizations(this INodeFileSystemAuthorization node)
        {
            // The change event is raised only when the window call returns true, so a dialog that
            // returns false notifies no listener.
            if (VentanaBase.MostrarVentana(new PanelAutorizacionesCarpeta(node.DirectoryLocation, node.BindingConfiguration)))
            {
                node.RaiseAuthorizationsChanged();
            }
        }
    }
}
