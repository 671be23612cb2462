using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using System.Reflection;



internal sealed class OutlookHelper
{
    private OutlookHelper() { }


    /// <summary>
    /// Connects Scheduler.NET control with the Outlook application instance.
    /// </summary>
    /// <param name="olApplication">Application reference to setup.</param>
    /// <param name="olNameSpace">NameSpace reference to setup.</param>
    public static void CreateApplication(ref Application olApplication, ref NameSpace olNameSpace)
    {
        try
        {
            olApplication = new Microsoft.Office.Interop.Outlook.Application();
            olNameSpace = olApplication.GetNamespace(Constants.OutlookNameSpace);
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Performs user's login into current Outlook application session.
    /// </summary>
    /// <param name="ns">NameSpace to setup user logins for.</param>
    /// <param name="profile">Profile of currently logged user.</param>
    /// <param name="password">Password of currently logged user.</param>
    public static void LogOn(NameSpace ns, object profile, object password)
    {
        try
        {
            // Empty or null profile and password become Missing.Value so Logon receives them as
            // omitted arguments instead of empty strings; a non-string value fails the cast and
            // throws.
            if (profile == null || (string)profile == string.Empty)
                profile = System.Reflection.Missing.Value;

            if (password == null || (string)password == string.Empty)
                password = System.Reflection.Missing.Value;

            if (ns == null)
                throw new NullReferenceException("No NameSpace instance to logon to.");

            // The third argument turns off the logon dialog and the fourth requests a new session.
            ns.Logon(profile, password, false, true);
        }
        catch (System.Exception ex)
        { throw ex; }
    }

    /// <summary>
    /// Retrieves some of outlook's default folders shared by another user.
    /// </summary>
    /// <param name="ns">NameSpace to setup user logins for.</param>
    /// <param name="recipient">Id of some other user, whose resources may be imported in association with schedule.</param>
    /// <param name="type">Type of default folder.</param>
    /// <returns>A reference to an Outlook MAPIFolder that represents a shared default folder.</returns>
    public static MAPIFolder GetSharedDefaultFolder2(NameSpace ns, Recipient recipient, OlDefaultFolders type)
    {
        try
        {
            if (ns == null)
                throw new NullReferenceException("NameSpace instance that represent the current Outlook session must be used.");

            return ns.GetSharedDefaultFolder(recipient, type);
        }
        catch (System.Exception ex)
        { throw ex; }
    }

    /// <summary>
    /// Retrieves some of outlook's default folders, when existence of multiple user is not assumed.
    /// </summary>
    /// <param name="ns">NameSpace to retrieve default folder instance from.</param>
    /// <param name="type">Type of default folder.</param>
    /// <returns>A reference to an Outlook MAPIFolder that represents a default folder.</returns>
    public static MAPIFolder GetDefaultFolder2(NameSpace ns, OlDefaultFolders type)
    {
        try
        {
            if (ns == null)
                throw new NullReferenceException("NameSpace instance that represent the current Outlook session must be used.");

            return ns.GetDefaultFolder(type);
        }
        catch (System.Exception ex)
        { throw ex; }
    }

    /// <summary>
    /// Retrieves some of outlook's custom created folders by the corresponding name.
    /// </summary>
    /// <param name="ns">NameSpace to retrieve folder instance from.</param>
    /// <param name="folderName">Name of Outlook folder to retrieve the MAPIFolder instance from.</param>
    /// <returns>A reference to an Outlook MAPIFolder that represents a custom created Outlook folder.</returns>
    public static MAPIFolder FindFolder(NameSpace ns, string  folderName)
    {
        if (ns == null) 
            throw new NullReferenceException("NameSpace instance that represent the current Outlook session must be used.");

        try
        {
            return 
                FindFolder(ns.Folders, folderName);
        }
        catch (System.Exception ex)
        { throw ex; }
    }

    /// <summary>
    /// Depth-first search: a folder's own name is checked before its subfolders, and the first
    /// match in that order wins.
    /// </summary>
    static MAPIFolder FindFolder(Folders folders, string name)
    {
        MAPIFolder folder;

        foreach (MAPIFolder f in folders)
        {
            if (f.Name == name)
                return f;

            folder = FindFolder(f.Folders, name);

            if (folder != null)
                return folder;
        }

        return null;
    }

    /// <summary>
    /// Retrieves names of Outlook top and subfolders.
    /// </summary>
    /// <param name="ns">NameSpace to retrieve folder names from.</param>
    /// <returns>An array of strings containing resource names.</returns>
    public static string[] GetFolderNames(NameSpace ns)
    {
        // Names are gathered only from the default calendar and below it, not from other top-level
        // folders.
        MAPIFolder userFolder =
            GetDefaultFolder2(ns, OlDefaultFolders.olFolderCalendar);

        List<string> folderNames = new List<string>();

        // An empty array is returned when there is no calendar folder.
        if (userFolder == null) 
            return folderNames.ToArray();

        GetFolderNames(userFolder, folderNames);
        return folderNames.ToArray();
    }

    /// <summary>
    /// Adds the folder's own name before its subfolders' names, giving a pre-order list that can
    /// contain duplicate names.
    /// </summary>
    static void GetFolderNames(MAPIFolder folder, List<string> names)
    {
        names.Add(folder.Name);

        foreach (MAPIFolder f in folder.Folders)
            GetFolderNames(f, names);
    }
}
