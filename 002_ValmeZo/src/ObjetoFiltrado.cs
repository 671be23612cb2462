using System.Collections.Generic;

namespace ValmeZo
{
    /// <summary>
    /// A business item with some of its values (dragged from a list of values).
    /// </summary>
    public class ObjetoFiltrado
    {
        public ICommonBusinessItem Objeto { get; }
        public IEnumerable<object> Valores { get; }

        public ObjetoFiltrado(ICommonBusinessItem objeto, IEnumerable<object> valores)
        {
            Objeto = objeto;
            Valores = valores;
        }
    }
}
