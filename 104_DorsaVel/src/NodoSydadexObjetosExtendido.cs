using System.Linq;
using ValmeZo;
using Sydadex.Sql;
using DorsaVel.Reports;

namespace DorsaVel
{
    /// <summary>
    /// The catalog tree of a query editor (its items hand themselves to the receiver).
    /// </summary>
    public class NodoSydadexObjetosExtendido : NodoSydadexObjetos
    {
        protected readonly IBusinessItemReceiver Receptor;

        public NodoSydadexObjetosExtendido(ICommonCatalog catalogo, IBusinessItemReceiver receptor, bool allowDragFolders) : base(catalogo)
        {
            Receptor = receptor;
            ConstructorNodos = o => new NodoSydadexObjetoExtendido((ICommonBusinessItem)o, receptor, allowDragFolders);
        }
    }
}
