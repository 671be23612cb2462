/*
 * Contract for panel content with an Actualizar method and a read-only UpdateOnActivateView flag.
 */
namespace DorsaVel.Reports {
    public interface IPanelContentView {
        void Actualizar();
        bool UpdateOnActivateView { get; }
    }
}
