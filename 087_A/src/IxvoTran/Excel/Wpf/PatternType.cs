using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Excel.Wpf
{
	/// <summary>
	/// Fill pattern kinds. Each value is stored by its attribute token, such as "gray125", so
	/// members must keep the exact token spelling and case, not the enum name.
	/// </summary>
	public enum PatternType
	{
		[FieldNameAttribute("none")]
		None = 0,

		[FieldNameAttribute("darkDown")]
		DarkDown = 1,

		[FieldNameAttribute("darkGray")]
		DarkGray = 2,

		[FieldNameAttribute("darkGrid")]
		DarkGrid = 3,

		[FieldNameAttribute("darkHorizontal")]
		DarkHorizontal = 4,

		[FieldNameAttribute("darkTrellis")]
		DarkTrellis = 5,

		[FieldNameAttribute("darkUp")]
		DarkUp = 6,

		[FieldNameAttribute("darkVertical")]
		DarkVertical = 7,

		[FieldNameAttribute("gray0625")]
		Gray0625 = 8,

		[FieldNameAttribute("gray125")]
		Gray125 = 9,

		[FieldNameAttribute("lightDown")]
		LightDown = 10,

		[FieldNameAttribute("lightGray")]
		LightGray = 11,

		[FieldNameAttribute("lightGrid")]
		LightGrid = 12,

		[FieldNameAttribute("lightHorizontal")]
		LightHorizontal = 13,

		[FieldNameAttribute("lightTrellis")]
		LightTrellis = 14,

		[FieldNameAttribute("lightUp")]
		LightUp = 15,

		[FieldNameAttribute("lightVertical")]
		LightVertical = 16,

		[FieldNameAttribute("mediumGray")]
		MediumGray = 17,

		[FieldNameAttribute("solid")]
		Solid = 18
	}
}
