namespace DorsaVel.Paneles
{
/// <summary>
/// Vistas de información de entorno del documento
/// </summary>
public enum PanelEnvironmentInformationViews
{
  /// <summary>
  /// Information relative to the runtime environment
  /// </summary>
  Runtime,

  /// <summary>
  /// Information relative to the user
  /// </summary>
  User,

  /// <summary>
  /// Information relative to the server
  /// </summary>
  Server,

  /// <summary>
  /// Information relative to the document
  /// </summary>
  Document,

  /// <summary>
  /// Installation information
  /// </summary>
  Installation
}
}
