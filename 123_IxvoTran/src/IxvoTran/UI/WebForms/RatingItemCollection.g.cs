using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IxvoTran.UI.WebForms
{
	/// <summary>
	/// Represents a collection of rating items.
	/// </summary>
	public sealed class RatingItemCollection : StateCollection<RatingItem>
	{
		private Rating owner;

		/// <summary>
		/// Initializes a new <see cref="RatingItemCollection"/> instance.
		/// </summary>
		/// <param name="owner">The collection owner.</param>
        public RatingItemCollection(Rating owner)
		{
			this.owner = owner;
		}

		#region IStateManager Members

		/// <summary>
		/// Handles obtaining items for the collection when they are loaded
		/// from view state.
		/// </summary>
		protected override object CreateKnownType(int index)
		{
            return new RatingItem();
		}

		#endregion

		#region IList<RatingItem> Members

		/// <summary>
		/// Adds a rating item to this list.
		/// </summary>
		/// <param name="item">The item being added.</param>
		public override int Add(RatingItem item)
		{
            return ((System.Collections.IList)this).Add(item);
		}

		/// <summary>
		/// Handles setting the owner of an item when it is added to the list.
		/// </summary>
		/// <param name="index">The index of the item being added.</param>
		/// <param name="value">The item being added.</param>
		protected override void OnInsertComplete(int index, object value)
		{
            RatingItem item = value as RatingItem;
			item.Index = ((System.Collections.IList)this).IndexOf(item);
			item.Owner = owner;
		}

		#endregion
	}
}
