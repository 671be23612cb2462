namespace IxvoTran
{
	/// <summary>
	/// Defines the visibility of a class or its members thrown codedom.
	/// </summary>
	[System.AttributeUsage( System.AttributeTargets.All)]
	internal sealed class AccessAttribute : System.Attribute
	{
		/// <summary>
		/// AttributeUsage leaves AllowMultiple false, so each target carries at most one visibility
		/// setting.
		/// </summary>
		private AccessType access;

      /// <summary>
      /// Initializes a new instance of the AccessAttribute
      /// </summary>
      public AccessAttribute()
      {
         // Applying the attribute without an argument gives Internal, so any other visibility must
         // be passed explicitly.
         access = AccessType.Internal;
      }

      /// <summary>
      /// Initializes a new instance of the AccessAttribute
      /// </summary>
      /// <param name="access">AccessType value</param>
      public AccessAttribute(AccessType access)
      {
         this.access = access;
      }

      /// <summary>
      /// Gets or sets value for AccessType
      /// </summary>
      public AccessType Access
      {
         get
         {
            return access;
         }
         set
         {
            access = value;
         }
      }
	}
}
