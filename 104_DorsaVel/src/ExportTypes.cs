namespace DorsaVel
{
/// <summary>
/// The kinds of file a view exports to (Exportacion.Exportar); each is the file extension of its name.
/// </summary>
public enum ExportTypes
{
  PDF,
  RTF,
  CSV,
  HTML,
  XLSX,
  PNG,
  XPS
}
}
