/*
 * Extends the cell style with column settings: a width, a hidden flag and an outline level, each
 * null when unset. Clone and WithWorksheet carry these three values into the copy. Equals and
 * IsDefaultCell check them before deferring to the base style. Group and Ungroup keep the outline
 * level between 1 and Const.OutlineMaxLevel.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class DefaultColumnStyle : Style, IColumnStyle
	{
        static DefaultColumnStyle()
        {
			// The shared BG instance is built from the base style's BG and has no worksheet.
			BG = new DefaultColumnStyle(null, Style.BG);
		}

		public DefaultColumnStyle(Worksheet worksheet)
			: base(worksheet)
		{
		}

		public DefaultColumnStyle(Worksheet worksheet, IStyle src)
			: base(worksheet, src)
		{
			if (src == null)
				return;

			// Column values go straight into the backing fields, so copying raises no change
			// notifications. A source that is not a column style leaves them null.
			if (src is IColumnStyle)
			{
				IColumnStyle col = (IColumnStyle)src;
				width = col.Width;
				hidden = col.IsHidden;
				outlineLevel = col.OutlineLevel;
			}
		}

		public override System.Object Clone()
		{
			return new DefaultColumnStyle(Worksheet, this);
		}

		public override Style WithWorksheet(Worksheet worksheet)
		{
			return new DefaultColumnStyle(worksheet, this);
		}

		public override bool Equals(Style other)
		{
			if (!(other is DefaultColumnStyle))
				return false;

			DefaultColumnStyle colDS = (DefaultColumnStyle)other;

			// Column fields are compared first, so two styles that differ only in width are
			// unequal without consulting the base comparison.
			if (Width != colDS.Width)
				return false;

			if (IsHidden != colDS.IsHidden)
				return false;

			if (OutlineLevel != colDS.OutlineLevel)
				return false;

			return base.Equals(other);
		}

		public override bool IsDefaultCell()
		{
			if (Width != null)
				return false;

			if (IsHidden != null)
				return false;

			if (OutlineLevel != null)
				return false;

			return base.IsDefaultCell();
		}

		public override void Reset()
		{
			base.Reset();
			// Clearing goes through the properties, so each value that was set raises its own
			// notification.
			Width = null;
			IsHidden = null;
			OutlineLevel = null;
		}

		public bool Group()
		{
			// An ungrouped column starts at level 1; otherwise the level rises by one unless that
			// passes the maximum. With a maximum of 8, level 8 stays at 8 and false is returned.
			if (outlineLevel == null)
				OutlineLevel = 1;
			else
			{
				int nextLevel = outlineLevel.Value + 1;
				if (nextLevel < 0 || nextLevel > Const.OutlineMaxLevel)
					return false;
				OutlineLevel = nextLevel;
			}

			return true;
		}

		public bool Ungroup()
		{
			if (outlineLevel == null)
				return false;

			// Level 1 returns to null rather than 0, so the column counts as default again. A
			// column with no level returns false.
			if (outlineLevel == 1)
				OutlineLevel = null;
			else
				OutlineLevel = outlineLevel.Value - 1;

			return true;
		}

		public static new DefaultColumnStyle BG;

		private Measure width;
		public Measure Width
		{
			get { return width; }
			set
			{
				// A negative width throws, while null clears the width.
				if (value != null && value.Amount < 0)
					throw new ArgumentOutOfRangeException("value", Resources.WidthCannotBeNegative);

				if (Object.Equals(width, value))
					return;

				object before = width;
				width = value;
				NotifyPropertyValueChanged("Width", before, value);
			}
		}

		private bool? hidden;
		public bool? IsHidden
		{
			get { return hidden; }
			set
			{
				if (hidden == value)
					return;

				object before = hidden;
				hidden = value;
				NotifyPropertyValueChanged("IsHidden", before, value);
			}
		}

		private int? outlineLevel;
		public int? OutlineLevel
		{
			get { return outlineLevel; }
			set
			{
				if (this.outlineLevel == value)
					return;

				object before = this.outlineLevel;
				this.outlineLevel = value;
				NotifyPropertyValueChanged("OutlineLevel", before, value);
			}
		}
	}
}
