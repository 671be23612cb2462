using IxvoTran.Diagramming;

// Written from their caller DelegateItemVisitor, which calls an ItemAction2 with the visited item
// and an ItemInteractionAction with the visited item and the interaction state it was given.

/// <summary>
/// An action applied to each item a <see cref="DelegateItemVisitor"/> visits.
/// </summary>
internal delegate void ItemAction2(DiagramItem item);

/// <summary>
/// An action applied to each item a <see cref="DelegateItemVisitor"/> visits, with the state of
/// the interaction that started the visit.
/// </summary>
internal delegate void ItemInteractionAction(DiagramItem item, InteractionState state);
