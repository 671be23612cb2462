/*
 * Defines four direction values: two horizontal orders and two vertical ones.
 */
namespace IxvoTran.Graphs
{
  internal enum Dir
  {
    LeftToRight,
    TopToBottom,
    RightToLeft,
    BottomToTop
  }
}
