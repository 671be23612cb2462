using System;
using IxvoTran.Scheduling;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace A
{
	/// <summary>
	/// Defines methods for conversion of IxvoTran.Scheduling.Contact objects to Outlook.ContactItem objects, reading contacts from and updating contacts in the Microsoft Outlook.
	/// </summary>
	internal class OutlookContactAdapter : EVB
	{
		private Outlook.Application outlookApp;

		/// <summary>
		/// Initializes a new instance of the OutlookContactAdapter class.
		/// </summary>
		/// <param name="outlookApp"></param>
		public OutlookContactAdapter(Outlook.Application outlookApp)
		{
			if (outlookApp == null)
				throw new NullReferenceException(LVB.P(202));

			this.outlookApp = outlookApp;
		}

		/// <summary>
		/// Creates a new IxvoTran.Scheduling.Contact from an Outlook.ContactItem properties.
		/// </summary>
		/// <param name="item">The Outlook.ContactItem.</param>
		/// <returns>Returns a new IxvoTran.Scheduling.Contact.</returns>
		public object GetContact(object item)
		{
			// The "as" cast gives null for anything other than a ContactItem, so a wrong type
			// throws on the first property read.
			Outlook.ContactItem outlookContact = item as Outlook.ContactItem;

			IxvoTran.Scheduling.Contact contact = new IxvoTran.Scheduling.Contact();
			// Only the home address, the first e-mail and the home phone are mapped. Business and
			// other fields are left out in both directions.
			contact.Address = outlookContact.HomeAddress;
			contact.Email = outlookContact.Email1Address;
			contact.FirstName = outlookContact.FirstName;
			contact.MiddleName = outlookContact.MiddleName;
			contact.LastName = outlookContact.LastName;
			contact.Phone = outlookContact.HomeTelephoneNumber;

			return contact;
		}

		/// <summary>
		/// Creates a new Outlook.ContactItem out of IxvoTran.Scheduling.Contact properties.
		/// </summary>
		/// <param name="contact">The IxvoTran.Scheduling.Contact.</param>
		/// <returns>Returns a new Outlook.ContactItem.</returns>
		public object GetOutlookItem(object contact)
		{
			IxvoTran.Scheduling.Contact schedulingContact = contact as IxvoTran.Scheduling.Contact;

			// The new item is filled in and returned; this method never calls Save on it.
			Outlook.ContactItem outlookContact = outlookApp.CreateItem(Outlook.OlItemType.olContactItem)
				as Outlook.ContactItem;
			outlookContact.HomeAddress = schedulingContact.Address;
			outlookContact.Email1Address = schedulingContact.Email;
			outlookContact.FirstName = schedulingContact.FirstName;
			outlookContact.MiddleName = schedulingContact.MiddleName;
			outlookContact.LastName = schedulingContact.LastName;
			outlookContact.HomeTelephoneNumber = schedulingContact.Phone;

			return outlookContact;
		}
    }
}
