using Microsoft.Maui.Graphics;

namespace IxvoTran.Common
{   
	/// <summary>
	/// A callback function, used during measuring
	/// and drawing a multi-line text. 
	/// </summary>
	/// <param name="aPoint">Point where the text begins</param>
	/// <param name="aTextual">Contains the drawing attributes</param>
	/// <param name="aText">Text of the line</param>
	/// <param name="aAscent">Ascent of the line</param>
	/// <param name="aDescent">Descent of the line</param>
	/// <param name="aLeading">Leading of the line</param>
	/// <param name="lineWidth">Width of the line</param>
	public delegate void LayoutLineEx(
		PointF aPoint, 
		ITextAttributes aTextual,  
		string aText,
		float aAscent, 
		float aDescent, 
		float aLeading,
		float lineWidth);
}
