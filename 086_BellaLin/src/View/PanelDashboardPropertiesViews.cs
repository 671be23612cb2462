namespace BellaLin.View;

/// <summary>
/// Nombres de vistas que contiene el editor de Panel.
/// </summary>
public enum PanelDashboardPropertiesViews
{
	General,
	Catalog,
	Connection,
	Parameters,
	Reports,
	CustomActions
}
