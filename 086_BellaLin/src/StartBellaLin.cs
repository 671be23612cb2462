/*
 * Entry point that starts the application as a single instance.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;

namespace BellaLin;

[StandardModule]
internal sealed class StartBellaLin
{
	[STAThread]
	public static void Main(string[] @params)
	{
		DorsaVel.Start.SingleInstance<Application>(@params);
	}
}
