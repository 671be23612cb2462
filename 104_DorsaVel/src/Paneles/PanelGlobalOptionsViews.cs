using System;

namespace DorsaVel.Paneles
{
/// <summary>
/// Vistas que puede mostrar la aplicación
/// </summary>
public enum PanelGlobalOptionsViews
{
  /// <summary>
  /// Explicit values fix each options page; keep them stable when adding pages.
  /// </summary>
  Language = 0,
  RegisteredServers = 1,
  Connections = 2,
  Updates = 3,
  Environment = 4,
  Cubes = 5
}
}
