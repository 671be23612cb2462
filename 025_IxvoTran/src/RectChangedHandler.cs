#region Using Directives

using System.Windows;

#endregion

/// <summary>
/// Takes the text, its bounds, and the hint (drawing context, attributes, brush) to draw it with.
/// </summary>
internal delegate void RectChangedHandler(string text, Rect bounds, IxvoTran.Text.DrawTextHint hint);
