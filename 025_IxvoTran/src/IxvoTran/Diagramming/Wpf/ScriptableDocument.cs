using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
}
