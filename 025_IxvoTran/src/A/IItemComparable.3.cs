namespace A{internal interface IItemComparable:System.IComparable{int CompareWith(
IxvoTran.Diagramming.Wpf.DiagramNode node);int CompareWith(IxvoTran.
Diagramming.Wpf.DiagramLink link);int CompareWith(IxvoTran.Diagramming.Wpf.
AdornerVisual adorner);int CompareWith(IxvoTran.Diagramming.Wpf.Selection
 selection);}}
