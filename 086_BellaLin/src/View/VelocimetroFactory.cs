using System;
using ValmeZo;
using DevExpress.Xpf.Gauges;
using Microsoft.VisualBasic.CompilerServices;

namespace BellaLin.View;

/// <summary>
/// Un conjunto de métodos que facilitan la creación de velocímetros
/// </summary>
[StandardModule]
public sealed class VelocimetroFactory
{
	/// <summary>
	/// Used for any style value not listed in the switch.
	/// </summary>
	public static readonly Type DefaultStyleType = typeof(CircularDefaultModel);

	/// <summary>
	/// Each new GaugeStyleTypes member needs a case here, otherwise it quietly falls back to the
	/// default model.
	/// </summary>
	private static Type GaugeModelTypeFromGaugeStyle(GaugeStyleTypes gaugeStyle)
	{
		switch (gaugeStyle)
		{
			case GaugeStyleTypes.CircularCleanWhite:
				return typeof(CircularCleanWhiteModel);
			case GaugeStyleTypes.CircularCosmic:
				return typeof(CircularCosmicModel);
			case GaugeStyleTypes.CircularSmart:
				return typeof(CircularSmartModel);
			case GaugeStyleTypes.CircularRedClock:
				return typeof(CircularRedClockModel);
			case GaugeStyleTypes.CircularProgressive:
				return typeof(CircularProgressiveModel);
			case GaugeStyleTypes.CircularEco:
				return typeof(CircularEcoModel);
			case GaugeStyleTypes.CircularFuture:
				return typeof(CircularFutureModel);
			case GaugeStyleTypes.CircularClassic:
				return typeof(CircularClassicModel);
			case GaugeStyleTypes.CircularIStyle:
				return typeof(CircularIStyleModel);
			case GaugeStyleTypes.CircularYellowSubmarine:
				return typeof(CircularYellowSubmarineModel);
			case GaugeStyleTypes.CircularMagicLight:
				return typeof(CircularMagicLightModel);
			case GaugeStyleTypes.CircularFlatLight:
				return typeof(CircularFlatLightModel);
			case GaugeStyleTypes.CircularFlatDark:
				return typeof(CircularFlatDarkModel);
			default:
				return DefaultStyleType;
		}
	}

	public static CircularGaugeModel CreateModelByStyleType(GaugeStyleTypes gaugeStyle)
	{
		// Every mapped type must have a public parameterless constructor and derive from
		// CircularGaugeModel, or creation or the cast fails.
		return (CircularGaugeModel)Activator.CreateInstance(GaugeModelTypeFromGaugeStyle(gaugeStyle));
	}
}
