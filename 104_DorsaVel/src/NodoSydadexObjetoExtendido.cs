using System;
using System.Linq;
using ValmeZo;
using Sydadex.Sql;
using DorsaVel.Reports;

namespace DorsaVel
{
    /// <summary>
    /// A business item of the catalog tree of a query editor: double click (or its command) hands
    /// it to the receiver (the query); its documentation opens from its menu. Folders are dragged
    /// only when allowed.
    /// </summary>
    public class NodoSydadexObjetoExtendido : NodoSydadexObjeto
    {
        protected readonly IBusinessItemReceiver Receptor;
        protected readonly Comando PassToQueryCommand;
        protected readonly Comando OpenDocumentationCommand;
        protected readonly Comando OpenCatalogDocumentationCommand;

        public NodoSydadexObjetoExtendido(ICommonBusinessItem objeto, IBusinessItemReceiver receptor, bool allowDragFolders) : base(objeto)
        {
            Receptor = receptor;
            Dropable = allowDragFolders || !objeto.EsCarpeta();
            PassToQueryCommand = new Comando(Common.Language.Literals.PassToQuery, _ => Receptor?.RecibirObjeto(Objeto), _ => Receptor != null);
            var catalogo = objeto.Catalog as ICommonCatalog;
            OpenCatalogDocumentationCommand = new Comando(Common.Language.Literals.Documentation, _ => catalogo.DocumentationUrl.Start(), _ => catalogo?.DocumentationUrl != null);
            OpenDocumentationCommand = new Comando(Common.Language.Literals.Documentation, _ => new Uri(catalogo.DocumentationUrl, "#" + Uri.EscapeDataString(Objeto.Name)).Start(), _ => catalogo?.DocumentationUrl != null);
            ConstructorNodos = o => new NodoSydadexObjetoExtendido((ICommonBusinessItem)o, receptor, allowDragFolders);
            if (!objeto.EsCarpeta())
            {
                ComandoDobleClick = PassToQueryCommand;
                Comandos = new[] { PassToQueryCommand, OpenDocumentationCommand };
            }
            else
                Comandos = new[] { OpenCatalogDocumentationCommand };
        }
    }
}
