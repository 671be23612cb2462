/*
 * Defines one delegate type for callbacks that take a diagram item and an interaction state.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.TextFormatting;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Internal, so usable only within this assembly; handlers must return void.
    /// </summary>
    internal delegate void ItemInteractionCallback(IxvoTran.Diagramming.Wpf.DiagramItem item, IxvoTran.Diagramming.Wpf.InteractionState ist);
}
