using System;

namespace GaugeSerialization
{
	/// <summary>
	/// Represents a change of a pointer value.
	/// </summary>
	internal class PointerChange
	{
		/// <summary>
		/// The index identifies the pointer whose value changed.
		/// </summary>
		private int index;
		private float oldValue;
		private float newValue;
		/// <summary>
		/// Neither constructor sets this field, so it stays null until the Pointer property is
		/// assigned.
		/// </summary>
		private IxvoTran.Gauges.Pointer pointer;

		/// <summary>
		/// Initializes a new instance of the PointerChange class.
		/// </summary>
		public PointerChange()
		{}

		/// <summary>
		/// Initializes a new instance of the PointerChange class.
		/// </summary>
		public PointerChange(int index, float old_value, float new_value)
		{
			this.index = index;
			this.oldValue = old_value;
			this.newValue = new_value;
		}

		/// <summary>
		/// Index of the pointer
		/// </summary>
		public int Index
		{
			get { return this.index; }
			set { this.index = value; }
		}

        public IxvoTran.Gauges.Pointer Pointer
        {
            get { return this.pointer; }
            set { this.pointer = value; }
        }

		/// <summary>
		/// Previous value
		/// </summary>
		public float OldValue
		{
			get { return this.oldValue; }
			set { this.oldValue = value; }
		}

		/// <summary>
		/// New value
		/// </summary>
		public float NewValue
		{
			get { return this.newValue; }
			set { this.newValue = value; }
		}
	}
}
