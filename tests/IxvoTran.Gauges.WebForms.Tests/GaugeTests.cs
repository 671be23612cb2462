using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Web.UI;
using Xunit;

namespace IxvoTran.Gauges.WebForms.Tests
{
	public class GaugePageTests : IClassFixture<WebFormsHost>
	{
		readonly WebFormsHost host;

		public GaugePageTests(WebFormsHost host)
		{
			this.host = host;
		}

		[Fact]
		public void PageStopsAtTheGaugeCoresHiddenStringTable()
		{
			// Gauge.aspx holds an oval and a linear gauge. The linear gauge control makes the core's
			// LinearGauge, whose default template reads the hidden StringTable (no resource, see
			// README): the page stops there.
			WebException e = Assert.Throws<WebException>(() => host.Get("Gauge.aspx"));
			Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)e.Response).StatusCode);
			string body = new StreamReader(e.Response.GetResponseStream()).ReadToEnd();
			Assert.Contains("[System.TypeInitializationException]", body);
			Assert.Contains("at IxvoTran.Gauges.WebForms.LinearGauge..ctor ()", body);
			Assert.Contains("at StringTable+ResourceTable..ctor ()", body);
		}
	}

	public class OvalGaugeTests
	{
		static string Render(Control control)
		{
			StringWriter writer = new StringWriter();
			control.RenderControl(new HtmlTextWriter(writer));
			return writer.ToString();
		}

		[Fact]
		public void RendersItsOptionsUnlicensedUntilAScaleReadsTheHiddenTable()
		{
			OvalGauge gauge = new OvalGauge { ID = "oval", GaugeStyle = OvalGaugeStyle.QuadraticNE };
			string html = Render(gauge);
			string args = Regex.Match(html, "<div data-args=\"([^\"]*)\" style=\"width:200px;height:200px;\">").Groups[1].Value;
			Dictionary<string, object> options = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(WebUtility.HtmlDecode(args));
			Assert.Equal((int)OvalGaugeStyle.QuadraticNE, options["GaugeStyle"]);
			// Unlicensed: the trial text for the client script.
			Assert.NotNull(options["LicenseInfo"]);
			Assert.Contains("<span id=\"oval_message\"", html);

			// A scale asks the gauge for its inherited widths through the hidden table.
			gauge.Scales.Add(new OvalScale());
			TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => Render(gauge));
			Assert.IsType<TypeInitializationException>(e.InnerException);
			Assert.Contains("BaseScaleConverter.Serialize", e.InnerException.StackTrace);
		}

		[Fact]
		public void PostedPointerChangesRaiseValueChanged()
		{
			OvalGauge gauge = new OvalGauge { ID = "oval" };
			List<PointerValueChangedEventArgs> changes = new List<PointerValueChangedEventArgs>();
			gauge.ValueChanged += (sender, e) => changes.Add(e);

			// What the client script posts in the gauge's hidden field: its scales with their
			// pointers and the pointer moves the user made. The list of moves is keyed by a hidden
			// string, which the table's stand-in hands back as its number.
			NameValueCollection form = new NameValueCollection
			{
				{ "oval_postdata", "{\"Scales\":[{\"pointers\":[{\"Value\":55}],\"1991\":[{\"Index\":0,\"OldValue\":30,\"NewValue\":55}]}]}" }
			};
			IPostBackDataHandler handler = gauge;
			Assert.True(handler.LoadPostData("oval", form));
			handler.RaisePostDataChangedEvent();

			PointerValueChangedEventArgs change = Assert.Single(changes);
			Assert.Same(gauge.Scales[0].Pointers[0], change.Pointer);
			Assert.Equal(30f, change.OldValue);
			Assert.Equal(55f, change.NewValue);
			Assert.Equal(55f, change.Pointer.Value);

			// Without a post from the client script the field is empty and nothing changes.
			OvalGauge quiet = new OvalGauge { ID = "oval" };
			Assert.False(((IPostBackDataHandler)quiet).LoadPostData("oval", new NameValueCollection { { "oval_postdata", "" } }));
		}

		[Fact]
		public void PreRenderReachesItsSubscribers()
		{
			OvalGauge gauge = new OvalGauge { ID = "oval" };
			new Page().Controls.Add(gauge);
			bool raised = false;
			gauge.PreRender += (sender, e) => raised = true;
			typeof(Control).GetMethod("OnPreRender", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gauge, new object[] { EventArgs.Empty });
			Assert.True(raised);
		}

		[Fact]
		public void PostedScalesReplaceTheScalesFromMarkup()
		{
			OvalGauge gauge = new OvalGauge { ID = "oval" };
			gauge.Scales.Add(new OvalScale());
			NameValueCollection form = new NameValueCollection { { "oval_postdata", "{\"Scales\":[{}]}" } };
			((IPostBackDataHandler)gauge).LoadPostData("oval", form);
			Assert.Single(gauge.Scales);
		}
	}

	public class CustomIntervalConverterTests
	{
		[Fact]
		public void ForegroundIsWrittenAsTheColourStringItIsReadFrom()
		{
			JavaScriptSerializer serializer = new JavaScriptSerializer();
			serializer.RegisterConverters(new[] { new GaugeSerialization.CustomIntervalConverter() });
			string json = serializer.Serialize(new CustomInterval { MinValue = 0, MaxValue = 40, Foreground = Color.Red });
			Dictionary<string, object> values = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
			Assert.Equal(GaugeSerialization.ColorStrings.FormatColor(Color.Red), values["Foreground"]);
		}
	}
}
