using System.IO;
using System.Xml;

namespace IxvoTran.Scheduling.WinForms.Samples.CS.AdvancedItemDrawing
{
	/// <summary>
	/// A custom appointment type that supports properties
	/// which specify the rounding of the corners.
	/// </summary>
	[ItemViewer(typeof(RoundAppointmentViewer))]
	public class RoundAppointment : Appointment
	{
		int radius;

		/// <summary>
		/// Initializes a new RoundAppointment object.
		/// </summary>
		public RoundAppointment()
		{
			// New appointments start with a corner radius of 10.
			this.radius = 10;
		}

		public override object Clone()
		{
			// Copies every property one by one into a fresh instance. The styles are cloned so
			// that editing the copy's styles leaves this item unchanged.
			RoundAppointment clone = new RoundAppointment();

			clone.AllDayEvent = this.AllDayEvent;
			clone.AllowChangeEnd = this.AllowChangeEnd;
			clone.AllowChangeStart = this.AllowChangeStart;
			clone.AllowMove = this.AllowMove;
			clone.DescriptionText = this.DescriptionText;
			clone.EndTime = this.EndTime;
			clone.HeaderText = this.HeaderText;
			clone.Location = this.Location;
			clone.Locked = this.Locked;
			clone.PointedSelectedStyle = this.PointedSelectedStyle.Clone() as Style;
			clone.PointedStyle = this.PointedStyle.Clone() as Style;
			clone.Priority = this.Priority;
			clone.Reminder = this.Reminder;
			clone.SelectedStyle = this.SelectedStyle.Clone() as Style;
			clone.StartTime = this.StartTime;
			clone.Style = this.Style.Clone() as Style;
			clone.Tag = this.Tag;
			clone.Task = this.Task;
			clone.Visible = this.Visible;

			// The copy gets its own collections, but they hold the same resource and contact
			// objects as this item.
			foreach (Resource r in this.Resources)
				clone.Resources.Add(r);
			foreach (Contact c in this.Contacts)
				clone.Contacts.Add(c);

			clone.Radius = this.Radius;

			return clone;
		}

		protected override void CopyOccurrence(Item master)
		{
			// Occurrences generated from a recurrence take the master's radius along with the base
			// data.
			this.radius = (master as RoundAppointment).radius;
			base.CopyOccurrence (master);
		}

		/// <summary>
		/// Stores the contents of this appointment to a binary stream.
		/// </summary>
		/// <param name="writer">The <c>System.IO.BinaryWriter</c> to use when storing data.</param>
		/// <param name="context">A <c>BinarySerializationContext</c> object which provides information about how the data is stored.</param>
		public override void SaveTo(BinaryWriter writer, BinarySerializationContext context)
		{
			base.SaveTo(writer, context);
			// The radius is written after the base data, so LoadFrom must read the base data first
			// to stay aligned with the stream.
			context.WriteInt(radius, writer);
		}

		/// <summary>
		/// Retrieves data from a binary stream and initializes this item using it.
		/// </summary>
		/// <param name="reader">The <c>System.IO.BinaryReader</c> to use when retrieving data.</param>
		/// <param name="context">A <c>BinarySerializationContext</c> object which provides information about how the data is stored.</param>
		public override void LoadFrom(BinaryReader reader, BinarySerializationContext context)
		{
			base.LoadFrom(reader, context);
			// The read order must mirror SaveTo.
			radius = context.ReadInt(reader);
		}

		/// <summary>
		/// Stores the contents of this appointment to an XML element.
		/// </summary>
		/// <param name="element">An XML element to store the data in.</param>
		/// <param name="context">An <c>XmlSerializationContext</c> object which provides information about how the data is stored.</param>
		public override void SaveTo(XmlElement element, XmlSerializationContext context)
		{
			base.SaveTo(element, context);
			context.WriteInt(radius, "radius", element);
		}

		/// <summary>
		/// Retrieves data from an XML element and initializes this item using it.
		/// </summary>
		/// <param name="element">An XML element that contains item data.</param>
		/// <param name="context">An <c>XmlSerializationContext</c> object which provides information about how the data is stored.</param>
		public override void LoadFrom(XmlElement element, XmlSerializationContext context)
		{
			base.LoadFrom(element, context);
			radius = context.ReadInt("radius", element);
		}

		/// <summary>
		/// Gets or sets the radius of the rounded corners.
		/// </summary>
		public int Radius
		{
			get { return radius; }
			set
			{
				// Only a real change triggers a redraw and marks this occurrence as an exception
				// to its recurrence.
				if (radius != value)
				{
					radius = value;
					OnVisualsChanged();
					if (Recurrence != null)
						Recurrence.MarkException(this, false);
				}
			}
		}
	}
}
