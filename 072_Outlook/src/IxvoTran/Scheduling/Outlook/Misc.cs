namespace IxvoTran.Scheduling.Outlook
{
  using Outlook = Microsoft.Office.Interop.Outlook;    
  using System;

  /// <summary>
  /// Describes Outlook Item event arguments.
  /// </summary>
  public class ItemEventArgs : EventArgs
  {
    /// <summary>
    /// Carries a scheduling Item together with the Outlook appointment it was converted from or to.
    /// </summary>
    private Item item;
    private Outlook.AppointmentItem olItem;

    internal ItemEventArgs(Item item, Outlook.AppointmentItem olItem)
    {
      // Both values are set only here, since the property setters are private.
      this.Item = item;
      this.OutlookItem = olItem;
    }

    /// <summary>
    /// Gets the converted or generated Item.
    /// </summary>
    public Item Item
    {
      get { return item; }
      private set { item = value; }
    }

    /// <summary>
    /// Gets the converted or generated Outlook item.
    /// </summary>
    public Outlook.AppointmentItem OutlookItem
    {
      get { return olItem; }
      private set { olItem = value; }
    }
  }

  /// <summary>
  /// Describes Item confirm event arguments.
  /// </summary>
  public class ItemConfirmEventArgs : EventArgs
  {
    /// <summary>
    /// Lets a handler veto the operation on an Item by setting Confirm to false.
    /// </summary>
    private bool confirm;
    private Item item;

    internal ItemConfirmEventArgs(Item item)
    {
      this.item = item;
      // Operations are confirmed by default, so a handler that does nothing accepts the item.
      this.confirm = true;
    }

    /// <summary>
    /// Gets or sets value specifying wheter to confirm or reject the operation that concerns Item.
    /// </summary>
    public bool Confirm
    {
      get { return confirm; }
      set { confirm = value; }
    }
    
    /// <summary>
    /// Gets the converted or generated Item.
    /// </summary>
    public Item Item
    {
      get { return item; }
    }
  }

  /// <summary>
  /// Describes Task confirm event arguments.
  /// </summary>
  public class TaskConfirmEventArgs : EventArgs
  {
    private bool confirm;
    private Task task;

    internal TaskConfirmEventArgs(Task task)
    {
      this.task = task;
      // Defaults to confirmed, so the task is accepted unless a handler sets Confirm to false.
      this.confirm = true;
    }

    /// <summary>
    /// Gets or sets value specifying wheter to confirm or reject the operation that concerns Task.
    /// </summary>
    public bool Confirm
    {
      get { return confirm; }
      set { confirm = value; }
    }

    /// <summary>
    /// Gets the converted or generated Task.
    /// </summary>
    public Task Task
    {
      get { return task; }
    }
  }

  /// <summary>
  /// Describes Contact confirm event arguments.
  /// </summary>
  public class ContactConfirmEventArgs : EventArgs
  {
    private Contact contact;
    private bool confirm;

    internal ContactConfirmEventArgs(Contact contact)
    {
      this.contact = contact;
      // Defaults to confirmed; a handler rejects the contact by setting Confirm to false.
      this.confirm = true;
    }

    /// <summary>
    /// Gets the converted or generated Contact.
    /// </summary>
    public Contact Contact
    {
      get { return contact; }
    }

    /// <summary>
    /// Gets or sets value specifying wheter to confirm or reject the operation that concerns Contact.
    /// </summary>
    public bool Confirm
    {
      get { return confirm; }
      set { confirm = value; }
    }
  }
}
