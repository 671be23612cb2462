namespace BellaLin.View;

/// <summary>
/// Nombres de vistas que contiene el editor de Panel.
/// </summary>
public enum VistasPropiedadesPanel
{
	General,
	ChartSettings,
	DataInput
}
