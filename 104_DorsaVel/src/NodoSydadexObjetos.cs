using System.Linq;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel
{
    /// <summary>
    /// The tree of a catalog's business items.
    /// </summary>
    public class NodoSydadexObjetos : Nodo
    {
        public ICommonCatalog Catalogo { get; }

        public NodoSydadexObjetos(ICommonCatalog catalogo)
        {
            Catalogo = catalogo;
            Texto = catalogo?.Name;
            Icono = Recursos.BitmapImage("/Resources/img/16x16/book_blue.png");
            ConstructorNodos = o => new NodoSydadexObjeto((ICommonBusinessItem)o);
            ObtenedorHijos = o => Catalogo?.Items.EmptyIfNull().Cast<object>();
            Comandos = new[] { ActualizarCommand, ExpandAllCommand, CollapseAllCommand };
        }
    }
}
