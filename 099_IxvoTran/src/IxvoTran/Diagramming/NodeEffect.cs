using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using IxvoTran.Drawing;
using IxvoTran.Json;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/NodeEffect.cs (Silverlight copy: an effect that
	// raises PropertyChanged with EffectPropertyChangedEventArgs and clones itself), ported to
	// GDI+: an effect draws over a node, clipped to the node's outline, after the node is drawn.
	/// <summary>
	/// Base class of the visual effects applied to nodes (GlassEffect, AeroEffect). Effects are
	/// set for all nodes in Diagram.NodeEffects or for the nodes of a style in
	/// DiagramNodeStyle.Effects.
	/// </summary>
	public abstract class NodeEffect : INotifyPropertyChanged
	{
		protected NodeEffect()
		{
		}

		/// <summary>
		/// Draws the effect over a node whose outline, in diagram coordinates, is
		/// <paramref name="outline"/>.
		/// </summary>
		internal abstract void Apply(DiagramNode node, IGraphics graphics, GraphicsPath outline, RenderOptions options);

		internal void RaisePropertyChanged(string propertyName)
		{
			RaisePropertyChanged(propertyName, false);
		}

		internal void RaisePropertyChanged(string propertyName, bool affectsLayout)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new EffectPropertyChangedEventArgs(propertyName, affectsLayout));
		}

		/// <summary>
		/// Raised when a setting of the effect changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Returns a copy of the effect.
		/// </summary>
		public abstract object Clone();

		/// <summary>
		/// Writes the effect's settings for the binary format.
		/// </summary>
		internal virtual void SaveTo(BinaryWriter writer, PersistContext context)
		{
		}

		/// <summary>
		/// Reads what SaveTo wrote.
		/// </summary>
		internal virtual void LoadFrom(BinaryReader reader, PersistContext context)
		{
		}

		/// <summary>
		/// Writes the effect's settings into its JSON object.
		/// </summary>
		internal virtual void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
		}

		/// <summary>
		/// Reads what SaveToJson wrote.
		/// </summary>
		internal virtual void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
		}
	}
}
