// The namespaces that DorsaVel's files name in using directives but none of whose members a
// built file uses. They stand in no part; each gets one empty internal class here so that those
// directives compile.
namespace DorsaVel.Controles { internal static class NamespaceAnchor { } }
namespace DorsaVel.Controls.Contracts { internal static class NamespaceAnchor { } }
namespace DorsaVel.Ctl { internal static class NamespaceAnchor { } }
namespace DorsaVel.Comandos { internal static class NamespaceAnchor { } }
namespace DorsaVel.VisorHistogramaYControlSensor { internal static class NamespaceAnchor { } }
namespace ufSQL { internal static class NamespaceAnchor { } }
namespace Data { internal static class NamespaceAnchor { } }
