namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The trial notice a DiagramPresenter shows while the diagram is not licensed: the same
	/// notice the diagram's translate layer shows (TrialText), drawn in the presenter's corner.
	/// Written from its caller (DiagramPresenter.MeasureOverride).
	/// </summary>
	class LicenseWatermark : TrialText
	{
	}
}
