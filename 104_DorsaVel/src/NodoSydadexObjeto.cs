using System.Linq;
using System.Windows;
using System.Windows.Input;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel
{
    /// <summary>
    /// A business item of a catalog's tree: a folder shows its items; dragging an item drags the
    /// business item (and its name as text).
    /// </summary>
    public class NodoSydadexObjeto : Nodo
    {
        public ICommonBusinessItem Objeto { get; }

        public NodoSydadexObjeto(ICommonBusinessItem objeto)
        {
            Objeto = objeto;
            Texto = objeto.Name;
            TextoDrop = objeto.Name.EncorchetaSiToca();
            Icono = objeto.Icono();
            ConstructorNodos = o => new NodoSydadexObjeto((ICommonBusinessItem)o);
            if (objeto.EsCarpeta())
                ObtenedorHijos = o => Objeto.Items.EmptyIfNull().Cast<object>();
        }

        protected override void NodoPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (ReferenceEquals(e.Source, this) && (bool)CanDoDragDrop(e))
                DragDropHelper.DoDragDrop(DataFormats.Text, TextoDrop, typeof(ICommonBusinessItem), Objeto);
        }
    }
}
