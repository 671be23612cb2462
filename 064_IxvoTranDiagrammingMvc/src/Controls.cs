// The namespace that PaletteExtensions, PaletteTagHelper and OverviewExtensions import: none of
// their types stands in it (they name the controls of IxvoTran.Diagramming.Mvc), so it is
// declared here, empty, for their using directives.
namespace IxvoTran.Diagramming.Mvc.Controls
{
}
