using System;
using Android.Content;
using Xamarin.Forms;
using Xunit;

namespace IxvoTran.Scheduling.Android.Tests
{
	public class CalendarRendererTests
	{
		[Fact]
		public void RendererIsGivenACalendarThatStopsAtTheHiddenTable()
		{
			Device.PlatformServices = new Xamarin.Forms.StandIn.PlatformServices();
			Platform.Init();
			var renderer = new CalendarRenderer(new Context());

			// The Calendar it is to show stops in its constructor at the hidden string table, whose
			// resource is absent.
			TypeInitializationException e = Assert.Throws<TypeInitializationException>(() => renderer.SetElement(new Calendar()));
			Assert.Contains("StringResources.GetString", e.StackTrace);
			Assert.Contains("Calendar..ctor", e.StackTrace);
			Assert.Null(renderer.Element);
		}
	}
}
