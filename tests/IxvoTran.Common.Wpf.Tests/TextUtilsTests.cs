using IxvoTran.Common.Wpf;
using Xunit;

namespace IxvoTran.Common.Wpf.Tests
{
	/// <summary>
	/// Right-to-left detection, which the spreadsheet uses to lay out cell text.
	/// </summary>
	public class TextUtilsTests
	{
		[Fact]
		public void TextIsRightToLeftWhenAnyCharacterIsHebrewOrArabic()
		{
			Assert.True(TextUtils.AnyCharRightToLeft("total \u05E9\u05DC\u05D5\u05DD"));
			Assert.True(TextUtils.FirstLetterRightToLeft("12 \u0645\u0631\u062D\u0628\u0627 abc"));
			Assert.False(TextUtils.AnyCharRightToLeft("total 42"));
			Assert.False(TextUtils.FirstLetterRightToLeft("abc \u05E9"));
		}
	}
}
