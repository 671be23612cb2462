/*
 * Turns a gauge style into a DevExpress circular gauge model. The switch picks a model type for
 * each listed style. Styles it does not list fall back to DefaultStyleType. The chosen type is
 * then instantiated by reflection.
 */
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
	/// Fallback for unlisted styles; it must stay a CircularGaugeModel subclass with a public
	/// parameterless constructor, or creation below fails.
	/// </summary>
	public static readonly Type DefaultStyleType = typeof(CircularDefaultModel);

	private static Type GaugeModelTypeFromGaugeStyle(GaugeStyleTypes gaugeStyle)
	{
		switch (gaugeStyle)
		{
			case GaugeStyleTypes.CleanWhite:
				return typeof(CircularCleanWhiteModel);
			case GaugeStyleTypes.Cosmic:
				return typeof(CircularCosmicModel);
			case GaugeStyleTypes.Smart:
				return typeof(CircularSmartModel);
			case GaugeStyleTypes.RedClock:
				return typeof(CircularRedClockModel);
			case GaugeStyleTypes.Progressive:
				return typeof(CircularProgressiveModel);
			case GaugeStyleTypes.Eco:
				return typeof(CircularEcoModel);
			case GaugeStyleTypes.Future:
				return typeof(CircularFutureModel);
			case GaugeStyleTypes.Classic:
				return typeof(CircularClassicModel);
			case GaugeStyleTypes.IStyle:
				return typeof(CircularIStyleModel);
			case GaugeStyleTypes.YellowSubmarine:
				return typeof(CircularYellowSubmarineModel);
			case GaugeStyleTypes.MagicLight:
				return typeof(CircularMagicLightModel);
			case GaugeStyleTypes.FlatLight:
				return typeof(CircularFlatLightModel);
			case GaugeStyleTypes.FlatDark:
				return typeof(CircularFlatDarkModel);
			default:
				return DefaultStyleType;
		}
	}

	/// <summary>
	/// Builds a new model on each call with Activator.CreateInstance, then casts it to
	/// CircularGaugeModel.
	/// </summary>
	public static CircularGaugeModel CreateModelByStyleType(GaugeStyleTypes gaugeStyle)
	{
		return (CircularGaugeModel)Activator.CreateInstance(GaugeModelTypeFromGaugeStyle(gaugeStyle));
	}
}
