using System;
using System.Collections.Generic;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace A
{
	/// <summary>
	/// The OutlookUtilities class provides static members for easier interaction with the Microsoft Outlook COM API.
	/// </summary>
	internal sealed class OutlookUtilities
	{
		/// <summary>
		/// The private constructor prevents instances, because the class has only static members.
		/// </summary>
		private OutlookUtilities()
		{
		}

		/// <summary>
		/// Creates a new Microsoft Outlook application instance.
		/// </summary>
		/// <param name="outlookApp"></param>
		/// <param name="mapiNameSpace"></param>
		public static void Initialize(
			ref Outlook.Application outlookApp, ref Outlook.NameSpace mapiNameSpace)
		{
			try
			{
				// Constructing Application starts the client through COM, or attaches to it if it
				// is already running.
				outlookApp = new Outlook.Application();
				mapiNameSpace = outlookApp.GetNamespace(LVB.P(660));
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Logs into Microsoft Outlook namespace using credentials or logs in as the current Windows user.
		/// </summary>
		/// <param name="ns">The namespace to be accessed.</param>
		/// <param name="profile">The name of the Outlook user profile to use.</param>
		/// <param name="password">The password to use for the specified profile.</param>
		public static void Logon(Outlook.NameSpace ns, object profile, object password)
		{
			try
			{
				// A null or empty profile or password becomes Type.Missing, so Logon treats the
				// argument as omitted. A non-string argument throws InvalidCastException on the
				// cast.
				if (profile == null || (string)profile == string.Empty)
					profile = Type.Missing;
				
				if (password == null || (string)password == string.Empty)
					password = Type.Missing;

				if (ns == null)
					throw new NullReferenceException(LVB.P(669));

				// The third argument, false, suppresses the profile dialog. The fourth, true,
				// requests a new session.
				ns.Logon(profile, password, false, true);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Retrieves a Microsoft Outlook folder belonging to another user.
		/// </summary>
		/// <param name="ns">The namespace to be accessed.</param>
		/// <param name="owner">The owner of the folder.</param>
		/// <param name="folder">Specifies the default folder type to retrieve.</param>
		/// <returns>Returns the folder of the specified owner.</returns>
		public static Outlook.MAPIFolder GetSharedDefaultFolder(
			Outlook.NameSpace ns, Outlook.Recipient owner, Outlook.OlDefaultFolders folder)
		{
			try
			{
				if (ns == null)
					throw new NullReferenceException(LVB.P(669));
				
				Outlook.MAPIFolder outlookFolder = ns.GetSharedDefaultFolder(owner, folder);
				return outlookFolder;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Returns the default folder of the specified type for the logged profile.
		/// </summary>
		/// <param name="ns">The namespace to be accessed.</param>
		/// <param name="folder">Specifies the default folder type to retrieve.</param>
		/// <returns>Returns the folder of the logged user.</returns>
		public static Outlook.MAPIFolder GetDefaultFolder(
			Outlook.NameSpace ns, Outlook.OlDefaultFolders folder)
		{
			try
			{
				if (ns == null)
					throw new NullReferenceException(LVB.P(669));

				Outlook.MAPIFolder outlookFolder = ns.GetDefaultFolder(folder);
				return outlookFolder;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Returns the folder with the specified name for the logged profile.
		/// </summary>
		/// <param name="ns">The namespace to be accessed.</param>
		/// <param name="name">The name of the subfolder to return.</param>
		/// <returns>Returns the specified folder or null if not found.</returns>
		public static Outlook.MAPIFolder GetFolder(Outlook.NameSpace ns, string name)
		{
			// The check runs before the try, so a null namespace fails immediately with the LVB
			// message.
			if (ns == null)
				throw new NullReferenceException(LVB.P(669));

			try
			{
				return GetMAPIFolder(ns.Folders, name);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private static Outlook.MAPIFolder GetMAPIFolder(Outlook.Folders folders, string name)
		{
			// Searches depth-first and checks each folder before its subfolders, so the first name
			// match wins. The comparison is case-sensitive and ordinal.
			foreach (Outlook.MAPIFolder folder in folders)
			{
				if (folder.Name == name)
					return folder;

				Outlook.MAPIFolder subFolder = GetMAPIFolder(folder.Folders, name);
				if (subFolder != null)
					return subFolder;
			}

			// Null is returned when no folder at any depth carries the name.
			return null;
		}

		/// <summary>
		/// Returns the names of the calendar folder and its subfolders of the logged in profile.
		/// </summary>
		/// <param name="ns">The Microsoft Outlook namespace to be accessed.</param>
		/// <returns>Returns an array of strings representing the names of the folders.</returns>
		public static string[] GetCalendarFolderNames(Outlook.NameSpace ns)
		{
			// Throws through GetDefaultFolder when ns is null.
			Outlook.MAPIFolder calendar = GetDefaultFolder(ns, Outlook.OlDefaultFolders.olFolderCalendar);
			// Despite its name, "contacts" collects calendar folder names: the calendar first,
			// then its subfolders depth-first.
			System.Collections.Generic.List<string> contacts = new System.Collections.Generic.List<string>();
			if (calendar == null)
				return contacts.ToArray();

			GetMAPIFolderNames(calendar, contacts);
			return contacts.ToArray();
		}

		private static void GetMAPIFolderNames(Outlook.MAPIFolder folder,
			System.Collections.Generic.List<string> contacts)
		{
			// The parent's name is added before recursing, so each folder precedes its descendants
			// in the result.
			contacts.Add(folder.Name);
			foreach (Outlook.MAPIFolder subFolder in folder.Folders)
				GetMAPIFolderNames(subFolder, contacts);
		}
	}
}
