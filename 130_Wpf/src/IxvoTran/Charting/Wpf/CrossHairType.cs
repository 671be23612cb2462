/*
 * Crosshair display modes; ShowValuesXY equals ShowValuesX | ShowValuesY (1 | 2 = 3).
 */
namespace IxvoTran.Charting.Wpf
{
	public enum CrossHairType
	{
		ShowCrosshair = 0x00000000,
		ShowValuesX = 0x00000001,
		ShowValuesY = 0x00000002,
		ShowValuesXY = 0x00000003
	}
}
