namespace A{internal delegate void DiagramItemHandler(IxvoTran.Diagramming.Wpf.
DiagramItem item);}
