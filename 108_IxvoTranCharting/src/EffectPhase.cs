/*
 * Enumerates three effect phases with explicit values 0, 1 and 2.
 */
namespace IxvoTran.Charting
{
	internal enum EffectPhase
	{
		BeforeFill = 0,
		AfterFill = 1,
		AfterOutline = 2
	}
}
