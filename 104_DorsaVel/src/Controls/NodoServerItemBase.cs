using System.Linq;
using ValmeZo;

namespace DorsaVel.Controls
{
    /// <summary>
    /// A node of a server's catalogs or reports (ServerItem): a folder shows its items as
    /// children; a file is a leaf.
    /// </summary>
    public class NodoServerItemBase : Nodo
    {
        public ServerFileDefinition ServerItem { get; }

        public NodoServerItemBase(ServerFileDefinition serverItem)
        {
            ServerItem = serverItem;
            Texto = serverItem.NameWithoutOrderString;
            TextoDrop = serverItem.Localizator();
            Icono = Recursos.BitmapImage(serverItem.IsFolder ? "/Resources/img/16x16/folder.png" : serverItem is CatalogDefinition ? "/Resources/img/16x16/book_blue.png" : "/Resources/img/16x16/document.png");
            if (serverItem.IsFolder)
            {
                ConstructorNodos = o => new NodoServerItemBase((ServerFileDefinition)o);
                ObtenedorHijos = o => ServerItem.Items.Cast<object>();
            }
        }
    }
}
