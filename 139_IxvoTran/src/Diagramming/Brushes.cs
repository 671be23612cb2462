namespace IxvoTran.Diagramming
{
	using IxvoTran.Scripting;
	using System.Windows.Media;

	/// <summary>
	/// Provides commonly used <see cref="Brush"/> objects.
	/// </summary>
	/// <remarks>This class gives Silverlight users access to solid color brushes
	/// similar to those of the System.Drawing.Brushes class.
	/// </remarks>
	public static class Brushes
	{
		/// <summary>
		/// Gets a Black brush.
		/// </summary>
		public static readonly Brush Black = new SolidColorBrush(Colors.Black);

		/// <summary>
		/// Gets a Gray brush.
		/// </summary>
		public static readonly Brush Gray = new SolidColorBrush(Colors.Gray);

		/// <summary>
		/// Gets a White brush.
		/// </summary>
		public static readonly Brush White = new SolidColorBrush(Colors.White);

		/// <summary>
		/// Gets a brush that is used for filling diagram nodes.
		/// </summary>
		internal static readonly Brush DefaultFill = new SolidColorBrush(Color.FromArgb(255, 242, 240, 255));

		/// <summary>
		/// Gets a Red brush.
		/// </summary>
		public static readonly Brush Red = new SolidColorBrush(Colors.Red);

		/// <summary>
		/// Gets a Green brush.
		/// </summary>
		public static readonly Brush Green = new SolidColorBrush(Colors.Green);

		/// <summary>
		/// Gets a Cyan brush.
		/// </summary>
		public static readonly Brush Cyan = new SolidColorBrush(Colors.Cyan);

		/// <summary>
		/// Gets a Yellow brush.
		/// </summary>
		public static readonly Brush Yellow = new SolidColorBrush(Colors.Yellow);

		/// <summary>
		/// Gets a Blue brush.
		/// </summary>
		public static readonly Brush Blue = new SolidColorBrush(Colors.Blue);

		/// <summary>
		/// Gets a LightGray brush
		/// </summary>
		public static readonly Brush LightGray = new SolidColorBrush(Colors.LightGray);

		/// <summary>
		/// Gets a Transparent brush.
		/// </summary>
		public static readonly Brush Transparent = new SolidColorBrush(Colors.Transparent);
	}
}
