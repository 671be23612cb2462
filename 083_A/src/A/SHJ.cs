/*
 * Declares a sealed partial class, derived from LHJ, holding static instances of itself and many
 * Style fields; its static constructor runs six setup calls in order.
 */
namespace A {
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Resources;
internal sealed partial class SHJ : LHJ {
private static SHJ V;
private static SHJ W;
private static SHJ GJ,JJ,BJ,ZJ;
private System.Windows.Style RJ,PJ,OJ,UJ,KJ,AJ,IJ,LJ,SJ,HJ,MJ,FJ,CJ,DJ,NJ,VJ,EJ,TJ,QJ,YJ,XJ,WJ;
private System.Windows.Style GB,JB,BB,ZB,RB,PB,OB,UB,KB,IB,LB,SB,HB,MB,FB,CB,DB,NB,VB,EB,TB,QB,YB,XB,WB;
private System.Windows.Style GZ,JZ,BZ,ZZ,RZ,PZ,OZ,UZ,KZ,AZ,IZ,LZ;
#region Constructors
/// <summary>
/// Being private, this constructor lets only code inside the class create instances.
/// </summary>
private SHJ() {}
#endregion
/// <summary>
/// Runs once before the class is first used, calling the six methods in this listed order.
/// </summary>
static SHJ(){
SZ();
HZ();
MZ();
FZ();
CZ();
NZ();
}
}
}
