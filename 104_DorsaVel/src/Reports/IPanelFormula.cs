/*
 * Single-method contract that takes a string through AgregarTexto.
 */
namespace DorsaVel.Reports {
    public interface IPanelFormula {
        void AgregarTexto(string texto);
    }
}
