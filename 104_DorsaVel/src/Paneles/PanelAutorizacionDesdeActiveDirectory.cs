/*
 * Fills the authorization's user name from a PanelActiveDirectory picker and tells the Clon data
 * context that properties may have changed, so the view refreshes.
 */
namespace DorsaVel.Paneles
{
    public class PanelAutorizacionDesdeActiveDirectory : PanelAutorizacion
    {
        public PanelAutorizacionDesdeActiveDirectory(Sql.IAuthorization auth) : base(auth)
        {
        }

        protected override void SeleccionarUsuario()
        {
            PanelActiveDirectory p = new PanelActiveDirectory(null);
            if (VentanaBase.MostrarVentana(p))
            {
                UserName = p.Name;
                ((Clon)DataContext).NotifySomePropertiesMightHaveChanged();
            }
        }
    }
}
