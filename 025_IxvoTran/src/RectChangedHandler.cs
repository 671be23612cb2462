#region Using Directives

using System.Windows;

#endregion

/// <summary>
/// Takes the text, its bounds, and the TextProvider that produced them.
/// </summary>
internal delegate void RectChangedHandler(string text, Rect bounds, TextProvider provider);
