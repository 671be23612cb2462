namespace IxvoTran.Diagramming.Wpf
{
	public partial class Diagram
	{
		/// <summary>
		/// Gets the options of the diagram's printed and exported pages.
		/// </summary>
		public PrintOptions PrintOptions
		{
			get
			{
				if (printSettings == null)
					printSettings = new PrintOptions(this);
				return printSettings;
			}
		}

		private PrintOptions printSettings;
	}
}
