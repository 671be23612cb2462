/*
 * A checked list box that edits a [Flags] enum value, with one entry per enum name. Item i
 * corresponds to element i of Enum.GetValues, because GetNames and GetValues return matching
 * orders. Setting EnumValue stores the value, fills the list, checks boxes through EnumFromLong
 * and sizes the control. Reading EnumValue ORs together the values of the checked items. Each
 * ItemCheck recomputes the combined value and re-syncs every box. All bit arithmetic runs on long
 * through EnumToLong.
 */
using System;
using System.Windows.Forms;

namespace App.About
{
    internal class FlagsEditorControl : UserControl
    {
        private System.ComponentModel.Container components;
        /// <summary>
        /// Holds the last value given to EnumValue. It is used for its enum type, and as a guard
        /// while it is still null.
        /// </summary>
        private object result;
        /// <summary>
        /// Re-entrancy flag that makes the handler ignore the ItemCheck events raised by its own
        /// SetItemChecked calls inside EnumFromLong.
        /// </summary>
        bool processing;
        private CheckedListBox itemList;

        public FlagsEditorControl()
        {
            InitializeComponent();
            this.processing = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.itemList = new CheckedListBox();
            this.SuspendLayout();
            this.itemList.BorderStyle = BorderStyle.None;
            this.itemList.Dock = DockStyle.Fill;
            this.itemList.IntegralHeight = false;
            this.itemList.Location = new System.Drawing.Point(0, 0);
            this.itemList.Name = "itemList";
            this.itemList.Size = new System.Drawing.Size(80, 80);
            this.itemList.TabIndex = 0;
            this.itemList.ItemCheck += new ItemCheckEventHandler(this.itemList_ItemCheck);
            this.Controls.Add(this.itemList);
            this.Name = "FlagsEditorControl";
            this.Size = new System.Drawing.Size(80, 80);
            this.ResumeLayout(false);
        }

        private void itemList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (result == null)
                return;

            if (processing)
                return;

            processing = true;

            Type enumType = result.GetType();
            Type underlyingType = Enum.GetUnderlyingType(enumType);
            Array values = Enum.GetValues(enumType);

            // Toggling a zero-valued item such as None resets the selection to 0, which clears
            // every non-zero item.
            if (EnumToLong(values.GetValue(e.Index), underlyingType) == 0)
                EnumFromLong(0);
            else
            {
                // During ItemCheck, GetItemChecked still reports the old state for e.Index, so the
                // loop total is corrected with NewValue below. Example with A=1, B=2, AB=3: A is
                // checked and the user checks B, giving 1 | 2 = 3, so EnumFromLong(3) checks A, B
                // and AB.
                long value = 0;
                for (int i = 0; i < itemList.Items.Count; i++)
                {
                    if (itemList.GetItemChecked(i))
                        value |= EnumToLong(values.GetValue(i), underlyingType);
                }

                if (e.NewValue == CheckState.Checked)
                    value |= EnumToLong(values.GetValue(e.Index), underlyingType);
                else
                    value &= ~EnumToLong(values.GetValue(e.Index), underlyingType);

                EnumFromLong(value);
            }

            processing = false;
        }

        /// <summary>
        /// Sets each box from a combined value. A zero-valued item is checked only when the whole
        /// value is 0. A non-zero item is checked when all of its bits are present, so a composite
        /// item such as AB=3 is checked once both 1 and 2 are set.
        /// </summary>
        private void EnumFromLong(long value)
        {
            Type enumType = result.GetType();
            Type underlyingType = Enum.GetUnderlyingType(enumType);
            Array values = Enum.GetValues(enumType);

            for (int i = 0; i < itemList.Items.Count; i++)
            {
                IxvoTran.UI.WebForms.CheckState itemState = IxvoTran.UI.WebForms.CheckState.Unchecked;
                long itemValue = EnumToLong(values.GetValue(i), underlyingType);
                if (itemValue == 0)
                {
                    if (itemValue == value)
                        itemState = IxvoTran.UI.WebForms.CheckState.Checked;
                }
                else if ((itemValue & value) == itemValue)
                    itemState = IxvoTran.UI.WebForms.CheckState.Checked;

                itemList.SetItemChecked(i, itemState == IxvoTran.UI.WebForms.CheckState.Checked);
            }
        }

        /// <summary>
        /// Unboxes according to the underlying type, since a boxed enum can only be unboxed to that
        /// exact type. A ulong above long.MaxValue wraps to a negative long, and any other type
        /// gives 0.
        /// </summary>
        private long EnumToLong(object value, Type underlyingType)
        {
            if (underlyingType == typeof(byte))
                return (byte)value;
            else if (underlyingType == typeof(sbyte))
                return (sbyte)value;
            else if (underlyingType == typeof(short))
                return (short)value;
            else if (underlyingType == typeof(ushort))
                return (ushort)value;
            else if (underlyingType == typeof(int))
                return (int)value;
            else if (underlyingType == typeof(uint))
                return (uint)value;
            else if (underlyingType == typeof(long))
                return (long)value;
            else if (underlyingType == typeof(ulong))
                return (long)(ulong)value;

            return 0;
        }

        [System.ComponentModel.Browsable(false)]
        public object EnumValue
        {
            get
            {
                // Before any value is assigned, this returns a boxed int 0, not an enum.
                if (result == null)
                    return 0;

                Type enumType = result.GetType();
                Type underlyingType = Enum.GetUnderlyingType(enumType);
                Array values = Enum.GetValues(enumType);
                long val = 0;

                for (int i = 0; i < itemList.Items.Count; i++)
                    if (itemList.GetItemChecked(i))
                        val |= EnumToLong(values.GetValue(i), underlyingType);

                // For ulong enums the long is reinterpreted through unchecked so that values with
                // the high bit set round-trip.
                return Enum.ToObject(enumType, underlyingType == typeof(ulong) ? (object)unchecked((ulong)val) : val);
            }
            set
            {
                this.result = value;
                itemList.Items.Clear();

                Type enumType = value.GetType();
                Type underlyingType = Enum.GetUnderlyingType(enumType);

                bool hasFlags = false;
                foreach (Attribute attribute in enumType.GetCustomAttributes(false))
                    if (attribute is FlagsAttribute)
                    {
                        hasFlags = true;
                        break;
                    }

                // For an enum without [Flags] the list stays empty, and the getter then yields
                // that enum's zero value.
                if (!hasFlags)
                    return;

                string[] names = Enum.GetNames(enumType);
                Array values = Enum.GetValues(enumType);
                for (int i = 0; i < names.Length; i++)
                    itemList.Items.Add(names[i], CheckState.Unchecked);

                // Boxes start unchecked and are then checked from the incoming value.
                EnumFromLong(EnumToLong(value, underlyingType));

                System.Drawing.Graphics g = itemList.CreateGraphics();

                float max = 0;
                for (int i = 0; i < itemList.Items.Count; i++)
                {
                    string s = itemList.Items[i] as string;
                    max = Math.Max(g.MeasureString(s, itemList.Font).Width, max);
                }

                // Width is the widest name plus 30 pixels. Height shows at most 10 rows, so four
                // rows of height 13 give 4 * 13 + 15 = 67.
                Width = (int)(max + 30);
                if (itemList.Items.Count > 0)
                {
                    int height = itemList.GetItemHeight(0);
                    int visItems = Math.Min(10, itemList.Items.Count);
                    Height = visItems * height + 15;
                }

                g.Dispose();
            }
        }
    }
}
