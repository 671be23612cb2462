/*
 * Wraps the Outlook interop calls that the importer and exporter share: starting the application,
 * getting its namespace, logging on, and finding default, shared or named folders. Connect fills
 * both the application and namespace references, and Logon and every folder lookup then take that
 * namespace, so Connect has to run first. Lookups given a null namespace throw
 * NullReferenceException with a string-table message. Each try block passes caught exceptions on
 * to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Outlook;

namespace IxvoTran.Scheduling.Outlook
{
	internal sealed class OutlookHelper
	{
		/// <summary>
		/// The private constructor blocks instances, since every member is static.
		/// </summary>
		private OutlookHelper ()
		{}

		public static void Connect (ref Microsoft.Office.Interop.Outlook.Application application, ref NameSpace ns)
		{
			try
			{
				// Both results are written through the ref parameters, so the caller's fields
				// receive the application and its namespace.
				application = new Microsoft.Office.Interop.Outlook.ApplicationClass ();
				ns = application.GetNamespace (StringTable.GetString (807));
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		public static void Logon (NameSpace outlookNamespace, object profile, object password)
		{
			try
			{
				// A profile or password that is null or empty becomes Missing.Value, so Outlook
				// treats it as an omitted argument. A non-null value must be a string, or the cast
				// throws.
				if ((profile == null) || ((string)profile == string.Empty))
					profile = System.Reflection.Missing.Value;

				if ((password == null) || ((string)password == string.Empty))
					password = System.Reflection.Missing.Value;

				if (outlookNamespace == null)
					throw new NullReferenceException (StringTable.GetString (816));

				// In Outlook's Logon the last two arguments are ShowDialog and NewSession, so no
				// logon dialog is shown and a new session is requested.
				outlookNamespace.Logon (profile, password, false, true);
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		public static MAPIFolder GetSharedFolder (NameSpace outlookNamespace, Recipient recipient, OlDefaultFolders folderSpecifier)
		{
			try
			{
				if (outlookNamespace == null)
					throw new NullReferenceException (StringTable.GetString (816));

				// The recipient is passed as given and is not resolved here; OutlookImporter
				// resolves it before calling.
				return outlookNamespace.GetSharedDefaultFolder (recipient, folderSpecifier);
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		public static MAPIFolder GetFolder (NameSpace outlookNamespace, OlDefaultFolders folderSpecifier)
		{
			try
			{
				if (outlookNamespace == null)
					throw new NullReferenceException (StringTable.GetString (816));

				return outlookNamespace.GetDefaultFolder (folderSpecifier);
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		public static MAPIFolder GetFolder (NameSpace outlookNamespace, string folderName)
		{
			if (outlookNamespace == null)
				throw new NullReferenceException (StringTable.GetString (816));

			try
			{
				// The name is matched at any depth under all top-level folders, not just in one
				// store.
				return FindFolder (outlookNamespace.Folders, folderName);
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// The search is depth-first in pre-order, and the first match wins. Each folder's name is
		/// checked before its subfolders, and its subfolders are searched before its next sibling.
		/// For example, if store A has a child X and store B is itself named X, A's child X is
		/// returned. The match is exact and case-sensitive. Returns null when nothing matches.
		/// </summary>
		private static MAPIFolder FindFolder (Folders folders, string folderName)
		{
			foreach (Folder folder in folders)
			{
				if (folder.Name == folderName)
				{
					return folder;
				}

				// Also search for the folder in subfolers of the current one.
				MAPIFolder subFolder = FindFolder (folder.Folders, folderName);

				if (subFolder != null)
					return subFolder;
			}

			return null;
		}

		public static string[] GetCalendarFolderNames (NameSpace outlookNamespace)
		{
			MAPIFolder olFolder = GetFolder (outlookNamespace, OlDefaultFolders.olFolderCalendar);
			List<string> data = new List<string>();

			if (olFolder == null)
				return data.ToArray ();

			// The list holds the default calendar's name first, then all its descendants in
			// pre-order.
			AddFolderNames (olFolder, data);

			return data.ToArray ();
		}

		private static void AddFolderNames (MAPIFolder olFolder, List<string> folders)
		{
			folders.Add (olFolder.Name);

			foreach (MAPIFolder folder in olFolder.Folders)
				AddFolderNames (folder, folders);
		}
	}
}
