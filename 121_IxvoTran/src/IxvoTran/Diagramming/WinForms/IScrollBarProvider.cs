using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Creates and drives the scroll bars of a diagram view, so that a view can work with
	/// scroll bars of another kind than the standard ones.
	/// </summary>
	/// <remarks>Written from its implementation, WinFormsScrollBarProvider (ScrollAnimation.cs).</remarks>
	public interface IScrollBarProvider
	{
		Control CreateHorizontalScrollBar();
		Control CreateVerticalScrollBar();
		void SetMinimum(Control scrollBar, float minimum);
		float GetMinimum(Control scrollBar);
		void SetMaximum(Control scrollBar, float maximum);
		float GetMaximum(Control scrollBar);
		void SetValue(Control scrollBar, float value);
		float GetValue(Control scrollBar);
		void SetLargeChange(Control scrollBar, float largeChange);
		float GetLargeChange(Control scrollBar);
		void AddScrollEventHandler(Control scrollBar, ScrollEventHandler handler);
	}
}
