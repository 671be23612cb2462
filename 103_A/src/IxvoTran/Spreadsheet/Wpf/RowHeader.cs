using System.Windows; 
using System.Windows.Controls; 
 
namespace IxvoTran.Spreadsheet.Wpf 
{ 
	/// <summary> 
	/// Represents a row header in a SpreadsheetControl. 
	/// </summary> 
	public class RowHeader : Header 
	{ 
		/// <summary>
		/// Points the default style key at RowHeader so the theme's RowHeader style applies instead
		/// of the Header style.
		/// </summary>
		static RowHeader() 
		{ 
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata( 
				typeof(RowHeader), 
				new FrameworkPropertyMetadata(typeof(RowHeader))); 
		} 
 
		/// <summary> 
		/// Initializes a new instance of the <see cref="RowHeader"/> class. 
		/// </summary> 
		public RowHeader() 
		{ 
		} 
	} 
} 
