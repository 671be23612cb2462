/*
 * Horizontal anchor values; DrawText shifts spans left by half or full width.
 */
namespace IxvoTran.Svg
{
	enum TextAnchor
	{
		START,
		MIDDLE,
		END
	}

}
