namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no WPF copy; the switches 025's code reads (ConnectionPoint, ItemPresenter, the
	// link shapes, image export, link crossings). Each is set to keep the path its callers
	// describe as the normal one.
	/// <summary>
	/// Internal switches between alternative implementations of some diagram features.
	/// </summary>
	internal static class DevFlags
	{
		/// <summary>Whether a link end follows a child clipped by its folded container to the
		/// container's border.</summary>
		internal static bool ContainerRealignLinksToClippedChildren = true;

		/// <summary>Whether an item presenter without a renderer binds opacity, effect and context
		/// menu to its item itself.</summary>
		internal static bool SetLightweightPresenterBindings = true;

		/// <summary>Whether rounded link corners skip segments too short for a full arc.</summary>
		internal static bool RoundedLinksAvoidUturns = true;

		/// <summary>Whether CreateImage renders through an off-screen window.</summary>
		internal static bool CreateImageUseWindow = false;

		/// <summary>Whether item renderers are rebuilt after an image export.</summary>
		internal static bool ResetRenderersAfterImageExport = true;

		/// <summary>Whether collinear points are dropped before link crossings are found.</summary>
		internal static bool LinkCrossingsFilterCollinearPoints = true;
	}
}
