using System;

namespace DorsaVel
{
    /// <summary>
    /// A child node that stands for a failure: loading the children failed, or a child was not a
    /// node. Its tool tip holds the whole error.
    /// </summary>
    public class NodoError : Nodo
    {
        public NodoError(string mensaje)
        {
            Texto = mensaje;
            ToolTip = mensaje;
            Icono = Recursos.BitmapImage("/Resources/img/16x16/error.png");
            Foreground = System.Windows.Media.Brushes.Red;
            Dropable = false;
        }

        public NodoError(Exception ex) : this(ex.Message) => ToolTip = ex.ToString();
    }
}
