/*
 * Once the template is applied, wires each editing button to a layer operation on the bound
 * Diagram and subscribes to the diagram's LayerInserted event. Every handler reads
 * Diagram.ActiveLayer at click time, so it acts on whichever layer is active then.
 * LayerListBoxItem only sets its default style key and automation peer.
 */
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Themes;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace IxvoTran.Diagramming.Controls
{
	/// <summary>
	/// A control for editing the z-order of layers.
	/// </summary>
	public sealed partial class LayerListView : Control
	{
		public LayerListView()
		{
			this.DefaultStyleKey = typeof(LayerListView);
		}

		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Only a Diagram present when the template applies gets this subscription.
			if (Diagram != null)
				Diagram.LayerInserted += OnDiagramLayersChanged;

			if (btnAdd != null)
			{
				btnAdd.Click += (s, a) =>
				{
					// With no active layer a new layer is added; otherwise the active layer's
					// InsertOnTop is called.
					if (Diagram.ActiveLayer == null)
						Diagram.AddLayer();
					else
						Diagram.ActiveLayer.InsertOnTop();
				};
			}

			if (btnRemove != null)
			{
				btnRemove.Click += (s, a) =>
				{
					if (Diagram.ActiveLayer != null)
						Diagram.ActiveLayer.Remove();
				};
			}

			if (btnLower != null)
			{
				btnLower.Click += (s, a) =>
				{
					if (Diagram.ActiveLayer != null)
						Diagram.ActiveLayer.LowerOne();
				};
			}

			if (btnRaise != null)
			{
				btnRaise.Click += (s, a) =>
				{
					if (Diagram.ActiveLayer != null)
						Diagram.ActiveLayer.RaiseOne();
				};
			}

			if (btnActive != null)
			{
				btnActive.Click += (s, a) =>
				{
					// Every layer copies the active layer's visibility, so a hidden active layer
					// hides all layers; with no active layer all become visible.
					bool activeVisible = true;
					if (Diagram.ActiveLayer != null)
						activeVisible = Diagram.ActiveLayer.Visible;

					foreach (Layer l in Diagram.Layers)
						l.Visible = activeVisible;
				};
			}
		}

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new LayerListViewAutomationPeer(this);
		}
	}

	/// <summary>
	/// Internal component used by <see cref="LayerListView"/> in non-windowed
	/// mode to represent a different ListBoxItem.
	/// </summary>
	/// <exclude />
	public sealed partial class LayerListBoxItem : ListBoxItem
	{
		public LayerListBoxItem()
		{
			this.DefaultStyleKey = typeof(LayerListBoxItem);
		}

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new LayerListBoxItemAutomationPeer(this);
		}
	}
}
