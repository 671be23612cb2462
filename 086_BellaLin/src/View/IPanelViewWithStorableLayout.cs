using ValmeZo;

namespace BellaLin.View;

/// <summary>
/// Indica que la vista del panel es una vista donde el layout puede persistir.
/// </summary>
public interface IPanelViewWithStorableLayout
{
	/// <summary>
	/// Guarda el layout de la controladora.
	/// </summary>
	/// <param name="panel">El panel que se guardará</param>
	void SaveLayout(DataPanel panel);

	/// <summary>
	/// Restaura el layout que se cargó en la controladora.
	/// </summary>
	/// <param name="panel">El panel al que se cargará el layout guardado</param>
	void RestoreLayout(DataPanel panel);
}
