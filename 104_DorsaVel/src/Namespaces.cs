// The namespaces that DorsaVel's files name in using directives but none of whose members a
// built file uses. They stand in no part; each gets one empty internal class here so that those
// directives compile. The DorsaVel ones from Charts on are those that BellaLin's (086) files import.
namespace DorsaVel.Controles { internal static class NamespaceAnchor { } }
namespace DorsaVel.Controls.Contracts { internal static class NamespaceAnchor { } }
namespace DorsaVel.Ctl { internal static class NamespaceAnchor { } }
namespace DorsaVel.Comandos { internal static class NamespaceAnchor { } }
namespace DorsaVel.VisorHistogramaYControlSensor { internal static class NamespaceAnchor { } }
namespace ufSQL { internal static class NamespaceAnchor { } }
namespace Data { internal static class NamespaceAnchor { } }
namespace DorsaVel.Charts { internal static class NamespaceAnchor { } }
namespace DorsaVel.Grids { internal static class NamespaceAnchor { } }
namespace DorsaVel.Printing { internal static class NamespaceAnchor { } }
namespace DorsaVel.Data { internal static class NamespaceAnchor { } }
namespace DorsaVel.Docking { internal static class NamespaceAnchor { } }
namespace DorsaVel.Forms { internal static class NamespaceAnchor { } }
namespace DorsaVel.DataBinding { internal static class NamespaceAnchor { } }
namespace DorsaVel.DXCallback.ExportOption { internal static class NamespaceAnchor { } }
