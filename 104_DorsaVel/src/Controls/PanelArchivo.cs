/*
 * Base for file panels. It holds a cancellation source that CancelarYNuevoToken cancels and
 * replaces, and offers a CerrarArchivo event that subclasses raise. The constructor creates the
 * first source and sets the panel margin.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Controls
{
    public abstract class PanelArchivo : UserControl
    {
        public event EventHandler CerrarArchivo;

        /// <summary>
        /// Cancels work holding the earlier token, then issues a new source for the next job.
        /// </summary>
        public void CancelarYNuevoToken()
        {
            if (!CancelationToken.IsCancellationRequested) CancelationToken.Cancel();
            CancelationToken = new CancellationTokenSource();
        }

        protected CancellationTokenSource CancelationToken;

        public PanelArchivo()
        {
            CancelationToken = new CancellationTokenSource();
            Margin = new Thickness(60, 20, 60, 20);
        }

        /// <summary>
        /// Returns the token of the newly created source.
        /// </summary>
        protected static CancellationToken CancelarYNuevoToken(PanelArchivo panel)
        {
            panel.CancelarYNuevoToken();
            return panel.CancelationToken.Token;
        }

        protected static void RaiseCerrarArchivo(PanelArchivo panel)
        {
            panel.RaiseCerrarArchivo();
        }

        protected void RaiseCerrarArchivo()
        {
            CerrarArchivo?.Invoke(this, EventArgs.Empty);
        }
    }
}
