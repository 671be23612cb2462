using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Gauges;

namespace WinFormsGauges
{
	/// <summary>
	/// A window with an oval gauge and a linear gauge, each with one scale from 0 to 100, a red
	/// range from 80 to 100 and a pointer. A timer moves the value back and forth; both pointers
	/// follow it. The linear gauge's pointer is interactive: drag it to set the value.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();

			IxvoTran.Gauges.WinForms.OvalGauge oval = new IxvoTran.Gauges.WinForms.OvalGauge
			{
				Location = new Point(10, 10),
				Size = new Size(260, 260)
			};
			OvalScale ovalScale = new OvalScale();
			ovalScale.Ranges.Add(new IxvoTran.Gauges.Range { MinValue = 80, MaxValue = 100, Fill = new IxvoTran.Drawing.SolidBrush(Color.Red) });
			Pointer ovalPointer = new Pointer();
			ovalScale.Pointers.Add(ovalPointer);
			oval.Scales.Add(ovalScale);

			IxvoTran.Gauges.WinForms.LinearGauge linear = new IxvoTran.Gauges.WinForms.LinearGauge
			{
				Location = new Point(280, 90),
				Size = new Size(300, 110)
			};
			LinearScale linearScale = new LinearScale();
			linearScale.Ranges.Add(new IxvoTran.Gauges.Range { MinValue = 80, MaxValue = 100, Fill = new IxvoTran.Drawing.SolidBrush(Color.Red) });
			Pointer linearPointer = new Pointer { IsInteractive = true };
			linearScale.Pointers.Add(linearPointer);
			linear.Scales.Add(linearScale);

			Form form = new Form { Text = "WinForms gauges", ClientSize = new Size(590, 280) };
			form.Controls.Add(oval);
			form.Controls.Add(linear);

			float value = 0;
			float delta = 2;
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (sender, e) =>
			{
				value += delta;
				if (value >= 100 || value <= 0)
					delta = -delta;
				ovalPointer.Value = value;
				linearPointer.Value = value;
				form.Text = "WinForms gauges: " + value;
			};
			// A drag on the linear gauge sets the value the timer goes on from.
			linearPointer.ValueChanged += (sender, e) => value = e.NewValue;
			timer.Start();

			Application.Run(form);
		}
	}
}
