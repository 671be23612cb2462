using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents a single item inside calendar.
	/// </summary>
	internal class CellItem : ContentControl
	{
	

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CellItem class.
		/// </summary>
		public CellItem()
		{
            // Cells are not focus or tab stops, so keyboard focus stays with the calendar itself.
            Focusable = false;
            IsTabStop = false;
            // Content is stretched to fill the whole cell.
            VerticalContentAlignment = VerticalAlignment.Stretch;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
        }
		#endregion

        #region Methods

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application
        /// code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this
        /// means the method is called just before a UI element displays in an
        /// application.
        /// </summary>
        public override void OnApplyTemplate()
        {  
            base.OnApplyTemplate();    
        }
		#endregion

        private DateTime itemDate;

        /// <summary>
        /// Gets or sets the current date
        /// </summary>
        internal DateTime ItemDate
        {
            get { return itemDate; }
            set { itemDate = value; }
        }

        private CellItemType cellItemType;

        /// <summary>
        /// Gets or sets the type of current item.
        /// </summary>
        internal CellItemType CellItemType
        {
            get { return cellItemType; }
            set { cellItemType = value; }
        }
	}
}
