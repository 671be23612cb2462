/*
 * Copies a contact's home address, first e-mail address, first, middle and last names and home
 * telephone number between an Outlook ContactItem and the scheduling library's Contact, in both
 * directions. ConvertBack always creates the Outlook item through the application passed to the
 * constructor.
 */
using IxvoTran.Scheduling;
using Outlook = Microsoft.Office.Interop.Outlook;

internal class OutlookContactConverter : MapperBase
{
  private Outlook.Application olApp;

  public OutlookContactConverter(Outlook.Application application)
  {
    // A null application is refused here, so olApp is set for the converter's whole life.
    if (application == null)
      throw new System.NullReferenceException("Outlook Application reference cannot be null.");

    olApp = application;
  }

  public object ToContact(object o)
  {
    Outlook.ContactItem olContact = o as Outlook.ContactItem;

    Contact contact = new Contact();

    contact.Address = olContact.HomeAddress;
    contact.Email = olContact.Email1Address;
    contact.FirstName = olContact.FirstName;
    contact.MiddleName = olContact.MiddleName;
    contact.LastName = olContact.LastName;
    contact.Phone = olContact.HomeTelephoneNumber;
    
    return contact;
  }

  public object ConvertBack(object o)
  {
    Contact contact = o as Contact;

    // The new item is returned without a Save call in this method.
    Outlook.ContactItem olContact = olApp.CreateItem(Outlook.OlItemType.olContactItem) as Outlook.ContactItem;

    olContact.HomeAddress = contact.Address;
    olContact.Email1Address = contact.Email;
    olContact.FirstName = contact.FirstName;
    olContact.MiddleName = contact.MiddleName;
    olContact.LastName = contact.LastName;
    olContact.HomeTelephoneNumber = contact.Phone;

    return olContact;
  }
}
