using System;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf.Outlook
{
	using Outlook = Microsoft.Office.Interop.Outlook;

	///<summary>
	///Converts IxvoTran contacts to Outlook contacts and vice versa.
	///</summary>
	class ContactConverter : ItemConverter
	{
		private Outlook.Application app;

		public ContactConverter(Outlook.Application app)
		{
			if (app == null)
				throw new NullReferenceException("app is null");

			this.app = app;
		}

		#region ItemConverter Members

		///<summary>
		/// Converts an outlook contact to IxvoTran contact.
		///</summary>
		public object FromMapped(object a)
		{
			// The cast yields null for anything that is not a ContactItem, so the first property
			// read then throws; callers must pass Outlook contacts.
			Outlook.ContactItem oitem = a as Outlook.ContactItem;
			// Only the home address, first e-mail address and home phone are read; other Outlook
			// address and phone slots are ignored.
			Contact contact = new Contact();
			contact.Address = oitem.HomeAddress;
			contact.Email = oitem.Email1Address;
			contact.FirstName = oitem.FirstName;
			contact.MiddleName = oitem.MiddleName;
			contact.LastName = oitem.LastName;
			contact.Phone = oitem.HomeTelephoneNumber;
			return contact;
		}

		///<summary>
		/// Converts a IxvoTran contact to outlook contact.
		///</summary>
		public object ToMapped(object a)
		{
			Contact contact = a as Contact;
			// Writes into the same home and first-e-mail slots that FromMapped reads, so these
			// fields survive a round trip.
			Outlook.ContactItem newContact = app.CreateItem(Outlook.OlItemType.olContactItem) as Outlook.ContactItem;
			newContact.HomeAddress = contact.Address;
			newContact.Email1Address = contact.Email;
			newContact.FirstName = contact.FirstName;
			newContact.MiddleName = contact.MiddleName;
			newContact.LastName = contact.LastName;
			newContact.HomeTelephoneNumber = contact.Phone;
			return newContact;
		}

		#endregion
	}
}
