using System.ComponentModel;
using System.Globalization;
using System.Threading;
using IxvoTran.Gauges;
using Xunit;

namespace IxvoTran.Gauges.Tests
{
	public class LengthConverterTests
	{
		[Fact]
		public void FractionalLengthsRoundTripUnderACommaCulture()
		{
			// The designer writes a length as text and reads it back through the same converter.
			CultureInfo saved = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Length));
				foreach (Length length in new[] { new Length(0.5, LengthType.Absolute), new Length(12.5, LengthType.Relative) })
				{
					Length back = (Length)converter.ConvertFromString(converter.ConvertToString(length));
					Assert.Equal(length.Value, back.Value);
					Assert.Equal(length.Type, back.Type);
				}
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = saved;
			}
		}
	}
}
