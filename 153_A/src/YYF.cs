using System; using IxvoTran.Reporting.Wpf; using System.
Linq; using System.Windows; using System.IO; using System.IO.Packaging; using System.Text;
using System.Collections.Generic; using System.Windows.Media; using System.Windows.Shapes
; using System.Windows.Controls; using System.Windows.Automation.Peers; using System.Windows.
Xps.Packaging; namespace A { internal delegate bool FBF <TParam> (PBF node, TParam param); } namespace A { internal 
interface YYF { bool K (string name); object I (string name); } }
