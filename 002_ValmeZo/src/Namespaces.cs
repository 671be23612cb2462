// The namespaces that ValmeZo's (and BellaLin's) files name in using directives (and, for Tables, in a using alias)
// but none of whose members a built file uses. They stand in no part; each gets one empty internal
// class here so that those directives compile.
namespace ValmeZo.Ext { internal static class NamespaceAnchor { } }
namespace ValmeZo.Tools { internal static class NamespaceAnchor { } }
namespace ValmeZo.Resources { internal static class NamespaceAnchor { } }
namespace ValmeZo.SydadexWeb { internal static class NamespaceAnchor { } }
namespace ValmeZo.SydadexWeb.Html.ContainerBased.Cards { internal static class NamespaceAnchor { } }
namespace ValmeZo.SydadexWeb.Html.ContainerBased.Tables { internal class Table { } }
namespace ValmeZo.SydadexWeb.Html.PanelsBased.Panels { internal static class NamespaceAnchor { } }
namespace ValmeZo.SydadexForms.SystemForms.Dimensions { internal static class NamespaceAnchor { } }
namespace ValmeZo.SydadexForms.DesignForms.MetadataEditing { internal static class NamespaceAnchor { } }
namespace ValmeZo.SydadexApi.Language { internal static class NamespaceAnchor { } }
namespace Sydadex.Scanner { internal static class NamespaceAnchor { } }
namespace Sydadex.API.Norteren { internal static class NamespaceAnchor { } }
namespace Sydadex.Sql.Collections { internal static class NamespaceAnchor { } }
namespace ValmeZo.Attributes { internal static class NamespaceAnchor { } }
namespace ValmeZo.Formularios { internal static class NamespaceAnchor { } }
namespace ValmeZo.Messaging { internal static class NamespaceAnchor { } }
namespace Sydadex.Sql.Exceptions { internal static class NamespaceAnchor { } }
namespace Sydadex.Data { internal static class NamespaceAnchor { } }
