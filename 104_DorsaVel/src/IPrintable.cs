using System.IO;
using DevExpress.Xpf.Printing;

namespace DorsaVel
{
/// <summary>
/// Interface que permite que un control exporte sus contenidos a Excel
/// </summary>
public interface IPrintable
{
  /// <summary>
  /// Returns the printing link used to print or export this control's contents.
  /// </summary>
  LinkBase PrintableLink();
}

/// <summary>
/// interface to be used when is necessary to replace is-printable-for-type behavior
/// </summary>
public interface IPrintableWithCustomExport
{
  /// <summary>
  /// When true, CustomExport handles this export type instead of the default link export.
  /// </summary>
  bool IsCustomPrintableForType(ExportTypes exportType);
  void CustomExport(ExportTypes exportType, FileInfo file);
}
}
