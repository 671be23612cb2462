/*
 * Builds 30 table nodes with a tooltip on each table and each of its cells, then lays them out
 * with a layered layout and resizes the diagram to fit them.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf.Layout;
using IxvoTran.Diagramming.Wpf;

namespace TooltipTest
{
	public partial class Window1 : Window
	{
		public Window1 ()
		{
			this.InitializeComponent();

			for (int k = 0; k < 30; k++)
			{
				// Every node starts at the origin; the Arrange call below gives them their
				// positions.
				TableNode node = diagram.Factory.CreateTableNode(0, 0, 100, 200);
				node.ToolTip = "table tooltip";	
				for (int j = 0; j < node.RowCount; j++)
				{
					for (int i = 0; i < node.ColumnCount; i++)
					{
						// The indexer takes the column first and the row second.
						node[i, j].ToolTip = "cell tooltip " + i + ":" + j;
					}
				}
			}

			LayeredLayout layout = new LayeredLayout();
			layout.MultipleGraphsPlacement = MultipleGraphsPlacement.MinimalArea;
			layout.Margins = new Size(30, 30);

			layout.Arrange(diagram);

			diagram.ResizeToFitItems(5);
		}
	}
}
