/*
 * Lets the user pick another catalog for a dashboard. A selection panel opens on the current
 * definition and GUID, and both fields change only if MostrarVentana returns true.
 */
using ValmeZo;
using DorsaVel;
using DorsaVel.Paneles;
using DorsaVel.Reports;

namespace BellaLin
{
    public static class ExtensionesDeReport
    {
        public static void ChangeCatalog(Dashboard dashboard)
        {
            PanelSeleccionCatalogo panel = new PanelSeleccionCatalogo(dashboard.CatalogDefinition, dashboard.CatalogGuid);
            if (VentanaBase.MostrarVentana(panel))
            {
                dashboard.CatalogDefinition = panel.CatalogDefinitionSeleccionado;
                dashboard.Catalogo = panel.Catalog;
            }
        }
    }
}
