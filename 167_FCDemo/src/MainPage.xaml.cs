/*
 * Builds a list of demo steps and binds it to a combo box. Each step pairs an XML diagram file
 * with a description and may have a setup callback. Changing the selection runs SetStep, which
 * clears the step-controls panel and the diagram d, loads the step's file from "Files/", shows its
 * description, and then runs the step's callback. The Prev and Next buttons only move the
 * selection within its bounds, so they reach SetStep through the same selection-change path. The
 * setup callbacks either add layout controls to the panel or restyle what was just loaded.
 * OnDeserializeControl builds a custom control for a node from values read from its XML element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace FCDemo
{
	public partial class MainPage : UserControl
	{
		/// <summary>
		/// files and descriptions are parallel arrays that the constructor pairs by index, so
		/// descriptions needs at least as many entries as files.
		/// </summary>
		private string[] files = new string[] { "Flowchart.xml", "LaneDiagram.xml", "DatabaseRelationshipDiagram.xml", "Heads.xml", "Routing.xml" };
		private string[] descriptions = new string[] { "This program demonstrates various DiagramLite features. There are several examples placed in different categories. You can choose a category from the list on the left. When a category is selected, its examples are loaded and can be accessed using the tabs just below this text box.\\r\\nHave fun with DiagramLite !", "The boxes in this diagram are constrained to move only horizontally via the Constraints property of the Node class. In addition, only the movement and left and right - resize selection handles are enabled, so users cannot move a box outside of its lane. This is done using the EnabledHandles property of nodes.The lanes are locked Box instances at the bottom of the Z order. The lane labels on the left are locked boxes whose RotationAngle property is set to 270.", "You can use DiagramLite to display database entity-relationship diagrams, as shown below. The diagram also demonstrates perpendicular- style arrows and using arrow base and arrowhead shapes of different sizes.", "Arrows can have various arrowhead shapes as shown below. It is also possible to associate such shapes with arrows origins and segment centers. The color and size of arrowheads can be changed too.", "Arrows have an AutoRoute property that enables or disables automatic routing of an arrow. Routed arrows avoid nodes by finding the shortest path between their origin and destination that does not cross any other nodes. The number and orientation of segments of routed arrows are automatically updated when nodes are moved around. Try that by moving or resizing any node below." };
		/// <summary>
		/// The order of this list is the order of the combo box, which the Prev and Next buttons
		/// step through by index.
		/// </summary>
		private List<DemoStep> Steps = new List<DemoStep>();
		/// <summary>
		/// leftColumn is created anew by each SetupSpringLayout call, and the size handler of the
		/// node-distance label sets its width.
		/// </summary>
		private ColumnDefinition leftColumn;
		private ColumnDefinition boxesColumn;
		private TextBox iterationsBox;
		private TextBox nodeDistanceBox;
		public MainPage()
		{
			int i;
			InitializeComponent();
			// The five file steps come first with no title or setup, so they display their file
			// names.
			for (i = 0; i <= this.files.Length - 1; i++)
			{
				var item = new DemoStep();
				item.File = this.files[i];
				item.Description = this.descriptions[i];
				Steps.Add(item);
			}

			// Three more steps are appended after the file steps, each with a setup callback that
			// SetStep runs after the file loads.
			var itemflow = new DemoStep();
			itemflow.File = "Ready diagram.xml";
			itemflow.Description = "Several arrow styles and arrowhead shapes are exhibited here.";
			itemflow.Setup = new SetupHandler(this.SetupReadyDiagram);
			this.Steps.Add(itemflow);
			var itemspring = new DemoStep();
			itemspring.File = "SpringLayout.xml";
			itemspring.Setup = new SetupHandler(this.SetupSpringLayout);
			itemspring.Description = "Spring-Embedder is force-directed layout algorithm. It simulates a physical system in which nodes repulse each other, and the links between them act as confining springs. Graphs processed by Spring-Embedder have their nodes distributed uniformly across the diagram area. Press the Layout button to have the Spring-Embedder algorithm applied on the graph below.";
			this.Steps.Add(itemspring);
			var itemanneal = new DemoStep();
			itemanneal.File = "GridLayout.xml";
			itemanneal.Setup = new SetupHandler(this.SetupAnnealLayout);
			itemanneal.Title = "Anneal Layout";
			itemanneal.Description = "The AnnealLayout class implements a Simulated Annealing graph layout algorithm that can be used to arrange DiagramLite diagrams. Simulated Annealing is a general-purpose optimization method used to solve large-scale combinatorial problems by simulating the process of heating and cooling of metal to achieve freedom from defects. Finding a nice arrangement of a graph is a combinatorial problem that can be reduced to assigning costs to graph configurations and finding the minimum cost configuration. In that case, a cost is assigned to a graph configuration by evaluating different aesthetic criteria such as distance between nodes, length of arrows and the number of arrow crossings.";
			this.Steps.Add(itemanneal);

			// The handler is attached before SelectedIndex is set to 0, so the change from no
			// selection to index 0 raises SelectionChanged and loads the first step when the page
			// is built.
			comboSteps.ItemsSource = (IEnumerable)Steps;
			comboSteps.SelectionChanged += delegate { OnComboStepsSelectionChanged(); };
			comboSteps.SelectedIndex = 0;
			buttonPrev.Click += delegate { OnButtonPrevClick(); };
			buttonNext.Click += delegate { OnButtonNextClick(); };
		}

		private void OnComboStepsSelectionChanged()
		{
			this.SetStep();
		}

		private void OnButtonPrevClick()
		{
			// The index is clamped at 0, and setting it to the current value is no change, so at
			// the first step nothing reloads.
			comboSteps.SelectedIndex = Math.Max(0, comboSteps.SelectedIndex - 1);
		}

		private void OnButtonNextClick()
		{
			// With eight steps, Next at index 7 gives Min(7, 8) = 7, so the selection stays on the
			// last step.
			comboSteps.SelectedIndex = Math.Min(comboSteps.Items.Count - 1, comboSteps.SelectedIndex + 1);
		}

		private void SetupSpringLayout()
		{
			Button btLayout;
			Grid g;

			var iterationsLabel = new TextBlock();
			iterationsLabel.Text = "Iterations: ";
			iterationsLabel.HorizontalAlignment = HorizontalAlignment.Right;

			iterationsBox = new TextBox();
			iterationsBox.HorizontalAlignment = HorizontalAlignment.Left;

			var nodeDistanceBlock = new TextBlock();
			nodeDistanceBlock.Text = "Node Distance: ";
			nodeDistanceBlock.HorizontalAlignment = HorizontalAlignment.Right;
			nodeDistanceBox = new TextBox();
			nodeDistanceBox.HorizontalAlignment = HorizontalAlignment.Left;

			btLayout = new Button();
			btLayout.Content = "Layout";
			btLayout.HorizontalAlignment = HorizontalAlignment.Left;

			var springLayout = new IxvoTran.Diagramming.Silverlight.Layout.SpringLayout();
			// The text boxes start with the defaults of a fresh SpringLayout, and the boxes are
			// recreated each time this step is set up.
			iterationsBox.Text = "" + springLayout.IterationCount;
			nodeDistanceBox.Text = "" + springLayout.NodeDistance;

			// Elements with no row or column set stay at row 0, column 0, so the labels sit in
			// column 0, the boxes in column 1, and the button in column 2 beside both rows.
			btLayout.SetValue(Grid.RowSpanProperty, 3);
			nodeDistanceBlock.SetValue(Grid.RowProperty, 1);
			nodeDistanceBox.SetValue(Grid.RowProperty, 1);
			iterationsBox.SetValue(Grid.ColumnProperty, 1);
			nodeDistanceBox.SetValue(Grid.ColumnProperty, 1);
			btLayout.SetValue(Grid.ColumnProperty, 2);

			this.leftColumn = new ColumnDefinition();
			this.boxesColumn = new ColumnDefinition();
			g = new Grid();
			g.RowDefinitions.Add(new RowDefinition());
			g.RowDefinitions.Add(new RowDefinition());
			g.ColumnDefinitions.Add(this.leftColumn);
			g.ColumnDefinitions.Add(this.boxesColumn);
			g.ColumnDefinitions.Add(new ColumnDefinition());
			g.Children.Add(iterationsLabel);
			g.Children.Add(iterationsBox);
			g.Children.Add(btLayout);
			g.Children.Add(nodeDistanceBlock);
			g.Children.Add(nodeDistanceBox);

			panelStepContols.Children.Add(g);

			// Setting the left column to the width of the "Node Distance: " label lets both
			// right-aligned labels fit and line up; for example, a label measured at 95 pixels
			// gives a column 95 pixels wide.
			nodeDistanceBlock.SizeChanged += new SizeChangedEventHandler(this.OnNodeDistanceBlockSizeChanged);
			btLayout.Click += delegate { OnBtLayoutClick(); };
		}

		//' Provides sizing of left column in SetupSpringLayout
		private void OnNodeDistanceBlockSizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.leftColumn.Width = new GridLength(e.NewSize.Width);
		}

		private void SetupAnnealLayout()
		{
			Button btLayout;
			btLayout = new Button();
			btLayout.Content = "Layout";
			btLayout.HorizontalAlignment = HorizontalAlignment.Center;
			// Only a Layout button is added, because the anneal settings are fixed in its click
			// handler.
			btLayout.Click += new RoutedEventHandler(this.btnAnnealLayout_Click);
			panelStepContols.Children.Add(btLayout);
		}

		private void btnAnnealLayout_Click(object sender, RoutedEventArgs e)
		{
			// A new AnnealLayout is built on each click with the values below and is applied to
			// whatever diagram d currently holds.
			var layout = new IxvoTran.Diagramming.Silverlight.Layout.AnnealLayout();
			layout.InitialTemperature = 200;
			layout.Stages = 30;
			layout.GatherStatistics = true;
			layout.Arrange(d);
		}

		private void SetupReadyDiagram()
		{
			// This runs after LoadFromXml, so it restyles the links that the step's file has just
			// loaded.
			foreach (var link in d.Links)
				link.HandlesStyle = IxvoTran.Diagramming.Silverlight.HandlesStyle.DashFrame;
		}

		private void SetStep()
		{
			// Clearing the panel removes the controls added by the previous step's setup, so
			// controls do not pile up as the user moves between steps.
			panelStepContols.Children.Clear();
			panelStepContols.InvalidateMeasure();

			var step = (DemoStep)comboSteps.SelectedItem;
			// The diagram is cleared before the next file is loaded, so content from the previous
			// step does not remain.
			d.ClearAll();

			d.LoadFromXml("Files/" + step.File);
			txBxInfo.Text = step.Description;
			// The setup callback runs last because it depends on both the loaded diagram and the
			// cleared panel.
			if (step.Setup != null)
				step.Setup();
		}

		/// <summary>
		/// Marks the event as handled, reads the Text string and the Image integer from the
		/// element, and uses the integer as a resource name; for example, Image 3 loads
		/// FCDemo;component/Files/Images/3.png. A resource must exist for every Image value,
		/// because resInfo is used without a check.
		/// </summary>
		private void OnDeserializeControl(object sender, IxvoTran.Diagramming.Silverlight.ControlNodeEventArgs e)
		{
			e.Handled = true;
			var xmlElement = e.XmlElement;

			var text = e.Context.ReadString("Text", xmlElement);
			var image = e.Context.ReadInt("Image", xmlElement);

			var resInfo = Application.GetResourceStream(new Uri("FCDemo;component/Files/Images/" + image + ".png", UriKind.Relative));
			var source = new System.Windows.Media.Imaging.BitmapImage();
			source.SetSource(resInfo.Stream);

			// The custom control keeps a reference to its node and is set as that node's Control,
			// after the node's handles are set to a dashed frame.
			var c = new CustomControl();
			c.ParentNode = e.Node;
			c.Text = text;
			c.Image = source;
			e.Node.HandlesStyle = IxvoTran.Diagramming.Silverlight.HandlesStyle.DashFrame;
			e.Node.Control = c;
		}
	}
}
