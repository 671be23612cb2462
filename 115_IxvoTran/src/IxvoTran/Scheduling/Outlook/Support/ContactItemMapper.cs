/*
 * Holds the contact mapper, the confirm-event data for contacts, a loader that supplies an
 * assembly and its resources from a manifest resource of this assembly, and an attribute that
 * stores nothing. ContactItemMapper copies home address, first e-mail, name parts and home phone
 * between Outlook ContactItem and the library's Contact, creating a new object each way.
 * EmbeddedAssemblyLoader does all its work in its static constructor, which Initialize triggers:
 * it hooks the app domain's AssemblyResolve and ResourceResolve events, loads the named assembly
 * through that resolve path, and keeps it for resource lookups.
 */
using System;
using System.IO;
using System.Reflection;
using IxvoTran.Scheduling.Outlook;
namespace IxvoTran.Scheduling.Outlook.Support {
	internal class ContactItemMapper : ItemMapper {
		private Microsoft.Office.Interop.Outlook.Application application;
		public ContactItemMapper(Microsoft.Office.Interop.Outlook.Application application) {
			if (application == null) {
				throw new System.NullReferenceException(StringResources.Get(1));
			}
			this.application = application;
		}
		/// <summary>
		/// The input must be a ContactItem, or the cast gives null and reading it throws; fields
		/// other than the six shown are not carried over.
		/// </summary>
		public object FromOutlook(object outlookItem) {
			Microsoft.Office.Interop.Outlook.ContactItem contactItem = outlookItem as Microsoft.Office.Interop.Outlook.ContactItem;
			return new IxvoTran.Scheduling.Contact(){Address = contactItem.HomeAddress, Email = contactItem.Email1Address, FirstName = contactItem.FirstName, MiddleName = contactItem.MiddleName, LastName = contactItem.LastName, Phone = contactItem.HomeTelephoneNumber};
		}
		public object ToOutlook(object item) {
			IxvoTran.Scheduling.Contact contact = item as IxvoTran.Scheduling.Contact;
			// Each call creates a new Outlook contact through the stored application; a
			// non-Contact input makes contact null and the first read throws.
			Microsoft.Office.Interop.Outlook.ContactItem contactItem = application.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olContactItem) as Microsoft.Office.Interop.Outlook.ContactItem;
			contactItem.HomeAddress = contact.Address;
			contactItem.Email1Address = contact.Email;
			contactItem.FirstName = contact.FirstName;
			contactItem.MiddleName = contact.MiddleName;
			contactItem.LastName = contact.LastName;
			contactItem.HomeTelephoneNumber = contact.Phone;
			return contactItem;
		}
	}
}
namespace IxvoTran.Scheduling.Outlook {
	public class ContactConfirmEventArgs : System.EventArgs {
		private Contact contact;
		private bool confirm;
		/// <summary>
		/// Confirm starts true, so a handler must set it to false to cancel the add or delete.
		/// </summary>
		internal ContactConfirmEventArgs(Contact contact) {
			this.contact = contact;
			confirm = true;
		}
		public Contact Contact {
			get {
				return contact;
			}
		}
		public bool Confirm {
			get {
				return confirm;
			}
			set {
				confirm = value;
			}
		}
	}
}
namespace IxvoTran.Scheduling.Outlook.Support {
	internal class EmbeddedAssemblyLoader {
		private static readonly System.Reflection.Assembly resourceAssembly;
		/// <summary>
		/// The handlers are hooked before Assembly.Load so that the load, if the runtime cannot
		/// find the name itself, can be answered by OnAssemblyResolve.
		/// </summary>
		static EmbeddedAssemblyLoader() {
			System.AppDomain.CurrentDomain.ResourceResolve += new System.ResolveEventHandler(OnResourceResolve);
			System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(OnAssemblyResolve);
			System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			string resourceName = GetResourceName(executingAssembly);
			resourceAssembly = System.Reflection.Assembly.Load(resourceName);
		}
		public EmbeddedAssemblyLoader() {
		}
		/// <summary>
		/// The body is empty; calling it only makes the runtime run the static constructor, which
		/// happens once per app domain.
		/// </summary>
		internal static void Initialize() {
		}
		private static System.Reflection.Assembly OnAssemblyResolve(object sender, System.ResolveEventArgs args) {
			System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			string resourceName = GetResourceName(executingAssembly);
			// StartsWith lets a requested display name that carries further parts after the simple
			// name still match.
			if (args.Name.StartsWith(resourceName)) {
				System.IO.Stream stream = executingAssembly.GetManifestResourceStream(resourceName);
				// The manifest stream's content goes through ResourceDecoder.Decode with a fixed
				// first argument, and the returned bytes are loaded as an assembly.
				byte[] data = ResourceDecoder.Decode(97L, stream);
				return System.Reflection.Assembly.Load(data);
			}
			// Returning null leaves the request to any other handlers or to the runtime's normal
			// failure.
			return null;
		}
		/// <summary>
		/// Keeps the simple name before the first comma and appends '&amp;'; a full name "A,
		/// Culture=neutral" becomes "A&amp;".
		/// </summary>
		private static string GetResourceName(System.Reflection.Assembly assembly) {
			string name = assembly.FullName;
			int index = name.IndexOf(',');
			if (index >= 0) {
				name = name.Substring(0, index);
			}
			return name + '&';
		}
		/// <summary>
		/// Answers only for resource names held by the loaded assembly, compared exactly; any other
		/// name, or no loaded assembly, gives null.
		/// </summary>
		private static System.Reflection.Assembly OnResourceResolve(object sender, System.ResolveEventArgs args) {
			if (resourceAssembly != null) {
				foreach (string name in resourceAssembly.GetManifestResourceNames()) {
					if (name == args.Name) {
						return resourceAssembly;
					}
				}
				return null;
			}
			return resourceAssembly;
		}
	}
}
namespace IxvoTran.Scheduling.Outlook.Support {
	/// <summary>
	/// The constructor ignores its string, so the attribute keeps no value.
	/// </summary>
	internal class AssemblyInfoAttribute : System.Attribute {
		public AssemblyInfoAttribute(string str) {
		}
	}
}
