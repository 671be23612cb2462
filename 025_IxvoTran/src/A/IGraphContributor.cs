namespace A{internal interface IGraphContributor{void Contribute(IGraphBuilder
 builder);}}
