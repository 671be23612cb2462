/*
 * A typed collection of DropDownItem that adds lookup by control ID and, after each insertion,
 * records the item's position and its owning DropDown. CreateKnownType supplies a new blank
 * DropDownItem whenever the base collection asks for one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;

namespace IxvoTran.UI.WebForms
{
    public sealed class DropDownItemCollection : StateCollection<DropDownItem>
    {
        private DropDown owner;

        public DropDownItemCollection(DropDown owner)
        {
            this.owner = owner;
        }

        protected override object CreateKnownType(int index)
        {
            return new DropDownItem();
        }

        /// <summary>
        /// Linear search by control ID, not ItemKey. It returns the first match or null.
        /// </summary>
        public DropDownItem this[string id]
        {
            get
            {
                foreach (DropDownItem item in this)
                    if (item.ID == id)
                        return item;

                return null;
            }
        }

        public bool ContainsID(string id)
        {
            foreach (DropDownItem item in this)
                if (item.ID == id)
                    return true;

            return false;
        }

        public override int Add(DropDownItem item)
        {
            return ((IList)this).Add(item);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            DropDownItem item = value as DropDownItem;
            // Index is set here from the item's position at the time of insertion. IndexOf returns
            // the position of the first matching entry.
            item.Index = ((IList)this).IndexOf(item);
            item.Owner = owner;
        }
    }
}
