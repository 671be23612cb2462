using System.Windows;

#if SILVERLIGHT
namespace IxvoTran.Reporting.Silverlight
#else
namespace IxvoTran.Reporting.Wpf
#endif
{
	/// <summary>
	/// Interface describing a target for rendering report.
	/// </summary>
	public interface IRenderTarget
	{
		/// <summary>
		/// Adds a new page of the specified size.
		/// </summary>
		/// <param name="size">A size of the new page.</param>
		void AddPage(Size size);

		/// <summary>
		/// Renders an element to the current page.
		/// </summary>
		/// <param name="element">A UIElement that represents the report region rendered.</param>
		/// <param name="left">A position of the left border of the element on the current target.</param>
		/// <param name="top">A position of the top border of the element on the current target.</param>
		void Render(UIElement element, double left, double top);

		/// <summary>
		/// Changes the rendering origin.
		/// </summary>
		/// <param name="x">Horizontal offset of the origin.</param>
		/// <param name="y">Vertical offset of the origin.</param>
		void Translate(double x, double y);

		/// <summary>
		/// This method is called before report's elements are rendered.
		/// </summary>
		void BeginRender();

		/// <summary>
		/// This method is called after all report's elements are rendered.
		/// </summary>
		void EndRender();
	}


	/// <summary>
	/// Interface describing a target for rendering report with specific number of lazily instantiated pages.
	/// </summary>
	public interface IRenderTargetWithPages<T> : IRenderTarget where T : UIElement
	{
		/// <summary>
		/// Gets array with rendered pages.
		/// </summary>
		T[] Pages { get; }
	}
}
