using System;
using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace DorsaVel
{
    /// <summary>
    /// How each kind of document is saved on a registered server: the program registers the
    /// dialog of its own documents.
    /// </summary>
    public static class ExtensionesDeSaveable
    {
        private static readonly Dictionary<Type, Func<ISaveable, bool>> SaveAsInRegisteredServerByType = new Dictionary<Type, Func<ISaveable, bool>>();

        public static void RegisterCustomSaveAsInRegisteredServer<T>(Func<ISaveable, bool> saveAs) where T : ISaveable => SaveAsInRegisteredServerByType[typeof(T)] = saveAs;

        /// <summary>
        /// Saves the document on a registered server with the dialog registered for its kind; false
        /// when it was not saved or no dialog is registered for it.
        /// </summary>
        public static bool SaveAsInRegisteredServer(this ISaveable document) =>
            SaveAsInRegisteredServerByType.Where(x => x.Key.IsInstanceOfType(document)).Select(x => x.Value(document)).FirstOrDefault();
    }
}
