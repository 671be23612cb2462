/*
 * An empty component: its render tree method adds nothing, so it renders no output.
 */
namespace IxvoTran.Charting.Blazor 
{
    public class _Imports : Microsoft.AspNetCore.Components.ComponentBase 
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) { }
    }
}
