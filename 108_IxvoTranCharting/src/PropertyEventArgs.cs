using System;

namespace IxvoTran.Charting
{
   /// <summary>
   /// Contains event data for SeriesPropertyChanged event.
   /// </summary>
   public class PropertyEventArgs : EventArgs
   {
      /// <summary>
      /// Only code inside the library can raise this event data; the three values are stored as
      /// given, and the old and new values may be null.
      /// </summary>
      internal PropertyEventArgs(string name, object oldValue, object newValue)
      {
         PropertyName = name;
         OldValue = oldValue;
         NewValue = newValue;
      }

      /// <summary>
      /// Gets the name of the changed property.
      /// </summary>
      public string PropertyName
      {
         get;
         private set;
      }
      
      /// <summary>
      /// Gets the old value of the property.
      /// </summary>
      public object OldValue
      {
         get;
         private set;
      }

      /// <summary>
      /// Gets the new value of the property.
      /// </summary>
      public object NewValue
      {
         get;
         private set;
      }
   }
}
